/*
 * List row for one hero: UpdateHeroData binds a HeroData and registers for UI refresh events, the
 * buttons call LevelUp and ShowDetail, and the owning list pushes resource changes through the
 * three-argument UpdateBtUpgrade. Level-ups change the shared HeroData in place and pass it on to
 * HeroManagerUI and HeroManager, and the gauge tracks progress from the unique upgrade's
 * ConditionCurrent toward ConditionFinal.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System.Text;

public class ItemHero : MonoBehaviour, IListener
{
    public MyButton m_BtUp;
    public RectTransform m_IconParent;
    public Transform posEffect1;
    public Transform posAttention;

    public Image m_Icon;
    public Text m_LbName;
    public Text m_LbLv;
    public Text m_LbAtk;
    public Text m_LbCost;
    public Text m_LbNumLvUp;
    public Image m_GaugeUpgrade;
    public NotifiUp ItemUpnotifi;
    public Image m_ImgIcon;//cat icon
    private HeroData heroData;

    private bool m_IsActive;
    private int Index;

    private void Start()
    {
    }

    public void UpdateHeroData(HeroData herodata ,Sprite icon,bool isactive,int index)
    {
        Index = index;
        m_ImgIcon.sprite = icon;
        heroData = herodata;
        m_IsActive = isactive;
        // Only heroes with HeroClassSub 202 get their button and gauge set up here; other rows
        // show just name, level and attack from this call.
        if (herodata.HeroClassSub == 202)
        {
            UpdateBtUpgrade();
            int levelbase = heroData.UpgradeUnique.ConditionCurrent;
            // Gauge fraction, e.g. level 15 between conditions 10 and 25 gives (15-10)/(25-10) =
            // 0.33.
            m_GaugeUpgrade.fillAmount = (float)(heroData.LevelCurrent - levelbase) / (heroData.UpgradeUnique.ConditionFinal - levelbase);
        }
        gameObject.SetActive(isactive);

        UpdateName();
        UpdateLv();

        EventManager.Instance.AddListener(EVENT_TYPE.UPDATE_UI_HERO, this);
        EventManager.Instance.AddListener(EVENT_TYPE.UPDATE_WORD, this);
    }

    public void OnEvent(EVENT_TYPE Event_Type, Component Sender, object Pram = null)
    {
        switch (Event_Type)
        {
            case EVENT_TYPE.UPDATE_UI_HERO:
                // Payload 0 means refresh the level labels on every row; a payload matching this
                // hero's id reactivates this row instead.
                int heroupdateid = (int)Pram;
                if (heroupdateid == 0)
                {
                    UpdateLv();
                }
                else if (heroupdateid == heroData.Id)
                {
                    ActiveItem();
                }
                break;
            case EVENT_TYPE.UPDATE_WORD:
                UpdateName();
                break;
        }
    }

    private void UpdateName(){
        m_LbName.text = WordManager.GetText(heroData.WordItem);
    }
    
    private void UpdateLv()
    {
        m_LbLv.text ="Lv " + heroData.LevelCurrent.ToString();
        m_LbAtk.text = Carry.Convert(heroData.AtkFinal);
    }

    public void UpdateBtUpgrade()
    {
        if (heroData.LevelCurrent >= Common.MaxLevel)
        {
            SetMaxLv();
        }
        else
        {
            SetCostValue();
            EnableUpgrade(heroData.IsEnoughResource);
        }
    }

    private void SetMaxLv()
    {
        m_BtUp.SetEnable(false);
        m_LbNumLvUp.gameObject.SetActive(false);
        m_LbCost.text = "0";
    }

    private void EnableUpgrade(bool isEnable)
    {
        m_BtUp.SetEnable(isEnable);
        // A still-locked cat (level 0) on an active row drives the Cat badge, placing it at this
        // row's posAttention.
        if(heroData.LevelCurrent == 0 && m_IsActive){
            if(isEnable){
                AttentionManager.Instance.ShowAttention(ATTENTION_TYPE.Cat,0,posAttention);
            }
            else{
                AttentionManager.Instance.HideAttention(ATTENTION_TYPE.Cat);
            }
        } 
        if(heroData.Id == 1 && heroData.LevelCurrent == 1 && isEnable) {
            TutorialManager.Instance.ShowTutorial(2);
        }
    }

    private void SetCostValue()
    {
        m_LbCost.text = Carry.Convert(heroData.CostFinal);
        // The multiplier label is hidden when a single level is bought; otherwise it shows e.g.
        // x10.
        if (heroData.LevelUp == 1)
        {
            m_LbNumLvUp.gameObject.SetActive(false);
        }
        else
        {
            m_LbNumLvUp.text = "x" + heroData.LevelUp;
            m_LbNumLvUp.gameObject.SetActive(true);
        }
    }

    public void ActiveItem()
    {
        m_IsActive = true;
        gameObject.SetActive(m_IsActive);
        UpdateLv();
    }
    
    public void LevelUp()
    {
        if(m_BtUp.m_IsEnable){
            TutorialManager.Instance.NextStep();
            // The price is captured before LvUp, which hands the hero to other managers, so the
            // deduction uses the cost shown on the button.
            double cost = heroData.CostFinal;
            LvUp();
            ResourceManager.Instance.UpdateResourceValue(heroData.CostId, -cost);
        }
    }

    private void LvUp()
    {
        if(heroData.Id == 1 && heroData.LevelCurrent >= 10){
            TutorialManager.Instance.ShowTutorial(18);
        }
        if(heroData.Id == 1 && PlayerPrefs.HasKey(Common.KeyTutorial+4)){
            TutorialManager.Instance.ShowTutorial(5);
        }

        // LevelCurrent grows by LevelUp and is clamped at Common.MaxLevel, e.g. 95 + 10 with a max
        // of 100 stops at 100; the previous level goes to CalUpgradeUnique.
        int lvProgress = heroData.LevelCurrent;
        heroData.LevelCurrent += heroData.LevelUp;
        if (heroData.LevelCurrent > Common.MaxLevel)
        {
            heroData.LevelCurrent = Common.MaxLevel;
        }

        // Reaching the unique upgrade's target level multiplies UpAtkRatio by the computed effect
        // and shows the large effect and the notice; other level-ups get the small effect.
        if (heroData.UpgradeUnique.ConditionFinal <= heroData.LevelCurrent)
        {
            double upeffect = HeroManager.Instance.CalUpgradeUnique(heroData, lvProgress);
            heroData.UpAtkRatio *= upeffect;

            EffectLvUp.Instance.ShowLvUpEffect(m_Icon.transform.position);
            SoundScripts.Instance.PlayCatUpgrade();
            ItemUpnotifi.Show(m_LbName.text + " " + WordManager.GetText(HeroManagerUI.Instance.m_WordEffectUp).Replace("[Num]", Carry.ConvertToPercent(upeffect)));
        }
        else
        {
            SoundScripts.Instance.PlayUpgrade();
            EffectLvUp.Instance.ShowLvUpEffect02(posEffect1);
        }

        HeroManagerUI.Instance.HeroLvUp(Index + 1, heroData);
        HeroManager.Instance.LvUpHero(heroData);

        // Recomputed after the managers have processed the level-up, so it uses whatever
        // ConditionCurrent and ConditionFinal they leave.
        int levelbase = heroData.UpgradeUnique.ConditionCurrent;
        m_GaugeUpgrade.fillAmount = (float)(heroData.LevelCurrent - levelbase) / (heroData.UpgradeUnique.ConditionFinal - levelbase);
    }

    /// <summary>
    /// Inactive rows ignore resource changes; isCalCost recalculates the cost for the buy type,
    /// otherwise only the affordability flag is refreshed against the current resource value.
    /// </summary>
    public void UpdateBtUpgrade(TYPE_BUY type, ResourceData res, bool isCalCost)
    {
        if (m_IsActive)
        {
            if (isCalCost)
            {
                heroData.CalCost(type,res.ValueCurrent);
            }
            else
            {
                heroData.IsEnoughResource = res.ValueCurrent >= heroData.CostFinal;
            }
            UpdateBtUpgrade();
        }
    }

    public void ShowDetail()
    {
        HeroManagerUI.Instance.ShowDetail(heroData);
        TutorialManager.Instance.NextStep();
    }

    public void Prestige()
    {
        // After prestige, a class 202 hero whose level dropped to 0 is hidden and marked inactive
        // until ActiveItem runs again.
        if(heroData.HeroClassSub == 202){
            int levelbase = heroData.UpgradeUnique.ConditionCurrent;
            m_GaugeUpgrade.fillAmount = (float)(heroData.LevelCurrent - levelbase) / (heroData.UpgradeUnique.ConditionFinal - levelbase);
            if (heroData.LevelCurrent == 0)
            {
                m_IsActive = false;
                gameObject.SetActive(false);
            }
        }
    }
}
