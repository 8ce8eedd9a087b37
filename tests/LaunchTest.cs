/*
 * Starts the game cold, waits for loading to reach 100% and checks the main screen: zero gold and
 * gems, stage 1 and its name from word 13001. It then checks that tutorial 0, once dismissed and
 * saved, is not shown after quitting and starting again.
 */
using UnityEngine;
using Xunit;

/// <summary>J1: splash, loading to 100%, the main screen from the tables, tutorial 0 once.</summary>
public class LaunchTest
{
    [Fact]
    public void LoadsTheMainScreenAndShowsTutorial0OnlyOnTheFirstStart()
    {
        using var p = new Play();
        p.Start();
        // Run returns the notes seen during the wait, which include each label change written as
        // "label path: text".
        string[] seen = p.Run("wait 5");

        Assert.Contains("label Loading/lbPercent: 100%", seen);
        Assert.Equal("0", Play.Label("Canvas/Top/Gold/m_LbValue"));
        Assert.Equal("0", Play.Label("Canvas/Top/Gem/m_LbValue"));
        Assert.Equal(1, StageManager.Instance.m_CurrentStage.Id);
        Assert.Equal(WordManager.GetText(WordManager.GetWordById(13001)), Play.Label("Canvas/Top/LbStage"));
        Assert.True(Play.Shown<TutorialPopup>());

        p.Run("wait 3", "click BtTutorialOK");
        Assert.False(Play.Shown<TutorialPopup>());
        Assert.True(PlayerPrefs.HasKey("Tutorial0"));

        p.Run("quit");
        p.Start();
        p.Run("wait 5");
        Assert.NotNull(Play.Find("Canvas/Top/LbStage"));
        Assert.False(Play.Shown<TutorialPopup>());
    }
}
