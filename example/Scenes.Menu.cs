/*
 * Builds the menu under the canvas: a button that opens it, then a tab button, title and content
 * object for each tab, the scroll areas and the buy-amount picker on the cats tab. After that come
 * the new-game tab and the shop. Its statics are read by HeroesAndUpgrades, Skill and Tutorials,
 * which run later.
 */
using UnityEngine;
using UnityEngine.UI;

// The main scene: the menu with its four tabs (cats, upgrades, new game, shop), the new-game tab
// and the shop.
static partial class Scenes
{
    static SwitchButton menu;
    static GameObject btMenu;
    static TypeBuyScripts typeBuy;
    static ItemBuySkill buySkill;

    static void Menu()
    {
        menu = New<SwitchButton>("Menu", canvas);
        btMenu = Bt(canvas, "BtMenu", menu, m => m.OnOpenMenu());
        attention.m_AttentionMain = Badge(btMenu.transform);
        menu.bg = Obj("Bg", menu.transform);
        string[] names = { "Cats", "Upgrade", "NewGame", "Shop" };
        menu.bts = new MyButton[4];
        menu.menus = new GameObject[4];
        menu.titles = new GameObject[4];
        menu.scrolls = new ScrollRect[4];
        for (int i = 0; i < 4; i++) {
            // A fresh copy on each pass: a C# for loop has one i shared by every lambda, so
            // without it each tab button would call OnSwitchMenu(4) once the loop ends.
            int id = i;
            menu.bts[i] = MyBt(menu.transform, "BtTab" + names[i], menu, m => m.OnSwitchMenu(id));
            // Title word ids run from 6001 for Cats up to 6004 for Shop.
            menu.titles[i] = Label(menu.transform, "Title" + names[i], 6001 + i).gameObject;
            menu.menus[i] = Obj(names[i], menu.transform);
            // The new-game tab gets no ScrollRect, so scrolls[2] stays null; Shop reads
            // scrolls[3].
            if (i != 2)
                menu.scrolls[i] = menu.menus[i].AddComponent<ScrollRect>();
        }
        Bt(menu.transform, "BtCloseMenu", menu, m => m.OnCloseMenu());
        attention.m_AttentionCat = Badge(menu.bts[0].transform);
        attention.m_AttentionUp = Badge(menu.bts[1].transform);
        attention.m_AttentionShop = Badge(menu.bts[3].transform);

        typeBuy = New<TypeBuyScripts>("TypeBuy", menu.menus[0].transform);
        Set(typeBuy, "m_LbTypeBuy", Value(typeBuy.transform, "LbTypeBuy", 7008));
        Set(typeBuy, "aniBtBuy", typeBuy.gameObject.AddComponent<Animator>());
        Bt(typeBuy.transform, "BtTypeBuy", typeBuy, t => t.OpenBtBuy());
        string[] counts = { "X1", "X10", "X100", "Max" };
        for (int i = 0; i < 4; i++) {
            int n = i;
            // n runs 0 to 3 for X1, X10, X100 and Max, copied per pass for the same reason as id
            // above.
            Bt(typeBuy.transform, "BtBuy" + counts[i], typeBuy, t => t.OnChangeTypeBuy(n));
        }
        tutorials.TypeBuy = typeBuy.gameObject;

        NewGame(menu.menus[2].transform);
        Shop(menu.menus[3].transform);
    }

    /// <summary>
    /// Puts NewGameUI on the tab object and stores it in menu.m_NewGameUI, where Skill later sets
    /// its skill. Private fields are set by name, and a wrong name throws while the scene is built.
    /// </summary>
    static void NewGame(Transform tab)
    {
        NewGameUI n = menu.m_NewGameUI = Add<NewGameUI>(tab.gameObject);
        n.spinAnimation = Spine("PrestigeSpine", null, false);
        // A blocking popup under popups: inactive, menu type 0, no sound.
        n.blockObject = Popup("BlockPrestige", popups, false, 0, false);
        Set(n, "m_TypeBuy", typeBuy);
        GameObject bonus = Obj("Bonus", tab);
        Set(n, "m_BonusPanel", bonus);
        Set(n, "m_LbEffectCurrent", Label(bonus.transform, "LbEffectCurrent"));
        Set(n, "m_LbEffectFinal", Label(bonus.transform, "LbEffectFinal"));
        Set(n, "m_LbCondition", Value(tab, "LbCondition", 7007));
        Set(n, "m_BtPrestige", MyBt(tab, "BtPrestige", n, x => x.Prestige()));
    }

    /// <summary>
    /// Builds the shop tab (gem packs, the free-gems video, the gold purchase and the skill reset)
    /// and links each part to the managers that read it.
    /// </summary>
    static void Shop(Transform tab)
    {
        MenuShop m = ui.m_MenuShop = Add<MenuShop>(tab.gameObject);
        m.mainMenu = menu;
        m.scroll = menu.scrolls[3];

        ShopScripts s = Add<ShopScripts>(tab.gameObject);
        s.idProducts = new[] { "1", "2", "3", "4", "5", "6" };
        s.lstBt = new GameObject[6];
        s.lbCosts = new Text[6];
        for (int i = 0; i < 6; i++) {
            int n = i;
            // Pack buttons pass 0 to 5 to BuyItem, matching the product ids "1" to "6" by
            // position.
            s.lstBt[i] = Bt(tab, "BtGemPack" + (i + 1), s, x => x.BuyItem(n));
            s.lbCosts[i] = Label(s.lstBt[i].transform, "LbCost");
        }

        ShopVideoAds v = New<ShopVideoAds>("ShopVideo", tab);
        v.m_BtShowAds = MyBt(v.transform, "BtFreeGems", v, x => x.OnClickShowAds());
        attention.m_AttentionShop1 = Badge(v.transform);
        Set(stage, "ShopVideo", v.gameObject);
        time.m_ShopVideoAds = v;

        ItemBuyGold g = menu.m_ItemBuyGold = New<ItemBuyGold>("ShopGold", tab);
        g.m_LbValueGet = Value(g.transform, "LbValueGet", 7009);
        g.m_BtBuy = MyBt(g.transform, "BtBuyGold", g, x => x.BuyItem());
        tutorials.ShopGold = g.gameObject;

        // Kept static because Skill links it to the skill both ways.
        buySkill = New<ItemBuySkill>("ShopResetSkill", tab);
        buySkill.m_BtBuy = MyBt(buySkill.transform, "BtResetSkill", buySkill, x => x.BuyItem());
        tutorials.ShopResetSkill = buySkill.gameObject;
    }
}
