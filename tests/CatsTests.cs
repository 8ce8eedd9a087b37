using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Starts from a save, taps cats and reads the cat list, for the jobs of issue 6.</summary>
static class Saved
{
    /// <summary>
    /// Starts once to make the save, then again from it with every tutorial done but those left
    /// out, and the keys given ("HeroLevel1=8", Res* keys are strings); the loading ends.
    /// </summary>
    public static void Start(Play p, string keys, params int[] undone)
    {
        p.Start();
        p.Run("quit");
        for (int i = 0; i < 19; i++)
            if (Array.IndexOf(undone, i) < 0)
                PlayerPrefs.SetInt("Tutorial" + i, 1);
        foreach (string[] kv in keys.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(k => k.Split('=')))
            if (kv[0].StartsWith("Res"))
                PlayerPrefs.SetString(kv[0], kv[1]);
            else
                PlayerPrefs.SetInt(kv[0], int.Parse(kv[1]));
        PlayerPrefs.Save();
        Restart(p, false);
    }

    public static void Restart(Play p, bool quit = true)
    {
        if (quit)
            p.Run("quit");
        p.Start();
        UnityEngine.Random.InitState(6);
        p.Run("wait 8");
    }

    public static Cat2[] Cats()
    {
        return Engine.Objects().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Cat2>()).Where(c => c != null).ToArray();
    }

    static string Anim(Cat2 c)
    {
        return c.m_Animation.state.GetCurrent(0).Name;
    }

    /// <summary>Taps the centre of a cat that walks or pauses (not appearing, not leaving), alone there.</summary>
    public static Cat2 TapCat(Play p)
    {
        Cat2[] all = Cats();
        Cat2 c = all.First(x => Anim(x) != "animation6" && Anim(x) != "animation7"
            && all.All(o => o == x || Vector2.Distance(o.posCenter.position, x.posCenter.position) > 1));
        Vector3 v = c.posCenter.position;
        p.Run(string.Format(CultureInfo.InvariantCulture, "tap {0} {1}", v.x, v.y));
        return c;
    }

    public static double Gold => ResourceManager.Instance.GetResource(1).ValueCurrent;
}

/// <summary>J2 cats appear and walk, J3 tap a cat, J6 cat detail.</summary>
public class CatsTests
{
    [Fact]
    public void OwnedCatsAppearOneAnIntervalUpToTheStageLimitAndWalkOrPause()
    {
        using var p = new Play();
        Saved.Start(p, "HeroLevel11=1");
        StageData s = StageManager.Instance.m_CurrentStage;
        Assert.Equal((3f, 5), (s.IntervalTimeBase, s.MobUpLimit));
        int n = Saved.Cats().Length;
        Assert.InRange(n, 1, 4);
        p.Run("wait 3.1");
        Assert.Equal(n + 1, Saved.Cats().Length);
        p.Run("wait 15");
        Cat2[] cats = Saved.Cats();
        Assert.Equal(5, cats.Length);
        Assert.All(cats, c => Assert.Contains(c.IdCat, new[] { 1, 11 }));
        Assert.All(cats, c => Assert.Contains(c.m_Animation.state.GetCurrent(0).Name, new[] { "animation1", "animation2", "animation3", "animation4", "animation5" }));

        Vector3[] at = cats.Select(c => c.transform.position).ToArray();
        p.Run("wait 2");
        Assert.Contains(cats, c => c.transform.position != at[Array.IndexOf(cats, c)]);
        p.Run("wait 20");
        Assert.Equal(5, Saved.Cats().Length);
    }

    [Fact]
    public void ATappedCatLeavesAndPaysItsAttackWhileEmptyGroundPaysNothing()
    {
        using var p = new Play();
        Saved.Start(p, "HeroLevel1=5");
        p.Run("wait 6");
        Cat2 cat = Saved.TapCat(p);
        Assert.Equal("animation7", cat.m_Animation.state.GetCurrent(0).Name);
        Assert.Equal(1, GenerateCatAuto.Instance.ToTalTap);
        p.Run("wait 0.9");
        Assert.True(Play.Shown<CoinScripts>());
        Assert.Equal(0, Saved.Gold);
        p.Run("wait 2");
        Assert.False(cat.gameObject.activeSelf);
        Assert.Equal(5, Saved.Gold);
        Assert.Equal("5", Play.Label("Canvas/Top/Gold/m_LbValue"));

        string[] seen = p.Run("tap 0 -5");
        Assert.Contains("shown TapEffect(Clone)", seen);
        p.Run("wait 3");
        Assert.Equal(5, Saved.Gold);
        Assert.Equal(1, PlayerPrefs.GetInt("TotalTap"));
    }

    [Fact]
    public void DetailShowsACrewCatsMilestonesAndARareCatsEffect()
    {
        using var p = new Play();
        Saved.Start(p, "HeroLevel1=12 HeroLevel11=2");
        p.Run("click BtMenu", "click BtDetailCat1");
        const string d = "Popups/PopupCatDetail(Clone)/";
        Assert.Equal(Play.Label("Canvas/Menu/Cats/ItemCat1/m_LbName"), Play.Label(d + "m_LbName"));
        Assert.Equal("12", Play.Label(d + "m_LbLv"));
        Assert.Equal("24", Play.Label(d + "m_LbEarn"));
        Assert.Equal("Lv.25", Play.Label(d + "m_Condition1"));
        Assert.Contains("25", Play.Label(d + "NextCondition1"));
        Assert.Contains("2", Play.Label(d + "Reward1"));
        Assert.Equal("1/10", Play.Label(d + "m_Condition2"));
        Assert.Contains("10", Play.Label(d + "NextCondition2"));
        Assert.Equal(2 / 15f, Play.Find("Popups/PopupCatDetail(Clone)").GetComponent<HeroDetail>().m_Gauge1.fillAmount, 4);
        Assert.Equal(0.1f, Play.Find("Popups/PopupCatDetail(Clone)").GetComponent<HeroDetail>().m_Gauge2.fillAmount, 4);

        p.Run("click BtDetailClose", "click BtDetailCat11");
        const string r = "Popups/PopupRareDetail(Clone)/";
        Assert.Equal(WordManager.GetText(HeroManager.Instance.GetHero(11).WordItem), Play.Label(r + "m_LbName"));
        Assert.Equal("2", Play.Label(r + "m_LbLv"));
        Assert.Equal("2.4", Play.Label(r + "m_LbEarn"));
        Assert.Contains("10%", Play.Label(r + "LbEffect"));
    }
}
