// Stand-in for Unity's UnityEngine.Component (engine not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        [ThreadStatic] static GameObject s_constructingFor;
        internal GameObject m_gameObject;
        internal bool m_awoken;
        internal bool m_onEnableCalled;
        internal bool m_started;
        internal bool m_startQueued;

        /// <summary>
        /// In this stub gameObject is already set while the constructor runs. Unity does not allow
        /// gameObject to be read from a constructor.
        /// </summary>
        public Component()
        {
            m_gameObject = s_constructingFor;
        }

        internal static Component Create(Type type, GameObject owner)
        {
            var saved = s_constructingFor;
            s_constructingFor = owner;
            try
            {
                Component c;
                try
                {
                    c = (Component)Serialization.Construct(type);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    c = (Component)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(type);
                }
                c.m_gameObject = owner;
                return c;
            }
            finally
            {
                s_constructingFor = saved;
            }
        }

        internal override string GetObjectName() { return m_gameObject != null ? m_gameObject.name : base.GetObjectName(); }

        internal override void SetObjectName(string value)
        {
            if (m_gameObject != null) m_gameObject.name = value;
            else base.SetObjectName(value);
        }

        public GameObject gameObject { get { return m_gameObject; } }

        [Obsolete("Property rigidbody has been deprecated. Use GetComponent<Rigidbody>() instead.", true)]
        public Component rigidbody { get { throw new NotSupportedException("rigidbody property has been deprecated"); } }

        [Obsolete("Property collider has been deprecated. Use GetComponent<Collider>() instead.", true)]
        public Component collider { get { throw new NotSupportedException("collider property has been deprecated"); } }

        public Transform transform { get { return m_gameObject != null ? m_gameObject.m_transform : null; } }

        public string tag
        {
            get { return m_gameObject.tag; }
            set { m_gameObject.tag = value; }
        }

        public bool CompareTag(string tag) { return m_gameObject.CompareTag(tag); }

        public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return m_gameObject.GetComponent(type); }
        public Component GetComponent(string type) { return m_gameObject.GetComponent(type); }

        public T[] GetComponents<T>() { return m_gameObject.GetComponents<T>(); }
        public void GetComponents<T>(List<T> results) { m_gameObject.GetComponents(results); }
        public Component[] GetComponents(Type type) { return m_gameObject.GetComponents(type); }

        public T GetComponentInChildren<T>() { return m_gameObject.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return m_gameObject.GetComponentInChildren<T>(includeInactive); }
        public Component GetComponentInChildren(Type t) { return m_gameObject.GetComponentInChildren(t); }
        public Component GetComponentInChildren(Type t, bool includeInactive) { return m_gameObject.GetComponentInChildren(t, includeInactive); }

        public T[] GetComponentsInChildren<T>() { return m_gameObject.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_gameObject.GetComponentsInChildren<T>(includeInactive); }
        public void GetComponentsInChildren<T>(List<T> results) { m_gameObject.GetComponentsInChildren(results); }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { m_gameObject.GetComponentsInChildren(includeInactive, results); }
        public Component[] GetComponentsInChildren(Type t) { return m_gameObject.GetComponentsInChildren(t); }
        public Component[] GetComponentsInChildren(Type t, bool includeInactive) { return m_gameObject.GetComponentsInChildren(t, includeInactive); }

        public T GetComponentInParent<T>() { return m_gameObject.GetComponentInParent<T>(); }
        public Component GetComponentInParent(Type t) { return m_gameObject.GetComponentInParent(t); }
        public T[] GetComponentsInParent<T>() { return m_gameObject.GetComponentsInParent<T>(); }
        public T[] GetComponentsInParent<T>(bool includeInactive) { return m_gameObject.GetComponentsInParent<T>(includeInactive); }
        public Component[] GetComponentsInParent(Type t, bool includeInactive = false) { return m_gameObject.GetComponentsInParent(t, includeInactive); }

        public void SendMessage(string methodName) { m_gameObject.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { m_gameObject.SendMessage(methodName, value); }
        public void SendMessage(string methodName, SendMessageOptions options) { m_gameObject.SendMessage(methodName, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { m_gameObject.SendMessage(methodName, value, options); }
        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { m_gameObject.SendMessageUpwards(methodName, value, options); }
        public void BroadcastMessage(string methodName) { m_gameObject.BroadcastMessage(methodName); }
        public void BroadcastMessage(string methodName, object parameter) { m_gameObject.BroadcastMessage(methodName, parameter); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { m_gameObject.BroadcastMessage(methodName, options); }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { m_gameObject.BroadcastMessage(methodName, parameter, options); }
    }

    public class Behaviour : Component
    {
        internal bool m_disabled;        // so that an object made without its constructor is enabled

        internal bool m_enabled
        {
            get { return !m_disabled; }
            set { m_disabled = !value; }
        }

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                if (m_gameObject != null && !m_destroyed)
                    Lifecycle.RefreshComponent(this);
            }
        }

        public bool isActiveAndEnabled
        {
            get { return m_enabled && !m_destroyed && m_gameObject != null && m_gameObject.activeInHierarchy; }
        }
    }
}
