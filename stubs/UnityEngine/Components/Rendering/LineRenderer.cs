// Stand-in for Unity's UnityEngine.LineRenderer (engine not available here).
using System;

namespace UnityEngine
{
    /// Keeps its points, widths and colours; nothing is drawn.
    public class LineRenderer : Renderer
    {
        [SerializeField] Vector3[] m_Positions = { Vector3.zero, new Vector3(0f, 0f, 1f) };
        [SerializeField] float m_StartWidth = 1f;
        [SerializeField] float m_EndWidth = 1f;
        [SerializeField] float m_WidthMultiplier = 1f;
        [SerializeField] Color m_StartColor = Color.white;
        [SerializeField] Color m_EndColor = Color.white;
        [SerializeField] bool m_UseWorldSpace = true;
        [SerializeField] bool m_Loop;

        public int positionCount
        {
            get { return m_Positions.Length; }
            set
            {
                var resized = new Vector3[Math.Max(0, value)];
                Array.Copy(m_Positions, resized, Math.Min(m_Positions.Length, resized.Length));
                m_Positions = resized;
            }
        }

        /// The older name of positionCount.
        public int numPositions
        {
            get { return positionCount; }
            set { positionCount = value; }
        }

        /// Out-of-range indices are ignored, as Unity does (it only logs).
        public void SetPosition(int index, Vector3 position)
        {
            if (index >= 0 && index < m_Positions.Length)
            {
                m_Positions[index] = position;
            }
        }

        public Vector3 GetPosition(int index)
        {
            return index >= 0 && index < m_Positions.Length ? m_Positions[index] : Vector3.zero;
        }

        /// Sets as many points as the array holds, up to positionCount.
        public void SetPositions(Vector3[] positions)
        {
            Array.Copy(positions, m_Positions, Math.Min(positions.Length, m_Positions.Length));
        }

        public int GetPositions(Vector3[] positions)
        {
            int n = Math.Min(positions.Length, m_Positions.Length);
            Array.Copy(m_Positions, positions, n);
            return n;
        }

        public float startWidth
        {
            get { return m_StartWidth; }
            set { m_StartWidth = value; }
        }

        public float endWidth
        {
            get { return m_EndWidth; }
            set { m_EndWidth = value; }
        }

        public float widthMultiplier
        {
            get { return m_WidthMultiplier; }
            set { m_WidthMultiplier = value; }
        }

        public Color startColor
        {
            get { return m_StartColor; }
            set { m_StartColor = value; }
        }

        public Color endColor
        {
            get { return m_EndColor; }
            set { m_EndColor = value; }
        }

        public bool useWorldSpace
        {
            get { return m_UseWorldSpace; }
            set { m_UseWorldSpace = value; }
        }

        public bool loop
        {
            get { return m_Loop; }
            set { m_Loop = value; }
        }

        /// The box around the points (world or local as useWorldSpace says), widened by the width.
        protected override Bounds LocalBounds()
        {
            if (m_Positions.Length == 0)
            {
                return base.LocalBounds();
            }
            var b = new Bounds(m_Positions[0], Vector3.zero);
            foreach (Vector3 p in m_Positions)
            {
                b.Encapsulate(p);
            }
            float w = Math.Max(m_StartWidth, m_EndWidth) * m_WidthMultiplier;
            b.Expand(w);
            return b;
        }

        /// With world-space points the box is not moved by the transform.
        internal override Bounds WorldBounds()
        {
            return m_UseWorldSpace ? LocalBounds() : base.WorldBounds();
        }
    }
}
