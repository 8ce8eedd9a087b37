using UnityEngine;

/// <summary>
/// Plays each sound effect once on the one AudioSource.
/// </summary>
public class SoundScripts : MonoBehaviour
{
    public AudioSource m_Source;
    public AudioClip auOpen;
    public AudioClip auClose;
    public AudioClip auUpgrade;
    public AudioClip auCatUpgrade;
    public AudioClip auTapHero;
    public AudioClip auGold;
    public AudioClip auGacha;
    public AudioClip auNewGame;
    public AudioClip auUpStage;

    /// <summary>
    /// Null until some Awake runs. If several exist, the last one to wake wins.
    /// </summary>
    private static SoundScripts instance = null;
    public static SoundScripts Instance
    {
        get { return instance; }
        // Assignments are ignored; only Awake sets the instance.
        set { }
    }

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// PlayOneShot lets effects overlap on the one source without cutting each other off.
    /// </summary>
    public void PlayOpen() { m_Source.PlayOneShot(auOpen); }
    public void PlayClose() { m_Source.PlayOneShot(auClose); }
    public void PlayUpgrade() { m_Source.PlayOneShot(auUpgrade); }
    public void PlayCatUpgrade() { m_Source.PlayOneShot(auCatUpgrade); }
    public void PlayTapHero() { m_Source.PlayOneShot(auTapHero); }
    public void PlayGold() { m_Source.PlayOneShot(auGold); }
    public void PlayGacha() { m_Source.PlayOneShot(auGacha); }
    public void PlayNewGame() { m_Source.PlayOneShot(auNewGame); }
    public void PlayUpStage() { m_Source.PlayOneShot(auUpStage); }
}
