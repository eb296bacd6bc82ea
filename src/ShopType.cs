/// <summary>
/// Tells a ShopPanel which shop it is; SharedUi sets one per shop.
/// </summary>
public enum ShopType
{
    CoinsShop,
    EnergyShop,
    GemsShop
}
