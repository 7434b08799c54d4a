// Stand-in for UnityEngine's engine services: Application, Time, Debug, Input, PlayerPrefs, Resources, WWW (Unity is not available here).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public sealed class Application
    {
        /// <summary>
        /// Settable here, and LinuxPlayer unless set; in Unity this property is read-only and
        /// reports the platform the player runs on.
        /// </summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        public static string dataPath { get { return Host.DataPath; } }
        public static string streamingAssetsPath { get { return Host.DataPath + "/StreamingAssets"; } }
        public static string loadedLevelName { get; internal set; } = "";
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>
        /// Only records the name in Host.pendingLevel; no scene is loaded inside this call.
        /// </summary>
        public static void LoadLevel(string name) { Host.pendingLevel = name; }
        public static AsyncOperation LoadLevelAsync(string levelName) { LoadLevel(levelName); return new AsyncOperation(); }
        public static void Quit() { Host.quit = true; }
    }

    public sealed class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get { return 1f / 60f; } }  // the host runs a frame per 1/60 s of real time
        public static float time { get { return (float)Host.time; } }
        public static int frameCount { get { return Host.frameCount; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
    }

    public sealed class Debug
    {
        public static void Log(object message) { Console.WriteLine(message == null ? "Null" : message.ToString()); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        /// <summary>
        /// Draws nothing here; in Unity it draws a line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default(Color), float duration = 0f) { }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    public sealed class Input
    {
        /// <summary>
        /// Answers the same as GetKey here, while Unity's GetKeyDown is true only in the frame the
        /// key goes down.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) { return Host.keysNow.Contains(key); }
        public static bool GetKey(KeyCode key) { return Host.keysNow.Contains(key); }
        /// <summary>
        /// Always false for any name here; Unity throws for a button that is not set up in its
        /// input settings.
        /// </summary>
        public static bool GetButtonDown(string buttonName) { return false; }
    }

    // Kept in memory and, when Host.PrefsPath is set, written to that file on every change ("key\ttype\tvalue" lines).
    public sealed class PlayerPrefs
    {
        static Dictionary<string, object> prefs = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) { object v; return prefs.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0f) { object v; return prefs.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { object v; return prefs.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static bool HasKey(string key) { return prefs.ContainsKey(key); }
        public static void DeleteKey(string key) { if (prefs.Remove(key)) Save(); }
        public static void DeleteAll() { prefs.Clear(); Save(); }
        static void Set(string key, object value) { prefs[key] = value; Save(); }

        public static void Save()
        {
            if (Host.PrefsPath == null) return;
            var sb = new StringBuilder();
            foreach (var kv in prefs)
            {
                string type = kv.Value is int ? "int" : kv.Value is float ? "float" : "string";
                string val = kv.Value is float ? ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
                sb.Append(Escape(kv.Key)).Append('\t').Append(type).Append('\t').Append(Escape(val)).Append('\n');
            }
            string dir = Path.GetDirectoryName(Path.GetFullPath(Host.PrefsPath));
            Directory.CreateDirectory(dir);
            File.WriteAllText(Host.PrefsPath, sb.ToString());
        }

        internal static void Load(string path)
        {
            prefs = new Dictionary<string, object>();
            if (path == null || !File.Exists(path)) return;
            foreach (var line in File.ReadAllLines(path))
            {
                var p = line.Split('\t');
                if (p.Length != 3) continue;
                string key = Unescape(p[0]), val = Unescape(p[2]);
                if (p[1] == "int") prefs[key] = int.Parse(val, CultureInfo.InvariantCulture);
                else if (p[1] == "float") prefs[key] = float.Parse(val, CultureInfo.InvariantCulture);
                else prefs[key] = val;
            }
        }

        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }
    }

    public sealed class Resources
    {
        public static Object Load(string path) { return Host.LoadResource(path); }
        public static Object Load(string path, Type systemTypeInstance)
        {
            var o = Host.LoadResource(path);
            return o != null && systemTypeInstance.IsInstanceOfType(o) ? o : null;
        }
        public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            var r = new List<Object>();
            foreach (var p in Host.ResourcePaths(path.TrimEnd('/') + "/"))
            {
                var o = Host.LoadResource(p);
                if (o != null && systemTypeInstance.IsInstanceOfType(o)) r.Add(o);
            }
            return r.ToArray();
        }
    }

    // Reads a local file path or file:// URL at once.
    public sealed class WWW : IDisposable
    {
        public string text { get; private set; }
        public string error { get; private set; }
        public bool isDone { get { return true; } }
        public WWW(string url)
        {
            string path = url.StartsWith("file://") ? url.Substring(7) : url;
            try { text = File.ReadAllText(path); }
            catch (Exception e) { text = ""; error = e.Message; }
        }
        public void Dispose() { }
    }
}
