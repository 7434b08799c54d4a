// Stand-in for UnityEngine's Object, Component, Behaviour and MonoBehaviour (Unity is not available here).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        internal int id = ++nextId;
        internal string objName = "";
        internal bool destroyed;

        public string name
        {
            get { var c = this as Component; return c != null && c.go != null ? c.go.objName : objName; }
            set { var c = this as Component; if (c != null && c.go != null) c.go.objName = value; else objName = value; }
        }

        static bool Dead(Object o) { return (object)o == null || o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = Dead(a), bn = Dead(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !Dead(o); }
        /// <summary>
        /// Equals compares references only, so a destroyed object does not equal null here, unlike
        /// Unity, whose Equals treats a destroyed object as null just as == does.
        /// </summary>
        public override bool Equals(object o) { return base.Equals(o); }
        public override int GetHashCode() { return id; }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static Object Instantiate(Object original)
        {
            return Cloner.Clone(original, null, Quaternion.identity);
        }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Cloner.Clone(original, position, rotation);
        }
        internal Object ShallowCopy() { var o = (Object)MemberwiseClone(); o.id = ++nextId; return o; }

        public static void Destroy(Object obj)
        {
            if (Dead(obj)) return;
            if (obj is Transform) { Debug.LogError("Destroying the transform component is not allowed."); return; }
            var g = obj as GameObject ?? (obj is Component ? ((Component)obj).go : null);
            if (g != null && g.isAsset) { Debug.LogError("Destroying assets is not permitted to avoid data loss."); return; }
            Host.pendingDestroy.Add(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var g = target as GameObject ?? (target is Component ? ((Component)target).go : null);
            // The keep flag is set on any game object, including a child, whereas Unity applies
            // DontDestroyOnLoad only to root objects and warns for the others.
            if (g != null) g.keep = true;
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken, started;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go != null ? go.transform : null; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }

        public T GetComponent<T>() { return go != null ? go.GetComponent<T>() : default(T); }
        public Component GetComponent(Type type) { return go != null ? go.GetComponent(type) : null; }
        public T[] GetComponents<T>() { return go != null ? go.GetComponents<T>() : new T[0]; }
        public T GetComponentInChildren<T>() { return go != null ? go.GetComponentInChildren<T>() : default(T); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return go != null ? go.GetComponentsInChildren<T>(includeInactive) : new T[0];
        }

        // Called on each clone component after Instantiate copied the fields (deep-copy own state here).
        internal virtual void OnCloned(Component source, Func<object, object> map) { }
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true;
        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                if (awoken && go != null && go.activeInHierarchy && this is MonoBehaviour)
                    Host.Message(this, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) return null;
            if (go != null && !go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { routine = routine, owner = this };
            Host.coroutines.Add(c);
            c.Advance();
            return c;
        }

        public void Invoke(string methodName, float time) { AddInvoke(methodName, time, -1); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { AddInvoke(methodName, time, repeatRate); }
        void AddInvoke(string methodName, float time, float rate)
        {
            Host.invokes.Add(new Host.Invocation { owner = this, method = methodName, due = Host.time + time, rate = rate, repeat = rate >= 0 });
        }
        public void CancelInvoke()
        {
            foreach (var i in Host.invokes) if (ReferenceEquals(i.owner, this)) i.dead = true;
        }
        public void CancelInvoke(string methodName)
        {
            foreach (var i in Host.invokes) if (ReferenceEquals(i.owner, this) && i.method == methodName) i.dead = true;
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal bool done;
        Coroutine waitFor;
        double resumeAt = -1;
        int frameYielded;

        internal bool Ready
        {
            get
            {
                if (waitFor != null) return waitFor.done;
                return Host.frameCount > frameYielded && Host.time + 1e-6 >= resumeAt;
            }
        }

        // A routine waiting for this one resumes in the same step, as in Unity.
        internal void Finish()
        {
            done = true;
            foreach (var co in Host.coroutines.ToArray())
                if (co.waitFor == this && !co.done && !co.owner.destroyed && (co.owner.go == null || co.owner.go.activeInHierarchy))
                    co.Advance();
        }

        // Runs the routine up to its next yield that waits.
        internal void Advance()
        {
            while (!done)
            {
                bool more;
                try { more = routine.MoveNext(); }
                catch (Exception e) { Host.LogException(e); more = false; }
                if (!more) { Finish(); return; }
                object y = routine.Current;
                waitFor = null; resumeAt = -1; frameYielded = Host.frameCount;
                if (y is WaitForSeconds) { resumeAt = Host.time + ((WaitForSeconds)y).seconds; return; }
                if (y is Coroutine) { if (((Coroutine)y).done) continue; waitFor = (Coroutine)y; return; }
                // A yielded WWW or AsyncOperation resumes the routine at once in the same step,
                // whereas Unity suspends it until the download or load has finished.
                if (y is WWW || y is AsyncOperation) continue;
                return;
            }
        }
    }

    public sealed class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// Always reports a finished operation with full progress, unlike Unity, where both follow
        /// the real load.
        /// </summary>
        public bool isDone { get { return true; } }
        public float progress { get { return 1f; } }
    }

    [AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    public sealed class HideInInspector : Attribute { }

    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
}
