// Stand-in for Unity's UnityEngine.Texture (engine not available here).
namespace UnityEngine
{
    /// Base of the texture placeholders: only a size, nothing is uploaded or drawn.
    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }
}
