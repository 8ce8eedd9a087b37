using static System.Globalization.CultureInfo;

public class ResourceData
{
    public ResourceData(string[] item)
    {
        // Needs five columns. Invariant culture makes a point the decimal mark on every device.
        Id = int.Parse(item[0], InvariantCulture);
        ValueCurrent = double.Parse(item[1], InvariantCulture);
        ValueFinal = double.Parse(item[2], InvariantCulture);
        ValueMax = double.Parse(item[3], InvariantCulture);
        ValueTotal = double.Parse(item[4], InvariantCulture);
    }

    /// <summary>
    /// 1 is gold, 99 gems.
    /// </summary>
    public int Id { get; set; }
    /// <summary>
    /// Holds 1 for gold and 99 for gems.
    /// </summary>
    public double ValueCurrent { get; set; }
    /// <summary>
    /// Earned since the last prestige.
    /// </summary>
    public double ValueFinal { get; set; }
    public double ValueMax { get; set; }
    public double ValueTotal { get; set; }
}
