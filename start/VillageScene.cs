// The village scene (POPOVillage), as the engine's scene file would hold it: the main screen with
// the player's data, the lobby's buttons and the windows they open.
using UnityEngine;

public static partial class Scenes
{
    // the village's main screen: cameras, the lobby's models, the top bar with the player's data
    static void VillageScene()
    {
        Popups();
        GameObject global = Root("Global");
        Add<Global>(global);
        global.SetActive(true);

        GameObject root = Root("UI Root (2D)");
        Child(Child(Child(Camera(root, "Camera_0"), "Main"), "MainBackGround"), "MainCharPos");
        GameObject lobby = Child(Camera(root, "Camera_1"), "Lobby");
        Add<LobbyCreatureManager>(lobby);
        foreach (string model in new[] { "CharacterModel", "CreatureModel0", "CreatureModel1", "CreatureModel2" })
            Add<LobbyCreature>(Child(lobby, model));
        GameObject anchor = Child(Camera(root, "Camera_2"), "Anchor");
        // Manager finds this again by the path Camera_3/Effect_Position from the scene root, so
        // the camera's name and this child's name must stay as they are.
        Child(Camera(root, "Camera_3"), "Effect_Position");
        Camera(root, "Camera_4");
        Camera(root, "Camera_5");

        BackgroundManager background = Add<BackgroundManager>(Child(anchor, "Background"));
        background.BackUI = Child(background.gameObject, "BackUI", false);
        background.DP = Label(background.BackUI, "Diamond");
        background.GP = Label(background.BackUI, "Gold");
        background.EP = Label(background.BackUI, "Energy");
        background.LP = Label(background.BackUI, "Heart");
        background.Title = Label(background.BackUI, "Title");

        GameObject main = Child(anchor, "MainIconUI");
        EventMainUI ui = Add<EventMainUI>(main);
        // The character model is made in the loop above, so this lookup must stay after it.
        ui.CharacterObj = lobby.transform.FindChild("CharacterModel").gameObject;
        GameObject nameBox = Child(main, "NameBox");
        Child(nameBox, "BtnLeft").AddComponent<UIButton>();
        Child(nameBox, "BtnRight").AddComponent<UIButton>();
        Child(nameBox, "CharacterRank").AddComponent<UISprite>();
        Label(nameBox, "Nickname");

        GameObject profile = Child(main, "Profile");
        ui.sp_profileImage = Child(profile, "Image").AddComponent<UISprite>();
        ui.sp_profileNickName = Label(profile, "NickName");
        ui.CityLevel = Label(profile, "Level");
        ui.Village_ExpBar = Child(profile, "ExpBar").AddComponent<UISlider>();
        Child(ui.Village_ExpBar.gameObject, "Foreground").AddComponent<UISprite>();
        Label(ui.Village_ExpBar.gameObject, "Label");
        GameObject goods = Child(main, "Goods");
        ui.Gold_Text = Label(goods, "Gold");
        ui.Diamond_Text = Label(goods, "Diamond");
        ui.Energy_Text = Label(goods, "Energy");
        ui.EnergyTimeLabel = Label(goods, "EnergyTime");
        ui.Love_Text = Label(goods, "Heart");
        ui.RelaxLabel = Label(goods, "Rest");

        GameObject icons = Child(Child(Child(main, "ImageMain"), "Group_Icon"), "Icon");
        GameObject goldBox = Child(icons, "IC_GoldBox");
        goldBox.AddComponent<UIButton>();
        goldBox.AddComponent<UISprite>();
        Add<EventGoldBox>(goldBox);
        Label(goldBox, "GoldBoxCount");
        Label(goldBox, "GoldBoxTime");
        GameObject dailyCash = Child(icons, "IC_DailyCash");
        dailyCash.AddComponent<UIButton>();
        dailyCash.AddComponent<UISprite>();
        Add<EventDailyCash>(dailyCash);
        Label(dailyCash, "DailyCashLabel");
        Label(dailyCash, "remainDay");

        ui.obj_boxCollider = Child(main, "TouchBlock");
        ui.obj_boxCollider.AddComponent<BoxCollider>();
        ui.DeathRewardUI = Child(main, "DeathReward", false);
        ui.RoolBook = Child(main, "RoolBook", false);
        ui.RoolBookCheckGroup = Child(ui.RoolBook, "Checks");
        // Twenty-eight checks, Day1 to Day28, all passed false.
        for (int day = 1; day <= 28; day++) Child(ui.RoolBookCheckGroup, "Day" + day, false);
        ui.toastManager = Add<ToastManager>(Child(main, "Toast"));
        ui.toastManager.toast = Child(ui.toastManager.gameObject, "Box", false);
        ui.toastManager.lbText = Label(ui.toastManager.toast, "Text");

        EventRelax relax = Add<EventRelax>(Child(anchor, "Relax"));
        relax.select_RelaxMode = Child(relax.gameObject, "Select", false);
        relax.obj_RelaxMode = Child(relax.gameObject, "RelaxMode", false);
        relax.percentage_relax = Child(relax.gameObject, "Percentage", false);
        relax.pointStore = Label(relax.gameObject, "Points");
        relax.AppExit = Child(relax.gameObject, "AppExit", false);

        // LobbyWindows uses parts made above (the back bar, MainIconUI, Camera_3's
        // Effect_Position), so it must run after them.
        LobbyWindows(anchor, main, background);
        Cheat(anchor, main);
        // The UI root is switched on last, after every part and field beneath it is in place.
        root.SetActive(true);
    }

