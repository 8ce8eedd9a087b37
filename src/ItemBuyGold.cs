/*
 * Offers a button that spends 100 of resource 99 and shows a coin burst worth ValueGet at the
 * button. The button's enabled flag tracks whether resource 99 holds at least 100. Start sets it,
 * and each UPDATE_RESOURCE event for that id refreshes it. BuyItem reads that flag to choose
 * between buying and the shortage message.
 */
using UnityEngine;
using UnityEngine.UI;
public class ItemBuyGold : MonoBehaviour, IListener
{
	public WordItemValue m_LbValueGet;
	public MyButton m_BtBuy;
	private ResourceData m_ResCost;
	/// <summary>
	/// Default payout until UpdateValue copies it from HeroManager.m_ValueBuyGold.
	/// </summary>
	private double ValueGet=1000;
	private bool isCanBuy;
	// Use this for initialization
	private void Start ()
	{
		m_ResCost = ResourceManager.Instance.GetResource (99);
		if (m_ResCost.ValueCurrent >= 100) {
			m_BtBuy.SetEnable (true);
		} else {
			m_BtBuy.SetEnable (false);
		}
		EventManager.Instance.AddListener (EVENT_TYPE.UPDATE_RESOURCE, this);
	}
	public void OnEvent (EVENT_TYPE Event_Type, Component Sender, object Pram = null)
	{
		switch (Event_Type) {
		case EVENT_TYPE.UPDATE_RESOURCE:
			ResourceData res = Pram as ResourceData;
			if (res.Id == m_ResCost.Id) {
				if (m_ResCost.ValueCurrent >= 100) {
					m_BtBuy.SetEnable (true);
				} else {
					m_BtBuy.SetEnable (false);
				}
			}
			break;
		}
	}
	public void BuyItem ()
	{
		if (m_BtBuy.m_IsEnable == true) {
			ResourceManager.Instance.UpdateResourceValue (99, -100);
			PoolCoin.Instance.Show(m_BtBuy.transform.position,ValueGet,false,10);
			SoundScripts.Instance.PlayUpgrade ();
		} else {
			UIManager.Instance.ShowMissGem ();
			SoundScripts.Instance.PlayOpen ();
		}
	}
	public void UpdateValue(){
		ValueGet = HeroManager.Instance.m_ValueBuyGold;
		m_LbValueGet.SetText (ValueGet);
	}
}
