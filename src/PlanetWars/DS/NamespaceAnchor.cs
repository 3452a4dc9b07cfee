namespace PlanetWars.DS
{
    /// <summary>
    /// Only a using names this namespace; this type lets it exist.
    /// </summary>
    internal static class NamespaceAnchor
    {
    }
}
