/*
 * Drives the hero list UI. On Start it prices every hero for the current buy mode and shows owned
 * heroes plus the first unowned crew hero. After that it keeps the ten crew upgrade buttons in
 * step with currency, buy mode and upgrade events. It opens detail popups and the gacha shop,
 * creating each from its prefab on first use and reusing it later. Gacha purchases are forwarded
 * to the reveal animation.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeroManagerUI : MonoBehaviour, IListener
{
    [SerializeField]
    ItemHero[] itemheros;
    [SerializeField]
    Sprite[] iconheros;

    TYPE_BUY m_TypeBuy;

    Word m_WordAllCat;
    [HideInInspector]
    public Word m_WordEffectUp;

    ResourceData resCost;

    //singleton
    static HeroManagerUI instance = null;

    public static HeroManagerUI Instance {
        get { return instance; }
        set { instance = value; }
    }

    void Awake()
    {
        // Each new instance replaces the static reference; nothing is destroyed.
        instance = this;
    }

    void Start()
    {
        resCost = ResourceManager.Instance.GetResource(1);
        m_WordAllCat = WordManager.GetWordById(2005);
        m_WordEffectUp = WordManager.GetWordById(2006);
        m_TypeBuy = TypeBuyScripts.m_Buy;
        bool isShowNextHero = false;
        for(int i = 0; i < itemheros.Length; i++) {
            HeroData hero = HeroManager.Instance.GetHeroWithIndex(i);
            hero.CalCost(m_TypeBuy, resCost.ValueCurrent);
            if (hero.LevelCurrent > 0) {
                itemheros[i].UpdateHeroData(hero, iconheros[i], true, i);
            } else {
                // Only the first unowned crew slot is shown as next to unlock; later unowned
                // heroes stay hidden.
                if (!isShowNextHero && i < 10) {//chưa show lần nào
                    isShowNextHero = true;
                    itemheros[i].UpdateHeroData(hero, iconheros[i], true, i);
                } else{
                    itemheros[i].UpdateHeroData(hero, iconheros[i],false, i);
                }
            }
        }

        EventManager.Instance.AddListener(EVENT_TYPE.UPDATE_RESOURCE, this);
        EventManager.Instance.AddListener(EVENT_TYPE.UPDATE_TYPEBUY, this);
        EventManager.Instance.AddListener(EVENT_TYPE.UPDATE_UPGRADE, this);

    }

    public void OnEvent(EVENT_TYPE Event_Type, Component Sender, object Pram = null)
    {
        switch (Event_Type) {

            case EVENT_TYPE.UPDATE_RESOURCE:
                UpdateResource((ResourceData)Pram);
                break;

            case EVENT_TYPE.UPDATE_TYPEBUY:
                // The event carries the buy type, boxed.
                TYPE_BUY type = (TYPE_BUY)Pram;
                ChangeTypeBuy(type);
                break;

            case EVENT_TYPE.UPDATE_UPGRADE:
                // A cost upgrade changes what the next level-up charges.
                UpdateCost();
                break;
        }
    }
    void ChangeTypeBuy(TYPE_BUY type)
    {
        // Picking the mode already in use recomputes nothing.
        if (type != m_TypeBuy) {
            m_TypeBuy = type;
            UpdateCost();
        }
    }

    void UpdateCost()
    {
        for (int i = 0; i < 10; i++) {
            itemheros[i].UpdateBtUpgrade(m_TypeBuy, resCost, true);
        }
    }

    void UpdateResource(ResourceData res)
    {
        // Only the currency the crew is paid in changes the buttons.
        if (res.Id != resCost.Id)
            return;
        for (int i = 0; i < 10; i++) {
            // In buy-max mode the amount depends on currency, so the buttons are recalculated on
            // every change of it.
            if(m_TypeBuy == TYPE_BUY.BuyMax)
                itemheros[i].UpdateBtUpgrade(m_TypeBuy,res, true);
            else
                itemheros[i].UpdateBtUpgrade(m_TypeBuy, res, false);
        }
    }

    public void HeroLvUp(int index, HeroData hero)
    {
        // Crew slots are unlocked and repriced; any other hero instead clears the cat attention
        // marker.
        if (index < 10) {
            itemheros[index].ActiveItem();
            itemheros[index].UpdateBtUpgrade(m_TypeBuy, resCost, true);
        }else {
            AttentionManager.Instance.HideAttention(ATTENTION_TYPE.Cat);
        }
        // Fixed buy modes are repriced here from the current currency; buy-max is left as it is.
        if(m_TypeBuy != TYPE_BUY.BuyMax)
            hero.CalCost(m_TypeBuy, resCost.ValueCurrent);
    }

    public void ShowNotifiUpCommon(double value)
    {
        // The [Num] placeholder in the upgrade text becomes the bonus as a percentage, placed
        // after the all-cats word.
        TopNotifi.Instance.ShowNotifi(WordManager.GetText(m_WordAllCat) + WordManager.GetText(m_WordEffectUp).Replace("[Num]",Carry.ConvertToPercent(value)));
    }

    public HeroDetail DetaillNormal;
    public HeroDetail DetailRare;
    bool m_IsCreateDetailNomal = false;
    bool m_IsCreateDetailGacha = false;

    /// <summary>
    /// Sub class 202 heroes use the normal popup, all others the rare one.
    /// </summary>
    public void ShowDetail(HeroData hero)
    {
        if(hero.HeroClassSub == 202) {
            if (!m_IsCreateDetailNomal) {
                m_IsCreateDetailNomal = true;
                // The prefab field is overwritten by the created instance, and the flag keeps
                // later calls reusing it instead of creating another.
                DetaillNormal = Instantiate(DetaillNormal);
                DetaillNormal.transform.SetParent(canvasParent,false);
            }
            DetaillNormal.Show(hero);
        } else {
            if (!m_IsCreateDetailGacha) {
                m_IsCreateDetailGacha = true;
                DetailRare = Instantiate(DetailRare);
                DetailRare.transform.SetParent(canvasParent, false);
            }
            DetailRare.Show(hero);
        }
        
    }

    public ItemGachaShop itemGachaShop;
    bool m_IsCreatePopupGachaShop = false;
    public ItemGachaShop m_ItemGachaShop;
    public Transform canvasParent;
    public void OnShowGachaShop()
    {
        if (!m_IsCreatePopupGachaShop) {
            m_IsCreatePopupGachaShop = true;
            m_ItemGachaShop = Instantiate(m_ItemGachaShop);
            m_ItemGachaShop.transform.SetParent(canvasParent,false);
        }
        m_ItemGachaShop.ShowGachaPopup();
    }
    public SpineGacha m_SpineGacha;
    public void BuyGacha(int id, HeroData hero)
    {
        m_SpineGacha.ShowGacha(id, hero);
    }

    public void Prestige()
    {
        for (int i = 0; i < 10; i++) {
            itemheros[i].Prestige();
        }
        // After each crew item is reset, slot 1 is made active again before costs are refreshed.
        itemheros[1].ActiveItem();
        UpdateCost();
    }
}
