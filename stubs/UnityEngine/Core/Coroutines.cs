// Stand-in engine internals: the coroutine scheduler and Invoke (engine not available here).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class Coroutines
    {
        enum Wait { Frame, Seconds, EndOfFrame, Fixed, Routine, Async }

        static readonly List<Coroutine> s_running = new List<Coroutine>();
        static readonly Dictionary<Coroutine, Wait> s_kind = new Dictionary<Coroutine, Wait>();

        internal static void Clear()
        {
            foreach (var c in s_running) c.m_done = true;
            s_running.Clear();
            s_kind.Clear();
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (owner.m_destroyed || owner.m_gameObject == null || !owner.m_gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { m_owner = owner, m_root = routine, m_methodName = methodName };
            co.m_stack.Add(routine);
            s_running.Add(co);
            Advance(co);
            return co;
        }

        static void Finish(Coroutine co)
        {
            co.m_done = true;
            co.m_stack.Clear();
            co.m_waitingOn = null;
            s_running.Remove(co);
            s_kind.Remove(co);
        }

        // runs the coroutine until it yields something to wait for, or ends
        static void Advance(Coroutine co)
        {
            while (!co.m_done)
            {
                if (co.m_owner.m_destroyed) { Finish(co); return; }
                var top = co.m_stack[co.m_stack.Count - 1];
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e, co.m_owner);
                    Finish(co);
                    return;
                }
                if (co.m_done) { Finish(co); return; }
                if (!moved)
                {
                    co.m_stack.RemoveAt(co.m_stack.Count - 1);
                    if (co.m_stack.Count == 0) { Finish(co); return; }
                    continue;
                }
                var y = top.Current;
                co.m_waitingOn = y;
                co.m_waitFrame = Time.frameCount;
                if (y == null)
                {
                    s_kind[co] = Wait.Frame;
                    return;
                }
                var wfs = y as WaitForSeconds;
                if (wfs != null)
                {
                    co.m_resumeTime = Time.time + wfs.m_Seconds;
                    s_kind[co] = Wait.Seconds;
                    return;
                }
                if (y is WaitForEndOfFrame) { s_kind[co] = Wait.EndOfFrame; return; }
                if (y is WaitForFixedUpdate) { s_kind[co] = Wait.Fixed; return; }
                if (y is Coroutine) { s_kind[co] = Wait.Routine; return; }
                if (y is AsyncOperation)
                {
                    s_kind[co] = Wait.Async;
                    return;
                }
                var nested = y as IEnumerator;
                if (nested != null)
                {
                    co.m_stack.Add(nested);
                    continue;
                }
                s_kind[co] = Wait.Frame;
                return;
            }
        }

        static bool Ready(Coroutine co, Wait kind)
        {
            switch (kind)
            {
                case Wait.Frame:
                    return Time.frameCount > co.m_waitFrame;
                case Wait.Seconds:
                    return Time.frameCount > co.m_waitFrame && Time.time >= co.m_resumeTime;
                case Wait.Routine:
                    return ((Coroutine)co.m_waitingOn).m_done;
                case Wait.Async:
                    return ((AsyncOperation)co.m_waitingOn).isDone;
                default:
                    return false;
            }
        }

        static void RunPhase(Func<Coroutine, Wait, bool> ready)
        {
            if (s_running.Count == 0) return;
            foreach (var co in s_running.ToArray())
            {
                if (co.m_done) continue;
                if (co.m_owner.m_destroyed) { Finish(co); continue; }
                Wait kind;
                if (!s_kind.TryGetValue(co, out kind)) continue;
                if (!ready(co, kind)) continue;
                Advance(co);
            }
        }

        // after Update
        internal static void RunRegular() { RunPhase(Ready); }

        // after each physics step
        internal static void RunFixed() { RunPhase((co, k) => k == Wait.Fixed); }

        // at the end of the frame
        internal static void RunEndOfFrame() { RunPhase((co, k) => k == Wait.EndOfFrame && co.m_waitFrame <= Time.frameCount); }

        internal static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return;
            foreach (var co in s_running.ToArray())
                if (ReferenceEquals(co.m_owner, owner) && ReferenceEquals(co.m_root, routine))
                    Finish(co);
        }

        internal static void Stop(MonoBehaviour owner, Coroutine routine)
        {
            if (routine == null) return;
            if (ReferenceEquals(routine.m_owner, owner))
                Finish(routine);
        }

        internal static void Stop(MonoBehaviour owner, string methodName)
        {
            foreach (var co in s_running.ToArray())
                if (ReferenceEquals(co.m_owner, owner) && co.m_methodName == methodName)
                    Finish(co);
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            if (s_running.Count == 0) return;
            foreach (var co in s_running.ToArray())
                if (ReferenceEquals(co.m_owner, owner))
                    Finish(co);
        }
    }

    internal static class Invokes
    {
        sealed class Entry
        {
            internal MonoBehaviour target;
            internal string method;
            internal float time;
            internal float rate;
            internal bool cancelled;
        }

        static readonly List<Entry> s_entries = new List<Entry>();

        internal static void Clear() { s_entries.Clear(); }

        internal static void Add(MonoBehaviour target, string method, float delay, float rate)
        {
            if (Messages.Find(target.GetType(), method).Length == 0)
            {
                Debug.LogError("Trying to Invoke method: " + target.GetType().Name + "." + method + " couldn't be called.");
                return;
            }
            s_entries.Add(new Entry { target = target, method = method, time = Time.time + Math.Max(0f, delay), rate = rate });
        }

        internal static void Cancel(MonoBehaviour target, string method)
        {
            for (int i = s_entries.Count - 1; i >= 0; i--)
            {
                var e = s_entries[i];
                if (ReferenceEquals(e.target, target) && (method == null || e.method == method))
                {
                    e.cancelled = true;
                    s_entries.RemoveAt(i);
                }
            }
        }

        internal static bool IsInvoking(MonoBehaviour target, string method)
        {
            foreach (var e in s_entries)
                if (ReferenceEquals(e.target, target) && (method == null || e.method == method))
                    return true;
            return false;
        }

        internal static void Run()
        {
            if (s_entries.Count == 0) return;
            foreach (var e in s_entries.ToArray())
            {
                if (e.cancelled) continue;
                if (e.target.m_destroyed) { s_entries.Remove(e); continue; }
                if (Time.time < e.time) continue;
                if (e.rate > 0f)
                    e.time += e.rate;
                else
                {
                    e.cancelled = true;
                    s_entries.Remove(e);
                }
                Messages.Call(e.target, e.method, null, false);
            }
        }
    }
}
