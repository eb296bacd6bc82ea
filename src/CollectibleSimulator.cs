/*
 * Moves a pickup along its lane with MovingEntity's steering, keeps only its forward velocity, and
 * disables it once it is more than seven path points behind the player.
 */
using UnityEngine;

public class CollectibleSimulator : MovingEntity
{
    bool _disableForMagnet;

    public bool DisableForMagnet
    {
        get
        {
            return _disableForMagnet;
        }
        set
        {
            _disableForMagnet = value;
        }
    }

    protected override void FixedUpdate()
    {
        // Skipped entirely while a magnet holds it, so this movement does not fight the magnet's
        // position updates.
        if (IsDisabled || DisableForMagnet)
        {
            return;
        }
        base.FixedUpdate();
        Rb2D.velocity = ForwardVelocity();
        if (CurrPointIndex < Manager<PlayerCarManager>.Instance.Car.CurrPointIndex - 7)
        {
            Disable();
        }
    }
}
