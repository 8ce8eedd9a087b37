/// <summary>
/// Names the upgrade whose missing gold is paid with gems.
/// </summary>
public struct BuyMissGold
{
    public int Id;
    public int MainClass;
    public int SubClass;
}
