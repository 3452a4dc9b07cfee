// Stand-in for Unity's UnityEngine.Animator (engine not available here).
using System.Collections.Generic;

namespace UnityEngine
{
    /// Keeps its parameters (by name hash) and the state last asked for by Play; the controller
    /// is a placeholder, so no transition happens and triggers stay set until reset. A state is
    /// taken to last one second, its time running on scaled game time times speed.
    public class Animator : Behaviour
    {
        const float StateLength = 1f;

        [SerializeField] RuntimeAnimatorController m_Controller;
        [SerializeField] float m_Speed = 1f;
        [SerializeField] bool m_ApplyRootMotion;
        [SerializeField] bool m_KeepAnimatorControllerStateOnDisable;

        /// Parameters and play position, tagged with their owner so that a copy made by
        /// Instantiate starts afresh, as in Unity.
        class Runtime
        {
            internal Animator owner;
            internal readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();
            internal readonly Dictionary<int, float> floats = new Dictionary<int, float>();
            internal readonly Dictionary<int, int> ints = new Dictionary<int, int>();
            internal readonly HashSet<int> triggers = new HashSet<int>();
            internal int stateHash;
            internal float stateTime;
            internal float lastUpdate;
        }

        Runtime runtime;

        Runtime R
        {
            get
            {
                if (runtime == null || runtime.owner != this)
                {
                    runtime = new Runtime { owner = this, lastUpdate = Time.time };
                }
                return runtime;
            }
        }

        public static int StringToHash(string name)
        {
            // FNV-1a over the UTF-16 code units: stable across runs.
            unchecked
            {
                uint hash = 2166136261;
                foreach (char c in name ?? "")
                {
                    hash = (hash ^ c) * 16777619;
                }
                return (int)hash;
            }
        }

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return m_Controller; }
            set { m_Controller = value; }
        }

        public float speed
        {
            get { return m_Speed; }
            set { Advance(); m_Speed = value; }
        }

        public bool applyRootMotion
        {
            get { return m_ApplyRootMotion; }
            set { m_ApplyRootMotion = value; }
        }

        public bool keepAnimatorControllerStateOnDisable
        {
            get { return m_KeepAnimatorControllerStateOnDisable; }
            set { m_KeepAnimatorControllerStateOnDisable = value; }
        }

        public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }
        public void SetBool(int id, bool value) { R.bools[id] = value; }
        public bool GetBool(string name) { return GetBool(StringToHash(name)); }
        public bool GetBool(int id) { bool v; return R.bools.TryGetValue(id, out v) ? v : R.triggers.Contains(id); }

        public void SetFloat(string name, float value) { SetFloat(StringToHash(name), value); }
        public void SetFloat(int id, float value) { R.floats[id] = value; }
        public float GetFloat(string name) { return GetFloat(StringToHash(name)); }
        public float GetFloat(int id) { float v; return R.floats.TryGetValue(id, out v) ? v : 0f; }

        public void SetInteger(string name, int value) { SetInteger(StringToHash(name), value); }
        public void SetInteger(int id, int value) { R.ints[id] = value; }
        public int GetInteger(string name) { return GetInteger(StringToHash(name)); }
        public int GetInteger(int id) { int v; return R.ints.TryGetValue(id, out v) ? v : 0; }

        public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }
        public void SetTrigger(int id) { R.triggers.Add(id); }
        public void ResetTrigger(string name) { ResetTrigger(StringToHash(name)); }
        public void ResetTrigger(int id) { R.triggers.Remove(id); }

        public void Play(string stateName, int layer = -1, float normalizedTime = 0f)
        {
            Play(StringToHash(stateName), layer, normalizedTime);
        }

        public void Play(int stateNameHash, int layer = -1, float normalizedTime = 0f)
        {
            Advance();
            R.stateHash = stateNameHash;
            R.stateTime = (float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime) * StateLength;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            Advance();
            return new AnimatorStateInfo(R.stateHash, R.stateTime / StateLength, StateLength, m_Speed, false);
        }

        // Called by the core's lifecycle, as for a script: disabling forgets the parameters and
        // the state unless keepAnimatorControllerStateOnDisable.
        void OnDisable()
        {
            if (!m_KeepAnimatorControllerStateOnDisable)
            {
                runtime = null;
            }
        }

        void Advance()
        {
            Runtime r = R;
            float now = Time.time;
            if (isActiveAndEnabled)
            {
                r.stateTime += (now - r.lastUpdate) * m_Speed;
            }
            r.lastUpdate = now;
        }
    }
}
