/*
 * Fills a hero detail popup from a HeroData: portrait, name, level and earnings always. Heroes
 * with sub class 202 also get two progress blocks, one for the hero's own unique upgrade and one
 * for the shared common upgrade read from HeroManager. Any other hero shows base attack times
 * level as its effect.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class HeroDetail : MonoBehaviour
{
    public Text m_LbName;
    public Text m_LbLv;
    public Text m_LbEarn;   
    public WordItemValue m_Reward1;
    public WordItemValue m_Reward2;
    public WordItemValue m_NextCondition1;
    public WordItemValue m_NextCondition2;
    public Text m_Condition1;
    public Text m_Condition2;
    public WordItemValue m_LbEffect;
    public Image m_Gauge1;
    public Image m_Gauge2;
    public SkeletonDataAsset[] skeleton;
    public SkeletonGraphic icon;

    public PopUpScripts popup;

	public void Show (HeroData hero) {
        popup.OnShowPopup();
        // Skeleton assets are indexed by Id - 1, so hero 1 uses skeleton[0].
        icon.skeletonDataAsset = skeleton[hero.Id-1];
        icon.Initialize(true);
        m_LbName.text = WordManager.GetText(hero.WordItem);
        m_LbLv.text = hero.LevelCurrent.ToString();
        m_LbEarn.text = Carry.Convert(hero.AtkFinal);
        if (hero.HeroClassSub == 202) {
            m_NextCondition1.SetText(hero.UpgradeUnique.ConditionFinal);
            m_Reward1.SetText(hero.UpgradeUnique.EffectFinal);
            int levelMin = hero.UpgradeUnique.ConditionCurrent;
            // Progress runs from the upgrade's start level to its target: level 30 with
            // ConditionCurrent 25 and ConditionFinal 50 gives 5 / 25 = 0.2.
            m_Gauge1.fillAmount = (hero.LevelCurrent - levelMin) / (float)(hero.UpgradeUnique.ConditionFinal - levelMin);
            m_Condition1.text = "Lv." + (hero.UpgradeUnique.ConditionFinal);

            m_NextCondition2.SetText(HeroManager.Instance.m_UpgradeCommon.ConditionFinal);
            m_Reward2.SetText(HeroManager.Instance.m_UpgradeCommon.EffectFinal);
            // EffectCurrent here holds how many of the ten crew heroes have reached the common
            // target.
            m_Condition2.text = ((int)HeroManager.Instance.m_UpgradeCommon.EffectCurrent) + "/10";
            m_Gauge2.fillAmount = HeroManager.Instance.m_UpgradeCommon.EffectCurrent / 10;
            m_LbEffect.SetText(HeroManager.Instance.m_UpgradeCommon.ConditionFinal);
        } else {
            m_LbEffect.SetText(hero.AtkBase * hero.LevelCurrent);
        }
	}
}
