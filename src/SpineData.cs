using static System.Globalization.CultureInfo;

/// <summary>
/// A cat's four wait animations (seconds, looped or not) and how long its tap animation plays.
/// </summary>
public class SpineData
{
    public SpineData(string[] item)
    {
        Time1 = float.Parse(item[0], InvariantCulture);
        Loop1 = item[1] == "1";
        Time2 = float.Parse(item[2], InvariantCulture);
        Loop2 = item[3] == "1";
        Time3 = float.Parse(item[4], InvariantCulture);
        Loop3 = item[5] == "1";
        Time4 = float.Parse(item[6], InvariantCulture);
        Loop4 = item[7] == "1";
        TimeDelete = float.Parse(item[8], InvariantCulture);
    }

    public float Time1 { get; set; }
    public bool Loop1 { get; set; }
    public float Time2 { get; set; }
    public bool Loop2 { get; set; }
    public float Time3 { get; set; }
    public bool Loop3 { get; set; }
    public float Time4 { get; set; }
    public bool Loop4 { get; set; }
    public float TimeDelete { get; set; }
}
