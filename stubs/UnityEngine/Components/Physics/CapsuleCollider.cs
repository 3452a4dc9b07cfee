// Stand-in for Unity's UnityEngine.CapsuleCollider (engine not available here).
namespace UnityEngine
{
    public class CapsuleCollider : Collider
    {
        [SerializeField] Vector3 m_Center;
        [SerializeField] float m_Radius = 0.5f;
        [SerializeField] float m_Height = 2f;
        [SerializeField] int m_Direction = 1;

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

        public float height
        {
            get { return m_Height; }
            set { m_Height = value; }
        }

        /// The axis of the capsule: 0 X, 1 Y, 2 Z.
        public int direction
        {
            get { return m_Direction; }
            set { m_Direction = value; }
        }

        /// The box around the capsule: 2r across, max(height, 2r) along its axis.
        internal override void LocalBox(out Vector3 center, out Vector3 size)
        {
            center = m_Center;
            float d = 2f * Mathf.Abs(m_Radius);
            float length = Mathf.Max(Mathf.Abs(m_Height), d);
            size = new Vector3(d, d, d);
            if (m_Direction >= 0 && m_Direction <= 2)
            {
                size[m_Direction] = length;
            }
        }
    }
}
