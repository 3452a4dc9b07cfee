// Stand-in engine internals: which fields Unity's serializer keeps, their default values and deep copies (engine not available here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;

namespace UnityEngine
{
    internal static class Serialization
    {
        const BindingFlags DeclaredFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static readonly Dictionary<Type, FieldInfo[]> s_copyFields = new Dictionary<Type, FieldInfo[]>();
        static readonly Dictionary<Type, FieldInfo[]> s_projectFields = new Dictionary<Type, FieldInfo[]>();
        static readonly object s_lock = new object();

        internal static readonly object Skip = new object();

        // a type of the engine or service stand-ins (whose state is kept in any field, public or not)
        internal static bool IsStandIn(Type t)
        {
            var a = t.Assembly;
            if (a == typeof(Object).Assembly) return true;
            var n = a.GetName().Name;
            return n == "Services";
        }

        static bool IsEngineBase(Type t)
        {
            return t == null || t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour)
                || t == typeof(MonoBehaviour) || t == typeof(ScriptableObject) || t == typeof(Transform) || t == typeof(ValueType);
        }

        internal static bool IsSerializedField(FieldInfo f)
        {
            if (f.IsStatic || f.IsLiteral || f.IsInitOnly) return false;
            if (f.IsNotSerialized) return false;
            if (!f.IsPublic && f.GetCustomAttributes(typeof(SerializeField), true).Length == 0) return false;
            return IsSerializableType(f.FieldType);
        }

