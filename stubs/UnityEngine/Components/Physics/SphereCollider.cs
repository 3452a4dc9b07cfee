// Stand-in for Unity's UnityEngine.SphereCollider (engine not available here).
namespace UnityEngine
{
    public class SphereCollider : Collider
    {
        [SerializeField] Vector3 m_Center;
        [SerializeField] float m_Radius = 0.5f;

        public Vector3 center
        {
            get { return m_Center; }
            set { m_Center = value; }
        }

        public float radius
        {
            get { return m_Radius; }
            set { m_Radius = value; }
        }

        /// A sphere stays round under scaling: the largest scale axis sets its size.
        internal override void LocalBox(out Vector3 center, out Vector3 size)
        {
            center = m_Center;
            Vector3 s = transform.lossyScale;
            float maxScale = Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
            float d = 2f * Mathf.Abs(m_Radius);
            size = new Vector3(
                Mathf.Abs(s.x) > 1e-9f ? d * maxScale / Mathf.Abs(s.x) : 0f,
                Mathf.Abs(s.y) > 1e-9f ? d * maxScale / Mathf.Abs(s.y) : 0f,
                Mathf.Abs(s.z) > 1e-9f ? d * maxScale / Mathf.Abs(s.z) : 0f);
        }
    }
}
