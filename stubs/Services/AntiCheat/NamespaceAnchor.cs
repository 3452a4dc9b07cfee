// Stand-in for Anti-Cheat Toolkit's CodeStage.AntiCheat.ObscuredTypes namespace (library not available here; src only imports it).
namespace CodeStage.AntiCheat.ObscuredTypes
{
    internal static class NamespaceAnchor
    {
    }
}
