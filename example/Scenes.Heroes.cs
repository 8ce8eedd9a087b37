/*
 * Builds the cats tab's twenty cat rows with their two detail popups, the rare-cat draw shop with
 * its animation and result, and the upgrades tab, wiring each button to its handler. It fills the
 * tab objects Menu made, so it must run after Menu. Its statics feed Tutorials, which runs later.
 */
using Spine.Unity;
using UnityEngine;

// The main scene: the cat list with its detail popups and the rare-cat draw, and the upgrades.
static partial class Scenes
{
    /// <summary>
    /// Kept so Tutorials can pick focus buttons out of the first cat row and the first upgrade.
    /// </summary>
    static ItemHero[] heroItems;
    static ItemUpgrade[] upgradeItems;
    static GameObject btDetail1;

    static void HeroesAndUpgrades()
    {
        // menus[0] is the Cats tab in Menu's tab order.
        Transform list = menu.menus[0].transform;
        Bt(list, "BtGachaShop", heroUI, h => h.OnShowGachaShop());
        heroItems = new ItemHero[Cats];
        for (int i = 0; i < Cats; i++) {
            ItemHero it = heroItems[i] = New<ItemHero>("ItemCat" + (i + 1), list);
            // Only rows 1 to 10 get a level-up MyButton; rows 11 to 20 get none here, and those
            // are the same ids the draw popup's RareCat icons carry.
            if (i < 10)
                it.m_BtUp = MyBt(it.transform, "BtLvUpCat" + (i + 1), it, h => h.LevelUp());
            GameObject d = Bt(it.transform, "BtDetailCat" + (i + 1), it, h => h.ShowDetail());
            if (i == 0)
                btDetail1 = d;
            it.ItemUpnotifi = New<NotifiUp>("Notice", it.transform, false);
        }
        Set(heroUI, "itemheros", heroItems);
        // Twenty empty slots, set by name like itemheros; Done later fills the null slots of
        // engine-typed arrays like this one.
        Set(heroUI, "iconheros", new Sprite[Cats]);
        attention.m_AttentionCat1 = Badge(list);
        // The two popups differ only in name, close button and the word id of the effect label.
        heroUI.DetaillNormal = Detail("PopupCatDetail", "BtDetailClose", 7005);
        heroUI.DetailRare = Detail("PopupRareDetail", "BtRareDetailClose", 7006);
        Gacha();

        Transform tab = menu.menus[1].transform;
        UpgradeUI u = Add<UpgradeUI>(tab.gameObject);
        MyButton all = MyBt(tab, "BtBuyAll", u, x => x.BuyAll());
        Label(all.transform, "Lb", 6005);
        Set(u, "m_BtBuyAll", all);
        upgradeItems = new ItemUpgrade[5];
        for (int i = 0; i < upgradeItems.Length; i++) {
            ItemUpgrade it = upgradeItems[i] = New<ItemUpgrade>("Upgrade" + (i + 1), tab);
            it.m_IndexItem = i;
            it.m_SpriteCat = new Sprite[10];
            it.m_BtBuy = MyBt(it.transform, "BtBuyUpgrade" + (i + 1), it, x => x.Buy());
        }
        Set(u, "m_Items", upgradeItems);
        tutorials.BtUpgrade = upgradeItems[0].m_BtBuy;
    }

    /// <summary>
    /// Makes a parentless, inactive popup with ads on, five word-backed value labels and twenty
    /// skeleton slots, and returns it as a prefab so that Done marks the whole popup as a template.
    /// </summary>
    static HeroDetail Detail(string name, string close, int effectWord)
    {
        PopUpScripts p = Popup(name, null, ads: true);
        HeroDetail d = Add<HeroDetail>(p.gameObject);
        d.popup = p;
        d.m_NextCondition1 = Value(p.transform, "NextCondition1", 7001);
        d.m_Reward1 = Value(p.transform, "Reward1", 7002);
        d.m_NextCondition2 = Value(p.transform, "NextCondition2", 7003);
        d.m_Reward2 = Value(p.transform, "Reward2", 7004);
        d.m_LbEffect = Value(p.transform, "LbEffect", effectWord);
        d.skeleton = new SkeletonDataAsset[Cats];
        Close(p, close);
        return Prefab(d);
    }

    static void Gacha()
    {
        PopUpScripts p = Popup("PopupGachaShop", null, ads: true);
        ItemGachaShop g = Add<ItemGachaShop>(p.gameObject);
        g.popup = p;
        g.Id = 1;
        g.m_BtGacha = MyBt(p.transform, "BtGacha", g, x => x.BuyGacha());
        g.lstIconCat = new CatGacha[10];
        for (int i = 0; i < 10; i++) {
            // Icons are numbered from 11: i = 0 gives RareCat11 with Id 11, and i = 9 gives
            // RareCat20.
            CatGacha c = g.lstIconCat[i] = New<CatGacha>("RareCat" + (i + 11), p.transform);
            c.Id = i + 11;
            c.m_ColorEnable = new Color(1, 1, 1);
            c.m_ColorDisable = new Color(0.5f, 0.5f, 0.5f);
        }
        Close(p, "BtGachaShopClose");
        heroUI.m_ItemGachaShop = Prefab(g);

        // Unlike the shop popup, this one sits under popups, starts active and plays no sound;
        // Late hands it to FadeOutLoad.
        PopUpScripts sp = Popup("PopupGacha", popups, true, sound: false);
        SpineGacha s = heroUI.m_SpineGacha = Add<SpineGacha>(sp.gameObject);
        s.canvasParent = popups;
        Bt(sp.transform, "BtGachaTap", s, x => x.StartShowGacha());
        GachaSpine gs = s.m_GachaSpine = Prefab(New<GachaSpine>("GachaSpine"));
        gs.Effect1 = Spine("Effect1", gs.transform, false);
        gs.Effect2 = Spine("Effect2", gs.transform, false);
        gs.cat = Spine("Cat", gs.transform, false);
        gs.grass = Spine("Grass", gs.transform, false);
        gs.cats = new SkeletonDataAsset[10];
        ResultGacha r = s.m_ResultGacha = Prefab(New<ResultGacha>("GachaResult"));
        r.LbPush = Label(r.transform, "LbPush", 6024).gameObject;
        r.resultObj = Obj("Result", r.transform, false);
        Transform o = r.resultObj.transform;
        // Labels with no word id stay plain texts for the result code to fill.
        r.lbName = Label(o, "LbName");
        r.lbLv1 = Label(o, "LbLv1");
        r.lbLv2 = Label(o, "LbLv2");
        r.lbEffect1 = Label(o, "LbEffect1");
        r.lbEffect2 = Label(o, "LbEffect2");
    }
}
