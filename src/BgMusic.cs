/*
 * Singleton background-music player keeping an on/off choice in PlayerPrefs under "BgVolume" (1
 * on, 0 off, on when unset) and mirroring it on BtTurnOn. Turning music on starts playback at
 * volume 0 and Update fades it in. PlaySkill swaps between the main and skill clips, and Pause
 * pauses or resumes; both touch playback only while music is on.
 */
using UnityEngine;

public class BgMusic : MonoBehaviour {
    public BtOnOff BtTurnOn;
    public AudioClip auMain;
    public AudioClip SkillAu;
    private AudioSource m_Source;
    private float m_CurrentTime;
    private bool m_Start;
    [HideInInspector]
    public bool m_OnSound;
    private string KeyBgVolume = "BgVolume";

    //-------------------------------------------------Singleton-------------------------------------
    private static BgMusic instance = null;
    public static BgMusic Instance {
        get {
            return instance;
        }
        set {
        }
    }

    /// <summary>
    /// Only the first instance reads the saved setting; a later instance does nothing in Awake.
    /// </summary>
    void Awake() {
        if (instance == null) {
            instance = this;
            m_Source = gameObject.GetComponent<AudioSource>();
            if (PlayerPrefs.HasKey(KeyBgVolume)) {
                int i = PlayerPrefs.GetInt(KeyBgVolume);
                if (i == 1) {
                    m_OnSound = true;
                    m_Source.Play();
                } else {
                    m_OnSound = false;
                }
            } else {
                m_OnSound = true;
                m_Source.Play();
            }
            BtTurnOn.TurnOn(m_OnSound);
        }
    }

    // Use this for initialization
    void Start() {
        
    }

    private void SaveSound(int value) {
        PlayerPrefs.SetInt(KeyBgVolume,value);
    }

    public void TurnOnSound() {
        SoundScripts.Instance.PlayOpen();
        // Each press flips the state, saves it at once and updates the button.
        m_OnSound = !m_OnSound;
        if (m_OnSound) {
            m_Start = true;
            m_CurrentTime = 0;
            m_Source.volume = 0;
            m_Source.Play();
            SaveSound(1);
        } else {
            m_Start = false;
            m_Source.Pause();
            SaveSound(0);

        }
        BtTurnOn.TurnOn(m_OnSound);
    }

    public void PlaySkill(bool b) {
        if (b) {
            m_Source.clip = SkillAu;
        }else {
            m_Source.clip = auMain;
        }
        // With music off the clip is only swapped and starts on the next Play.
        if (m_OnSound) {
            m_Source.Play();
        }
    }

    void Update() {
        if (m_Start) {
            m_CurrentTime += Time.deltaTime;
            // After a 0.2 s wait the volume rises by half the frame time each frame, so from 0 it
            // reaches 1 about 2 s later, where it is clamped and the fade ends.
            if (m_CurrentTime >= 0.2f) {
                m_Source.volume += Time.deltaTime*0.5f;
                if (m_Source.volume >= 1) {
                    m_Source.volume = 1;
                    m_Start = false;
                }
            }
        }
    }

    public void Pause(bool pause) {
        if (m_OnSound) {
            if (pause) {
                m_Source.Pause();
            } else {
                m_Source.Play();
            }
        }
    }

    /// <summary>
    /// Only volume and the fade are reset; Play is not called here.
    /// </summary>
    public void StartOnSound() {
        if (m_OnSound) {
            m_Start = true;
            m_CurrentTime = 0;
            m_Source.volume = 0;
        }
    }

}
