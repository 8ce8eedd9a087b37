using static System.Globalization.CultureInfo;

/// <summary>
/// Its int value is the Id of an achievement condition and the ConditionId of its tiers.
/// </summary>
public enum ACHI_TYPE
{
    Tap_Total,
    New_Total,
    Gold_Total,
    HeroCrew_Atk_Max,
    Hero_Max,
    Skill_Total,
    Upgrade_Total,
    TimePlayTotal
}

/// <summary>
/// The progress of one achievement type.
/// </summary>
public class MyAchivement
{
    public MyAchivement(string[] item)
    {
        Id = (ACHI_TYPE)int.Parse(item[0], InvariantCulture);
        ConditionFinal = double.Parse(item[1], InvariantCulture);
    }

    public ACHI_TYPE Id { get; set; }
    public double ConditionFinal { get; set; }
}
