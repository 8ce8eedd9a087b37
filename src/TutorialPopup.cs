/*
 * Shows a tutorial message in a popup whose background depends on the current stage. The text is
 * typed out by TypefaceAnimator. The confirm button stays hidden until the animation's completion
 * callback shows it. Confirming advances TutorialManager to its next step.
 */
using UnityEngine;
using I2.Loc;
using UnityEngine.UI;

public class TutorialPopup : MonoBehaviour
{
    public Sprite[] lstBg;
    public Image imgBg;

    PopUpScripts popup;
    public GameObject Bt;
    public Text lbContent;

    public TypefaceAnimator animator;

    void Awake() {
        popup = GetComponent<PopUpScripts>();
        // Registered once in Awake, so every later Play reveals the button when it finishes.
        animator.onComplete.AddListener(() =>
        {
            Bt.SetActive(true);
        });
    }

    int currentBgIndex = -1;
    void Start() {
        int id = StageManager.Instance.m_CurrentStage.Id;
        int index = id - 1;
        // Stages fall into bands of 5: stages 1 to 5 give index 0, 6 to 10 give 1, and 12 gives 2.
        index /= 5;

        if (index != currentBgIndex)
        {
            currentBgIndex = index;
            imgBg.sprite = lstBg[currentBgIndex];
        }
    }

    public void ShowPopUp(string text)
    {
        popup.OnShowPopup();
        lbContent.text = text;
        animator.Play();
        // The button is hidden after Play starts; only the completion callback shows it again.
        Bt.SetActive(false);

        int id = StageManager.Instance.m_CurrentStage.Id;
        id--;
        id /= 5;

        if (id != currentBgIndex)
        {
            currentBgIndex = id;
            imgBg.sprite = lstBg[currentBgIndex];
        }

    }
    public void OnConfirm()
    {
        TutorialManager.Instance.NextStep();
    }
    public void CloseTutorial()
    {
        popup.OnClosePopup();
    }


}
