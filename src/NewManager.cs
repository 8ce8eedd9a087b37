/*
 * Persistent singleton that tracks prestige: it keeps the resource threshold for the next
 * prestige, the resource total at the last prestige and the prestige count in PlayerPrefs, and
 * derives the current and next bonus from those totals. It listens for changes to resource 1 to
 * refresh IsCanPrestige, and Prestige saves the new values and triggers resets in the stage,
 * upgrade, hero, hero UI and resource managers. LoadInAwake must run after ResourceManager has
 * loaded, since it looks up the condition resource.
 */
using UnityEngine;

public class NewManager : MonoBehaviour,IListener
{
    #region Instance
    private static NewManager instance = null;
    public static NewManager Instance
    {
        get { return instance; }
        set { }
    }
    #endregion
    private bool isCheckTutorial;
    [HideInInspector]
    public double EffectCurrent;
    [HideInInspector]
    public double EffectFinal;
    [HideInInspector]
    public bool IsCanPrestige;
    [HideInInspector]
    public double ConditionCurrent;
    [HideInInspector]
    public double ConditionTotal;
    [HideInInspector]
    public int PrestigeCount;
    private ResourceData resCondition;
    private double EffectBase = 1;
    private int ConditionId = 1;
    private double ConditionBase = 1e12;
    private string SaveConditionTotal = "ConditionNewTotal";
    private string SaveConditionCurrent = "ConditionNew";
    private string SavePrestigeCount = "PrestigeCount";

    public void LoadInAwake()
    {
        LoadNewGame();
        resCondition = ResourceManager.Instance.GetResource(ConditionId);
        UpdatePrestige();
    }

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            DestroyImmediate(this);
        }
    }
    void Start()
    {
        EventManager.Instance.AddListener(EVENT_TYPE.UPDATE_RESOURCE, this);
    }

    private void SaveNewGame(){
        PlayerPrefs.SetString(SaveConditionCurrent, ConditionCurrent.ToString());
        PlayerPrefs.SetString(SaveConditionTotal, ConditionTotal.ToString());
        PlayerPrefs.SetInt(SavePrestigeCount, PrestigeCount);
    }
    private void LoadNewGame(){
        if (PlayerPrefs.HasKey(SaveConditionCurrent)){
            // Values are stored as strings because PlayerPrefs has no double type; the total is
            // read whenever the current threshold key exists.
            ConditionCurrent = double.Parse(PlayerPrefs.GetString(SaveConditionCurrent));
            ConditionTotal = double.Parse(PlayerPrefs.GetString(SaveConditionTotal));
        }
        else
        {
            ConditionCurrent = ConditionBase;
            ConditionTotal = 0;
        }

        if (PlayerPrefs.HasKey(SavePrestigeCount))
        {
            PrestigeCount = PlayerPrefs.GetInt(SavePrestigeCount);
        }
        
        // The bonus is the saved total scaled by ConditionBase, e.g. a total of 3e12 gives 3 times
        // EffectBase.
        EffectCurrent = (ConditionTotal / ConditionBase) * EffectBase;
    }

    public void OnEvent(EVENT_TYPE Event_Type, Component Sender, object Pram = null)
    {
        switch (Event_Type)
        {
            case EVENT_TYPE.UPDATE_RESOURCE:
                ResourceData res = (ResourceData)Pram;
                UpdateResource(res);
                break;
        }
    }

    private void UpdateResource(ResourceData res){
        // Only the condition resource affects the prestige check.
        if(res.Id == ConditionId){
            UpdatePrestige();
        }
    }

    private void UpdatePrestige()
    {
        // EffectFinal previews the bonus the player would get by prestiging now, from the
        // resource's running total.
        EffectFinal = (resCondition.ValueTotal / ConditionBase) * EffectBase;
        if(resCondition.ValueFinal < ConditionCurrent)
        {
            IsCanPrestige = false;
        }
        else
        {
            IsCanPrestige = true;
            // isCheckTutorial stays false until CheckTutorial has run, so resource updates offer
            // the prestige tutorial only after that call, and then just once.
            if(isCheckTutorial && PrestigeCount <= 0 && !PlayerPrefs.HasKey(Common.KeyTutorial+8)){
                isCheckTutorial = false;
                TutorialManager.Instance.ShowTutorial(8);
            }
        }
    }

    public void CheckTutorial(){
        if(PrestigeCount <= 0 && !PlayerPrefs.HasKey(Common.KeyTutorial+8) && IsCanPrestige){
            isCheckTutorial = false;
            TutorialManager.Instance.ShowTutorial(8);
        }
        isCheckTutorial = true;
    }

    public void Prestige()
    {
        EffectCurrent = EffectFinal;
        PrestigeCount++;
        // The next threshold becomes the resource value reached now, so each later prestige needs
        // at least this much.
        ConditionCurrent = resCondition.ValueFinal;
        ConditionTotal = resCondition.ValueTotal;

        SaveNewGame();

        StageManager.Instance.Prestige();
        UpgradeManager.Instance.Prestige();
        HeroManager.Instance.Prestige(EffectCurrent);
        HeroManagerUI.Instance.Prestige();
        ResourceManager.Instance.Prestige();

        AchivementManager.Instance.UpdateValue(ACHI_TYPE.New_Total, PrestigeCount);
    }
}