    // the object at a path under root, made with the missing ones on the way
    static GameObject Node(GameObject root, string path)
    {
        GameObject node = root;
        // Each name is looked up under the one before it and made when missing. For example,
        // Node(panel, "Select/Reward") reuses panel/Select if it exists and makes Reward under it.
        // A mistyped name therefore builds new objects instead of failing, and FindChild only ever
        // reaches the first child with a given name.
        foreach (string name in path.Split('/'))
        {
            Transform child = node.transform.FindChild(name);
            node = child != null ? child.gameObject : Child(node, name);
        }
        return node;
    }

    static T At<T>(GameObject root, string path) where T : Component
    {
        GameObject node = Node(root, path);
        // A component already on the node is reused, so calling At twice with the same path and
        // type leaves one component. Callers use At both to make and to fetch.
        return node.GetComponent<T>() ?? node.AddComponent<T>();
    }

    static void Labels(GameObject root, params string[] paths) { foreach (string path in paths) At<UILabel>(root, path); }
    static void Sprites(GameObject root, params string[] paths) { foreach (string path in paths) At<UISprite>(root, path); }
    static void Buttons(GameObject root, params string[] paths) { foreach (string path in paths) At<UIButton>(root, path); }

    // an item slot: its back, icon, frame and rank images and its count and strength labels
    static EventSlot Slot(GameObject root, string path)
    {
        // The slot's images and labels are made before EventSlot is added, so they already exist
        // under it when it is attached.
        Sprites(root, path + "/BackImg", path + "/IconImg", path + "/RoundImg", path + "/RankImg");
        Labels(root, path + "/CountLabel", path + "/StrengthenLabel");
        return At<EventSlot>(root, path);
    }

    // a window that starts closed
    static T Window<T>(GameObject parent, string name) where T : Component { return Add<T>(Child(parent, name, false)); }

