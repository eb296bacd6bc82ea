/// <summary>The race's prefabs and map data, set on DataManager in the Loading scene.</summary>
public static class RaceAssets
{
    public static void Fill(DataManager dm) { }
}
