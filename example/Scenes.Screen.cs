/*
 * Builds the canvas with its UI managers, the separate popups root, the top bar with gold and gem
 * counters and their flying-coin pools, the stage gauge, the merchant timer, the notice, the
 * level-up effects and the share buttons. Skill adds the skill button and ties it to the shop item
 * and the managers.
 */
using UnityEngine;
using UnityEngine.UI;

// The main scene: the screen's canvas, counters, stage gauge, notices, effects and the skill.
static partial class Scenes
{
    static Transform canvas, popups;
    static UIManager ui;
    static HeroManagerUI heroUI;
    static AttentionManager attention;
    static FadeOutLoad fade;
    static TopNotifi notice;
    static ItemSkill skill;

    static void MainScreen()
    {
        canvas = Obj("Canvas").transform;
        ui = Add<UIManager>(canvas.gameObject);
        heroUI = Add<HeroManagerUI>(canvas.gameObject);
        attention = Add<AttentionManager>(canvas.gameObject);
        fade = Add<FadeOutLoad>(canvas.gameObject);
        popups = Obj("Popups").transform;
        ui.m_canvasPopup = popups.gameObject.AddComponent<GraphicRaycaster>();
        // One popups root is the parent these four components are given for what they spawn.
        ui.canvasParent = heroUI.canvasParent = merchant.canvasParent = tutorials.parentPre = popups;

        Transform top = Obj("Top", canvas, 0, 5.5f).transform;
        ItemResource gold = New<ItemResource>("Gold", top);
        gold.Id = 1;
        gold.transform.localPosition = new Vector3(-2, 0, 0);
        ItemResource1 gem = New<ItemResource1>("Gem", top);
        gem.Id = 99;
        gem.transform.localPosition = new Vector3(1.5f, 0, 0);
        // Each pool's coin prefab carries the same resource id as the counter it flies to: 1 for
        // gold and 99 for gems. PoolGem is passed as a PoolCoin, so it derives from it.
        Pool(New<PoolCoin>("PoolCoin"), "Coin", 1, gold.transform);
        Pool(New<PoolGem>("PoolGem"), "GemCoin", 99, gem.transform);

        Set(stage, "m_LbStage", Label(top, "LbStage"));
        ExpReset exp = New<ExpReset>("StageGauge", top);
        exp.color1 = new Color(1, 0.9f, 0);
        exp.color2 = new Color(1, 1, 1);
        exp.spineEffect = New<TapEffect>("Effect", exp.transform, false);
        Set(stage, "m_GaugeExp", exp);
        Set(stage, "BlockObj", Popup("BlockStage", popups, false, 0, false));
        merchant.TimeCatMarchant = Obj("TimeMerchant", top, 0, -1);
        merchant.lbTime = Label(merchant.TimeCatMarchant.transform, "LbTime");

        notice = New<TopNotifi>("Notice", canvas);
        EffectLvUp fx = New<EffectLvUp>("EffectLvUp");
        fx.m_Effect = New<TapEffect>("LvUpEffect", fx.transform, false);
        fx.m_Effect02 = New<TapEffect>("LvUpEffect02", fx.transform, false);

        // CameraButton is added before the click is wired, so Obj and On are used instead of Bt.
        CameraButton share = Add<CameraButton>(Obj("BtShare", canvas, 2.5f, -5.5f));
        On(share.gameObject, share, c => c.OnCaptureScreen());
        // The frame corners are local offsets from the share button.
        share.posScreen1 = Obj("Frame1", share.transform, -2, 6).transform;
        share.posScreen2 = Obj("Frame2", share.transform, 4, 14).transform;
        CameraButton shareAll = Add<CameraButton>(Obj("BtShareFull", canvas, 2.5f, -6));
        On(shareAll.gameObject, shareAll, c => c.OnCaptureScreen());
        shareAll.m_IsFullScreen = true;
    }

    static void Pool(PoolCoin pool, string name, int resource, Transform target)
    {
        pool.m_Target = target;
        CoinScripts c = Prefab(New<CoinScripts>(name, null, false));
        Set(c, "IdResource", resource);
        c.Layer1 = "Coin";
        c.Layer2 = "CoinTop";
        pool.m_Coin = c;
    }

    static void Skill()
    {
        // Needs buySkill from Shop and m_NewGameUI from NewGame, so it runs after Menu. Both
        // buttons call the same ActiveSkill, and BtSkill is tutorial 3's focus.
        skill = New<ItemSkill>("Skill", canvas);
        skill.skillId = 1;
        skill.BtActive = MyBt(skill.transform, "BtSkillTime", skill, s => s.ActiveSkill());
        skill.BtSkillAnimation = Bt(skill.transform, "BtSkill", skill, s => s.ActiveSkill());
        skill.m_ItemBuySkill = buySkill;
        buySkill.m_Skill = skill;
        Set(menu.m_NewGameUI, "m_ItemSkill", skill);
        time.m_ItemSkill = notification.itemSkill = tutorials.m_ItemSkill = skill;
    }
}
