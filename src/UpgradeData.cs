using static System.Globalization.CultureInfo;

/// <summary>
/// ClassSub 401: a cat's level milestone; 402: a milestone of the whole crew; 403: a shop upgrade.
/// </summary>
public class UpgradeData
{
    public UpgradeData(string[] item)
    {
        Id = int.Parse(item[0], InvariantCulture);
        ClassMain = int.Parse(item[1], InvariantCulture);
        ClassSub = int.Parse(item[2], InvariantCulture);
        EffectClass = int.Parse(item[3], InvariantCulture);
        EffectId = int.Parse(item[4], InvariantCulture);
        EffectStatus = item[5];
        EffectType = int.Parse(item[6], InvariantCulture);
        EffectFinal = float.Parse(item[7], InvariantCulture);
        ConditionFinal = int.Parse(item[8], InvariantCulture);
        CostId = int.Parse(item[9], InvariantCulture);
        CostFinal = double.Parse(item[10], InvariantCulture);
        IsBuy = int.Parse(item[11], InvariantCulture);
    }

    public int Id { get; set; }
    public int ClassMain { get; set; }
    public int ClassSub { get; set; }
    /// <summary>
    /// 900 is the skill; otherwise the class of the cats it acts on.
    /// </summary>
    public int EffectClass { get; set; }
    /// <summary>
    /// 0 for every crew cat; otherwise a cat id, or the skill id.
    /// </summary>
    public int EffectId { get; set; }
    /// <summary>
    /// "Atk", "Cost" or "Active_Time".
    /// </summary>
    public string EffectStatus { get; set; }
    public int EffectType { get; set; }
    public float EffectFinal { get; set; }
    /// <summary>
    /// The level a milestone needs.
    /// </summary>
    public int ConditionFinal { get; set; }
    public int CostId { get; set; }
    public double CostFinal { get; set; }
    public int IsBuy { get; set; }

    /// <summary>
    /// The previous milestone's level.
    /// </summary>
    public int ConditionCurrent { get; set; }
    public float EffectCurrent { get; set; }
    public int UpgradeOrder { get; set; }
    public Word WordName { get; set; }
    public Word WordEffect { get; set; }
}
