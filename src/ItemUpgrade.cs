/*
 * Drives one row of the upgrade list. UpdateItem binds an UpgradeData to the row, or hides it when
 * given null. It then sets the icon, cost and localized text. CheckCost is called with the current
 * resource to enable the buy button and record how much is missing. Buy either buys directly or
 * opens the gem popup for the shortfall. That popup answers with a BUY_GEM event, which every row
 * receives and only the matching row completes. The row registers for BUY_GEM and UPDATE_WORD in
 * Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemUpgrade : MonoBehaviour, IListener {

    public Sprite m_SpriteUpCatAll;
    public Sprite m_SpriteUpSkill;
    public Sprite[] m_SpriteCat;
    public Image m_Icon;
    public Text m_LbName;
    public Text m_LbEffect;
    public Text m_LbCost;
    public MyButton m_BtBuy;
	public int m_IndexItem;

    [HideInInspector]
    public int m_IndexData = -1;
    UpgradeData m_UpgradeData;

    HeroData hero;

    #region Tách từ
    /// <summary>
    /// Placeholders in the localized templates: [Num] is replaced by EffectFinal, and
    /// [HeroCrew_Name] by the hero's item text.
    /// </summary>
    string type1 = "[Num]";
    string type2 = "[HeroCrew_Name]";
    #endregion
    void Start()
    {
        EventManager.Instance.AddListener(EVENT_TYPE.BUY_GEM, this);
        EventManager.Instance.AddListener(EVENT_TYPE.UPDATE_WORD, this);
    }

    /// <summary>
    /// Shortfall stored by CheckCost when the row is not affordable; Buy reads it to price the gem
    /// purchase.
    /// </summary>
    double misValue;
    #region Khởi tạo upgrade
    public void UpdateItem(UpgradeData up)
    {
        if (up != null)
        {
            gameObject.SetActive(true);
            m_UpgradeData = up;           
            // UpgradeOrder is 1-based, so order 1 gives index 0. Index 0 is also the row that
            // drives the tutorial.
            m_IndexData = m_UpgradeData.UpgradeOrder - 1;
            UpdateIcon();
            m_LbCost.text = Carry.Convert(m_UpgradeData.CostFinal);
            UpdateWord();
        }
        else
        {
            m_IndexData = -1;
            gameObject.SetActive(false);
        }
    }

    void UpdateIcon()
    {
        // Effect class 900 takes the skill sprite, and effect id 0 takes the all-heroes sprite.
        // Any other id uses m_SpriteCat[EffectId - 1], so id 3 picks m_SpriteCat[2]. It also
        // caches that hero, which UpdateWord needs for the name.
        if (m_UpgradeData.EffectClass == 900)
        {
            m_Icon.sprite = m_SpriteUpSkill;
        }
        else
        {
            if (m_UpgradeData.EffectId == 0)
            {
                m_Icon.sprite = m_SpriteUpCatAll;
            }
            else
            {
                m_Icon.sprite = m_SpriteCat[m_UpgradeData.EffectId - 1];
                hero = HeroManager.Instance.GetHero(m_UpgradeData.EffectId);
            }
        }        
    }
    public void Buy()
    {
        if (m_BtBuy.m_IsEnable)
        {
            // Buying the first row advances the running tutorial step; NextStep does nothing
            // unless a tutorial is active and unfinished.
            if (m_UpgradeData.UpgradeOrder == 1)
            {
                TutorialManager.Instance.NextStep();
            }
            BuyOneItem();
        }
        else
        {            
            // The gem offer only appears once tutorial 6 has been saved as done; before that a
            // disabled buy does nothing.
            if (PlayerPrefs.HasKey(Common.KeyTutorial + 6))
            {
				// Converts the missing amount into a gem price. For example, 250 missing at
				// m_ValueBuyGold 1000 gives 0.25, then 25 before Common.Floor.
				double gem =  misValue / HeroManager.Instance.m_ValueBuyGold;
				gem = gem * 100;
				gem = Common.Floor (gem);

				// The id and both classes are what OnEvent compares later to find this row again
				// when BUY_GEM is posted.
				BuyMissGold buyItem;
				buyItem.Id = m_UpgradeData.Id;
				buyItem.MainClass = m_UpgradeData.ClassMain;
				buyItem.SubClass = m_UpgradeData.ClassSub;
				UIManager.Instance.ShowMissGold(gem, misValue, buyItem);
				SoundScripts.Instance.PlayUpgrade();
            }           
        }
    }
    void BuyOneItem()
    {
        // Cost and cost id are read before BuyUpgrade runs, so the deduction below charges the
        // price shown when the button was pressed, even if the row's data is refreshed in between.
        double costValue        = m_UpgradeData.CostFinal;
        int costId              = m_UpgradeData.CostId;
        UpgradeManager.Instance.BuyUpgrade(m_UpgradeData);
        UpgradeManager.Instance.UpdateAfterBuy();
        // The notification uses the effect text still on the label, taken before UpgradeUI
        // refreshes this row.
        TopNotifi.Instance.ShowNotifi(m_LbEffect.text);
        UpgradeUI.Instance.UpdateItem(m_IndexData, m_IndexItem);
        ResourceManager.Instance.UpdateResourceValue(costId, -costValue);
        SoundScripts.Instance.PlayUpgrade();
    }
    public void OnEvent(EVENT_TYPE Event_Type, Component Sender, object Pram = null)
    {
        switch (Event_Type)
        {
            // Every row receives BUY_GEM; only the shown row whose id and both classes match completes
            // the purchase.
            case EVENT_TYPE.BUY_GEM:
                BuyMissGold buyItem = (BuyMissGold)Pram;
                if (m_IndexData != -1 && buyItem.Id == m_UpgradeData.Id && buyItem.MainClass == m_UpgradeData.ClassMain && buyItem.SubClass == m_UpgradeData.ClassSub)
                {
                    BuyOneItem();
                }
                break;
            case EVENT_TYPE.UPDATE_WORD:
                UpdateWord();
                break;
        }
    }
    #endregion

    #region Kiểm tra cost
    // Kiểm tra cost có đủ
    public bool CheckCost(ResourceData re)
    {
        // A hidden row reports false and leaves the button as it is.
        if (m_IndexData == -1)
        {
            return false;
        }
        if (re.ValueCurrent >= m_UpgradeData.CostFinal)
        {
            m_BtBuy.SetEnable(true);
            // The first row becoming affordable asks for tutorial 6; ShowTutorial ignores it once
            // that tutorial is saved or queued.
            if (m_UpgradeData.UpgradeOrder == 1)
            {
                TutorialManager.Instance.ShowTutorial(6);
            }
            return true;
        }
        else
        {
            // For example, a cost of 500 with 320 held stores 180 as the shortfall.
            misValue = m_UpgradeData.CostFinal - re.ValueCurrent;
            m_BtBuy.SetEnable(false);
            return false;
        }            
    }
    #endregion

    #region Mua tất cả
    // Có thể mua tất cả hay không?
    public bool CheckBuyAll(ResourceData res)
    {
        // Only answers the question; unlike CheckCost it does not touch the button or misValue.
        if (m_IndexData != -1 && res.ValueCurrent >= m_UpgradeData.CostFinal)
        {
            return true;
        }
        return false;
    }

    // Mua tất cả
    public void BuyAllItem(ResourceData res)
    {
        // Meant to follow a true CheckBuyAll. It subtracts the cost from the given ResourceData in
        // place, so a caller looping over rows sees the reduced balance on the next row.
        UpgradeManager.Instance.BuyUpgrade(m_UpgradeData);        
        res.ValueCurrent -= m_UpgradeData.CostFinal;
    }   
    #endregion

    #region Word
    Word wordName;
    Word wordEffect;    

    void UpdateWord()
    {
        // Skipped for hidden rows, so UPDATE_WORD events do not touch an unbound row.
        if (m_IndexData >= 0)
        {                       
            
            if (m_UpgradeData.EffectClass == 900)
            {
                m_LbName.text = WordManager.GetText(m_UpgradeData.WordName);
                m_LbEffect.text = WordManager.GetText(m_UpgradeData.WordEffect).Replace(type1, m_UpgradeData.EffectFinal.ToString());
            }
            else
            {
                if (m_UpgradeData.EffectId == 0)
                {
                    m_LbName.text = WordManager.GetText(m_UpgradeData.WordName);
                    m_LbEffect.text = WordManager.GetText(m_UpgradeData.WordEffect).Replace(type1, m_UpgradeData.EffectFinal.ToString());
                }
                else
                {
                    // Uses the hero cached by UpdateIcon. With the template "Boost [HeroCrew_Name]
                    // by [Num]%" and EffectFinal 20, the effect reads "Boost <hero text> by 20%".
                    string heroTxt = WordManager.GetText(hero.WordItem);
                    m_LbName.text = WordManager.GetText(m_UpgradeData.WordName).Replace(type2, heroTxt);
                    m_LbEffect.text = WordManager.GetText(m_UpgradeData.WordEffect).Replace(type1, m_UpgradeData.EffectFinal.ToString()).Replace(type2, heroTxt);
                }
            }
        }
    }
    #endregion
}
