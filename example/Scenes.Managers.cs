/*
 * Creates each manager on its own root object. The stage, time, tutorial, merchant, music,
 * notification and resource managers are kept in statics, because the later scene builders wire
 * their parts to them.
 */
using UnityEngine;

// The main scene: the managers, created in the order their Awake and Start need.
static partial class Scenes
{
    static ResourceManager resources;
    static BgMusic music;
    static LocalNotification notification;
    static StageManager stage;
    static TimeManager time;
    static TutorialManager tutorials;
    static CatMarchant merchant;

    static void Managers()
    {
        New<EventManager>("EventManager");
        New<WordManager>("WordManager");
        New<Carry>("Carry");
        resources = New<ResourceManager>("ResourceManager");
        New<AchivementManager>("AchivementManager");
        New<SkillManager>("SkillManager");
        New<NewManager>("NewManager");
        New<HeroManager>("HeroManager");
        New<UpgradeManager>("UpgradeManager");
        New<GachaManager>("GachaManager");
        New<SoundScripts>("SoundScripts");
        music = New<BgMusic>("BgMusic");
        // A blank AudioClip from Make, which works with no owner only for non-component types; the
        // same clip is given to a new AudioSource.
        music.auMain = Asset<AudioClip>();
        music.gameObject.AddComponent<AudioSource>().clip = music.auMain;
        New<AdmobAdsManager>("AdmobAdsManager");
        New<AdsManager>("AdsManager");
        notification = New<LocalNotification>("LocalNotification");
        New<GameLoadManager>("GameLoadManager");
        stage = New<StageManager>("StageManager");
        Set(stage, "m_SpineUpStage", Spine("StageUpSpine", null, false));
        time = New<TimeManager>("TimeManager");
        tutorials = New<TutorialManager>("TutorialManager");
        merchant = New<CatMarchant>("CatMarchant");
        // The merchant goes to the stage by field name and to the time manager directly.
        Set(stage, "m_CatMarchant", merchant);
        time.m_CatMarchant = merchant;
    }

    static T Asset<T>() where T : Object
    {
        return (T)Make(typeof(T), null, null);
    }
}
