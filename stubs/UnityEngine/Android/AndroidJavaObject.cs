// Stand-in for Unity's UnityEngine.AndroidJavaObject (engine not available here).
using System;

namespace UnityEngine
{
    // Stands in for the device: calls do nothing. A call that answers a Java object gets a blank stand-in object
    // (so chains like activity.Call<AndroidJavaObject>(...).Call(...) go on as on a device); any other type gets
    // its default value.
    public class AndroidJavaObject : IDisposable
    {
        readonly string m_ClassName;

        public AndroidJavaObject(string className, params object[] args)
        {
            m_ClassName = className;
        }

        public string className { get { return m_ClassName; } }

        public void Call(string methodName, params object[] args) { }

        public T Call<T>(string methodName, params object[] args) { return Answer<T>(methodName); }

        public void CallStatic(string methodName, params object[] args) { }

        public T CallStatic<T>(string methodName, params object[] args) { return Answer<T>(methodName); }

        public T Get<T>(string fieldName) { return Answer<T>(fieldName); }

        public T GetStatic<T>(string fieldName) { return Answer<T>(fieldName); }

        public void Set<T>(string fieldName, T val) { }

        public void SetStatic<T>(string fieldName, T val) { }

        public void Dispose() { }

        static T Answer<T>(string member)
        {
            if (typeof(T) == typeof(AndroidJavaObject))
                return (T)(object)new AndroidJavaObject(member);
            if (typeof(T) == typeof(AndroidJavaClass))
                return (T)(object)new AndroidJavaClass(member);
            return default(T);
        }

        public override string ToString() { return m_ClassName; }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
