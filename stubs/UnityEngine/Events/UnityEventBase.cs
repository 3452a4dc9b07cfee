// Stand-in for Unity's UnityEngine.Events.UnityEventBase (engine not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    // Listeners are called persistent ones first, then runtime ones in the order added; Invoke works on a copy
    // of the list, so a listener may add or remove listeners while the event runs.
    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        [NonSerialized] List<Delegate> m_Runtime = new List<Delegate>();

        List<Delegate> Runtime
        {
            get
            {
                if (m_Runtime == null)
                    m_Runtime = new List<Delegate>();
                return m_Runtime;
            }
        }

        List<PersistentCall> Persistent
        {
            get
            {
                if (m_PersistentCalls == null)
                    m_PersistentCalls = new List<PersistentCall>();
                return m_PersistentCalls;
            }
        }

        protected void AddDelegate(Delegate call)
        {
            if (call != null)
                Runtime.Add(call);
        }

        protected void RemoveDelegate(Delegate call)
        {
            if (call == null)
                return;
            List<Delegate> list = Runtime;
            for (int i = list.Count - 1; i >= 0; i--)
                if (list[i].Equals(call))
                    list.RemoveAt(i);
        }

        // As in Unity, the calls are those listed when the event is raised: one removed by an earlier call still runs.
        protected void InvokeAll(object[] args, Action<Delegate> runtimeCall)
        {
            Delegate[] runtime = Runtime.ToArray();
            foreach (PersistentCall call in Persistent.ToArray())
                if (call != null)
                    call.Invoke(args);
            foreach (Delegate d in runtime)
                runtimeCall(d);
        }

        public void RemoveAllListeners() { Runtime.Clear(); }

        public int GetPersistentEventCount() { return Persistent.Count; }

        public Object GetPersistentTarget(int index) { return Persistent[index].target; }

        public string GetPersistentMethodName(int index) { return Persistent[index].methodName; }

        public void SetPersistentListenerState(int index, UnityEventCallState state) { Persistent[index].callState = state; }

        // Stand-in only: wires a persistent call the way the inspector would.
        public void AddPersistentCall(PersistentCall call) { Persistent.Add(call); }

        public override string ToString() { return base.ToString() + " " + GetType().FullName; }
    }
}
