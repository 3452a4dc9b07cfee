// Stand-in engine internals: Unity's messages (Awake, Update, OnTriggerEnter...) found by name and sent (engine not available here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> s_cache = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();

        internal sealed class TypeMessages
        {
            internal MethodInfo Awake, OnEnable, Start, Update, FixedUpdate, LateUpdate, OnDisable, OnDestroy;
        }

        static readonly Dictionary<Type, TypeMessages> s_types = new Dictionary<Type, TypeMessages>();

        static bool IsEngineBase(Type t)
        {
            return t == null || t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour)
                || t == typeof(MonoBehaviour) || t == typeof(ScriptableObject);
        }

        // the overloads of the most-derived declaration of name
        internal static MethodInfo[] Find(Type type, string name)
        {
            Dictionary<string, MethodInfo[]> byName;
            lock (s_cache)
            {
                if (!s_cache.TryGetValue(type, out byName))
                    s_cache[type] = byName = new Dictionary<string, MethodInfo[]>();
                MethodInfo[] found;
                if (byName.TryGetValue(name, out found)) return found;
                found = new MethodInfo[0];
                for (var t = type; !IsEngineBase(t); t = t.BaseType)
                {
                    var list = new List<MethodInfo>();
                    foreach (var m in t.GetMethods(Flags))
                        if (m.Name == name && !m.IsGenericMethodDefinition) list.Add(m);
                    if (list.Count > 0) { found = list.ToArray(); break; }
                }
                byName[name] = found;
                return found;
            }
        }

        static MethodInfo FindNoArgs(Type type, string name)
        {
            foreach (var m in Find(type, name))
                if (m.GetParameters().Length == 0) return m;
            return null;
        }

        internal static TypeMessages Of(Type type)
        {
            lock (s_types)
            {
                TypeMessages tm;
                if (s_types.TryGetValue(type, out tm)) return tm;
                tm = new TypeMessages
                {
                    Awake = FindNoArgs(type, "Awake"),
                    OnEnable = FindNoArgs(type, "OnEnable"),
                    Start = FindNoArgs(type, "Start"),
                    Update = FindNoArgs(type, "Update"),
                    FixedUpdate = FindNoArgs(type, "FixedUpdate"),
                    LateUpdate = FindNoArgs(type, "LateUpdate"),
                    OnDisable = FindNoArgs(type, "OnDisable"),
                    OnDestroy = FindNoArgs(type, "OnDestroy")
                };
                s_types[type] = tm;
                return tm;
            }
        }

        // calls a method; an IEnumerator result runs as a coroutine of target when it is a MonoBehaviour
        internal static void Invoke(Object target, MethodInfo m, object[] args)
        {
            if (m == null) return;
            object result;
            try
            {
                result = m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e, target);
                return;
            }
            catch (Exception e)
            {
                Debug.LogException(e, target);
                return;
            }
            var routine = result as IEnumerator;
            var mb = target as MonoBehaviour;
            if (routine != null && mb != null && mb.IsAlive)
                Coroutines.Start(mb, routine, null);
        }

        internal static bool Call(Object target, string name, object arg, bool withArg)
        {
            var methods = Find(target.GetType(), name);
            if (methods.Length == 0) return false;
            MethodInfo noArgs = null;
            foreach (var m in methods)
            {
                var ps = m.GetParameters();
                if (ps.Length == 1 && withArg)
                {
                    var pt = ps[0].ParameterType;
                    if (arg == null ? !pt.IsValueType || Nullable.GetUnderlyingType(pt) != null : pt.IsInstanceOfType(arg))
                    {
                        Invoke(target, m, new[] { arg });
                        return true;
                    }
                }
                else if (ps.Length == 1 && ps[0].IsOptional)
                {
                    Invoke(target, m, new[] { ps[0].DefaultValue == DBNull.Value ? null : ps[0].DefaultValue });
                    return true;
                }
                else if (ps.Length == 0)
                    noArgs = m;
            }
            if (noArgs != null)
            {
                Invoke(target, noArgs, null);
                return true;
            }
            return false;
        }

        // sends a message to every component of go (SendMessage, and the physics' OnTrigger*/OnCollision*)
        internal static void Send(GameObject go, string method, object arg)
        {
            if (ReferenceEquals(go, null) || !go.IsAlive) return;
            SendToObject(go, method, arg, true);
        }

        internal static bool SendToObject(GameObject go, string method, object arg, bool withArg)
        {
            if (ReferenceEquals(go, null) || !go.IsAlive) return false;
            bool received = false;
            foreach (var c in go.m_components.ToArray())
            {
                if (!c.IsAlive || !(c is MonoBehaviour)) continue;
                received |= Call(c, method, arg, withArg);
            }
            return received;
        }

        // sends a message to every active MonoBehaviour of every scene (OnApplicationPause etc.)
        internal static void SendToAll(string method, object arg)
        {
            foreach (var go in Registry.LiveGameObjects())
            {
                if (!go.IsAlive || !go.activeInHierarchy) continue;
                foreach (var c in go.m_components.ToArray())
                {
                    var mb = c as MonoBehaviour;
                    if (mb == null || !mb.IsAlive || !mb.m_enabled) continue;
                    Call(mb, method, arg, arg != null);
                }
            }
        }

        // invokes methodName(value) for StartCoroutine(string[, value])
        internal static IEnumerator InvokeForEnumerator(MonoBehaviour target, string methodName, object value)
        {
            foreach (var m in Find(target.GetType(), methodName))
            {
                var ps = m.GetParameters();
                if (!typeof(IEnumerator).IsAssignableFrom(m.ReturnType)) continue;
                object[] args;
                if (ps.Length == 0) args = null;
                else if (ps.Length == 1) args = new[] { value };
                else continue;
                try
                {
                    return (IEnumerator)m.Invoke(target, args);
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogException(e.InnerException ?? e, target);
                    return null;
                }
            }
            return null;
        }
    }

    internal static class PhysicsHooks
    {
        // one physics step of the given seconds, after each FixedUpdate
        internal static Action<float> Step;

        // at Engine.Reset, after every object is destroyed
        internal static Action Reset;
    }
}
