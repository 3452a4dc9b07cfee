// Stand-in for Unity's UnityEngine.Collider (engine not available here).
namespace UnityEngine
{
    /// A shape for the physics stand-in, which works on axis-aligned world boxes: the collider's
    /// own box (LocalBox) carried through its transform. The base class is a unit cube.
    public class Collider : Component
    {
        static Collider()
        {
            PhysicsHooks.Step = Physics.StandInStep;
        }

        [SerializeField] bool m_Enabled = true;
        [SerializeField] bool m_IsTrigger;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public bool isTrigger
        {
            get { return m_IsTrigger; }
            set { m_IsTrigger = value; }
        }

        /// The rigidbody on this object or the nearest parent that has one.
        public Rigidbody attachedRigidbody
        {
            get { return this == null ? null : GetComponentInParent<Rigidbody>(); }
        }

        public Bounds bounds
        {
            get
            {
                Vector3 center, size;
                LocalBox(out center, out size);
                return StandInGeometry.WorldBounds(transform, center, size);
            }
        }

        /// The box around the shape, in the transform's local space.
        internal virtual void LocalBox(out Vector3 center, out Vector3 size)
        {
            center = Vector3.zero;
            size = Vector3.one;
        }

        public Vector3 ClosestPointOnBounds(Vector3 position)
        {
            return StandInGeometry.ClosestPoint(bounds, position);
        }

        /// Enabled, on an active object, and not destroyed.
        internal bool IsLive
        {
            get { return this != null && m_Enabled && gameObject.activeInHierarchy; }
        }
    }
}
