/*
 * Checks that time spent away or paused is taken off the skill, merchant and shop-video
 * countdowns, and that time away brings cats. Restart writes cooldown values into the save and
 * stamps it a given number of seconds back. Left reads a countdown label as seconds, and
 * TapMerchant opens the merchant and watches its video to start that countdown. Stages(9) first
 * takes the game from stage 1 to stage 10.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>J18 time away; the cooldown thresholds after time away (skill, merchant, shop video).</summary>
public class TimeAwayTests
{
    /// <summary>
    /// Label paths of the skill, merchant and shop-video countdowns.
    /// </summary>
    const string Skill = "Canvas/Skill/m_LbTime", Merchant = "Canvas/Top/TimeMerchant/LbTime", Shop = "Canvas/Menu/Shop/ShopVideo/m_LbTimeShowAds";

    /// <summary>Seconds left on a countdown label ("hh:mm:ss" or "... mm:ss").</summary>
    static double Left(string path)
    {
        string t = Play.Label(path);
        // A three-part label parses as hh:mm:ss; otherwise the last five characters are read as
        // mm:ss, so "… 04:55" becomes 0:04:55, or 295 s.
        return TimeSpan.Parse(t.Split(':').Length == 3 ? t : "0:" + t.Substring(t.Length - 5)).TotalSeconds;
    }

    static void TapMerchant(Play p)
    {
        Vector3 at = Play.Find("Merchant").transform.position;
        // Taps the merchant at its world position and watches its video.
        p.Run(FormattableString.Invariant($"tap {at.x} {at.y}"), "click BtWatchVideo", "wait 6");
    }

    [Fact]
    public void TimeAwayBringsCatsAndShortensEveryCountdown()
    {
        using var p = new Play();
        p.Restart();
        p.Stages(9);
        p.Run("wait 60");
        p.Restart();
        TapMerchant(p);
        // Starts all three countdowns, then quits so their saved values can be read.
        p.Run("click BtMenu", "click BtTabShop", "click BtFreeGems", "wait 6", "click BtCloseMenu", "click BtSkill", "quit");
        float skill = PlayerPrefs.GetFloat("TimeSkill"), merchant = PlayerPrefs.GetFloat("TimeMarchant"), shop = PlayerPrefs.GetFloat("TimeShopAds");
        float played = PlayerPrefs.GetFloat("TimePlay");
        Assert.Equal(300, skill);

        // 9 seconds away plus Restart's 4-second wait: each countdown must read 10 to 13 seconds
        // less than its saved value.
        p.Restart("", 9);
        // Stage 10 spawns a cat every 2.73 s: three for 9 s away.
        Assert.Equal(3, Play.Cats().Length);
        p.Run("click BtMenu", "click BtTabShop");
        double s = Left(Skill), m = Left(Merchant), v = Left(Shop);
        Assert.InRange(s, skill - 13, skill - 10);
        Assert.InRange(m, merchant - 13, merchant - 10);
        Assert.InRange(v, shop - 13, shop - 10);

        // A 2-second pause takes another 2 to 5 seconds off each countdown.
        p.Run("pause 2");
        Assert.InRange(s - Left(Skill), 2, 5);
        Assert.InRange(m - Left(Merchant), 2, 5);
        Assert.InRange(v - Left(Shop), 2, 5);

        // Play time is not lost on restart, and the stats popup shows it in the game's day format.
        Assert.True(TimeManager.TimePlayGame >= played);
        p.Run("click BtCloseMenu", "click BtSettings", "click BtStats");
        Assert.Equal(Common.ConVertToDay(TimeManager.TimePlayGame), Play.Label("Popups/PopupStats/lbTimePlay"));
        Assert.NotEqual("00:00:00", Play.Label("Popups/PopupStats/lbTimePlay"));
    }

    static bool FreeGems()
    {
        return Play.Find("Canvas/Menu/Shop/ShopVideo/BtFreeGems").GetComponent<MyButton>().m_IsEnable;
    }

    [Fact]
    public void CooldownsOfThreeSecondsOrLessAreOverAtTheNextStart()
    {
        using var p = new Play();
        p.Restart();
        p.Stages(9);
        // With 100 seconds away, 105 leaves 5 seconds and the skill is still cooling; 103 leaves
        // 3, so the merchant and the video are already free.
        p.Restart("TimeSkill=105 TimeMarchant=103 TimeShopAds=103", 100);
        p.Run("click BtMenu", "click BtTabShop");
        Assert.NotNull(Play.Find("Canvas/Skill/BtSkillTime"));
        Assert.NotNull(Play.Find("Merchant"));
        Assert.False(ResourceManager.Instance.m_IsMarchant);
        Assert.True(FreeGems());

        // The ended merchant and shop countdowns stay ended.
        p.Restart("TimeSkill=13", 10);
        p.Run("click BtMenu", "click BtTabShop");
        Assert.NotNull(Play.Find("Canvas/Skill/BtSkill"));
        Assert.NotNull(Play.Find("Merchant"));
        Assert.True(FreeGems());

        // 15 minus 10 leaves 5, so the merchant stays hidden, m_IsMarchant is set and free gems
        // stay disabled.
        p.Restart("TimeMarchant=15 TimeShopAds=15", 10);
        p.Run("click BtMenu", "click BtTabShop");
        Assert.Null(Play.Find("Merchant"));
        Assert.True(ResourceManager.Instance.m_IsMarchant);
        Assert.False(FreeGems());
    }

    [Fact]
    public void PauseShortensEachRunningCooldownOnce()
    {
        using var p = new Play();
        p.Restart();
        p.Stages(9);
        p.Restart();
        ItemSkill skill = Play.Find("Canvas/Skill").GetComponent<ItemSkill>();
        p.Run("click BtSkill");
        // 30 s active: a 40 s pause leaves 300 - 40 of the cooldown.
        skill.PauseGame(40);
        p.Run("wait 0.02");
        Assert.Equal(259, Left(Skill));
        // 256 more seconds leave the skill still cooling; one more second ends it.
        skill.PauseGame(256);
        p.Run("wait 0.02");
        Assert.NotNull(Play.Find("Canvas/Skill/BtSkillTime"));
        skill.PauseGame(1);
        p.Run("wait 0.02");
        Assert.NotNull(Play.Find("Canvas/Skill/BtSkill"));

        TapMerchant(p);
        // 14390 seconds leave 5 to 9 on the merchant; 10 more end it, the merchant returns and
        // m_IsMarchant is cleared.
        CatMarchant.Instance.PauseGame(14390);
        p.Run("wait 0.02");
        Assert.InRange(Left(Merchant), 5, 9);
        CatMarchant.Instance.PauseGame(10);
        p.Run("wait 0.02");
        Assert.NotNull(Play.Find("Merchant"));
        Assert.False(ResourceManager.Instance.m_IsMarchant);

        p.Run("click BtMenu", "click BtTabShop", "click BtFreeGems", "wait 6");
        ShopVideoAds video = Play.Find("Canvas/Menu/Shop/ShopVideo").GetComponent<ShopVideoAds>();
        // 890 seconds leave 5 to 9 on the video countdown; 10 more end it and enable BtFreeGems.
        video.PauseGame(890);
        p.Run("wait 0.02");
        Assert.InRange(Left(Shop), 5, 9);
        video.PauseGame(10);
        p.Run("wait 0.02");
        Assert.True(FreeGems());
    }
}
