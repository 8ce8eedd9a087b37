public enum LANGUAGE_TYPE
{
    EN,
    JP
}
