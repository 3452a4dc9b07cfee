// Stand-in for Unity's UnityEngine.TrailRenderer (engine not available here).
namespace UnityEngine
{
    /// Keeps its settings; no trail is recorded or drawn.
    public class TrailRenderer : Renderer
    {
        [SerializeField] float m_Time = 5f;
        [SerializeField] float m_StartWidth = 1f;
        [SerializeField] float m_EndWidth = 1f;
        [SerializeField] float m_WidthMultiplier = 1f;
        [SerializeField] Color m_StartColor = Color.white;
        [SerializeField] Color m_EndColor = Color.white;
        [SerializeField] bool m_Emitting = true;
        [SerializeField] bool m_Autodestruct;
        [SerializeField] float m_MinVertexDistance = 0.1f;

        public float time
        {
            get { return m_Time; }
            set { m_Time = value; }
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

        public bool emitting
        {
            get { return m_Emitting; }
            set { m_Emitting = value; }
        }

        public bool autodestruct
        {
            get { return m_Autodestruct; }
            set { m_Autodestruct = value; }
        }

        public float minVertexDistance
        {
            get { return m_MinVertexDistance; }
            set { m_MinVertexDistance = value; }
        }

        /// Removes the trail's points; none are kept here.
        public void Clear()
        {
        }
    }
}
