// Stand-in for Unity's Object.Instantiate: deep clone of a GameObject hierarchy with its components (Unity is not available here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // Fields of every component class are copied (public and private, base classes too); references into the
        // cloned hierarchy point to the clone; arrays, lists and dictionaries are copied per clone (their elements
        // mapped the same way); other objects are shared; delegates are not copied (Unity does not serialize them).
        internal static Object Clone(Object original, Vector3? position, Quaternion rotation)
        {
            if ((object)original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var srcComp = original as Component;
            var src = original as GameObject ?? (srcComp != null ? srcComp.go : null);
            if (src == null) return original.ShallowCopy();

            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<KeyValuePair<Component, Component>>();
            var root = CopyTree(src, null, map, pairs);
            root.objName = src.objName + "(Clone)";
            root.transform.localPosition = position ?? src.transform.position;
            root.transform.localRotation = position.HasValue ? rotation : src.transform.rotation;

            Func<object, object> mapper = v => CopyValue(v, map);
            foreach (var p in pairs)
            {
                // Unity's Instantiate copies only serialized fields (public or SerializeField, of
                // serializable types) and deep-copies plain serializable class instances. This
                // stub copies every field, so private unserialized fields and Dictionary contents
                // carry over here, where a Unity clone starts them at their initial values; plain
                // objects stay shared here.
                for (Type t = p.Key.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                    foreach (var f in t.GetFields(Fields))
                        if (!typeof(Delegate).IsAssignableFrom(f.FieldType))
                            f.SetValue(p.Value, CopyValue(f.GetValue(p.Key), map));
                var b = p.Key as Behaviour;
                if (b != null) ((Behaviour)p.Value).enabledFlag = b.enabledFlag;
                p.Value.OnCloned(p.Key, mapper);
            }

            var all = new List<GameObject>();
            root.Collect(all);
            foreach (var g in all)
                foreach (var c in g.comps.ToArray()) Host.Added(c);
            return srcComp != null ? (Object)map[srcComp] : root;
        }

        static GameObject CopyTree(GameObject src, GameObject parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var g = new GameObject(src.objName) { tag = src.tag, layer = src.layer };
            g.selfActive = src.selfActive;
            map[src] = g;
            map[src.transform] = g.transform;
            var t = g.transform;
            t.localPosition = src.transform.localPosition;
            t.localRotation = src.transform.localRotation;
            t.localScale = src.transform.localScale;
            if (parent != null) { t.parentT = parent.transform; parent.transform.children.Add(t); }
            foreach (var c in src.comps)
            {
                if (c is Transform || c.destroyed) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                g.Attach(n);
                map[c] = n;
                pairs.Add(new KeyValuePair<Component, Component>(c, n));
            }
            foreach (var child in src.transform.children) CopyTree(child.go, g, map, pairs);
            return g;
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            object m;
            if (v is Object) return map.TryGetValue(v, out m) ? m : v;
            var a = v as Array;
            if (a != null && a.Rank == 1)
            {
                var n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map), i);
                return n;
            }
            var type = v.GetType();
            if (v is ArrayList || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
            {
                var n = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)v) n.Add(CopyValue(item, map));
                return n;
            }
            var d = v as IDictionary;
            if (d != null && type.GetConstructor(Type.EmptyTypes) != null)
            {
                var n = (IDictionary)Activator.CreateInstance(type);
                foreach (DictionaryEntry e in d) n[CopyValue(e.Key, map)] = CopyValue(e.Value, map);
                return n;
            }
            return v;
        }
    }
}
