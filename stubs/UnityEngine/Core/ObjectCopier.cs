// Stand-in engine internals: Instantiate as a deep copy of an object tree (engine not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class ObjectCopier
    {
        internal static Object Instantiate(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (ReferenceEquals(original, null))
                throw new ArgumentException("The Object you want to instantiate is null.");
            if (original.m_destroyed)
                throw new MissingReferenceException("The object of type '" + original.GetType().Name + "' has been destroyed but you are still trying to access it.");
            var go = original as GameObject;
            var comp = original as Component;
            if (!ReferenceEquals(go, null) || !ReferenceEquals(comp, null))
            {
                var srcRoot = go ?? comp.m_gameObject;
                var ctx = new Serialization.CopyContext();
                var copy = CopyTree(srcRoot, ctx);
                copy.name = srcRoot.name + "(Clone)";
                var t = copy.m_transform;
                var src = srcRoot.m_transform;
                if (!ReferenceEquals(parent, null))
                {
                    copy.m_scene.roots.Remove(copy);
                    var scene = parent.m_gameObject.m_scene;
                    if (scene != copy.m_scene)
                    {
                        Registry.SetScene(copy, scene);
                        if (scene != null) scene.roots.Remove(copy);
                    }
                    t.m_parent = parent;
                    parent.m_children.Add(t);
                    if (position.HasValue)
                    {
                        t.position = position.Value;
                        t.rotation = rotation.Value;
                    }
                    else if (worldSpace)
                    {
                        t.position = src.position;
                        t.rotation = src.rotation;
                        var ps = parent.lossyScale;
                        var ws = src.lossyScale;
                        t.m_localScale = new Vector3(ps.x == 0 ? 0 : ws.x / ps.x, ps.y == 0 ? 0 : ws.y / ps.y, ps.z == 0 ? 0 : ws.z / ps.z);
                    }
                }
                else
                {
                    if (position.HasValue)
                    {
                        t.m_localPosition = position.Value;
                        t.m_localRotation = rotation.Value;
                    }
                    else
                    {
                        t.m_localPosition = src.position;
                        t.m_localRotation = src.rotation;
                    }
                    t.m_localScale = src.m_localScale;
                }
                Lifecycle.Refresh(copy);
                return ctx.objects[original];
            }
            var so = original as ScriptableObject;
            if (!ReferenceEquals(so, null))
            {
                var clone = ScriptableObject.Construct(so.GetType());
                var ctx = new Serialization.CopyContext();
                ctx.objects[so] = clone;
                Serialization.CopyFieldsInto(so, clone, ctx);
                clone.name = so.name + "(Clone)";
                clone.hideFlags = so.hideFlags;
                Lifecycle.InitScriptableObject(clone);
                return clone;
            }
            var other = (Object)Serialization.New(original.GetType());
            var octx = new Serialization.CopyContext();
            octx.objects[original] = other;
            Serialization.CopyFieldsInto(original, other, octx);
            other.name = original.name + "(Clone)";
            return other;
        }

        // copies a tree into the active scene, without messages; the root is a scene root
        static GameObject CopyTree(GameObject srcRoot, Serialization.CopyContext ctx)
        {
            var pairs = new List<KeyValuePair<Component, Component>>();
            var root = CopyObjects(srcRoot, null, ctx, pairs);
            foreach (var p in pairs)
            {
                Serialization.CopyFieldsInto(p.Key, p.Value, ctx);
                var sb = p.Key as Behaviour;
                if (sb != null) ((Behaviour)p.Value).m_enabled = sb.m_enabled;
            }
            return root;
        }

        static GameObject CopyObjects(GameObject src, Transform parent, Serialization.CopyContext ctx, List<KeyValuePair<Component, Component>> pairs)
        {
            bool rect = src.m_transform is RectTransform;
            var saved = Registry.Template;
            Registry.Template = false;
            GameObject dst;
            try
            {
                dst = rect ? new GameObject(src.name, typeof(RectTransform)) : new GameObject(src.name);
            }
            finally
            {
                Registry.Template = saved;
            }
            dst.m_activeSelf = src.m_activeSelf;
            dst.tag = src.tag;
            dst.layer = src.layer;
            dst.isStatic = src.isStatic;
            dst.hideFlags = src.hideFlags;
            ctx.objects[src] = dst;
            var st = src.m_transform;
            var dt = dst.m_transform;
            ctx.objects[st] = dt;
            dt.m_localPosition = st.m_localPosition;
            dt.m_localRotation = st.m_localRotation;
            dt.m_localScale = st.m_localScale;
            if (rect) pairs.Add(new KeyValuePair<Component, Component>(st, dt));
            if (parent != null)
            {
                dst.m_scene.roots.Remove(dst);
                dt.m_parent = parent;
                parent.m_children.Add(dt);
            }
            foreach (var c in src.m_components)
            {
                if (c is Transform || c.m_destroyed) continue;
                var nc = Component.Create(c.GetType(), dst);
                dst.m_components.Add(nc);
                ctx.objects[c] = nc;
                pairs.Add(new KeyValuePair<Component, Component>(c, nc));
            }
            foreach (var child in st.m_children)
                CopyObjects(child.m_gameObject, dt, ctx, pairs);
            return dst;
        }
    }
}
