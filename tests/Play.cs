using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the example does, with a PlayerPrefs file of its own, and reads the screen.
/// </summary>
public class Play : IDisposable
{
    public readonly Game Game = new Game();
    readonly string prefs = Path.Combine(Path.GetTempPath(), "cats-" + Guid.NewGuid().ToString("N") + ".txt");
    // The stand-in prints what a script throws, as Unity's console does, and plays on: a test fails on it.
    readonly StringWriter errors = new StringWriter();

    public string[] Start()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs);
        Console.SetError(errors);
        return Game.Start();
    }

    public void Dispose()
    {
        File.Delete(prefs);
        Assert.DoesNotContain("Exception", errors.ToString());
    }

    /// <summary>A start from a save where these tutorials are done.</summary>
    public void StartAfter(params int[] tutorials)
    {
        Start();
        Run("quit");
        foreach (int t in tutorials)
            PlayerPrefs.SetInt(Common.KeyTutorial + t, 1);
        PlayerPrefs.Save();
        Start();
    }

    /// <summary>Runs the commands; returns every line they printed.</summary>
    public string[] Run(params string[] commands)
    {
        return commands.SelectMany(Game.Run).ToArray();
    }

    /// <summary>Taps each cat on the map once; returns how many it sent off (their tap animation began).</summary>
    public int TapCats()
    {
        int hits = 0;
        foreach (Cat2 c in Engine.Objects().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Cat2>()).Where(c => c != null).ToList()) {
            bool before = c.m_Animation.state.GetCurrent(0)?.Name == "animation7";
            Game.Run("tap " + c.posCenter.position.x + " " + c.posCenter.position.y);
            hits += !before && c.m_Animation.state.GetCurrent(0)?.Name == "animation7" ? 1 : 0;
        }
        return hits;
    }

    public static GameObject Find(string path)
    {
        return Engine.Objects().FirstOrDefault(g => g.activeInHierarchy && Engine.PathOf(g) == path);
    }

    public static string Label(string path)
    {
        return Find(path).GetComponent<Text>().text;
    }

    public static bool Shown<T>() where T : Component
    {
        return Engine.Objects().Any(g => g.activeInHierarchy && g.GetComponent<T>() != null);
    }
}
