/*
 * Drives the game through Play with scripted commands and checks four things: the stats popup, the
 * two share buttons, the menu tabs with the back key and ad lines, and the debug panel's gold,
 * gem, stage and save-reset buttons. Each test makes its own Play and restarts from a save with
 * the chosen tutorials marked done and no away stamp. It then reads labels by active object path
 * or matches the lines Run returns. Lines such as "banner shown" or "interstitial shown" are
 * matched as printed text, so the order of the clicks decides which lines a check can see.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>J23 stats, J24 share, J25 menus and the back key, J26 debug panel.</summary>
public class MenuTests
{
    /// <summary>
    /// Tutorial ids marked done for most tests; id 1 is not in the list.
    /// </summary>
    static readonly int[] AllTutorials = { 0, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18 };

    /// <summary>
    /// Text of a word id in the current language, used to build the expected share line.
    /// </summary>
    static string W(int id) => WordManager.GetText(WordManager.GetWordById(id));

    /// <summary>
    /// Reads a label of the stats popup, which has to be open and active for Find to see it.
    /// </summary>
    static string Stat(string name) => Play.Label("Popups/PopupStats/" + name);

    [Fact]
    public void StatsShowTapsPlayTimeSkillUsesUpgradesGoldAndPrestige()
    {
        using var p = new Play();
        p.Restart(away: null, wait: 0, done: AllTutorials);
        p.Run("wait 5");
        // Seeding before the taps makes spawning repeatable; taps counts only the cats whose tap
        // animation began, and lbTotalTap must equal that count.
        Random.InitState(2);
        int taps = 0;
        for (int i = 0; i < 5; i++) {
            taps += p.TapCats();
            p.Run("wait 3");
        }
        Assert.True(taps > 1);
        // Uses the skill once, takes debug gold and buys one upgrade, which gives the expected
        // skill and upgrade counts of 1.
        p.Run("wait 60", "click BtSkill", "click BtSettings", "click BtGetGold", "click BtSettingsClose", "click BtMenu", "click BtTabUpgrade", "click BtBuyUpgrade1", "click BtCloseMenu", "click BtSettings");
        // Gives 1e12 gold straight through the debug script, so max and total cat food both read
        // 1.00T before the prestige.
        Play.Find("Popups/PopupSettings/Debug").GetComponent<DebugScripts>().GetGold(1e12f);
        p.Run("click BtSettingsClose", "click BtMenu", "click BtTabNewGame", "click BtPrestige", "wait 5", "click BtSettings", "click BtStats");

        Assert.Equal("100%", Stat("lbPrestigeBonus"));
        Assert.Equal("00:00:01", Stat("lbTimePlay"));
        Assert.Equal(taps.ToString(), Stat("lbTotalTap"));
        Assert.Equal("1", Stat("lbPrestigeCount"));
        Assert.Equal("1.00T", Stat("lbMaxCatFood"));
        Assert.Equal("1.00T", Stat("lbTotalCatFood"));
        Assert.Equal("1", Stat("lbTotalSkillCount"));
        Assert.Equal("1", Stat("lbTotalCatUpgrade"));
    }

    [Fact]
    public void BothCaptureButtonsShareAnImageOfTheirSizeWithTheTexts()
    {
        using var p = new Play();
        p.Restart(away: null, wait: 0, done: new[] { 0 });
        p.Run("wait 5");
        // Both shares carry the same two texts; only the image size differs, 6x8 for BtShare and
        // 720x1280 for BtShareFull.
        string share = "share: " + W(20001) + " | " + W(9001) + " | image ";
        // The short wait lets the capture finish, so the share line is among the lines Run
        // returns.
        Assert.Contains(share + "6x8", p.Run("click BtShare", "wait 0.1"));
        Assert.Contains(share + "720x1280", p.Run("click BtShareFull", "wait 0.1"));
    }

    [Fact]
    public void MenuTabsBackKeyExitAndAdsOnMenus()
    {
        using var p = new Play();
        p.Restart(away: null, wait: 0, done: AllTutorials);
        p.Run("wait 5");
        // The transform is kept so the menu button's scale can be read while the menu opens.
        Transform btMenu = Play.Find("Canvas/BtMenu").transform;
        Assert.Contains("banner shown", p.Run("click BtMenu"));
        // The button is shrunk right after the click and is back to scale 1, to 3 decimals, after
        // half a second.
        Assert.True(btMenu.localScale.x < 1);
        string[] tabs = { "Cats", "Upgrade", "NewGame", "Shop" };
        // Tabs are visited from Shop to Cats; after each click only that tab's object is active,
        // since Find skips inactive objects.
        foreach (string tab in tabs.Reverse()) {
            p.Run("click BtTab" + tab);
            Assert.All(tabs, t => Assert.Equal(t == tab, Play.Find("Canvas/Menu/" + t) != null));
        }
        p.Run("wait 0.5");
        Assert.Equal(1, btMenu.localScale.x, 3);
        // The cat detail hides the banner, back closes only the detail and leaves the menu open,
        // and opening the detail again shows the banner.
        Assert.Contains("banner hidden", p.Run("click BtDetailCat1", "back"));
        Assert.NotNull(Play.Find("Canvas/Menu"));
        Assert.Contains("banner shown", p.Run("click BtDetailCat1"));
        // The first back closes the detail and the second closes the menu.
        p.Run("back", "back");
        Assert.Null(Play.Find("Canvas/Menu"));

        // close counts menu closes, with the earlier close as the first; only the tenth prints
        // "interstitial shown".
        for (int close = 2; close <= 10; close++)
            Assert.Equal(close == 10, p.Run("click BtMenu", "click BtCloseMenu").Contains("interstitial shown"));
        // With nothing open, back opens the exit popup, a second back dismisses it, and a third
        // back followed by BtExitYes ends the game.
        p.Run("back");
        Assert.NotNull(Play.Find("Popups/PopupExit(Clone)"));
        p.Run("back");
        Assert.Null(Play.Find("Popups/PopupExit(Clone)"));
        p.Run("back", "click BtExitYes");
        Assert.True(p.Game.Over);
    }

    [Fact]
    public void DebugPanelGivesGemsAndGoldNextStageAndResetsTheSave()
    {
        using var p = new Play();
        p.Restart(away: null, wait: 0, done: AllTutorials);
        // BtGetGem gives 1000 gems; BtDebugGem adds 500 more after the wait.
        p.Run("wait 5", "click BtSettings", "click BtGetGem");
        ResourceData gold = ResourceManager.Instance.GetResource(1), gem = ResourceManager.Instance.GetResource(99);
        Assert.Equal(1000, gem.ValueCurrent);
        p.Run("click BtDebugGem", "wait 3");
        Assert.Equal(1500, gem.ValueCurrent);
        p.Run("click BtGetGold");
        Assert.Equal(1e6, gold.ValueCurrent);
        p.Run("wait 5");
        StageManager stage = StageManager.Instance;
        // The stage id and its final condition are read before the jump; BtNextStage leaves gold
        // equal to that threshold (to 6 decimals), and BtDebugGold then adds 1e9.
        int id = stage.m_CurrentStage.Id;
        double missing = stage.m_CurrentStage.ConditionFinal;
        p.Run("click BtNextStage");
        Assert.Equal(id + 1, stage.m_CurrentStage.Id);
        Assert.Equal(missing, gold.ValueCurrent, 6);
        p.Run("click BtDebugGold");
        Assert.Equal(missing + 1e9, gold.ValueCurrent, 6);

        // Reset and quit; the fresh Start reads the cleared save: stage 1, zero gold and gems, and
        // tutorial 0 on screen again.
        p.Run("click BtResetSave", "quit");
        p.Start();
        p.Run("wait 5");
        Assert.Equal(1, StageManager.Instance.m_CurrentStage.Id);
        Assert.Equal("0", Play.Label("Canvas/Top/Gold/m_LbValue"));
        Assert.Equal("0", Play.Label("Canvas/Top/Gem/m_LbValue"));
        Assert.Equal(TutorialTests.T(0), Play.Label("Popups/PopupTutorial(Clone)/LbContent"));
    }
}
