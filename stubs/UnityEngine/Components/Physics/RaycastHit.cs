// Stand-in for Unity's UnityEngine.RaycastHit (engine not available here).
namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's, this struct has no triangle index, barycentric or texture coordinates for
    /// mesh hits.
    /// </summary>
    public struct RaycastHit
    {
        Collider m_Collider;

        internal RaycastHit(Collider collider, Vector3 point, Vector3 normal, float distance)
        {
            m_Collider = collider;
            this.point = point;
            this.normal = normal;
            this.distance = distance;
        }

        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }

        public Collider collider
        {
            get { return m_Collider; }
        }

        public Rigidbody rigidbody
        {
            get { return m_Collider != null ? m_Collider.attachedRigidbody : null; }
        }

        /// The hit rigidbody's transform, or the collider's when it has none.
        public Transform transform
        {
            get
            {
                Rigidbody body = rigidbody;
                return body != null ? body.transform : (m_Collider != null ? m_Collider.transform : null);
            }
        }
    }
}
