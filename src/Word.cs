/// <summary>
/// One row of the word table; a default Word has null texts.
/// </summary>
public struct Word
{
    public int Id;
    public int Category;
    public int IdCategory;
    public string En;
    public string JP;
}
