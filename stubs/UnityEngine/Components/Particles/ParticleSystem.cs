// Stand-in for Unity's UnityEngine.ParticleSystem (engine not available here).
using System;

namespace UnityEngine
{
    public enum ParticleSystemStopBehavior
    {
        StopEmittingAndClear = 0,
        StopEmitting = 1,
    }

    public enum ParticleSystemCurveMode
    {
        Constant = 0,
        Curve = 1,
        TwoCurves = 2,
        TwoConstants = 3,
    }

    public enum ParticleSystemGradientMode
    {
        Color = 0,
        Gradient = 1,
        TwoColors = 2,
        TwoGradients = 3,
    }

    /// Keeps its settings (the modules are views onto them, as in Unity) and its state of play;
    /// no particle is simulated or drawn. A playing system that does not loop stops once its
    /// duration and the longest start lifetime have passed (scaled time, times simulationSpeed).
    /// Emit only counts: particleCount is the number emitted since the last Clear, up to
    /// maxParticles.
    public partial class ParticleSystem : Component
    {
        [SerializeField] float m_Duration = 5f;
        [SerializeField] bool m_Loop = true;
        [SerializeField] bool m_PlayOnAwake = true;
        [SerializeField] MinMaxCurve m_StartLifetime = 5f;
        [SerializeField] MinMaxCurve m_StartSpeed = 5f;
        [SerializeField] MinMaxCurve m_StartSize = 1f;
        [SerializeField] MinMaxGradient m_StartColor = Color.white;
        [SerializeField] float m_SimulationSpeed = 1f;
        [SerializeField] int m_MaxParticles = 1000;
        [SerializeField] bool m_EmissionEnabled = true;
        [SerializeField] MinMaxCurve m_RateOverTime = 10f;

        bool playing;
        bool paused;
        bool emitting;
        float m_Time;
        float lastUpdate;
        int count;

        // Called by the core's lifecycle, as for a script: a system plays when its object comes
        // alive if playOnAwake, and stops and clears when it goes.
        void OnEnable()
        {
            lastUpdate = Time.time;
            if (m_PlayOnAwake)
            {
                Play(false);
            }
        }

        void OnDisable()
        {
            Stop(false, ParticleSystemStopBehavior.StopEmittingAndClear);
        }

        public MainModule main
        {
            get { return new MainModule(this); }
        }

        public EmissionModule emission
        {
            get { return new EmissionModule(this); }
        }

        public bool isPlaying
        {
            get { Advance(); return playing && !paused; }
        }

        public bool isEmitting
        {
            get { Advance(); return playing && !paused && emitting; }
        }

        public bool isPaused
        {
            get { Advance(); return paused; }
        }

        public bool isStopped
        {
            get { Advance(); return !playing && !paused; }
        }

        public float time
        {
            get { Advance(); return m_Time; }
            set { Advance(); m_Time = Mathf.Max(0f, value); }
        }

        public int particleCount
        {
            get { Advance(); return count; }
        }

        public void Play()
        {
            Play(true);
        }

        public void Play(bool withChildren)
        {
            ForEach(withChildren, ps =>
            {
                ps.Advance();
                if (!ps.playing)
                {
                    ps.m_Time = 0f;
                }
                ps.playing = true;
                ps.paused = false;
                ps.emitting = true;
            });
        }

        public void Stop()
        {
            Stop(true, ParticleSystemStopBehavior.StopEmitting);
        }

        public void Stop(bool withChildren)
        {
            Stop(withChildren, ParticleSystemStopBehavior.StopEmitting);
        }

        /// Without particles to fade out, stopping ends play at once; StopEmittingAndClear also
        /// clears the count.
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior)
        {
            ForEach(withChildren, ps =>
            {
                ps.Advance();
                ps.playing = false;
                ps.paused = false;
                ps.emitting = false;
                ps.m_Time = 0f;
                // With StopEmitting the count stays as it was, whereas in Unity the remaining
                // particles would die off over their lifetimes.
                if (stopBehavior == ParticleSystemStopBehavior.StopEmittingAndClear)
                {
                    ps.count = 0;
                }
            });
        }

        public void Pause()
        {
            Pause(true);
        }

        public void Pause(bool withChildren)
        {
            ForEach(withChildren, ps =>
            {
                ps.Advance();
                ps.paused = true;
            });
        }

        public void Clear()
        {
            Clear(true);
        }

