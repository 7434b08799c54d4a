// Stand-in only: the Unity player's side (scene loading, the frame loop, messages) that the console host drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, Func<Object>> resMake = new Dictionary<string, Func<Object>>();
        static readonly List<string> resOrder = new List<string>();
        static readonly Dictionary<string, Object> resCache = new Dictionary<string, Object>();
        static string prefsPath;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static List<Component> deferred = new List<Component>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static HashSet<KeyCode> keysNow = new HashSet<KeyCode>(), keysNext = new HashSet<KeyCode>();
        internal static int assetDepth, buildDepth, frameCount;
        internal static double time;
        internal static string pendingLevel;
        internal static bool quit;

        internal sealed class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public double due;
            public float rate;
            public bool repeat, dead;
        }

        static Host() { Time.deltaTime = 1f / 60f; }

        // ---- public API (contract) ----

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        public static void RegisterResource(string path, Func<Object> make)
        {
            if (!resMake.ContainsKey(path)) resOrder.Add(path);
            resMake[path] = make;
            resCache.Remove(path);
        }

        public static void PressKey(KeyCode key) { keysNext.Add(key); }
        public static bool QuitRequested { get { return quit; } }
        public static string DataPath { get; set; } = Environment.CurrentDirectory;
        public static string PrefsPath
        {
            get { return prefsPath; }
            set { prefsPath = value; PlayerPrefs.Load(value); }
        }
        public static IEnumerable<GameObject> SceneObjects { get { return objects.Where(g => !g.destroyed).ToList(); } }

        public static void Frame()
        {
            // Every frame advances by a fixed 1/60 second times the time scale, so at timeScale
            // 0.5 deltaTime is about 0.00833, while Unity measures the real frame time.
            Time.deltaTime = 1f / 60f * Time.timeScale;
            time += Time.deltaTime;
            frameCount++;
            keysNow = keysNext;
            keysNext = new HashSet<KeyCode>();

            RunStarts();
            Broadcast("Update");
            StepCoroutines();
            StepInvokes();
            // Physics is stepped here once per frame, after Update, coroutines and invokes,
            // whereas Unity runs its fixed-step physics before Update.
            Physics.Step();
            Broadcast("LateUpdate");

            FlushDestroys();
            if (pendingLevel != null)
            {
                string level = pendingLevel;
                pendingLevel = null;
                SwitchScene(level);
            }
            objects.RemoveAll(g => g.destroyed);
            components.RemoveAll(c => c.destroyed);
            keysNow.Clear();
        }

        public static void Reset()
        {
            foreach (var g in objects)
            {
                g.destroyed = true;
                foreach (var c in g.comps) c.destroyed = true;
            }
            objects.Clear();
            components.Clear();
            deferred.Clear();
            pendingDestroy.Clear();
            coroutines.Clear();
            invokes.Clear();
            keysNow.Clear();
            keysNext.Clear();
            pendingLevel = null;
            quit = false;
            time = 0;
            frameCount = 0;
            Time.timeScale = 1f;
            Time.deltaTime = 1f / 60f;
            Application.loadedLevelName = "";
            Physics.ResetState();
        }

        // ---- frame steps ----

        static void RunStarts()
        {
            for (bool any = true; any; )
            {
                any = false;
                foreach (var c in components.ToArray())
                {
                    var mb = c as MonoBehaviour;
                    if (mb == null || mb.started || !mb.awoken || mb.destroyed || !mb.enabledFlag || !mb.go.activeInHierarchy) continue;
                    mb.started = any = true;
                    var m = MessageMethod(mb.GetType(), "Start");
                    if (m == null) continue;
                    var routine = Call(mb, m, null) as IEnumerator;
                    if (routine != null) mb.StartCoroutine(routine);
                }
            }
        }

        static void Broadcast(string message)
        {
            foreach (var c in components.ToArray())
            {
                var mb = c as MonoBehaviour;
                if (mb == null || !mb.started || mb.destroyed || !mb.enabledFlag || !mb.go.activeInHierarchy) continue;
                Message(mb, message);
            }
        }

        static void StepCoroutines()
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.done) continue;
                var o = co.owner;
                if (o.destroyed || (o.go != null && !o.go.activeInHierarchy)) { co.done = true; continue; }
                if (co.Ready) co.Advance();
            }
            coroutines.RemoveAll(c => c.done);
        }

        static void StepInvokes()
        {
            foreach (var inv in invokes.ToArray())
            {
                while (!inv.dead && time + 1e-6 >= inv.due)
                {
                    var m = inv.owner.destroyed ? null : MessageMethod(inv.owner.GetType(), inv.method);
                    if (m == null)
                    {
                        if (!inv.owner.destroyed) Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
                        inv.dead = true;
                        break;
                    }
                    Call(inv.owner, m, null);
                    if (!inv.repeat) inv.dead = true;
                    else if (inv.rate > 0) inv.due += inv.rate;
                    else break;
                }
            }
            invokes.RemoveAll(i => i.dead);
        }

        static void FlushDestroys()
        {
            while (pendingDestroy.Count > 0)
            {
                var list = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (var o in list) DestroyNow(o);
            }
        }

        static void SwitchScene(string level)
        {
            Action build;
            if (!scenes.TryGetValue(level, out build))
            {
                Debug.LogError("Level '" + level + "' couldn't be loaded because it has not been added to the host.");
                return;
            }
            foreach (var g in objects.ToArray())
                if (!g.destroyed && g.transform.parentT == null && !g.keep) DestroyNow(g);
            FlushDestroys();
            Application.loadedLevelName = level;
            RunBuild(build);
        }

        // Awake is deferred while a builder runs, then sent to every component made meanwhile, in creation order.
        static void RunBuild(Action build)
        {
            buildDepth++;
            try { build(); }
            catch (Exception e) { LogException(e); }
            finally { buildDepth--; }
            if (buildDepth > 0) return;
            while (deferred.Count > 0)
            {
                var list = deferred;
                deferred = new List<Component>();
                foreach (var c in list)
                    if (!c.destroyed && !c.awoken && c.go.activeInHierarchy) AwakeNow(c);
            }
        }

        // ---- object lifecycle ----

        internal static void Added(Component c)
        {
            if (c.go.isAsset) return;
            if (buildDepth > 0) deferred.Add(c);
            else if (c.go.activeInHierarchy) AwakeNow(c);
        }

        static void AwakeNow(Component c)
        {
            c.awoken = true;
            var mb = c as MonoBehaviour;
            if (mb == null) return;
            Message(mb, "Awake");
            if (mb.enabledFlag && !mb.destroyed && mb.go.activeInHierarchy) Message(mb, "OnEnable");
        }

        internal static void ActivationChanged(GameObject g, bool active)
        {
            foreach (var c in g.comps.ToArray())
            {
                if (c.destroyed) continue;
                var mb = c as MonoBehaviour;
                if (active)
                {
                    if (!c.awoken) { if (buildDepth > 0) deferred.Add(c); else AwakeNow(c); }
                    else if (mb != null && mb.enabledFlag) Message(mb, "OnEnable");
                }
                else if (mb != null && mb.awoken)
                {
                    if (mb.enabledFlag) Message(mb, "OnDisable");
                    foreach (var co in coroutines) if (ReferenceEquals(co.owner, mb)) co.done = true;
                }
            }
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            var g = o as GameObject;
            var comp = o as Component;
            if (g != null)
            {
                foreach (var c in g.comps.ToArray()) DestroyComponent(c);
                foreach (var child in g.transform.children.ToArray()) DestroyNow(child.go);
                g.destroyed = true;
                var t = g.transform;
                if (t.parentT != null) { t.parentT.children.Remove(t); t.parentT = null; }
            }
            else if (comp != null)
            {
                DestroyComponent(comp);
                if (comp.go != null) comp.go.comps.Remove(comp);
            }
            else o.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            var mb = c as MonoBehaviour;
            if (mb != null && mb.awoken && mb.go != null && !mb.go.isAsset)
            {
                if (mb.enabledFlag && mb.go.activeInHierarchy) Message(mb, "OnDisable");
                Message(mb, "OnDestroy");
            }
            c.destroyed = true;
        }

        // ---- resources ----

        internal static Object LoadResource(string path)
        {
            Object o;
            if (resCache.TryGetValue(path, out o)) return o;
            Func<Object> make;
            if (!resMake.TryGetValue(path, out make)) return null;
            assetDepth++;
            try { o = make(); }
            catch (Exception e) { LogException(e); o = null; }
            finally { assetDepth--; }
            if ((object)o != null && string.IsNullOrEmpty(o.name)) o.name = Path.GetFileName(path);
            resCache[path] = o;
            return o;
        }

        internal static IEnumerable<string> ResourcePaths(string prefix)
        {
            return resOrder.Where(p => p.StartsWith(prefix, StringComparison.Ordinal)).ToList();
        }

        // ---- messages ----

        static readonly Dictionary<(Type, string), MethodInfo> messageCache = new Dictionary<(Type, string), MethodInfo>();
        static readonly Dictionary<(Type, string, Type), MethodInfo> sendCache = new Dictionary<(Type, string, Type), MethodInfo>();
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // The most derived parameterless method of that name, whatever its access.
        internal static MethodInfo MessageMethod(Type type, string name)
        {
            MethodInfo m;
            var key = (type, name);
            if (messageCache.TryGetValue(key, out m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(Declared).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == 0);
            return messageCache[key] = m;
        }

        // For SendMessage: a one-parameter method taking the value, else a parameterless one.
        internal static MethodInfo FindMethod(Type type, string name, object value)
        {
            MethodInfo m;
            var key = (type, name, value == null ? null : value.GetType());
            if (sendCache.TryGetValue(key, out m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                var ms = t.GetMethods(Declared).Where(x => x.Name == name).ToArray();
                if (value != null)
                    m = ms.FirstOrDefault(x => x.GetParameters().Length == 1 && x.GetParameters()[0].ParameterType.IsInstanceOfType(value));
                if (m == null) m = ms.FirstOrDefault(x => x.GetParameters().Length == 0);
            }
            return sendCache[key] = m;
        }

        internal static void Message(Component c, string name)
        {
            var m = MessageMethod(c.GetType(), name);
            if (m != null) Call(c, m, null);
        }

        // A script's exception is logged and the loop goes on, as in Unity.
        internal static object Call(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { LogException(e.InnerException ?? e); }
            catch (Exception e) { LogException(e); }
            return null;
        }

        internal static void LogException(Exception e)
        {
            string first = (e.StackTrace ?? "").Split('\n')[0].Trim();
            Debug.LogError(e.GetType().Name + ": " + e.Message + (first.Length > 0 ? "\n  " + first : ""));
        }
    }
}
