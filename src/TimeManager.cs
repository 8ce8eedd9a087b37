/*
 * Tracks wall-clock time as seconds since a fixed epoch, saves the current moment to PlayerPrefs
 * every three seconds, and on launch or resume turns the gap since the last save into offline
 * catch-up. At launch the gap is stored in timeLeft, which CatMarchant reads and which spawns
 * cats. On resume the gap goes directly to the spawner, the merchant, the skill item and the
 * video-ad shop. Total play time is accumulated separately and reported to achievements in whole
 * days.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TimeManager : MonoBehaviour
{
    public ItemSkill m_ItemSkill;
    public CatMarchant m_CatMarchant;
    public ShopVideoAds m_ShopVideoAds;
    public GenerateCatAuto m_GenCat;

    public Text lbDebug;
    string KeyTimeSave = "TimeSave";
    string KeyTimePlay = "TimePlay";

    double timeStart;
    double timesave;
    float timeFromLoadScene;
    float timePlay = 0;
    public static float TimePlayGame = 0;

    public static float timeLeft;

    DateTime epoch;


    /// <summary>
    /// All stored timestamps are whole seconds counted from the fixed epoch. The value saved under
    /// KeyTimeSave must use the same epoch.
    /// </summary>
    void Awake()
    {
        LoadTimePlayGame();
        epoch = new DateTime(2000, 1, 1, 0, 0, 0);
        DateTime nowUTC = DateTime.Now.ToUniversalTime();
        timeStart = nowUTC.Subtract(epoch).TotalSeconds;
        // A resume before Start (as at launch) measures from now: timeLeft holds the time away.
        timesave = timeStart;
        timePlay = 0;


        if (PlayerPrefs.HasKey(KeyTimeSave))
        {
            double timeSaved = double.Parse(PlayerPrefs.GetString(KeyTimeSave));
            // For example, a saved 1000 and a current 1360.4 give timeLeft = 360.
            timeLeft = (float)Math.Floor(timeStart - timeSaved);
        }else{
            timeLeft = 0;
        }
    }

    void Start()
    {
        // Overwrites the saved moment with now; this runs only after Awake has read the old value.
        SaveTime();
        StartCoroutine(LateStart());
    }

    System.Collections.IEnumerator LateStart()
    {
        yield return new WaitForEndOfFrame();
        AppearCat(timeLeft);
    }

    float framesave = 0;
    float framesave1 = 0;

    void Update()
    {
        framesave += Time.deltaTime;
        framesave1 += Time.deltaTime;
        if(framesave>=3){
            framesave = 0;
            SaveTime();
        }
        if(framesave1>=60){
            framesave1 = 0;
        }

        timePlay += Time.deltaTime;
        TimePlayGame += Time.deltaTime;
    }

    void SaveTime()
    {
        // timeStart + timePlay tracks the current moment without reading the clock on every save.
        timesave = timeStart + timePlay;
        PlayerPrefs.SetString(KeyTimeSave,timesave.ToString());
        PlayerPrefs.SetFloat(KeyTimePlay,TimePlayGame);

        // At 86400 seconds per day, 200000 s played gives 2.
        int x = (int)(TimePlayGame/(86400));

        AchivementManager.Instance.UpdateValue(ACHI_TYPE.TimePlayTotal,x);
    }

    void LoadTimePlayGame(){
        if (PlayerPrefs.HasKey(KeyTimePlay))
        {
            TimePlayGame=PlayerPrefs.GetFloat(KeyTimePlay);
        }else{
            TimePlayGame = 0;
        }

    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (!pauseStatus)
        {
            DateTime nowUTC = DateTime.Now.ToUniversalTime();
            double t = nowUTC.Subtract(epoch).TotalSeconds;
            timeStart = t;
            // Restarts the play counter from the resume moment so later saves stay current.
            timePlay = 0;
            // timesave holds the last save before the pause, so dif is the time away plus up to
            // three seconds before it.
            float dif = (float)(t-timesave);
            AppearCat(dif);
            m_CatMarchant.PauseGame(dif);
            m_ItemSkill.PauseGame(dif);
            m_ShopVideoAds.PauseGame(dif);
            // Saving immediately keeps a later resume from counting this gap again.
            framesave=0;
            SaveTime();
        }

    }

    void AppearCat(float time){
        m_GenCat.GenCat(time);
    }
}
