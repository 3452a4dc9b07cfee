// Stand-in for Unity's UnityEngine.AudioSource (engine not available here).
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
    /// Plays nothing, but keeps the state of play: a clip plays from Play (or after PlayDelayed's
    /// delay; or on enable with playOnAwake) until Stop or being disabled or, unless looping, until its length has passed at the source's pitch.
    /// Time is the real (unscaled) game time, as audio is not slowed by Time.timeScale.
    public class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_Clip;
        [SerializeField] float m_Volume = 1f;
        [SerializeField] float m_Pitch = 1f;
        [SerializeField] bool m_Loop;
        [SerializeField] bool m_Mute;
        [SerializeField] bool m_PlayOnAwake = true;
        [SerializeField] float m_SpatialBlend;
        [SerializeField] AudioMixerGroup m_OutputAudioMixerGroup;
        [SerializeField] bool m_IgnoreListenerPause;

        bool playing;
        bool paused;
        float position;
        float lastUpdate;
        readonly List<AudioClip> oneShots = new List<AudioClip>();

        public AudioClip clip
        {
            get { return m_Clip; }
            set { m_Clip = value; }
        }

        public float volume
        {
            get { return m_Volume; }
            set { m_Volume = Mathf.Clamp01(value); }
        }

        public float pitch
        {
            get { return m_Pitch; }
            set { Advance(); m_Pitch = Mathf.Clamp(value, -3f, 3f); }
        }

        public bool loop
        {
            get { return m_Loop; }
            set { Advance(); m_Loop = value; }
        }

        public bool mute
        {
            get { return m_Mute; }
            set { m_Mute = value; }
        }

        public bool playOnAwake
        {
            get { return m_PlayOnAwake; }
            set { m_PlayOnAwake = value; }
        }

        public float spatialBlend
        {
            get { return m_SpatialBlend; }
            set { m_SpatialBlend = Mathf.Clamp01(value); }
        }

        public AudioMixerGroup outputAudioMixerGroup
        {
            get { return m_OutputAudioMixerGroup; }
            set { m_OutputAudioMixerGroup = value; }
        }

        public bool ignoreListenerPause
        {
            get { return m_IgnoreListenerPause; }
            set { m_IgnoreListenerPause = value; }
        }

        public bool isPlaying
        {
            get
            {
                Advance();
                return playing && !paused && position >= 0f && isActiveAndEnabled;
            }
        }

        /// Seconds into the clip.
        public float time
        {
            get
            {
                Advance();
                return playing ? Mathf.Max(0f, position) : 0f;
            }
            set
            {
                Advance();
                position = Mathf.Max(0f, value);
            }
        }

        /// Stand-in only: the clips given to PlayOneShot, in order (nothing is heard).
        public IList<AudioClip> StandInOneShots
        {
            get { return oneShots.AsReadOnly(); }
        }

        public void Play()
        {
            Start(0f);
        }

        public void PlayDelayed(float delay)
        {
            Start(-Mathf.Max(0f, delay));
        }

        void Start(float from)
        {
            if (m_Clip == null || !isActiveAndEnabled)
            {
                return;
            }
            playing = true;
            paused = false;
            position = from;
            lastUpdate = Time.unscaledTime;
        }

        public void Stop()
        {
            playing = false;
            paused = false;
            position = 0f;
        }

        public void Pause()
        {
            Advance();
            paused = true;
        }

        public void UnPause()
        {
            Advance();
            paused = false;
        }

        public void PlayOneShot(AudioClip clip)
        {
            PlayOneShot(clip, 1f);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null)
            {
                return;
            }
            oneShots.Add(clip);
        }

        // Called by the core's lifecycle, as for a script.
        void OnEnable()
        {
            if (m_PlayOnAwake)
            {
                Play();
            }
        }

        void OnDisable()
        {
            Stop();
        }

        /// Unity makes a short-lived object with a source that plays the clip; so does this.
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            PlayClipAtPoint(clip, position, 1f);
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
            if (clip == null)
            {
                return;
            }
            var go = new GameObject("One shot audio");
            go.transform.position = position;
            var source = go.AddComponent<AudioSource>();
            source.clip = clip;
            source.spatialBlend = 1f;
            source.volume = volume;
            source.Play();
            Destroy(go, clip.length);
        }

        /// Moves the play position on by the real time since the last look.
        void Advance()
        {
            float now = Time.unscaledTime;
            float elapsed = now - lastUpdate;
            lastUpdate = now;
            if (!playing || paused || (AudioListener.pause && !m_IgnoreListenerPause))
            {
                return;
            }
            if (position < 0f)
            {
                position += elapsed;
                return;
            }
            float length = m_Clip != null ? m_Clip.length : 0f;
            position += elapsed * Mathf.Abs(m_Pitch);
            // A clip of no length still counts as playing until time moves on.
            if (position >= length && (length > 0f || elapsed > 0f))
            {
                if (m_Loop && length > 0f)
                {
                    position %= length;
                }
                else if (!m_Loop)
                {
                    playing = false;
                    position = 0f;
                }
            }
        }
    }
}
