/*
 * Checks the rules under the draw, achievements and prestige by calling the managers directly,
 * using Play only to start or restart the game. The draw is sampled 20000 times from a fixed seed.
 * Achievement tiers are read from the table and the last tap tier is collected. Prestige is driven
 * by adding gold through ResourceManager and reading NewManager's condition and bonus.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules under J11–J13: the weighted draw, achievement tiers, the prestige condition and bonus.</summary>
public class DrawPrestigeRulesTests
{
    [Fact]
    public void DrawPicksRareCatsInProportionToTheirWeights()
    {
        using var p = new Play();
        p.Start();
        p.Run("wait 5");
        // Seeding after the load keeps the sample the same on every run, so the one-point bounds
        // cannot flake.
        UnityEngine.Random.InitState(1);
        var n = Enumerable.Range(0, 20000).Select(i => GachaManager.Instance.GetGacha().EffectId).GroupBy(id => id).ToDictionary(g => g.Key, g => g.Count());
        Assert.Equal(Enumerable.Range(11, 10), n.Keys.OrderBy(id => id));
        int[] weight = { 20, 20, 15, 15, 10, 10, 5, 2, 2, 1 };
        for (int i = 0; i < 10; i++)
            Assert.InRange(n[11 + i] / 200.0, weight[i] - 1, weight[i] + 1);
    }

    [Fact]
    public void EachTypeHasFiveRisingTiersAndTheLastCollectCompletesIt()
    {
        using var p = new Play();
        // Tiers 1 to 4 are saved as complete, so each row opens on its fifth and last tier with 4
        // stars.
        p.Restart("AchivementComplete1=1 AchivementComplete2=1 AchivementComplete3=1 AchivementComplete4=1");
        foreach (ACHI_TYPE t in Enum.GetValues(typeof(ACHI_TYPE))) {
            AchivementData[] tiers = AchivementManager.Instance.GetListAchivementItem((int)t);
            Assert.All(tiers, a => Assert.Equal((int)t, a.ConditionId));
            Assert.Equal(tiers.OrderBy(a => a.ConditionBase), tiers);
            Assert.Equal(tiers.OrderBy(a => a.EffectBase), tiers);
        }
        // Type 8 has no tiers: every entry returned for it is null.
        Assert.All(AchivementManager.Instance.GetListAchivementItem(8), Assert.Null);

        const string taps = "Popups/PopupAchievement/Tap_Total/";
        p.Run("click BtAchievement");
        StarScripts stars = Play.Find(taps + "Stars").GetComponent<StarScripts>();
        MyButton collect = Play.Find(taps + "BtCollectTap_Total").GetComponent<MyButton>();
        Assert.Equal(4, stars.NumStar);
        Assert.Equal("0/100.00K", Play.Label(taps + "m_LbValue"));
        Assert.False(collect.m_IsEnable);

        // 1e5 taps meet the last tier's 100.00K target and enable the collect button.
        AchivementManager.Instance.UpdateValue(ACHI_TYPE.Tap_Total, 1e5);
        Assert.True(collect.m_IsEnable);
        // The second collect hits a completed row and must change nothing further.
        p.Run("click BtCollectTap_Total", "wait 3", "click BtCollectTap_Total", "wait 3");
        Assert.Equal(100, Play.Res(99));
        Assert.Equal(5, stars.NumStar);
        Assert.False(collect.m_IsEnable);
        Assert.Equal("100.00K/100.00K", Play.Label(taps + "m_LbValue"));
        Assert.Equal(1, PlayerPrefs.GetInt("AchivementComplete5"));
    }

    [Fact]
    public void PrestigeNeedsTheLastPrestigesGoldAndPaysOnePerTrillionEarned()
    {
        using var p = new Play();
        p.Restart();
        NewManager n = NewManager.Instance;
        ResourceManager r = ResourceManager.Instance;
        // 1e12 − 1 gold is one short of the first condition of 1e12, and one more gold meets it.
        r.UpdateResourceValue(1, 1e12 - 1);
        Assert.False(n.IsCanPrestige);
        r.UpdateResourceValue(1, 1);
        Assert.True(n.IsCanPrestige);
        r.UpdateResourceValue(1, 1.5e12);
        // 2.5e12 gold earned in all gives a bonus of 2.5, one per trillion.
        Assert.Equal(2.5, n.EffectFinal);

        n.Prestige();
        Assert.Equal(2.5, n.EffectCurrent);
        // The next condition becomes the 2.5e12 earned, and cat 1's attack rises from 1 to 3.5
        // with the 2.5 bonus.
        Assert.Equal(2.5e12, n.ConditionCurrent);
        Assert.Equal(3.5, HeroManager.Instance.GetHero(1).AtkFinal);
        Assert.False(n.IsCanPrestige);
        // 2.4e12 is 0.1e12 short of 2.5e12, and EffectFinal is 2.5 + 2.4 = 4.9; nine digits of
        // precision absorb floating-point rounding.
        r.UpdateResourceValue(1, 2.4e12);
        Assert.False(n.IsCanPrestige);
        Assert.Equal(4.9, n.EffectFinal, 9);
        r.UpdateResourceValue(1, 0.1e12);
        Assert.True(n.IsCanPrestige);

        // The condition, bonus and boosted attack must come back after the restart, and the 2.5e12
        // earned since prestige still meets the condition.
        p.Restart();
        Assert.Equal(2.5e12, NewManager.Instance.ConditionCurrent);
        Assert.Equal(2.5, NewManager.Instance.EffectCurrent);
        Assert.True(NewManager.Instance.IsCanPrestige);
        Assert.Equal(3.5, HeroManager.Instance.GetHero(1).AtkFinal);
    }
}
