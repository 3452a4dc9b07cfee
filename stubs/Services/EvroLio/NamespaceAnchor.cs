// Stand-in for the EvroLio UI library's EvroLio.UI.Windows.Effects namespace (library not available here; src only imports it).
namespace EvroLio.UI.Windows.Effects
{
    internal static class NamespaceAnchor
    {
    }
}
