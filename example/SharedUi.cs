/*
 * Builds shared UI by creating objects, adding components to them and wiring their references. It
 * makes a top bar whose currency buttons carry handlers and display updaters, one shop per
 * ShopType with an item view for each pack, and modal panels. Shops reads pack counts from the
 * CoinsManager, EnergyManager and GemsManager singletons, so those must exist before it runs.
 * Every call makes new objects under the given parent and shares no state.
 */
using System.Linq;
using UnityEngine;

/// <summary>UI parts that several scenes share: the top bar, the shops and the not-enough panels.</summary>
public static class SharedUi
{
    /// <summary>Coins, gems and energy (each a button opening its shop), then XP level, bar and "xp/max".</summary>
    public static GameObject TopBar(GameObject parent)
    {
        GameObject bar = Ui.Go("TopBar", parent, 0, 4.5f);
        tk2dUIItem coins = Ui.Button("BtnCoins", bar, -2, 0);
        // Each currency button's handler gets uiitem pointing back at that same tk2dUIItem; the
        // gems and energy buttons below repeat this.
        coins.gameObject.AddComponent<BtnCoins>().uiitem = coins;
        Ui.Text("TxtCoins", coins.gameObject).gameObject.AddComponent<UpdateAllCoins>();
        tk2dUIItem gems = Ui.Button("BtnGems", bar, 0, 0);
        gems.gameObject.AddComponent<BtnGems>().uiitem = gems;
        Ui.Text("TxtGems", gems.gameObject).gameObject.AddComponent<UpdateGems>();
        tk2dUIItem energy = Ui.Button("BtnEnergy", bar, 2, 0);
        energy.gameObject.AddComponent<BtnEnergy>().uiitem = energy;
        // The energy button holds UpdateEnergy, which is given its count text, a clipped bar
        // sprite and the frozen icon, whose FROZEN label is the icon's child. A separate
        // UpdateEnergyTimer on the same button gets its own text.
        UpdateEnergy e = energy.gameObject.AddComponent<UpdateEnergy>();
        e.noOfEnergy = Ui.Text("TxtEnergy", energy.gameObject);
        e.sprite = Ui.Go("EnergyBar", energy.gameObject, 0, -0.3f).AddComponent<tk2dClippedSprite>();
        e.freeze = Ui.Sprite("IconEnergyFrozen", energy.gameObject, 0.6f, 0);
        Ui.Text("TxtEnergyFrozen", e.freeze.gameObject, "FROZEN");
        energy.gameObject.AddComponent<UpdateEnergyTimer>().text = Ui.Text("TxtEnergyTimer", energy.gameObject, "", 0, -0.6f);
        // One XP object holds three updaters, each given one text or bar of its own.
        GameObject xp = Ui.Go("XP", bar, 0, -1);
        xp.AddComponent<UpdateXPLevel>().number = Ui.Text("TxtXPLevel", xp, "", -2, 0);
        xp.AddComponent<UpdateXP>().bar = Ui.Go("XPBar", xp).AddComponent<tk2dClippedSprite>();
        xp.AddComponent<UpdateXPProgress>().text = Ui.Text("TxtXP", xp);
        return bar;
    }

    /// <summary>The coins, energy and gems shops, one item view per pack of their manager.</summary>
    public static GameObject Shops(GameObject parent)
    {
        GameObject shops = Ui.Go("Shops", parent);
        // Counts are read once, at build time, so a pack added to a manager later gets no view.
        // The gems count comes from SKUPacks, not packs.
        Shop<CoinsItemView>(shops, ShopType.CoinsShop, "Coins", CoinsManager.Instance.packs.Count);
        Shop<EnergyItemView>(shops, ShopType.EnergyShop, "Energy", EnergyManager.Instance.packs.Count);
        Shop<PurchasableItemView>(shops, ShopType.GemsShop, "Gems", GemsManager.Instance.SKUPacks.Count);
        return shops;
    }

