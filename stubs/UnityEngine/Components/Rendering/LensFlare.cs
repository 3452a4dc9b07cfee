// Stand-in for Unity's UnityEngine.LensFlare (engine not available here).
namespace UnityEngine
{
    /// Keeps its settings; nothing is drawn.
    public class LensFlare : Behaviour
    {
        public float brightness = 1f;
        public Color color = Color.white;
        public float fadeSpeed = 3f;
    }
}