        internal static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray)
            {
                var e = t.GetElementType();
                return t.GetArrayRank() == 1 && !IsCollection(e) && IsSerializableType(e);
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var e = t.GetGenericArguments()[0];
                return !IsCollection(e) && IsSerializableType(e);
            }
            return IsSerializableData(t);
        }

        static bool IsCollection(Type t)
        {
            return t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>));
        }

        // a class or struct whose fields are serialized by value
        internal static bool IsSerializableData(Type t)
        {
            if (t.IsInterface || t.IsPointer || typeof(Delegate).IsAssignableFrom(t) || typeof(Object).IsAssignableFrom(t)) return false;
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return false;
            if (t.IsGenericTypeDefinition) return false;
            if (IsStandIn(t)) return true;
            var ns = t.Namespace ?? "";
            if (ns == "System" || ns.StartsWith("System.") || ns.StartsWith("Newtonsoft")) return false;
            return t.IsSerializable;
        }

        // the fields that Instantiate copies: all of a stand-in type's fields, the serialized ones of project types
        internal static FieldInfo[] CopyFields(Type type)
        {
            lock (s_lock)
            {
                FieldInfo[] result;
                if (s_copyFields.TryGetValue(type, out result)) return result;
                var list = new List<FieldInfo>();
                for (var t = type; !IsEngineBase(t); t = t.BaseType)
                {
                    bool standIn = IsStandIn(t);
                    foreach (var f in t.GetFields(DeclaredFields))
                    {
                        if (f.IsStatic || f.IsLiteral) continue;
                        if (standIn ? !f.IsNotSerialized : IsSerializedField(f))
                            list.Add(f);
                    }
                }
                result = list.ToArray();
                s_copyFields[type] = result;
                return result;
            }
        }

        // the serialized fields declared by project (non stand-in) types
        internal static FieldInfo[] ProjectFields(Type type)
        {
            lock (s_lock)
            {
                FieldInfo[] result;
                if (s_projectFields.TryGetValue(type, out result)) return result;
                var list = new List<FieldInfo>();
                for (var t = type; !IsEngineBase(t); t = t.BaseType)
                {
                    if (IsStandIn(t)) continue;
                    foreach (var f in t.GetFields(DeclaredFields))
                        if (IsSerializedField(f)) list.Add(f);
                }
                result = list.ToArray();
                s_projectFields[type] = result;
                return result;
            }
        }

        // every serialized field (public or [SerializeField]) of a type, for JSON loading
        internal static FieldInfo FindField(Type type, string name)
        {
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                var f = t.GetField(name, DeclaredFields);
                if (f != null && !f.IsStatic) return f;
            }
            return null;
        }

        internal static object New(Type t)
        {
            if (t.IsValueType) return Activator.CreateInstance(t);
            if (t.IsAbstract) return null;
            try
            {
                return Construct(t);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return FormatterServices.GetUninitializedObject(t);
            }
        }

        // like Unity, which needs no usable constructor: the parameterless one, else the shortest one given
        // default arguments (so field initializers run), else an uninitialized object
        internal static object Construct(Type t)
        {
            const BindingFlags ctorFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            try
            {
                if (t.GetConstructor(ctorFlags, null, Type.EmptyTypes, null) != null)
                    return Activator.CreateInstance(t, true);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException ?? e;
            }
            ConstructorInfo best = null;
            foreach (var c in t.GetConstructors(ctorFlags))
                if (best == null || c.GetParameters().Length < best.GetParameters().Length) best = c;
            if (best != null)
            {
                var ps = best.GetParameters();
                var args = new object[ps.Length];
                for (int i = 0; i < ps.Length; i++)
                    args[i] = ps[i].HasDefaultValue ? ps[i].DefaultValue : ps[i].ParameterType.IsValueType ? Activator.CreateInstance(ps[i].ParameterType) : null;
                try
                {
                    return best.Invoke(args);
                }
                catch (Exception)
                {
                }
            }
            return FormatterServices.GetUninitializedObject(t);
        }

        // ---- defaults: serialized fields are never null, like Unity's loader ----

        internal static void FillDefaults(object obj)
        {
            if (obj == null) return;
            FillDefaults(obj, 0);
        }

        static void FillDefaults(object obj, int depth)
        {
            // Defaults reach at most eight nested levels here (depths 0 to 7); Unity's serializer
            // goes ten levels deep.
            if (depth > 7) return;
            foreach (var f in ProjectFields(obj.GetType()))
            {
                var ft = f.FieldType;
                if (ft.IsPrimitive || ft.IsEnum || typeof(Object).IsAssignableFrom(ft)) continue;
                object v = f.GetValue(obj);
                if (v == null)
                {
                    v = DefaultFor(ft, depth);
                    if (v == null) continue;
                    f.SetValue(obj, v);
                }
                else if (!ft.IsArray && ft != typeof(string) && IsSerializableData(ft) && !IsStandIn(ft))
                {
                    if (ft.IsValueType)
                    {
                        FillDefaults(v, depth + 1);
                        f.SetValue(obj, v);
                    }
                    else
                        FillDefaults(v, depth + 1);
                }
            }
        }

        internal static object DefaultFor(Type ft, int depth)
        {
            if (ft == typeof(string)) return "";
            if (ft.IsArray) return Array.CreateInstance(ft.GetElementType(), 0);
            if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(ft);
            if (ft.IsValueType || !IsSerializableData(ft) || ft.IsAbstract) return null;
            var v = New(ft);
            if (v != null && !IsStandIn(ft)) FillDefaults(v, depth + 1);
            return v;
        }

        // ---- deep copy ----

        internal sealed class CopyContext
        {
            internal readonly Dictionary<Object, Object> objects = new Dictionary<Object, Object>(ReferenceComparer.Instance);
            internal readonly Dictionary<object, object> data = new Dictionary<object, object>(ReferenceComparer.Instance);
        }

        internal sealed class ReferenceComparer : IEqualityComparer<object>, IEqualityComparer<Object>
        {
            internal static readonly ReferenceComparer Instance = new ReferenceComparer();
            public new bool Equals(object a, object b) { return ReferenceEquals(a, b); }
            public int GetHashCode(object o) { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(o); }
            public bool Equals(Object a, Object b) { return ReferenceEquals(a, b); }
            public int GetHashCode(Object o) { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(o); }
        }

        internal static void CopyFieldsInto(object src, object dst, CopyContext ctx)
        {
            foreach (var f in CopyFields(src.GetType()))
            {
                var v = CopyValue(f.GetValue(src), ctx, 0);
                if (ReferenceEquals(v, Skip)) continue;
                f.SetValue(dst, v);
            }
        }

        internal static object CopyValue(object value, CopyContext ctx, int depth)
        {
            if (value == null) return null;
            var o = value as Object;
            if (!ReferenceEquals(o, null))
            {
                Object mapped;
                return ctx.objects.TryGetValue(o, out mapped) ? mapped : o;
            }
            var t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string || value is decimal) return value;
            if (value is Delegate) return Skip;
            if (depth > 24) return value;
            if (t.IsValueType)
            {
                if (!HasReferenceFields(t)) return value;
                object boxed = value;
                foreach (var f in CopyFields(t))
                {
                    var v = CopyValue(f.GetValue(value), ctx, depth + 1);
                    if (!ReferenceEquals(v, Skip)) f.SetValue(boxed, v);
                }
                return boxed;
            }
            object existing;
            if (ctx.data.TryGetValue(value, out existing)) return existing;
            var arr = value as Array;
            if (arr != null)
            {
                var et = t.GetElementType();
                if (typeof(Delegate).IsAssignableFrom(et)) return Array.CreateInstance(et, 0);
                if (arr.Rank != 1)
                    return arr.Clone();
                var copy = Array.CreateInstance(et, arr.Length);
                ctx.data[value] = copy;
                for (int i = 0; i < arr.Length; i++)
                {
                    var v = CopyValue(arr.GetValue(i), ctx, depth + 1);
                    copy.SetValue(ReferenceEquals(v, Skip) ? null : v, i);
                }
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                ctx.data[value] = list;
                var et = t.GetGenericArguments()[0];
                if (typeof(Delegate).IsAssignableFrom(et)) return list;
                foreach (var item in (IList)value)
                {
                    var v = CopyValue(item, ctx, depth + 1);
                    if (!ReferenceEquals(v, Skip)) list.Add(v);
                }
                return list;
            }
            var dict = value as IDictionary;
            if (dict != null && t.GetConstructor(Type.EmptyTypes) != null)
            {
                var copy = (IDictionary)Activator.CreateInstance(t);
                ctx.data[value] = copy;
                foreach (DictionaryEntry e in dict)
                {
                    var k = CopyValue(e.Key, ctx, depth + 1);
                    var v = CopyValue(e.Value, ctx, depth + 1);
                    if (ReferenceEquals(k, Skip) || k == null) continue;
                    copy[k] = ReferenceEquals(v, Skip) ? null : v;
                }
                return copy;
            }
            if (!IsSerializableData(t)) return value;
            var clone = New(t);
            if (clone == null) return value;
            ctx.data[value] = clone;
            CopyFieldsInto(value, clone, ctx);
            return clone;
        }

        static readonly Dictionary<Type, bool> s_refFields = new Dictionary<Type, bool>();

        static bool HasReferenceFields(Type t)
        {
            lock (s_refFields)
            {
                bool r;
                if (s_refFields.TryGetValue(t, out r)) return r;
                r = false;
                s_refFields[t] = false;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    var ft = f.FieldType;
                    if (ft.IsPrimitive || ft.IsEnum) continue;
                    if (!ft.IsValueType || HasReferenceFields(ft)) { r = true; break; }
                }
                s_refFields[t] = r;
                return r;
            }
        }
    }
}
