/*
 * Runs the shared error popup for a missing resource. ShowMissGold offers to cover a gold
 * shortfall with gems. If there are not enough gems, pressing buy switches the same popup to a
 * message that leads to the shop. On a successful buy it charges the gems and posts BUY_GEM with
 * the stored BuyMissGold, which lets the matching upgrade row finish its purchase. UIManager
 * creates it once and reuses it.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopUpError : MonoBehaviour {

    public PopUpScripts popup;
    public Text lbContent;
    public Text lbTitle;
    public MyButton BtBuyGold;
    public GameObject BtGotoShop;
    public Text LbCost;    

    ResourceData m_ResGem;
    BuyMissGold m_BuyItem;

    double costValue;
    #region Word
    Word m_WordTitleMisGold;
    Word m_WordTitleMisGem;
    Word m_WordContenMisGold;
    Word m_WordContenMisGem;

    bool m_IsGet;
    #endregion

    void GetWord()
    {
        // The texts and the gem resource are looked up once, on the first show, and kept for every
        // later show.
        if (!m_IsGet)
        {
            m_IsGet = true;
            // m_ResGem is the resource the gem price is checked against and charged from.
            m_ResGem = ResourceManager.Instance.GetResource(99);

            m_WordTitleMisGold = WordManager.GetWordById(8001);
            m_WordContenMisGold = WordManager.GetWordById(8002);
            m_WordTitleMisGem = WordManager.GetWordById(8003);
            m_WordContenMisGem = WordManager.GetWordById(8004);
        }
    }
    

    public void ShowMissGold(double gem, double gold, BuyMissGold buyItem)
    {
        GetWord();

        costValue = gem;
        m_BuyItem = buyItem;
        // The price never drops below 1; a computed 0.4 becomes 1.
        if (costValue < 1)
        {
            costValue = 1;
        }
        // The buy button's enabled state is what OnBuyMissingGold reads later to choose between
        // buying and the shop message.
        if (costValue <= m_ResGem.ValueCurrent)
        {
            BtBuyGold.SetEnable(true);

        }
        else
        {
            BtBuyGold.SetEnable(false);
        }

        LbCost.text = Carry.Convert(costValue);
        BtBuyGold.gameObject.SetActive(true);
        BtGotoShop.SetActive(false);

        lbTitle.text = WordManager.GetText(m_WordTitleMisGold);
        lbContent.text = WordManager.GetText(m_WordContenMisGold);

        popup.OnShowPopup();
    }
    public void ShowGotoShop()
    {
        GetWord();
        BtBuyGold.gameObject.SetActive(false);
        BtGotoShop.SetActive(true);

        lbTitle.text    = WordManager.GetText(m_WordTitleMisGem);
        lbContent.text  = WordManager.GetText(m_WordContenMisGem);

        popup.OnShowPopup();
    }


    public void OnGotoShop()
    {
        // OnBackCount closes the top menu and returns how many remain. If it returns 2 or more,
        // one more menu is closed before the shop opens. For example, with a menu, a submenu and
        // this popup open, both the popup and the submenu close.
        int value = UIManager.Instance.OnBackCount();
        if (value > 1)
        {
            UIManager.Instance.OnBack();
        }

        UIManager.Instance.ShowShop();
    }
    public void OnBuyMissingGold()
    {
        if (BtBuyGold.m_IsEnable)
        {
            // The popup closes before the gems are charged and BUY_GEM is posted, so the row's
            // purchase runs with the popup already gone.
            popup.OnClosePopup();

            ResourceManager.Instance.UpdateResourceValue(m_ResGem, -costValue);
            EventManager.Instance.PostNotification(EVENT_TYPE.BUY_GEM, this, m_BuyItem);
        }
        else
        {
            // Not enough gems: the same popup is reused with the shop button instead of the buy
            // button.
            ShowGotoShop();
        }
    }
    

	

}
