/*
 * Builds the garage scene in code. It starts with the shared cameras, game manager and top bar,
 * then creates a CarsSelectionManager and wires its fields to new texts, a scroll area, a selector
 * point and buttons. Three CarStatView rows, the buy-this-car confirmation, the not-enough panels
 * and the shops go under the same UI root, and Escape leads back to ChooseStage.
 */
using UnityEngine;

public static class CarsSelectionScene
{
    public static void Build()
    {
        Ui.Cameras();
        Ui.GameManager();
        GameObject ui = Ui.Go("CarsSelectionUI");
        SharedUi.TopBar(ui);
        // The manager object sits outside the UI root, and every reference it holds is set in this
        // method before any of the scene's components start.
        CarsSelectionManager m = Ui.Go("CarsSelectionManager").AddComponent<CarsSelectionManager>();
        m.locationName = Ui.Text("TxtLocationName", ui, "", 0, 3.6f);
        m.carName = Ui.Text("TxtCarName", ui, "", 0, 2.6f);
        // The carousel sits at the origin so the content's local and world heights agree.
        m.scrollArea = Ui.Go("CarsScroll").AddComponent<tk2dUIScrollableArea>();
        // The scroll area gets a 2D collider so that touches can reach it.
        m.scrollArea.gameObject.AddComponent<BoxCollider2D>();
        m.scrollArea.contentContainer = Ui.Go("Content", m.scrollArea.gameObject);
        m.selectorPoint = Ui.Go("Selector", null, 0, 1.2f).transform;
        m.carGUIContainerPrefab = CarsSelectionAssets.Container;
        m.carPadding = 3f;
        m.maxDistForScale = 3f;
        m.maxDistForY = 3f;
        m.deltaForY = 0.4f;
        StatType[] types = { StatType.Acceleration, StatType.MaxSpeed, StatType.Handling };
        // The rows step down by 0.9 from -0.6, so Acceleration sits at -0.6, MaxSpeed at -1.5 and
        // Handling at -2.4.
        for (int i = 0; i < types.Length; i++) StatView(ui, types[i], -0.6f - 0.9f * i);
        m.btnPlay = Ui.Button("BtnPlay", ui, 0, -4f);
        // The confirmation shown when Play is tapped with a locked car.
        m.buyThisCarPanel = Ui.Go("BuyThisCarPanel", ui).AddComponent<BuyThisCarPanel>();
        m.buyThisCarPanel.panel = Ui.Go("BuyThisCarWindow", m.buyThisCarPanel.gameObject);
        Ui.Text("TxtBuyThisCar", m.buyThisCarPanel.panel, "BUY THIS CAR?", 0, 1);
        m.buyThisCarPanel.price = Ui.Text("TxtBuyThisCarPrice", m.buyThisCarPanel.panel, "", 0, 0.3f);
        m.buyThisCarPanel.btnYes = Ui.Button("BtnBuyThisCarYes", m.buyThisCarPanel.panel, -1, -0.6f);
        m.buyThisCarPanel.btnNo = Ui.Button("BtnBuyThisCarNo", m.buyThisCarPanel.panel, 1, -0.6f);
        // Only the inner window is hidden, and the object holding the BuyThisCarPanel component
        // stays active.
        m.buyThisCarPanel.panel.SetActive(false);
        // This call passes gems: false, and the manager keeps only the coins and energy panels
        // from the result.
        var panels = SharedUi.NotEnoughPanels(ui, gems: false);
        m.notEnoughCoinsPanel = panels.coins;
        m.notEnoughEnergyPanel = panels.energy;
        SharedUi.Shops(ui);
        Ui.Go("GoBackOnEsc").AddComponent<GoBackOnEsc>().sceneName = "ChooseStage";
    }

    /// <summary>One stat's row: name, grey and coloured bars, price, upgrade / locked buttons and MAX.</summary>
    static void StatView(GameObject ui, StatType type, float y)
    {
        CarStatView v = Ui.Go("StatView" + type, ui, 0, y).AddComponent<CarStatView>();
        v.type = type;
        v.nameText = Ui.Text("TxtStat" + type, v.gameObject, "", -1.8f, 0.3f);
        v.clippedBarGrey = Ui.Go("BarGrey", v.gameObject, -0.6f).AddComponent<tk2dClippedSprite>();
        v.clippedBar = Ui.Go("Bar", v.gameObject, -0.6f).AddComponent<tk2dClippedSprite>();
        // The grey bar and the coloured bar share one position and the same 3 × 0.3 size, and the
        // grey one is created first.
        v.clippedBarGrey.scale = v.clippedBar.scale = new Vector3(3f, 0.3f, 1);
        v.maskPrefab = CarsSelectionAssets.Mask;
        v.btnBuy = Ui.Button("BtnUpgrade" + type, v.gameObject, 2f);
        v.valueText = Ui.Text("TxtPrice" + type, v.gameObject, "", 1.2f);
        // The locked upgrade button uses x 2, the same as the upgrade button and the MAX text, so
        // all three overlap at one spot.
        v.btnBuyDisable = Ui.Button("BtnUpgradeLocked" + type, v.gameObject, 2f);
        v.maxText = Ui.Text("TxtMax" + type, v.gameObject, "MAX", 2f).transform;
    }
}
