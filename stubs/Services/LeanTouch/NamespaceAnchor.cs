// Stand-in for Lean Touch's Lean.Touch namespace (library not available here; src only imports it).
namespace Lean.Touch
{
    internal static class NamespaceAnchor
    {
    }
}
