/*
 * Shop entry for the time booster: a buy click checks the coin balance against the booster's price
 * and either sets the owned flag on the power-ups manager or shows the not-enough-coins message.
 */
using UnityEngine;

public class BoosterTime : BoosterItem
{
    protected override void Buy()
    {
        if (ManagerPersistent<CoinsManager>.Instance.Coins > Manager<PowerUpsManager>.Instance.boosterTime.price)
        {
            Manager<PowerUpsManager>.Instance.HasBoosterTime = true;
            ShowIsOwned();
        }
        else
        {
            Manager<GUIManager>.Instance.ShowNotEnoughCoins();
        }
    }

    protected override void ShowInfo()
    {
        Manager<GUIManager>.Instance.ShowInfoPanel(Manager<PowerUpsManager>.Instance.boosterTime.description);
    }

    private void Start()
    {
        price.text = Manager<PowerUpsManager>.Instance.boosterTime.price.ToString();
    }
}
