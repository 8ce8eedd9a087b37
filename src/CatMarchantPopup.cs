/*
 * Popup button handler: closes the popup, marks the merchant as waiting for an ad result, then
 * requests a video ad. The flag is set before the ad is requested so that the completion event
 * finds it.
 */
using UnityEngine;

public class CatMarchantPopup : MonoBehaviour {

    PopUpScripts m_Popup;
    public int m_IdSendAds=2;

	void Start () {
        m_Popup = GetComponent<PopUpScripts>();
	}
	
    public void ShowVideo()
    {
        m_Popup.OnClosePopup();
        CatMarchant.Instance.OnShowAdCatMarchant();
        AdsManager.Instance.ShowVideoAds();
    }
}
