/*
 * Represents one gacha shop offer, chosen by Id. Start reads its price and currency and shows the
 * price. It enables the buy button only when the held amount covers the price and checks again on
 * each currency update. A purchase spends the cost, rolls a hero through GachaManager, starts the
 * reveal, raises that hero one level and refreshes the cat icons.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemGachaShop : MonoBehaviour, IListener
{
    public CatGacha[] lstIconCat;
    public Text m_LbGacha;
    public MyButton m_BtGacha;
    public int Id;

    GachaShop gacha;
    ResourceData res;

    public PopUpScripts popup;

    void Start()
    {
        GetGachaShop();
        EventManager.Instance.AddListener(EVENT_TYPE.UPDATE_RESOURCE, this);
    }

    public void OnEvent(EVENT_TYPE Event_Type, Component Sender, object Pram = null)
    {
        switch (Event_Type) {

            case EVENT_TYPE.UPDATE_RESOURCE:
                UpdateResource((ResourceData)Pram);
                break;
        }
    }
    void UpdateResource(ResourceData resData)
    {
        // Updates for any other resource are ignored.
        if (resData.Id == res.Id ) {
            if (res.ValueCurrent >= gacha.CostFinal)
                m_BtGacha.SetEnable(true);
            else
                m_BtGacha.SetEnable(false);
        }
    }

    void GetGachaShop()
    {
        gacha = GachaManager.Instance.GetGachaShop(Id);
        res = ResourceManager.Instance.GetResource(gacha.CostId);
        m_LbGacha.text = gacha.CostFinal.ToString();

        if (res.ValueCurrent >= gacha.CostFinal)
            m_BtGacha.SetEnable(true);
        else
            m_BtGacha.SetEnable(false);
    }

    public void BuyGacha()
    {
        if (m_BtGacha.m_IsEnable) {
            // The cost is taken before the roll.
            ResourceManager.Instance.UpdateResourceValue(res, -gacha.CostFinal);
            //rand hero by probability
            GachaData ga = GachaManager.Instance.GetGacha();
            // The rolled EffectId serves both as the hero Id and as the reveal's cat id.
            HeroData hero = HeroManager.Instance.GetHero(ga.EffectId);

            HeroManagerUI.Instance.BuyGacha(ga.EffectId, hero);
            
            HeroManager.Instance.LvUpHeroGacha(hero);
            UpdateLevelCat(hero.Id, hero.LevelCurrent);
        } else {
            UIManager.Instance.ShowMissGem();
        }
    }

    public void UpdateLevelCat(int id, int level)
    {
        //update level
        for (int i = 0; i < lstIconCat.Length; i++) {
            lstIconCat[i].SetLevelCat(id, level);
        }
    }

    public void ShowGachaPopup()
    {
        // Table entries 10 to 19 are the heroes shown as cat icons.
        for (int i = 10; i < 20; i++) {
            HeroData hero = HeroManager.Instance.GetHeroWithIndex(i);
            //update level
            UpdateLevelCat(hero.Id, hero.LevelCurrent);
        }
        popup.OnShowPopup();
    }
}
