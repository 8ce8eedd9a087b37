/*
 * Steps through a tutorial defined by stepId. A nonzero entry shows that word's text in a popup; a
 * zero entry focuses the next itemFocus object by moving it under the tutorial background and
 * showing a tap icon on it. ShowTutorial starts at step 0. Each NextStep returns any previously
 * focused item to its original parent and sibling index, then shows the next step or, past the
 * end, hides the tutorial UI and completes it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TutorialLvUp : MonoBehaviour
{
    public int[] stepId;
    public GameObject[] itemFocus;
    private Word[] words;

    private Transform myparent;
    private int currentIndex;

    private int currentStep;
    private int idItem;

    // Use this for initialization
    void Start()
    {
        words = new Word[stepId.Length];
        for (int i = 0; i < words.Length; i++)
        {
            // Zero entries mark focus steps and get no word.
            if (stepId[i] != 0)
            {
                words[i] = WordManager.GetWordById(stepId[i]);
            }
        }
    }

    public void ShowTutorial()
    {
        idItem = 0;
        currentStep = 0;
        StartCoroutine(ShowStep());
    }

    public void NextStep()
    {
        // currentStep - 1 is the step just shown and idItem - 1 the item it focused, since
        // ShowStep advances both; ShowStep must have run once before this is called.
        if (stepId[currentStep - 1] == 0)
        {
            itemFocus[idItem - 1].transform.SetParent(myparent);
            itemFocus[idItem - 1].transform.SetSiblingIndex(currentIndex);
        }
        if (currentStep >= stepId.Length)
        {
            TutorialManager.Instance.ShowPopupTutorial(false, string.Empty);
            TutorialManager.Instance.ShowTapIcon(false, Vector2.zero);
            TutorialManager.Instance.ShowBgTutorial(false);
            TutorialManager.Instance.CompleteTutorial();
        }
        else
        {
            StartCoroutine(ShowStep());
        }
    }

    IEnumerator ShowStep()
    {
        yield return new WaitForEndOfFrame();
        if (stepId[currentStep] == 0)
        {
            TutorialManager.Instance.ShowPopupTutorial(false, string.Empty);
            TutorialManager.Instance.ShowBgTutorial(true);
            TutorialManager.Instance.ShowTapIcon(true, (Vector2)itemFocus[idItem].transform.position);
            currentIndex = itemFocus[idItem].transform.GetSiblingIndex();
            myparent = itemFocus[idItem].transform.parent;
            itemFocus[idItem].transform.SetParent(TutorialManager.Instance.preBgTutorial.transform);
            idItem++;
        }
        else
        {
            TutorialManager.Instance.ShowPopupTutorial(true, WordManager.GetText(words[currentStep]));
            TutorialManager.Instance.ShowBgTutorial(false);
            TutorialManager.Instance.ShowTapIcon(false, Vector2.zero);
        }
        currentStep++;
    }
}
