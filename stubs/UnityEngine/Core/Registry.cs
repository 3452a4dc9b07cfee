// Stand-in engine internals: the live objects of the scenes (engine not available here).
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class Registry
    {
        // objects created while this is set are templates (prefab assets): in no scene, never active
        internal static bool Template;

        static readonly List<GameObject> s_gameObjects = new List<GameObject>();
        static readonly List<ScriptableObject> s_scriptables = new List<ScriptableObject>();

        internal static void AddGameObject(GameObject go)
        {
            s_gameObjects.Add(go);
            if (go.m_transform == null || go.m_transform.m_parent == null)
                go.m_scene.roots.Add(go);
        }

        internal static void RemoveGameObject(GameObject go)
        {
            s_gameObjects.Remove(go);
            if (go.m_scene != null)
                go.m_scene.roots.Remove(go);
        }

        internal static void AddScriptable(ScriptableObject so) { s_scriptables.Add(so); }

        internal static void RemoveScriptable(ScriptableObject so) { s_scriptables.Remove(so); }

        internal static GameObject[] LiveGameObjects()
        {
            return s_gameObjects.ToArray();
        }

        internal static ScriptableObject[] LiveScriptables()
        {
            return s_scriptables.ToArray();
        }

        internal static void Clear()
        {
            s_gameObjects.Clear();
            s_scriptables.Clear();
        }

        internal static IEnumerable<Object> FindObjects(Type type)
        {
            if (type == null) yield break;
            if (type == typeof(GameObject))
            {
                foreach (var go in s_gameObjects.ToArray())
                    if (go.IsAlive && go.activeInHierarchy) yield return go;
                yield break;
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                foreach (var so in s_scriptables.ToArray())
                    if (so.IsAlive && type.IsInstanceOfType(so)) yield return so;
                yield break;
            }
            bool components = typeof(Component).IsAssignableFrom(type) || type.IsInterface || type == typeof(Object);
            if (components)
            {
                foreach (var go in s_gameObjects.ToArray())
                {
                    if (!go.IsAlive || !go.activeInHierarchy) continue;
                    foreach (var c in go.m_components.ToArray())
                        if (c.IsAlive && type.IsInstanceOfType(c)) yield return c;
                }
            }
            if (type == typeof(Object) || type.IsInterface)
                foreach (var so in s_scriptables.ToArray())
                    if (so.IsAlive && type.IsInstanceOfType(so)) yield return so;
        }

        internal static T[] Cast<T>(Component[] components)
        {
            var result = new T[components.Length];
            for (int i = 0; i < components.Length; i++)
                result[i] = (T)(object)components[i];
            return result;
        }

        internal static int RootSiblingIndex(GameObject go)
        {
            return go.m_scene != null ? go.m_scene.roots.IndexOf(go) : 0;
        }

        internal static void SetRootSiblingIndex(GameObject go, int index)
        {
            if (go.m_scene == null) return;
            var roots = go.m_scene.roots;
            roots.Remove(go);
            if (index < 0) index = 0;
            if (index > roots.Count) index = roots.Count;
            roots.Insert(index, go);
        }

        // moves a tree into another scene (or out of every scene when scene is null)
        internal static void SetScene(GameObject go, SceneData scene)
        {
            if (go.m_scene == scene) return;
            bool root = go.m_transform.m_parent == null;
            if (go.m_scene != null)
            {
                s_gameObjects.Remove(go);
                go.m_scene.roots.Remove(go);
            }
            go.m_scene = scene;
            if (scene != null)
            {
                s_gameObjects.Add(go);
                if (root) scene.roots.Add(go);
            }
            foreach (var child in go.m_transform.m_children)
                SetScene(child.m_gameObject, scene);
        }
    }

    internal static class TypeResolver
    {
        static readonly Dictionary<string, Type> s_cache = new Dictionary<string, Type>();

        internal static Type Resolve(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            Type found;
            lock (s_cache)
                if (s_cache.TryGetValue(name, out found)) return found;
            found = Type.GetType(name, false);
            var assemblies = AppDomain.CurrentDomain.GetAssemblies();
            if (found == null)
                foreach (var a in assemblies)
                {
                    if (a.IsDynamic) continue;
                    try { found = a.GetType(name, false); } catch { }
                    if (found != null) break;
                }
            if (found == null)
            {
                var candidates = new List<Type>();
                foreach (var a in assemblies)
                {
                    if (a.IsDynamic) continue;
                    Type[] types;
                    try { types = a.GetTypes(); }
                    catch (System.Reflection.ReflectionTypeLoadException e) { types = e.Types; }
                    catch { continue; }
                    foreach (var t in types)
                        if (t != null && (t.Name == name || (t.FullName != null && t.FullName.Replace('+', '.') == name)))
                            candidates.Add(t);
                }
                if (candidates.Count == 1)
                    found = candidates[0];
                else if (candidates.Count > 1)
                {
                    // prefer engine types for a short engine name, else the first non-system one
                    found = candidates.Find(t => t.Namespace == "UnityEngine") ?? candidates.Find(t => !(t.Namespace ?? "").StartsWith("System")) ?? candidates[0];
                }
            }
            if (found != null)
                lock (s_cache) s_cache[name] = found;
            return found;
        }
    }
}
