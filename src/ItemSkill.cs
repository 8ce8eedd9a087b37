/*
 * Runs one skill button through ready, active and cooldown states, kept in the active and cooldown
 * flags; isInActive blocks use until tutorial 3 is done. ActiveSkill starts the active period.
 * Update counts currentTime down, and at zero enters cooldown and posts DISABLE_SKILL; the
 * cooldown's end calls ResetSkill to return to ready. Remaining cooldown is saved in PlayerPrefs
 * so Start can resume it, less TimeManager.timeLeft, and PauseGame subtracts time spent paused.
 */
using Spine.Unity;
using System;
using UnityEngine;
using UnityEngine.UI;

public class ItemSkill : MonoBehaviour, IListener
{
    public ItemBuySkill m_ItemBuySkill;
    //Kiểm tra skill nào
    public int skillId;

    //skill
    public MyButton BtActive;
    public Text m_LbTime;
    public Image gauSkill;
    private SkillData skill;
    private float frameSave = 0;
    private float currentTime;
    private bool active;
    private bool cooldown;
    public GameObject BtSkillAnimation;
    private bool isInActive = false;

    private string TimeSkillSave = "TimeSkill";
    private string ActiveCountSave = "ActiveCount";
    public static int ActiveCount = 0;

    private Word m_WordRecovery;
    private Word m_WordReady;

    private string type1 = "[Num]";

    private string textRecovery;

    private void Awake()
    {
        // ActiveCount is static, so it is shared by every ItemSkill; each instance reloads it from
        // PlayerPrefs here.
        ActiveCount = PlayerPrefs.GetInt(ActiveCountSave);
    }

    private void Start()
    {
        m_WordReady = WordManager.GetWordById(1002);
        m_WordRecovery = WordManager.GetWordById(1001);
        textRecovery = WordManager.GetText(m_WordRecovery);

        skill = SkillManager.Instance.GetSkill(skillId);
        // Before tutorial 3 is done the skill is held inactive: the button shows but ActiveSkill
        // ignores taps.
        if (PlayerPrefs.HasKey(Common.KeyTutorial + 3))
        {
            isInActive = false;
            cooldown = false;
            active = false;
            if (PlayerPrefs.HasKey(TimeSkillSave))
            {
                float t = PlayerPrefs.GetFloat(TimeSkillSave);
                // Example: 100 saved minus a timeLeft of 40 leaves 60, and the cooldown resumes at
                // 60. Any remainder of 3 seconds or less counts as finished and resets to ready.
                t -= TimeManager.timeLeft;
                if (t > 3f)
                {
                    CooldownSkill(t);
                    LocalNotification.Instance.NotifiSkill((int)currentTime);
                }
                else
                {
                    ResetSkill();
                }
            }
            else
            {
                ResetSkill();
            }
        }
        else
        {
            isInActive = true;
            cooldown = false;
            active = false;
            m_LbTime.text = string.Empty;
            gauSkill.fillAmount = 0;
            BtSkillAnimation.SetActive(false);
            BtActive.SetEnable(true);
            m_ItemBuySkill.UpdateCanBuy(false);
        }
        EventManager.Instance.AddListener(EVENT_TYPE.UPDATE_WORD, this);
    }

    public void OnEvent(EVENT_TYPE Event_Type, Component Sender, object Pram = null)
    {
        switch (Event_Type)
        {
            case EVENT_TYPE.UPDATE_WORD:
                textRecovery = WordManager.GetText(m_WordRecovery);
                // Only the ready label is rewritten here; during active or cooldown, Update
                // rewrites the label each frame using the refreshed textRecovery.
                if (!active && !cooldown)
                {
                    m_LbTime.text = WordManager.GetText(m_WordReady);
                }
                break;
        }
    }

    private void Update()
    {
        if (cooldown)
        {
            // Persists the countdown once per second instead of every frame, so the saved value
            // lags the real one by under a second.
            frameSave += Time.deltaTime;
            if (frameSave >= 1f)
            {
                frameSave = 0;
                SaveTime(currentTime);
            }
            currentTime -= Time.deltaTime;
            // The gauge fills as cooldown runs out: with CoolDownTimeFinal 60 and 15 seconds left
            // it shows 1 - 15/60 = 0.75.
            gauSkill.fillAmount = 1 - (currentTime / skill.CoolDownTimeFinal);
            ConvetToTime(currentTime);
            if (currentTime <= 0)
            {
                ResetSkill();
                SaveTime(0);
            }
        }

        if (active)
        {
            currentTime -= Time.deltaTime;
            // The gauge drains from 1 to 0 over the active period.
            gauSkill.fillAmount = (currentTime / skill.ActiveTimeFinal);
            m_LbTime.text = Common.ConvetToTime(currentTime);
            if (currentTime <= 0)
            {
                TutorialManager.Instance.ShowTutorial(4);
                // A naturally ended active period always starts a full cooldown, so the next
                // line's notification uses that length.
                CooldownSkill(skill.CoolDownTimeFinal);
                EventManager.Instance.PostNotification(EVENT_TYPE.DISABLE_SKILL, this, skill);
                LocalNotification.Instance.NotifiSkill((int)currentTime);
                BgMusic.Instance.PlaySkill(false);
            }
        }
    }

