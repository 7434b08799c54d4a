// Stand-in for UnityEngine's GameObject (Unity is not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool selfActive = true, isAsset, keep;
        readonly Transform trans;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            objName = name;
            isAsset = Host.assetDepth > 0;
            if (!isAsset) Host.objects.Add(this);
            trans = new Transform();
            Attach(trans);
        }

        public Transform transform { get { return trans; } }
        /// <summary>
        /// Any string is accepted as a tag in this stub, while Unity rejects a tag that is not
        /// defined in its tag list with an error.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is stored as the layer here, while Unity accepts only layers 0 to 31.
        /// </summary>
        public int layer { get; set; }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

        public bool activeSelf { get { return selfActive; } }
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = trans; t != null; t = t.parentT)
                    if (!t.go.selfActive) return false;
                return !destroyed;
            }
        }

        public void SetActive(bool value)
        {
            if (selfActive == value) return;
            ChangeActivation(() => selfActive = value);
        }

        // Runs `change` and then sends Awake/OnEnable/OnDisable to every object of this hierarchy whose activeInHierarchy flipped.
        internal void ChangeActivation(Action change)
        {
            if (isAsset || destroyed) { change(); return; }
            var list = new List<GameObject>();
            Collect(list);
            var was = new bool[list.Count];
            for (int i = 0; i < list.Count; i++) was[i] = list[i].activeInHierarchy;
            change();
            for (int i = 0; i < list.Count; i++)
            {
                bool now = list[i].activeInHierarchy;
                if (now != was[i]) Host.ActivationChanged(list[i], now);
            }
        }

        internal void Collect(List<GameObject> list)
        {
            list.Add(this);
            foreach (var c in trans.children) c.go.Collect(list);
        }

        internal void Attach(Component c)
        {
            c.go = this;
            comps.Add(c);
            if (!isAsset) Host.components.Add(c);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (r.m_Type0 != null && GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            Host.Added(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in comps) if (c is T && !c.destroyed) return (T)(object)c;
            return default(T);
        }
        public Component GetComponent(Type type)
        {
            foreach (var c in comps) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }
        public T[] GetComponents<T>()
        {
            var r = new List<T>();
            foreach (var c in comps) if (c is T && !c.destroyed) r.Add((T)(object)c);
            return r.ToArray();
        }
        public T GetComponentInChildren<T>()
        {
            var r = GetComponentsInChildren<T>();
            return r.Length > 0 ? r[0] : default(T);
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var all = new List<GameObject>();
            Collect(all);
            var r = new List<T>();
            foreach (var g in all)
                if (includeInactive || g.activeInHierarchy)
                    foreach (var c in g.comps) if (c is T && !c.destroyed) r.Add((T)(object)c);
            return r.ToArray();
        }

        public static GameObject Find(string name)
        {
            if (name == null) return null;
            bool rooted = name.StartsWith("/");
            string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
            foreach (var g in Host.objects)
            {
                if (g.destroyed || g.objName != parts[0] || !g.activeInHierarchy) continue;
                if (rooted && g.trans.parentT != null) continue;
                if (parts.Length == 1) return g;
                var t = g.trans.Find(parts[1]);
                if (t != null && t.go.activeInHierarchy) return t.go;
            }
            return null;
        }

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (var g in Host.objects)
                if (!g.destroyed && g.tag == tag && g.activeInHierarchy) return g;
            return null;
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            if (!isAsset && activeInHierarchy)
                foreach (var c in comps.ToArray())
                {
                    if (c.destroyed || !(c is MonoBehaviour)) continue;
                    var m = Host.FindMethod(c.GetType(), methodName, value);
                    if (m == null) continue;
                    received = true;
                    Host.Call(c, m, m.GetParameters().Length == 0 ? null : new[] { value });
                }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }
}
