/*
 * Checks buying through the cat and upgrade menus. It covers level-up costs against Cost, the buy
 * counts x10, x100 and Max across every row and after a restart, and upgrades bought singly or
 * with Buy All changing attack, skill time and later costs. It also checks that after tutorial 6
 * missing gold is paid in gems or leads to the shop. Expected numbers pass through Carry.Convert
 * so they compare with labels as shown.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>J4 level up, J5 buy count, J7 upgrades and Buy All, J8 missing gold paid with gems.</summary>
public class LevelsTests
{
    const string Cats = "Canvas/Menu/Cats/ItemCat", Ups = "Canvas/Menu/Upgrade/Upgrade";

    /// <summary>The cost of n levels from level l: each costs base x 1.07^level.</summary>
    internal static double Cost(double b, int l, int n = 1)
    {
        // Cost(10, 8) = 10 × 1.07^8 ≈ 17.18, and Cost(10, 8, 2) adds 10 × 1.07^9 ≈ 18.38 for about
        // 35.56; an n of 0 or less gives 0.
        double c = 0;
        for (int i = l; i < l + n; i++)
            c += b * Math.Pow(1.07, i);
        return c;
    }

    static bool Enabled(string button)
    {
        // The button must exist: when Find gives null for a missing one, this throws.
        return Play.Find(button).GetComponent<MyButton>().m_IsEnable;
    }

    [Fact]
    public void LevelUpPaysTheCostShowsTheNextCatAndMultipliesAttackAtAMilestone()
    {
        using var p = new Play();
        p.Restart("ResCurrent1=200 HeroLevel1=8", null, 8, 6);
        p.Run("click BtMenu");
        // Level 8 to 9 costs Cost(10, 8), about 17.18, from the 200 gold.
        Assert.Equal(Carry.Convert(Cost(10, 8)), Play.Label(Cats + "1/m_LbCost"));

        p.Run("click BtLvUpCat1");
        Assert.Equal("Lv 9", Play.Label(Cats + "1/m_LbLv"));
        Assert.Equal("9", Play.Label(Cats + "1/m_LbAtk"));
        Assert.Equal(200 - Cost(10, 8), Play.Res(1), 6);
        // Level 9 shows no milestone notice; the next click reaches level 10, where attack doubles
        // from 10 to 20 and the notice shows 200%.
        Assert.Null(Play.Find(Cats + "1/Notice"));

        p.Run("click BtLvUpCat1");
        Assert.Equal("20", Play.Label(Cats + "1/m_LbAtk"));
        Assert.EndsWith("200%", Play.Label(Cats + "1/Notice/lb"));
        Assert.Equal(Carry.Convert(Cost(10, 10)), Play.Label(Cats + "1/m_LbCost"));

        // Cat 3's row stays hidden until cat 2 is bought, and cat 2's first level costs 90, which
        // is Cost(90, 0).
        Assert.Null(Play.Find(Cats + "3"));
        p.Run("click BtLvUpCat2");
        Assert.Equal("Lv 1", Play.Label(Cats + "2/m_LbLv"));
        double gold = 200 - Cost(10, 8, 2) - 90;
        Assert.Equal(gold, Play.Res(1), 6);
        // Cat 3's first level costs 810, nine times cat 2's 90, just as 90 is nine times cat 1's
        // base of 10.
        Assert.Equal("810", Play.Label(Cats + "3/m_LbCost"));
        // 100 gems buy the crew attack (20 + 5) per owned cat, times 1000.
        Assert.Equal(12500, HeroManager.Instance.m_ValueBuyGold);
        p.Run("click BtSettings", "click BtGetGem", "click BtSettingsClose");
        // Gold left is about 200 − 35.56 − 90 ≈ 74.44, below 810, so cat 3 stays disabled and a
        // click changes nothing.
        Assert.False(Enabled(Cats + "3/BtLvUpCat3"));
        p.Run("click BtLvUpCat3");
        Assert.Equal("Lv 0", Play.Label(Cats + "3/m_LbLv"));
        Assert.Equal(gold, Play.Res(1), 6);
    }

    [Fact]
    public void BuyCountChangesTheLabelAndEveryCrewCostAndIsKept()
    {
        using var p = new Play();
        p.Restart("ResCurrent1=5000", null, 8, 6);
        p.Run("click BtMenu", "click BtTypeBuy", "click BtBuyX10");
        Assert.StartsWith("x10", Play.Label("Canvas/Menu/Cats/TypeBuy/LbTypeBuy"));
        // Cat 1 at level 1 sums ten levels from 1, while cat 2, not owned, sums ten from level 0.
        Assert.Equal(Carry.Convert(Cost(10, 1, 10)), Play.Label(Cats + "1/m_LbCost"));
        Assert.Equal(Carry.Convert(Cost(90, 0, 10)), Play.Label(Cats + "2/m_LbCost"));
        Assert.Equal("x10", Play.Label(Cats + "2/m_LbNumLvUp"));

        p.Run("click BtBuyX100");
        Assert.StartsWith("x100", Play.Label("Canvas/Menu/Cats/TypeBuy/LbTypeBuy"));
        Assert.Equal(Carry.Convert(Cost(90, 0, 100)), Play.Label(Cats + "2/m_LbCost"));

        p.Run("click BtBuyMax");
        Assert.StartsWith("Max", Play.Label("Canvas/Menu/Cats/TypeBuy/LbTypeBuy"));
        // Max fits the 5000 gold: 51 levels of cat 1 from level 1 cost about 4665, and a 52nd
        // would bring it to about 5002.
        Assert.Equal("x51", Play.Label(Cats + "1/m_LbNumLvUp"));
        Assert.Equal(Carry.Convert(Cost(10, 1, 51)), Play.Label(Cats + "1/m_LbCost"));

        p.Run("click BtBuyX10", "click BtLvUpCat2");
        // Ten levels of cat 2 from 0 cost Cost(90, 0, 10) ≈ 1243.5, which the gold covers, and cat
        // 3's row appears with the x10 count.
        Assert.Equal("Lv 10", Play.Label(Cats + "2/m_LbLv"));
        Assert.Equal(Carry.Convert(Cost(810, 0, 10)), Play.Label(Cats + "3/m_LbCost"));
        Assert.Equal("x10", Play.Label(Cats + "3/m_LbNumLvUp"));

        p.Restart("", null, 8, 6);
        p.Run("click BtMenu");
        Assert.StartsWith("x10", Play.Label("Canvas/Menu/Cats/TypeBuy/LbTypeBuy"));
        Assert.Equal(Carry.Convert(Cost(10, 1, 10)), Play.Label(Cats + "1/m_LbCost"));
        // With no values given, the restart keeps the saved buy count and cat 2's level, so its
        // next ten levels start at 10.
        Assert.Equal(Carry.Convert(Cost(90, 10, 10)), Play.Label(Cats + "2/m_LbCost"));
    }

    [Fact]
    public void UpgradesBoughtOneOrAllApplyTheirEffectsAndAreKept()
    {
        using var p = new Play();
        p.Restart("ResCurrent1=10000", null, 8, 6);
        p.Run("click BtMenu", "click BtTabUpgrade");
        string effect = Play.Label(Ups + "1/m_LbEffect");
        Assert.Equal("100", Play.Label(Ups + "1/m_LbCost"));
        p.Run("click BtBuyUpgrade1");
        Assert.Equal(9900, Play.Res(1));
        Assert.Equal(effect, Play.Label("Canvas/Notice/lb"));
        // Upgrade 1's cost rises ninefold per purchase: 100, 900, then 8.10K.
        Assert.Equal("900", Play.Label(Ups + "1/m_LbCost"));
        Assert.Equal(2, HeroManager.Instance.GetHero(1).AtkFinal);

        p.Run("click BtBuyAll");
        // Buy All spends 8900 of the 9900 and doubles attack again from 2 to 4.
        Assert.Equal(1000, Play.Res(1));
        Assert.StartsWith("4", Play.Label("Canvas/Notice/lb"));
        Assert.Equal(4, HeroManager.Instance.GetHero(1).AtkFinal);
        Assert.Equal(35, SkillManager.Instance.GetSkill(1).ActiveTimeFinal);
        Assert.Equal("8.10K", Play.Label(Ups + "1/m_LbCost"));
        Assert.False(Enabled(Ups + "1/BtBuyUpgrade1"));
        Assert.False(Enabled("Canvas/Menu/Upgrade/BtBuyAll"));

        p.Run("click BtTabCats");
        // Cat costs are now 0.9 times Cost, so cat 1 at level 1 costs 10 × 1.07 × 0.9 ≈ 9.63.
        Assert.Equal(Carry.Convert(Cost(10, 1) * 0.9), Play.Label(Cats + "1/m_LbCost"));
        p.Run("click BtLvUpCat1");
        Assert.Equal(1000 - Cost(10, 1) * 0.9, Play.Res(1), 6);
        Assert.Equal(Carry.Convert(Cost(10, 2) * 0.9), Play.Label(Cats + "1/m_LbCost"));

        p.Restart("", null, 8, 6);
        Assert.Equal(1, PlayerPrefs.GetInt("UpgradeBuy205"));
        // 8 fits cat 1 levelled to 2 just above, times the factor of 4 from the upgrades.
        Assert.Equal(8, HeroManager.Instance.GetHero(1).AtkFinal);
        Assert.Equal(35, SkillManager.Instance.GetSkill(1).ActiveTimeFinal);
        p.Run("click BtMenu", "click BtTabUpgrade");
        Assert.Equal("8.10K", Play.Label(Ups + "1/m_LbCost"));

        p.Run("quit");
        p.Start();
        p.Restart("ResCurrent1=1e14", null, 8, 6);
        p.Run("click BtMenu", "click BtTabUpgrade");
        // With 1e14 gold, seven Buy All clicks leave 33 upgrades bought and no upgrade row shown.
        for (int i = 0; i < 7; i++)
            p.Run("click BtBuyAll");
        Assert.Equal(33, UpgradeManager.Instance.m_TotalUpgradeNum);
        Assert.False(Play.Shown<ItemUpgrade>());
    }

    [Fact]
    public void AfterTutorial6MissingGoldIsPaidWithGemsAndTooFewGemsLeadToTheShop()
    {
        using var p = new Play();
        // Tutorial 6 is left out of the list passed to Restart, and it is saved once the first
        // purchase is made.
        p.Restart("ResCurrent1=100 ResCurrent99=60", null, 8, 6, Enumerable.Range(0, 19).Where(t => t != 6));
        Assert.True(Play.Shown<TutorialPopup>());
        p.Run("click BtTutorialOK", "click BtMenu", "click BtTabUpgrade", "click BtBuyUpgrade2");
        Assert.False(Play.Shown<PopUpError>());
        p.Run("click BtBuyUpgrade1");
        Assert.True(PlayerPrefs.HasKey("Tutorial6"));
        Assert.Equal(0, Play.Res(1));

        p.Run("click BtBuyUpgrade1");
        // Upgrade 1 now costs 900 against 0 gold; paying the 45 gems asked leaves 60 − 45 = 15.
        Assert.Equal("45", Play.Label("Popups/PopupError(Clone)/LbCost"));
        p.Run("click BtPayGems");
        Assert.False(Play.Shown<PopUpError>());
        Assert.Equal(15, ResourceManager.Instance.GetResource(99).ValueCurrent);
        Assert.Equal(1, PlayerPrefs.GetInt("UpgradeBuy202"));
        Assert.Equal("1.00K", Play.Label(Ups + "1/m_LbCost"));

        p.Run("click BtBuyUpgrade1");
        Assert.Equal("50", Play.Label("Popups/PopupError(Clone)/LbCost"));
        p.Run("click BtPayGems");
        Assert.NotNull(Play.Find("Popups/PopupError(Clone)/BtGotoShop"));
        // 15 gems cannot pay the 50 asked, so gems are unchanged and the popup offers the shop
        // instead.
        Assert.Equal(15, ResourceManager.Instance.GetResource(99).ValueCurrent);
        p.Run("click BtGotoShop");
        Assert.False(Play.Shown<PopUpError>());
        Assert.NotNull(Play.Find("Canvas/Menu/Shop"));
        Assert.Null(Play.Find("Canvas/Menu/Upgrade"));

        // Near the list's end a row hides: the gems buy the upgrade once.
        p.Run("quit");
        p.Start();
        // Gems are set to 1e13, and upgrades 203 to 228 are saved as bought.
        p.Restart("ResCurrent99=1e13 " + string.Join(" ", Enumerable.Range(203, 26).Select(i => "UpgradeBuy" + i + "=1")), null, 8, 6);
        p.Run("click BtMenu", "click BtTabUpgrade", "click BtBuyUpgrade1", "click BtPayGems", "click BtBuyUpgrade4", "click BtPayGems");
        Assert.Equal(4, UpgradeManager.Instance.m_TotalUpgradeNum);
        Assert.Null(Play.Find(Ups + "4"));
    }
}
