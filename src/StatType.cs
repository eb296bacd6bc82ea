/// <summary>
/// Three stat kinds: Acceleration 0, MaxSpeed 1, Handling 2.
/// </summary>
public enum StatType
{
    Acceleration,
    MaxSpeed,
    Handling
}