    /// <summary>
    /// The three shops differ only in type, name prefix and pack count. Every object name is built
    /// from name: "Coins" gives CoinsShop, CoinsShopPanel, BtnCoinsPack0 and so on.
    /// </summary>
    static void Shop<T>(GameObject parent, ShopType type, string name, int packs) where T : MonoBehaviour
    {
        ShopPanel shop = Ui.Go(name + "Shop", parent).AddComponent<ShopPanel>();
        shop.shopType = type;
        // This is the first camera in Camera.allCameras tagged UICamera, or null when none is,
        // because FirstOrDefault gives null for a reference type.
        shop.theCamera = Camera.allCameras.FirstOrDefault(c => c.tag == "UICamera");
        shop.blackScreen = Ui.Sprite(name + "ShopBlackScreen", shop.gameObject).transform;
        shop.panel = Ui.Go(name + "ShopPanel", shop.gameObject);
        Ui.Text("Txt" + name + "Shop", shop.panel, name.ToUpper() + " SHOP", 0, 3);
        for (int i = 0; i < packs; i++)
        {
            // The third argument drops by 1.5 per pack: 1.5 for pack 0, 0 for pack 1 and -1.5 for
            // pack 2.
            tk2dUIItem btn = Ui.Button("Btn" + name + "Pack" + i, shop.panel, 0, 1.5f - 1.5f * i);
            T view = btn.gameObject.AddComponent<T>();
            // The same four member names are passed for every view type T, whether CoinsItemView,
            // EnergyItemView or PurchasableItemView.
            Ui.Set(view, "btn", btn);
            Ui.Set(view, "packNo", i);
            Ui.Set(view, "valueTextMesh", Ui.Text("Txt" + name + "Pack" + i + "Value", btn.gameObject, "", -0.8f, 0));
            Ui.Set(view, "priceTextMesh", Ui.Text("Txt" + name + "Pack" + i + "Price", btn.gameObject, "", 0.8f, 0));
        }
        shop.btnBack = Ui.Button("Btn" + name + "ShopBack", shop.gameObject);
        shop.btnBack.gameObject.AddComponent<PutOnScreen>();
        // The window, back button and black screen start inactive, while the object holding
        // ShopPanel stays active.
        shop.panel.SetActive(false);
        shop.btnBack.gameObject.SetActive(false);
        shop.blackScreen.gameObject.SetActive(false);
    }

    /// <summary>The three not-enough panels, hidden; pass false to leave one out (the energy one also opens on a gems shortfall).</summary>
    public static (NotEnoughCoinsPanel coins, NotEnoughGemsPanel gems, NotEnoughEnergyPanel energy) NotEnoughPanels(GameObject parent, bool coins = true, bool gems = true, bool energy = true)
    {
        GameObject root = Ui.Go("NotEnoughPanels", parent);
        // A false flag skips that panel and leaves its tuple element null, so callers must check
        // the elements they chose to leave out.
        NotEnoughCoinsPanel c = coins ? Modal<NotEnoughCoinsPanel>(root, "NotEnoughCoins", "NOT ENOUGH COINS") : null;
        if (c != null) { c.btnBuyCoins = Ui.Button("BtnNotEnoughCoinsBuy", c.panel, -1, -1); c.btnCancel = Ui.Button("BtnNotEnoughCoinsCancel", c.panel, 1, -1); }
        NotEnoughGemsPanel g = gems ? Modal<NotEnoughGemsPanel>(root, "NotEnoughGems", "NOT ENOUGH GEMS") : null;
        if (g != null) { g.btnBuyGems = Ui.Button("BtnNotEnoughGemsBuy", g.panel, -1, -1); g.btnCancel = Ui.Button("BtnNotEnoughGemsCancel", g.panel, 1, -1); }
        NotEnoughEnergyPanel n = energy ? Modal<NotEnoughEnergyPanel>(root, "NotEnoughEnergy", "NOT ENOUGH ENERGY") : null;
        if (n != null) { n.btnBuyEnergy = Ui.Button("BtnNotEnoughEnergyBuy", n.panel, -1, -1); n.btnCancel = Ui.Button("BtnNotEnoughEnergyCancel", n.panel, 1, -1); }
        return (c, g, n);
    }

    public static AdsNotAvailablePanel AdsNotAvailablePanel(GameObject parent)
    {
        // This uses the same Modal pattern with a single cancel button, and its object sits
        // directly under parent rather than under a NotEnoughPanels root.
        AdsNotAvailablePanel p = Modal<AdsNotAvailablePanel>(parent, "AdsNotAvailable", "NO VIDEO AVAILABLE, TRY LATER");
        p.btnCancel = Ui.Button("BtnAdsNotAvailableCancel", p.panel, 0, -1);
        return p;
    }

    /// <summary>A panel component on an always-active object, its window (Panel.panel) starting hidden.</summary>
    static T Modal<T>(GameObject parent, string name, string message) where T : Panel
    {
        T p = Ui.Go(name + "Panel", parent).AddComponent<T>();
        p.panel = Ui.Go(name + "Window", p.gameObject);
        Ui.Text("Txt" + name, p.panel, message, 0, 1);
        // The window is deactivated after its text is added. Callers then put their buttons into
        // p.panel, so the buttons start hidden too.
        p.panel.SetActive(false);
        return p;
    }
}
