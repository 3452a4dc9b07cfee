// Stand-in for Unity's UnityEngine.Collision and ContactPoint (engine not available here).
namespace UnityEngine
{
    public struct ContactPoint
    {
        internal ContactPoint(Vector3 point, Vector3 normal, Collider thisCollider, Collider otherCollider, float separation)
        {
            this.point = point;
            this.normal = normal;
            this.thisCollider = thisCollider;
            this.otherCollider = otherCollider;
            this.separation = separation;
        }

        public Vector3 point { get; }
        /// Points from the other collider towards this one (the way out of the contact).
        public Vector3 normal { get; }
        public Collider thisCollider { get; }
        public Collider otherCollider { get; }
        public float separation { get; }
    }

    /// What one side of a collision is told about the other.
    public class Collision
    {
        readonly ContactPoint[] m_Contacts;

        internal Collision(Collider other, Vector3 relativeVelocity, ContactPoint[] contacts)
        {
            collider = other;
            this.relativeVelocity = relativeVelocity;
            m_Contacts = contacts;
        }

        /// The other collider.
        public Collider collider { get; }

        public GameObject gameObject
        {
            get { return collider != null ? collider.gameObject : null; }
        }

        public Rigidbody rigidbody
        {
            get { return collider != null ? collider.attachedRigidbody : null; }
        }

        /// The other body's transform, or the other collider's when it has no rigidbody.
        public Transform transform
        {
            get
            {
                Rigidbody body = rigidbody;
                return body != null ? body.transform : (collider != null ? collider.transform : null);
            }
        }

        /// This side's velocity minus the other's.
        public Vector3 relativeVelocity { get; }

        public ContactPoint[] contacts
        {
            get { return (ContactPoint[])m_Contacts.Clone(); }
        }

        public int contactCount
        {
            get { return m_Contacts.Length; }
        }

        public ContactPoint GetContact(int index)
        {
            return m_Contacts[index];
        }
    }
}
