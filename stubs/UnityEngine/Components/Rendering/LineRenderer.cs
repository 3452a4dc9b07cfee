// Stand-in for Unity's UnityEngine.LineRenderer (engine not available here).
using System;

namespace UnityEngine
{
    /// Keeps its points and widths; nothing is drawn.
    public class LineRenderer : Renderer
    {
        [SerializeField] Vector3[] m_Positions = { Vector3.zero, new Vector3(0f, 0f, 1f) };

        public float startWidth = 1f;
        public float endWidth = 1f;

        /// The older name of Unity's positionCount: the number of points.
        public int numPositions
        {
            get { return m_Positions.Length; }
            set
            {
                var resized = new Vector3[Math.Max(0, value)];
                Array.Copy(m_Positions, resized, Math.Min(m_Positions.Length, resized.Length));
                m_Positions = resized;
            }
        }

        /// Out-of-range indices are ignored, as Unity does (it only logs).
        public void SetPosition(int index, Vector3 position)
        {
            if (index >= 0 && index < m_Positions.Length)
            {
                m_Positions[index] = position;
            }
        }

        /// Sets as many points as the array holds, up to the point count.
        public void SetPositions(Vector3[] positions)
        {
            Array.Copy(positions, m_Positions, Math.Min(positions.Length, m_Positions.Length));
        }
    }
}
