// Stand-in for Unity's UnityEngine.MeshCollider (engine not available here).
namespace UnityEngine
{
    /// Takes the box of its mesh (the unit cube for a placeholder or no mesh).
    public class MeshCollider : Collider
    {
        [SerializeField] Mesh m_Mesh;
        [SerializeField] bool m_Convex;

        public Mesh sharedMesh
        {
            get { return m_Mesh; }
            set { m_Mesh = value; }
        }

        public bool convex
        {
            get { return m_Convex; }
            set { m_Convex = value; }
        }

        internal override void LocalBox(out Vector3 center, out Vector3 size)
        {
            if (m_Mesh != null)
            {
                center = m_Mesh.bounds.center;
                size = m_Mesh.bounds.size;
                return;
            }
            base.LocalBox(out center, out size);
        }
    }
}
