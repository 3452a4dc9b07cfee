// Stand-in for Unity's UnityEngine.Object (engine not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Flags]
    public enum HideFlags
    {
        None = 0,
        HideInHierarchy = 1,
        HideInInspector = 2,
        DontSaveInEditor = 4,
        NotEditable = 8,
        DontSaveInBuild = 16,
        DontUnloadUnusedAsset = 32,
        DontSave = 52,
        HideAndDontSave = 61
    }

    public class Object
    {
        static int s_nextId;
        int m_instanceId;                // given on first use (objects made without their constructor have none)
        string m_name = "";
        internal bool m_destroyed;
        internal bool m_destroyQueued;
        internal bool m_isAsset;         // loaded by Resources (a prefab's objects, a data asset, a text, a placeholder)

        public string name
        {
            get { return GetObjectName(); }
            set { SetObjectName(value); }
        }

        internal virtual string GetObjectName() { return m_name ?? ""; }
        internal virtual void SetObjectName(string value) { m_name = value ?? ""; }

        public HideFlags hideFlags { get; set; }

        public int GetInstanceID()
        {
            // IDs are handed out on the first call, counting down from -1, so their order follows
            // the calls and assets get negative IDs as well; Unity gives each object its ID when
            // the object is made, and persistent assets positive ones.
            if (m_instanceId == 0)
                m_instanceId = System.Threading.Interlocked.Decrement(ref s_nextId);
            return m_instanceId;
        }

        internal bool IsAlive { get { return !m_destroyed; } }

        public override string ToString()
        {
            return (m_destroyed ? "null" : name) + " (" + GetType().FullName + ")";
        }

        public override int GetHashCode() { return GetInstanceID(); }

        public override bool Equals(object other)
        {
            if (other == null)
                return !IsAlive;
            var o = other as Object;
            if (ReferenceEquals(o, null))
                return false;
            return Compare(this, o);
        }

        static bool Compare(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null);
            bool bNull = ReferenceEquals(b, null);
            if (aNull && bNull) return true;
            if (bNull) return !a.IsAlive;
            if (aNull) return !b.IsAlive;
            return ReferenceEquals(a, b);
        }

        public static bool operator ==(Object a, Object b) { return Compare(a, b); }
        public static bool operator !=(Object a, Object b) { return !Compare(a, b); }
        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && o.IsAlive; }

        // ---- Instantiate ----

        public static Object Instantiate(Object original)
        {
            return ObjectCopier.Instantiate(original, null, false, null, null);
        }

        public static Object Instantiate(Object original, Transform parent)
        {
            return ObjectCopier.Instantiate(original, parent, false, null, null);
        }

        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace)
        {
            return ObjectCopier.Instantiate(original, parent, instantiateInWorldSpace, null, null);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return ObjectCopier.Instantiate(original, null, true, position, rotation);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
        {
            return ObjectCopier.Instantiate(original, parent, true, position, rotation);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Instantiate((Object)original, parent);
        }

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)Instantiate((Object)original, parent, worldPositionStays);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Instantiate((Object)original, position, rotation);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)Instantiate((Object)original, position, rotation, parent);
        }

        // ---- Destroy ----

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if (ReferenceEquals(obj, null) || obj.m_destroyed)
                return;
            if (obj.m_isAsset)
            {
                Debug.LogError("Destroying assets is not permitted to avoid data loss.");
                return;
            }
            Lifecycle.QueueDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj)
        {
            DestroyImmediate(obj, false);
        }

        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (ReferenceEquals(obj, null) || obj.m_destroyed)
                return;
            if (obj.m_isAsset)
            {
                if (!allowDestroyingAssets)
                {
                    Debug.LogError("Destroying assets is not permitted to avoid data loss.");
                    return;
                }
                ResourceLoader.Forget(obj);
            }
            Lifecycle.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            if (ReferenceEquals(target, null) || target.m_destroyed)
                return;
            GameObject go = target as GameObject;
            if (ReferenceEquals(go, null))
            {
                var c = target as Component;
                if (!ReferenceEquals(c, null))
                    go = c.gameObject;
            }
            if (ReferenceEquals(go, null))
                return;
            if (go.transform.parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            SceneManagement.SceneManager.MoveToDontDestroyOnLoad(go);
        }

        // ---- Find ----

        public static Object FindObjectOfType(Type type)
        {
            foreach (var o in Registry.FindObjects(type))
                return o;
            return null;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            return new List<Object>(Registry.FindObjects(type)).ToArray();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var list = new List<T>();
            foreach (var o in Registry.FindObjects(typeof(T)))
                list.Add((T)o);
            return list.ToArray();
        }
    }
}
