/*
 * Shop entry for the coins booster: a buy click marks the booster owned and switches the entry to
 * its owned look when the gem balance is above the price, and otherwise shows the not-enough-gems
 * message.
 */
using UnityEngine;

public class BoosterCoins : BoosterItem
{
    protected override void Buy()
    {
        if (ManagerPersistent<GemsManager>.Instance.Gems > Manager<PowerUpsManager>.Instance.boosterCoins.price)
        {
            Manager<PowerUpsManager>.Instance.HasBoosterCoins = true;
            ShowIsOwned();
        } else
        {
            Manager<GUIManager>.Instance.ShowNotEnoughGems();
        }
        
    }

    protected override void ShowInfo()
    {
        Manager<GUIManager>.Instance.ShowInfoPanel(Manager<PowerUpsManager>.Instance.boosterCoins.description);
    }

    private void Start()
    {
        // The price label is filled once at start, after Awake has set the buy state.
        price.text = Manager<PowerUpsManager>.Instance.boosterCoins.price.ToString();
    }

}
