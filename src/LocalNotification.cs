/*
 * Singleton that schedules local notifications through UM_NotificationController. Nothing is
 * scheduled or cancelled until PlayerPrefs holds Common.KeyTutorial + 4, and scheduling also needs
 * the on/off choice saved under "OnNotification" (on when unset). The recurring set is six fixed
 * messages at 1 to 6 multiples of uniTime, followed by twenty randomly picked messages at 7 to 26
 * multiples. Their ids go into idnotifi so the set can be cancelled and rebuilt when the language
 * changes (UPDATE_WORD) or the app resumes. A separate skill notification keeps its own id in
 * idSkill.
 */
using UnityEngine;
using System.Collections.Generic;
using SA.Pattern;

public class LocalNotification :MonoBehaviour,IListener {
    public BtOnOff BtTurnOn;
    public ItemSkill itemSkill;
    private int idSkill;
    private Word wordSkill;
    private Word wordItem1;
    private Word wordItem2;
    private Word wordItem3;
    private Word wordItem4;
    private Word wordItem5;
    private Word wordItem6;
    private bool m_IsTurnOn;
    string titleNotifi = "CatPlanet";
    /// <summary>
    /// Ids of the recurring set only; the skill notification is tracked in idSkill.
    /// </summary>
    private List<int> idnotifi = new List<int>();
    /// <summary>
    /// Base delay unit for ScheduleLocalNotification; every slot's delay is a multiple of it.
    /// </summary>
    private int uniTime = 86400;
    private string KeySaveTurnOn = "OnNotification";
    //-------------------------------------------------Singleton-------------------------------------
    private static LocalNotification instance = null;
    public static LocalNotification Instance {
        get {
            return instance;
        }
        set {
        }
    }

    void Awake() {
        // A later instance does not replace instance but still runs the rest of Awake.
        if (instance == null) {
            instance = this;
        }
        if (PlayerPrefs.HasKey(KeySaveTurnOn)) {
            m_IsTurnOn = PlayerPrefs.GetInt(KeySaveTurnOn) == 1;
        }else {
            m_IsTurnOn = true;
        }
        //
        idSkill = 0;
        // Word entries are fetched once; their text is resolved each time SetNotification runs, so
        // rescheduling after UPDATE_WORD picks up the current language.
        wordSkill = WordManager.GetWordById(11001);
        wordItem1 = WordManager.GetWordById(11002);
        wordItem2 = WordManager.GetWordById(11003);
        wordItem3 = WordManager.GetWordById(11004);
        wordItem4 = WordManager.GetWordById(11005);
        wordItem5 = WordManager.GetWordById(11006);
        wordItem6 = WordManager.GetWordById(11007);
        // Clears anything left from the previous session; this only happens once tutorial 4 is
        // done.
        CancelAllNotifi();
    }

    void Start() {
        EventManager.Instance.AddListener(EVENT_TYPE.UPDATE_WORD,this);
        // Until the tutorial key exists, neither scheduling nor the button state happens here.
        if (PlayerPrefs.HasKey(Common.KeyTutorial + 4)) {
            SetNotification();
            BtTurnOn.TurnOn(m_IsTurnOn);
        }
    }

