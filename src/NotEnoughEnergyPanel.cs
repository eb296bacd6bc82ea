/*
 * Panel asking the player to buy energy. Accepting raises evtAccepted, opens the energy panel and
 * hides the panel. Cancelling, or any other Hide call, raises evtDeclined.
 */
using System;
using UnityEngine;

public class NotEnoughEnergyPanel : Panel
{
    public tk2dUIItem btnBuyEnergy;
    public tk2dUIItem btnCancel;

    public event System.Action evtAccepted;
    public event System.Action evtDeclined;

    private void OnEnable()
    {
        btnBuyEnergy.OnClick += BuyEnergy;
        btnCancel.OnClick += Hide;
    }

    private void OnDisable()
    {
        btnBuyEnergy.OnClick -= BuyEnergy;
        btnCancel.OnClick -= Hide;


    }

    /// <summary>
    /// Every call raises evtDeclined, including the one from Start.
    /// </summary>
    public override void Hide()
    {
        if (evtDeclined != null)
        {
            evtDeclined();
        }
        base.Hide();
    }

    void BuyEnergy()
    {
        if (evtAccepted != null)
        {
            evtAccepted();
        }
        ManagerPersistent<EnergyManager>.Instance.ShowEnergyPanel();
        // Calls the base Hide directly, so accepting does not also raise evtDeclined.
        base.Hide();
    }

    void Start ()
    {
        Hide();
    }
}
