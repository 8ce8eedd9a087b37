/*
 * Fills a fixed row of upgrade slots with the next unbought shop upgrades. It enables a buy-all
 * button and an attention badge when any slot is affordable with resource 1. It rechecks costs on
 * each resource update, and after a buy-all it refills the slots and saves counters through
 * UpgradeManager.
 */
using UnityEngine;

public class UpgradeUI : MonoBehaviour, IListener {

	private static UpgradeUI instance = null;
	public static UpgradeUI Instance { get { return instance; } set {} }

	[SerializeField]
	MyButton m_BtBuyAll;
	[SerializeField]
	ItemUpgrade[] m_Items;
	
	int m_NumUnlockables = 0;
	Word m_WordBuyItem;
	ResourceData m_ResourceCost;
	
	void Awake() {
		instance = this;
	}
	
	void Start () {
		m_ResourceCost = ResourceManager.Instance.GetResource(1);
		m_WordBuyItem = WordManager.GetWordById(3009);
		
		UpdateItem(0, 0);
		UpdateResource(m_ResourceCost);
		EventManager.Instance.AddListener(EVENT_TYPE.UPDATE_RESOURCE, this);
	}
	
	
	public void OnEvent(EVENT_TYPE Event_Type, Component Sender, object Pram = null) {
		switch(Event_Type) {
			case EVENT_TYPE.UPDATE_RESOURCE:
				ResourceData res = (ResourceData) Pram;
				if(res.Id  == m_ResourceCost.Id) {
					UpdateResource(res);
				}
				break;
		}
	}
	
	public void UpdateResource(ResourceData res)
	{
		// Counts the slots whose CheckCost passes; a count above zero enables buy-all and shows
		// the badge with that count.
		m_NumUnlockables = 0;
		for(int i = 0; i < m_Items.Length; i++) {
			if(m_Items[i].CheckCost(res)) {
				m_NumUnlockables ++;
			}
		}
		if(m_NumUnlockables > 0) {
			m_BtBuyAll.SetEnable(true);
			AttentionManager.Instance.ShowAttention(ATTENTION_TYPE.Upgrade, m_NumUnlockables, null);
		} else {
			m_BtBuyAll.SetEnable(false);
			AttentionManager.Instance.HideAttention(ATTENTION_TYPE.Upgrade);
		}
	}
	public void BuyAll()
	{
		
		int lastBuyIndex = 0;
		int upNum = 0;
		for(int i = 0; i< m_Items.Length; i++) {
			if(m_Items[i].CheckBuyAll(m_ResourceCost)) {
				upNum++;
				lastBuyIndex = m_Items[i].m_IndexData;
				m_Items[i].BuyAllItem(m_ResourceCost);
			}
		}
		// Sound, counter save, notification and slot refresh run once per batch, and only when
		// something was bought. The [Num] token in the message becomes the count.
		if(upNum > 0) {
			SoundScripts.Instance.PlayUpgrade();
			UpgradeManager.Instance.UpdateAfterBuy();
			TopNotifi.Instance.ShowNotifi(WordManager.GetText(m_WordBuyItem).Replace("[Num]", upNum.ToString()));
			UpdateItem(lastBuyIndex + 1, 0);
			ResourceManager.Instance.UpdateResourceValue(m_ResourceCost, 0);
		}
	}


	public void UpdateItem(int indexData, int indexItem)
	{
		int index = indexData;
		for(int i = indexItem; i< m_Items.Length; i++) {
			UpgradeData upgrade = UpgradeManager.Instance.GetUpgrade(index);
			if(upgrade != null) {
				m_Items[i].UpdateItem(upgrade);
				// UpgradeOrder is the 1-based position, so the next slot searches from the
				// position after this upgrade: with position 1 bought, the slots get positions 0,
				// 2 and 3. Once GetUpgrade returns null, the remaining slots are cleared.
				index = upgrade.UpgradeOrder;
			} else {
				for(int j = i; j < m_Items.Length; j++) {
					m_Items[j].UpdateItem(null);
				}
				break;
			}
		}
	}


	public void Prestige()
	{
		UpdateItem(0, 0);
	}
}
