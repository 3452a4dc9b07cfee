// Stand-in for the Facebook SDK's Facebook.Unity namespace (SDK not available here; src only imports it).
namespace Facebook.Unity
{
    internal static class NamespaceAnchor
    {
    }
}