    // the lobby's buttons (dungeon, shop, inventory, quests, presents, friends, characters), the
    // windows they open and those UIManager keeps, and blank item atlases for the missing art
    static void LobbyWindows(GameObject anchor, GameObject main, BackgroundManager background)
    {
        Button(background.BackUI, "Btn_Back", null, null);
        // Each atlas is made only while still null. One already set on WorldData is kept.
        WorldData.Instance.m_atlasData.ATLAS_WEAPON = WorldData.Instance.m_atlasData.ATLAS_WEAPON ?? Atlas("at_Item_WEAPON");
        WorldData.Instance.m_atlasData.ATLAS_DRESS = WorldData.Instance.m_atlasData.ATLAS_DRESS ?? Atlas("at_Item_DRESS");
        WorldData.Instance.m_atlasData.ATLAS_ABILITY = WorldData.Instance.m_atlasData.ATLAS_ABILITY ?? Atlas("at_Item_ABILITY");
        WorldData.Instance.m_atlasData.ATLAS_ETC = WorldData.Instance.m_atlasData.ATLAS_ETC ?? Atlas("at_Item_ETC");
        WorldData.Instance.m_atlasData.ATLAS_CREATURE = WorldData.Instance.m_atlasData.ATLAS_CREATURE ?? Atlas("At_Pet");

        GameObject models = Child(anchor, "ModelGroup");
        Add<ModelGroup>(models).Model_Deck = Child(models, "Model_Deck");

        GameObject dungeon = Child(main, "Btn_Dungeon");
        EventDungeon dungeons = Add<EventDungeon>(dungeon);
        Child(dungeon, "IC_Navi", false);
        dungeons.conti_normalItem = Child(dungeon, "Conti", false);
        Labels(dungeons.conti_normalItem, "Five/Name", "Five/NeedGold", "Ten/Name", "Ten/NeedGold");
        DungeonChoice(anchor, dungeons);

        // Order matters here. Inventory must come before Manager, which finds the Inventory object
        // by name. Btn_Dungeon (above) must come before SpecialDungeons. Shop and the dungeon
        // button must come before Tutorials, whose button lists point at them.
        Shop(anchor, main);
        Inventory(anchor, main);
        Quests(anchor, main);
        Presents(anchor, main);
        Friends(anchor, main);
        Manager(anchor, main);
        ArenaChoice(anchor, main);
        ItemSell(anchor);
        ItemStrengthen(anchor);
        ItemEquip(anchor);
        ItemMake(anchor);
        PetDeck(anchor);
        PetStrengthen(anchor);
        PetSell(anchor);
        ClassWindows(anchor);
        SkillWindows(anchor);
        ShopTabs(anchor);
        GoodsIcons(anchor);
        QuestWindows(anchor);
        CouponAttendance(anchor);
        DungeonKinds(anchor);
        SpecialDungeons(anchor);
        OptionWindows(anchor);
        FriendWindows(anchor);
        FriendVisit(anchor);
        Alliance(anchor);
        Tutorials(anchor);
    }

    static UIAtlas Atlas(string name)
    {
        GameObject go = new GameObject(name);
        // The atlas object is not destroyed when another scene loads, so the reference WorldData
        // keeps stays valid.
        Object.DontDestroyOnLoad(go);
        return go.AddComponent<UIAtlas>();
    }

    // the shop's button and window: its tabs, the list its items fill from a slot template, the
    // promotion windows
    static void Shop(GameObject anchor, GameObject main)
    {
        GameObject button = Button(main, "Btn_Shop", null, "OnStoreOpen");
        EventStore store = Add<EventStore>(button);
        Child(button, "IC_Navi", false);
        store.Navi_Gacha = Child(button, "Navi_Gacha", false);
        store.Navi_Buff = Child(button, "Navi_Buff", false);

        store.SHOP = Child(anchor, "Shop", false);
        Label(Node(store.SHOP, "BG_BattleCoin"), "battlecoin_value");
        At<UIGrid>(store.SHOP, "ShopList/UIGrid");
        At<UIScrollView>(store.SHOP, "ShopList");
        store.PercentageTable = Child(store.SHOP, "PercentageTable", false);
        Label(Node(store.PercentageTable, "BG_Percentage"), "title");
        At<UIGrid>(store.PercentageTable, "scrollview/UIGrid");
        At<UIButtonMessage>(store.PercentageTable, "background");
        GameObject tabs = Child(store.SHOP, "Tabs");
        // Each tab sends OnClickStoreMenu to the shop button and carries its store type as an int
        // in _FilterIndex. For example, the charge tab carries (int)ENERGY_GOLD.
        store.Tap_Gacha = Tab(tabs, "Tap_Gacha", button, WORLD_DEFINE.STORE_TYPE.GACHA);
        store.Tap_Buff = Tab(tabs, "Tap_Buff", button, WORLD_DEFINE.STORE_TYPE.BUFFITEM);
        store.Tap_Charge = Tab(tabs, "Tap_Charge", button, WORLD_DEFINE.STORE_TYPE.ENERGY_GOLD);
        store.Tap_Diamond = Tab(tabs, "Tap_Diamond", button, WORLD_DEFINE.STORE_TYPE.DIAMOND);
        store.Tap_Package = Tab(tabs, "Tap_Package", button, WORLD_DEFINE.STORE_TYPE.PACKAGE);

        // ShopItem starts closed under the shop. The parts below are what each item made from it
        // carries.
        GameObject item = store.Prefab_ShopItem = Child(store.SHOP, "ShopItem", false);
        GameObject price = Button(item, "Price", null, null);
        price.AddComponent<UIButton>();
        price.AddComponent<ShopData>();
        Labels(item, "Amount", "BG_Name/Label", "Price/Label");
        Sprites(item, "Icon", "Price/Kind");
        Child(item, "Dark");
        Add<EventGachaPercentage>(Child(item, "Btn_GaCha"));
        ShopSetTimer timer = Add<ShopSetTimer>(Child(item, "Free"));
        timer.lb_time = Label(timer.gameObject, "Time");
        timer.lb_free = Label(timer.gameObject, "FreeLabel");
        timer.ic_navi = Child(timer.gameObject, "IC_Navi", false);

        store.m_BuyEventManager = Add<BuyEventManager>(Child(store.SHOP, "BuyEvents"));
        store.m_BuyEventManager.m_FirstBuyWindow = Window<FirstBuyWindow>(anchor, "FirstBuy");
        store.m_BuyEventManager.m_MonthlyBuyWindow = Window<MonthlyBuyWindow>(anchor, "MonthlyBuy");
        store.UI_TenCreatureView = Child(anchor, "TenCreatureView", false);
        store.GachaList = Child(anchor, "GachaList", false);
    }

