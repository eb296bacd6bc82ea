/*
 * Shop entry for the speed-up booster, paid in coins. The entry switches to its owned state either
 * after a successful buy or when the power-ups manager raises its free-speed event.
 */
using UnityEngine;

public class BoosterSpeedUp : BoosterItem
{
    protected override void OnEnable()
    {
        base.OnEnable();
        // The base handlers are attached first, then the free-speed event, so both are live while
        // the entry is enabled.
        Manager<PowerUpsManager>.Instance.evtBoosterFreeSpeed += ShowIsOwned;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        // Guards against a power-ups manager that is already gone when this object is disabled.
        if (Manager<PowerUpsManager>.Instance != null)
        {
            Manager<PowerUpsManager>.Instance.evtBoosterFreeSpeed -= ShowIsOwned;
        }
    }

    protected override void Buy()
    {
        if (ManagerPersistent<CoinsManager>.Instance.Coins > Manager<PowerUpsManager>.Instance.boosterSpeedUp.price)
        {
            Manager<PowerUpsManager>.Instance.HasBoosterSpeedUp = true;
            ShowIsOwned();
        }
        else
        {
            Manager<GUIManager>.Instance.ShowNotEnoughCoins();
        }
    }

    protected override void ShowInfo()
    {
        Manager<GUIManager>.Instance.ShowInfoPanel(Manager<PowerUpsManager>.Instance.boosterSpeedUp.description);
    }

    private void Start()
    {
        price.text = Manager<PowerUpsManager>.Instance.boosterSpeedUp.price.ToString();

    }
}
