/// <summary>
/// None is its only named value, so it is also the default.
/// </summary>
public enum ModifierType
{
    None
}
