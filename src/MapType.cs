/// <summary>
/// Three maps: Desert numbered 0, City 1 and Snow 2.
/// </summary>
public enum MapType
{
    Desert,
    City,
    Snow
}
