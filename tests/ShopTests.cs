/*
 * Tests the shop's three ways to get resources: a rewarded video for gems, gem packs bought
 * in-app, and gold bought with gems. Calls on RewardedVideoRequester and UM_InAppPurchaseManager
 * decide whether the next ad or purchase succeeds. Results are read from the printed lines and
 * from resources 99 (gems) and 1 (gold).
 */
using FyberPlugin;
using Xunit;

/// <summary>J15 free gems for a video, J16 the gem store, J17 gold for gems.</summary>
public class ShopTests
{
    [Fact]
    public void VideoPaysTenGemsThenLocksTheButton()
    {
        using var p = new Play();
        p.Restart();
        p.Stages(2);
        p.Run("click BtMenu", "click BtTabShop");
        // The next video load fails, so an error notice appears and no gems are paid.
        RewardedVideoRequester.FailNextRequest(false);
        Assert.Contains("label Canvas/Notice/lb: Error Load video ads", p.Run("click BtFreeGems", "wait 8"));
        Assert.Equal(0, Play.Res(99));

        // The second try pays 10 gems and starts a countdown whose label starts with 14:5.
        string[] seen = p.Run("click BtFreeGems", "wait 8");
        Assert.Contains("video ad finished", seen);
        Assert.Equal(10, Play.Res(99));
        Assert.StartsWith("14:5", Play.Label("Canvas/Menu/Shop/ShopVideo/m_LbTimeShowAds"));
        // While the countdown runs, a click requests no ad.
        Assert.DoesNotContain("video ad requested", p.Run("click BtFreeGems", "wait 8"));
        Assert.Equal(10, Play.Res(99));

        // The countdown survives a restart and the button stays disabled.
        p.Restart();
        p.Run("click BtMenu", "click BtTabShop");
        Assert.StartsWith("14:", Play.Label("Canvas/Menu/Shop/ShopVideo/m_LbTimeShowAds"));
        Assert.False(Play.Find("Canvas/Menu/Shop/ShopVideo/BtFreeGems").GetComponent<MyButton>().m_IsEnable);
    }

    [Fact]
    public void StorePaysOnlyAPaidPurchase()
    {
        using var p = new Play();
        p.Restart();
        p.Run("click BtMenu", "click BtTabShop");
        // An unpaid purchase prints "not paid" and "buy fail" and gives nothing.
        string[] seen = p.Run("click BtGemPack1", "wait 3");
        Assert.Contains("store: purchase 1 not paid", seen);
        Assert.Contains("label Canvas/Notice/lb: buy fail", seen);
        Assert.Equal(0, Play.Res(99));

        // PayNextPurchase("2") lets pack 2 succeed: 550 gems and totalBuy 1, both kept by the
        // save.
        UM_InAppPurchaseManager.PayNextPurchase("2");
        p.Run("click BtGemPack2", "wait 3");
        Assert.Equal(550, Play.Res(99));
        Assert.Equal(1, ShopScripts.Instance.totalBuy);

        p.Restart();
        Assert.Equal(1, ShopScripts.Instance.totalBuy);
        Assert.Equal(550, Play.Res(99));
    }

    [Fact]
    public void HundredGemsBuyTheShownGold()
    {
        using var p = new Play();
        p.Restart();
        // With no gems the gold purchase shows the go-to-shop error and pays no gold.
        p.Run("click BtMenu", "click BtTabShop", "click BtBuyGold");
        Assert.Contains("BtGotoShop", p.Run("buttons"));
        Assert.Equal(0, Play.Res(1));

        p.Run("click BtErrorClose", "click BtCloseMenu", "click BtSettings", "click BtGetGem", "click BtSettingsClose", "click BtMenu", "click BtTabShop");
        // The label is word 7009 with [Num] replaced by the shortened m_ValueBuyGold; buying takes
        // 100 gems and pays exactly that amount.
        double gold = HeroManager.Instance.m_ValueBuyGold;
        Assert.Equal(WordManager.GetText(WordManager.GetWordById(7009)).Replace("[Num]", Carry.Convert(gold)), Play.Label("Canvas/Menu/Shop/ShopGold/LbValueGet"));
        p.Run("click BtBuyGold", "wait 3");
        Assert.Equal(900, Play.Res(99));
        Assert.Equal(gold, Play.Res(1));
    }
}
