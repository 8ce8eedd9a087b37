/*
 * Checks the tutorial and menu rules one at a time, starting from prepared saves. It covers how
 * tutorials requested together are skipped or played, which objects the done list unlocks, and how
 * the rating answer branches. It also checks how the back key closes the top popup or menu or asks
 * to exit, and how time strings are built from seconds.
 */
using UnityEngine;
using Xunit;

/// <summary>The rules J22 and J25 rest on: tutorial queueing and unlocks, the menu stack and back key, time formats.</summary>
public class UiRulesTests
{
    [Fact]
    public void TutorialsQueueWhileBusyReplayInOrderAndUnlockByTheirKeys()
    {
        using var p = new Play();
        p.Restart(away: null, wait: 0, done: new[] { 0, 2, 6 });
        while (TutorialManager.Instance == null)
            p.Run("wait 0.1");
        TutorialManager tm = TutorialManager.Instance;
        // Requested in the order 18, 5, 2, yet nothing is busy until the wait. Tutorial 2 is in
        // the done list and never shows, and 5 plays before 18.
        tm.ShowTutorial(18);
        tm.ShowTutorial(5);
        tm.ShowTutorial(2);
        Assert.False(tm.isBusy);
        p.Run("wait 5");
        Assert.True(tm.TypeBuy.activeSelf);
        Assert.True(tm.ShopGold.activeSelf);
        // ShopResetSkill stays off: tutorial 4, which switched it on in TutorialTests, is not in
        // the done list.
        Assert.False(tm.ShopResetSkill.activeSelf);
        Assert.Equal(new[] { TutorialTests.T(5), "BtMenu", TutorialTests.T(18), "BtDetailCat1" }, TutorialTests.Through(p));

        p.Run("back", "back");
        tm.ShowTutorial(13);
        // A repeated request for the same tutorial is shown only once.
        tm.ShowTutorial(13);
        Assert.Equal(new[] { TutorialTests.T(13) }, TutorialTests.Through(p));
        Assert.True(PlayerPrefs.HasKey("Tutorial9") && PlayerPrefs.HasKey("Tutorial12"));
        Assert.False(PlayerPrefs.HasKey("Tutorial14"));
        // A three-star answer opens no store link, unlike the five-star one in TutorialTests, and
        // brings up the mail popup instead.
        string[] seen = p.Run("click BtStar3", "click BtVote");
        Assert.DoesNotContain(seen, l => l.StartsWith("open url"));
        Assert.NotNull(Play.Find("Popups/PopupMail(Clone)"));
        Assert.True(PlayerPrefs.HasKey("Tutorial7"));
        Assert.Contains("banner shown", p.Run("click BtMailClose", "click BtMenu"));
        p.Run("click BtCloseMenu");
        tm.ShowTutorial(14);
        tm.ShowTutorial(3);
        // Tutorials 14 and 3 play in the order they were requested, and no rating popup is left
        // open after them.
        Assert.Equal(new[] { TutorialTests.T(14), TutorialTests.T(3), "BtSkill" }, TutorialTests.Through(p));
        Assert.Null(Play.Find("Popups/PopupVote(Clone)"));
    }

    [Fact]
    public void APressWhileTheNextTutorialIsHandedOnWorksAsUsual()
    {
        // Tutorial 6 waits for 2, so the rating answer hands it on after half a second.
        using var p = new Play();
        p.Restart("HeroLevel1=8 StageCurrent=6 ResCurrent1=5000", done: new[] { 0, 3, 4, 5, 8, 18 });
        Assert.Equal(new[] { TutorialTests.T(9) }, TutorialTests.Through(p));
        Assert.Contains("shown Canvas/Menu", p.Run("click BtStar5", "click BtVote", "click BtMenu"));
    }

    [Fact]
    public void BackClosesTheTopMenuOfTypeOneOrAsksToExit()
    {
        using var p = new Play();
        p.Restart(away: null, wait: 0, done: new[] { 0, 2, 3, 4, 5, 6, 7, 8, 18 });
        p.Run("wait 5");
        UIManager ui = UIManager.Instance;
        p.Run("click BtMenu", "click BtSettings");
        PopUpScripts settings = Play.Find("Popups/PopupSettings").GetComponent<PopUpScripts>();
        settings.OnShowPopup();
        Assert.True(ui.m_canvasPopup.enabled);
        // OnBackCount closes only the settings popup on top and returns 1; the menu beneath stays
        // open until the next back.
        Assert.Equal(1, ui.OnBackCount());
        Assert.False(settings.gameObject.activeSelf);
        Assert.False(ui.m_canvasPopup.enabled);
        Assert.True(GenerateCatAuto.OpenMenu);
        p.Run("back");
        Assert.Null(Play.Find("Canvas/Menu"));
        Assert.False(GenerateCatAuto.OpenMenu);

        ui.ShowLoading(true);
        // While the loading popup is up, back neither removes it nor opens the exit prompt.
        p.Run("back");
        Assert.NotNull(Play.Find("Popups/PopupLoading(Clone)"));
        Assert.Null(Play.Find("Popups/PopupExit(Clone)"));
        ui.ShowLoading(false);
        p.Run("click BtMenu", "click BtSettings");
        ui.CloseAllMenu();
        Assert.Null(Play.Find("Canvas/Menu"));
        Assert.False(settings.gameObject.activeSelf);
        // With every menu closed, back opens the exit prompt; OnBackCount then closes it and
        // returns 0.
        p.Run("back");
        Assert.NotNull(Play.Find("Popups/PopupExit(Clone)"));
        Assert.Equal(0, ui.OnBackCount());
        Assert.Null(Play.Find("Popups/PopupExit(Clone)"));
    }

    [Fact]
    public void TimeFormatsDropFractionsAndLetTheLeadingUnitGrow()
    {
        Assert.Equal("00:59", Common.ConvetToTime(59.99f));
        Assert.Equal("62:05", Common.ConvetToTime(3725));
        Assert.Equal("01:02:05", Common.ConvetToHour(3725.9f));
        // 100000 seconds is 27 hours, 46 minutes and 40 seconds; hours do not wrap into days.
        Assert.Equal("27:46:40", Common.ConvetToHour(100000));
        Assert.Equal("01:01:01", Common.ConVertToDay(90061));
        // 59 seconds gives all zeros, so ConVertToDay shows days, hours and minutes: 90061 is one
        // of each plus one second.
        Assert.Equal("00:00:00", Common.ConVertToDay(59));
        Assert.Equal("00:00", Common.ConvetToTime(0));
    }
}
