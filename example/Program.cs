using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// The console host: plays the Unity player's part. Boot starts the game at the boot scene;
/// Run executes one typed command (frames, send, key, labels, quit) and returns its output.
/// </summary>
public static class GameHost
{
    public const string BootScene = "Boot";
    public const string Usage = "commands: frames N | send <object path> <Method> [true|false|number|@<object path>|text] | key <KeyCode> | add <object path> <Script> | labels | quit";

    /// <summary>Set by the `quit` command.</summary>
    public static bool QuitTyped { get; private set; }

    public static void Main(string[] args)
    {
        Console.OutputEncoding = Encoding.UTF8;
        Boot(args.Length > 0 ? args[0] : "player.prefs");
        string line;
        while (!Host.QuitRequested && !QuitTyped && (line = Console.ReadLine()) != null)
        {
            string output = Run(line);
            if (output.Length > 0) Console.WriteLine(output);
        }
        if (Host.QuitRequested) Console.WriteLine("Application.Quit: the game has ended");
    }

    /// <summary>Points the engine at the game's data and the prefs file, registers every scene and placeholder asset, loads the boot scene.</summary>
    public static void Boot(string prefsPath)
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        QuitTyped = false;
        Host.Reset();
        // a new player process starts with the game's static state at its defaults (matters when Boot runs again in one process)
        GlobalManager.LastSceneName = null;
        GlobalManager.loadName = null;
        LevelRunning.SceneID = LevelBuilder.Scenes.Scene1;
        LevelRunning.LevelID = "001";
        Constant.gameSpeed = 1f;
        Host.DataPath = Path.Combine(FindRepo(), "src", "Assets").Replace('\\', '/');
        Host.PrefsPath = prefsPath;
        MenuScenes.Register();
        BattleScenes.Register();
        Application.LoadLevel(BootScene);
        Host.Frame();
    }

    /// <summary>The repository root: the first folder up from the executable (or else the working directory) holding src/Assets/StreamingAssets.</summary>
    public static string FindRepo()
    {
        foreach (var want in new[] { "src/Assets/StreamingAssets", "src/Assets" })
            foreach (var start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
                for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                    if (Directory.Exists(Path.Combine(dir.FullName, want))) return dir.FullName;
        throw new DirectoryNotFoundException("src/Assets not found above " + AppContext.BaseDirectory);
    }

    /// <summary>Executes one typed command and returns what it prints.</summary>
    public static string Run(string line)
    {
        var words = Split(line ?? "");
        if (words.Count == 0) return "";
        try
        {
            switch (words[0])
            {
                case "frames":
                    int n;
                    if (words.Count != 2 || !int.TryParse(words[1], out n)) break;
                    int ran = 0;
                    for (; ran < n && !Host.QuitRequested; ran++) Host.Frame();
                    return "ran " + ran + " frames, scene " + Application.loadedLevelName + (Host.QuitRequested ? ", quit requested" : "");
                case "send":
                    if (words.Count < 3 || words.Count > 4) break;
                    return Send(words[1], words[2], words.Count == 4 ? words[3] : null);
                case "key":
                    KeyCode key;
                    if (words.Count != 2 || !Enum.TryParse(words[1], true, out key)) break;
                    Host.PressKey(key);
                    Host.Frame();
                    return "pressed " + key + ", scene " + Application.loadedLevelName;
                case "add":
                    if (words.Count != 3) break;
                    return Add(words[1], words[2]);
                case "labels":
                    return Labels();
                case "quit":
                    QuitTyped = true;
                    return "";
            }
        }
        catch (Exception e)
        {
            var inner = e is System.Reflection.TargetInvocationException && e.InnerException != null ? e.InnerException : e;
            return "error: " + inner;
        }
        return Usage;
    }

    /// <summary>What a tap delivers: target.SendMessage(method[, arg]).</summary>
    public static string Send(string path, string method, string arg)
    {
        var go = FindObject(path);
        if (go == null) return "no object " + path;
        var button = go.GetComponent<UIButton>();
        if (method == "OnClick" && button != null && !button.isEnabled) return PathOf(go) + " is disabled: a tap does nothing";
        if (arg == null)
        {
            go.SendMessage(method);
        }
        else
        {
            object value = ParseArg(arg);
            if (value == null) return "no object " + arg.Substring(1);
            go.SendMessage(method, value);
        }
        return "sent " + method + " to " + PathOf(go) + (go.activeInHierarchy ? "" : " (inactive: Unity delivers nothing)");
    }

    /// <summary>What putting a script on an object in the editor does: AddComponent by the game's type name, its object fields given placeholders.</summary>
    public static string Add(string path, string script)
    {
        var go = FindObject(path);
        if (go == null) return "no object " + path;
        var type = typeof(LevelBuilder).Assembly.GetType(script);
        if (type == null || !typeof(MonoBehaviour).IsAssignableFrom(type)) return "no script " + script;
        SceneKit.Fill(SceneKit.Add(go, type));
        return "added " + script + " to " + PathOf(go);
    }

    static object ParseArg(string arg)
    {
        if (arg == "true") return true;
        if (arg == "false") return false;
        int i;
        if (int.TryParse(arg, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) return i;
        float f;
        if (float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) return f;
        if (arg.StartsWith("@")) return FindObject(arg.Substring(1));
        return arg;
    }

    /// <summary>GameObject.Find(path), or else the scene object (active or not) whose path from its root is `path` (or ends with it).</summary>
    public static GameObject FindObject(string path)
    {
        var go = GameObject.Find(path);
        if (go != null) return go;
        path = path.Trim('/');
        var all = Host.SceneObjects.ToList();
        return all.FirstOrDefault(o => PathOf(o) == path)
            ?? all.FirstOrDefault(o => PathOf(o).EndsWith("/" + path));
    }

    /// <summary>"root/child/grandchild".</summary>
    public static string PathOf(GameObject go)
    {
        var names = new List<string>();
        for (var t = go.transform; t != null; t = t.parent) names.Insert(0, t.name);
        return string.Join("/", names);
    }

    /// <summary>The path and text of every active UILabel, one a line.</summary>
    public static string Labels()
    {
        var lines = new List<string>();
        foreach (var go in Host.SceneObjects)
        {
            if (!go.activeInHierarchy) continue;
            var label = go.GetComponent<UILabel>();
            if (label == null || !label.enabled) continue;
            lines.Add(PathOf(go) + ": " + (label.text ?? "").Replace("\r", "").Replace("\n", "\\n"));
        }
        return lines.Count == 0 ? "(no active labels)" : string.Join("\n", lines);
    }

    /// <summary>Splits a command line at spaces; "double quotes" keep spaces inside one word.</summary>
    static List<string> Split(string line)
    {
        var words = new List<string>();
        var cur = new StringBuilder();
        bool quoted = false, any = false;
        foreach (char ch in line.Trim())
        {
            if (ch == '"') { quoted = !quoted; any = true; }
            else if (char.IsWhiteSpace(ch) && !quoted)
            {
                if (any) words.Add(cur.ToString());
                cur.Clear();
                any = false;
            }
            else { cur.Append(ch); any = true; }
        }
        if (any) words.Add(cur.ToString());
        // `send path Method some text`: the rest of the line is the text argument
        if (words.Count > 4 && words[0] == "send") words = words.Take(3).Append(string.Join(" ", words.Skip(3))).ToList();
        return words;
    }
}