    private void SetNotification() {
        if (PlayerPrefs.HasKey(Common.KeyTutorial + 4) && m_IsTurnOn) {
            idnotifi.Clear();
            int id;
            // The first six messages go out in fixed order, e.g. wordItem3 at 3 × uniTime.
            id =Singleton<UM_NotificationController>.instance.ScheduleLocalNotification(titleNotifi, WordManager.GetText(wordItem1), 1*uniTime);
            idnotifi.Add(id);
            id = Singleton<UM_NotificationController>.instance.ScheduleLocalNotification(titleNotifi, WordManager.GetText(wordItem2), 2 * uniTime);
            idnotifi.Add(id);
            id = Singleton<UM_NotificationController>.instance.ScheduleLocalNotification(titleNotifi, WordManager.GetText(wordItem3), 3 * uniTime);
            idnotifi.Add(id);
            id = Singleton<UM_NotificationController>.instance.ScheduleLocalNotification(titleNotifi, WordManager.GetText(wordItem4), 4 * uniTime);
            idnotifi.Add(id);
            id = Singleton<UM_NotificationController>.instance.ScheduleLocalNotification(titleNotifi, WordManager.GetText(wordItem5), 5 * uniTime);
            idnotifi.Add(id);
            id = Singleton<UM_NotificationController>.instance.ScheduleLocalNotification(titleNotifi, WordManager.GetText(wordItem6), 6 * uniTime);
            idnotifi.Add(id);
            for (int i = 0; i < 20;i++ ) {
                // Random.Range with ints excludes the upper bound, so r is 0 to 5 and any of the
                // six messages can be picked; slot i goes at (i + 7) × uniTime, e.g. i = 0 gives 7
                // units, i = 19 gives 26.
                int r = Random.Range(0,6);
                int time = (i + 7) * uniTime;
                switch (r) {
                    case 0:
                        id = Singleton<UM_NotificationController>.instance.ScheduleLocalNotification(titleNotifi, WordManager.GetText(wordItem1), time);
                        break;
                    case 1:
                        id = Singleton<UM_NotificationController>.instance.ScheduleLocalNotification(titleNotifi, WordManager.GetText(wordItem2), time);
                        break;
                    case 2:
                        id = Singleton<UM_NotificationController>.instance.ScheduleLocalNotification(titleNotifi, WordManager.GetText(wordItem3), time);
                        break;
                    case 3:
                        id = Singleton<UM_NotificationController>.instance.ScheduleLocalNotification(titleNotifi, WordManager.GetText(wordItem4), time);
                        break;
                    case 4:
                        id = Singleton<UM_NotificationController>.instance.ScheduleLocalNotification(titleNotifi, WordManager.GetText(wordItem5), time);
                        break;
                    default:
                        id = Singleton<UM_NotificationController>.instance.ScheduleLocalNotification(titleNotifi, WordManager.GetText(wordItem6), time);
                        break;
                }
                idnotifi.Add(id);
            }
        }
    }

    public void NotifiSkill(int second) {
        if (PlayerPrefs.HasKey(Common.KeyTutorial + 4) && m_IsTurnOn) {
            // idSkill 0 means no skill notification is tracked; otherwise the pending one is
            // cancelled first so only one stays scheduled, at second + 5.
            if (idSkill != 0) {
                Singleton<UM_NotificationController>.instance.CancelLocalNotification(idSkill);
                idSkill = Singleton<UM_NotificationController>.instance.ScheduleLocalNotification(titleNotifi, WordManager.GetText(wordSkill), second+5);
            }else {
                idSkill = Singleton<UM_NotificationController>.instance.ScheduleLocalNotification(titleNotifi, WordManager.GetText(wordSkill), second + 5);
            }
            
        }
    }

    public void CancelNotifiSkill() {
        if (PlayerPrefs.HasKey(Common.KeyTutorial + 4)) {
            if (idSkill != 0) {
                Singleton<UM_NotificationController>.instance.CancelLocalNotification(idSkill);
            }
        }
    }

    public void OnEvent(EVENT_TYPE Event_Type,Component Sender,object Pram = null) {
        switch (Event_Type) {
            case EVENT_TYPE.UPDATE_WORD:
                // Only the tracked ids are cancelled, so the skill notification stays while the
                // recurring set is rebuilt with fresh text.
                CancelCommonNotifi();
                SetNotification();
                break;
        }
    }

    private void CancelCommonNotifi() {
        if (PlayerPrefs.HasKey(Common.KeyTutorial + 4)) {
            for (int i = 0; i < idnotifi.Count; i++) {
                Singleton<UM_NotificationController>.instance.CancelLocalNotification(idnotifi[i]);
            }
        }
    }

    void OnApplicationPause(bool pauseStatus) {
        // On resume the set is rebuilt, so its delays count again from this moment.
        if (pauseStatus == false) {
            CancelCommonNotifi();
            SetNotification();
        }
    }

    public void OnTurnOnNotification() {
        // Turning off cancels everything scheduled, skill notification included, and forgets all
        // ids; turning on rebuilds the set and asks itemSkill to schedule its notification again.
        // The choice is saved either way.
        m_IsTurnOn = !m_IsTurnOn;
        if (m_IsTurnOn) {
            SetNotification();
            itemSkill.TurnOnNotification();
        }else {
            idSkill = 0;
            idnotifi.Clear();
            CancelAllNotifi();
        }
        BtTurnOn.TurnOn(m_IsTurnOn);
        PlayerPrefs.SetInt(KeySaveTurnOn,(m_IsTurnOn)?1:0);
    }

    private void CancelAllNotifi() {
        if (PlayerPrefs.HasKey(Common.KeyTutorial + 4)) {
            Singleton<UM_NotificationController>.instance.CancelAllLocalNotifications();
        }
    }
}
