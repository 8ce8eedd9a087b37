/*
 * Tracks the current stage from CSV/mst_stage rows and persists its Id in PlayerPrefs. Each
 * UPDATE_RESOURCE event for the stage's condition resource either sets the exp gauge to the
 * progress fraction between the previous and current thresholds or, once the threshold is met,
 * advances through UpStage, skipping stages already passed. Crossing a fifth-stage boundary runs
 * the Up coroutine that animates, rebuilds the map and regenerates cats. Skill events scale the
 * cat spawn interval, and Prestige returns to the first stage.
 */
using DG.Tweening;
using Spine.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StageManager : MonoBehaviour, IListener
{
    private static StageManager instance = null;
    public static StageManager Instance
    {
        get { return instance; }
        set { }
    }

    private StageData[] stages;
    private string KeySaveStage = "StageCurrent";
    [HideInInspector]
    public StageData m_CurrentStage;
    private StageData m_PreviousStage;
    //condition stage
    private ResourceData resCondition;

    //Tăng tốc
    private float m_ValueSkill;

    [SerializeField]
    private PopUpScripts BlockObj;
    [SerializeField]
    private CatMarchant m_CatMarchant;
    [SerializeField]
    private SkeletonAnimation m_SpineUpStage;
    [SerializeField]
    private Image m_GaugeStage;
    [SerializeField]
    private ExpReset m_GaugeExp;
    [SerializeField]
    private Text m_LbStage;
    [SerializeField]
    private GenerateCatAuto m_GenCat;
    [SerializeField]
    private GameObject ShopVideo;
    private bool m_IsCheckItemShop;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            // Loading here sets m_CurrentStage before Start methods such as ShopVideoAds.Start
            // read it.
            LoadInAwake();
        }
        else
            DestroyImmediate(this);
    }

    public void LoadInAwake()
    {
        LoadCsv();
        LoadOtherData();
    }

    private void LoadCsv()
    {
        TextAsset bindata = Resources.Load("CSV/mst_stage") as TextAsset;
        string[] data = bindata.text.TrimEnd().Split(new char[] { '\n' });
        int count = data.Length - 1;
        stages = new StageData[count];

        for (int i = 1; i < data.Length; i++)
        {
            string[] row = data[i].Split(new char[] { ',' });
            StageData stage = new StageData(row);
            stages[i - 1] = stage;
        }
    }

    private void LoadOtherData()
    {
        LoadCurrentStage();
        for(int i = 0; i < stages.Length; i++)
        {
            stages[i].WordItem = WordManager.GetWord(1300, stages[i].Id);
        }
    }

    private void SaveCurrentStage(StageData stage)
    {
        PlayerPrefs.SetInt(KeySaveStage, stage.Id);
    }

    private void LoadCurrentStage()
    {
        if(PlayerPrefs.HasKey(KeySaveStage))
        {
            // The saved int is a stage Id written by SaveCurrentStage; the previous stage is Id -
            // 1, and GetStage returns null when no row has that Id.
            int index = PlayerPrefs.GetInt(KeySaveStage);
            m_CurrentStage = GetStage(index);
            m_PreviousStage = GetStage(m_CurrentStage.Id - 1);
        }
        else
        {
            m_CurrentStage = stages[0];
            m_PreviousStage = null;
        }
    }

    private StageData GetStage(int id)
    {
        for (int i = 0; i < stages.Length; i++)
        {
            if (stages[i].Id == id)
            {
                return stages[i];
            }
        }
        return null;
    }

    private void Start()
    {
        Application.targetFrameRate = 60;

        EventManager.Instance.AddListener(EVENT_TYPE.UPDATE_RESOURCE, this);
        EventManager.Instance.AddListener(EVENT_TYPE.ACTIVE_SKILL, this);
        EventManager.Instance.AddListener(EVENT_TYPE.DISABLE_SKILL, this);
        EventManager.Instance.AddListener(EVENT_TYPE.UPDATE_WORD, this);

        resCondition = ResourceManager.Instance.GetResource(m_CurrentStage.ConditionId);
        UpdateStage();
        // Map indices run one below stage Ids.
        BuildMapManager.Instance.BuildMap(m_CurrentStage.Id - 1);

        m_IsCheckItemShop = false;
        // m_IsCheckItemShop marks that the hidden shop video must be revealed once UpStage reaches
        // stage 3.
        if(NewManager.Instance.PrestigeCount <= 0 && m_CurrentStage.Id < 3)
        {
            AttentionManager.Instance.HideAttention(ATTENTION_TYPE.Shop);
            ShopVideo.SetActive(false);
            m_IsCheckItemShop = true;
        }
    }

    public void OnEvent(EVENT_TYPE Event_Type, Component Sender, object Pram = null)
    {
        switch (Event_Type)
        {
            case EVENT_TYPE.UPDATE_RESOURCE:
                ResourceData resourceData = (ResourceData)Pram;
                UpdateResource(resourceData);
                break;
            case EVENT_TYPE.ACTIVE_SKILL:
                SkillData tSkillData = (SkillData)Pram;
                m_ValueSkill = tSkillData.EffectFinal;
                // Example: IntervalTimeBase 2 and EffectFinal 0.5 give an interval of 2 * (1 -
                // 0.5) = 1.
                m_CurrentStage.IntervalTimeFinal = m_CurrentStage.IntervalTimeBase * (1 - m_ValueSkill);
                m_GenCat.UseSkill(true, m_CurrentStage.IntervalTimeFinal);
                break;
            case EVENT_TYPE.DISABLE_SKILL:
                m_ValueSkill = 0;
                m_CurrentStage.IntervalTimeFinal = m_CurrentStage.IntervalTimeBase;
                m_GenCat.UseSkill(false, m_CurrentStage.IntervalTimeFinal);
                break;
            case EVENT_TYPE.UPDATE_WORD:
                m_LbStage.text = WordManager.GetText(m_CurrentStage.WordItem);
                break;
        }
    }

    private void UpdateResource(ResourceData resourceData)
    {
        if(resourceData.Id == m_CurrentStage.ConditionId)
        {
            if (resourceData.ValueFinal >= m_CurrentStage.ConditionFinal)
            {
                UpStage();
            }
            else
            {
                if (m_PreviousStage != null)
                {
                    // Progress between thresholds: previous 100, current 300 and value 200 give
                    // (200 - 100) / (300 - 100) = 0.5.
                    float r = (float)((resCondition.ValueFinal - m_PreviousStage.ConditionFinal) / (m_CurrentStage.ConditionFinal - m_PreviousStage.ConditionFinal));
                    m_GaugeExp.SetAmount(r);
                }
                else
                {
                    // The first stage has no previous threshold, so progress counts from zero.
                    float r = (float)(resCondition.ValueFinal / m_CurrentStage.ConditionFinal);
                    m_GaugeExp.SetAmount(r);
                }
            }
        }
    }

    private void UpStage()
    {
        // Stays -1 unless a stage whose Id minus 1 is divisible by 5 is reached, which triggers
        // the Up sequence.
        int changeId = -1;
        StageData nextStage = GetStage(m_CurrentStage.Id + 1);
        if (nextStage != null)
        {
            if ((nextStage.Id - 1) % 5 == 0)
            {
                changeId = nextStage.Id;
            }
            // Advances until reaching the first stage whose threshold is not yet met, which
            // becomes current, or the last stage. Example: current 5 with only threshold 5 met
            // gives nextStage 6 and changeId 6; the loop exits at once and Up(6) runs.
            while (resCondition.ValueFinal >= nextStage.ConditionFinal)
            {
                StageData stage = GetStage(nextStage.Id + 1);
                if (stage == null)
                {
                    break;
                }
                nextStage = stage;
                if ((nextStage.Id - 1) % 5 == 0)
                {
                    changeId = nextStage.Id - 1;
                }
                if (nextStage == null)
                {
                    break;
                }
                if (nextStage.ConditionFinal > resCondition.ValueFinal)
                {
                    break;
                }
            }
        }
        // Null only when the current stage has no successor, so the gauge is pinned full.
        if (nextStage == null)
        {
            m_GaugeExp.SetAmount(1);
        }
        else
        {
            // ResetAmount comes before UpdateStage so the new stage's fraction becomes the target
            // of the gauge animation instead of being shown at once.
            m_GaugeExp.ResetAmount();
            m_CurrentStage = nextStage;
            m_PreviousStage = GetStage(m_CurrentStage.Id - 1);
            resCondition = ResourceManager.Instance.GetResource(m_CurrentStage.ConditionId);
            SaveCurrentStage(m_CurrentStage);
            UpdateStage();
            if(m_IsCheckItemShop && NewManager.Instance.PrestigeCount <= 0 && m_CurrentStage.Id >= 3)
            {
                ShopVideo.SetActive(true);
                AttentionManager.Instance.ShowAttention(ATTENTION_TYPE.Shop);
                m_IsCheckItemShop = false;
            }
            if (changeId != -1)
            {
                StartCoroutine(Up(changeId));
            }
        }
    }

    private IEnumerator Up(int id)
    {
        // The block popup stays up for the whole sequence, about 4.1 seconds: animation, sound
        // after 0.1 s, cat change, map rebuilt 3 s later, 20 cats generated 1 s after that.
        BlockObj.OnShowPopup();
        m_SpineUpStage.gameObject.SetActive(true);
        m_SpineUpStage.state.SetAnimation(0, "animation", false);
        yield return new WaitForSeconds(0.1f);
        SoundScripts.Instance.PlayUpStage();
        m_GenCat.Change();
        yield return new WaitForSeconds(3);
        BuildMapManager.Instance.BuildMap(id);
        yield return new WaitForSeconds(1);
        m_GenCat.GenCat(20);
        // The cat merchant appears from stage 10, or at any stage after a prestige.
        if (m_CurrentStage.Id >= 10 || NewManager.Instance.PrestigeCount > 0)
        {
            m_CatMarchant.OnShowCatMarchant();
        }
        BlockObj.OnClosePopup();
        m_SpineUpStage.gameObject.SetActive(false);
        ShowSenario(m_CurrentStage.Id);
    }

    private void ShowSenario(int id)
    {
        // Walks thresholds 46, 41, ... 6 downward while tutorialId falls from 17, showing the
        // first match. Stage 23 first passes 21, the sixth threshold, giving tutorial 12; stages
        // below 6 show none.
        int tutorialId = 17;
        for(int i = 46; i >= 6; i -= 5)
        {
            if(id >= i)
            {
                TutorialManager.Instance.ShowTutorial(tutorialId);
                break;
            }
            tutorialId -= 1;
        }
    }

    private void UpdateStage()
    {
        m_LbStage.text = WordManager.GetText(m_CurrentStage.WordItem);
        if (m_PreviousStage != null)
        {
            float r = (float)((resCondition.ValueFinal - m_PreviousStage.ConditionFinal) / (m_CurrentStage.ConditionFinal - m_PreviousStage.ConditionFinal));
            m_GaugeExp.SetAmount(r);
        }
        else
        {
            float r = (float)(resCondition.ValueFinal / m_CurrentStage.ConditionFinal);
            m_GaugeExp.SetAmount(r);
        }
        // Reapplies any running skill's speedup to the new stage's interval and sets its cat cap.
        m_CurrentStage.IntervalTimeFinal = m_CurrentStage.IntervalTimeBase * (1 - m_ValueSkill);
        m_GenCat.IntervalTime = m_CurrentStage.IntervalTimeFinal;
        m_GenCat.MaxCat = m_CurrentStage.MobUpLimit;
    }

    public void Prestige()
    {
        m_CurrentStage = stages[0];
        // The skill effect is cleared along with the stage, so the interval returns to its base.
        m_ValueSkill = 0;
        m_CurrentStage.IntervalTimeFinal = m_CurrentStage.IntervalTimeBase;
        m_PreviousStage = null;
        SaveCurrentStage(m_CurrentStage);
        UpdateStage();
        m_GenCat.Prestige(m_CurrentStage.IntervalTimeFinal);
        BuildMapManager.Instance.BuildMap(m_CurrentStage.Id - 1);
        m_CatMarchant.OnShowCatMarchant();
    }

    public void OnNextStage()
    {
        // Passes the difference between the current stage threshold and the condition resource's
        // ValueCurrent to the resource with Id 1.
        ResourceManager.Instance.UpdateResourceValue(1, m_CurrentStage.ConditionFinal - resCondition.ValueCurrent);
    }
}
