/*
 * Adds a shield power-up through PowerUpsManager when picked up.
 */
using UnityEngine;

public class ShieldHandler : CollectibleHandler
{
    protected override void JustCollected()
    {
        Manager<PowerUpsManager>.Instance.AddShield();
    }
}
