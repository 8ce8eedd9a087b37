/*
 * Sequences the tutorials. Each tutorial's completion is stored under Common.KeyTutorial plus its
 * id in PlayerPrefs. Before CheckTutorial runs, ShowTutorial only stores unseen ids in lstIdWait.
 * CheckTutorial then replays them in ascending order. After that, one tutorial runs at a time:
 * isBusy is held while it runs, and requests that arrive meanwhile queue in lstNext.
 * CompleteTutorial saves the current id, unlocks its feature and passes the first queued id to
 * ShowNext after 0.5 seconds.
 */
using UnityEngine;
using System.Collections;
using DoozyUI;
using System.Collections.Generic;
using I2.Loc;
public class TutorialManager : MonoBehaviour {
    public TutorialLvUp[] m_Tutorials;
    private int currentId;
    [HideInInspector]
    public bool isBusy;

    public VoteGame voteGame;
    public ItemSkill m_ItemSkill;

    private bool isShowTutorial4;

    private static TutorialManager instance = null;
    /// <summary>
    /// The setter ignores assignments; Awake keeps the first instance as the shared one.
    /// </summary>
    public static TutorialManager Instance
    {
        get
        {
            return instance;
        }
        set
        {

        }
    }

    private List<int> lstIdWait = new List<int>();
    private List<int> lstNext = new List<int>();
    private bool isStart;

    public GameObject TypeBuy;
    public GameObject ShopGold;
    public GameObject ShopResetSkill;

    public MyButton BtUpgrade;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    public void CheckTutorial()
    {
        isStart = true;
        if (!PlayerPrefs.HasKey(Common.KeyTutorial + 0))
        {
            ShowTutorial(0);
        }
        else
        {
            int id = StageManager.Instance.m_CurrentStage.Id;
            ShowSenario(id);

            // Replaying in ascending order with isBusy set by the first Show means the lowest id
            // runs now and the rest go to lstNext. For example, waiting ids 6 and 3 show 3 and
            // queue 6.
            lstIdWait.Sort();
            for (int i = 0; i < lstIdWait.Count; i++)
            {
                ShowTutorial(lstIdWait[i]);
            }

        }

        // The shop objects follow the saved completion of tutorials 2, 6 and 4; ReleaseFunction
        // turns them on when those tutorials finish live.
        TypeBuy.SetActive(PlayerPrefs.HasKey(Common.KeyTutorial + 2));
        ShopGold.SetActive(PlayerPrefs.HasKey(Common.KeyTutorial + 6));
        ShopResetSkill.SetActive(PlayerPrefs.HasKey(Common.KeyTutorial + 4));

        NewManager.Instance.CheckTutorial();
    }
    public void ShowTutorial(int id)
    {
        if (isStart)
        {
            if (isBusy)
            {
                // Requests made while busy are queued once; ids already saved are dropped.
                if (!PlayerPrefs.HasKey(Common.KeyTutorial + id) && !lstNext.Contains(id))
                {
                    lstNext.Add(id);
                }
            }
            if (!isBusy)
            {
                if (!PlayerPrefs.HasKey(Common.KeyTutorial + id))
                {                                
                    // Tutorial 6 needs tutorial 2 done first; until then it waits in lstNext.
                    if (id == 6)
                    {
                        if (PlayerPrefs.HasKey(Common.KeyTutorial + 2))
                        {
                            Show(id);
                        }
                        else if (!lstNext.Contains(id)) {
                            lstNext.Add(id);
                        }
                    }
                    else 
                    {
                        Show(id);
                    }
                }
            }
        }
        else {
            if (!PlayerPrefs.HasKey(Common.KeyTutorial + id))
            {
                lstIdWait.Add(id);
            }            
        }        
    }


    public void CompleteTutorial()
    {
        // isBusy is cleared and the id saved before DoComplete, so DoComplete can prune finished
        // queue entries and show the next tutorial at once.
        AdmobAdsManager.Instance.TemporaryHide(false);
        isBusy = false;
        ReleaseFunction(currentId);
        SaveTutorialComplete(currentId);
        DoComplete(currentId);
    }
    public void NextStep()
    {
        // During ShowNext's wait isBusy is held, but the current tutorial is already done.
        if (isBusy && !PlayerPrefs.HasKey(Common.KeyTutorial + currentId))
        {
            m_Tutorials[currentId].NextStep();
        }
    }
    private void ReleaseFunction(int id)
    {
        if (id == 2)
        {
            TypeBuy.SetActive(true);
        }
        if (id == 4) {
            ShopResetSkill.SetActive(true);
        }
        if (id == 6)
        {
            ShopGold.SetActive(true);
        }
    }
    private void SaveTutorialComplete(int id)
    {
        if (id >= 9 && id <= 17)
        {
            CompleteSenario(id);
        }
        else
        {
            PlayerPrefs.SetInt(Common.KeyTutorial + id, 1);
        }
    }
    // xử lý 1 số chức năng đặc biệt
    private void DoComplete(int id)
    {
        // Drops queued ids done meanwhile, so the next one is handed on.
        lstNext.RemoveAll(x => PlayerPrefs.HasKey(Common.KeyTutorial + x));
        // Tutorial 4 also finishes the skill item's own tutorial state.
        if (id == 4) {
            m_ItemSkill.CompleteTutorial();
        }

        // Hiển thị Tutorial kết thúc senario
        if (id >= 9 && id <= 17)
        {
            // The first finished stage tutorial leads to tutorial 7. That path does not advance
            // lstNext; the queue moves on after a later completion.
            if (!PlayerPrefs.HasKey(Common.KeyTutorial + 7))
            {
                ShowTutorial(7);
            }
            else
            {
				if (lstNext.Count > 0) {
					Debug.Log (lstNext.Count.ToString());
					Debug.Log (lstNext[0].ToString());
					// The queued id is taken off the list now; ShowNext checks again after the
					// delay whether it still needs showing.
					StartCoroutine(ShowNext(lstNext[0], 0.5f));
					lstNext.RemoveAt(0);
				}
            }
        }
        else
        {
            if (lstNext.Count > 0)
            {
                Debug.Log(lstNext[0].ToString());
                StartCoroutine(ShowNext(lstNext[0], 0.5f));
                lstNext.RemoveAt(0);
            }
        }
    }
    private void Show(int id) {
        AdmobAdsManager.Instance.TemporaryHide(true);
        currentId = id;
        isBusy = true;
        // Tutorial 7 opens the vote popup only once: it sets its own done key at once, and clears
        // isBusy because no step flow follows.
        if (id == 7)
        {
            if (!PlayerPrefs.HasKey(Common.KeyTutorial + 7))
            {
                PlayerPrefs.SetInt(Common.KeyTutorial + 7, 1);
                voteGame = Instantiate(voteGame);
                voteGame.transform.SetParent(parentPre, false);
                voteGame.OnOpenVote();
                isBusy = false;
            }
        }
        else
        {
            // These tutorials start with every open menu closed.
            if (currentId == 2 || currentId == 3 || currentId == 5 || currentId == 6 || currentId == 8)
            {
                UIManager.Instance.CloseAllMenu();
            }
            if (currentId == 3)
            {
                m_ItemSkill.ResetSkill();
            }

            // currentId indexes m_Tutorials directly, so each id that reaches this line needs an
            // entry.
            m_Tutorials[currentId].ShowTutorial();
        }
    }

