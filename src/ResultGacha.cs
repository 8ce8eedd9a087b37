/*
 * Shows the outcome of a gacha level-up: the hero's name, the level before and after, and base
 * attack times level as the effect at each. The level must already be raised, so a hero now at
 * level 3 shows Lv.2 and Lv.3.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResultGacha : MonoBehaviour
{
    public GameObject resultObj;
    public GameObject LbPush;
    public Text lbName;
    public Text lbLv1;
    public Text lbLv2;
    public Text lbEffect1;
    public Text lbEffect2;

    private void Start()
    {
        
    }

    public void ShowResult(HeroData hero)
    {
       
        resultObj.SetActive(true);
        lbName.text = WordManager.GetText(hero.WordItem);
        lbLv1.text = "Lv." + (hero.LevelCurrent-1);
        lbLv2.text = "Lv." + hero.LevelCurrent;
        lbEffect1.text = Carry.ConvertToPercent(hero.AtkBase* (hero.LevelCurrent-1)) + "%";
        lbEffect2.text = Carry.ConvertToPercent(hero.AtkBase * hero.LevelCurrent) + "%";
    }
    public void ShowPushText(bool isShow)
    {
        LbPush.SetActive(isShow);
    }
    public void HideResult()
    {
        resultObj.SetActive(false);
    }
}
