/*
 * Checks the skill cycle and stage progression after a seeded restart. The skill test follows the
 * spawn interval, music clip and countdown label through activation, cooldown, a restart, the
 * gem-priced reset in the shop and a full cooldown. The stage test taps a lone cat to earn gold
 * and checks the stage, the gauge, the stage-up animation, the switch from map Points1 to Points2
 * at stage 6, and that the stage survives a restart.
 */
using System.Linq;
using Spine.Unity;
using UnityEngine;
using Xunit;

/// <summary>J9 the skill, J10 stages.</summary>
public class SkillStageTests
{
    const string Time = "Canvas/Skill/m_LbTime";

    [Fact]
    public void TheSkillSpeedsUpSpawningWithItsMusicThenCoolsDownIsKeptAndResetForGems()
    {
        using var p = new Play();
        // 60 gems in the save, enough for the skill reset.
        p.Restart("ResCurrent99=60", null, 8, 6);
        string ready = WordManager.GetText(WordManager.GetWordById(1002));
        string recovery = WordManager.GetText(WordManager.GetWordById(1001)).Replace("[Num]", "");
        AudioSource music = BgMusic.Instance.GetComponent<AudioSource>();
        Assert.Equal(ready, Play.Label(Time));

        p.Run("click BtSkill");
        // The active skill halves the spawn interval from 3 to 1.5 seconds and plays the skill
        // clip, and the label counts down from 00:29.
        Assert.Equal(1.5f, GenerateCatAuto.Instance.IntervalTime, 4);
        Assert.Same(BgMusic.Instance.SkillAu, music.clip);
        Assert.True(music.isPlaying);
        Assert.Equal("00:29", Play.Label(Time));

        p.Run("wait 31");
        Assert.Equal(3f, GenerateCatAuto.Instance.IntervalTime, 4);
        Assert.Same(BgMusic.Instance.auMain, music.clip);
        Assert.StartsWith(recovery + "04:5", Play.Label(Time));
        p.Run("click BtSkillTime");
        Assert.Equal(1, ItemSkill.ActiveCount);

        // The cooldown is kept through a restart, with BtSkill hidden and the recovery text shown.
        p.Restart("", null, 8, 6);
        Assert.Null(Play.Find("Canvas/Skill/BtSkill"));
        Assert.StartsWith(recovery, Play.Label(Time));
        // The reset takes 50 of the 60 gems and makes the skill ready again.
        p.Run("click BtMenu", "click BtTabShop", "click BtResetSkill", "click BtCloseMenu");
        Assert.Equal(10, ResourceManager.Instance.GetResource(99).ValueCurrent);
        Assert.Equal(ready, Play.Label(Time));

        // 40 seconds after use the skill is recovering; 300 seconds more make it ready again.
        p.Run("click BtSkill", "wait 40");
        Assert.StartsWith(recovery, Play.Label(Time));
        p.Run("wait 300");
        Assert.Equal(ready, Play.Label(Time));
        Assert.NotNull(Play.Find("Canvas/Skill/BtSkill"));
        Assert.Equal(2, ItemSkill.ActiveCount);
    }

    static float Gauge => Play.Find("Canvas/Top/StageGauge").GetComponent<ExpReset>().img.fillAmount;

    static bool Map(string points)
    {
        return Engine.Objects().Any(g => g.name == points + "(Clone)");
    }

    [Fact]
    public void GoldEarnedFillsTheGaugeAndAdvancesStagesWithANewMapEveryFifth()
    {
        using var p = new Play();
        p.Restart("HeroLevel1=60", null, 8, 6);
        p.Run("wait 3");
        // Cats(true)[0] is a cat standing alone, so the tap cannot hit a neighbour; with cat 1 at
        // level 60 one tap reaches stage 5.
        p.TapCats(Play.Cats(true)[0]);
        p.Run("wait 6");
        Assert.Equal(5, StageManager.Instance.m_CurrentStage.Id);
        Assert.Equal(WordManager.GetText(StageManager.Instance.m_CurrentStage.WordItem), Play.Label("Canvas/Top/LbStage"));
        // (480 − 410) / 250 ≈ 0.28, checked to 2 decimals.
        Assert.Equal((480 - 410) / 250f, Gauge, 2);
        Assert.True(Map("Points1"));

        // The next tap reaches stage 6, where the stage-up animation plays and the stage is
        // blocked.
        p.TapCats(Play.Cats(true)[0]);
        string[] seen = p.Run("wait 3");
        Assert.Equal(6, StageManager.Instance.m_CurrentStage.Id);
        Assert.Contains("shown StageUpSpine", seen);
        Assert.Equal("animation", Play.Find("StageUpSpine").GetComponent<SkeletonAnimation>().state.GetCurrent(0).Name);
        Assert.NotNull(Play.Find("Popups/BlockStage"));

        // After 6 seconds the animation is gone, Points2 has replaced Points1, cats are back and
        // MaxCat is 6.
        p.Run("wait 6");
        Assert.Null(Play.Find("StageUpSpine"));
        Assert.True(Map("Points2") && !Map("Points1"));
        Assert.NotEmpty(Play.Cats());
        Assert.Equal(6, GenerateCatAuto.Instance.MaxCat);
        Assert.Equal((960 - 660) / 340f, Gauge, 2);

        p.Restart("", null, 8, 6);
        Assert.Equal(6, StageManager.Instance.m_CurrentStage.Id);
        Assert.True(Map("Points2"));
    }
}
