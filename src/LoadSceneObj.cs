/*
 * Loading screen that survives the scene change: it picks a background, waits two seconds, hides
 * the splash, loads SceneLoad asynchronously and drives a smoothed percentage gauge. Once loading
 * is done and the gauge is full, it fades its canvas out, then starts achievements and tutorials
 * and destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LoadSceneObj : MonoBehaviour
{
    public GameObject splashImage;
    public string SceneLoad;
    public Sprite[] bgs;
    public Image imgBg;
    public CanvasGroup FadeImageCanvas;

    private bool created=false;
    public Image gauLoad;
    public Text lbPercent;
    public float SceneSmoothLoad = 10f;
    private float lerpValue;

    private bool isOperationStarted;
    private bool isFadeOut;
    AsyncOperation async;

    void Awake()
    {
        if(!created)
        {           
            DontDestroyOnLoad(this.gameObject);
            created = true;
            LoadBg();
        } else {
            Destroy(gameObject);
        }
    }
    private void LoadBg(){
        int maxBg = 0;
        int prestige = 0;
        if(PlayerPrefs.HasKey("PrestigeCount")){
            prestige = PlayerPrefs.GetInt("PrestigeCount");
            maxBg = bgs.Length - 1;
        }
        // Without prestige, backgrounds unlock one per five stages, e.g. stage 12 allows indices 0
        // to 2, capped at the last sprite; any nonzero prestige count allows all of them.
        if(prestige == 0 && PlayerPrefs.HasKey("StageCurrent")){
            int stageId = PlayerPrefs.GetInt("StageCurrent");
            maxBg = Mathf.Min((int)Mathf.Floor(stageId/5f), bgs.Length - 1);
        }
        // Random.Range with int arguments excludes the upper bound, hence maxBg+1.
        int index = Random.Range(0, maxBg+1);
        
        imgBg.sprite = bgs[index];
    }
    void Start(){
        StartCoroutine(LoadScene(2f));
    }
    
    void FadeOut()
    {
        BgMusic.Instance.StartOnSound();
        lbPercent.text = "100%";
        gauLoad.fillAmount = 1;
        isFadeOut = true;
    }

    IEnumerator LoadScene(float time)
    {
        yield return new WaitForSeconds(time);
        splashImage.SetActive(false);
        yield return new WaitForSeconds(0.2f);
        async = SceneManager.LoadSceneAsync(SceneLoad);
        async.allowSceneActivation = true;
        isOperationStarted = true;
        yield return async;        
    }

    void Update()
    {
        if(isOperationStarted){
            UpdateUI();
        }
        if(isFadeOut){
            // The fade lasts about one second, since alpha drops by deltaTime each frame.
            FadeImageCanvas.alpha -= Time.deltaTime;
            if(FadeImageCanvas.alpha <= 0)
            {
                AchivementManager.Instance.UpdateStart();
                TutorialManager.Instance.CheckTutorial();
                Destroy(gameObject);
            }
        }
    }
    
    void UpdateUI(){
        // Progress is offset by 0.1 and eased toward with Lerp, then capped at 1, so the label and
        // fill never exceed 100%.
        float percent = async.progress+0.1f;
        lerpValue = Mathf.Lerp(lerpValue, percent, Time.deltaTime * SceneSmoothLoad);
        if (lerpValue > 1.0f)
        {
            lerpValue = 1.0f;
        }
        if (async.isDone && lerpValue >= 1.0f)
        {
            isOperationStarted = false;
            FadeOut();
        }

        string longNumStr = (lerpValue * 100.0f).ToString("F0");
        lbPercent.text = longNumStr+"%";
        gauLoad.fillAmount = lerpValue;
    }
}
