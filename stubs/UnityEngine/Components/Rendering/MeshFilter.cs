// Stand-in for Unity's UnityEngine.MeshFilter (engine not available here).
namespace UnityEngine
{
    public class MeshFilter : Component
    {
        [SerializeField] Mesh m_Mesh;
        bool ownMesh;

        public Mesh sharedMesh
        {
            get { return m_Mesh; }
            set { m_Mesh = value; ownMesh = false; }
        }

        /// As in Unity, the first read gives this filter its own copy of the shared mesh.
        public Mesh mesh
        {
            get
            {
                if (m_Mesh == null)
                {
                    m_Mesh = new Mesh();
                    ownMesh = true;
                }
                else if (!ownMesh)
                {
                    m_Mesh = new Mesh(m_Mesh);
                    ownMesh = true;
                }
                return m_Mesh;
            }
            set { m_Mesh = value; ownMesh = true; }
        }
    }
}
