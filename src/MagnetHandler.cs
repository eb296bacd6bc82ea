/*
 * Adds a magnet power-up through PowerUpsManager when picked up.
 */
using UnityEngine;

public class MagnetHandler : CollectibleHandler
{
    protected override void JustCollected()
    {
        Manager<PowerUpsManager>.Instance.AddMagnet();
    }
}
