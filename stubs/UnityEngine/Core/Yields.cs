// Stand-in for Unity's coroutine yield instructions (engine not available here).
using System;
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_owner;
        internal IEnumerator m_root;
        internal string m_methodName;
        internal readonly System.Collections.Generic.List<IEnumerator> m_stack = new System.Collections.Generic.List<IEnumerator>();
        internal object m_waitingOn;
        internal float m_resumeTime;
        internal int m_waitFrame;
        internal bool m_done;

        internal Coroutine() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;

        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current { get { return null; } }

        public bool MoveNext() { return keepWaiting; }

        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        float m_waitUntil = -1f;

        public WaitForSecondsRealtime(float time) { waitTime = time; }

        public float waitTime { get; set; }

        public override bool keepWaiting
        {
            get
            {
                if (m_waitUntil < 0f)
                    m_waitUntil = Time.realtimeSinceStartup + waitTime;
                bool wait = Time.realtimeSinceStartup < m_waitUntil;
                if (!wait)
                    m_waitUntil = -1f;
                return wait;
            }
        }

        public override void Reset() { m_waitUntil = -1f; }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_predicate;

        public WaitUntil(Func<bool> predicate) { m_predicate = predicate; }

        public override bool keepWaiting { get { return !m_predicate(); } }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> m_predicate;

        public WaitWhile(Func<bool> predicate) { m_predicate = predicate; }

        public override bool keepWaiting { get { return m_predicate(); } }
    }

    public class AsyncOperation : YieldInstruction
    {
        bool m_isDone;
        float m_progress;
        Action<AsyncOperation> m_completed;

        public bool isDone { get { return m_isDone; } }

        public float progress { get { return m_isDone ? 1f : m_progress; } }

        public int priority { get; set; }

        public bool allowSceneActivation { get; set; } = true;

        public event Action<AsyncOperation> completed
        {
            add
            {
                if (m_isDone) value(this);
                else m_completed += value;
            }
            remove { m_completed -= value; }
        }

        /// <summary>
        /// Here isDone and progress change only when SetProgress or Complete is called. In Unity,
        /// the engine itself advances them while the operation runs.
        /// </summary>
        internal void SetProgress(float p) { m_progress = p; }

        internal void Complete()
        {
            if (m_isDone) return;
            m_progress = 1f;
            m_isDone = true;
            var c = m_completed;
            m_completed = null;
            if (c != null)
            {
                try { c(this); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
    }
}
