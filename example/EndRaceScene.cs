/*
 * Builds the end-of-race results screen: a title, four result rows each filled by its own updater
 * component, the XP level, bar and progress, two booster badges, a share button and an Escape
 * handler that returns to CarsSelection.
 */
using UnityEngine;

public static class EndRaceScene
{
    public static void Build()
    {
        Ui.Cameras();
        Ui.GameManager();
        GameObject ui = Ui.Go("UI");
        Ui.Text("TxtRaceOver", ui, "Race over", 0, 4f);
        // The result rows are 0.8 apart, from y 3 down to 0.6, and each updater is given the text
        // it writes to.
        Ui.Go("LastDistance", ui).AddComponent<UpdateLastDistance>().text = Ui.Text("TxtLastDistance", ui, "", 0, 3f);
        Ui.Go("LastCoins", ui).AddComponent<UpdateLastCoins>().text = Ui.Text("TxtLastCoins", ui, "", 0, 2.2f);
        Ui.Go("LastXP", ui).AddComponent<UpdateLastXP>().text = Ui.Text("TxtLastXP", ui, "", 0, 1.4f);
        Ui.Go("BestDistance", ui).AddComponent<UpdateBestDistance>().text = Ui.Text("TxtBestDistance", ui, "", 0, 0.6f);
        // XP level, bar and "xp/max"
        Ui.Go("XPLevel", ui).AddComponent<UpdateXPLevel>().number = Ui.Text("TxtXPLevel", ui, "", -2f, -0.4f);
        // The fill is a clipped sprite placed under the bar object at y -0.4, level with the level
        // number at x -2.
        UpdateXP bar = Ui.Go("XPBar", ui, 0, -0.4f).AddComponent<UpdateXP>();
        bar.bar = Ui.Go("XPBarFill", bar.gameObject).AddComponent<tk2dClippedSprite>();
        Ui.Go("XPProgress", ui).AddComponent<UpdateXPProgress>().text = Ui.Text("TxtXPProgress", ui, "", 0, -1f);
        // booster badges, shown only when the race had them
        Ui.Text("TxtCoinsBoosted", ui, "Coins x2", -1f, -2f).gameObject.AddComponent<IfCoinsBoosted>();
        Ui.Text("TxtXPBoosted", ui, "XP x2", 1f, -2f).gameObject.AddComponent<IfXPBoosted>();
        Ui.Button("BtnShareFacebook", ui, 0, -3.5f).gameObject.AddComponent<BtnShareFacebook>();
        Ui.Go("GoBackOnEsc").AddComponent<GoBackOnEsc>().sceneName = "CarsSelection";
    }
}
