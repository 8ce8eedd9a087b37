/*
 * Reusable gacha popup that instantiates its Spine scene and result panel on the first ShowGacha
 * and replaces the prefab fields with the copies. Taps follow a two-step cycle: the first plays
 * the tap animation and after 3.8 seconds shows the hero result, the next closes everything and
 * shows the banner ad.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public class SpineGacha : MonoBehaviour
{
    private bool m_IsCreateSpine;
    private bool m_IsCreateResuld;

    public Transform canvasParent;
    
    public GachaSpine m_GachaSpine;
    public ResultGacha m_ResultGacha;

    private HeroData m_Hero;
    private PopUpScripts popup;
    private bool isclose;
    private bool iscanclick;
    private int catid = 12;
    void Start()
    {
        popup = GetComponent<PopUpScripts>();
    }

    public void StartShowGacha(){
        if(iscanclick)
        {
            if(!isclose){
                StartCoroutine(showEffect());
                iscanclick = false;
                m_ResultGacha.ShowPushText(false);
                m_GachaSpine.OnTap();
            }
            else{
                AdmobAdsManager.Instance.OnShowBaner();
                popup.OnClosePopup();
                m_GachaSpine.OnClose();
                m_ResultGacha.HideResult();
            }
        }
    }

    public void ShowGacha(int id,HeroData hero){
        popup.OnShowPopup();
        AdmobAdsManager.Instance.OnHideBaner();

        catid = id;
        m_Hero = hero;

        // The flags make later calls reuse the existing copies instead of cloning again.
        if(!m_IsCreateSpine)
        {
            m_IsCreateSpine = true;
            m_GachaSpine = Instantiate(m_GachaSpine);
        }
        m_GachaSpine.OnWaitTap(catid);

        if(!m_IsCreateResuld)
        {
            m_IsCreateResuld = true;
            m_ResultGacha = Instantiate(m_ResultGacha);
            // worldPositionStays false keeps the panel's local layout when it is placed under the
            // canvas.
            m_ResultGacha.transform.SetParent(canvasParent,false);
        }
        m_ResultGacha.ShowPushText(true);
        m_ResultGacha.HideResult();
        iscanclick = true;
        isclose = false;
    }
    
    IEnumerator showEffect(){
        yield return new WaitForSeconds(3.8f);
        isclose = true;
        iscanclick = true;

        m_ResultGacha.ShowResult(m_Hero);
    }
}
