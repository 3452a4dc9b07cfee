// Stand-in for Unity's UnityEngine.AudioListener (engine not available here).
namespace UnityEngine
{
    /// The ears of the scene; nothing is heard. pause holds every AudioSource that does not
    /// ignore it.
    public class AudioListener : Behaviour
    {
        static float s_Volume = 1f;

        public static float volume
        {
            get { return s_Volume; }
            set { s_Volume = Mathf.Clamp01(value); }
        }

        public static bool pause { get; set; }
    }
}
