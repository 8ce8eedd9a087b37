/*
 * Statistics panel that reads current totals from the game's managers and writes them as formatted
 * text into its labels. OnEnable refreshes it each time the panel is shown, and OnUpdateStats can
 * be called again to refresh it while it stays open.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatsScripts : MonoBehaviour {
    [SerializeField]
    private Text lbPrestigeBonus;
    [SerializeField]
    private Text lbTimePlay;
    [SerializeField]
    private Text lbTotalTap;
    [SerializeField]
    private Text lbPrestigeCount;
    [SerializeField]
    private Text lbMaxCatFood;
    [SerializeField]
    private Text lbTotalCatFood;
    [SerializeField]
    private Text lbTotalSkillCount;
    [SerializeField]
    private Text lbTotalCatUpgrade;

    void Start() {
        
    }

    public void OnUpdateStats() {
        lbPrestigeBonus.text = Carry.ConvertToPercent(NewManager.Instance.EffectCurrent)+"%";
        lbTimePlay.text = Common.ConVertToDay(TimeManager.TimePlayGame);
        lbTotalTap.text = GenerateCatAuto.Instance.ToTalTap.ToString();
        lbPrestigeCount.text = NewManager.Instance.PrestigeCount.ToString();
        // Both food labels read resource 1, the same resource whose ValueTotal AchivementManager
        // reports as Gold_Total.
        lbMaxCatFood.text = Carry.Convert(ResourceManager.Instance.GetResource(1).ValueMax);
        lbTotalCatFood.text = Carry.Convert(ResourceManager.Instance.GetResource(1).ValueTotal);
        lbTotalSkillCount.text = Carry.Convert(ItemSkill.ActiveCount);
        lbTotalCatUpgrade.text = Carry.Convert(UpgradeManager.Instance.m_TotalUpgradeNum);
    }

    void OnEnable() {
        OnUpdateStats();
    }
}
