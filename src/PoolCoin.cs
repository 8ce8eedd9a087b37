using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Flies coins from a point to the counter on screen; each coin credits its share on arrival.
/// PoolGem is the same pool with its own template and counter.
/// </summary>
public class PoolCoin : MonoBehaviour
{
    public CoinScripts m_Coin;
    public Transform m_Target;
    private List<CoinScripts> coins = new List<CoinScripts>();

    private static PoolCoin instance = null;
    public static PoolCoin Instance
    {
        get { return instance; }
        set { }
    }

    protected virtual void Awake()
    {
        instance = this;
    }

    public void Show(Vector2 position, double value, bool isTop = false, int count = 1)
    {
        Vector2 end = m_Target.position;
        for (int i = 0; i < count; i++) {
            CoinScripts coin = coins.Find(c => !c.gameObject.activeSelf);
            if (coin == null) {
                coin = Instantiate(m_Coin);
                coins.Add(coin);
            }
            // Random control points spread the coins so they don't fly as one.
            Vector2 st = position + new Vector2(Random.Range(-1f, 1f), Random.Range(0.5f, 1.5f));
            Vector2 et = end + new Vector2(Random.Range(-1f, 1f), -1f);
            coin.Move(MyBezier.GetPath(position, st, et, end), value / count, isTop);
        }
    }
}
