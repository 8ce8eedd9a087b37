/*
 * Plays two features end to end through Play's commands. The first test covers the tap-total
 * achievement: cat taps are repeated until the 100-tap tier is met, then collected for gems and
 * checked again after a restart. The second covers the merchant: its video doubles gold per tap,
 * and a countdown survives restarts and brings the merchant back when it ends during play. Both
 * tests check labels, resources and saved values rather than internals.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>J13 achievements, J14 the cat merchant.</summary>
public class AchievementMerchantTests
{
    const string Taps = "Popups/PopupAchievement/Tap_Total/";

    [Fact]
    public void CollectingTheTapTierPaysGemsAndMovesToTheNext()
    {
        using var p = new Play();
        p.Restart();
        // Ten waits of 3 s let cats appear so TapCats has something to hit, and the total must
        // stay between 1 and 99 so the first tier of 100 is not met yet.
        for (int i = 0; i < 10; i++)
            p.Run("wait 3");
        p.TapCats();
        int n = GenerateCatAuto.Instance.ToTalTap;
        Assert.InRange(n, 1, 99);
        p.Run("click BtAchievement");
        Assert.Equal(n + "/100", Play.Label(Taps + "m_LbValue"));
        Assert.Null(Play.Find("Canvas/BtAchievement/Badge"));
        p.Run("click BtAchievementClose");

        // Capped at 300 rounds so the test still ends if taps stop being counted.
        for (int i = 0; i < 300 && GenerateCatAuto.Instance.ToTalTap < 100; i++) {
            p.Run("wait 3");
            p.TapCats();
        }
        Assert.NotNull(Play.Find("Canvas/BtAchievement/Badge"));
        p.Run("click BtAchievement", "click BtCollectTap_Total", "wait 3");
        // Resource 99 is gems: the first tier pays 5, and the row then moves to a 1.00K target
        // that pays 10.
        Assert.Equal(5, Play.Res(99));
        Assert.Equal(1, Play.Find(Taps + "Stars").GetComponent<StarScripts>().NumStar);
        Assert.EndsWith("/1.00K", Play.Label(Taps + "m_LbValue"));
        Assert.Equal("10", Play.Label(Taps + "m_LbValueCollect"));
        Assert.Null(Play.Find("Canvas/BtAchievement/Badge"));
        // A collect before the 1.00K target is met pays nothing, so gems stay at 5.
        p.Run("click BtCollectTap_Total", "wait 3");
        Assert.Equal(5, Play.Res(99));

        // After the restart the star and next target must come back from saved state.
        p.Restart();
        p.Run("click BtAchievement");
        Assert.Equal(1, Play.Find(Taps + "Stars").GetComponent<StarScripts>().NumStar);
        Assert.EndsWith("/1.00K", Play.Label(Taps + "m_LbValue"));
    }

    [Fact]
    public void MerchantVideoDoublesGoldForFourHours()
    {
        using var p = new Play();
        p.Restart();
        p.Stages(9);
        p.Restart();
        Vector3 at = Play.Find("Merchant").transform.position;
        // Invariant formatting writes the coordinates with a dot in any culture.
        p.Run(System.FormattableString.Invariant($"tap {at.x} {at.y}"));
        Assert.True(Play.Shown<CatMarchantPopup>());
        p.Run("click BtWatchVideo", "wait 6");
        Assert.Null(Play.Find("Merchant"));
        Assert.StartsWith("03:59:", Play.Label("Canvas/Top/TimeMerchant/LbTime"));

        double gold = Play.Res(1);
        int taps = GenerateCatAuto.Instance.ToTalTap;
        p.TapCats();
        p.Run("wait 8");
        Assert.True(GenerateCatAuto.Instance.ToTalTap > taps);
        // Cat 1 earns 1 a tap: each tap pays 2.
        Assert.Equal(2 * (GenerateCatAuto.Instance.ToTalTap - taps), Play.Res(1) - gold);

        // The countdown reads 03:58 after this restart, one minute below the 03:59 seen before it,
        // and the merchant stays hidden.
        p.Restart("", 60);
        Assert.True(ResourceManager.Instance.m_IsMarchant);
        Assert.StartsWith("03:58:", Play.Label("Canvas/Top/TimeMerchant/LbTime"));
        Assert.Null(Play.Find("Merchant"));

        // A countdown that ends in play brings the merchant back, stops (its hidden label stays at zero) and is kept as ended.
        p.Restart("TimeMarchant=8");
        Assert.Null(Play.Find("Merchant"));
        // Eight seconds match the TimeMarchant of 8 saved just above.
        p.Run("wait 8");
        Assert.NotNull(Play.Find("Merchant"));
        Assert.False(ResourceManager.Instance.m_IsMarchant);
        p.Run("wait 3");
        // The label is matched by path over every object, and Single requires exactly one object
        // with that path.
        Assert.Equal("00:00:00", Engine.Objects().Single(g => Engine.PathOf(g) == "Canvas/Top/TimeMerchant/LbTime").GetComponent<Text>().text);
        p.Restart();
        Assert.NotNull(Play.Find("Merchant"));
    }
}
