// Stand-in helper (no Unity counterpart): box geometry shared by the renderer and collider stand-ins.
namespace UnityEngine
{
    internal static class StandInGeometry
    {
        /// The world axis-aligned box around a box given in the transform's local space.
        internal static Bounds WorldBounds(Transform t, Vector3 localCenter, Vector3 localSize)
        {
            Vector3 e = localSize * 0.5f;
            Bounds b = new Bounds(t.TransformPoint(localCenter - e), Vector3.zero);
            for (int i = 1; i < 8; i++)
            {
                var corner = new Vector3(
                    (i & 1) != 0 ? e.x : -e.x,
                    (i & 2) != 0 ? e.y : -e.y,
                    (i & 4) != 0 ? e.z : -e.z);
                b.Encapsulate(t.TransformPoint(localCenter + corner));
            }
            return b;
        }

        internal static Vector3 ClosestPoint(Bounds b, Vector3 p)
        {
            Vector3 min = b.min, max = b.max;
            return new Vector3(
                Mathf.Clamp(p.x, min.x, max.x),
                Mathf.Clamp(p.y, min.y, max.y),
                Mathf.Clamp(p.z, min.z, max.z));
        }

        /// Slab test of a ray against a box. Gives the entry distance and the face normal; a ray
        /// that starts inside the box does not hit it (as Unity's queries).
        internal static bool RayBox(Vector3 origin, Vector3 dir, Bounds b, float maxDistance, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            Vector3 min = b.min, max = b.max;
            float tNear = float.NegativeInfinity, tFar = float.PositiveInfinity;
            int nearAxis = -1;
            for (int axis = 0; axis < 3; axis++)
            {
                float o = origin[axis], d = dir[axis], lo = min[axis], hi = max[axis];
                if (Mathf.Abs(d) < 1e-9f)
                {
                    if (o < lo || o > hi)
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (lo - o) / d, t2 = (hi - o) / d;
                if (t1 > t2)
                {
                    float tmp = t1; t1 = t2; t2 = tmp;
                }
                if (t1 > tNear)
                {
                    tNear = t1;
                    nearAxis = axis;
                }
                if (t2 < tFar)
                {
                    tFar = t2;
                }
                if (tNear > tFar || tFar < 0f)
                {
                    return false;
                }
            }
            if (nearAxis < 0 || tNear < 0f || tNear > maxDistance)
            {
                return false;
            }
            distance = tNear;
            var n = Vector3.zero;
            n[nearAxis] = dir[nearAxis] > 0f ? -1f : 1f;
            normal = n;
            return true;
        }
    }
}
