/*
 * Owns the hero table: it loads the table from the mst_Hero CSV, restores saved levels from
 * PlayerPrefs, and recomputes attack, hero count and the gold price when levels or upgrades
 * change. The first ten entries form the crew; they take the shared common upgrade and their own
 * unique upgrade. Their summed attack is passed to CalAtk of every later entry, so full recomputes
 * handle the crew first. LoadInAwake must run before StartHeroData. Record hero count and record
 * crew attack are saved and reported to achievements.
 */
using UnityEngine;

public class HeroManager : MonoBehaviour, IListener
{
    [HideInInspector]
    public UpgradeData m_UpgradeCommon;
    [HideInInspector]
    public double m_ValueBuyGold;

    HeroData[] heros;

    [HideInInspector]
    public double m_HeroAllAtkTotal;
    [HideInInspector]
    public double m_HeroCrewAtkTotal;
    [HideInInspector]
    public int m_NumHero;
    [HideInInspector]
    public int m_MaxNumHero;
    [HideInInspector]
    public double m_MaxHeroCrewAtk;

    private string KeyHeroLevel = "HeroLevel";
    private string KeyMaxNumHero = "NumHeroMax";
    private string KeyMaxAtkCrew = "AtkCrewMax";
    //singleton
    static HeroManager instance = null;

    public static HeroManager Instance {
        get { return instance; }
        set { instance = value; }
    }

    void Awake()
    {
        if (instance == null) {
            instance = this;
            DontDestroyOnLoad(gameObject);
        } else {
            DestroyImmediate(this);
        }
    }

    /// <summary>
    /// Rows must exist before LoadOtherData attaches words and saved levels to them.
    /// </summary>
    public void LoadInAwake()
    {
        LoadCsv();
        LoadOtherData();
    }

    void LoadCsv()
    {
        TextAsset loadtext = Resources.Load("CSV/mst_Hero") as TextAsset;
        string[] strs = loadtext.text.TrimEnd().Split('\n');
        int lengthArr = strs.Length - 1;
        heros = new HeroData[lengthArr];
        for (int i = 1; i < strs.Length; i++) {
            string[] loadArr = strs[i].Split(',');
            HeroData hero = new HeroData(loadArr);
            heros[i - 1] = hero;
        }
    }
    void LoadOtherData()
    {
        for (int i = 0; i < heros.Length; i++) {
            heros[i].WordItem = WordManager.GetWord(heros[i].HeroClassMain, heros[i].Id);
            LoadHeroLevel(heros[i]);
        }
        LoadMaxNumHero();
        LoadMaxAtkHeroCrew();
    }

    void SaveHeroLevel(HeroData hero)
    {
        PlayerPrefs.SetInt(KeyHeroLevel + hero.Id, hero.LevelCurrent);
    }
    void LoadHeroLevel(HeroData hero)
    {
        if (PlayerPrefs.HasKey(KeyHeroLevel + hero.Id)) {
            int level = PlayerPrefs.GetInt(KeyHeroLevel + hero.Id);
            hero.LevelCurrent = level;
        }
    }
    void SaveMaxNumHero()
    {
        PlayerPrefs.SetInt(KeyMaxNumHero, m_MaxNumHero);
    }
    void LoadMaxNumHero()
    {
        // GetInt gives 0 for a missing key, so a fresh save starts with no record.
        m_MaxNumHero = PlayerPrefs.GetInt(KeyMaxNumHero);
    }
    void SaveMaxAtkHeroCrew()
    {
        // PlayerPrefs has no double type, so the record is stored as text and parsed back on load.
        PlayerPrefs.SetString(KeyMaxAtkCrew, m_MaxHeroCrewAtk.ToString());
    }
    void LoadMaxAtkHeroCrew()
    {
        if (PlayerPrefs.HasKey(KeyMaxAtkCrew)) {
            m_MaxHeroCrewAtk = double.Parse(PlayerPrefs.GetString(KeyMaxAtkCrew));
        }
    }