    static GameObject Tab(GameObject parent, string name, GameObject store, WORLD_DEFINE.STORE_TYPE type)
    {
        GameObject tab = Button(parent, name, store, "OnClickStoreMenu");
        Sprites(tab, "Sprite");
        Labels(tab, "Label");
        tab.AddComponent<StoreFilterIndex>()._FilterIndex = (int)type;
        return tab;
    }

    // the item inventory: its button, the window with its tabs, the grid filled in rows of six
    // slots, the tool and sell panels
    static void Inventory(GameObject anchor, GameObject main)
    {
        GameObject root = Child(anchor, "Inventory");
        FunctionInventory inventory = Add<FunctionInventory>(root);
        Button(main, "Btn_Inventory", root, "OnInventory");
        inventory.InventoryUI = Child(root, "InventoryUI", false);
        foreach (string tab in new[] { "Btn_All", "Btn_Equip", "Btn_Normal", "Btn_BatchSell" })
        {
            Sprites(inventory.InventoryUI, tab + "/Sprite");
            Labels(inventory.InventoryUI, tab + "/Label");
        }
        Labels(inventory.InventoryUI, "ItemCheck/ItemNum");
        At<UIScrollView>(inventory.InventoryUI, "List");
        inventory.ItemInvenGrid = At<UIGrid>(inventory.InventoryUI, "List/Grid").gameObject;
        inventory.obj_ClickLine = Child(inventory.InventoryUI, "ClickLine", false);
        // One row of six slots, OneInven_1 to OneInven_6, each tap going to InvenSlotClick on the
        // inventory's object.
        GameObject row = inventory.Extend_ItemInven = Child(root, "ItemRow", false);
        for (int i = 1; i <= 6; i++)
        {
            Button(row, "OneInven_" + i, root, "InvenSlotClick").AddComponent<InvenItemData>();
            Slot(row, "OneInven_" + i + "/Slot");
        }
        inventory.ItemToolUI = Child(inventory.InventoryUI, "Tool");
        Labels(inventory.ItemToolUI, "Name");
        Labels(Button(inventory.ItemToolUI, "Btn_Strength", root, null), "Label");
        Slot(inventory.ItemToolUI, "ItemInfo/Slot");
        inventory.SelectItemSellUI = Child(inventory.InventoryUI, "SellTool", false);
        inventory.ItemKindVersion = Child(inventory.InventoryUI, "Info");
        Labels(inventory.ItemKindVersion, "ItemOptionInfo_1", "ItemOptionInfo_2", "ItemOptionInfo_3", "Value");
        inventory.Inven_ListPopup = Child(inventory.InventoryUI, "Popup");
        At<UIPopupList>(inventory.Inven_ListPopup, "PopupList");
        // Both start as empty arrays rather than null, so code looping over them sees no items.
        inventory.SellingObj = new GameObject[0];
        inventory.SellingCheck = new GameObject[0];
        inventory.ItemMakeUI = Child(root, "ItemMake", false);
        inventory.ItemStrengthenUI = Child(root, "ItemStrengthen", false);
    }

