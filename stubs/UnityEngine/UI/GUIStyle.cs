// Stand-in for Unity's UnityEngine.GUIStyle (engine not available here); nothing is drawn.
namespace UnityEngine
{
    public class GUIStyle
    {
    }
}
