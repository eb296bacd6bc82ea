/// <summary>
/// Same two currencies as Currency, lower-case: coins 0, gems 1.
/// </summary>
public enum CurrencyType
{
    coins,
    gems
}