    // the quest window: its button, the basic quests' rows, the daily list, the completion popup
    static void Quests(GameObject anchor, GameObject main)
    {
        GameObject root = Child(anchor, "Quest");
        EventQuest quest = Add<EventQuest>(root);
        Button(main, "Btn_Quest", root, "OnQuest");
        quest.Prefab_CompleteIcon = Child(main, "IC_QuestComplete", false);
        quest.PanelQuest = Child(root, "PanelQuest", false);
        for (int i = 1; i <= 2; i++)
        {
            Sprites(quest.PanelQuest, "Quest Log/Btn_Quest" + i);
            Labels(quest.PanelQuest, "Quest Log/Btn_Quest" + i + "/Label");
        }
        quest.Obj_QuestList = Child(quest.PanelQuest, "QuestList", false);
        quest.UIGrid = At<UIGrid>(quest.Obj_QuestList, "UIGrid").gameObject;
        // One row per entry of QuestList, which must already be allocated when this runs. Rows are
        // named Quest_1 onward.
        for (int i = 1; i <= quest.QuestList.Length; i++)
        {
            GameObject row = Child(quest.UIGrid, "Quest_" + i);
            row.AddComponent<QuestIndex>();
            At<UISlider>(row, "BG_Info/Slider");
            Labels(row, "BG_Info/Title", "BG_Info/Info", "BG_Info/QuestInfo", "BG_Info/QuestReward");
            Node(row, "BG_Info/Clear");
        }
        quest.Obj_DailyQuestList = Child(quest.PanelQuest, "DailyQuestList", false);
        quest.Obj_DailyQuestList.AddComponent<UIScrollView>();
        quest.UI_QuestComplete = Child(root, "QuestComplete", false);
        Labels(quest.UI_QuestComplete, "CompleteMsg");
        Node(quest.UI_QuestComplete, "Move_Present");
    }

    // the present box on its button: its new mark, the lists of gifts and of bought items, each
    // with the fifty slots the box fills in turn
    static void Presents(GameObject anchor, GameObject main)
    {
        GameObject root = Child(anchor, "Present");
        EventPresent present = Add<EventPresent>(root);
        GameObject button = Button(main, "Btn_Present", root, "OpenPresent");
        present.newIcon = Child(button, "IC_New").AddComponent<UISprite>();
        present.Present_UI = Child(root, "PresentUI", false);
        present.panel = present.Present_UI.AddComponent<UIPanel>();
        present.uiGrid = PresentList(present.Present_UI, "List", root);
        // The grid sits at List/UIGrid, so its parent is the List object that PresentList gave the
        // UIScrollView.
        present.uiGridScrollView = present.uiGrid.transform.parent.GetComponent<UIScrollView>();
        present.cashUIGrid = PresentList(present.Present_UI, "CashList", root);
        present.cashUIGridScrollView = present.cashUIGrid.transform.parent.GetComponent<UIScrollView>();
    }

    static UIGrid PresentList(GameObject window, string name, GameObject box)
    {
        // The scroll bar is a sibling named after the list plus Bar, i.e. ListBar or CashListBar.
        At<UIScrollView>(window, name).verticalScrollBar = At<UIProgressBar>(window, name + "Bar");
        UIGrid grid = At<UIGrid>(window, name + "/UIGrid");
        // Fifty slots per list, Present_1 to Present_50, each passed false.
        for (int i = 1; i <= 50; i++)
        {
            GameObject slot = Child(grid.gameObject, "Present_" + i, false);
            // Gifts on List answer TakePresent; those on CashList answer ShowTakeCashPresent.
            Button(Node(slot, "BG_SENDER"), "Icon", box, name == "List" ? "TakePresent" : "ShowTakeCashPresent").AddComponent<PresentInfo>();
            Label(At<DungeonTimer>(slot, "BG_SENDER/remaintime").gameObject, "Label");
            Sprites(slot, "Picture_box", "item");
            Labels(slot, "Title", "Msg", "Reward");
        }
        return grid;
    }

