using static System.Globalization.CultureInfo;

public class StageData
{
    public StageData(string[] item)
    {
        Id = int.Parse(item[0], InvariantCulture);
        ConditionId = int.Parse(item[1], InvariantCulture);
        ConditionFinal = double.Parse(item[2], InvariantCulture);
        IntervalTimeBase = float.Parse(item[3], InvariantCulture);
        IntervalTimeFinal = IntervalTimeBase;
        MobUpLimit = int.Parse(item[4], InvariantCulture);
    }

    public int Id { get; set; }
    /// <summary>
    /// The resource whose value earned since the last prestige finishes the stage.
    /// </summary>
    public int ConditionId { get; set; }
    public double ConditionFinal { get; set; }
    /// <summary>
    /// Seconds between two cats.
    /// </summary>
    public float IntervalTimeBase { get; set; }
    public float IntervalTimeFinal { get; set; }
    /// <summary>
    /// Most cats on the map at once.
    /// </summary>
    public int MobUpLimit { get; set; }
    public Word WordItem { get; set; }
}
