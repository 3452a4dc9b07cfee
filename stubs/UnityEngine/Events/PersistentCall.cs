// Stand-in for the inspector-wired calls of Unity's UnityEvent (engine not available here).
using System;
using System.Reflection;

namespace UnityEngine.Events
{
    public enum PersistentListenerMode
    {
        EventDefined = 0,
        Void = 1,
        Object = 2,
        Int = 3,
        Float = 4,
        String = 5,
        Bool = 6
    }

    public enum UnityEventCallState
    {
        Off = 0,
        EditorAndRuntime = 1,
        RuntimeOnly = 2
    }

    // A call wired in data: a method of the target object, by name, with the argument of the mode
    // (or, for EventDefined, the event's own arguments).
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
        public PersistentListenerMode mode = PersistentListenerMode.Void;
        public UnityEventCallState callState = UnityEventCallState.RuntimeOnly;
        public Object objectArgument;
        public int intArgument;
        public float floatArgument;
        public string stringArgument;
        public bool boolArgument;

        internal void Invoke(object[] eventArgs)
        {
            // EditorAndRuntime and RuntimeOnly are treated alike here, so both run whenever the
            // event is raised. Unity skips RuntimeOnly calls in the editor outside play mode.
            if (callState == UnityEventCallState.Off || target == null || string.IsNullOrEmpty(methodName))
                return;
            object[] args;
            switch (mode)
            {
                case PersistentListenerMode.EventDefined: args = eventArgs; break;
                case PersistentListenerMode.Object: args = new object[] { objectArgument }; break;
                case PersistentListenerMode.Int: args = new object[] { intArgument }; break;
                case PersistentListenerMode.Float: args = new object[] { floatArgument }; break;
                case PersistentListenerMode.String: args = new object[] { stringArgument }; break;
                case PersistentListenerMode.Bool: args = new object[] { boolArgument }; break;
                default: args = new object[0]; break;
            }
            // The method is looked up again on every raise and matched against the runtime types
            // of the argument values, so a null argument fits any reference-typed parameter. Unity
            // binds the call once and reuses it.
            MethodInfo method = Find(target.GetType(), args);
            if (method == null)
            {
                Debug.LogError("UnityEvent: no method " + target.GetType().Name + "." + methodName + " taking " + args.Length + " argument(s)");
                return;
            }
            try
            {
                method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        MethodInfo Find(Type type, object[] args)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
            for (Type t = type; t != null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(flags | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != methodName)
                        continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length != args.Length)
                        continue;
                    bool fits = true;
                    for (int i = 0; i < ps.Length && fits; i++)
                        fits = args[i] == null ? !ps[i].ParameterType.IsValueType : ps[i].ParameterType.IsInstanceOfType(args[i]);
                    if (fits)
                        return m;
                }
            }
            return null;
        }
    }
}
