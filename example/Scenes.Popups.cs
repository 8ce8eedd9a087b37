/*
 * Builds the popups that UIManager and the merchant open as prefabs, the achievements, settings
 * and stats popups with their opening buttons, and the tutorial popups with one TutorialLvUp per
 * tutorial id. Tutorials reads statics from Menu, HeroesAndUpgrades and Skill, so it must run
 * after them.
 */
using UnityEngine;
using UnityEngine.UI;

// The main scene: the popups (UIManager's, achievements, settings, stats, merchant) and the
// tutorials with their popups.
static partial class Scenes
{
    static PopUpScripts achievements;

    static void Popups()
    {
        // This popup, like the exit, loading and merchant ones, starts inactive with no parent and
        // is returned as a prefab, so UIManager holds a template rather than a live screen object.
        PopUpScripts p = Popup("PopupError", null);
        PopUpError e = Add<PopUpError>(p.gameObject);
        e.popup = p;
        e.BtBuyGold = MyBt(p.transform, "BtPayGems", e, x => x.OnBuyMissingGold());
        e.BtGotoShop = Bt(p.transform, "BtGotoShop", e, x => x.OnGotoShop());
        Close(p, "BtErrorClose");
        Set(ui, "m_PopupError", Prefab(e));

        p = Popup("PopupExit", null);
        Label(p.transform, "LbExit", 6019);
        Bt(p.transform, "BtExitYes", Add<PopupExit>(p.gameObject), x => x.OnExitGame());
        Close(p, "BtExitNo");
        Set(ui, "m_PopupExitGame", Prefab(p));

        p = Popup("PopupLoading", null, false, 0, false);
        Label(p.transform, "LbLoading", 6020);
        ui.PopupLoading = Prefab(p);

        p = Popup("PopupMerchant", null, ads: true);
        Label(p.transform, "LbMerchant", 6021);
        Bt(p.transform, "BtWatchVideo", Add<CatMarchantPopup>(p.gameObject), x => x.ShowVideo());
        Close(p, "BtMerchantClose");
        merchant.m_Popup = Prefab(p);

        // This one is kept live under popups and starts active; Late passes it to FadeOutLoad.
        p = achievements = Popup("PopupAchievement", popups, true);
        attention.m_AttentionAchive = Badge(Bt(canvas, "BtAchievement", p, x => x.OnShowPopup()).transform);
        Label(p.transform, "Title", 6006);
        attention.m_AttentionAchive1 = Badge(p.transform);
        for (int i = 0; i < 8; i++) {
            // Eight items, one per ACHI_TYPE value from 0 to 7, each named by the enum's text;
            // their name labels take word ids 6011 to 6018 in the same order.
            AchivementItem a = New<AchivementItem>(((ACHI_TYPE)i).ToString(), p.transform);
            a.m_AchivementType = (ACHI_TYPE)i;
            Label(a.transform, "LbName", 6011 + i);
            a.m_BtCollect = MyBt(a.transform, "BtCollect" + (ACHI_TYPE)i, a, x => x.OnCollect());
            a.m_Star = New<StarScripts>("Stars", a.transform);
            a.m_Star.m_Stars = new Image[5];
        }
        Close(p, "BtAchievementClose");

        p = Popup("PopupSettings", popups);
        Bt(canvas, "BtSettings", p, x => x.OnShowPopup());
        Label(p.transform, "Title", 6008);
        music.BtTurnOn = Add<BtOnOff>(Bt(p.transform, "BtMusic", music, m => m.TurnOnSound()));
        Label(music.BtTurnOn.transform, "Lb", 6009);
        notification.BtTurnOn = Add<BtOnOff>(Bt(p.transform, "BtNotification", notification, n => n.OnTurnOnNotification()));
        Label(notification.BtTurnOn.transform, "Lb", 6010);
        // Language buttons are made with Obj and On, because the ChangeLanguage component has to
        // exist before the click is wired to it.
        foreach (LANGUAGE_TYPE l in new[] { LANGUAGE_TYPE.EN, LANGUAGE_TYPE.JP }) {
            ChangeLanguage c = Add<ChangeLanguage>(Obj("Bt" + l, p.transform));
            c.language = l;
            On(c.gameObject, c, x => x.OnChange());
        }
        PopUpScripts stats = Popup("PopupStats", popups);
        Add<StatsScripts>(stats.gameObject);
        Label(stats.transform, "Title", 6007);
        Close(stats, "BtStatsClose");
        Bt(p.transform, "BtStats", stats, x => x.OnShowPopup());
        // The debug buttons sit inside the settings popup and call the game's grant, reset and
        // next-stage methods with fixed amounts.
        DebugScripts d = New<DebugScripts>("Debug", p.transform);
        Bt(d.transform, "BtGetGem", d, x => x.GetGem(1000));
        Bt(d.transform, "BtGetGold", d, x => x.GetGold(1000000));
        Bt(d.transform, "BtResetSave", d, x => x.OnResetGame());
        Bt(d.transform, "BtNextStage", stage, x => x.OnNextStage());
        Bt(d.transform, "BtDebugGem", resources, x => x.DebugGem());
        Bt(d.transform, "BtDebugGold", resources, x => x.DebugGold(1e9f));
        Close(p, "BtSettingsClose");
    }

