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
        return Path.Combine(Path.GetTempPath(), "game-test-" + System.Guid.NewGuid().ToString("N") + ".prefs");
    }

    public static string Boot(string prefs = null)
    {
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

    public static GameObject Find(string path)
    {
        return GameHost.FindObject(path);
    }
}
