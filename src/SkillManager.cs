/*
 * Singleton holding skill data parsed from the CSV/mst_Skill resource when LoadInAwake is called.
 * GetSkill finds a row by Id and returns null when none matches. Upgrade events with EffectClass
 * 900 and EffectStatus "Active_Time" add their EffectFinal to the matching skill's
 * ActiveTimeFinal.
 */
using UnityEngine;

public class SkillManager : MonoBehaviour, IListener
{
    private static SkillManager instance = null;
    public static SkillManager Instance
    {
        get { return instance; }
        set { }
    }

    private SkillData[] skills;

    public void LoadInAwake()
    {
        LoadCsv();
    }

    private void LoadCsv()
    {
        TextAsset bindata = Resources.Load("CSV/mst_Skill") as TextAsset;
        string[] data = bindata.text.TrimEnd().Split(new char[] { '\n' });
        // Row 0 is the header. Trailing line breaks are dropped first, so no empty row is read.
        int count = data.Length - 1;
        skills = new SkillData[count];

        for (int i = 1; i < data.Length; i++)
        {
            string[] row = data[i].Split(new char[] { ',' });
            SkillData skill = new SkillData(row);
            skills[i - 1] = skill;
        }
    }

    private void Awake()
    {
        // The first instance survives scene loads; a later one removes only its own component,
        // leaving its GameObject in place.
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
            DestroyImmediate(this);
    }

    private void Start()
    {
        EventManager.Instance.AddListener(EVENT_TYPE.UPDATE_UPGRADE, this);
    }

    public void UpdateUpgradeValue(UpgradeData upgrade)
    {
        for(int i = 0; i < skills.Length; i++)
        {
            if(upgrade.EffectId == skills[i].Id)
            {
                if(upgrade.EffectStatus == "Active_Time")
                {
                    // Additive: each matching event adds again, so the same upgrade posted twice
                    // counts twice.
                    skills[i].ActiveTimeFinal += upgrade.EffectFinal;
                }
            }
        }
    }

    public SkillData GetSkill(int id)
    {
        for(int i = 0; i < skills.Length; i++)
        {
            if(skills[i].Id == id)
            {
                return skills[i];
            }
        }
        return null;
    }

    public void OnEvent(EVENT_TYPE Event_Type, Component Sender, object Pram = null)
    {
        switch (Event_Type)
        {
            case EVENT_TYPE.UPDATE_UPGRADE:
                UpgradeData update = (UpgradeData)Pram;
                if (update != null)
                {
                    if (update.EffectClass == 900)
                    {
                        UpdateUpgradeValue(update);
                    }
                }
                break;
        }
    }


}
