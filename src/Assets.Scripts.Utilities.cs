namespace Assets.Scripts.Utilities
{
    /// <summary>
    /// CarsSelectionManager imports this namespace, and a using only compiles when the namespace
    /// has a type, so this empty placeholder keeps it.
    /// </summary>
    internal static class NamespacePlaceholder
    {
    }
}
