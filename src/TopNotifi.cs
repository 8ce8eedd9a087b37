/// <summary>
/// The notice at the top of the screen.
/// </summary>
public class TopNotifi : NotifiUp
{
    private static TopNotifi instance = null;
    public static TopNotifi Instance
    {
        get { return instance; }
        set { }
    }

    void Awake()
    {
        instance = this;
    }

    public void ShowNotifi(string text)
    {
        Show(text);
    }
}
