// Stand-in for Unity's UnityEngine.ScriptableObject (engine not available here).
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        internal bool m_awoken;

        public static ScriptableObject CreateInstance(string className)
        {
            var t = TypeResolver.Resolve(className);
            if (t == null || !typeof(ScriptableObject).IsAssignableFrom(t))
            {
                Debug.LogError("Instance of " + className + " couldn't be created because there is no script with that name.");
                return null;
            }
            return CreateInstance(t);
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            var so = Construct(type);
            Lifecycle.InitScriptableObject(so);
            return so;
        }

        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        internal static ScriptableObject Construct(Type type)
        {
            var so = (ScriptableObject)Serialization.Construct(type);
            Serialization.FillDefaults(so);
            return so;
        }

        /// <summary>
        /// SetDirty does nothing in this stub, unlike Unity, which marks the object dirty so the
        /// editor saves it.
        /// </summary>
        public void SetDirty() { }
    }
}
