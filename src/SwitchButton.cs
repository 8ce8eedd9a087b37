/*
 * Runs a tabbed menu in which bts, menus, titles and scrolls share indexes. OnSwitchMenu shows one
 * tab and hides the rest. It also advances the tutorial for tabs 1 and 2 and refreshes the data of
 * tabs 2 and 3. OnOpenMenu and OnCloseMenu show or hide the whole menu and register it with
 * UIManager. The back key reaches CloseMenu directly.
 */
using UnityEngine;
using UnityEngine.UI;
public class SwitchButton : MonoBehaviour, SubMenuInterface  {
    public ItemBuyGold m_ItemBuyGold;
    public NewGameUI m_NewGameUI;

    public MyButton[] bts;
    public GameObject[] menus;
    public GameObject[] titles;
    public GameObject bg;
    public ScrollRect[] scrolls;

    GameObject currentMenu;
    bool _isShow;

    [SerializeField]
    private int typeMenu = 1;

    public int TypeMenu 
    {
        get { return typeMenu; }
        set { typeMenu = value; }
    }

    public void OnSwitchMenu( int id)
    {
        // The background goes to the end first and the chosen button after it, so only the active
        // tab's button is drawn above the background.
        bg.transform.SetAsLastSibling();
		for (int i = 0; i < bts.Length; i++) {
			if (id == i) {
				menus [i].SetActive (true);
				titles [i].SetActive (true);
				currentMenu = menus [i];
				// The selected tab's button is set to its disabled sprite, which marks it as the
				// current tab; every other button is re-enabled.
				bts [i].SetEnable (false);
				bts [i].transform.SetAsLastSibling ();
				if (i != 2) {
					// Scrolls reset to the top on every switch, except tab 2, whose scrolls entry
					// is never read.
					scrolls [i].verticalNormalizedPosition = 1;
				}
				if (id == 1) {
					TutorialManager.Instance.NextStep ();
				}
                if (id == 2)
                {
                    TutorialManager.Instance.NextStep();
                }

                if (id == 3)
                {
                    m_ItemBuyGold.UpdateValue();
                }
			} else {
				bts [i].SetEnable (true);
				menus [i].SetActive (false);
				titles [i].SetActive (false);
			}
            // This check sits inside the loop, so the prestige status is refreshed once for each
            // button while tab 2 is chosen.
            if (id == 2)
            {
                m_NewGameUI.UpdatePrestigeStatus();
            }			
		}
        SoundScripts.Instance.PlayOpen();
    }
  
    private int numCloseMenu;
    public void CloseMenu()
    {
        _isShow = false;
        // currentMenu is set by OnSwitchMenu, which OpenMenu calls first, so closing needs the
        // menu to have been opened once.
        currentMenu.SetActive(false);
        SoundScripts.Instance.PlayClose();
        numCloseMenu++;
        // Every tenth close shows an interstitial ad and restarts the count.
        if (numCloseMenu >= 10)
        {
            AdmobAdsManager.Instance.OnShowIntertitialAds();
            numCloseMenu = 0;
        }        
        AdmobAdsManager.Instance.OnHideBaner();
        gameObject.SetActive(false);
    }
    public void OpenMenu()
    {
        _isShow = true;
        OnSwitchMenu(0);
        AdmobAdsManager.Instance.OnShowBaner();
        gameObject.SetActive(true);
    }

    public void OnOpenMenu() {
        if (!_isShow) {
            // The tutorial step advances before the menu opens, and only when it was closed.
            TutorialManager.Instance.NextStep();
            OpenMenu();
            UIManager.Instance.OpenMenu(this);
        }
    }
    public void OnCloseMenu() {
        if (_isShow) {
            CloseMenu();
            UIManager.Instance.CloseMenu(this);
        }
    }
}
