// Stand-in for Unity's UnityEngine.TrailRenderer (engine not available here).
namespace UnityEngine
{
    /// Keeps its widths; no trail is recorded or drawn.
    public class TrailRenderer : Renderer
    {
        public float startWidth = 1f;
        public float endWidth = 1f;

        /// Removes the trail's points; none are kept here.
        public void Clear()
        {
        }
    }
}