    /// <summary>
    /// Each tutorial, indexed by its id: a text step (word 5000 + 10 id), then a focus step on
    /// each button the player is to press next.
    /// </summary>
    static void Tutorials()
    {
        TutorialManager t = tutorials;
        // Templates the tutorial manager spawns: a background, a tap icon and the tutorial popup.
        t.preBgTutorial = Prefab(Popup("TutorialBg", null, false, 0, false));
        t.preTapIcon = Prefab(Obj("TapIcon"));
        PopUpScripts p = Popup("PopupTutorial", null, true, 0, false);
        TutorialPopup tp = t.prePopupTutorial = Prefab(Add<TutorialPopup>(p.gameObject));
        tp.lstBg = new Sprite[Maps];
        tp.lbContent = Label(p.transform, "LbContent");
        tp.animator = tp.lbContent.gameObject.AddComponent<TypefaceAnimator>();
        tp.Bt = Bt(p.transform, "BtTutorialOK", tp, x => x.OnConfirm());

        p = Popup("PopupVote", null);
        VoteGame v = t.voteGame = Prefab(Add<VoteGame>(p.gameObject));
        v.vote1 = p;
        Label(p.transform, "Title", 6022);
        v.start = New<StarScripts>("Stars", p.transform);
        v.start.m_Stars = new Image[5];
        // Star buttons pass 1 to 5 to SetStart, through a per-pass copy for the lambda.
        for (int i = 1; i <= 5; i++) {
            int n = i;
            Bt(p.transform, "BtStar" + i, v.start, s => s.SetStart(n));
        }
        Bt(p.transform, "BtVote", v, x => x.OnVote());
        p = t.vote2 = Prefab(Popup("PopupMail", null));
        Label(p.transform, "LbMail", 6023);
        Close(p, "BtMailClose");

        GameObject[] none = new GameObject[0];
        t.m_Tutorials = new TutorialLvUp[19];
        for (int id = 0; id < 19; id++) {
            TutorialLvUp l = t.m_Tutorials[id] = New<TutorialLvUp>("Tutorial" + id, t.transform);
            // Focus buttons are listed in press order: tutorial 6, for instance, points at the
            // menu button, then the Upgrade tab, then the first upgrade's buy button. Ids not
            // listed share one empty array.
            l.itemFocus = id == 2 ? new[] { btMenu, heroItems[0].m_BtUp.gameObject }
                : id == 3 ? new[] { skill.BtSkillAnimation }
                : id == 5 ? new[] { btMenu }
                : id == 6 ? new[] { btMenu, menu.bts[1].gameObject, upgradeItems[0].m_BtBuy.gameObject }
                : id == 8 ? new[] { btMenu, menu.bts[2].gameObject }
                : id == 18 ? new[] { btDetail1 }
                : none;
            // One text step plus one step per focus button, and only the first step gets a word
            // id: id 6 gets four steps, the first 5060 and the rest 0. Tutorial 7 gets no steps at
            // all.
            l.stepId = new int[id == 7 ? 0 : 1 + l.itemFocus.Length];
            if (id != 7)
                l.stepId[0] = 5000 + 10 * id;
        }
    }

    /// <summary>What FadeOutLoad hides after the first frame: shown only so their scripts start.</summary>
    static void Late()
    {
        // All four are created active by their builders, and this has to run after all of them.
        fade.gos = new[] { menu.gameObject, achievements.gameObject, heroUI.m_SpineGacha.gameObject, notice.gameObject };
    }
}
