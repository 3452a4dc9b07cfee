// Stand-in for Unity's UnityEngine.MeshRenderer (engine not available here).
namespace UnityEngine
{
    /// Draws the mesh of the MeshFilter beside it (here: its bounds only).
    public class MeshRenderer : Renderer
    {
        protected override Bounds LocalBounds()
        {
            var filter = GetComponent<MeshFilter>();
            Mesh mesh = filter != null ? filter.sharedMesh : null;
            return mesh != null ? mesh.bounds : base.LocalBounds();
        }
    }
}
