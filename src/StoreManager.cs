/*
 * Wraps the Android in-app billing client: Start connects, a successful setup requests product
 * details, and finishing that marks the store ready and raises evtStoreChanged. Until then
 * GetFormatedPrice returns "BUY" for every SKU. Buy only starts a purchase for SKUs found in the
 * client's inventory, a successful purchase is handed to GemsManager by SKU, and a consumed
 * product turns ads off in the saved progress.
 */
using UnityEngine;

[System.Serializable]
public class SKUPack {
    public int value;
    public string SKU;
}


public class StoreManager : ManagerPersistent<StoreManager> {
    
    /// <summary>
    /// Static, so readiness is shared by every instance and survives instances being replaced.
    /// </summary>
    private static bool _isInited = false;
    public static event System.Action evtStoreChanged;

    void OnEnable() {

        AndroidInAppPurchaseManager.ActionProductPurchased += OnProductPurchased;
        AndroidInAppPurchaseManager.ActionProductConsumed += OnProductConsumed;
        AndroidInAppPurchaseManager.ActionBillingSetupFinished += OnBillingConnected;

    }

    void OnDisable() {
        AndroidInAppPurchaseManager.ActionProductPurchased -= OnProductPurchased;
        AndroidInAppPurchaseManager.ActionProductConsumed -= OnProductConsumed;
    }

    void Start() {
        AndroidInAppPurchaseManager.Client.Connect();
    }

    public void Buy(string SKU) {

        // SKUs missing from the retrieved inventory are ignored without a purchase request.
        if (AndroidInAppPurchaseManager.Client.Inventory.Products.Find(y => y.SKU == SKU) != null) {
            AndroidInAppPurchaseManager.Client.Purchase(SKU);
        }
    }

    public string GetFormatedPrice(string SKU) {
        if (_isInited) {
            var product = AndroidInAppPurchaseManager.Client.Inventory.Products.Find(y => y.SKU == SKU);
            if (product != null) {
                return product.LocalizedPrice;
            }
        }
        // Also returned when the store is ready but the SKU is not among its products.
        return "BUY";
    }
    
    private void OnProductConsumed(BillingResult obj) {
        ManagerPersistent<DataManager>.Instance.Progress.adsAreDisabled = true;
        ManagerPersistent<DataManager>.Instance.ExportProgress();
    }

    #region Billing callbacks
    private void OnProductPurchased(BillingResult result) {

        if (result.IsSuccess) {
            ManagerPersistent<GemsManager>.Instance.TryBuySKU(result.Purchase.SKU);
        }

    }

    /// <summary>
    /// Removes itself first so the setup result is handled once; the retrieval handler is
    /// subscribed right after the details request and is not reached on failure.
    /// </summary>
    private static void OnBillingConnected(BillingResult result) {
        AndroidInAppPurchaseManager.ActionBillingSetupFinished -= OnBillingConnected;

        if (result.IsSuccess) {
            Debug.Log("Connected");
            AndroidInAppPurchaseManager.Client.RetrieveProducDetails();
            
            AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnRetrieveProductsFinised;
        } else {
            Debug.Log("Connection failed");
        }
    }

    /// <summary>
    /// Fires evtStoreChanged even on failure, but _isInited stays false so prices keep showing
    /// "BUY".
    /// </summary>
    private static void OnRetrieveProductsFinised(BillingResult result) {
        AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= OnRetrieveProductsFinised;
        if (result.IsSuccess) {
            _isInited = true;
        }
        Debug.Log("Connection Response: " + result.Response.ToString() + " " + result.Message);

        if (evtStoreChanged != null) {
            evtStoreChanged();
        }
    }
    #endregion
}