    void Start()
    {
        EventManager.Instance.AddListener(EVENT_TYPE.UPDATE_UPGRADE, this);//lắng nghe luôn//add vào trong hàm start
    }

    /// <summary>
    /// Crew entries get the common and unique multipliers and the current prestige effect before
    /// their attack is calculated. The crew total is summed next, and only then are later entries
    /// calculated against it.
    /// </summary>
    public void StartHeroData()
    {
        double up = CalUpgradeCommon();//lv up của nhóm cùng lớp
        for (int i = 0; i < 10; i++) {//với nhóm cùng lớp thì cần cả lv up cùng lớp(UpgradeUnique) và lv up toàn bộ(OpgradeCommon)
            double up2 = CalUpgradeUnique(heros[i], 0);
            heros[i].UpAtkRatio *= up * up2;
            heros[i].UpPrestige = NewManager.Instance.EffectCurrent;
            heros[i].CalAtk(0);
        }
        CalCrewAtkTotal();
        for (int i = 10; i < heros.Length; i++) {
            heros[i].CalAtk(m_HeroCrewAtkTotal);
        }
        CalAllAtkTotal();
        CalNumHero();
        CalValueBuyGold();
    }

    /// <summary>
    /// Takes the lowest crew level. A new bonus is taken only when no common upgrade is held yet or
    /// that lowest level has reached its target; otherwise the result is a neutral 1. Example: crew
    /// minimum 25 with ConditionFinal 25 returns the bonus for 25 and loads the next upgrade.
    /// </summary>
    double CalUpgradeCommon()
    {
        int tempLevel = heros[0].LevelCurrent;
        for (int i = 1; i < 10; i++) {
            if (heros[i].LevelCurrent < tempLevel)
                tempLevel = heros[i].LevelCurrent;
        }
        double up = 1;
        if (m_UpgradeCommon != null) {
            if (tempLevel >= m_UpgradeCommon.ConditionFinal) {
                up = GetNextUpgradeCommon(tempLevel);
            }
        } else {
            up = GetNextUpgradeCommon(tempLevel);
        }
        // EffectCurrent is reused as the count of crew heroes at or above the target, 0 to 10.
        m_UpgradeCommon.EffectCurrent = 0;
        for (int i = 0; i < 10; i++) {
            if (heros[i].LevelCurrent >= m_UpgradeCommon.ConditionFinal) {
                m_UpgradeCommon.EffectCurrent++;
            }
        }
        return up;
    }
    double GetNextUpgradeCommon(int minlevel)
    {
        double value = UpgradeManager.Instance.GetValueUpgradeCommon(minlevel);
        m_UpgradeCommon = UpgradeManager.Instance.GetNextUpgradeCommon();
        return value;
    }


    /// <summary>
    /// A bonus is taken only when the hero holds no unique upgrade or has reached its target;
    /// otherwise 1 is returned.
    /// </summary>
    public double CalUpgradeUnique(HeroData hero, int lvOld)
    {
        double up = 1;
        if (hero.UpgradeUnique != null) {
            if (hero.UpgradeUnique.ConditionFinal <= hero.LevelCurrent) {
                up = GetNextUpgradeUnique(hero, lvOld);
            }
        } else {
            up = GetNextUpgradeUnique(hero, lvOld);
        }
        return up;
    }
    double GetNextUpgradeUnique(HeroData hero, int oldLv)
    {
        double value = UpgradeManager.Instance.GetValueUpgradeUnique(oldLv, hero.LevelCurrent);
        hero.UpgradeUnique = UpgradeManager.Instance.GetNextUpgradeUnique(hero.LevelCurrent);
        int levelMin = hero.UpgradeUnique.ConditionCurrent;
        // Stores progress toward the next target as a fraction: level 30 between 25 and 50 gives
        // 0.2.
        hero.UpgradeUnique.EffectCurrent = (hero.LevelCurrent - levelMin) / (float)(hero.UpgradeUnique.ConditionFinal - levelMin);
        return value;
    }
    public HeroData GetHero(int id)
    {
        for(int i = 0; i < heros.Length; i++) {
            if (id == heros[i].Id)
                return heros[i];
        }
        return null;
    }
    public HeroData GetHeroWithIndex(int index)
    {
        if (index >= heros.Length)
            return null;
        return heros[index];
    }

