// Stand-in for UniRx's UniRx namespace (library not available here; src only imports it).
namespace UniRx
{
    internal static class NamespaceAnchor
    {
    }
}
