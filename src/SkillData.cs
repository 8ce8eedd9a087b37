using static System.Globalization.CultureInfo;

public class SkillData
{
    public SkillData(string[] item)
    {
        Id = int.Parse(item[0], InvariantCulture);
        ActiveTimeFinal = float.Parse(item[1], InvariantCulture);
        CoolDownTimeFinal = float.Parse(item[2], InvariantCulture);
        EffectFinal = float.Parse(item[3], InvariantCulture);
    }

    public int Id { get; set; }
    public float ActiveTimeFinal { get; set; }
    public float CoolDownTimeFinal { get; set; }
    /// <summary>
    /// The fraction taken off the spawn interval while the skill runs.
    /// </summary>
    public float EffectFinal { get; set; }
}
