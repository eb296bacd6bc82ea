/*
 * Shows the price and amount of one coins pack, chosen by packNo, and buys it through the coins
 * manager on click. The text refreshes on enable and whenever the store raises its static
 * evtStoreChanged.
 */
using UnityEngine;

public class CoinsItemView : MonoBehaviour {

    [Header("Objects")]
    public tk2dUIItem btn;
    public tk2dTextMesh priceTextMesh;
    public tk2dTextMesh valueTextMesh;

    [Header("Data")]
    public int packNo;

    void OnEnable()
    {
        if (btn != null)
        {
            btn.OnClick += OnClick;
        }
        StoreManager.evtStoreChanged += UpdateText; 
        // Refreshing right away covers store changes made while this view was disabled.
        UpdateText();
    }
    void OnDisable()
    {
        if (btn != null)
        {
            btn.OnClick -= OnClick;
        }
        StoreManager.evtStoreChanged -= UpdateText; 
    }

    void OnClick()
    {
        ManagerPersistent<CoinsManager>.Instance.Buy(packNo);
    }

    private void UpdateText()
    {
        priceTextMesh.text=ManagerPersistent<CoinsManager>.Instance.GetPrice(packNo);
        valueTextMesh.text=ManagerPersistent<CoinsManager>.Instance.GetValue(packNo);
    }
}
