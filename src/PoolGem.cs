/// <summary>
/// The coin pool for gems: its template's IdResource is gems.
/// </summary>
public class PoolGem : PoolCoin
{
    private static PoolGem instance = null;
    public static new PoolGem Instance
    {
        get { return instance; }
        set { }
    }

    protected override void Awake()
    {
        instance = this;
    }
}