    public void OnEvent(EVENT_TYPE Event_Type, Component Sender, object Pram = null)
    {
        switch (Event_Type) {
            case EVENT_TYPE.UPDATE_UPGRADE:
                //update giống LvUpHero nhưng load từng hero
                UpgradeData upgrade = (UpgradeData)Pram;
                // A null payload means recompute every attack; otherwise only that upgrade is
                // applied.
                if (upgrade != null) {
                    UpdateUpgradeValue(upgrade);
                } else {
                    CalAtkAll();
                }
                break;
        }
    }

    public void UpdateUpgradeValue(UpgradeData up)
    {
        for(int i = 0; i < 10; i++) {
            HeroData hero = heros[i];
            if (up.EffectClass != hero.HeroClassMain && up.EffectClass != hero.HeroClassSub)
                break;            
            // EffectId 0 targets every crew hero; an Atk upgrade of type 1 multiplies the ratio,
            // and a Cost upgrade of type 3 adds to the cost reduction.
            if (up.EffectId == hero.Id || up.EffectId == 0) {
                if(up.EffectStatus == "Atk" && up.EffectType == 1 && up.EffectFinal != 0) {
                    hero.UpAtkRatio *= up.EffectFinal;
                }
                if(up.EffectStatus == "Cost" && up.EffectType == 3) {
                    hero.DownCostRatio += up.EffectFinal;
                }
            }
        }
    }

    /// <summary>
    /// A common bonus above 1 is announced and multiplied into every crew ratio before attack is
    /// recalculated. Only the given hero's level is saved.
    /// </summary>
    public void LvUpHero(HeroData hero)
    {
        double up = CalUpgradeCommon();
        if(up > 1) {
            SoundScripts.Instance.PlayCatUpgrade();
            HeroManagerUI.Instance.ShowNotifiUpCommon(up);
            for (int i = 0; i < 10; i++) {
                heros[i].UpAtkRatio *= up;
            }
        }
        CalNumHero();
        CalAtkAll();
        SaveHeroLevel(hero);
    }

    /// <summary>
    /// Order matters: crew attack, then the crew total, then the later heroes that scale from it,
    /// then the overall total. UI listeners get 0, meaning refresh all.
    /// </summary>
    void CalAtkAll()
    {
        for (int i = 0; i < 10; i++) {
            heros[i].CalAtk(0);
        }
        CalCrewAtkTotal();
        for (int i = 10; i < heros.Length; i++) {
            heros[i].CalAtk(m_HeroCrewAtkTotal);
        }
        CalAllAtkTotal();
        //update UI tất cả hero
        EventManager.Instance.PostNotification(EVENT_TYPE.UPDATE_UI_HERO, this, 0);//0 là update all
        CalValueBuyGold();
    }

    /// <summary>
    /// Raises the level by one and recalculates only this hero against the stored crew total, then
    /// posts its Id so a single UI entry refreshes.
    /// </summary>
    public void LvUpHeroGacha(HeroData hero)
    {
        hero.LevelCurrent++;
        hero.CalAtk(m_HeroCrewAtkTotal);

        SaveHeroLevel(hero);
        CalAllAtkTotal();
        CalNumHero();
        CalValueBuyGold();
        EventManager.Instance.PostNotification(EVENT_TYPE.UPDATE_UI_HERO, this, hero.Id);
    }

