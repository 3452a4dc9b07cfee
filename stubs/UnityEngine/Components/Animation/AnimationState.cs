// Stand-in for Unity's UnityEngine.AnimationState (engine not available here).
namespace UnityEngine
{
    /// One clip of a legacy Animation: its play position runs on scaled game time while enabled.
    /// Nothing is animated.
    public class AnimationState
    {
        float m_Time;
        float lastUpdate;
        WrapMode m_WrapMode;

        internal AnimationState(Animation owner, AnimationClip clip, string name)
        {
            this.owner = owner;
            this.clip = clip;
            this.name = name;
            m_WrapMode = clip != null ? clip.wrapMode : WrapMode.Default;
            lastUpdate = Time.time;
        }

        internal Animation owner { get; }

        public AnimationClip clip { get; }

        public string name { get; set; }

        public float length
        {
            get { return clip != null ? clip.length : 0f; }
        }

        public float speed { get; set; } = 1f;

        public float weight { get; set; }

        public WrapMode wrapMode
        {
            get { return m_WrapMode; }
            set { m_WrapMode = value; }
        }

        public bool enabled
        {
            get { Advance(); return playing; }
            set
            {
                Advance();
                playing = value;
                if (value)
                {
                    weight = 1f;
                }
            }
        }

        bool playing;

        public float time
        {
            get { Advance(); return m_Time; }
            set { Advance(); m_Time = value; }
        }

        public float normalizedTime
        {
            get { float l = length; return l > 0f ? time / l : (time > 0f ? 1f : 0f); }
            set { time = value * length; }
        }

        /// Moves the position on by the game time since the last look; at the end a Once clip
        /// stops and rewinds, a Loop or PingPong clip goes round, a ClampForever clip holds.
        internal void Advance()
        {
            float now = Time.time;
            float elapsed = now - lastUpdate;
            lastUpdate = now;
            if (!playing || owner == null || !owner.isActiveAndEnabled)
            {
                return;
            }
            m_Time += elapsed * speed;
            float l = length;
            WrapMode mode = m_WrapMode == WrapMode.Default ? owner.wrapMode : m_WrapMode;
            bool atEnd = speed >= 0f ? (m_Time >= l && (l > 0f || elapsed > 0f)) : m_Time <= 0f && elapsed > 0f;
            if (!atEnd)
            {
                return;
            }
            switch (mode)
            {
                case WrapMode.Loop:
                case WrapMode.PingPong:
                    if (l > 0f)
                    {
                        m_Time = ((m_Time % l) + l) % l;
                    }
                    break;
                case WrapMode.ClampForever:
                    m_Time = Mathf.Clamp(m_Time, 0f, l);
                    break;
                default:
                    playing = false;
                    m_Time = 0f;
                    break;
            }
        }
    }
}
