// Stand-in for Unity's UnityEngine.RenderTexture (engine not available here).
namespace UnityEngine
{
    /// A render target placeholder: only its size; nothing is rendered into it.
    public class RenderTexture : Texture
    {
        public RenderTexture()
        {
        }

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
        }

        public int depth { get; set; }
    }
}
