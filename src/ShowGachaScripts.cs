/*
 * Gacha reveal popup driven by two taps: ShowGacha opens it in a waiting state with the hero's
 * current and next level stats, the first tap plays the opening and the selected cat's animation,
 * and a tap after the 3.8 second reveal closes it and restores the banner ad. iscanclick blocks
 * taps while the reveal is running.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public class ShowGachaScripts : MonoBehaviour
{
    public SkeletonAnimation Effect1;
    public SkeletonAnimation Effect2;
    public SkeletonAnimation cat;
    public SkeletonDataAsset[] cats;
    public SkeletonAnimation grass;
    public GameObject LbPush;

    public Text lbName;
    public Text lbLv1;
    public Text lbLv2;
    public Text lbEffect1;
    public Text lbEffect2;
    public GameObject InforHero;

    private PopUpScripts popup;
    private bool isclose;
    private bool iscanclick;
    private int catid = 12;
    void Start()
    {
        popup = GetComponent<PopUpScripts>();
        InforHero.SetActive(false);
    }

    public void StartShowGacha(){
        if(iscanclick)
        {
            if(!isclose){
                cat.gameObject.SetActive(true);
                // Cat ids map to skeleton assets by subtracting 11, so id 12 uses cats[1].
                cat.skeletonDataAsset = cats[catid-11];
                cat.Initialize(true);
                StartCoroutine(showEffect());
                grass.state.SetAnimation(0, "02open", false);
                SoundScripts.Instance.PlayGacha();
                iscanclick = false;
                LbPush.SetActive(false);

            }
            else{
                AdmobAdsManager.Instance.OnShowBaner();
                InforHero.SetActive(false);
                Effect1.gameObject.SetActive(false);
                Effect2.gameObject.SetActive(false);
                cat.gameObject.SetActive(false);
                grass.gameObject.SetActive(false);

                popup.OnClosePopup();
            }
        }
    }

    public void ShowGacha(int id,HeroData hero){
        popup.OnShowPopup();
        AdmobAdsManager.Instance.OnHideBaner();
        catid = id;
        LbPush.SetActive(true);
        // Moving to last sibling draws the popup above the other children of its parent.
        transform.SetAsLastSibling();
        grass.gameObject.SetActive(true);
        grass.state.SetAnimation(0, "01wait", true);
        isclose = false;
        iscanclick = true;
        lbName.text = WordManager.GetText(hero.WordItem);
        lbLv1.text = "Lv." + hero.LevelCurrent;
        lbLv2.text = "Lv." + (hero.LevelCurrent + 1);
        // Effects are AtkBase times level, e.g. AtkBase 0.05 gives 0.10 at level 2 and 0.15 at
        // level 3 before ConvertToPercent formats them.
        lbEffect1.text = Carry.ConvertToPercent(hero.AtkBase * hero.LevelCurrent)+"%";
        lbEffect2.text = Carry.ConvertToPercent(hero.AtkBase * (hero.LevelCurrent + 1))+"%";
    }
    IEnumerator showEffect(){
        yield return new WaitForSeconds(3.8f);
        InforHero.SetActive(true);
        isclose = true;
        iscanclick = true;
        Effect1.gameObject.SetActive(true);
        Effect2.gameObject.SetActive(true);
    }

}