    //Kiểm tra Active skill
    public void ActiveSkill()
    {
        if (!active && !cooldown && !isInActive)
        {
            ActiveCount += 1;
            PlayerPrefs.SetInt(ActiveCountSave, ActiveCount);
            AchivementManager.Instance.UpdateValue(ACHI_TYPE.Skill_Total, ActiveCount);

            // ActiveCount is incremented and saved only when activation passes the state check
            // above, so taps during active, cooldown or tutorial do not count.
            currentTime = skill.ActiveTimeFinal;
            active = true;
            cooldown = false;
            BtSkillAnimation.SetActive(false);
            BtActive.SetEnable(true);
            BtActive.gameObject.SetActive(true);
            m_ItemBuySkill.UpdateCanBuy(false);
            BgMusic.Instance.PlaySkill(true);
            // The full cooldown is saved at activation, so restarting during the active period
            // resumes as a cooldown of that length in Start.
            SaveTime(skill.CoolDownTimeFinal);

            EventManager.Instance.PostNotification(EVENT_TYPE.ACTIVE_SKILL, this, skill);

            LocalNotification.Instance.NotifiSkill((int)skill.CoolDownTimeFinal);
            TutorialManager.Instance.NextStep();
        }
    }

    private void ConvetToTime(float x)
    {
        // Truncates to whole seconds: 125.7 gives 2 minutes and 5 seconds, formatted "02:05",
        // which replaces the [Num] placeholder in the recovery text.
        int minutes = (int)x / 60;
        int seconds = (int)x % 60;
        string str = string.Format("{0:00}:{1:00}", minutes, seconds);
        m_LbTime.text = textRecovery.Replace(type1, str);
    }

    private void SaveTime(float x)
    {
        PlayerPrefs.SetFloat(TimeSkillSave, x);
    }

    public void ResetSkill()
    {
        SaveTime(0);
        isInActive = false;
        cooldown = false;
        active = false;
        m_LbTime.text = WordManager.GetText(m_WordReady);
        gauSkill.fillAmount = 1;
        BtSkillAnimation.SetActive(true);
        BtActive.gameObject.SetActive(false);
        m_ItemBuySkill.UpdateCanBuy(false);
        LocalNotification.Instance.CancelNotifiSkill();
    }

    private void CooldownSkill(float time)
    {
        currentTime = time;
        active = false;
        cooldown = true;
        // Restarting frameSave makes the first save of a new cooldown happen one full second in.
        frameSave = 0;
        ConvetToTime(currentTime);
        BtActive.gameObject.SetActive(true);
        BtActive.SetEnable(false);
        m_ItemBuySkill.UpdateCanBuy(true);
        BtSkillAnimation.SetActive(false);
    }

    /// <summary>
    /// Subtracts paused time from whichever countdown is running. If the active period ran out
    /// while paused, the full cooldown minus the whole pause is used: CoolDownTimeFinal 300 and a
    /// 50 second pause leave 250.
    /// </summary>
    public void PauseGame(float timePause)
    {
        if (active)
        {
            currentTime -= timePause;
            if(currentTime <= 0)
            {
                currentTime = skill.CoolDownTimeFinal - timePause;
                if(currentTime > 3f)
                {
                    CooldownSkill(currentTime);
                }
                else
                {
                    ResetSkill();
                }
                BgMusic.Instance.PlaySkill(false);
                EventManager.Instance.PostNotification(EVENT_TYPE.DISABLE_SKILL, this, skill);
            }
        }

        else if(cooldown)
        {
            currentTime -= timePause;
            // A cooldown left at 3 seconds or less is treated as finished, the same threshold
            // Start uses.
            if(currentTime <= 3f)
            {
                ResetSkill();
            }
        }
    }

    public void TurnOnNotification()
    {
        // Cooldown schedules the remaining seconds; an active skill schedules the full cooldown
        // length.
        if(cooldown)
        {
            LocalNotification.Instance.NotifiSkill((int)currentTime);
        }
        if(active)
        {
            LocalNotification.Instance.NotifiSkill((int)skill.CoolDownTimeFinal);
        }
    }

    public void CompleteTutorial()
    {
        LocalNotification.Instance.NotifiSkill((int)currentTime);
    }

    public void Prestige()
    {
        // Read before ResetSkill clears active, so skill music is stopped only if it was playing.
        bool wasActive = active;
        ResetSkill();
        if (wasActive)
        {
            BgMusic.Instance.PlaySkill(false);
        }
    }
}
