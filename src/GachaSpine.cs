/*
 * Plays the gacha reveal: OnWaitTap shows the looping grass idle and stores which cat to reveal,
 * OnTap starts the coroutine that loads that cat's skeleton and plays the opening, and OnClose
 * hides every piece again. OnWaitTap must run before OnTap so the cat id is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;

public class GachaSpine : MonoBehaviour
{
    public SkeletonAnimation Effect1;
    public SkeletonAnimation Effect2;
    public SkeletonAnimation cat;
    public SkeletonDataAsset[] cats;
    public SkeletonAnimation grass;
    private int catid;
    public void OnWaitTap(int id)
    {
        gameObject.SetActive(true);
        catid = id;
        grass.gameObject.SetActive(true);
        grass.state.SetAnimation(0, "01wait", true);
    }

    public void OnTap()
    {
        StartCoroutine(ShowResult());
    }

    IEnumerator ShowResult()
    {
        cat.gameObject.SetActive(true);
        // Cat ids start at 11, so id 11 uses cats[0] and id 12 uses cats[1].
        cat.skeletonDataAsset = cats[catid - 11];
        cat.Initialize(true);
        grass.state.SetAnimation(0, "02open", false);
        SoundScripts.Instance.PlayGacha();
        // The two effects appear only once the 3.8 second opening has played.
        yield return new WaitForSeconds(3.8f);
        Effect1.gameObject.SetActive(true);
        Effect2.gameObject.SetActive(true);


    }

    public void OnClose()
    {
        Effect1.gameObject.SetActive(false);
        Effect2.gameObject.SetActive(false);
        cat.gameObject.SetActive(false);
        grass.gameObject.SetActive(false);
        gameObject.SetActive(false);
    }
}
