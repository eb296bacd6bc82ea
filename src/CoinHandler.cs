/*
 * On pickup, reads the per-coin value from DataManager and adds it both to the persistent coin
 * total and to the current map's coin count.
 */
using UnityEngine;

public class CoinHandler : CollectibleHandler
{
    protected override void JustCollected()
    {
        int coinsValue = ManagerPersistent<DataManager>.Instance.CoinValue;
        ManagerPersistent<CoinsManager>.Instance.AddCoins(coinsValue);
        Manager<MapManager>.Instance.AddCoins(coinsValue);
    }
}
