/// <summary>
/// Saved and passed as its int value, from 0 in this order.
/// </summary>
public enum TYPE_BUY
{
    Buy1,
    Buy10,
    Buy100,
    BuyMax
}
