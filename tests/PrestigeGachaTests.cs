/*
 * Checks prestige and the draw of a rare cat end to end through Play. The prestige test levels cat
 * 1 and jumps stages with the debug button until prestige is allowed. It then buys one upgrade and
 * prestiges, and checks that the run resets while the +100% bonus survives both the prestige and a
 * restart. The draw test first gets the go-to-shop error with no gems. It then draws with a seeded
 * Random and follows the revealed cat through the result popup onto the map.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>J11 prestige, J12 the draw of a rare cat.</summary>
public class PrestigeGachaTests
{
    [Fact]
    public void PrestigeResetsTheRunAndKeepsTheBonus()
    {
        using var p = new Play();
        // HeroLevel1=8 writes cat 1's level into the save before the start.
        p.Restart("HeroLevel1=8");
        p.Run("click BtSettings");
        // The loop stops as soon as prestige is allowed; 60 only bounds it, and the stage reached
        // must be 50.
        for (int i = 0; i < 60 && !NewManager.Instance.IsCanPrestige; i++)
            p.Run("click BtNextStage", "wait 5");
        Assert.Equal(50, StageManager.Instance.m_CurrentStage.Id);
        p.Run("click BtSettingsClose", "click BtMenu", "click BtTabUpgrade", "click BtBuyUpgrade1", "click BtTabNewGame");
        Assert.Equal(1, UpgradeManager.Instance.m_FinalUpgradeNum);
        // Before the first prestige the current bonus reads +0% and the bonus it would give reads
        // +100%.
        Assert.Equal("+0%", Play.Label("Canvas/Menu/NewGame/Bonus/LbEffectCurrent"));
        Assert.Equal("+100%", Play.Label("Canvas/Menu/NewGame/Bonus/LbEffectFinal"));

        p.Run("click BtPrestige", "wait 5");
        Assert.Equal(1, NewManager.Instance.PrestigeCount);
        Assert.Equal(1, StageManager.Instance.m_CurrentStage.Id);
        Assert.Equal(0, Play.Res(1));
        Assert.Equal("0", Play.Label("Canvas/Top/Gold/m_LbValue"));
        Assert.Equal(0, UpgradeManager.Instance.m_FinalUpgradeNum);
        // Every common cat, 1 to 10, drops back to its base level.
        Assert.All(Enumerable.Range(1, 10).Select(HeroManager.Instance.GetHero), h => Assert.Equal(h.LevelBase, h.LevelCurrent));
        // Cat 1: attack 1 at level 1, doubled by the +100% bonus.
        Assert.Equal(2, HeroManager.Instance.GetHero(1).AtkFinal);
        Assert.Equal(2000, HeroManager.Instance.m_ValueBuyGold);
        Assert.False(NewManager.Instance.IsCanPrestige);
        p.Run("click BtMenu", "click BtTabCats");
        // The cost label must equal the shared cost helper's value for 10 and 1, shortened the way
        // the game shortens numbers.
        Assert.Equal(Carry.Convert(LevelsTests.Cost(10, 1)), Play.Label("Canvas/Menu/Cats/ItemCat1/m_LbCost"));

        // A default Restart keeps the save, so the prestige count, bonus and stage are read back
        // from it.
        p.Restart();
        p.Run("click BtMenu", "click BtTabNewGame");
        Assert.Equal(1, NewManager.Instance.PrestigeCount);
        Assert.Equal("+100%", Play.Label("Canvas/Menu/NewGame/Bonus/LbEffectCurrent"));
        Assert.Equal(2, HeroManager.Instance.GetHero(1).AtkFinal);
        Assert.Equal(1, StageManager.Instance.m_CurrentStage.Id);
    }

    [Fact]
    public void DrawRevealsARareCatThatLevelsUpAndWalks()
    {
        using var p = new Play();
        p.Restart();
        // With no gems the draw shows an error, and its BtGotoShop button opens the shop tab.
        p.Run("click BtMenu", "click BtGachaShop", "click BtGacha");
        Assert.Contains("BtGotoShop", p.Run("buttons"));
        p.Run("click BtGotoShop");
        Assert.NotNull(Play.Find("Canvas/Menu/Shop"));

        p.Run("click BtCloseMenu", "click BtSettings", "click BtGetGem", "click BtSettingsClose", "click BtMenu", "click BtGachaShop");
        // Seeding just before BtGacha fixes which rare cat is drawn; the draw takes 100 of the
        // 1000 debug gems.
        UnityEngine.Random.InitState(3);
        p.Run("click BtGacha");
        Assert.Equal(900, Play.Res(99));
        // Exactly one of the rare cats 11 to 20 now has a level, and only its gacha icon uses the
        // enabled colour.
        HeroData cat = Enumerable.Range(11, 10).Select(HeroManager.Instance.GetHero).Single(h => h.LevelCurrent > 0);
        Assert.Equal(1, cat.LevelCurrent);
        Assert.All(Engine.Objects().Select(g => g.GetComponent<CatGacha>()).Where(c => c != null),
            c => Assert.Equal(c.Id == cat.Id ? c.m_ColorEnable : c.m_ColorDisable, c.icon.color));

        // The result shows the level going from 0 to 1 and the effect going from 0% to the cat's
        // base attack as a percent.
        p.Run("click BtGachaTap", "wait 4");
        Assert.Equal(WordManager.GetText(cat.WordItem), Play.Label("Popups/GachaResult(Clone)/Result/LbName"));
        Assert.Equal("Lv.0", Play.Label("Popups/GachaResult(Clone)/Result/LbLv1"));
        Assert.Equal("Lv.1", Play.Label("Popups/GachaResult(Clone)/Result/LbLv2"));
        Assert.Equal("0%", Play.Label("Popups/GachaResult(Clone)/Result/LbEffect1"));
        Assert.Equal(Carry.ConvertToPercent(cat.AtkBase) + "%", Play.Label("Popups/GachaResult(Clone)/Result/LbEffect2"));
        // A second tap closes the reveal, so no SpineGacha stays active.
        p.Run("click BtGachaTap");
        Assert.False(Play.Shown<SpineGacha>());

        p.Run("click BtGachaShopClose", "click BtCloseMenu");
        // Taps and waits for up to 30 rounds so new cats keep spawning until the drawn cat walks
        // on the map.
        for (int i = 0; i < 30 && !Play.Cats().Any(c => c.IdCat == cat.Id); i++) {
            p.TapCats();
            p.Run("wait 3");
        }
        Assert.Contains(Play.Cats(), c => c.IdCat == cat.Id);
    }
}
