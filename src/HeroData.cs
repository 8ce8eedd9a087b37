using System;
using static System.Globalization.CultureInfo;

/// <summary>
/// One cat: HeroClassSub 202 is the crew, 203 the rare cats drawn by gacha.
/// </summary>
public class HeroData
{
    private double costBase;
    private double costGrowth;

    public HeroData(string[] item)
    {
        Id = int.Parse(item[0], InvariantCulture);
        HeroClassMain = int.Parse(item[1], InvariantCulture);
        HeroClassSub = int.Parse(item[2], InvariantCulture);
        LevelBase = int.Parse(item[3], InvariantCulture);
        LevelCurrent = LevelBase;
        AtkBase = double.Parse(item[4], InvariantCulture);
        CostId = int.Parse(item[5], InvariantCulture);
        costBase = double.Parse(item[6], InvariantCulture);
        costGrowth = double.Parse(item[7], InvariantCulture);
        UpAtkRatio = 1;
    }

    public int Id { get; set; }
    public int HeroClassMain { get; set; }
    public int HeroClassSub { get; set; }
    public int LevelBase { get; set; }
    public int LevelCurrent { get; set; }
    public double AtkBase { get; set; }
    public int CostId { get; set; }

    public Word WordItem { get; set; }
    public UpgradeData UpgradeUnique { get; set; }
    public double UpAtkRatio { get; set; }
    /// <summary>
    /// Prestige bonus as a fraction: 0.5 adds half.
    /// </summary>
    public double UpPrestige { get; set; }
    public double DownCostRatio { get; set; }
    public double AtkFinal { get; set; }
    public double CostFinal { get; set; }
    public int LevelUp { get; set; }
    public bool IsEnoughResource { get; set; }

    /// <summary>
    /// A crew cat earns from its own level; a rare cat earns a share of the crew total.
    /// </summary>
    public void CalAtk(double crewTotal)
    {
        if (HeroClassSub == 202) {
            AtkFinal = AtkBase * LevelCurrent * UpAtkRatio * (1 + UpPrestige);
        } else {
            AtkFinal = crewTotal * AtkBase * LevelCurrent;
        }
    }

    /// <summary>
    /// Sums the cost of the next LevelUp levels, each growing from the base; BuyMax takes as many
    /// as money pays for, at least one.
    /// </summary>
    public void CalCost(TYPE_BUY type, double money)
    {
        int max = Math.Max(1, Common.MaxLevel - LevelCurrent);
        if (type == TYPE_BUY.Buy1) max = 1;
        if (type == TYPE_BUY.Buy10) max = Math.Min(max, 10);
        if (type == TYPE_BUY.Buy100) max = Math.Min(max, 100);
        double cost = costBase * Math.Pow(costGrowth, LevelCurrent) * (1 - DownCostRatio);
        LevelUp = 0;
        CostFinal = 0;
        while (LevelUp < max && (type != TYPE_BUY.BuyMax || LevelUp == 0 || CostFinal + cost <= money)) {
            CostFinal += cost;
            cost *= costGrowth;
            LevelUp++;
        }
        IsEnoughResource = money >= CostFinal;
    }
}
