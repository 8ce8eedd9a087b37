/*
 * Persistent singleton holding achievement data from two CSV files: progress records
 * (MyAchivement, looked up by ACHI_TYPE) and tier entries (AchivementData) tied to a record
 * through ConditionId. LoadInAwake must run before rows request data, because GetAchivement and
 * GetListAchivementItem read the arrays it fills. UpdateValue and UpdateStart write a new progress
 * value into a record and broadcast UPDATE_ACHIVE with that record as parameter. Each tier's
 * completion flag is stored in PlayerPrefs under its Id and read back during loading.
 */
using UnityEngine;

public class AchivementManager : MonoBehaviour {
    //--general
    private AchivementData[] achivements;

    private MyAchivement[] myAchivement;

    /// <summary>
    /// Prefix for PlayerPrefs keys; the tier Id is appended to it for each tier.
    /// </summary>
    private string KeySaveComplete = "AchivementComplete";

    //-------------------------------------------------Singleton-------------------------------------
    private static AchivementManager instance = null;
    public static AchivementManager Instance {
        get {
            return instance;
        }
        set {
        }
    }

    void Awake() {
        // The first instance registers itself and survives scene loads; a later one removes this
        // component with DestroyImmediate, leaving its GameObject in place.
        if (instance == null) {
            instance = this;
            DontDestroyOnLoad(gameObject);
        } else {
            DestroyImmediate(this);
        }
    }

    /// <summary>
    /// Copies current totals from other managers into their records; each call posts its own
    /// UPDATE_ACHIVE notification.
    /// </summary>
    public void UpdateStart() {
        UpdateValue(ACHI_TYPE.Tap_Total, GenerateCatAuto.Instance.ToTalTap);
        UpdateValue(ACHI_TYPE.New_Total, NewManager.Instance.PrestigeCount);
        UpdateValue(ACHI_TYPE.Gold_Total, ResourceManager.Instance.GetResource(1).ValueTotal);
        UpdateValue(ACHI_TYPE.HeroCrew_Atk_Max, HeroManager.Instance.m_HeroCrewAtkTotal);
        UpdateValue(ACHI_TYPE.Hero_Max, HeroManager.Instance.m_MaxNumHero);
        UpdateValue(ACHI_TYPE.Skill_Total, ItemSkill.ActiveCount);
        UpdateValue(ACHI_TYPE.Upgrade_Total, UpgradeManager.Instance.m_TotalUpgradeNum);
        // Play time is divided by 86400 and the cast truncates, e.g. 200000 gives 2.
        UpdateValue(ACHI_TYPE.TimePlayTotal, (int)(TimeManager.TimePlayGame / 86400f));
    }

    /// <summary>
    /// LoadOtherData walks achivements, so LoadCsv must finish before it.
    /// </summary>
    public void LoadInAwake() {
        //--Load CSV
        LoadCsvCondition();
        LoadCsv();
        //--load other data
        LoadOtherData();
    }

    private void LoadCsv() {
        TextAsset data = Resources.Load("CSV/mst_Achivement") as TextAsset;
        // TrimEnd drops trailing newlines so no empty last row is parsed; row 0 is a header and is
        // skipped, hence count is rows.Length - 1.
        string[] rows = data.text.TrimEnd().Split('\n');
        int count = rows.Length - 1;
        achivements = new AchivementData[count];
        for (int i = 1; i < rows.Length; i++) {
            string[] row = rows[i].Split(',');
            AchivementData achivement = new AchivementData(row);
            achivements[i - 1] = achivement;
        }
    }

    private void LoadCsvCondition() {
        TextAsset data = Resources.Load("CSV/mst_AchivementCondition") as TextAsset;
        string[] rows = data.text.TrimEnd().Split('\n');
        int count = rows.Length - 1;
        myAchivement = new MyAchivement[count];
        for (int i = 1; i < rows.Length; i++) {
            string[] row = rows[i].Split(',');
            MyAchivement achivement = new MyAchivement(row);
            myAchivement[i - 1] = achivement;
        }
    }

    private void LoadOtherData() {
        for (int i = 0; i < achivements.Length; i++) {
            LoadAchivement(achivements[i]);
        }
    }
    /// <summary>
    /// ---------------------------save load achivemen--------------------------
    /// </summary>
    /// <param name="achivement"></param>
    public void SaveAchivement(AchivementData achivement) {
        // Only the flag is written; LoadAchivement reads it back on the next load.
        PlayerPrefs.SetInt(KeySaveComplete + achivement.Id, achivement.IsComplete);
    }

    private void LoadAchivement(AchivementData achivement) {
        // Tiers without a saved key keep the IsComplete value parsed from the CSV.
        if (PlayerPrefs.HasKey(KeySaveComplete + achivement.Id)) {
            int isComplete = PlayerPrefs.GetInt(KeySaveComplete + achivement.Id);
            achivement.IsComplete = isComplete;
        }
    }

    /// <summary>
    /// Takes the first five tiers, in CSV order, whose ConditionId equals id; when fewer match, the
    /// remaining slots stay null.
    /// </summary>
    public AchivementData[] GetListAchivementItem(int id) {
        AchivementData[] results = new AchivementData[5];
        int t = 0;
        for (int i = 0; i < achivements.Length; i++) {
            if (achivements[i].ConditionId == id) {
                results[t] = achivements[i];
                t++;
                if (t >= 5) {
                    break;
                }
            }
        }
        return results;
    }

    /// <summary>
    /// Linear search by Id; a type missing from the condition CSV yields null, which UpdateValue
    /// reports through Debug.LogError.
    /// </summary>
    public MyAchivement GetAchivement(ACHI_TYPE type) {
        for (int i = 0; i < myAchivement.Length; i++) {
            if (type == myAchivement[i].Id) {
                return myAchivement[i];
            }
        }
        return null;
    }

    public void UpdateValue(ACHI_TYPE type, double value) {
        MyAchivement item = GetAchivement(type);
        if (item != null) {
            item.ConditionFinal = value;
            EventManager.Instance.PostNotification(EVENT_TYPE.UPDATE_ACHIVE, this, item);
        } else {
            Debug.LogError("null achivement update");
        }
    }
}
