// Stand-in for Zenject's Zenject namespace (library not available here; src only imports it).
namespace Zenject
{
    internal static class NamespaceAnchor
    {
    }
}
