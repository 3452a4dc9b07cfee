// Stand-in for DOTween's DG.Tweening namespace (library not available here; src only imports it).
namespace DG.Tweening
{
    internal static class NamespaceAnchor
    {
    }
}
