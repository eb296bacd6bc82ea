/*
 * Adds one gem to the persistent gem total on pickup.
 */
using UnityEngine;

public class GemHandler : CollectibleHandler
{
    protected override void JustCollected()
    {
        ManagerPersistent<GemsManager>.Instance.AddGems(1);
    }
}
