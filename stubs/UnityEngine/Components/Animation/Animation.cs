// Stand-in for Unity's UnityEngine.Animation (engine not available here).
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// Legacy animation player: keeps a state per clip, by name, and which are playing and where
    /// (see AnimationState); nothing is animated. Its states are its clip list plus the default
    /// clip it was given. With playAutomatically the default clip plays when it is enabled.
    public class Animation : Behaviour, IEnumerable
    {
        [SerializeField] AnimationClip m_Animation;
        [SerializeField] AnimationClip[] m_Animations = new AnimationClip[0];
        [SerializeField] WrapMode m_WrapMode;
        [SerializeField] bool m_PlayAutomatically = true;

        List<AnimationState> states;

        public AnimationClip clip
        {
            get { return m_Animation; }
            set { m_Animation = value; }
        }

        public WrapMode wrapMode
        {
            get { return m_WrapMode; }
            set { m_WrapMode = value; }
        }

        public bool playAutomatically
        {
            get { return m_PlayAutomatically; }
            set { m_PlayAutomatically = value; }
        }

        List<AnimationState> States
        {
            get
            {
                if (states == null)
                {
                    states = new List<AnimationState>();
                    foreach (AnimationClip c in m_Animations.Concat(new[] { m_Animation }))
                    {
                        if (c != null && Find(c.name) == null)
                        {
                            states.Add(new AnimationState(this, c, c.name));
                        }
                    }
                }
                else if (states.Any(s => s.owner != this))
                {
                    // A copy made by Instantiate: new states of the same clips, at rest.
                    states = states.Select(s => new AnimationState(this, s.clip, s.name) { speed = s.speed, wrapMode = s.wrapMode }).ToList();
                }
                return states;
            }
        }

        AnimationState Find(string name)
        {
            return states.FirstOrDefault(s => s.name == name);
        }

        /// The state of that name, or null.
        public AnimationState this[string name]
        {
            get { return States.FirstOrDefault(s => s.name == name); }
        }

        public bool isPlaying
        {
            get { return isActiveAndEnabled && States.Any(s => s.enabled); }
        }

        public bool IsPlaying(string name)
        {
            AnimationState state = this[name];
            return state != null && isActiveAndEnabled && state.enabled;
        }

        /// Plays the default clip; false when it has no state here.
        public bool Play()
        {
            return m_Animation != null && Play(m_Animation.name);
        }

        /// Plays the named state from its start and stops the others; false when there is no
        /// such state (Unity only warns) or the component is not active.
        public bool Play(string animation)
        {
            AnimationState state = this[animation];
            if (state == null)
            {
                Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
                return false;
            }
            if (!isActiveAndEnabled)
            {
                return false;
            }
            foreach (AnimationState other in States)
            {
                if (other != state)
                {
                    other.enabled = false;
                    other.time = 0f;
                }
            }
            state.time = 0f;
            state.enabled = true;
            return true;
        }

        /// Nothing blends here, so this plays the state at once.
        public void CrossFade(string animation)
        {
            Play(animation);
        }

        public void CrossFade(string animation, float fadeLength)
        {
            Play(animation);
        }

        public void Stop()
        {
            foreach (AnimationState state in States)
            {
                state.enabled = false;
                state.time = 0f;
            }
        }

        public void Stop(string name)
        {
            AnimationState state = this[name];
            if (state != null)
            {
                state.enabled = false;
                state.time = 0f;
            }
        }

        /// Adds a state for the clip under the name (replacing a state of that name).
        public void AddClip(AnimationClip clip, string newName)
        {
            if (clip == null)
            {
                return;
            }
            RemoveClip(newName);
            States.Add(new AnimationState(this, clip, newName));
        }

        public void RemoveClip(string clipName)
        {
            States.RemoveAll(s => s.name == clipName);
        }

        public void RemoveClip(AnimationClip clip)
        {
            States.RemoveAll(s => s.clip == clip);
        }

        public AnimationClip GetClip(string name)
        {
            AnimationState state = this[name];
            return state != null ? state.clip : null;
        }

        public int GetClipCount()
        {
            return States.Count;
        }

        // Called by the core's lifecycle, as for a script.
        void OnEnable()
        {
            if (m_PlayAutomatically && m_Animation != null)
            {
                Play();
            }
        }

        void OnDisable()
        {
            Stop();
        }

        public IEnumerator GetEnumerator()
        {
            return States.ToList().GetEnumerator();
        }
    }
}
