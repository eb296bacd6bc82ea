/*
 * Shop entry for the XP booster, paid in gems: a buy click sets the manager's owned flag and shows
 * the owned state, or opens the not-enough-gems message.
 */
using UnityEngine;

public class BoosterXP : BoosterItem
{
    protected override void Buy()
    {
        if (ManagerPersistent<GemsManager>.Instance.Gems > Manager<PowerUpsManager>.Instance.boosterXP.price)
        {
            Manager<PowerUpsManager>.Instance.HasBoosterXP = true;
            ShowIsOwned();
        } else
        {
            Manager<GUIManager>.Instance.ShowNotEnoughGems();
        }
    }

    protected override void ShowInfo()
    {
        Manager<GUIManager>.Instance.ShowInfoPanel(Manager<PowerUpsManager>.Instance.boosterXP.description);
    }

    private void Start()
    {
        price.text = Manager<PowerUpsManager>.Instance.boosterXP.price.ToString();
    }
}