    // the friend window on its button: the friend list's thirty rows and its count, the request tab
    static void Friends(GameObject anchor, GameObject main)
    {
        GameObject root = Child(anchor, "Friend");
        EventFriend friends = Add<EventFriend>(root);
        Button(main, "Btn_Friend", root, "OnFriendOpen");
        friends.Panel_Friend = Child(root, "PanelFriend", false);
        friends.Tab_FriendList = Button(friends.Panel_Friend, "Tab_FriendList", root, "OnClickFriendList");
        friends.Tab_FriendRequest = Button(friends.Panel_Friend, "Tab_FriendRequest", root, "OnClickFriendRequest");
        foreach (GameObject tab in new[] { friends.Tab_FriendList, friends.Tab_FriendRequest })
        {
            tab.AddComponent<UISprite>();
            Label(tab, "Label");
        }
        friends.FriendList = Child(friends.Panel_Friend, "FriendList");
        Label(friends.FriendList, "Friend_number");
        friends.MyFriendList = Child(friends.FriendList, "MyFriendList");
        friends.MyFriendList.AddComponent<UIScrollView>();
        GameObject grid = At<UIGrid>(friends.MyFriendList, "UIGrid").gameObject;
        // Thirty rows, Friend_1 to Friend_30, each keeping its own labels and sprites in its
        // SaveFriendUserCode.
        for (int i = 1; i <= 30; i++)
        {
            SaveFriendUserCode row = Add<SaveFriendUserCode>(Child(grid, "Friend_" + i, false));
            row.lbName = Label(row.gameObject, "FriendName");
            row.lbLevel = Label(row.gameObject, "Level");
            row.lbLoginTime = Label(row.gameObject, "LoginTime");
            row.spJob = Child(row.gameObject, "Job").AddComponent<UISprite>();
            row.sp_heart = Child(row.gameObject, "Heart").AddComponent<UISprite>();
        }
        friends.FriendRequestUI = Child(friends.Panel_Friend, "FriendRequest", false);
    }

    // the character window on its button: the soul stones' counts and a row for each class of the job table
    static void CharacterManager(UIManager ui, GameObject manager, GameObject main)
    {
        Button(main, "Btn_Character", manager, "OpenCharManagerWindow");
        CharManagerWindow window = ui.UI_CharManagerView = Window<CharManagerWindow>(manager, "CharManager");
        GameObject stones = Node(window.gameObject, "char_window/SoulStone");
        // These stone names must match the Node paths below, Scount included. Node would make a
        // new, separate object for a name that differs.
        foreach (string stone in new[] { "Warr", "Hunt", "Mage", "SoulWarr", "Scount", "Priest" })
            Slot(stones, "SoulStone_" + stone + "/ItemInfo/Slot");
        window.Ss_Warr = Label(Node(stones, "SoulStone_Warr"), "Count");
        window.Ss_Hunter = Label(Node(stones, "SoulStone_Hunt"), "Count");
        window.Ss_Mage = Label(Node(stones, "SoulStone_Mage"), "Count");
        window.Ss_SoulWarr = Label(Node(stones, "SoulStone_SoulWarr"), "Count");
        window.Ss_Scout = Label(Node(stones, "SoulStone_Scount"), "Count");
        window.Ss_Priest = Label(Node(stones, "SoulStone_Priest"), "Count");
        window.Grid = new GameObject[3];
        // job runs from 1 to 3. Grid[0] is Job1 with _JobIndex 1, and Grid[2] is Job3 with 3.
        for (int job = 1; job <= window.Grid.Length; job++)
        {
            GameObject row = window.Grid[job - 1] = Node(window.gameObject, "char_window/Grid/Job" + job);
            row.AddComponent<JobIndexData>()._JobIndex = job;
            Sprites(row, "Ing", "charname_Box/Img", "Rank");
            Labels(row, "Name", "Str", "Btn_Evolution/Txt_NeedAmount", "Btn_Evolution/Txt_Title");
            At<CharacterInfoData>(row, "Btn_Evolution");
            Slot(row, "Btn_Evolution/ItemInfo/Slot");
            Node(row, "Btn_Evolution/IC_Navi");
        }
    }