        public void Clear(bool withChildren)
        {
            ForEach(withChildren, ps => ps.count = 0);
        }

        public void Emit(int count)
        {
            Advance();
            // Unity creates that many particles, and they die off over their lifetimes. Here only
            // the number is kept: a negative count adds nothing, and the count falls only through
            // Clear, a clearing Stop or the end of a non-looping play.
            this.count = Math.Min(m_MaxParticles, this.count + Math.Max(0, count));
        }

        void ForEach(bool withChildren, Action<ParticleSystem> action)
        {
            if (!withChildren)
            {
                action(this);
                return;
            }
            foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>(true))
            {
                action(ps);
            }
        }

        void Advance()
        {
            float now = Time.time;
            float elapsed = now - lastUpdate;
            lastUpdate = now;
            if (!playing || paused || !gameObject.activeInHierarchy)
            {
                return;
            }
            m_Time += elapsed * m_SimulationSpeed;
            // Unity ends a non-looping system only once its last particle has died. Here the end
            // is fixed at duration plus startLifetime.constantMax, which a curve-mode lifetime
            // leaves at 0 unless it is set, so such a play ends at the duration. The count also
            // drops to 0 at once.
            if (!m_Loop && m_Time >= m_Duration + m_StartLifetime.constantMax)
            {
                playing = false;
                emitting = false;
                m_Time = 0f;
                count = 0;
            }
            else if (m_Loop && m_Duration > 0f && m_Time >= m_Duration)
            {
                m_Time %= m_Duration;
            }
        }

        /// The main module: a view whose setters change the system.
        public struct MainModule
        {
            readonly ParticleSystem ps;

            internal MainModule(ParticleSystem ps)
            {
                this.ps = ps;
            }

            public float duration
            {
                get { return ps.m_Duration; }
                set { ps.m_Duration = value; }
            }

            public bool loop
            {
                get { return ps.m_Loop; }
                set { ps.m_Loop = value; }
            }

            public bool playOnAwake
            {
                get { return ps.m_PlayOnAwake; }
                set { ps.m_PlayOnAwake = value; }
            }

            public MinMaxCurve startLifetime
            {
                get { return ps.m_StartLifetime; }
                set { ps.m_StartLifetime = value; }
            }

            public float startLifetimeMultiplier
            {
                get { return ps.m_StartLifetime.multiplier; }
                set { ps.m_StartLifetime.multiplier = value; }
            }

            public MinMaxCurve startSpeed
            {
                get { return ps.m_StartSpeed; }
                set { ps.m_StartSpeed = value; }
            }

            public float startSpeedMultiplier
            {
                get { return ps.m_StartSpeed.multiplier; }
                set { ps.m_StartSpeed.multiplier = value; }
            }

            public MinMaxCurve startSize
            {
                get { return ps.m_StartSize; }
                set { ps.m_StartSize = value; }
            }

            public float startSizeMultiplier
            {
                get { return ps.m_StartSize.multiplier; }
                set { ps.m_StartSize.multiplier = value; }
            }

            public MinMaxGradient startColor
            {
                get { return ps.m_StartColor; }
                set { ps.m_StartColor = value; }
            }

            public float simulationSpeed
            {
                get { return ps.m_SimulationSpeed; }
                set { ps.Advance(); ps.m_SimulationSpeed = value; }
            }

            public int maxParticles
            {
                get { return ps.m_MaxParticles; }
                set { ps.m_MaxParticles = Math.Max(0, value); }
            }
        }

        /// The emission module: a view whose setters change the system.
        public struct EmissionModule
        {
            readonly ParticleSystem ps;

            internal EmissionModule(ParticleSystem ps)
            {
                this.ps = ps;
            }

            public bool enabled
            {
                get { return ps.m_EmissionEnabled; }
                set { ps.m_EmissionEnabled = value; }
            }

            /// <summary>
            /// This rate is only kept, as is enabled: unlike in Unity, playing emits nothing at it,
            /// so particleCount grows only through Emit.
            /// </summary>
            public MinMaxCurve rateOverTime
            {
                get { return ps.m_RateOverTime; }
                set { ps.m_RateOverTime = value; }
            }

            public float rateOverTimeMultiplier
            {
                get { return ps.m_RateOverTime.multiplier; }
                set { ps.m_RateOverTime.multiplier = value; }
            }
        }
    }
}
