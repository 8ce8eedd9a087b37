/*
 * Controls when the merchant cat is shown. After it is used through a completed video ad, it hides
 * for a cooldown that counts down each frame, displayed as hours:minutes:seconds. When the
 * cooldown ends, the cat reappears at the stage's merchant position. The remaining cooldown is
 * written to PlayerPrefs when it starts or ends, on quit and on pause. At launch, the time spent
 * away (TimeManager.timeLeft) is subtracted from it. ResourceManager.m_IsMarchant is true while a
 * cooldown runs.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;


public class CatMarchant : MonoBehaviour, IListener
{
    private static CatMarchant instance = null;
    /// <summary>
    /// The setter ignores assigned values; instance is set only in Start.
    /// </summary>
    public static CatMarchant Instance
    {
        get
        {
            return instance;
        }
        set
        {
            
        }
    }
    public GameObject m_Cat;
    /// <summary>
    /// 14400 seconds is four hours.
    /// </summary>
    float m_TimeCooldownBase = 14400;
    bool m_IsCooldown;
    float m_TimeCooldown;
    public PopUpScripts m_Popup;
    public GameObject TimeCatMarchant;
    public Text lbTime;
    public Transform canvasParent;
    string m_KeySaveTime = "TimeMarchant";
    bool m_IsCreatePopupCatMarchant;
    bool m_IsWaitAdsComplete;

    void Start()
    {
        instance = this;
        TimeCatMarchant.SetActive(false);
        StartCoroutine(LateStart());
        EventManager.Instance.AddListener(EVENT_TYPE.VIDEOADS_COMPLETE, this);
    }

    IEnumerator LateStart()
    {
        yield return new WaitForEndOfFrame();
        // Waits for the end of the frame before reading stage and prestige data. The merchant is
        // available from stage 10 on, or after any prestige.
        if (StageManager.Instance.m_CurrentStage.Id>=10 || NewManager.Instance.PrestigeCount > 0)
        {
            m_TimeCooldown = GetTimeSave();
            m_TimeCooldown -= TimeManager.timeLeft;
            // A remaining cooldown of 3 s or less counts as over. For example, a saved 3600 minus
            // 3000 s away leaves 600, so the cat stays hidden.
            if (m_TimeCooldown > 3)
            {
                ResourceManager.Instance.m_IsMarchant = true;
                HideCatMarchant();
                TimeCatMarchant.SetActive(true);
                m_IsCooldown = true;
            }else{
                ResourceManager.Instance.m_IsMarchant = false;
                ShowCatMarchant();
                TimeCatMarchant.SetActive(false);
                SaveTime(0);
            }
        }else{
            m_Cat.SetActive(false);
        }
    }

    public void OnEvent(EVENT_TYPE Event_Type, Component Sender, object Pram = null)
    {
        switch (Event_Type)
        {
            case EVENT_TYPE.VIDEOADS_COMPLETE:
                VideoAdsComplete((bool)Pram);
                break;
        }
    }


    void VideoAdsComplete(bool isComplete){
        // Only an ad started through OnShowAdCatMarchant starts the cooldown. The wait flag is
        // cleared on any result, so a later ad shown elsewhere does not start it.
        if(isComplete && m_IsWaitAdsComplete){
            TimeCatMarchant.SetActive(true);
            ResourceManager.Instance.m_IsMarchant = true;
            m_IsCooldown = true;
            m_TimeCooldown = m_TimeCooldownBase;
            SaveTime(m_TimeCooldown);
            HideCatMarchant();
        }
        m_IsWaitAdsComplete = false;
    }

    void ShowCatMarchant()
    {
        // The cast to Vector2 sets z to 0.
        m_Cat.transform.position = (Vector2)BuildMapManager.Instance.m_TranformCatMarchant.position;
        m_Cat.SetActive(true);
    }

    void HideCatMarchant()
    {
        m_Cat.SetActive(false);
    }

    public void OnShowCatMarchant()
    {
        if (!m_IsCooldown)
        {
            ShowCatMarchant();
        }

    }

    public void OnShowAdCatMarchant()
    {
        m_IsWaitAdsComplete = true;
    }


    /// <summary>
    /// Returns 0 when nothing was stored, which LateStart treats as no cooldown.
    /// </summary>
    float GetTimeSave(){
        float time = 0;
        if (PlayerPrefs.HasKey(m_KeySaveTime))
        {
            time = PlayerPrefs.GetFloat(m_KeySaveTime);
        }
        return time;
    }

    void SaveTime(float t)
    {
        PlayerPrefs.SetFloat(m_KeySaveTime, t);
    }

    void Update()
    {
        if (m_IsCooldown)
        {
            m_TimeCooldown -= Time.deltaTime;
            lbTime.text = Common.ConvetToHour(m_TimeCooldown);
            if (m_TimeCooldown <= 0)
            {
                m_IsCooldown = false;
                SaveTime(0);
                TimeCatMarchant.SetActive(false);
                ResourceManager.Instance.m_IsMarchant = false;
                ShowCatMarchant();
            }
        }
    }

    public void OnClickCatMarchant()
    {
        if (!m_IsCreatePopupCatMarchant)
        {
            m_IsCreatePopupCatMarchant = true;
            // On the first click the prefab field is replaced by the new instance, so later clicks
            // reuse the same popup.
            m_Popup = Instantiate(m_Popup);
            m_Popup.transform.SetParent(canvasParent,false);
        }
        m_Popup.OnShowPopup();

    }

    /// <summary>
    /// Called by TimeManager on resume with the seconds spent away.
    /// </summary>
    public void PauseGame(float timePause){
        if (m_IsCooldown)
        {
            m_TimeCooldown -= timePause;
        }
    }

    void OnApplicationQuit()
    {
        if (m_IsCooldown)
        {
            SaveTime(m_TimeCooldown);
        }
    }
    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            if (m_IsCooldown)
            {
                SaveTime(m_TimeCooldown);
            }

        }

    }

}
