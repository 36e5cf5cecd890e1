// Helpers of the tests: a fresh save, and the example's commands as the program runs them.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play : IDisposable
{
    protected readonly string save = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    /// <summary>Menus point at a server that is not running unless a test starts one.</summary>
    protected Play()
    {
        using (var stopped = new Server()) Scenes.server = stopped.url;
    }

    /// <summary>Boots a fresh save, with these prefs set first.</summary>
    protected string Boot(params (string key, int value)[] prefs)
    {
        Directory.CreateDirectory(save);
        File.WriteAllLines(Path.Combine(save, "PlayerPrefs.txt"), Array.ConvertAll(prefs, p => p.key + "\tint\t" + p.value));
        return Shell.Boot(save);
    }

    /// <summary>Boots a save on this level as the furthest reached, and waits for the board.</summary>
    protected string Level(int level, params (string key, int value)[] prefs)
    {
        var all = new System.Collections.Generic.List<(string, int)> { ("CurrentLevel", level), (level > 200 ? "LevelReached2" : "LevelReached", level) };
        all.AddRange(prefs);
        Boot(all.ToArray());
        return Run("wait 5");
    }

    protected static GameObject Find(string name) { return Scenes.Find(name); }

    protected static string Run(params string[] commands)
    {
        string screen = null;
        foreach (string command in commands) screen = Shell.Run(command);
        return screen;
    }

    protected static int Pref(string key, int defaultValue = 0) { return PlayerPrefs.GetInt(key, defaultValue); }

    protected string Log()
    {
        Host.RunFrames(0);
        return File.ReadAllText(Path.Combine(save, "Player.log"));
    }

    public void Dispose()
    {
        Host.Reset();
        Directory.Delete(save, true);
    }
}
