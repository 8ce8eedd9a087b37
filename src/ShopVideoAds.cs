/*
 * Runs a rewarded-video button with a 900 second cooldown. OnClickShowAds marks that an ad is
 * awaited, and the VIDEOADS_COMPLETE event pays gems only when the ad finished and was started
 * here, then starts and saves the cooldown. Update counts down and re-enables the button at zero.
 * The remaining time is saved to PlayerPrefs on pause or quit and reloaded in Start, less
 * TimeManager.timeLeft.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopVideoAds : MonoBehaviour, IListener
{
    public Text m_LbTimeShowAds;
    public MyButton m_BtShowAds;
    public int m_IdSendAds = 1;

    private float m_TimeCooldownBase = 900f;
    private bool m_IsCooldown;
    private float m_TimeCooldown;
    private bool m_IsWaitAdsComplete;

    private string m_KeySaveTime = "TimeShopAds";
    private float m_CurrentFromStart;

    private void Start()
    {
        m_TimeCooldown = GetTimeSave();
        m_TimeCooldown -= TimeManager.timeLeft;
        // A remainder of 3 seconds or less counts as done; EnableBtAds then saves 0.
        if (m_TimeCooldown > 3f)
        {
            m_IsCooldown = true;
            DisableBtAds();
        }
        else
        {
            m_IsCooldown = false;
            EnableBtAds();
        }
        EventManager.Instance.AddListener(EVENT_TYPE.VIDEOADS_COMPLETE, this);
        // Players with no prestige below stage 3 get no shop attention mark; StageManager also
        // hides the shop video then.
        if(NewManager.Instance.PrestigeCount <= 0 && StageManager.Instance.m_CurrentStage.Id < 3)
        {
            AttentionManager.Instance.HideAttention(ATTENTION_TYPE.Shop);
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

    private void VideoAdsComplete(bool isComplete)
    {
        if (isComplete && m_IsWaitAdsComplete)
        {
            PoolGem.Instance.Show(m_BtShowAds.transform.position, 10, false, 5);
            m_IsCooldown = true;
            m_TimeCooldown = m_TimeCooldownBase;
            SaveTime(m_TimeCooldown);
            DisableBtAds();
        }
        // Cleared in every case, so a completion event without a click here pays nothing.
        m_IsWaitAdsComplete = false;
    }

    private float GetTimeSave()
    {
        float tResult = 0;
        if (PlayerPrefs.HasKey(m_KeySaveTime))
        {
            tResult = PlayerPrefs.GetFloat(m_KeySaveTime);
        }
        return tResult;
    }

    private void SaveTime(float t)
    {
        PlayerPrefs.SetFloat(m_KeySaveTime, t);
    }

    private void EnableBtAds()
    {
        SaveTime(0);
        m_BtShowAds.SetEnable(true);
        m_LbTimeShowAds.gameObject.SetActive(false);
        AttentionManager.Instance.ShowAttention(ATTENTION_TYPE.Shop);
    }

    private void DisableBtAds()
    {
        m_BtShowAds.SetEnable(false);
        m_LbTimeShowAds.gameObject.SetActive(true);
        m_LbTimeShowAds.text = Common.ConvetToTime(m_TimeCooldown);
        AttentionManager.Instance.HideAttention(ATTENTION_TYPE.Shop);
    }

    private void Update()
    {
        if (m_IsCooldown)
        {
            m_TimeCooldown -= Time.deltaTime;
            m_LbTimeShowAds.text = Common.ConvetToTime(m_TimeCooldown);
            // Records real time each cooldown frame; OnEnable subtracts the real time since then,
            // covering the span when the object was disabled and Update did not run.
            m_CurrentFromStart = Time.realtimeSinceStartup;
            if (m_TimeCooldown <= 0)
            {
                m_TimeCooldown = 0;
                m_IsCooldown = false;
                EnableBtAds();
            }
        }
    }

    private void OnEnable()
    {
        if (m_IsCooldown)
        {
            m_TimeCooldown -= (Time.realtimeSinceStartup - m_CurrentFromStart);
        }
    }

    public void OnClickShowAds()
    {
        if(m_BtShowAds.m_IsEnable)
        {
            m_IsWaitAdsComplete = true;
            AdsManager.Instance.ShowVideoAds();
            SoundScripts.Instance.PlayOpen();
        }
    }

    public void PauseGame(float timePause)
    {
        if(m_IsCooldown)
        {
            m_TimeCooldown -= timePause;
        }
    }

    private void OnApplicationQuit()
    {
        if(m_IsCooldown)
        {
            SaveTime(m_TimeCooldown);
        }
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        if(pauseStatus)
        {
            if(m_IsCooldown)
            {
                SaveTime(m_TimeCooldown);
            }
        }
    }
}
