public enum ATTENTION_TYPE
{
    Upgrade,
    Cat,
    Achivement,
    Shop
}
