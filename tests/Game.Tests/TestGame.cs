using System.IO;
using UnityEngine;
using Xunit;

// The engine is one static world, as Unity's player is: the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game through the console host, with a fresh progress file unless one is given.</summary>
static class TestGame
{
    public static string NewPrefs()
    {
        // "N" formats the Guid as 32 hex digits without hyphens, so each call names a new file.
        return Path.Combine(Path.GetTempPath(), "game-test-" + System.Guid.NewGuid().ToString("N") + ".prefs");
    }

    public static string Boot(string prefs = null)
    {
        // Without a path every boot starts with no progress; passing an earlier path reboots onto
        // that saved progress.
        prefs = prefs ?? NewPrefs();
        GameHost.Boot(prefs);
        return prefs;
    }

    public static string Run(string line)
    {
        return GameHost.Run(line);
    }

    public static void Frames(int n)
    {
        for (int i = 0; i < n; i++) Host.Frame();
    }

    /// <summary>Runs frames until `done` holds, at most `max` frames; returns whether it holds.</summary>
    public static bool Until(System.Func<bool> done, int max = 3600)
    {
        for (int i = 0; i < max && !done(); i++) Host.Frame();
        // done is checked once more after the loop, so a condition first met on the last allowed
        // frame still counts.
        return done();
    }

    /// <summary>
    /// Boots with the tutorials and the practice level done, then opens a level the way the ready screen's StartGame
    /// does (through "Loading"); `setup` may change the saved player first. Returns the prefs file.
    /// </summary>
    public static string StartLevel(LevelBuilder.Scenes scene, string levelId, System.Action<PlayerData> setup = null)
    {
        string prefs = Boot();
        // These flags are set after the boot and before Loading, so the level opens past the
        // tutorials and the practice level.
        Constant.IsFinishPracticeLevel = true;
        Constant.IsFinishTeach01 = true;
        Constant.IsFinishTeach02 = true;
        Constant.IsFinishTeach03 = true;
        Constant.IsFinishTeach04 = true;
        if (setup != null)
        {
            var data = GlobalManager.dataManageSystemScript.DB_GetPlayerDataFromPrefs(GlobalManager.playerId);
            setup(data);
            GlobalManager.dataManageSystemScript.DB_SetPlayerDataToPrefs(data, GlobalManager.playerId);
        }
        LevelRunning.SceneID = scene;
        LevelRunning.LevelID = levelId;
        // Set as the ready screen leaves it, so the level's way back matches a real start.
        GlobalManager.LastSceneName = "ready";
        GlobalManager.loadName = scene.ToString();
        Application.LoadLevel("Loading");
        // One frame opens Loading, and two more reach the level scene.
        Frames(3);
        Assert.Equal(scene.ToString(), Application.loadedLevelName);
        return prefs;
    }

    public static string Text(string path)
    {
        return Find(path).GetComponent<UILabel>().text;
    }

    public static bool Shown(string path)
    {
        return Find(path).activeInHierarchy;
    }

    public static PlayerData Saved()
    {
        return GlobalManager.dataManageSystemScript.DB_GetPlayerDataFromPrefs(GlobalManager.playerId);
    }

    /// <summary>What the game writes to the console (Debug.Log) while <paramref name="act"/> runs.</summary>
    public static string Log(System.Action act)
    {
        var old = System.Console.Out;
        var log = new StringWriter();
        System.Console.SetOut(log);
        // Console output is put back even when act throws, so a failing assert doesn't swallow
        // later output.
        try { act(); } finally { System.Console.SetOut(old); }
        return log.ToString();
    }

    public static GameObject Find(string path)
    {
        return GameHost.FindObject(path);
    }
}
