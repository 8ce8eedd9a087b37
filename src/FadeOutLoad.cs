/*
 * Waits until the end of the first rendered frame after Start, then deactivates every object in
 * gos.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FadeOutLoad : MonoBehaviour
{
    
    public GameObject[] gos;
    void Start()
    {
        StartCoroutine(LoadNextSceneIE());
    }

    IEnumerator LoadNextSceneIE()
    {
        yield return new WaitForEndOfFrame();
        for (int i = 0; i < gos.Length; i++)
        {
            gos[i].SetActive(false);
        }
    }

}
