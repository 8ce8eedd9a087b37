/*
 * Central UI coordinator, used as a singleton. lstOpen is a stack of open menus that the Escape
 * key unwinds from the top. Only menus whose TypeMenu is 1 can be closed that way, and an empty
 * stack opens the exit popup. The stack also sets GenerateCatAuto.OpenMenu. lstPopup counts shown
 * popups so the popup canvas raycaster is enabled only while at least one is listed. Popups for
 * exit, missing gold and loading are cloned from their prefabs on first use and then reused.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    bool m_IsCreateExitGame;
    [SerializeField]
    PopUpScripts m_PopupExitGame;

    bool m_IsCreateErrorGold;
    [SerializeField]
    PopUpError m_PopupError;

    bool m_IsCreateLoadingObj;
    public PopUpScripts PopupLoading;

    public Transform canvasParent;

    public MenuShop m_MenuShop;

    public GraphicRaycaster m_canvasPopup;

    private static UIManager instance = null;
    /// <summary>
    /// The setter ignores assignments; Awake keeps the first instance.
    /// </summary>
    public static UIManager Instance
    {
        get
        {
            return instance;
        }
        set
        {

        }
    }
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    #region Quản lý canvas submenu
    // Biến quản lý canvas submenu
    List<SubMenuInterface> lstOpen = new List<SubMenuInterface>();
    /// <summary>
    /// Separate from lstOpen: it only tracks what needs the popup canvas raycaster.
    /// </summary>
    List<SubMenuInterface> lstPopup = new List<SubMenuInterface>();
    
    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            OnBack();
        }        
    }


    public void OpenMenu(SubMenuInterface go)
    {
        lstOpen.Add(go);
        // The flag stays true while any menu is listed and turns false when the last one is
        // removed.
        GenerateCatAuto.OpenMenu = true;

    }
    public void CloseMenu(SubMenuInterface go)
    {
        lstOpen.Remove(go);
        if (lstOpen.Count <= 0)
        {
            GenerateCatAuto.OpenMenu = false;
        }

    }

    public void OnBack()
    {
        if (lstOpen.Count > 0)
        {
            SubMenuInterface top = lstOpen[lstOpen.Count - 1];
            // A top menu with any other TypeMenu blocks the back key: nothing closes and the exit
            // popup is not shown.
            if (top.TypeMenu == 1)
            {
                top.CloseMenu();
                // The menu is closed first and then removed from the stack here. A PopUpScripts
                // removes itself only from lstPopup, so both steps are needed.
                CloseMenu(top);
            }
        }
        else
        {
            ShowExitGame();
        }
    }

    public int OnBackCount()
    {
        if (lstOpen.Count > 0)
        {
            SubMenuInterface top = lstOpen[lstOpen.Count - 1];
            if (top.TypeMenu == 1)
            {
                top.CloseMenu();
                CloseMenu(top);
            }
        }
        else
        {
            ShowExitGame();
        }
        // The count is taken after the close. A stack of 3 with a closable top returns 2, and
        // PopUpError uses that to close one more.
        return lstOpen.Count;
    }
    #endregion

    #region Hiển thị popup
    public void ShowMissGold(double gem, double gold, BuyMissGold buyItem)
    {
        if (!m_IsCreateErrorGold)
        {
            m_IsCreateErrorGold = true;
            // Missing gold and missing gem share one flag and one clone, so they are the same
            // popup showing different content.
            m_PopupError = Instantiate(m_PopupError);
            m_PopupError.transform.SetParent(canvasParent, false);
        }
        m_PopupError.ShowMissGold(gem, gold, buyItem);
    }
    public void ShowMissGem()
    {
        if (!m_IsCreateErrorGold)
        {
            m_IsCreateErrorGold = true;
            m_PopupError = Instantiate(m_PopupError);
            m_PopupError.transform.SetParent(canvasParent, false);
        }
        m_PopupError.ShowGotoShop();
    }
    #endregion
    #region Hiển thị loading
    public void CloseAllMenu()
    {
        // Closes from the top of the stack down. The CloseMenu calls shown here do not remove
        // entries from lstOpen, so the whole list is cleared in one step afterwards.
        for (int i = lstOpen.Count - 1; i >= 0; i--)
        {
            SubMenuInterface menu = lstOpen[i];
            menu.CloseMenu();
        }
        lstOpen.Clear();
        GenerateCatAuto.OpenMenu = false;
    }
    #endregion

    public void ShowLoading(bool isShow)
    {
        if (isShow)
        {
            if (!m_IsCreateLoadingObj)
            {
                m_IsCreateLoadingObj = true;
                // The prefab reference is replaced by its clone on first show; a hide before any
                // show does nothing.
                PopupLoading = Instantiate(PopupLoading);
                PopupLoading.transform.SetParent(canvasParent, false);
            }
            PopupLoading.OnShowPopup();
        }
        else
        {
            if (m_IsCreateLoadingObj)
            {
                PopupLoading.OnClosePopup();
            }
        }

    }

    #region Hiển thị Exit game
    public void ShowExitGame()
    {
        if (!m_IsCreateExitGame)
        {
            m_IsCreateExitGame = true;
            m_PopupExitGame = Instantiate(m_PopupExitGame);
            m_PopupExitGame.transform.SetParent(canvasParent, false);
        }

        m_PopupExitGame.OnShowPopup();
    }
    #endregion

    #region Hiển thị của hàng
    public void ShowShop()
    {
        m_MenuShop.GotoShop();
    }
    #endregion

    #region Hiển thị canvas popup

    public void OpenPopup(SubMenuInterface go)
    {
        lstPopup.Add(go);
        // Any popup opening enables the popup canvas raycaster; ClosePopup only disables it when
        // the list is empty.
        m_canvasPopup.enabled = true;
    }
    public void ClosePopup(SubMenuInterface go)
    {
        lstPopup.Remove(go);
        if (lstPopup.Count == 0)
        {
            m_canvasPopup.enabled = false;
        }
    }
    #endregion
}