    public HeroData GetRandomHero()
    {
        // Int Random.Range excludes the maximum, so rd runs 1 to m_NumHero and the rd-th owned
        // hero in table order is returned: with 3 owned and rd 2, the second owned one.
        int rd = Random.Range(1, m_NumHero + 1);
        int temp = 0;
        for (int i = 0; i < heros.Length; i++) {
            if (heros[i].LevelCurrent > 0) {
                temp++;
                if (temp == rd)
                    return heros[i];
            }
        }
        Debug.Log(rd.ToString());
        Debug.Log(m_NumHero.ToString());
        return null;
    }

    /// <summary>
    /// Resets the crew to base levels with the new prestige value, clearing ratios, cost reductions
    /// and the common upgrade, then re-derives the upgrades. Owned sub class 203 heroes are then
    /// recalculated from the new crew total before the totals and the UI are refreshed.
    /// </summary>
    public void Prestige(double up)
    {
        m_UpgradeCommon = null;
        for (int i = 0; i < 10; i++) {
            heros[i].LevelCurrent = heros[i].LevelBase;
            heros[i].UpPrestige = up;
            heros[i].UpAtkRatio = 1;
            heros[i].UpgradeUnique = UpgradeManager.Instance.GetNextUpgradeUnique(heros[i].LevelCurrent);
            CalUpgradeUnique(heros[i], 0);
            heros[i].DownCostRatio = 0;
            heros[i].CalAtk(0);
            SaveHeroLevel(heros[i]);
        }
        CalUpgradeCommon();
        CalCrewAtkTotal();
        for (int i = 0; i < heros.Length; i++) {
            if (heros[i].HeroClassSub == 203 && heros[i].LevelCurrent > 0) {
                heros[i].CalAtk(m_HeroCrewAtkTotal);
            }
        }
        CalNumHero();
        CalAllAtkTotal();
        CalValueBuyGold();
        EventManager.Instance.PostNotification(EVENT_TYPE.UPDATE_UI_HERO, this, 0);//0= update all
    }

    /// <summary>
    /// Counts heroes above level 0; a new record is saved and reported.
    /// </summary>
    void CalNumHero()
    {
        m_NumHero = 0;
        for (int i = 0; i < heros.Length; i++) {
            if (heros[i].LevelCurrent > 0) {
                m_NumHero++;
            }
        }
        if (m_NumHero > m_MaxNumHero) {
            m_MaxNumHero = m_NumHero;
            SaveMaxNumHero();
            AchivementManager.Instance.UpdateValue(ACHI_TYPE.Hero_Max, m_MaxNumHero);
        }
    }

    void CalCrewAtkTotal()
    {
        m_HeroCrewAtkTotal = 0;
        for (int i = 0; i < 10; i++) {
            m_HeroCrewAtkTotal += heros[i].AtkFinal;
        }
        if (m_HeroCrewAtkTotal > m_MaxHeroCrewAtk) {
            m_MaxHeroCrewAtk = m_HeroCrewAtkTotal;
            SaveMaxAtkHeroCrew();
            AchivementManager.Instance.UpdateValue(ACHI_TYPE.HeroCrew_Atk_Max, m_MaxHeroCrewAtk);
        }
    }

    void CalAllAtkTotal()
    {
        m_HeroAllAtkTotal = 0;
        for (int i = 0; i < heros.Length; i++) {
            m_HeroAllAtkTotal += heros[i].AtkFinal;
        }
    }

    void CalValueBuyGold()
    {
        // Crew attack times one plus the non-crew attack, divided by hero count, times 1000,
        // floored: crew 50, total 60 and 5 heroes give 50 × 11 / 5 × 1000 = 110000.
        m_ValueBuyGold = m_HeroCrewAtkTotal * (1 + (m_HeroAllAtkTotal - m_HeroCrewAtkTotal)) / m_NumHero * 1000;
        m_ValueBuyGold = Common.Floor(m_ValueBuyGold);
    }
}
