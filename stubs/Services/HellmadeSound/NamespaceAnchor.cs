// Stand-in for Eazy Sound Manager's Hellmade.Sound namespace (library not available here; src only imports it).
namespace Hellmade.Sound
{
    internal static class NamespaceAnchor
    {
    }
}
