// Stand-in for Unity's UnityEngine.AnimationClip (engine not available here).
namespace UnityEngine
{
    /// An animation placeholder: a name, a length in seconds (0 for a blank placeholder) and its
    /// play settings; it holds no curves.
    public class AnimationClip : Object
    {
        [SerializeField] float m_Length;
        [SerializeField] bool m_Legacy;
        [SerializeField] WrapMode m_WrapMode;
        [SerializeField] float m_FrameRate = 60f;

        public AnimationClip()
        {
        }

        public float length
        {
            get { return m_Length; }
        }

        public bool legacy
        {
            get { return m_Legacy; }
            set { m_Legacy = value; }
        }

        public WrapMode wrapMode
        {
            get { return m_WrapMode; }
            set { m_WrapMode = value; }
        }

        public float frameRate
        {
            get { return m_FrameRate; }
            set { m_FrameRate = value; }
        }
    }
}
