/*
 * Asks the player to buy coins and reports the answer through evtAccepted or evtDeclined. Buying
 * opens the coins shop and closes the panel through base.Hide, so evtDeclined comes only from
 * cancel or another call to Hide.
 */
using UnityEngine;

public class NotEnoughCoinsPanel: Panel {
    public tk2dUIItem btnBuyCoins;
    public tk2dUIItem btnCancel;

    public event System.Action evtAccepted;
    public event System.Action evtDeclined;

    void OnEnable()
    {
        btnBuyCoins.OnClick += BuyCoins;
        btnCancel.OnClick += Hide;
    }
    void OnDisable()
    {
        btnBuyCoins.OnClick -= BuyCoins;
        btnCancel.OnClick -= Hide;
    }

    /// <summary>
    /// Overridden so that every hide requested from outside counts as a decline.
    /// </summary>
    public override void Hide()
    {
        if (evtDeclined != null)
        {
            evtDeclined();
        }
        base.Hide();
    }

    private void BuyCoins()
    {
        if(evtAccepted != null)
        {
            evtAccepted();
        }
        ManagerPersistent<CoinsManager>.Instance.ShowCoinsPanel();
        base.Hide();
    }
}
