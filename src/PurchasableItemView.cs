/*
 * Shows and buys one gems pack. packNo maps to a store SKU and a gem amount through the gems
 * manager, the price comes already formatted from the store manager, and a click buys that SKU
 * through the store. The text refreshes on enable and on the static evtStoreChanged.
 */
using UnityEngine;

public class PurchasableItemView : MonoBehaviour {

    [Header("Objects")]
    public tk2dUIItem btn;
    public tk2dTextMesh priceTextMesh;
    public tk2dTextMesh valueTextMesh;

    [Header("Data")]
    public int packNo;

    /// <summary>
    /// These are looked up on every use, so the next refresh picks up any change in the gems
    /// manager's data.
    /// </summary>
    string SKU { get { return ManagerPersistent<GemsManager>.Instance.GetSKU(packNo); } }
    int Value { get { return ManagerPersistent<GemsManager>.Instance.GetValue(packNo); } }

    void OnEnable()
    {
        if (btn != null)
        {
            btn.OnClick += OnClick;
        }
        StoreManager.evtStoreChanged += UpdateText; 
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
        ManagerPersistent<StoreManager>.Instance.Buy(SKU);
    }

    private void UpdateText()
    {
        priceTextMesh.text=ManagerPersistent<StoreManager>.Instance.GetFormatedPrice(SKU);
        valueTextMesh.text=Value.ToString();
    }
}
