/*
 * Drives one achievement row with five tiers. On Start it fetches the shared progress record for
 * m_AchivementType and the five tier entries from AchivementManager, counts the tiers already
 * complete, and shows stars, progress text and the next tier's reward. It listens for
 * UPDATE_ACHIVE: when its record changes it refreshes the label and collect button, or, while
 * hidden, only raises the achievement attention badge. Collecting marks the current tier complete,
 * saves it and advances numGet, which is both the count of completed tiers and the index of the
 * next tier.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchivementItem : MonoBehaviour,IListener {
    public Text m_LbValueCollect;
    public Text m_LbValue;
    public MyButton m_BtCollect;
    public StarScripts m_Star;
    public ACHI_TYPE m_AchivementType;
    private int numGet;
    /// <summary>
    /// Replaced in Start by the array from GetListAchivementItem; until then every slot is null.
    /// </summary>
    private AchivementData[] items = new AchivementData[5];
    private MyAchivement achivement;
    /// <summary>
    /// Set after the first UpdateData so OnEnable, which Unity can call before Start, skips
    /// redrawing until achivement and items are loaded.
    /// </summary>
    private bool isStart;
    // Use this for initialization
    void Start() {
        achivement = AchivementManager.Instance.GetAchivement(m_AchivementType);
        EventManager.Instance.AddListener(EVENT_TYPE.UPDATE_ACHIVE,this);
        items = AchivementManager.Instance.GetListAchivementItem((int)m_AchivementType);
        UpdateData();
        isStart = true;
	}

    private void UpdateData() {
        numGet = 0;
        // OnCollect only ever completes items[numGet], so flags fill from the front and the count
        // is also the next tier's index, e.g. flags 1,1,0,0,0 give numGet 2 and items[2] is the
        // next goal.
        for (int i = 0; i < items.Length;i++ ) {
            if (items[i].IsComplete == 1) {
                numGet++;
            }
        }
        m_Star.SetStart(numGet);
        if (numGet >= 5) {
            CompleteAchivement();
            return;
        }
        UpdateAchivement();
    }

    public void OnCollect() {
        if (m_BtCollect.m_IsEnable) {
            AttentionManager.Instance.HideAttention(ATTENTION_TYPE.Achivement);
            SoundScripts.Instance.PlayUpgrade();
            // The tier is flagged and saved before numGet is advanced, because items[numGet] must
            // still point at the tier being collected.
            items[numGet].IsComplete = 1;
            AchivementManager.Instance.SaveAchivement(items[numGet]);
            PoolGem.Instance.Show(m_BtCollect.transform.position,items[numGet].EffectBase);
            numGet++;
            if (numGet >= 5) {
                CompleteAchivement();
            }else {
                UpdateAchivement();
            }
            m_Star.SetStart(numGet);
        }
    }

    public void OnEvent(EVENT_TYPE Event_Type,Component Sender,object Pram = null) {
        switch (Event_Type) {
            case EVENT_TYPE.UPDATE_ACHIVE:
                MyAchivement item = (MyAchivement)Pram;
                // The numGet < 5 guard keeps items[numGet] in range once all tiers are collected;
                // achivement is the same instance UpdateValue changed, so ConditionFinal already
                // holds the new value.
                if (item.Id == achivement.Id && numGet < 5) {
                    if (gameObject.activeInHierarchy) {
                        m_LbValue.text = Carry.Convert(achivement.ConditionFinal)+"/"+Carry.Convert(items[numGet].ConditionBase);
                        UpdateBtCollect();
                    }else {
                        // A hidden row skips the labels and only raises the badge; OnEnable
                        // redraws the labels when the row is shown again.
                        if (achivement.ConditionFinal >= items[numGet].ConditionBase) {
                            AttentionManager.Instance.ShowAttention(ATTENTION_TYPE.Achivement, 0);
                        }
                    }    
                }
                break;
        }
    }

    private void CompleteAchivement() {
        m_BtCollect.SetEnable(false);
        // With every tier done, progress and reward are shown against the last tier, items[4], and
        // the button stays disabled.
        m_LbValue.text = Carry.Convert(achivement.ConditionFinal) + "/" + Carry.Convert(items[4].ConditionBase);
        m_LbValueCollect.text = items[4].EffectBase.ToString();
    }

    private void UpdateAchivement() {
        m_LbValueCollect.text = items[numGet].EffectBase.ToString();
        m_LbValue.text = Carry.Convert(achivement.ConditionFinal) + "/" + Carry.Convert(items[numGet].ConditionBase);
        UpdateBtCollect();
    }

    private void UpdateBtCollect() {
        // The button turns on once progress meets the current target, e.g. ConditionFinal 120
        // against ConditionBase 100, and the badge is raised with it.
        if (achivement.ConditionFinal >= items[numGet].ConditionBase) {
            m_BtCollect.SetEnable(true);
            AttentionManager.Instance.ShowAttention(ATTENTION_TYPE.Achivement, 0);
        }else {
            m_BtCollect.SetEnable(false);
        }
    }

    private void OnEnable() {
        if (isStart) {
            if (numGet >= 5) {
                CompleteAchivement();
            }else {
                // The reward label is not touched here; it only changes on collect, which updates
                // it through UpdateAchivement.
                m_LbValue.text = Carry.Convert(achivement.ConditionFinal) + "/" + Carry.Convert(items[numGet].ConditionBase);
                UpdateBtCollect();
            }   
        }
    }
}
