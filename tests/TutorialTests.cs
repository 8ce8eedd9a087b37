/*
 * Drives the game through its numbered tutorials the way a player would and checks their order,
 * the feature objects they switch on, their saved PlayerPrefs keys and the rating prompt's link.
 * Through reads and clicks tutorial popups until none is left, TapUntilATutorial first taps cats
 * until the TutorialManager is busy, and T turns a tutorial number into its expected text.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>J22: the numbered tutorials at their triggers, step by step, their unlocks, and the rating prompt.</summary>
public class TutorialTests
{
    /// <summary>
    /// Tutorial texts sit every ten word ids from 5000, so T(3) looks up word 5030 and T(18) word
    /// 5180.
    /// </summary>
    public static string T(int id) => WordManager.GetText(WordManager.GetWordById(5000 + 10 * id));

    /// <summary>Goes through the open tutorials as a player does; returns each text read and each focused button pressed.</summary>
    public static List<string> Through(Play p)
    {
        var done = new List<string>();
        // Runs at most 30 rounds of three seconds each. A text popup is checked before a bare
        // highlight, so its OK is pressed first. The loop ends on the first round that finds
        // neither.
        for (int i = 0; i < 30; i++) {
            p.Run("wait 3");
            GameObject bg = Play.Find("Popups/TutorialBg(Clone)");
            if (Play.Find("Popups/PopupTutorial(Clone)/BtTutorialOK") != null) {
                done.Add(Play.Label("Popups/PopupTutorial(Clone)/LbContent"));
                p.Run("click BtTutorialOK");
            } else if (bg != null) {
                done.Add(bg.GetComponentsInChildren<Button>().First().name);
                p.Run("click " + done.Last());
            } else {
                break;
            }
        }
        return done;
    }

    static List<string> TapUntilATutorial(Play p)
    {
        // Taps for up to 60 one-second rounds and stops as soon as a tutorial is busy; if none
        // starts, Through finds nothing and returns an empty list.
        for (int i = 0; i < 60 && !TutorialManager.Instance.isBusy; i++) {
            p.TapCats();
            p.Run("wait 1");
        }
        return Through(p);
    }

    [Fact]
    public void EachTutorialOpensOnceAtItsTriggerStepByStepAndUnlocksItsFeature()
    {
        using var p = new Play();
        p.Start();
        // Seeding Unity's random here makes the game's random draws repeat from run to run.
        Random.InitState(3);
        p.Run("wait 5");
        TutorialManager tm = TutorialManager.Instance;
        Assert.Equal(new[] { T(0) }, Through(p));
        Assert.False(tm.TypeBuy.activeSelf);

        Assert.Equal(new[] { T(2), "BtMenu", "BtLvUpCat1" }, TapUntilATutorial(p));
        Assert.True(tm.TypeBuy.activeSelf);
        p.Run("click BtCloseMenu");
        Assert.Equal(new[] { T(3), "BtSkill" }, TapUntilATutorial(p));
        Assert.False(tm.ShopResetSkill.activeSelf);
        p.Run("wait 31");
        Assert.Equal(new[] { T(4) }, Through(p));
        Assert.True(tm.ShopResetSkill.activeSelf);
        Assert.False(tm.ShopGold.activeSelf);

        p.Run("click BtSettings", "click BtGetGold");
        Assert.Equal(new[] { T(6), "BtMenu", "BtTabUpgrade", "BtBuyUpgrade1", T(12) }, Through(p));
        Assert.True(tm.ShopGold.activeSelf);
        Assert.Contains("open url " + Common.UrlRateAndroid, p.Run("click BtStar5", "click BtVote"));

        p.Run("click BtMenu", "click BtTabCats", "click BtBuyX10", "click BtLvUpCat1");
        Assert.Equal(new[] { T(5), "BtMenu" }, Through(p));
        p.Run("click BtLvUpCat1");
        Assert.Equal(new[] { T(18), "BtDetailCat1" }, Through(p));

        p.Run("back", "back", "click BtSettings");
        var read = new List<string>();
        for (int i = 0; i < 6; i++) {
            p.Run("click BtNextStage", "wait 5");
            read.AddRange(Through(p));
        }
        // Six stage advances from here end on stage 27, and across all of them only tutorial 13
        // appears.
        Assert.Equal(27, StageManager.Instance.m_CurrentStage.Id);
        Assert.Equal(new[] { T(13) }, read);

        Play.Find("Popups/PopupSettings/Debug").GetComponent<DebugScripts>().GetGold(1e12f);
        Assert.Equal(new[] { T(8), "BtMenu", "BtTabNewGame", T(17) }, Through(p));
        // Every tutorial read above has left its Tutorial key in PlayerPrefs; after the quit and
        // restart below, none of them opens again.
        Assert.All(new[] { 0, 2, 3, 4, 5, 6, 7, 8, 9, 13, 17, 18 }, id => Assert.True(PlayerPrefs.HasKey("Tutorial" + id)));

        p.Run("quit");
        p.Start();
        p.Run("wait 5");
        Assert.Empty(Through(p));
    }
}
