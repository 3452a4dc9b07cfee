// Stand-in for Unity's UnityEngine.Physics (engine not available here).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// Queries and a simple step over the axis-aligned world boxes of the active, enabled
    /// colliders (see Collider.bounds). Rays and sphere casts ignore a collider they start inside,
    /// as Unity's do. A sphere cast sweeps the sphere's box.
    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = ~0;

        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        public static bool queriesHitTriggers = true;

        // ---- Raycast ----

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            RaycastHit hit;
            return Raycast(origin, direction, out hit, maxDistance, layerMask, queryTriggerInteraction);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Nearest(Cast(origin, direction, 0f, maxDistance, layerMask, queryTriggerInteraction), out hitInfo);
        }

        public static bool Raycast(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Raycast(ray.origin, ray.direction, maxDistance, layerMask, queryTriggerInteraction);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask, queryTriggerInteraction);
        }

        /// Every hit along the ray, nearest first.
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            // Unlike Unity, whose RaycastAll returns hits in no set order, this stub sorts them by
            // distance, so code that takes element 0 as the nearest works here but not in Unity.
            return Cast(origin, direction, 0f, maxDistance, layerMask, queryTriggerInteraction).OrderBy(h => h.distance).ToArray();
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return RaycastAll(ray.origin, ray.direction, maxDistance, layerMask, queryTriggerInteraction);
        }

        public static bool Linecast(Vector3 start, Vector3 end, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            RaycastHit hit;
            return Linecast(start, end, out hit, layerMask, queryTriggerInteraction);
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            Vector3 d = end - start;
            return Raycast(start, d, out hitInfo, d.magnitude, layerMask, queryTriggerInteraction);
        }

        // ---- SphereCast ----

        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Nearest(Cast(origin, direction, radius, maxDistance, layerMask, queryTriggerInteraction), out hitInfo);
        }

        public static bool SphereCast(Ray ray, float radius, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            RaycastHit hit;
            return SphereCast(ray.origin, radius, ray.direction, out hit, maxDistance, layerMask, queryTriggerInteraction);
        }

        public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return SphereCast(ray.origin, radius, ray.direction, out hitInfo, maxDistance, layerMask, queryTriggerInteraction);
        }

        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            // This is also sorted nearest first, where Unity's SphereCastAll gives no set order.
            return Cast(origin, direction, radius, maxDistance, layerMask, queryTriggerInteraction).OrderBy(h => h.distance).ToArray();
        }

        public static RaycastHit[] SphereCastAll(Ray ray, float radius, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return SphereCastAll(ray.origin, radius, ray.direction, maxDistance, layerMask, queryTriggerInteraction);
        }

        // ---- Overlap ----

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            // This tests each collider's world box, so a rotated or non-box collider can be listed
            // here where Unity, which tests the real shape, would leave it out.
            return Candidates(layerMask, queryTriggerInteraction)
                .Where(c => (StandInGeometry.ClosestPoint(c.bounds, position) - position).sqrMagnitude <= radius * radius)
                .ToArray();
        }

        public static bool CheckSphere(Vector3 position, float radius, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Candidates(layerMask, queryTriggerInteraction)
                .Any(c => (StandInGeometry.ClosestPoint(c.bounds, position) - position).sqrMagnitude <= radius * radius);
        }

        // ---- queries' common part ----

        static IEnumerable<Collider> Candidates(int layerMask, QueryTriggerInteraction query)
        {
            bool triggers = query == QueryTriggerInteraction.Collide
                || (query == QueryTriggerInteraction.UseGlobal && queriesHitTriggers);
            return LiveColliders().Where(c => ((layerMask >> c.gameObject.layer) & 1) != 0 && (triggers || !c.isTrigger));
        }

        /// The hits of a ray (radius 0) or of a sphere swept along it: the ray against each box
        /// grown by the radius, the hit point on the box nearest the sphere's centre there.
        static List<RaycastHit> Cast(Vector3 origin, Vector3 direction, float radius, float maxDistance, int layerMask, QueryTriggerInteraction query)
        {
            var hits = new List<RaycastHit>();
            if (direction == Vector3.zero)
            {
                return hits;
            }
            Vector3 dir = direction.normalized;
            foreach (Collider c in Candidates(layerMask, query))
            {
                Bounds b = c.bounds;
                Bounds grown = b;
                // Growing the box by the radius on every side keeps its corners and edges square,
                // so a sphere passing just beyond a corner counts as a hit here where Unity's
                // rounded sweep would miss it.
                grown.Expand(2f * radius);
                float distance;
                Vector3 normal;
                if (!StandInGeometry.RayBox(origin, dir, grown, maxDistance, out distance, out normal))
                {
                    continue;
                }
                Vector3 point = origin + dir * distance;
                if (radius > 0f)
                {
                    Vector3 center = point;
                    point = StandInGeometry.ClosestPoint(b, center);
                    Vector3 outward = center - point;
                    if (outward.sqrMagnitude > 1e-12f)
                    {
                        normal = outward.normalized;
                    }
                }
                hits.Add(new RaycastHit(c, point, normal, distance));
            }
            return hits;
        }

        static bool Nearest(List<RaycastHit> hits, out RaycastHit hit)
        {
            hit = default(RaycastHit);
            if (hits.Count == 0)
            {
                return false;
            }
            hit = hits[0];
            foreach (RaycastHit h in hits)
            {
                if (h.distance < hit.distance)
                {
                    hit = h;
                }
            }
            return true;
        }

        static IEnumerable<Collider> LiveColliders()
        {
            return Object.FindObjectsOfType<Collider>().Where(c => c.IsLive);
        }

        // ---- the step ----

        /// A touching pair, lower instance id first.
        struct Pair : IEquatable<Pair>
        {
            public Collider a, b;
            public bool trigger;

            public bool Equals(Pair other) { return ReferenceEquals(a, other.a) && ReferenceEquals(b, other.b); }
            public override int GetHashCode() { return a.GetInstanceID() * 486187739 ^ b.GetInstanceID(); }
        }

        static HashSet<Pair> lastPairs = new HashSet<Pair>();

        /// Touching boxes this close still count, so a body resting on another stays in contact.
        const float ContactSkin = 1e-3f;

        /// One physics step, run by the frame loop after each FixedUpdate: moves the rigidbodies
        /// (a dynamic body is pushed out of the solid colliders it sinks into, losing its speed
        /// into them), then sends the trigger and collision messages of the pairs of colliders
        /// whose boxes touch, at least one of them with a rigidbody (for a collision: a
        /// non-kinematic one, and neither a trigger).
        internal static void StandInStep(float dt)
        {
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
            {
                if (body.IsLive)
                {
                    body.Integrate(dt);
                }
            }

            Collider[] colliders = LiveColliders().ToArray();
            // Only overlap is undone here: unlike Unity, a contact never sets a body turning.
            Resolve(colliders);

            var current = new HashSet<Pair>();
            var boxes = colliders.Select(c => { Bounds b = c.bounds; b.Expand(ContactSkin); return b; }).ToArray();
            var order = Enumerable.Range(0, colliders.Length).OrderBy(i => boxes[i].min.x).ToArray();
            for (int i = 0; i < order.Length; i++)
            {
                int ia = order[i];
                for (int j = i + 1; j < order.Length; j++)
                {
                    int ib = order[j];
                    if (boxes[ib].min.x > boxes[ia].max.x)
                    {
                        break;
                    }
                    if (!boxes[ia].Intersects(boxes[ib]))
                    {
                        continue;
                    }
                    Pair pair;
                    if (MakePair(colliders[ia], colliders[ib], out pair))
                    {
                        current.Add(pair);
                    }
                }
            }

            HashSet<Pair> previous = lastPairs;
            lastPairs = current;
            foreach (Pair pair in current)
            {
                Send(pair, previous.Contains(pair) ? "Stay" : "Enter");
            }
            foreach (Pair pair in previous)
            {
                // As in Unity, nothing is sent for a pair that ended because one side was
                // destroyed, disabled or deactivated.
                if (!current.Contains(pair) && pair.a.IsLive && pair.b.IsLive)
                {
                    Send(pair, "Exit");
                }
            }
        }

        static bool MakePair(Collider x, Collider y, out Pair pair)
        {
            pair = default(Pair);
            if (x.gameObject == y.gameObject)
            {
                return false;
            }
            Rigidbody rx = x.attachedRigidbody, ry = y.attachedRigidbody;
            if (rx == null && ry == null)
            {
                return false;
            }
            if (rx != null && rx == ry)
            {
                return false;
            }
            bool trigger = x.isTrigger || y.isTrigger;
            if (!trigger && !((rx != null && !rx.isKinematic) || (ry != null && !ry.isKinematic)))
            {
                return false;
            }
            bool xFirst = x.GetInstanceID() < y.GetInstanceID();
            pair = new Pair { a = xFirst ? x : y, b = xFirst ? y : x, trigger = trigger };
            return true;
        }

        static void Send(Pair pair, string phase)
        {
            if (pair.trigger)
            {
                SendTo(pair.a, "OnTrigger" + phase, pair.b);
                if (pair.b.IsLive)
                {
                    SendTo(pair.b, "OnTrigger" + phase, pair.a);
                }
                return;
            }
            SendTo(pair.a, "OnCollision" + phase, MakeCollision(pair.a, pair.b));
            if (pair.b.IsLive && pair.a.IsLive)
            {
                SendTo(pair.b, "OnCollision" + phase, MakeCollision(pair.b, pair.a));
            }
        }

        /// To the collider's object and, when different, its rigidbody's object.
        static void SendTo(Collider self, string method, object arg)
        {
            if (self == null)
            {
                return;
            }
            GameObject go = self.gameObject;
            Rigidbody body = self.attachedRigidbody;
            Messages.Send(go, method, arg);
            if (body != null && body.gameObject != go && body.IsLive)
            {
                Messages.Send(body.gameObject, method, arg);
            }
        }

        /// What self is told about other: one contact in the middle of the boxes' overlap, its
        /// normal along the axis of least overlap, pointing from other towards self.
        static Collision MakeCollision(Collider self, Collider other)
        {
            Bounds a = self.bounds, b = other.bounds;
            Vector3 normal;
            float depth = Penetration(a, b, out normal);
            Vector3 min = Vector3.Max(a.min, b.min), max = Vector3.Min(a.max, b.max);
            Vector3 point = (min + max) * 0.5f;
            Rigidbody rs = self.attachedRigidbody, ro = other.attachedRigidbody;
            Vector3 relative = (rs != null ? rs.velocity : Vector3.zero) - (ro != null ? ro.velocity : Vector3.zero);
            var contact = new ContactPoint(point, normal, self, other, -Mathf.Max(0f, depth));
            return new Collision(other, relative, new[] { contact });
        }

        /// How deep box a sits in box b along the axis where that is least, and the way out for a.
        static float Penetration(Bounds a, Bounds b, out Vector3 normal)
        {
            float best = float.PositiveInfinity;
            normal = Vector3.up;
            for (int axis = 0; axis < 3; axis++)
            {
                float overlap = Mathf.Min(a.max[axis], b.max[axis]) - Mathf.Max(a.min[axis], b.min[axis]);
                if (overlap < best)
                {
                    best = overlap;
                    var n = Vector3.zero;
                    n[axis] = a.center[axis] >= b.center[axis] ? 1f : -1f;
                    normal = n;
                }
            }
            return best;
        }

        /// Pushes each dynamic body's solid colliders out of the solid colliders of everything
        /// else (half each way between two dynamic bodies), and takes away its speed into them.
        static void Resolve(Collider[] colliders)
        {
            var solid = colliders.Where(c => !c.isTrigger).ToArray();
            foreach (Collider c in solid)
            {
                Rigidbody body = c.attachedRigidbody;
                if (body == null || body.isKinematic || !body.IsLive)
                {
                    continue;
                }
                foreach (Collider other in solid)
                {
                    Rigidbody otherBody = other.attachedRigidbody;
                    if (other == c || (otherBody != null && otherBody == body) || !c.IsLive || !other.IsLive)
                    {
                        continue;
                    }
                    Bounds a = c.bounds, b = other.bounds;
                    if (!a.Intersects(b))
                    {
                        continue;
                    }
                    Vector3 normal;
                    float depth = Penetration(a, b, out normal);
                    if (depth <= 0f)
                    {
                        continue;
                    }
                    // The push is split in half whatever the two masses are, where in Unity the
                    // heavier body moves less.
                    bool shared = otherBody != null && !otherBody.isKinematic;
                    Vector3 push = body.FreezePosition(normal * (shared ? depth * 0.5f : depth));
                    body.transform.position += push;
                    // Only speed along the normal into the other collider is removed; speed along
                    // the surface is kept whole, so no friction slows a sliding body, as Unity's
                    // default physic material would.
                    float into = Vector3.Dot(body.velocity, normal);
                    if (into < 0f)
                    {
                        body.velocity -= normal * into;
                    }
                }
            }
        }
    }
}
