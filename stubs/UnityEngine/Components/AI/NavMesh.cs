// Stand-in for Unity's UnityEngine.AI namespace (engine not available here).
namespace UnityEngine.AI
{
    /// src names the namespace (`using UnityEngine.AI;`) but calls nothing in it; a namespace
    /// only exists with a type in it, so this is that type.
    public static class NavMesh
    {
    }
}
