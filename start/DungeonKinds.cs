// The dungeon window's other ways, as the village's scene file would hold them: the north land's
// kind button, the buttons the main screen's Global keeps to reopen the dungeon window, the kinds and
// a map (which the way back from a dungeon's next stage or replay taps), the map's reward view, the
// covers of the five and ten runs below their level; and the navigator: the list of the dungeons
// where a pet or item is found, with a dungeon's info and its entry, reached from the collection's
// chosen pet and from the item making's materials.
using UnityEngine;

public static partial class Scenes
{
    static void DungeonKinds(GameObject anchor)
    {
        GameObject button = anchor.transform.FindChild("MainIconUI/Btn_Dungeon").gameObject;
        EventDungeon dungeons = button.GetComponent<EventDungeon>();

        // the north land's kind, and the taps Global sends to reopen the kinds and a map
        GameObject north = Node(dungeons.UI_DungeonType, "Type_NorthLand");
        Message(north, button, "OnClickNorthLand");
        Global global = Object.FindObjectOfType<Global>();
        global.DungeonListPopupOpen = button.GetComponent<UIButtonMessage>();
        global.NormalDungeonPopupOpen = Node(dungeons.UI_DungeonType, "Type_Normal").GetComponent<UIButtonMessage>();
        global.NorthLandPopupOpen = north.GetComponent<UIButtonMessage>();

        // the map's rewards, shown and closed; the five and ten runs' covers, which tell the level
        Button(dungeons.DungeonInfoUI, "Btn_RewardView", button, "OnClickGetRewardView");
        Button(dungeons.RewardItemUI, "Btn_Close", button, "CloseGetRewardView");
        foreach (string runs in new[] { "Five", "Ten" })
            Message(Node(dungeons.conti_normalItem, runs + "/Impossible"), button, "Limit_replay_Buy");

        Navigator(anchor, global);
    }

    // the navigator that the equipment's way already holds: the panel that blocks the lobby, the list's
    // rows (a dungeon's name and the button to its info), the dungeon's info with its start; the
    // collection's button to the chosen pet's dungeons, and the materials of the item making, a press
    // on which lists the item's dungeons (or tells, in the common tooltip, where else it is found)
    static void Navigator(GameObject anchor, Global global)
    {
        GameObject go = anchor.transform.FindChild("NavigatorManager").gameObject;
        NavigatorManager navigator = go.GetComponent<NavigatorManager>();
        navigator.blockPanel = Button(go, "BlockPanel", go, "closeAllCreatureDungeonList", false);
        navigator.blockPanelMessage = navigator.blockPanel.GetComponent<UIButtonMessage>();

        NaviListWindow list = navigator.naviListWindow;
        list.scrollView = At<UIScrollView>(list.gameObject, "List");
        list.grid = At<UIGrid>(list.gameObject, "List/Grid");
        list.items = new NaviListItemRenderer[10];
        for (int i = 0; i < list.items.Length; i++)
        {
            NaviListItemRenderer item = list.items[i] = Add<NaviListItemRenderer>(Child(list.grid.gameObject, "Item_" + (i + 1), false));
            item.labelTitle = Label(item.gameObject, "Title");
            item.btn = Button(item.gameObject, "Btn", go, "onClickShowDungeonInfo");
            item.btn.AddComponent<UISprite>();
            item.btn.AddComponent<MiniIndexData>();
            item.labelBtn = Label(item.btn, "Label");
        }

        DungeonInfoWindow info = navigator.dungeonInfoWindow = Window<DungeonInfoWindow>(go, "DungeonInfo");
        DungeonInfo(info);
        info.startBtn = Button(info.gameObject, "Btn_Start", go, "onClickDungeon").AddComponent<UIButton>();

        Button(Node(anchor, "Collection/Collect/CollectionInfo"), "Btn_Navi", go, "showGetCreatureDungeonList");
        GameObject make = anchor.transform.FindChild("Inventory").GetComponent<FunctionInventory>().ItemMakeUI;
        for (int i = 1; i <= 3; i++)
        {
            GameObject material = make.transform.FindChild("RecipeIcon" + i).gameObject;
            material.AddComponent<BoxCollider>();
            material.AddComponent<ProductButtonEvent>();
        }
        global.CommonToolTipBox = Child(global.gameObject, "CommonToolTipBox", false);
        Label(global.CommonToolTipBox, "tip");
    }
}