    // UIManager and the windows it keeps, each with the parts its Init looks up
    static void Manager(GameObject anchor, GameObject main)
    {
        GameObject trencend = Child(anchor, "EventTrencend");
        Add<EventTrencend>(trencend);
        Child(trencend, "window", false);
        Labels(trencend, "window/InfoData/StoneValue", "window/InfoData/PriceValue", "window/CreStone/count", "window/CreOver/name", "window/CreOver/str");
        Sprites(trencend, "window/CreOver/Icon");
        Node(trencend, "window/BeforeStatus");
        Node(trencend, "window/AfterStatus");

        // UIManager's object is passed false and switched on only at the end, after every field
        // set below.
        GameObject go = Child(anchor, "UIManager", false);
        UIManager ui = Add<UIManager>(go);
        // the main screen's inventory button is where the inventory's code takes its messages
        ui.Main_InvenButton = anchor.transform.FindChild("Inventory").gameObject;
        // The path runs from the scene root through Camera_3, matching where VillageScene put
        // Effect_Position.
        ui.Effect_Position = anchor.transform.root.Find("Camera_3/Effect_Position").gameObject;
        // the pets' strengthen view is the window of the action that fills it
        ui.UI_CreStrengthenView = Child(Child(anchor, "EventCreatureAction"), "window", false);
        ui.UI_DividView = Child(go, "Divid", false);
        ui.UI_CreSellView = Child(go, "CreSell", false);
        ui.UI_ItemSellView = Child(go, "ItemSell", false);
        ui.UI_CreInvenCountView = Child(go, "CreInvenCount", false);
        ui.UI_ItemStrengthenResult = Child(go, "ItemStrengthenResult", false);
        ui.BG_EffectView = Child(go, "EffectBackground", false);
        ui.UI_Advice = Child(go, "Advice", false);
        ui.UI_ExtendSlot = Child(go, "ExtendSlot", false);
        Labels(ui.UI_ExtendSlot, "Title", "InBG/BeforeSlot", "InBG/AfterSlot", "InBG/Value");

        ui.UI_ItemGachaInfoView = Window<GachaInfoView_Item>(go, "ItemGachaInfo");
        At<UIButtonMessage>(ui.UI_ItemGachaInfoView.gameObject, "Btn_Ok");
        At<UIButtonMessage>(ui.UI_ItemGachaInfoView.gameObject, "Btn_ReGacha");
        Slot(ui.UI_ItemGachaInfoView.gameObject, "AniBox/ItemInfo/Slot");
        Labels(ui.UI_ItemGachaInfoView.gameObject, "AniBox/Name", "AniBox/Option");
        At<TweenScale>(ui.UI_ItemGachaInfoView.gameObject, "AniBox");

        ui.UI_PetGachaInfoView = Window<GachaInfoView_Pet>(go, "PetGachaInfo");
        At<UIButtonMessage>(ui.UI_PetGachaInfoView.gameObject, "Btn_Ok");
        Labels(ui.UI_PetGachaInfoView.gameObject, "Name");
        GachaWindows(ui, anchor);

        CharacterManager(ui, go, main);

        ui.UI_FeatherShop = Window<FeatherShopWindow>(go, "FeatherShop");
        GameObject feather = ui.UI_FeatherShop.gameObject;
        // MAX_FEATHERSHOP_SLOT slots, named from 0 upward under Shop_Common.
        for (int i = 0; i < Define.Define.MAX_FEATHERSHOP_SLOT; i++)
        {
            GameObject slot = Node(feather, "Shop_Kind/Shop_Common/" + i);
            Add<FeatherShopSlot>(slot);
            Sprites(slot, "Icon");
            Labels(slot, "Label_Name", "Label_Text");
            Buttons(slot, "Btn");
        }
        GameObject soul = At<FeatherShopSoulStoneUI>(feather, "Shop_Kind/Shop_SoulStone").gameObject;
        // Six soul stones, numbered 1 to 6 in each of Select, Expression and the check icons.
        for (int i = 1; i <= 6; i++)
        {
            Buttons(soul, "Select/SoulStone/" + i, "Expression/" + i + "/Btn");
            Labels(soul, "Select/SoulStone/" + i + "/Count", "Expression/" + i + "/Count/Label");
            Sprites(soul, "Select/Select_Ic/Check" + i);
        }
        Labels(soul, "Addition/Stone_Addition/Title1/Label_Check", "Addition/Stone_Addition/Count/Label", "Addition/Feather/Label", "Addition/Stone_Addition/Stone_Bg/Count");
        Sprites(soul, "Addition/Stone_Addition/Stone_Bg/Select_IC");
        Labels(feather, "Count/BG_Count/Label_Count");
        Buttons(feather, "Menu/Btn_Creature", "Menu/Btn_Item", "Menu/Btn_Gold", "Menu/Btn_SoulStone");

        ui.UI_SkillStrengthen = Window<EventSkillStrengthen>(go, "SkillStrengthen");
        GameObject skill = ui.UI_SkillStrengthen.gameObject;
        foreach (string stone in new[] { "ATK", "DEF", "REC", "TIG", "WEA" })
            Slot(skill, "HaveSkillStone/" + stone + "Stone/ItemInfo/Slot");
        // INFO_SK1 to INFO_SK3, each given a SkillSlot.
        for (int i = 1; i <= 3; i++) At<SkillSlot>(skill, "HaveSkillList/INFO_SK" + i);
        ui.UI_SkillStrengthen.m_skillResetMsgBox = Window<SkillResetMsgBox>(go, "SkillResetMsgBox");
        Sprites(ui.UI_SkillStrengthen.m_skillResetMsgBox.gameObject, "SkillIcon", "StoneIcon");
        Labels(ui.UI_SkillStrengthen.m_skillResetMsgBox.gameObject, "SkillName", "StoneCount", "BG_Msg/Msg");

        ui.UI_StatGuageWindow = Window<StatGuageWindow>(go, "StatGuage");
        GameObject stat = ui.UI_StatGuageWindow.gameObject;
        GameObject popup = At<StatGuagePopup>(stat, "Panel(StatGuagePopup)").gameObject;
        Labels(popup, "BG_Muti/BG_Amount/Amount", "BG_Empty/Label", "Power_Name/Name", "Power_Count/Label");
        At<UIProgressBar>(popup, "Power_Count");
        Node(popup, "BG_Solo");
        Node(popup, "Btn/Btn_OK");
        Labels(stat, "Scroll_Count/BG_Count/Label_Count");
        Node(stat, "GroupItem");
        Node(stat, "GroupLabel");

        ui.UI_CreDirectionWindow = Window<CreatureDirectionWindow>(go, "CreDirection");
        ui.UI_CreResultWindow = Window<CreatureResultWindow>(go, "CreResult");
        GameObject result = ui.UI_CreResultWindow.gameObject;
        Sprites(result, "Dirct_Text/Sprite");
        Labels(result, "Dirct_Text/Label", "ResultStrengthen");
        Buttons(result, "Btn_OK");
        // Each value has a Before and an After label, for example BG_Info/BeforeHP/Value and
        // BG_Info/AfterHP/Value.
        foreach (string value in new[] { "Strengthen", "MinAtk", "MaxAtk", "HP" })
            Labels(result, "BG_Info/Before" + value + "/Value", "BG_Info/After" + value + "/Value");

        ui.UI_ItemEquipView = Window<ItemEquipWindow>(go, "ItemEquip");
        GameObject equip = ui.UI_ItemEquipView.gameObject;
        Node(equip, "DetailView");
        Sprites(equip, "BGINFO/Icon", "BGINFO/Icon/Rank");
        Labels(equip, "BGINFO/Icon/name", "BGINFO/Icon/Level", "BGINFO/Icon/Str", "BGINFO/Icon/MinAtk/Value", "BGINFO/Icon/MaxAtk/Value", "BGINFO/Icon/Def/Value");
        At<SetTargetStatus>(equip, "BGINFO/DetailStatue");
        Node(equip, "MsgBox_Clean");
        foreach (string icon in new[] { "WeaponIcon", "ArmorIcon", "Gem" })
            Slot(equip, "BGINFO/" + icon + "/Slot");

        ui.UI_CreTrecendWindow = Window<CreatureTrecendWindow>(go, "CreTrecend");
        Node(ui.UI_CreTrecendWindow.gameObject, "Btn_OK");
        Labels(ui.UI_CreTrecendWindow.gameObject, "STR", "Dirct_Text/Label");
        go.SetActive(true);
    }
}
