/// <summary>
/// Two currencies, Coins numbered 0 and Gems numbered 1.
/// </summary>
public enum Currency
{
    Coins,
    Gems
}
