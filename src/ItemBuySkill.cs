/*
 * Lets the player pay 50 of resource 99 to reset the linked ItemSkill. Buying needs both isCanBuy,
 * which is set from outside through UpdateCanBuy, and at least 50 of the resource. Resource events
 * only re-evaluate the button while isCanBuy is true. After a purchase the item locks itself until
 * UpdateCanBuy(true) is called again.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemBuySkill : MonoBehaviour, IListener
{
	public MyButton m_BtBuy;
	private ResourceData m_ResCost;
	public ItemSkill m_Skill;
	private bool isCanBuy;

	// Use this for initialization
	private void Start ()
	{
		m_ResCost = ResourceManager.Instance.GetResource (99);
		EventManager.Instance.AddListener (EVENT_TYPE.UPDATE_RESOURCE, this);
	}
	public void OnEvent (EVENT_TYPE Event_Type, Component Sender, object Pram = null)
	{
		switch (Event_Type) {
		case EVENT_TYPE.UPDATE_RESOURCE:
			ResourceData res = Pram as ResourceData;
			if (res.Id == m_ResCost.Id && isCanBuy) {
				if (m_ResCost.ValueCurrent >= 50) {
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
			isCanBuy = false;
			m_BtBuy.SetEnable (false);
			m_Skill.ResetSkill ();
			ResourceManager.Instance.UpdateResourceValue (99, -50);
			SoundScripts.Instance.PlayUpgrade ();
		} else if (isCanBuy) {
			UIManager.Instance.ShowMissGem ();
			SoundScripts.Instance.PlayOpen ();
		}
	}
	public void UpdateCanBuy (bool b)
	{
		isCanBuy = b;
		if (isCanBuy) {
			if (m_ResCost.ValueCurrent >= 50) {
				m_BtBuy.SetEnable (true);
			} else {
				m_BtBuy.SetEnable (false);
			}
		} else {
			m_BtBuy.SetEnable (false);
		}
	}
}
