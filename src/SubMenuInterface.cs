/// <summary>
/// A menu or popup on UIManager's stack; only TypeMenu 1 closes on the back key.
/// </summary>
public interface SubMenuInterface
{
    int TypeMenu { get; set; }
    void OpenMenu();
    void CloseMenu();
}
