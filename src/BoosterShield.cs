/*
 * Shop entry for the shield booster, paid in coins. Besides a bought shield, a free shield
 * announced by the power-ups manager also switches the entry to its owned state.
 */
using UnityEngine;

public class BoosterShield : BoosterItem
{
    protected override void OnEnable()
    {
        base.OnEnable();
        // Listens only while enabled, so a free shield granted while the entry is active turns it
        // to owned right away.
        Manager<PowerUpsManager>.Instance.evtBoosterFreeShield += ShowIsOwned;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        // The power-ups manager may already be destroyed when this object is disabled, so
        // unsubscribing is skipped in that case.
        if (Manager<PowerUpsManager>.Instance != null)
        {
            Manager<PowerUpsManager>.Instance.evtBoosterFreeShield -= ShowIsOwned;
        }
    }

    protected override void Buy()
    {
        if (ManagerPersistent<CoinsManager>.Instance.Coins > Manager<PowerUpsManager>.Instance.boosterShield.price)
        {
            Manager<PowerUpsManager>.Instance.HasBoosterShield = true;
            ShowIsOwned();
        }
        else
        {
            Manager<GUIManager>.Instance.ShowNotEnoughCoins();
        }
    }

    protected override void ShowInfo()
    {
        Manager<GUIManager>.Instance.ShowInfoPanel(Manager<PowerUpsManager>.Instance.boosterShield.description);
    }

    private void Start()
    {
        price.text = Manager<PowerUpsManager>.Instance.boosterShield.price.ToString();
    }
}
