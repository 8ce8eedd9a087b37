using System;
using System.Collections.Generic;
using System.Globalization;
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
    bool started;

    public string[] Start()
    {
        started = true;
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs);
        Console.SetError(errors);
        return Game.Start();
    }

    public void Dispose()
    {
        File.Delete(prefs);
        Assert.DoesNotContain("Exception", errors.ToString());
    }

    /// <summary>
    /// Quits (after a first start, to make the save) and starts from the save with these tutorials done (all 19
    /// if null), the keys set ("HeroLevel1=8"; Res* keys are strings, Time* floats) and the save's stamp `away`
    /// seconds back (unless null); then seeds Random if a seed is given and waits `wait` seconds.
    /// </summary>
    public void Restart(string keys = "", double? away = 0, int wait = 4, int? seed = null, IEnumerable<int> done = null)
    {
        if (!started)
            Start();
        Run("quit");
        foreach (int t in done ?? Enumerable.Range(0, 19))
            PlayerPrefs.SetInt(Common.KeyTutorial + t, 1);
        foreach (string[] kv in keys.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(k => k.Split('=')))
            if (kv[0].StartsWith("Res"))
                PlayerPrefs.SetString(kv[0], kv[1]);
            else if (kv[0].StartsWith("Time"))
                PlayerPrefs.SetFloat(kv[0], float.Parse(kv[1], CultureInfo.InvariantCulture));
            else
                PlayerPrefs.SetInt(kv[0], int.Parse(kv[1]));
        if (away != null)
            PlayerPrefs.SetString("TimeSave", ((DateTime.UtcNow - new DateTime(2000, 1, 1)).TotalSeconds - away.Value).ToString(CultureInfo.InvariantCulture));
        PlayerPrefs.Save();
        Start();
        if (seed != null)
            UnityEngine.Random.InitState(seed.Value);
        if (wait > 0)
            Run("wait " + wait);
    }

    /// <summary>Runs the commands; returns every line they printed.</summary>
    public string[] Run(params string[] commands)
    {
        return commands.SelectMany(Game.Run).ToArray();
    }

    /// <summary>The debug panel's next-stage button, n times.</summary>
    public void Stages(int n)
    {
        Run("click BtSettings");
        for (int i = 0; i < n; i++)
            Run("click BtNextStage", "wait 5");
        Run("click BtSettingsClose");
    }

    static string Anim(Cat2 c)
    {
        return c.m_Animation.state.GetCurrent(0)?.Name;
    }

    /// <summary>The cats on the map; if `lone`, only those that walk or pause (not appearing, not leaving) alone there.</summary>
    public static Cat2[] Cats(bool lone = false)
    {
        Cat2[] all = Engine.Objects().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Cat2>()).Where(c => c != null).ToArray();
        return all.Where(x => !lone || Anim(x) != "animation6" && Anim(x) != "animation7"
            && all.All(o => o == x || Vector2.Distance(o.posCenter.position, x.posCenter.position) > 1)).ToArray();
    }

    /// <summary>Taps each of these cats (all on the map if none) once; returns how many it sent off (their tap animation began).</summary>
    public int TapCats(params Cat2[] cats)
    {
        int hits = 0;
        foreach (Cat2 c in cats.Length > 0 ? cats : Cats()) {
            bool before = Anim(c) == "animation7";
            Run(FormattableString.Invariant($"tap {c.posCenter.position.x} {c.posCenter.position.y}"));
            hits += !before && Anim(c) == "animation7" ? 1 : 0;
        }
        return hits;
    }

    public static double Res(int id)
    {
        return ResourceManager.Instance.GetResource(id).ValueCurrent;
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
