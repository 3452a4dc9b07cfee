// Stand-in engine internals: the loader of the data files and prefabs under <base dir>/Resources (engine not available here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    internal static class ResourceLoader
    {
        const string PrefabExt = ".prefab.json";
        const string AssetExt = ".asset.json";

        static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        static readonly List<AsyncOperation> s_pendingOps = new List<AsyncOperation>();

        internal static string Root
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources"); }
        }

        internal static void ClearCache()
        {
            s_cache.Clear();
            s_pendingOps.Clear();
        }

        internal static void CompleteNextFrame(AsyncOperation op) { s_pendingOps.Add(op); }

        // at the start of a frame: what LoadAsync and UnloadUnusedAssets asked for in the frame before is done
        internal static void ProcessPending()
        {
            if (s_pendingOps.Count == 0) return;
            var ops = s_pendingOps.ToArray();
            s_pendingOps.Clear();
            foreach (var op in ops) op.Complete();
        }

        internal static void Forget(Object asset)
        {
            foreach (var kv in new List<KeyValuePair<string, Object>>(s_cache))
                if (ReferenceEquals(kv.Value, asset) || (kv.Value is GameObject && asset is GameObject && ((GameObject)asset).transform.root.gameObject == kv.Value))
                    s_cache.Remove(kv.Key);
        }

        static void MarkAsset(GameObject go)
        {
            go.m_isAsset = true;
            foreach (var c in go.m_components) c.m_isAsset = true;
            foreach (var child in go.m_transform.m_children) MarkAsset(child.m_gameObject);
        }

        internal static void Unload(Object asset)
        {
            if (ReferenceEquals(asset, null)) return;
            if (asset is GameObject || asset is Component)
            {
                Debug.LogError("UnloadAsset may only be used on individual assets and can not be used on GameObject's / Components / AssetBundles or GameManagers");
                return;
            }
            // This only drops the cache entries, so the next Load reads the file again and builds
            // a new object, while the old object stays alive. Unity frees the asset's loaded data
            // instead.
            foreach (var kv in new List<KeyValuePair<string, Object>>(s_cache))
                if (ReferenceEquals(kv.Value, asset)) s_cache.Remove(kv.Key);
        }

        static string Normalize(string path)
        {
            if (path == null) return "";
            path = path.Replace('\\', '/').Trim();
            while (path.StartsWith("/")) path = path.Substring(1);
            return path;
        }

        static bool IsArtType(Type t)
        {
            return typeof(Object).IsAssignableFrom(t) && t != typeof(Object) && !typeof(Component).IsAssignableFrom(t)
                && t != typeof(GameObject) && !typeof(ScriptableObject).IsAssignableFrom(t) && !typeof(TextAsset).IsAssignableFrom(t)
                && !t.IsAbstract;
        }

        // the files whose name is the last part of path plus an extension, in path's folder (names compared ignoring case)
        static List<string> FilesFor(string path)
        {
            var result = new List<string>();
            var full = Path.Combine(Root, path);
            var dir = Path.GetDirectoryName(full);
            var name = Path.GetFileName(full);
            dir = FindDirectory(dir);
            if (dir == null || name.Length == 0) return result;
            foreach (var f in Directory.GetFiles(dir))
            {
                var fn = Path.GetFileName(f);
                if (fn.Length <= name.Length + 1 || fn[name.Length] != '.' || !fn.StartsWith(name, StringComparison.OrdinalIgnoreCase))
                    continue;
                var rest = fn.Substring(name.Length);
                if (rest.Equals(PrefabExt, StringComparison.OrdinalIgnoreCase) || rest.Equals(AssetExt, StringComparison.OrdinalIgnoreCase)
                    || (rest.IndexOf('.', 1) < 0 && !rest.Equals(".meta", StringComparison.OrdinalIgnoreCase)))
                    result.Add(f);
            }
            result.Sort(StringComparer.Ordinal);
            return result;
        }

        static string FindDirectory(string dir)
        {
            if (Directory.Exists(dir)) return dir;
            var root = Root;
            if (!Directory.Exists(root)) return null;
            if (!dir.StartsWith(root)) return null;
            var rel = dir.Substring(root.Length).Trim('/', '\\');
            var cur = root;
            foreach (var part in rel.Split('/', '\\'))
            {
                if (part.Length == 0) continue;
                string next = null;
                foreach (var d in Directory.GetDirectories(cur))
                    if (string.Equals(Path.GetFileName(d), part, StringComparison.OrdinalIgnoreCase)) { next = d; break; }
                if (next == null) return null;
                cur = next;
            }
            return cur;
        }

        enum Kind { Prefab, Asset, Text }

        static Kind KindOf(string file)
        {
            if (file.EndsWith(PrefabExt, StringComparison.OrdinalIgnoreCase)) return Kind.Prefab;
            if (file.EndsWith(AssetExt, StringComparison.OrdinalIgnoreCase)) return Kind.Asset;
            return Kind.Text;
        }

        internal static Object Load(string path, Type type)
        {
            if (type == null) type = typeof(Object);
            path = Normalize(path);
            var key = "load:" + type.FullName + ":" + path;
            Object found;
            if (s_cache.TryGetValue(key, out found) && found.IsAlive) return found;
            found = null;
            foreach (var file in FilesFor(path))
            {
                var obj = LoadFile(file, path);
                var match = Match(obj, type);
                if (!ReferenceEquals(match, null)) { found = match; break; }
            }
            if (!ReferenceEquals(found, null))
            {
                s_cache[key] = found;
                return found;
            }
            // Unity's Resources.Load gives null when no asset is found at the path, but for an art
            // type, such as a texture, this stub returns a cached empty object of that type, named
            // after the last part of the path.
            if (IsArtType(type))
                return Placeholder(type, path);
            return null;
        }

        static Object Match(Object obj, Type type)
        {
            if (ReferenceEquals(obj, null) || !obj.IsAlive) return null;
            if (type.IsInstanceOfType(obj)) return obj;
            var go = obj as GameObject;
            if (go != null && (typeof(Component).IsAssignableFrom(type) || type.IsInterface))
                return go.GetComponent(type);
            return null;
        }

        internal static Object[] LoadAll(string path, Type type)
        {
            if (type == null) type = typeof(Object);
            path = Normalize(path);
            var dir = FindDirectory(Path.Combine(Root, path).TrimEnd('/', '\\'));
            var result = new List<Object>();
            if (dir == null) return result.ToArray();
            var files = new List<string>(Directory.GetFiles(dir, "*", SearchOption.AllDirectories));
            files.Sort(StringComparer.Ordinal);
            foreach (var f in files)
            {
                if (f.EndsWith(".meta", StringComparison.OrdinalIgnoreCase)) continue;
                var rel = f.Substring(Root.Length).Replace('\\', '/').TrimStart('/');
                var kind = KindOf(f);
                var basePath = kind == Kind.Prefab ? rel.Substring(0, rel.Length - PrefabExt.Length)
                    : kind == Kind.Asset ? rel.Substring(0, rel.Length - AssetExt.Length)
                    : rel.Substring(0, rel.Length - Path.GetExtension(rel).Length);
                var match = Match(LoadFile(f, basePath), type);
                if (!ReferenceEquals(match, null) && !result.Contains(match)) result.Add(match);
            }
            return result.ToArray();
        }

        static Object LoadFile(string file, string resPath)
        {
            Object cached;
            if (s_cache.TryGetValue(file, out cached) && cached.IsAlive) return cached;
            var name = Path.GetFileName(resPath);
            try
            {
                switch (KindOf(file))
                {
                    case Kind.Prefab:
                        return LoadPrefab(file, name);
                    case Kind.Asset:
                        return LoadAsset(file, name);
                    default:
                        // Every file that is not a prefab or asset JSON file becomes a TextAsset
                        // of its raw bytes, image and audio files included. Unity imports those as
                        // textures or clips, which here can only come from the placeholders.
                        var ta = new TextAsset(File.ReadAllBytes(file), name);
                        ta.m_isAsset = true;
                        s_cache[file] = ta;
                        return ta;
                }
            }
            catch (Exception e)
            {
                Debug.LogError("Resources: cannot load " + file + ": " + e.Message);
                Debug.LogException(e);
                return null;
            }
        }

        internal static Object Placeholder(Type type, string path)
        {
            var key = "placeholder:" + type.FullName + ":" + path;
            Object cached;
            if (s_cache.TryGetValue(key, out cached) && cached.IsAlive) return cached;
            var obj = Serialization.New(type) as Object;
            if (ReferenceEquals(obj, null)) return null;
            obj.name = Path.GetFileName(Normalize(path));
            obj.m_isAsset = true;
            s_cache[key] = obj;
            return obj;
        }

        // ---- assets ----

        static Object LoadAsset(string file, string name)
        {
            var jo = JObject.Parse(File.ReadAllText(file));
            var typeName = (string)jo["type"];
            var type = TypeResolver.Resolve(typeName);
            if (type == null || !typeof(Object).IsAssignableFrom(type))
                throw new Exception("unknown asset type '" + typeName + "'");
            Object obj;
            bool so = typeof(ScriptableObject).IsAssignableFrom(type);
            if (so)
                obj = ScriptableObject.Construct(type);
            else
                obj = (Object)Serialization.New(type);
            obj.name = (string)jo["name"] ?? name;
            obj.m_isAsset = true;
            s_cache[file] = obj;
            var fields = jo["fields"] as JObject;
            if (fields != null)
                SetMembers(obj, fields, new RefContext(null, file));
            if (so)
                Lifecycle.InitScriptableObject((ScriptableObject)obj);
            return obj;
        }

        // ---- prefabs ----

        static GameObject LoadPrefab(string file, string name)
        {
            var jo = JObject.Parse(File.ReadAllText(file));
            var pending = new List<KeyValuePair<Component, JObject>>();
            GameObject root;
            var saved = Registry.Template;
            Registry.Template = true;
            try
            {
                root = BuildObject(jo, null, pending);
            }
            finally
            {
                Registry.Template = saved;
            }
            root.name = name;
            MarkAsset(root);
            s_cache[file] = root;
            var ctx = new RefContext(root, file);
            foreach (var p in pending)
                SetMembers(p.Key, p.Value, ctx);
            return root;
        }

        static GameObject BuildObject(JObject jo, Transform parent, List<KeyValuePair<Component, JObject>> pending)
        {
            var go = new GameObject((string)jo["name"] ?? "GameObject");
            if (parent != null)
            {
                go.m_transform.m_parent = parent;
                parent.m_children.Add(go.m_transform);
            }
            var active = jo["active"];
            if (active != null && active.Type != JTokenType.Null) go.m_activeSelf = (bool)active;
            if (jo["tag"] != null && jo["tag"].Type == JTokenType.String) go.tag = (string)jo["tag"];
            if (jo["layer"] != null && jo["layer"].Type != JTokenType.Null) go.layer = (int)jo["layer"];
            var claimed = new List<Component>();
            var comps = jo["components"] as JArray;
            if (comps != null)
            {
                foreach (var ct in comps)
                {
                    var cj = ct as JObject;
                    if (cj == null) continue;
                    var typeName = (string)cj["type"];
                    var type = TypeResolver.Resolve(typeName);
                    if (type == null || !typeof(Component).IsAssignableFrom(type))
                    {
                        Debug.LogError("Prefab: unknown component type '" + typeName + "' on " + go.name);
                        continue;
                    }
                    Component c = null;
                    foreach (var existing in go.m_components)
                        if (existing.GetType() == type && !claimed.Contains(existing)) { c = existing; break; }
                    if (c == null || (c is Transform && type == typeof(RectTransform) && !(c is RectTransform)))
                        c = Lifecycle.AddComponent(go, type, false);
                    if (c == null) continue;
                    claimed.Add(c);
                    var b = c as Behaviour;
                    var en = cj["enabled"];
                    if (b != null && en != null && en.Type == JTokenType.Boolean) b.m_enabled = (bool)en;
                    var fields = cj["fields"] as JObject;
                    if (fields != null) pending.Add(new KeyValuePair<Component, JObject>(c, fields));
                }
            }
            var t = go.m_transform;
            if (jo["position"] != null) t.m_localPosition = (Vector3)Convert(jo["position"], typeof(Vector3), null);
            if (jo["rotation"] != null)
            {
                var r = jo["rotation"];
                t.m_localRotation = r is JArray && ((JArray)r).Count == 4 ? (Quaternion)Convert(r, typeof(Quaternion), null)
                    : Quaternion.Euler((Vector3)Convert(r, typeof(Vector3), null));
            }
            if (jo["scale"] != null) t.m_localScale = (Vector3)Convert(jo["scale"], typeof(Vector3), null);
            var children = jo["children"] as JArray;
            if (children != null)
                foreach (var ch in children)
                    if (ch is JObject) BuildObject((JObject)ch, t, pending);
            return go;
        }

        // ---- values ----

        sealed class RefContext
        {
            internal readonly GameObject root;
            internal readonly string file;

            internal RefContext(GameObject root, string file)
            {
                this.root = root;
                this.file = file;
            }
        }

        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        static void SetMembers(object target, JObject values, RefContext ctx)
        {
            var type = target.GetType();
            foreach (var p in values.Properties())
            {
                try
                {
                    var f = Serialization.FindField(type, p.Name);
                    if (f != null)
                    {
                        if (!Serialization.IsStandIn(f.DeclaringType) && !Serialization.IsSerializedField(f))
                            Debug.LogWarning("Resources: " + type.Name + "." + p.Name + " is not a field Unity serializes (" + (ctx != null ? ctx.file : "") + ")");
                        var current = f.GetValue(target);
                        f.SetValue(target, Convert(p.Value, f.FieldType, ctx, current));
                        continue;
                    }
                    var prop = FindProperty(type, p.Name);
                    if (prop != null)
                    {
                        var current = prop.CanRead && prop.GetIndexParameters().Length == 0 ? prop.GetValue(target, null) : null;
                        prop.SetValue(target, Convert(p.Value, prop.PropertyType, ctx, current), null);
                        continue;
                    }
                    Debug.LogWarning("Resources: " + type.Name + " has no field '" + p.Name + "' (" + (ctx != null ? ctx.file : "") + ")");
                }
                catch (Exception e)
                {
                    Debug.LogError("Resources: cannot set " + type.Name + "." + p.Name + " (" + (ctx != null ? ctx.file : "") + "): " + (e.InnerException ?? e).Message);
                }
            }
        }

        static PropertyInfo FindProperty(Type type, string name)
        {
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                var p = t.GetProperty(name, Members | BindingFlags.DeclaredOnly);
                if (p != null && p.CanWrite && p.GetIndexParameters().Length == 0) return p;
            }
            return null;
        }

        static object Convert(JToken token, Type ft, RefContext ctx) { return Convert(token, ft, ctx, null); }

        static object Convert(JToken token, Type ft, RefContext ctx, object current)
        {
            var nullable = Nullable.GetUnderlyingType(ft);
            if (token == null || token.Type == JTokenType.Null)
                return ft.IsValueType && nullable == null ? Activator.CreateInstance(ft) : null;
            if (nullable != null) ft = nullable;
            if (typeof(Object).IsAssignableFrom(ft))
                return ResolveReference(token, ft, ctx);
            if (ft == typeof(string))
                return token.Type == JTokenType.String ? (string)token : token.ToString(Newtonsoft.Json.Formatting.None);
            if (ft.IsEnum)
            {
                if (token.Type == JTokenType.String)
                    return Enum.Parse(ft, ((string)token).Replace("|", ","), true);
                return Enum.ToObject(ft, token.ToObject<long>());
            }
            if (ft.IsPrimitive || ft == typeof(decimal))
            {
                if (ft == typeof(bool) && token.Type == JTokenType.Integer) return (long)token != 0;
                return token.ToObject(ft);
            }
            if (ft == typeof(object))
                return token.ToObject<object>();
            if (ft == typeof(Quaternion))
            {
                var arr = token as JArray;
                if (arr != null && arr.Count == 3)
                    return Quaternion.Euler((float)arr[0], (float)arr[1], (float)arr[2]);
                var o = token as JObject;
                if (o != null && o["w"] == null)
                    return Quaternion.Euler(F(o["x"]), F(o["y"]), F(o["z"]));
            }
            if (ft == typeof(Color) || ft == typeof(Color32))
            {
                if (token.Type == JTokenType.String)
                {
                    var c = ParseHtmlColor((string)token);
                    return ft == typeof(Color32) ? (object)(Color32)c : c;
                }
                var arr = token as JArray;
                if (arr != null && ft == typeof(Color))
                    return new Color(F(arr[0]), F(arr[1]), F(arr[2]), arr.Count > 3 ? F(arr[3]) : 1f);
                var o = token as JObject;
                if (o != null && ft == typeof(Color) && o["a"] == null)
                    return new Color(F(o["r"]), F(o["g"]), F(o["b"]), 1f);
            }
            if (ft.IsArray)
            {
                var et = ft.GetElementType();
                var arr = token as JArray ?? new JArray(token);
                var result = Array.CreateInstance(et, arr.Count);
                for (int i = 0; i < arr.Count; i++)
                    result.SetValue(Convert(arr[i], et, ctx), i);
                return result;
            }
            if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
            {
                var et = ft.GetGenericArguments()[0];
                var arr = token as JArray ?? new JArray(token);
                var list = (IList)Activator.CreateInstance(ft);
                foreach (var item in arr)
                    list.Add(Convert(item, et, ctx));
                return list;
            }
            if (token is JArray)
            {
                var arr = (JArray)token;
                if (IsEventType(ft))
                {
                    var ev = current ?? Serialization.New(ft);
                    AddPersistentCalls(ev, arr, ctx);
                    return ev;
                }
                var ctor = NumericCtor(ft, arr.Count);
                if (ctor != null)
                {
                    var ps = ctor.GetParameters();
                    var args = new object[ps.Length];
                    for (int i = 0; i < ps.Length; i++) args[i] = arr[i].ToObject(ps[i].ParameterType);
                    return ctor.Invoke(args);
                }
                var arrayCtor = ArrayCtor(ft);
                if (arrayCtor != null)
                    return arrayCtor.Invoke(new[] { Convert(arr, arrayCtor.GetParameters()[0].ParameterType, ctx) });
                if (ft.IsValueType)
                {
                    object boxed = Activator.CreateInstance(ft);
                    var fields = ft.GetFields(BindingFlags.Instance | BindingFlags.Public);
                    for (int i = 0; i < arr.Count && i < fields.Length; i++)
                        fields[i].SetValue(boxed, Convert(arr[i], fields[i].FieldType, ctx));
                    return boxed;
                }
                throw new Exception("cannot read an array as " + ft.Name);
            }
            var jo = token as JObject;
            if (jo != null)
            {
                object obj;
                if (ft.IsValueType)
                    obj = current ?? Activator.CreateInstance(ft);
                else
                {
                    var concrete = ft;
                    var tn = jo["$type"];
                    if (tn != null && tn.Type == JTokenType.String)
                    {
                        var t = TypeResolver.Resolve((string)tn);
                        if (t != null && ft.IsAssignableFrom(t)) concrete = t;
                        jo = (JObject)jo.DeepClone();
                        jo.Remove("$type");
                    }
                    obj = current != null && current.GetType() == concrete ? current : Serialization.New(concrete);
                    if (obj == null) throw new Exception("cannot create " + ft.Name);
                    if (!ReferenceEquals(obj, current)) Serialization.FillDefaults(obj);
                }
                SetMembers(obj, jo, ctx);
                return obj;
            }
            return token.ToObject(ft);
        }

        static float F(JToken t) { return t == null || t.Type == JTokenType.Null ? 0f : (float)t; }

        static Color ParseHtmlColor(string s)
        {
            s = s.Trim().TrimStart('#');
            if (s.Length == 3 || s.Length == 4)
            {
                var e = "";
                foreach (var ch in s) e += new string(ch, 2);
                s = e;
            }
            uint v = uint.Parse(s, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            if (s.Length == 6) v = (v << 8) | 0xFF;
            return new Color(((v >> 24) & 0xFF) / 255f, ((v >> 16) & 0xFF) / 255f, ((v >> 8) & 0xFF) / 255f, (v & 0xFF) / 255f);
        }

        static ConstructorInfo NumericCtor(Type t, int count)
        {
            foreach (var c in t.GetConstructors())
            {
                var ps = c.GetParameters();
                if (ps.Length != count) continue;
                bool ok = true;
                foreach (var p in ps)
                    if (!p.ParameterType.IsPrimitive) { ok = false; break; }
                if (ok) return c;
            }
            return null;
        }

        static ConstructorInfo ArrayCtor(Type t)
        {
            foreach (var c in t.GetConstructors())
            {
                var ps = c.GetParameters();
                if (ps.Length == 1 && ps[0].ParameterType.IsArray) return c;
            }
            return null;
        }

        static bool IsEventType(Type t)
        {
            for (; t != null; t = t.BaseType)
                if (t.FullName == "UnityEngine.Events.UnityEventBase") return true;
            return false;
        }

        // [{ "target": "#Child:Type", "method": "Name", "mode": "Void", "argument": ... }]
        static void AddPersistentCalls(object ev, JArray calls, RefContext ctx)
        {
            var callType = TypeResolver.Resolve("UnityEngine.Events.PersistentCall");
            var add = ev.GetType().GetMethod("AddPersistentCall");
            if (callType == null || add == null) return;
            foreach (var ct in calls)
            {
                var cj = ct as JObject;
                if (cj == null) continue;
                var copy = new JObject();
                foreach (var p in cj.Properties())
                {
                    switch (p.Name)
                    {
                        case "method": copy["methodName"] = p.Value; break;
                        case "argument":
                            var a = p.Value;
                            string field = a.Type == JTokenType.Integer ? "intArgument" : a.Type == JTokenType.Float ? "floatArgument"
                                : a.Type == JTokenType.Boolean ? "boolArgument" : a.Type == JTokenType.String && !IsReference((string)a) ? "stringArgument" : "objectArgument";
                            copy[field] = a;
                            if (cj["mode"] == null)
                                copy["mode"] = field == "intArgument" ? "Int" : field == "floatArgument" ? "Float" : field == "boolArgument" ? "Bool" : field == "stringArgument" ? "String" : "Object";
                            break;
                        default: copy[p.Name] = p.Value; break;
                    }
                }
                var call = Serialization.New(callType);
                SetMembers(call, copy, ctx);
                add.Invoke(ev, new[] { call });
            }
        }

        static bool IsReference(string s)
        {
            return s.StartsWith("#") || s.StartsWith("res:");
        }

        static Object ResolveReference(JToken token, Type ft, RefContext ctx)
        {
            if (token.Type != JTokenType.String)
                throw new Exception("a reference must be a string, not " + token.Type);
            var s = (string)token;
            if (s.StartsWith("res:"))
            {
                var path = s.Substring(4);
                var loadType = ft;
                if (ft == typeof(Object) || ft.IsAbstract && !typeof(Component).IsAssignableFrom(ft)) loadType = ft;
                Object obj;
                int hash = path.IndexOf('#');
                if (hash >= 0)
                {
                    // "res:Path#Child/Path": an object inside a prefab, as an asset names a part of a prefab
                    var prefab = Load(path.Substring(0, hash), typeof(GameObject)) as GameObject;
                    var t = prefab == null ? null : prefab.transform.Find(path.Substring(hash + 1));
                    obj = t == null ? null : ft.IsInstanceOfType(t.gameObject) ? t.gameObject : (Object)t.GetComponent(ft);
                }
                else
                    obj = Load(path, loadType);
                if (ReferenceEquals(obj, null))
                    Debug.LogWarning("Resources: reference '" + s + "' not found (" + (ctx != null ? ctx.file : "") + ")");
                return obj;
            }
            if (s.StartsWith("#"))
            {
                if (ctx == null || ctx.root == null)
                    throw new Exception("'" + s + "' refers inside a prefab, but this is not one");
                var body = s.Substring(1);
                string typeName = null;
                int colon = body.LastIndexOf(':');
                if (colon >= 0)
                {
                    typeName = body.Substring(colon + 1);
                    body = body.Substring(0, colon);
                }
                var t = body.Length == 0 ? ctx.root.transform : ctx.root.transform.Find(body);
                if (t == null)
                    throw new Exception("no object '" + body + "' in the prefab");
                var go = t.gameObject;
                if (typeName != null)
                {
                    var c = go.GetComponent(typeName);
                    if (c == null) throw new Exception("no component " + typeName + " on '" + body + "'");
                    if (!ft.IsInstanceOfType(c))
                        throw new Exception("component " + typeName + " is not a " + ft.Name);
                    return c;
                }
                if (ft.IsInstanceOfType(go)) return go;
                if (typeof(Component).IsAssignableFrom(ft) || ft.IsInterface)
                {
                    var c = go.GetComponent(ft);
                    if (c == null) throw new Exception("no " + ft.Name + " on '" + body + "'");
                    return c;
                }
                throw new Exception("'" + s + "' is not a " + ft.Name);
            }
            throw new Exception("unknown reference '" + s + "'");
        }
    }
}
