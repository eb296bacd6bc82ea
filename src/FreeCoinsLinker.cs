/*
 * While enabled, listens for the persistent manager's free-coins event and adds the reward count
 * configured in DataManager to the coin balance.
 */
using UnityEngine;

public class FreeCoinsLinker : MonoBehaviour
{
    private void OnEnable()
    {
        ManagerPersistent<HeyZapManager>.Instance.evtFreeCoins += FreeCoins;
    }

    private void OnDisable()
    {
        // Unsubscribing is skipped when the persistent manager no longer exists.
        if (ManagerPersistent<HeyZapManager>.Instance != null)
        {
            ManagerPersistent<HeyZapManager>.Instance.evtFreeCoins -= FreeCoins;
        }
    }

    void FreeCoins()
    {
        ManagerPersistent<CoinsManager>.Instance.AddCoins(ManagerPersistent<DataManager>.Instance.noOfCoinsRewardForAds);
    }

    void Start()
    {

    }

    void Update()
    {

    }
}
