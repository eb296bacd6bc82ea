/*
 * Adds a speed-up power-up through PowerUpsManager when picked up.
 */
using UnityEngine;

public class SpeedUpHandler : CollectibleHandler
{
    protected override void JustCollected()
    {
        Manager<PowerUpsManager>.Instance.AddSpeedUp();
    }
}
