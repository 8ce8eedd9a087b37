/*
 * Loads upgrade rows from a CSV resource and splits them by ClassSub into unique (401), common
 * (402) and shop (403) sets, keeping bought flags and purchase counters in PlayerPrefs.
 * LoadInAwake must run before any query, because every other method reads the arrays it builds.
 * Shop upgrades are sorted by cost and numbered so GetUpgrade can walk to the next unbought one.
 * BuyUpgrade saves one flag, UpdateAfterBuy saves the counters, and Prestige clears common and
 * shop purchases.
 */
using UnityEngine;

public class UpgradeManager : MonoBehaviour {
	
	private static UpgradeManager instance = null;
	public static UpgradeManager Instance { get { return instance; } set {} }
	
	private UpgradeData[] upgrades;
	private UpgradeData[] upgradeShops;
	private UpgradeData[] upgradeUnique;
	private UpgradeData[] upgradeCommon;

	[HideInInspector]
	public int m_TotalUpgradeNum;
	[HideInInspector]
	public int m_FinalUpgradeNum;
	[HideInInspector]
	public int m_MaxUpgradeNum;
	string KeyUpgradeBuy = "UpgradeBuy";
	string KeyUpgradeTotalNum = "TotalUpgradeNum";
	string KeyUpgradeFinalNum = "FinalUpgradeNum";
	string KeyUpgradeMaxNum = "MaxUpgradeNum";


	/// <summary>
	/// LoadCsv builds the arrays the later steps read. SortData then fixes shop positions and
	/// UpgradeOrder before the saved flags are applied.
	/// </summary>
	public void LoadInAwake()
	{
		LoadCsv();
		SortData();
		CheckUpgradeShop();
		LoadNumBuy();
	}
	
	/// <summary>
	/// Row 0 is a header and is skipped, so 11 lines give 10 upgrades. Trailing line breaks are
	/// dropped first.
	/// </summary>
	void LoadCsv()
	{
		TextAsset bindata = Resources.Load("CSV/mst_Upgrade") as TextAsset;
		string[] data = bindata.text.TrimEnd().Split("\n"[0]);
		int count = data.Length - 1;
		upgrades = new UpgradeData[count];
		
		int cUnique = 0;
		int cCommon = 0;
		int cShop = 0;
		// This first pass only counts each class, so the three arrays can be sized exactly;
		// LoadToUPgrade then fills them in CSV order.
		for(int t = 1; t< data.Length ; t++) {
			string[] row = data[t].Split(',');
			UpgradeData upData = new UpgradeData(row);
			upgrades[t - 1] = upData;

			if(upData.ClassSub == 401) cUnique++;
			if(upData.ClassSub == 402) cCommon++;
			if(upData.ClassSub == 403) cShop++;

		}
		upgradeShops = new UpgradeData[cShop];
		upgradeUnique = new UpgradeData[cUnique];
		upgradeCommon = new UpgradeData[cCommon];

		LoadToUPgrade();
	}

	void LoadToUPgrade()
	{
		int unique = 0;
		int common = 0;
		int shop = 0;
		for(int i=0; i< upgrades.Length; i++) {
			UpgradeData upData = upgrades[i];
			if(upData.ClassSub == 401) {
				upgradeUnique[unique] = upData;
				unique++;
			}
			if(upData.ClassSub == 402) {
				upgradeCommon[common] = upData;
				common++;
			}
			if(upData.ClassSub == 403) {
				upgradeShops[shop] = upData;
				shop++;
			}
		}
	}

	void SortData()
	{
		// Exchange sort ascending by CostFinal, after which UpgradeOrder is the 1-based position:
		// costs 30, 10, 20 become 10, 20, 30 with orders 1, 2, 3.
		for(int i = 0; i < upgradeShops.Length - 1; i++) {
			for(int j = i + 1; j< upgradeShops.Length; j++) {
				if(upgradeShops[i].CostFinal > upgradeShops[j].CostFinal) {
					UpgradeData upg = upgradeShops[i];
					upgradeShops[i] = upgradeShops[j];
					upgradeShops[j] = upg;
				}
			}
		}
		for(int i = 0; i < upgradeShops.Length; i++) {
			upgradeShops[i].UpgradeOrder = i + 1;
		}

	}
	
	
	
