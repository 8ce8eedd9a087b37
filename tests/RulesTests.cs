/*
 * Checks the game's number formatting, cat cost and attack formulas, milestone multipliers and
 * stage progression. Each test first restarts from a save built from key strings. Calls go
 * straight to Carry, HeroData, UpgradeManager and ResourceManager, and a few clicks confirm that
 * the menu labels agree with the computed values. The positional Restart arguments used here mean
 * no away stamp, an 8-second wait and Random seed 6.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules J2–J10 rest on: number display, cost and attack, milestones, stages.</summary>
public class RulesTests
{
    [Fact]
    public void NumbersShortenWithTheTableSuffixes()
    {
        using var p = new Play();
        p.Restart("", null, 8, 6);
        // Below 1000 a value prints as it is; from 1000 up it is scaled and given two decimals and
        // a suffix, so 1234567 becomes 1.23M.
        Assert.Equal(new[] { "0", "12.5", "999", "1.00K", "1.23M", "500.00ae", "2.00af", "1.00dr" },
            new[] { 0, 12.5, 999, 1000, 1234567, 5e29, 2e30, 1e300 }.Select(Carry.Convert));
        // A percent is the value times 100, with no suffix.
        Assert.Equal("10", Carry.ConvertToPercent(0.1));
        Assert.Equal("800", Carry.ConvertToPercent(8));
        // ConvertSplit picks the suffix after rounding, so 999999 gives 1.00 and M rather than a
        // four-digit K; 999.9 shows as 999 with an empty suffix.
        MyString s = Carry.ConvertSplit(999999);
        Assert.Equal(("1.00", "M"), (s.s1, s.s2));
        s = Carry.ConvertSplit(1500);
        Assert.Equal(("1.50", "K"), (s.s1, s.s2));
        s = Carry.ConvertSplit(999.9);
        Assert.Equal(("999", ""), (s.s1, s.s2));
    }

    [Fact]
    public void CostSumsTheLevelsBoughtWithinTheLevelCapAndAttackFollowsLevelAndRatios()
    {
        using var p = new Play();
        // Cat 1 at level 2995 with buy type 1 (shown as x5), 1e95 gold, and rare cat 11 at level
        // 2.
        p.Restart("HeroLevel1=2995 BuyType=1 ResCurrent1=1e95 HeroLevel11=2", null, 8, 6);
        HeroData h = HeroManager.Instance.GetHero(2);
        // Buy1 with no gold: one level costs 90 and is not affordable; Buy10 with 1e9 gold buys 10
        // levels at the helper's summed cost.
        h.CalCost(TYPE_BUY.Buy1, 0);
        Assert.Equal((90.0, 1, false), (h.CostFinal, h.LevelUp, h.IsEnoughResource));
        h.CalCost(TYPE_BUY.Buy10, 1e9);
        Assert.Equal((10, true), (h.LevelUp, h.IsEnoughResource));
        Assert.Equal(LevelsTests.Cost(90, 0, 10), h.CostFinal, 9);
        // BuyMax buys as many levels as the given gold covers: 200 covers two, while 50 covers
        // none and still reports one level as unaffordable.
        h.CalCost(TYPE_BUY.BuyMax, 200);
        Assert.Equal((2, true), (h.LevelUp, h.IsEnoughResource));
        h.CalCost(TYPE_BUY.BuyMax, 50);
        Assert.Equal((1, false), (h.LevelUp, h.IsEnoughResource));
        // A 0.1 cost reduction takes the one-level cost from 90 to 81.
        h.DownCostRatio = 0.1;
        h.CalCost(TYPE_BUY.Buy1, 0);
        Assert.Equal(81, h.CostFinal, 9);
        // Level 10, upgrade ratio 2 and prestige bonus 0.5 together give attack 150.
        h.LevelCurrent = 10;
        h.UpAtkRatio = 2;
        h.UpPrestige = 0.5;
        h.CalAtk(0);
        Assert.Equal(150, h.AtkFinal);
        HeroData rare = HeroManager.Instance.GetHero(11);
        rare.CalAtk(100);
        Assert.Equal(10, rare.AtkFinal, 9);

        p.Run("click BtMenu");
        Assert.Equal("x5", Play.Label("Canvas/Menu/Cats/ItemCat1/m_LbNumLvUp"));
        // From level 2995 the x5 buy stops at 3000, gold drops by exactly the five-level cost, and
        // the cost label then reads 0.
        p.Run("click BtLvUpCat1");
        Assert.Equal("Lv 3000", Play.Label("Canvas/Menu/Cats/ItemCat1/m_LbLv"));
        Assert.Equal(1, (1e95 - Play.Res(1)) / LevelsTests.Cost(10, 2995, 5), 9);
        Assert.Equal("0", Play.Label("Canvas/Menu/Cats/ItemCat1/m_LbCost"));
    }

    [Fact]
    public void MilestonesMultiplyOncePerThresholdPassedAndTheCrewOneNeedsAllTen()
    {
        using var p = new Play();
        // Cats 1 to 9 at level 10 and cat 10 at level 9, so the crew milestone is one level short.
        string crew = string.Join(" ", Enumerable.Range(1, 9).Select(i => "HeroLevel" + i + "=10"));
        p.Restart(crew + " HeroLevel10=9 ResCurrent1=1e10", null, 8, 6);
        UpgradeManager u = UpgradeManager.Instance;
        // GetValueUpgradeUnique gives the multiplier for a cat id and level: 2, 8, 1, and 2 to the
        // 21st for id 0 at level 3000.
        Assert.Equal(new double[] { 2, 8, 1, 1 << 21 }, new[] { u.GetValueUpgradeUnique(5, 20), u.GetValueUpgradeUnique(9, 52),
            u.GetValueUpgradeUnique(10, 24), u.GetValueUpgradeUnique(0, 3000) });
        // After level 52 the next milestone needs 100 and counts from 50; after level 10 it needs
        // 25.
        UpgradeData next = u.GetNextUpgradeUnique(52);
        Assert.Equal((100, 50), (next.ConditionFinal, next.ConditionCurrent));
        next = u.GetNextUpgradeUnique(10);
        Assert.Equal((25, 10), (next.ConditionFinal, next.ConditionCurrent));

        HeroManager h = HeroManager.Instance;
        // The crew milestone needs level 10 from all ten cats; at 9 of 10, cat 1's attack is still
        // 20.
        Assert.Equal((10, 9f), (h.m_UpgradeCommon.ConditionFinal, h.m_UpgradeCommon.EffectCurrent));
        Assert.Equal(20, h.GetHero(1).AtkFinal);
        // Levelling cat 10 completes the milestone: cat 1 doubles to 40, the notice shows 200%,
        // and the next crew threshold is 25 with progress 0.
        p.Run("click BtMenu", "click BtLvUpCat10");
        Assert.Equal(40, h.GetHero(1).AtkFinal);
        Assert.Equal(1953125 * 10 * 4, h.GetHero(10).AtkFinal);
        Assert.EndsWith("200%", Play.Label("Canvas/Notice/lb"));
        Assert.Equal((25, 0f), (h.m_UpgradeCommon.ConditionFinal, h.m_UpgradeCommon.EffectCurrent));

        // After a restart cat 1's attack is 40 again, so the milestone effect is kept in the save.
        p.Restart("", null, 8, 6);
        Assert.Equal(40, HeroManager.Instance.GetHero(1).AtkFinal);
    }

    /// <summary>
    /// Fill fraction of the stage gauge image.
    /// </summary>
    static float Gauge => Play.Find("Canvas/Top/StageGauge").GetComponent<ExpReset>().img.fillAmount;

    static int Stage => StageManager.Instance.m_CurrentStage.Id;

    [Fact]
    public void StagesSkipToTheFirstUnreachedAndTheGaugeRunsFromThePreviousThreshold()
    {
        using var p = new Play();
        p.Restart("", null, 8, 6);
        ResourceManager r = ResourceManager.Instance;
        // 50 gold leaves stage 1 half full; a later negative update leaves both the stage and the
        // gauge unchanged.
        r.UpdateResourceValue(1, 50);
        Assert.Equal((1, 0.5f), (Stage, Gauge));
        r.UpdateResourceValue(99, 1000);
        r.UpdateResourceValue(1, -50);
        Assert.Equal((1, 0.5f), (Stage, Gauge));

        // Another 50 reaches stage 2 after the wait, with the gauge back at 0.
        r.UpdateResourceValue(1, 50);
        p.Run("wait 4");
        Assert.Equal((2, 0f), (Stage, Gauge));
        // 900 more skips straight to stage 7 in one step, and the Points2 map is loaded.
        r.UpdateResourceValue(1, 900);
        p.Run("wait 6");
        Assert.Equal((7, 0f), (Stage, Gauge));
        Assert.Contains(Engine.Objects(), g => g.name == "Points2(Clone)");

        // Huge gold stops the run at stage 50 with a full gauge, the Points10 map loaded and
        // StageCurrent saved.
        r.UpdateResourceValue(1, 1e13);
        p.Run("wait 6");
        r.UpdateResourceValue(1, 1);
        p.Run("wait 4");
        Assert.Equal((50, 1f), (Stage, Gauge));
        Assert.Contains(Engine.Objects(), g => g.name == "Points10(Clone)");
        Assert.Equal(50, PlayerPrefs.GetInt("StageCurrent"));
    }
}