    void CompleteSenario(int id)
    {
        // For example, id 12 saves 9, 10, 11 and 12.
        for (int i = 9; i <= id; i++)
        {
            PlayerPrefs.SetInt(Common.KeyTutorial + i, 1);
        }
    }
    void ShowSenario(int id)
    {
        int tutorialId = 17;
        // Maps a stage to its stage tutorial. Stages 46 and above give 17, and each lower band of
        // 5 stages lowers it by one. For example, stage 23 falls into the band starting at 21 and
        // gives 12. Stages below 6 show none.
        for (int i = 46; i >= 6; i -= 5)
        {
            if (id >= i)
            {
                ShowTutorial(tutorialId);
                return;
            }
            else
            {
                tutorialId--;
            }
        }
    }
    IEnumerator ShowNext(int id, float t) {
        // isBusy is held during the wait, so any ShowTutorial call in that window queues instead
        // of showing.
        isBusy = true;
        yield return new WaitForSeconds(t);
        isBusy = false;
        if (!PlayerPrefs.HasKey(Common.KeyTutorial + id))
        {
            if (id == 6)
            {
                // Tutorial 6 only shows if the upgrade button is enabled at that moment. Otherwise
                // it is dropped here, and ItemUpgrade.CheckCost asks for it again once the first
                // row becomes affordable.
                if (BtUpgrade.m_IsEnable)
                {
                    ShowTutorial(id);
                }
            }
            else
            {
                ShowTutorial(id);
            }
        }
    }
    #region Hiển thị mẫu tutorial
    public Transform parentPre;
    public PopUpScripts preBgTutorial;
    private bool m_IsCreateBg;
    /// <summary>
    /// //Hiển thị tutorial ngón tay
    /// </summary>
    public GameObject preTapIcon;
    private bool m_IsCreateTapIcon;
    /// <summary>
    /// The prefab field is replaced by its clone on first show, and the flag stops it being cloned
    /// again. A hide before any show does nothing.
    /// </summary>
    public void ShowTapIcon( bool isShow, Vector3 pos)
    {
        if (isShow)
        {
            if (!m_IsCreateTapIcon)
            {
                m_IsCreateTapIcon = true;
                preTapIcon = Instantiate(preTapIcon);
            }
            preTapIcon.SetActive(isShow);
            preTapIcon.transform.position = pos;
        }
        else
        {
            if (m_IsCreateTapIcon)
            {
                preTapIcon.SetActive(isShow);
            }
        }
    }
    public void ShowBgTutorial(bool isShow)
    {
        if (isShow)
        {
            // Same one-time cloning as the tap icon, with the clone placed under parentPre.
            if (!m_IsCreateBg)
            {
                m_IsCreateBg = true;
                preBgTutorial = Instantiate(preBgTutorial);
                preBgTutorial.transform.SetParent(parentPre, false);
            }
            preBgTutorial.OnShowPopup();
        }
        else
        {
            if (m_IsCreateBg)
            {
                preBgTutorial.OnClosePopup();
            }
        }
    }

    public TutorialPopup prePopupTutorial;
    private bool m_IsCreatePopup;
    public void ShowPopupTutorial(bool isShow, string content)
    {
        if (isShow)
        {
            if (!m_IsCreatePopup)
            {
                m_IsCreatePopup = true;
                prePopupTutorial = Instantiate(prePopupTutorial);
                // The clone starts inactive under parentPre; ShowPopUp opens it through its
                // PopUpScripts.
                prePopupTutorial.gameObject.SetActive(false);
                prePopupTutorial.transform.SetParent(parentPre, false);
            }
            prePopupTutorial.ShowPopUp(content);
        }
        else
        {
            if (m_IsCreatePopup)
            {
                prePopupTutorial.CloseTutorial();
            }
        }
    }

    public PopUpScripts vote2;

    public void ShowSendEmailPopup()
    {
        // Each call clones whatever vote2 holds at that moment and stores the clone back in vote2.
        vote2 = Instantiate(vote2);
        vote2.transform.SetParent(parentPre, false);
        vote2.OnShowPopup();
    }
    #endregion
}
