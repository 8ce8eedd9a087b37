/*
 * A generic popup that fits UIManager's menu stack. OpenMenu and CloseMenu change the popup's own
 * state. OnShowPopup and OnClosePopup wrap them and also register the popup with UIManager. A
 * popup opened with OnShowPopup is therefore listed both as a menu, which the back key can close,
 * and as a popup, which keeps the popup canvas enabled. _isShow keeps either call from running
 * twice.
 */
using UnityEngine;

public class PopUpScripts : MonoBehaviour, SubMenuInterface {
    [SerializeField]
    private bool isShowAds;

    [SerializeField]
    private int typeMenu = 1;

    [SerializeField]
    bool isPlaySound;

    bool _isShow;

    public int TypeMenu
    {
        get { return typeMenu; }
        set { typeMenu = value; }
    }

    public void OpenMenu()
    {
        _isShow = true;
        gameObject.SetActive(true);
        // Moving it to the last sibling draws it above the other children of its parent.
        transform.SetAsLastSibling();
        if (isShowAds)
        {
            AdmobAdsManager.Instance.OnShowBaner();
        }
        if (isPlaySound)
        {
            SoundScripts.Instance.PlayOpen();
        }
    }

    public void CloseMenu()
    {
        _isShow = false;
        gameObject.SetActive(false);
        if (isShowAds)
        {
            AdmobAdsManager.Instance.OnHideBaner();
        }
        if (isPlaySound)
        {
            SoundScripts.Instance.PlayClose();
        }
        // Removing itself from the popup list here lets the popup canvas switch off when the last
        // popup closes, whether the close came from OnClosePopup or from the back key.
        UIManager.Instance.ClosePopup(this);
    }

    public void OnShowPopup()
    {
        if (!_isShow)
        {
            OpenMenu();
            UIManager.Instance.OpenMenu(this);
            UIManager.Instance.OpenPopup(this);
        }
    }

    public void OnClosePopup()
    {
        if (_isShow)
        {
            CloseMenu();
            UIManager.Instance.CloseMenu(this);
        }
    }
}