	void CheckUpgradeShop()
	{
		for(int i = 0 ;i< upgradeShops.Length; i++) {
			LoadBuyUpgrade(upgradeShops[i]);
			// A saved purchase reapplies its effect at load: EffectClass 900 goes to SkillManager,
			// and any other class goes to HeroManager.
			if(upgradeShops[i].IsBuy == 1) {
				if(upgradeShops[i].EffectClass == 900) {
					SkillManager.Instance.UpdateUpgradeValue(upgradeShops[i]);
				} else {
					HeroManager.Instance.UpdateUpgradeValue(upgradeShops[i]);
				}
			}
			if(upgradeShops[i].EffectClass == 900) {
				upgradeShops[i].WordName = WordManager.GetWordById(3007);
				upgradeShops[i].WordEffect = WordManager.GetWordById(3008);
			} else if(upgradeShops[i].EffectId == 0) {
				upgradeShops[i].WordName = WordManager.GetWordById(3005);
				upgradeShops[i].WordEffect = WordManager.GetWordById(3006);
			} else {
				upgradeShops[i].WordName = WordManager.GetWordById(3003);
				upgradeShops[i].WordEffect = WordManager.GetWordById(3004);
			}
			
		}
	}



	//Save
	void SaveNumBuy()
	{
		PlayerPrefs.SetInt(KeyUpgradeTotalNum, m_TotalUpgradeNum);
		PlayerPrefs.SetInt(KeyUpgradeFinalNum, m_FinalUpgradeNum);
		PlayerPrefs.SetInt(KeyUpgradeMaxNum, m_MaxUpgradeNum);
	}

	void SaveUpgrade(UpgradeData upgrade)
	{
		// The key is the prefix plus Id, so Id 5 is stored under UpgradeBuy5. LoadBuyUpgrade keeps
		// the CSV value when no key exists.
		PlayerPrefs.SetInt(KeyUpgradeBuy + upgrade.Id, upgrade.IsBuy);
	}
	void LoadBuyUpgrade(UpgradeData upgrade)
	{
		if(PlayerPrefs.HasKey(KeyUpgradeBuy + upgrade.Id)) {
			upgrade.IsBuy = PlayerPrefs.GetInt(KeyUpgradeBuy + upgrade.Id);
		}
	}

	void LoadNumBuy()
	{
		m_TotalUpgradeNum = PlayerPrefs.GetInt(KeyUpgradeTotalNum);
		m_FinalUpgradeNum = PlayerPrefs.GetInt(KeyUpgradeFinalNum);
		m_MaxUpgradeNum = PlayerPrefs.GetInt(KeyUpgradeMaxNum);
	}


	void Awake() {
		if(instance == null) {
			instance = this;
			DontDestroyOnLoad(gameObject);
		} else {
			DestroyImmediate(this);
		}
	}


	/// <summary>
	/// Multiplies the EffectFinal of every unique upgrade whose ConditionFinal lies in (oldLevel,
	/// currentLevel]. For example, thresholds 10 and 25 with levels 5 to 25 multiply both, and no
	/// match returns 1.
	/// </summary>
	public double GetValueUpgradeUnique(int oldLevel, int currentLevel)
	{
		double eff = 1;
		for(int i = 0 ;i< upgradeUnique.Length; i++) {
			if(upgradeUnique[i].ConditionFinal > oldLevel && upgradeUnique[i].ConditionFinal <= currentLevel) {
				eff *= upgradeUnique[i].EffectFinal;
			}
		}
		return eff;
	}

