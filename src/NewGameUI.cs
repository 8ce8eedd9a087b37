/*
 * Prestige panel: UpdatePrestigeStatus mirrors NewManager's state into the bonus labels, condition
 * text and button, and Prestige plays a Spine animation behind a blocking popup before running the
 * reset. The reset itself happens in a coroutine after a 1.2 second delay, and the panel closes
 * 2.5 seconds later through UIManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using UnityEngine.UI;

public class NewGameUI : MonoBehaviour
{
    public SkeletonAnimation spinAnimation;
    public PopUpScripts blockObject;

    [SerializeField]
    private TypeBuyScripts m_TypeBuy;
    [SerializeField]
    private ItemSkill m_ItemSkill;
    [SerializeField]
    private GameObject m_BonusPanel;
    [SerializeField]
    private Text m_LbEffectCurrent;
    [SerializeField]
    private Text m_LbEffectFinal;
    [SerializeField]
    private WordItemValue m_LbCondition;
    [SerializeField]
    private MyButton m_BtPrestige;
    
    public void UpdatePrestigeStatus(){
        // The bonus panel stays hidden only for a player who has never prestiged and cannot yet;
        // once prestige is possible it is forced on.
        if(NewManager.Instance.PrestigeCount < 1 && !NewManager.Instance.IsCanPrestige){
            m_BonusPanel.SetActive(false);
        }
        else{
            m_BonusPanel.SetActive(true);
        }
        m_LbEffectCurrent.text = "+" + Carry.ConvertToPercent(NewManager.Instance.EffectCurrent) + "%";
        m_LbEffectFinal.text = "+"  + Carry.ConvertToPercent(NewManager.Instance.EffectFinal)+"%";

        if (!NewManager.Instance.IsCanPrestige)
        {
            m_LbCondition.SetText(NewManager.Instance.ConditionCurrent);
            m_BtPrestige.SetEnable(false);
        }
        else
        {
            m_LbCondition.SetEmpty();
            m_BtPrestige.SetEnable(true);
            m_BonusPanel.SetActive(true);
        }
    }

    public void Prestige()
    {
        if(m_BtPrestige.m_IsEnable){
            spinAnimation.gameObject.SetActive(true);
            spinAnimation.state.SetAnimation(0, "animation", false);
            blockObject.OnShowPopup();
            StartCoroutine(IEPrestige());
        }
    }

    IEnumerator IEPrestige(){
        yield return new WaitForSeconds(1.2f);
        // Disabling the button here stops Prestige from being entered again once this step runs;
        // the buy type goes back to option 0 after the reset.
        m_BtPrestige.SetEnable(false);
        SoundScripts.Instance.PlayNewGame();
        m_ItemSkill.Prestige();

        NewManager.Instance.Prestige();

        m_TypeBuy.OnChangeTypeBuy(0);
        yield return new WaitForSeconds(2.5f);
        spinAnimation.gameObject.SetActive(false);
        blockObject.OnClosePopup();
        UIManager.Instance.OnBack();
    }

    
}
