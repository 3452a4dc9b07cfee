// Stand-in for Unity's UnityEngine.AudioClip (engine not available here).
namespace UnityEngine
{
    /// A sound placeholder: a name and a length in seconds (0 for a blank placeholder).
    public class AudioClip : Object
    {
        [SerializeField] float m_Length;

        public AudioClip()
        {
        }

        public float length
        {
            get { return m_Length; }
        }
    }
}
