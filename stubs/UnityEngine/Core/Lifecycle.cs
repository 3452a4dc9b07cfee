// Stand-in engine internals: component creation, activation, Start and destruction (engine not available here).
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class Lifecycle
    {
        static readonly List<Component> s_startQueue = new List<Component>();
        static readonly List<Object> s_destroyQueue = new List<Object>();
        static readonly List<KeyValuePair<Object, float>> s_timedDestroys = new List<KeyValuePair<Object, float>>();

        internal static void Clear()
        {
            s_startQueue.Clear();
            s_destroyQueue.Clear();
            s_timedDestroys.Clear();
        }

        static bool IsEnabled(Component c)
        {
            var b = c as Behaviour;
            return b == null || b.m_enabled;
        }

        // ---- AddComponent ----

        internal static Component AddComponent(GameObject go, Type type, bool runMessages)
        {
            if (ReferenceEquals(go, null) || go.m_destroyed)
                throw new MissingReferenceException("The object of type 'GameObject' has been destroyed but you are still trying to access it.");
            if (type == null || !typeof(Component).IsAssignableFrom(type))
            {
                Debug.LogError("AddComponent asking for invalid type " + type);
                return null;
            }
            if (type == typeof(Transform))
                return go.m_transform;
            if (type == typeof(RectTransform))
                return MakeRectTransform(go);
            if (type.IsAbstract || type.IsInterface)
            {
                var concrete = ConcreteFor(type);
                if (concrete == null)
                {
                    Debug.LogError("Cannot add component of abstract type " + type.FullName);
                    return null;
                }
                type = concrete;
            }
            if (HasAttribute(type, typeof(DisallowMultipleComponent)) && go.GetComponent(type) != null)
            {
                Debug.LogWarning("The component " + type.Name + " can't be added because " + go.name + " already contains the same component.");
                return null;
            }
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (var rt in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                {
                    if (rt == null || rt == type || go.GetComponent(rt) != null) continue;
                    if (rt == typeof(RectTransform)) { MakeRectTransform(go); continue; }
                    if (!typeof(Component).IsAssignableFrom(rt)) continue;
                    AddComponent(go, rt, runMessages);
                }
            }
            var c = Component.Create(type, go);
            go.m_components.Add(c);
            Serialization.FillDefaults(c);
            if (runMessages)
                RefreshComponent(c);
            return c;
        }

        static bool HasAttribute(Type t, Type attr)
        {
            return t.GetCustomAttributes(attr, false).Length > 0;
        }

        static Type ConcreteFor(Type abstractType)
        {
            if (abstractType.Name == "Collider")
                return TypeResolver.Resolve("UnityEngine.BoxCollider");
            if (abstractType.Name == "Renderer")
                return TypeResolver.Resolve("UnityEngine.MeshRenderer");
            return null;
        }

        static RectTransform MakeRectTransform(GameObject go)
        {
            var old = go.m_transform;
            var rt = old as RectTransform;
            if (rt != null) return rt;
            rt = (RectTransform)Component.Create(typeof(RectTransform), go);
            rt.m_parent = old.m_parent;
            rt.m_localPosition = old.m_localPosition;
            rt.m_localRotation = old.m_localRotation;
            rt.m_localScale = old.m_localScale;
            rt.m_children.AddRange(old.m_children);
            foreach (var ch in rt.m_children) ch.m_parent = rt;
            if (old.m_parent != null)
            {
                int i = old.m_parent.m_children.IndexOf(old);
                old.m_parent.m_children[i] = rt;
            }
            old.m_children.Clear();
            old.m_parent = null;
            int ci = go.m_components.IndexOf(old);
            go.m_components[ci] = rt;
            go.m_transform = rt;
            old.m_destroyed = true;
            return rt;
        }

        // ---- activation ----

        // brings the messages of a tree in line with its active state (SetActive, SetParent)
        internal static void Refresh(GameObject go)
        {
            if (go.m_destroyed) return;
            foreach (var c in go.m_components.ToArray())
                if (c.IsAlive && ReferenceEquals(c.m_gameObject, go))
                    RefreshComponent(c);
            foreach (var child in go.m_transform.m_children.ToArray())
                if (ReferenceEquals(child.m_parent, go.m_transform))
                    Refresh(child.m_gameObject);
        }

        internal static void RefreshComponent(Component c)
        {
            if (c.m_destroyed) return;
            var go = c.m_gameObject;
            bool active = go.activeInHierarchy;
            if (active && !c.m_awoken)
            {
                c.m_awoken = true;
                var mAwake = Messages.Of(c.GetType()).Awake;
                if (mAwake != null)
                {
                    Messages.Invoke(c, mAwake, null);
                    if (c.m_destroyed) return;
                    active = go.activeInHierarchy;
                }
            }
            bool shouldEnable = active && IsEnabled(c) && !c.m_destroyed;
            if (shouldEnable && !c.m_onEnableCalled)
            {
                c.m_onEnableCalled = true;
                if (!c.m_started && !c.m_startQueued)
                {
                    c.m_startQueued = true;
                    s_startQueue.Add(c);
                }
                Messages.Invoke(c, Messages.Of(c.GetType()).OnEnable, null);
            }
            else if (!shouldEnable && c.m_onEnableCalled)
            {
                c.m_onEnableCalled = false;
                Messages.Invoke(c, Messages.Of(c.GetType()).OnDisable, null);
            }
            if (!go.activeInHierarchy)
            {
                var mb = c as MonoBehaviour;
                if (mb != null) Coroutines.StopAll(mb);
            }
        }

        // a transform moves under another parent (or to the root)
        internal static void Reparent(Transform t, Transform newParent)
        {
            var go = t.m_gameObject;
            bool wasActive = go.activeInHierarchy;
            if (t.m_parent != null) t.m_parent.m_children.Remove(t);
            else if (go.m_scene != null) go.m_scene.roots.Remove(go);
            t.m_parent = null;
            var scene = newParent != null ? newParent.m_gameObject.m_scene : go.m_scene;
            if (go.m_scene != scene) Registry.SetScene(go, scene);
            if (go.m_scene != null) go.m_scene.roots.Remove(go);
            t.m_parent = newParent;
            if (newParent != null) newParent.m_children.Add(t);
            else if (go.m_scene != null) go.m_scene.roots.Add(go);
            if (wasActive != go.activeInHierarchy)
                Refresh(go);
        }

        // ---- ScriptableObject ----

        internal static void InitScriptableObject(ScriptableObject so)
        {
            Registry.AddScriptable(so);
            so.m_awoken = true;
            var tm = Messages.Of(so.GetType());
            Messages.Invoke(so, tm.Awake, null);
            if (!so.m_destroyed)
                Messages.Invoke(so, tm.OnEnable, null);
        }

        // ---- Start ----

        internal static void RunStarts()
        {
            // At most 8 rounds run per call, so a Start queued during the eighth round waits for a
            // later call. Unity has no such round limit.
            for (int round = 0; round < 8 && s_startQueue.Count > 0; round++)
            {
                bool any = false;
                foreach (var c in s_startQueue.ToArray())
                {
                    if (c.m_destroyed || c.m_started)
                    {
                        s_startQueue.Remove(c);
                        c.m_startQueued = false;
                        continue;
                    }
                    if (!c.m_onEnableCalled || !c.m_gameObject.activeInHierarchy) continue;
                    s_startQueue.Remove(c);
                    c.m_startQueued = false;
                    c.m_started = true;
                    any = true;
                    Messages.Invoke(c, Messages.Of(c.GetType()).Start, null);
                }
                if (!any) break;
            }
        }

        // ---- destroy ----

        internal static void QueueDestroy(Object obj, float t)
        {
            if (t > 0f)
                s_timedDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
            else if (!s_destroyQueue.Contains(obj))
                s_destroyQueue.Add(obj);
        }

        internal static void ProcessDestroys()
        {
            for (int i = s_timedDestroys.Count - 1; i >= 0; i--)
            {
                var kv = s_timedDestroys[i];
                if (kv.Key.m_destroyed) { s_timedDestroys.RemoveAt(i); continue; }
                if (Time.time >= kv.Value)
                {
                    s_timedDestroys.RemoveAt(i);
                    if (!s_destroyQueue.Contains(kv.Key)) s_destroyQueue.Add(kv.Key);
                }
            }
            // At most 10 rounds run per call, so objects queued by OnDestroy in the last round
            // stay queued until the next call.
            for (int round = 0; round < 10 && s_destroyQueue.Count > 0; round++)
            {
                var batch = s_destroyQueue.ToArray();
                s_destroyQueue.Clear();
                foreach (var o in batch)
                    DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_destroyed) return;
            var go = obj as GameObject;
            if (go != null) { DestroyGameObject(go); return; }
            var c = obj as Component;
            if (c != null) { DestroyComponent(c); return; }
            var so = obj as ScriptableObject;
            if (so != null)
            {
                if (so.m_awoken)
                {
                    var tm = Messages.Of(so.GetType());
                    Messages.Invoke(so, tm.OnDisable, null);
                    Messages.Invoke(so, tm.OnDestroy, null);
                }
                so.m_destroyed = true;
                Registry.RemoveScriptable(so);
                return;
            }
            obj.m_destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed; destroy the GameObject instead.");
                return;
            }
            if (c.m_onEnableCalled)
            {
                c.m_onEnableCalled = false;
                Messages.Invoke(c, Messages.Of(c.GetType()).OnDisable, null);
            }
            var mb = c as MonoBehaviour;
            if (mb != null)
            {
                Coroutines.StopAll(mb);
                Invokes.Cancel(mb, null);
            }
            if (c.m_awoken)
                Messages.Invoke(c, Messages.Of(c.GetType()).OnDestroy, null);
            c.m_destroyed = true;
            if (c.m_gameObject != null)
                c.m_gameObject.m_components.Remove(c);
        }

        static void CollectTree(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (var child in go.m_transform.m_children.ToArray())
                CollectTree(child.m_gameObject, list);
        }

        static void DestroyGameObject(GameObject go)
        {
            var tree = new List<GameObject>();
            CollectTree(go, tree);
            foreach (var g in tree) g.m_destroyQueued = true;
            foreach (var g in tree)
                foreach (var c in g.m_components.ToArray())
                {
                    if (c.m_destroyed) continue;
                    var mb = c as MonoBehaviour;
                    if (mb != null)
                    {
                        Coroutines.StopAll(mb);
                        Invokes.Cancel(mb, null);
                    }
                    if (c.m_onEnableCalled)
                    {
                        c.m_onEnableCalled = false;
                        Messages.Invoke(c, Messages.Of(c.GetType()).OnDisable, null);
                    }
                }
            foreach (var g in tree)
                foreach (var c in g.m_components.ToArray())
                {
                    if (c.m_destroyed || !c.m_awoken) continue;
                    var mb = c as MonoBehaviour;
                    if (mb != null)
                        Coroutines.StopAll(mb);
                    Messages.Invoke(c, Messages.Of(c.GetType()).OnDestroy, null);
                }
            var t = go.m_transform;
            if (t.m_parent != null)
            {
                t.m_parent.m_children.Remove(t);
                t.m_parent = null;
            }
            foreach (var g in tree)
            {
                Registry.RemoveGameObject(g);
                g.m_destroyed = true;
                foreach (var c in g.m_components)
                {
                    var mb = c as MonoBehaviour;
                    if (mb != null)
                    {
                        Coroutines.StopAll(mb);
                        Invokes.Cancel(mb, null);
                    }
                    c.m_destroyed = true;
                }
            }
        }
    }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException() { }

        public MissingReferenceException(string message) : base(message) { }
    }
}
