using System;
using System.Collections;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>Small helpers the scene builders share: what a Unity scene or prefab file would hold, made in code.</summary>
public static class SceneKit
{
    /// <summary>A new GameObject under <paramref name="parent"/> (local position zero), with a tag and a layer (by layer name).</summary>
    public static GameObject Make(string name, GameObject parent = null, string tag = null, string layer = null)
    {
        var go = new GameObject(name);
        if (parent != null)
        {
            go.transform.parent = parent.transform;
            go.transform.localPosition = Vector3.zero;
        }
        if (tag != null) go.tag = tag;
        if (layer != null) go.layer = LayerMask.NameToLayer(layer);
        return go;
    }

    /// <summary>Gets or creates the nested children "a/b/c" under root; returns the last one.</summary>
    public static GameObject Path(GameObject root, string path)
    {
        var cur = root;
        foreach (var part in path.Split('/'))
        {
            if (part.Length == 0) continue;
            GameObject found = null;
            for (int i = 0; i < cur.transform.childCount; i++)
            {
                var child = cur.transform.GetChild(i);
                if (child.name == part) { found = child.gameObject; break; }
            }
            cur = found ?? Make(part, cur);
        }
        return cur;
    }

    /// <summary>
    /// Gives every public instance field of <paramref name="c"/> that holds a UnityEngine.Object (or an array / List of them)
    /// and is still null a blank object named after the field: GameObject and Component fields get a new child named after
    /// the field (carrying the component), asset fields a new asset. Arrays get the count given for that field (default 1),
    /// elements named field0, field1, ...
    /// </summary>
    public static void Fill(Component c, params (string field, int count)[] arrays)
    {
        foreach (var f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (f.IsInitOnly || f.GetValue(c) != null) continue;
            var t = f.FieldType;
            if (typeof(Object).IsAssignableFrom(t))
            {
                var blank = Blank(t, f.Name, c.gameObject);
                if (blank != null) f.SetValue(c, blank);
                continue;
            }
            Type elem = t.IsArray ? t.GetElementType()
                : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(System.Collections.Generic.List<>) ? t.GetGenericArguments()[0]
                : null;
            if (elem == null || !typeof(Object).IsAssignableFrom(elem)) continue;
            int count = 1;
            foreach (var a in arrays) if (a.field == f.Name) count = a.count;
            IList list = t.IsArray ? Array.CreateInstance(elem, count) : (IList)Activator.CreateInstance(t);
            for (int i = 0; i < count; i++)
            {
                var blank = Blank(elem, f.Name + i, c.gameObject);
                if (t.IsArray) list[i] = blank; else list.Add(blank);
            }
            f.SetValue(c, list);
        }
    }

    /// <summary>Registers a prefab at a Resources path; it is built lazily, by the first Resources.Load(path) (so this returns null).</summary>
    public static GameObject Prefab(string path, Action<GameObject> build)
    {
        var name = path.Substring(path.LastIndexOf('/') + 1);
        Host.RegisterResource(path, () =>
        {
            var go = new GameObject(name);
            build(go);
            return go;
        });
        return null;
    }

    /// <summary>Registers a blank asset (Texture2D, AudioClip...) named after the last segment of the path.</summary>
    public static void Asset<T>(string path) where T : Object, new()
    {
        var name = path.Substring(path.LastIndexOf('/') + 1);
        Host.RegisterResource(path, () => new T { name = name });
    }

    /// <summary>AddComponent with a runtime type (through the generic AddComponent&lt;T&gt;).</summary>
    public static Component Add(GameObject go, Type t)
    {
        var m = typeof(GameObject).GetMethod("AddComponent", Type.EmptyTypes).MakeGenericMethod(t);
        return (Component)m.Invoke(go, null);
    }

    static Object Blank(Type t, string name, GameObject owner)
    {
        if (t == typeof(GameObject)) return Make(name, owner);
        if (t == typeof(Transform)) return Make(name, owner).transform;
        if (typeof(Component).IsAssignableFrom(t))
        {
            if (t.IsAbstract) return null;
            return Add(Make(name, owner), t);
        }
        if (t == typeof(Texture)) t = typeof(Texture2D);
        if (t.IsAbstract) return null;
        var asset = (Object)Activator.CreateInstance(t, true);
        asset.name = name;
        return asset;
    }
}
