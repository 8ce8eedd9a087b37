/*
 * Plays Fyber rewarded videos on demand and reports the outcome to the game. Start initialises the
 * SDK and subscribes to its callbacks. ShowVideoAds plays a held ad if there is one. Otherwise it
 * requests an ad and sets a flag so the availability callback plays it once it arrives. The two
 * private fields carry state between the request and the callbacks. Every finish or load error is
 * posted as VIDEOADS_COMPLETE with a bool telling whether the video was watched to the end.
 */
using FyberPlugin;
using UnityEngine;
using UnityEngine.UI;

public class AdsManager : MonoBehaviour
{
    public Text lbStatus;

    /// <summary>
    /// Holds the ad from the last AdAvailable callback. It is cleared when the ad starts or when no
    /// ad is available, so a non-null value means a ready, unplayed ad.
    /// </summary>
    private Ad rewardedVideoAd;
    /// <summary>
    /// Set while a show request is waiting for an ad. The next availability callback plays the ad
    /// and the next error shows a notice, and each of these clears the flag.
    /// </summary>
    private bool m_ShowWhenCompleteRequest = false;
    private string appid = "YOUR_FYBER_APP_ID";

    private static AdsManager instance = null;
    public static AdsManager Instance
    {
        get
        {
            return instance;
        }
        // Assignments are ignored; only Awake sets the instance.
        set { }
    }

    void Awake()
    {
        if (instance == null) //检测实例是否存在
        {
            instance = this;
        }
    }

    void Start()
    {
        // With manual precaching, ads are fetched through RequestVideo here rather than ahead of
        // time.
        Fyber.With(appid).WithManualPrecaching().Start();
        FyberCallback.AdAvailable += HandleAdAvailable;
        FyberCallback.AdNotAvailable += OnAdNotAvailable;
        FyberCallback.RequestFail += OnRequestFail;
        FyberCallback.AdStarted += HandleAdStarted;
        FyberCallback.AdFinished += OnAdFinished;

        m_ShowWhenCompleteRequest = false;
    }

    void OnAdFinished(AdResult result)
    {
        // Only a rewarded video closed with the message CLOSE_FINISHED counts as complete; any
        // other format or message posts false.
        bool isComplete = false;
        switch (result.AdFormat)
        {
            case AdFormat.REWARDED_VIDEO:
                if (result.Message == "CLOSE_FINISHED")
                    isComplete = true;
                break;
        }

        // Resumes the music that HandleAdStarted paused.
        BgMusic.Instance.Pause(false);

        UIManager.Instance.ShowLoading(false);
        EventManager.Instance.PostNotification(EVENT_TYPE.VIDEOADS_COMPLETE, this, isComplete);
    }

    void HandleAdStarted(Ad obj)
    {
        switch (obj.AdFormat)
        {
            case AdFormat.REWARDED_VIDEO:
                BgMusic.Instance.Pause(true);

                UIManager.Instance.ShowLoading(true);
                rewardedVideoAd = null;
                break;
        }
    }

    void OnAdNotAvailable(AdFormat adFormat)
    {
        switch (adFormat)
        {
            case AdFormat.REWARDED_VIDEO:
                rewardedVideoAd = null;
                break;
        }
        LoadAdsError();
    }

    void OnRequestFail(RequestError error)
    {
        LoadAdsError();
    }

    void HandleAdAvailable(Ad obj)
    {
        switch (obj.AdFormat)
        {
            case AdFormat.REWARDED_VIDEO:
                rewardedVideoAd = obj;

                // Plays at once only if ShowVideoAds is waiting; otherwise the ad is kept for a
                // later call.
                if (m_ShowWhenCompleteRequest)
                {
                    m_ShowWhenCompleteRequest = false;
                    ShowVideo();
                }

                break;
        }
    }

    void ShowVideo()
    {
        UIManager.Instance.ShowLoading(false);
        rewardedVideoAd.Start();
        // Each ad plays once, so the next ShowVideoAds has to request a fresh one.
        rewardedVideoAd = null;
    }

    public void RequestVideo()
    {
        RewardedVideoRequester.Create().NotifyUserOnCompletion(false).Request();
    }

    public void ShowVideoAds()
    {
        if (rewardedVideoAd != null)
        {
            ShowVideo();
        }
        else
        {
            m_ShowWhenCompleteRequest = true;

            UIManager.Instance.ShowLoading(true);
            RequestVideo();
        }
    }

    void LoadAdsError()
    {
        if (m_ShowWhenCompleteRequest)
        {
            m_ShowWhenCompleteRequest = false;
            TopNotifi.Instance.ShowNotifi("Error Load video ads");
            UIManager.Instance.ShowLoading(false);
        }

        // Posted on every error, even when no show was pending, so listeners also hear of failed
        // background requests.
        EventManager.Instance.PostNotification(EVENT_TYPE.VIDEOADS_COMPLETE, this, false);
    }

    private void LogText1(string s)
    {
    }
}
