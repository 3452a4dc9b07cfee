// Stand-in for Unity's UnityEngine.Graphics (engine not available here).
namespace UnityEngine
{
    /// Nothing is drawn here, so a blit changes nothing.
    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest)
        {
        }

        public static void Blit(Texture source, RenderTexture dest, Material mat)
        {
        }
    }
}
