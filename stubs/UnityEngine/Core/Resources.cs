// Stand-in for Unity's UnityEngine.Resources (engine not available here): reads data files and prefabs under <base dir>/Resources.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class ResourceRequest : AsyncOperation
    {
        internal Object m_asset;

        public Object asset { get { return m_asset; } }
    }

    public static class Resources
    {
        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path, Type systemTypeInstance) { return ResourceLoader.Load(path, systemTypeInstance); }

        public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }

        public static Object[] LoadAll(string path, Type systemTypeInstance) { return ResourceLoader.LoadAll(path, systemTypeInstance); }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var all = LoadAll(path, typeof(T));
            var result = new T[all.Length];
            for (int i = 0; i < all.Length; i++) result[i] = (T)all[i];
            return result;
        }

        public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }

        public static ResourceRequest LoadAsync(string path, Type type)
        {
            var req = new ResourceRequest();
            // Loads at once, inside the call, and only completion waits a frame; Unity loads the
            // asset in the background.
            req.m_asset = Load(path, type);
            ResourceLoader.CompleteNextFrame(req);
            return req;
        }

        public static void UnloadAsset(Object assetToUnload) { ResourceLoader.Unload(assetToUnload); }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // Unloads nothing here and only completes a frame later; Unity frees assets that are
            // no longer referenced.
            var op = new AsyncOperation();
            ResourceLoader.CompleteNextFrame(op);
            return op;
        }

        public static T GetBuiltinResource<T>(string path) where T : Object { return (T)ResourceLoader.Placeholder(typeof(T), path); }

        internal static void ClearCache() { ResourceLoader.ClearCache(); }
    }
}
