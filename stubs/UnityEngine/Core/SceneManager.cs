// Stand-in for Unity's UnityEngine.SceneManagement (engine not available here): scenes are filled through sceneLoaded.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public enum UnloadSceneOptions
    {
        None = 0,
        UnloadAllEmbeddedSceneObjects = 1
    }

    internal sealed class SceneData
    {
        static int s_nextHandle;
        internal readonly int handle = ++s_nextHandle;
        internal string name;
        internal string path;
        internal int buildIndex = -1;
        internal bool isLoaded;
        internal readonly List<GameObject> roots = new List<GameObject>();
    }

    public struct Scene
    {
        readonly SceneData m_data;

        internal Scene(SceneData data) { m_data = data; }

        internal SceneData Data { get { return m_data; } }

        public int handle { get { return m_data != null ? m_data.handle : 0; } }
        public string name { get { return m_data != null ? m_data.name : null; } }
        public string path { get { return m_data != null ? m_data.path : null; } }
        public int buildIndex { get { return m_data != null ? m_data.buildIndex : -1; } }
        public bool isLoaded { get { return m_data != null && m_data.isLoaded; } }
        public bool isDirty { get { return false; } }
        public int rootCount { get { return m_data != null ? m_data.roots.Count : 0; } }

        public bool IsValid() { return m_data != null; }

        public GameObject[] GetRootGameObjects()
        {
            if (m_data == null) return new GameObject[0];
            return m_data.roots.FindAll(g => g.IsAlive).ToArray();
        }

        public void GetRootGameObjects(List<GameObject> rootGameObjects)
        {
            rootGameObjects.Clear();
            rootGameObjects.AddRange(GetRootGameObjects());
        }

        public static bool operator ==(Scene a, Scene b) { return a.m_data == b.m_data; }
        public static bool operator !=(Scene a, Scene b) { return a.m_data != b.m_data; }
        public override bool Equals(object other) { return other is Scene && ((Scene)other).m_data == m_data; }
        public override int GetHashCode() { return handle; }
        public override string ToString() { return name ?? "(invalid scene)"; }
    }

    public static class SceneManager
    {
        static readonly List<SceneData> s_loaded = new List<SceneData>();
        static SceneData s_active;
        static SceneData s_creationTarget;
        static SceneData s_dontDestroy;
        static readonly List<string> s_buildScenes = new List<string>();
        static readonly List<Action> s_pending = new List<Action>();
        static readonly List<AsyncLoad> s_asyncLoads = new List<AsyncLoad>();

        sealed class AsyncLoad
        {
            internal AsyncOperation op;
            internal string name;
            internal LoadSceneMode mode;
            internal int frames;
        }

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        public static int sceneCount { get { return s_loaded.Count; } }
        public static int sceneCountInBuildSettings { get { return s_buildScenes.Count; } }

        // the scene new GameObjects go into
        internal static SceneData ActiveSceneData
        {
            get
            {
                if (s_creationTarget != null) return s_creationTarget;
                if (s_active == null) Reset();
                return s_active;
            }
        }

        // Stand-in only: the scenes of the build settings, by index (names or paths).
        public static void SetBuildScenes(params string[] names)
        {
            s_buildScenes.Clear();
            s_buildScenes.AddRange(names);
        }

        internal static void Reset()
        {
            s_loaded.Clear();
            s_pending.Clear();
            s_asyncLoads.Clear();
            s_creationTarget = null;
            s_dontDestroy = new SceneData { name = "DontDestroyOnLoad", path = "", isLoaded = true };
            s_active = NewScene("Untitled");
            s_loaded.Add(s_active);
        }

        internal static void ClearHandlers()
        {
            sceneLoaded = null;
            sceneUnloaded = null;
            activeSceneChanged = null;
        }

        internal static IEnumerable<SceneData> AllScenes()
        {
            if (s_active == null) Reset();
            var list = new List<SceneData>(s_loaded);
            list.Add(s_dontDestroy);
            return list;
        }

        static SceneData NewScene(string nameOrPath)
        {
            var d = new SceneData { path = PathOf(nameOrPath), name = NameOf(nameOrPath), isLoaded = true };
            d.buildIndex = BuildIndexOf(nameOrPath);
            return d;
        }

        static string NameOf(string nameOrPath)
        {
            if (string.IsNullOrEmpty(nameOrPath)) return "";
            var n = nameOrPath.Replace('\\', '/');
            int slash = n.LastIndexOf('/');
            if (slash >= 0) n = n.Substring(slash + 1);
            if (n.EndsWith(".unity")) n = n.Substring(0, n.Length - 6);
            return n;
        }

        static string PathOf(string nameOrPath)
        {
            var p = (nameOrPath ?? "").Replace('\\', '/');
            if (!p.EndsWith(".unity")) p += ".unity";
            if (!p.StartsWith("Assets/")) p = "Assets/" + p;
            return p;
        }

        static bool Matches(SceneData d, string nameOrPath)
        {
            if (d == null || string.IsNullOrEmpty(nameOrPath)) return false;
            var n = nameOrPath.Replace('\\', '/');
            if (n.IndexOf('/') < 0) return d.name == NameOf(n);
            return d.path == PathOf(n) || d.path.EndsWith("/" + NameOf(n) + ".unity") && d.path.EndsWith("/" + (n.EndsWith(".unity") ? n : n + ".unity"));
        }

        static int BuildIndexOf(string nameOrPath)
        {
            for (int i = 0; i < s_buildScenes.Count; i++)
                if (s_buildScenes[i] == nameOrPath || NameOf(s_buildScenes[i]) == NameOf(nameOrPath))
                    return i;
            return -1;
        }

        internal static void MoveToDontDestroyOnLoad(GameObject go)
        {
            if (s_active == null) Reset();
            if (go.m_scene == null || go.m_scene == s_dontDestroy) return;
            Registry.SetScene(go, s_dontDestroy);
        }

        public static Scene GetActiveScene()
        {
            if (s_active == null) Reset();
            return new Scene(s_active);
        }

        public static bool SetActiveScene(Scene scene)
        {
            var d = scene.Data;
            if (d == null || !d.isLoaded || !s_loaded.Contains(d))
            {
                Debug.LogError("SceneManager.SetActiveScene failed; scene '" + scene.name + "' is not loaded and therefore cannot be set active");
                return false;
            }
            if (d == s_active) return true;
            var old = s_active;
            s_active = d;
            Raise(activeSceneChanged, new Scene(old), new Scene(d));
            return true;
        }

        public static Scene GetSceneByName(string name)
        {
            foreach (var d in s_loaded)
                if (Matches(d, name)) return new Scene(d);
            return new Scene();
        }

        public static Scene GetSceneByPath(string scenePath) { return GetSceneByName(scenePath); }

        public static Scene GetSceneAt(int index)
        {
            if (index < 0 || index >= s_loaded.Count) throw new ArgumentException("Index " + index + " is out of range");
            return new Scene(s_loaded[index]);
        }

        public static Scene GetSceneByBuildIndex(int buildIndex)
        {
            foreach (var d in s_loaded)
                if (d.buildIndex == buildIndex) return new Scene(d);
            return new Scene();
        }

        public static Scene CreateScene(string sceneName)
        {
            if (s_active == null) Reset();
            // Any name is accepted here, even one already loaded, while Unity throws an
            // ArgumentException when a scene with that name already exists.
            var d = NewScene(sceneName);
            s_loaded.Add(d);
            return new Scene(d);
        }

        public static void MoveGameObjectToScene(GameObject go, Scene scene)
        {
            // A null GameObject, an invalid scene or a non-root object is silently ignored here,
            // where Unity throws an ArgumentException.
            if (go == null || scene.Data == null || go.transform.parent != null) return;
            Registry.SetScene(go, scene.Data);
        }

        static string NameForIndex(int index)
        {
            if (index < 0 || index >= s_buildScenes.Count)
            {
                Debug.LogError("Scene with build index " + index + " couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            return s_buildScenes[index];
        }

        // ---- loading ----

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }

        public static void LoadScene(int sceneBuildIndex) { LoadScene(sceneBuildIndex, LoadSceneMode.Single); }

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode)
        {
            var n = NameForIndex(sceneBuildIndex);
            if (n != null) LoadScene(n, mode);
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            if (s_active == null) Reset();
            // Any name is queued here and yields an empty scene, and LoadSceneAsync does the same;
            // for a scene missing from the build settings, Unity logs an error and loads nothing.
            s_pending.Add(() => DoLoad(sceneName, mode));
        }

        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return LoadSceneAsync(sceneBuildIndex, LoadSceneMode.Single); }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode)
        {
            var n = NameForIndex(sceneBuildIndex);
            return n == null ? null : LoadSceneAsync(n, mode);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            if (s_active == null) Reset();
            var load = new AsyncLoad { op = new AsyncOperation(), name = sceneName, mode = mode };
            s_asyncLoads.Add(load);
            return load.op;
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            foreach (var d in s_loaded)
                if (Matches(d, sceneName)) return UnloadSceneAsync(new Scene(d));
            Debug.LogError("Scene to unload is invalid");
            return null;
        }

        public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex)
        {
            return UnloadSceneAsync(GetSceneByBuildIndex(sceneBuildIndex));
        }

        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            var d = scene.Data;
            if (d == null || !s_loaded.Contains(d))
            {
                Debug.LogError("Scene to unload is invalid");
                return null;
            }
            if (s_loaded.Count == 1)
            {
                Debug.LogError("Unloading the last loaded scene " + d.name + ", is not supported.");
                return null;
            }
            var op = new AsyncOperation();
            s_pending.Add(() =>
            {
                Unload(d);
                op.Complete();
            });
            return op;
        }

        [Obsolete]
        public static bool UnloadScene(string sceneName)
        {
            foreach (var d in s_loaded)
                if (Matches(d, sceneName)) { Unload(d); return true; }
            return false;
        }

        static void Unload(SceneData d)
        {
            if (!s_loaded.Contains(d)) return;
            foreach (var go in d.roots.ToArray())
                if (go.IsAlive) Lifecycle.DestroyNow(go);
            d.isLoaded = false;
            s_loaded.Remove(d);
            if (s_active == d)
            {
                var old = s_active;
                s_active = s_loaded.Count > 0 ? s_loaded[0] : NewScene("Untitled");
                if (!s_loaded.Contains(s_active)) s_loaded.Add(s_active);
                Raise(activeSceneChanged, new Scene(old), new Scene(s_active));
            }
            Raise(sceneUnloaded, new Scene(d));
        }

        static void DoLoad(string sceneName, LoadSceneMode mode)
        {
            var d = NewScene(sceneName);
            if (mode == LoadSceneMode.Single)
            {
                foreach (var old in s_loaded.ToArray())
                {
                    foreach (var go in old.roots.ToArray())
                        if (go.IsAlive) Lifecycle.DestroyNow(go);
                    old.isLoaded = false;
                }
                var unloaded = s_loaded.ToArray();
                s_loaded.Clear();
                s_loaded.Add(d);
                var previous = s_active;
                s_active = d;
                foreach (var old in unloaded)
                    Raise(sceneUnloaded, new Scene(old));
                Time.s_levelLoadTime = Time.s_time;
                RaiseLoaded(d, mode);
                Raise(activeSceneChanged, new Scene(previous), new Scene(d));
            }
            else
            {
                s_loaded.Add(d);
                RaiseLoaded(d, mode);
            }
        }

        static void RaiseLoaded(SceneData d, LoadSceneMode mode)
        {
            var saved = s_creationTarget;
            // Objects created by sceneLoaded handlers go into the new scene here, even for an
            // additive load, while in Unity new GameObjects go into the active scene.
            s_creationTarget = d;
            try
            {
                Raise(sceneLoaded, new Scene(d), mode);
            }
            finally
            {
                s_creationTarget = saved;
            }
        }

        static void Raise<T>(UnityAction<T> h, T a)
        {
            if (h == null) return;
            foreach (UnityAction<T> d in h.GetInvocationList())
            {
                try { d(a); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        static void Raise<T0, T1>(UnityAction<T0, T1> h, T0 a, T1 b)
        {
            if (h == null) return;
            foreach (UnityAction<T0, T1> d in h.GetInvocationList())
            {
                try { d(a, b); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        // early in each frame: scene loads and unloads asked for during the frame before
        internal static void ProcessPending()
        {
            for (int i = 0; i < s_asyncLoads.Count; i++)
            {
                var l = s_asyncLoads[i];
                l.frames++;
                // Progress here comes from the frame count, not from real loading as in Unity:
                // 0.3, then 0.6, then 0.9 on the third frame, so with allowSceneActivation set the
                // scene loads in that same call, because s_pending is run below.
                float p = Math.Min(0.9f, l.frames * 0.3f);
                l.op.SetProgress(p);
                if (p >= 0.9f && l.op.allowSceneActivation)
                {
                    s_asyncLoads.RemoveAt(i--);
                    var load = l;
                    s_pending.Add(() =>
                    {
                        DoLoad(load.name, load.mode);
                        load.op.Complete();
                    });
                }
            }
            if (s_pending.Count == 0) return;
            var batch = s_pending.ToArray();
            s_pending.Clear();
            foreach (var a in batch)
            {
                try { a(); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
    }
}
