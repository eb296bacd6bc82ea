using UnityEngine;

/// <summary>
/// Modal shown when the gems manager reports a shortfall; either button closes it and raises
/// exactly one of the two events.
/// </summary>
public class NotEnoughGemsPanel : Panel {

    public tk2dUIItem btnBuyGems;
    public tk2dUIItem btnCancel;

    public event System.Action evtAccepted;
    public event System.Action evtDeclined;
    
    void OnEnable()
    {
		ManagerPersistent<GemsManager>.Instance.evtNotEnoughGems += Show;
        btnBuyGems.OnClick += BuyGems;
        btnCancel.OnClick += Hide;

        
    }

    void OnDisable() {
		if (ManagerPersistent<GemsManager>.Instance != null) {
			ManagerPersistent<GemsManager>.Instance.evtNotEnoughGems -= Show;
		}
        btnBuyGems.OnClick -= BuyGems;
        btnCancel.OnClick -= Hide;

    }

	/// <summary>
	/// Every close through Hide, including Cancel, raises evtDeclined; the purchase path closes
	/// with base.Hide, so it raises only evtAccepted.
	/// </summary>
	public override void Hide(){
        if (evtDeclined != null)
            evtDeclined();
        base.Hide();
    }

    void BuyGems()
    {
        if (evtAccepted != null)
            evtAccepted();

		// Subscribers to evtAccepted run before the gems panel opens.
		ManagerPersistent<GemsManager>.Instance.ShowGemsPanel();

        base.Hide();
    }
    void Start () {
        // Calls base.Hide directly so the initial hide does not raise evtDeclined.
        base.Hide();
	}
}
