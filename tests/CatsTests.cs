/*
 * Checks cats on a stage through Play: how many appear and how fast, that they walk, that a tapped
 * cat plays its leave animation, counts one tap and pays its attack as gold only after its coin,
 * and what the crew and rare detail popups show. Each test seeds hero levels through the
 * saved-value string passed to Restart.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>J2 cats appear and walk, J3 tap a cat, J6 cat detail.</summary>
public class CatsTests
{
    [Fact]
    public void OwnedCatsAppearOneAnIntervalUpToTheStageLimitAndWalkOrPause()
    {
        using var p = new Play();
        p.Restart("HeroLevel11=1", null, 8, 6);
        StageData s = StageManager.Instance.m_CurrentStage;
        // With a 3 s interval and a limit of 5, one cat more appears within 3.1 s, and 15 s more
        // is enough to reach 5 from any start of 1 to 4.
        Assert.Equal((3f, 5), (s.IntervalTimeBase, s.MobUpLimit));
        int n = Play.Cats().Length;
        Assert.InRange(n, 1, 4);
        p.Run("wait 3.1");
        Assert.Equal(n + 1, Play.Cats().Length);
        p.Run("wait 15");
        Cat2[] cats = Play.Cats();
        Assert.Equal(5, cats.Length);
        // Only cat 1 and cat 11, given level 1 by the restart string, may appear.
        Assert.All(cats, c => Assert.Contains(c.IdCat, new[] { 1, 11 }));
        Assert.All(cats, c => Assert.Contains(c.m_Animation.state.GetCurrent(0).Name, new[] { "animation1", "animation2", "animation3", "animation4", "animation5" }));

        // Positions are kept per cat and compared 2 s later; only one cat has to have moved, since
        // cats may pause.
        Vector3[] at = cats.Select(c => c.transform.position).ToArray();
        p.Run("wait 2");
        Assert.Contains(cats, c => c.transform.position != at[Array.IndexOf(cats, c)]);
        // Twenty seconds on, the count still equals the limit of 5.
        p.Run("wait 20");
        Assert.Equal(5, Play.Cats().Length);
    }

    [Fact]
    public void ATappedCatLeavesAndPaysItsAttackWhileEmptyGroundPaysNothing()
    {
        using var p = new Play();
        p.Restart("HeroLevel1=5", null, 8, 6);
        p.Run("wait 6");
        Cat2 cat = Play.Cats(true)[0];
        p.TapCats(cat);
        Assert.Equal("animation7", cat.m_Animation.state.GetCurrent(0).Name);
        Assert.Equal(1, GenerateCatAuto.Instance.ToTalTap);
        p.Run("wait 0.9");
        Assert.True(Play.Shown<CoinScripts>());
        // At 0.9 s the coin is shown but no gold is paid yet; the 5 arrives after the cat leaves
        // and is cat 1's attack at level 5.
        Assert.Equal(0, Play.Res(1));
        p.Run("wait 2");
        Assert.False(cat.gameObject.activeSelf);
        Assert.Equal(5, Play.Res(1));
        Assert.Equal("5", Play.Label("Canvas/Top/Gold/m_LbValue"));

        // Tapping empty ground only shows the tap effect: gold stays 5 and the saved TotalTap
        // stays 1.
        string[] seen = p.Run("tap 0 -5");
        Assert.Contains("shown TapEffect(Clone)", seen);
        p.Run("wait 3");
        Assert.Equal(5, Play.Res(1));
        Assert.Equal(1, PlayerPrefs.GetInt("TotalTap"));
    }

    [Fact]
    public void DetailShowsACrewCatsMilestonesAndARareCatsEffect()
    {
        using var p = new Play();
        p.Restart("HeroLevel1=12 HeroLevel11=2", null, 8, 6);
        p.Run("click BtMenu", "click BtDetailCat1");
        const string d = "Popups/PopupCatDetail(Clone)/";
        Assert.Equal(Play.Label("Canvas/Menu/Cats/ItemCat1/m_LbName"), Play.Label(d + "m_LbName"));
        Assert.Equal("12", Play.Label(d + "m_LbLv"));
        // Level 12 earns 24: the level-10 milestone doubles attack, as LevelsTests shows with 20
        // at level 10, so 12 × 2 = 24.
        Assert.Equal("24", Play.Label(d + "m_LbEarn"));
        Assert.Equal("Lv.25", Play.Label(d + "m_Condition1"));
        Assert.Contains("25", Play.Label(d + "NextCondition1"));
        Assert.Contains("2", Play.Label(d + "Reward1"));
        Assert.Equal("1/10", Play.Label(d + "m_Condition2"));
        Assert.Contains("10", Play.Label(d + "NextCondition2"));
        // 2/15 equals (12 − 10) / (25 − 10), the progress from the level-10 milestone to Lv.25,
        // and 0.1 equals the 1/10 of the second condition.
        Assert.Equal(2 / 15f, Play.Find("Popups/PopupCatDetail(Clone)").GetComponent<HeroDetail>().m_Gauge1.fillAmount, 4);
        Assert.Equal(0.1f, Play.Find("Popups/PopupCatDetail(Clone)").GetComponent<HeroDetail>().m_Gauge2.fillAmount, 4);

        p.Run("click BtDetailClose", "click BtDetailCat11");
        // A rare cat opens a separate popup, PopupRareDetail, named from its hero's word item.
        const string r = "Popups/PopupRareDetail(Clone)/";
        Assert.Equal(WordManager.GetText(HeroManager.Instance.GetHero(11).WordItem), Play.Label(r + "m_LbName"));
        Assert.Equal("2", Play.Label(r + "m_LbLv"));
        Assert.Equal("2.4", Play.Label(r + "m_LbEarn"));
        Assert.Contains("10%", Play.Label(r + "LbEffect"));
    }
}
