using static System.Globalization.CultureInfo;

/// <summary>
/// One gacha draw and its price.
/// </summary>
public class GachaShop
{
    public GachaShop(string[] item)
    {
        // Needs three integer columns. Fewer throws an index error, and a non-integer throws a
        // format error.
        Id = int.Parse(item[0], InvariantCulture);
        CostId = int.Parse(item[1], InvariantCulture);
        CostFinal = int.Parse(item[2], InvariantCulture);
    }

    public int Id { get; set; }
    public int CostId { get; set; }
    public int CostFinal { get; set; }
}
