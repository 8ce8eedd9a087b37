using UnityEngine;

public class VoteGame : MonoBehaviour {
    public PopUpScripts vote1;
    public StarScripts start;

    /// <summary>
    /// Any answer completes the rating tutorial. Five stars send the player to the store rating
    /// page; anything lower opens the email popup.
    /// </summary>
    public void OnVote() {
        vote1.OnClosePopup();
        TutorialManager.Instance.CompleteTutorial();
        if (start.NumStar >= 5) {
            GoToShop();
        }else {
            TutorialManager.Instance.ShowSendEmailPopup();
        }
    }

    public void OnOpenVote() {
        // Stars reset to zero each time the prompt opens.
        start.SetStart(0);
        vote1.OnShowPopup();
    }

    public void GoToShop() {
        string url = Common.UrlRateIos;
        // Every platform other than Android uses the iOS rating link.
        if (Application.platform == RuntimePlatform.Android) {
            url = Common.UrlRateAndroid;
        }
        Application.OpenURL(url);
    }
}
