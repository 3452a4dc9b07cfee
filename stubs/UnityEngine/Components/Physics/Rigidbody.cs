// Stand-in for Unity's UnityEngine.Rigidbody (engine not available here).
namespace UnityEngine
{
    /// Holds velocity and flags; the physics stand-in (Physics.StandInStep) moves it. Forces act
    /// on the velocity at once, over one fixed step for the continuous modes.
    public class Rigidbody : Component
    {
        static Rigidbody()
        {
            PhysicsHooks.Step = Physics.StandInStep;
        }

        [SerializeField] float m_Mass = 1f;
        [SerializeField] float m_Drag;
        [SerializeField] float m_AngularDrag = 0.05f;
        [SerializeField] bool m_UseGravity = true;
        [SerializeField] bool m_IsKinematic;
        [SerializeField] RigidbodyConstraints m_Constraints;
        [SerializeField] CollisionDetectionMode m_CollisionDetection;

        Vector3 m_Velocity;
        Vector3 m_AngularVelocity;
        /// <summary>
        /// Only Sleep sets this, and WakeUp, a new velocity or a force clears it; unlike Unity, the
        /// step never puts a slow body to sleep by itself, so a resting body keeps gaining gravity
        /// and being pushed back out on each step.
        /// </summary>
        bool sleeping;

        public Vector3 velocity
        {
            get { return m_Velocity; }
            set { m_Velocity = value; sleeping = false; }
        }

        /// Radians per second about each world axis.
        public Vector3 angularVelocity
        {
            get { return m_AngularVelocity; }
            set { m_AngularVelocity = value; sleeping = false; }
        }

        public float mass
        {
            get { return m_Mass; }
            set { m_Mass = Mathf.Max(1e-7f, value); }
        }

        public float drag
        {
            get { return m_Drag; }
            set { m_Drag = Mathf.Max(0f, value); }
        }

        public float angularDrag
        {
            get { return m_AngularDrag; }
            set { m_AngularDrag = Mathf.Max(0f, value); }
        }

        public bool useGravity
        {
            get { return m_UseGravity; }
            set { m_UseGravity = value; }
        }

        public bool isKinematic
        {
            get { return m_IsKinematic; }
            set { m_IsKinematic = value; }
        }

        public RigidbodyConstraints constraints
        {
            get { return m_Constraints; }
            set { m_Constraints = value; }
        }

        public bool freezeRotation
        {
            get { return (m_Constraints & RigidbodyConstraints.FreezeRotation) == RigidbodyConstraints.FreezeRotation; }
            set
            {
                m_Constraints = value
                    ? m_Constraints | RigidbodyConstraints.FreezeRotation
                    : m_Constraints & ~RigidbodyConstraints.FreezeRotation;
            }
        }

        /// <summary>
        /// This is stored only: the step moves a body by its whole velocity times dt before pushing
        /// it out, so a fast body can pass through a thin collider in any mode, where Unity's
        /// continuous modes sweep to stop that.
        /// </summary>
        public CollisionDetectionMode collisionDetectionMode
        {
            get { return m_CollisionDetection; }
            set { m_CollisionDetection = value; }
        }

        public Vector3 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        public Quaternion rotation
        {
            get { return transform.rotation; }
            set { transform.rotation = value; }
        }

        /// <summary>
        /// This sets the transform at once; Unity instead moves the body during the next physics
        /// step, interpolating a kinematic body there.
        /// </summary>
        public void MovePosition(Vector3 position)
        {
            transform.position = position;
        }

        public void MoveRotation(Quaternion rot)
        {
            transform.rotation = rot;
        }

        public void Sleep()
        {
            sleeping = true;
        }

        public void WakeUp()
        {
            sleeping = false;
        }

        public bool IsSleeping()
        {
            return sleeping;
        }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (m_IsKinematic)
            {
                return;
            }
            m_Velocity += VelocityChange(force, mode);
            sleeping = false;
        }

        public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            AddForce(transform.TransformDirection(force), mode);
        }

        /// Taken about the world axes, with a unit inertia.
        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            if (m_IsKinematic)
            {
                return;
            }
            m_AngularVelocity += VelocityChange(torque, mode);
            sleeping = false;
        }

        /// A push away from the explosion (its centre lowered by upwardsModifier), falling off
        /// linearly to nothing at the radius; a radius of 0 means no fall-off.
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
        {
            Vector3 toBody = transform.position - explosionPosition;
            float distance = toBody.magnitude;
            if (explosionRadius > 0f && distance > explosionRadius)
            {
                return;
            }
            Vector3 from = explosionPosition - Vector3.up * upwardsModifier;
            Vector3 dir = (transform.position - from).normalized;
            if (dir == Vector3.zero)
            {
                dir = Vector3.up;
            }
            float falloff = explosionRadius > 0f ? 1f - distance / explosionRadius : 1f;
            AddForce(dir * (explosionForce * falloff), mode);
        }

        Vector3 VelocityChange(Vector3 amount, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Force:
                    return amount * (Time.fixedDeltaTime / m_Mass);
                case ForceMode.Acceleration:
                    return amount * Time.fixedDeltaTime;
                case ForceMode.Impulse:
                    return amount / m_Mass;
                default:
                    return amount;
            }
        }

        /// One step of motion: gravity, drag, the constraints, then position and rotation.
        internal void Integrate(float dt)
        {
            if (m_IsKinematic || sleeping)
            {
                return;
            }
            if (m_UseGravity)
            {
                m_Velocity += Physics.gravity * dt;
            }
            m_Velocity *= Mathf.Clamp01(1f - m_Drag * dt);
            m_AngularVelocity *= Mathf.Clamp01(1f - m_AngularDrag * dt);
            m_Velocity = FreezePosition(m_Velocity);
            if ((m_Constraints & RigidbodyConstraints.FreezeRotationX) != 0) m_AngularVelocity.x = 0f;
            if ((m_Constraints & RigidbodyConstraints.FreezeRotationY) != 0) m_AngularVelocity.y = 0f;
            if ((m_Constraints & RigidbodyConstraints.FreezeRotationZ) != 0) m_AngularVelocity.z = 0f;

            if (m_Velocity != Vector3.zero)
            {
                transform.position += m_Velocity * dt;
            }
            float angle = m_AngularVelocity.magnitude * dt * Mathf.Rad2Deg;
            if (angle > 0f)
            {
                transform.rotation = Quaternion.AngleAxis(angle, m_AngularVelocity.normalized) * transform.rotation;
            }
        }

        /// The vector with the frozen position axes zeroed.
        internal Vector3 FreezePosition(Vector3 v)
        {
            if ((m_Constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0f;
            if ((m_Constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0f;
            if ((m_Constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0f;
            return v;
        }

        internal bool IsLive
        {
            get { return this != null && gameObject.activeInHierarchy; }
        }
    }
}