	/// <summary>
	/// Returns the first unique upgrade in CSV order with ConditionFinal above level, setting
	/// ConditionCurrent to the previous threshold (0 for the first). Past every threshold it
	/// returns the last one with ConditionCurrent 0.
	/// </summary>
	public UpgradeData GetNextUpgradeUnique(int level)
	{
		for(int i = 0; i < upgradeUnique.Length; i++) {
			if(upgradeUnique[i].ConditionFinal > level) {
				if(i == 0) {
					upgradeUnique[i].ConditionCurrent = 0;
				} else {
					upgradeUnique[i].ConditionCurrent = upgradeUnique[i-1].ConditionFinal;
				}
				return upgradeUnique[i];
			}
		}
		upgradeUnique[upgradeUnique.Length - 1].ConditionCurrent = 0;
		return upgradeUnique[upgradeUnique.Length - 1];
	}


	public UpgradeData GetNextUpgradeCommon()
	{
		for(int i = 0; i < upgradeCommon.Length; i++) {
			if(upgradeCommon[i].IsBuy == 0) {
				return upgradeCommon[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Marks every unbought common upgrade with ConditionFinal up to minlevel as bought and
	/// multiplies in its effect, so each one counts once until Prestige. These flags are not
	/// written to PlayerPrefs.
	/// </summary>
	public double GetValueUpgradeCommon(int minlevel)
	{
		double eff = 1;
		for(int i = 0; i < upgradeCommon.Length; i++) {
			if(upgradeCommon[i].IsBuy == 0 && upgradeCommon[i].ConditionFinal <= minlevel) {
				upgradeCommon[i].IsBuy = 1;
				eff *= upgradeCommon[i].EffectFinal;
			}
		}
		return eff;
	}

	
	/// <summary>
	/// The counters change on each purchase but are saved only by UpdateAfterBuy. m_MaxUpgradeNum
	/// keeps the highest m_FinalUpgradeNum reached, since Prestige resets only the latter.
	/// </summary>
	public void BuyUpgrade(UpgradeData up) {
		m_TotalUpgradeNum ++;
		m_FinalUpgradeNum ++;
		if(m_MaxUpgradeNum < m_FinalUpgradeNum) {
			m_MaxUpgradeNum = m_FinalUpgradeNum;
		}
		up.IsBuy = 1;
		SaveUpgrade(up);
		EventManager.Instance.PostNotification(EVENT_TYPE.UPDATE_UPGRADE, this, up);
	}

	public void UpdateAfterBuy()
	{
		SaveNumBuy();
		EventManager.Instance.PostNotification(EVENT_TYPE.UPDATE_UPGRADE, this, null);
		AchivementManager.Instance.UpdateValue(ACHI_TYPE.Upgrade_Total, m_TotalUpgradeNum);
	}

	/// <summary>
	/// Returns the first unbought shop upgrade at position index or later, or null when index is
	/// past the end or all remaining upgrades are bought.
	/// </summary>
	public UpgradeData GetUpgrade(int index) {
		if(index >= upgradeShops.Length) return null;
		for(int i = index ;i< upgradeShops.Length; i++) {
			if(upgradeShops[i].IsBuy == 0) {
				return upgradeShops[i];
			}
		}
		return null;
	}


	public void Prestige()
	{
		for(int i = 0; i < upgradeCommon.Length; i++) {
			upgradeCommon[i].IsBuy = 0;
		}
		for(int i=0 ;i< upgradeShops.Length; i++) {
			if(upgradeShops[i].IsBuy == 1){
				upgradeShops[i].IsBuy = 0;
				SaveUpgrade(upgradeShops[i]);
			}
		}
		// Only m_FinalUpgradeNum is reset; m_TotalUpgradeNum and m_MaxUpgradeNum carry across
		// prestiges.
		m_FinalUpgradeNum = 0;
		SaveNumBuy();
		UpgradeUI.Instance.Prestige();
	}
	
}
