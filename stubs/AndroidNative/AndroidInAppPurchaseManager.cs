// Stand-in for the Android Native plug-in: Google Play billing with no store behind it. Setup, product
// lookup and purchases fail unless a test adds products (AddProduct) and lets a purchase through
// (NextPurchaseSucceeds).
using System;
using System.Collections.Generic;
using UnityEngine;

public class GoogleProductTemplate
{
    public string SKU;
    public string LocalizedPrice;
}

public class GooglePurchaseTemplate
{
    public string SKU;
}

public class AndroidInventory
{
    public readonly List<GoogleProductTemplate> Products = new List<GoogleProductTemplate>();
}

public class BillingResult
{
    public const int OK = 0;
    public const int BILLING_UNAVAILABLE = 3;

    public BillingResult(int response, string message, GooglePurchaseTemplate purchase = null)
    {
        Response = response;
        Message = message;
        Purchase = purchase;
    }

    public int Response { get; }
    public string Message { get; }
    public GooglePurchaseTemplate Purchase { get; }
    public bool IsSuccess => Response == OK;
}

public class AndroidInAppPurchaseManager
{
    public static event Action<BillingResult> ActionBillingSetupFinished;
    public static event Action<BillingResult> ActionRetrieveProducsFinished;
    public static event Action<BillingResult> ActionProductPurchased;
    public static event Action<BillingResult> ActionProductConsumed;

    public static AndroidInAppPurchaseManager Client { get; private set; } = new AndroidInAppPurchaseManager();

    public readonly AndroidInventory Inventory = new AndroidInventory();

    // Test hook: the next purchase of a product in the inventory succeeds.
    public bool NextPurchaseSucceeds;

    public static void Reset()
    {
        Client = new AndroidInAppPurchaseManager();
        ActionBillingSetupFinished = null;
        ActionRetrieveProducsFinished = null;
        ActionProductPurchased = null;
        ActionProductConsumed = null;
    }

    // Test hook: puts a product in the store.
    public void AddProduct(string sku, string localizedPrice)
    {
        Inventory.Products.Add(new GoogleProductTemplate { SKU = sku, LocalizedPrice = localizedPrice });
    }

    // The store counts as reachable only once a test has added products.
    BillingResult StoreResult()
    {
        return Inventory.Products.Count > 0
            ? new BillingResult(BillingResult.OK, "OK")
            : new BillingResult(BillingResult.BILLING_UNAVAILABLE, "Billing is not available");
    }

    public void Connect()
    {
        BillingResult result = StoreResult();
        StoreAnswers.Later(() => ActionBillingSetupFinished?.Invoke(result));
    }

    public void RetrieveProducDetails()
    {
        BillingResult result = StoreResult();
        StoreAnswers.Later(() => ActionRetrieveProducsFinished?.Invoke(result));
    }

    public void Purchase(string sku)
    {
        var purchase = new GooglePurchaseTemplate { SKU = sku };
        bool ok = NextPurchaseSucceeds && Inventory.Products.Exists(p => p.SKU == sku);
        if (ok)
            NextPurchaseSucceeds = false;
        BillingResult result = ok
            ? new BillingResult(BillingResult.OK, "Purchased", purchase)
            : new BillingResult(BillingResult.BILLING_UNAVAILABLE, "Billing is not available", purchase);
        StoreAnswers.Later(() => ActionProductPurchased?.Invoke(result));
    }
}

// The store answers on the next frame, as a device's store answers after the call returns.
public class StoreAnswers : MonoBehaviour
{
    static StoreAnswers _runner;
    readonly List<Action> _pending = new List<Action>();

    internal static void Later(Action answer)
    {
        if (_runner == null)
        {
            GameObject go = new GameObject("StoreAnswers");
            DontDestroyOnLoad(go);
            _runner = go.AddComponent<StoreAnswers>();
        }
        _runner._pending.Add(answer);
    }

    void Update()
    {
        Action[] now = _pending.ToArray();
        _pending.Clear();
        foreach (Action answer in now)
            answer();
    }
}
