// The village's goods, as the village scene file would hold them: the taps of the gold box and the
// daily cash box, the pocket money beside them, the hot-time mark on the dungeon button and the
// ribbons on its kinds, the right-hand menu's hot-time window and notice; the feather shop's button
// on the main screen (UIManager opens it), its tabs, the slots' buy buttons and the soul stone
// exchange's buttons; and the popup the present box shows a hidden box's item in.
using UnityEngine;

public static partial class Scenes
{
    static void GoodsIcons(GameObject anchor)
    {
        GameObject main = anchor.transform.FindChild("MainIconUI").gameObject;
        GameObject icons = main.transform.FindChild("ImageMain/Group_Icon/Icon").gameObject;
        GameObject goldBox = icons.transform.FindChild("IC_GoldBox").gameObject;
        Message(goldBox, goldBox, "OnClickGoldBox");
        GameObject dailyCash = icons.transform.FindChild("IC_DailyCash").gameObject;
        Message(dailyCash, dailyCash, "OnClickDailyCashBox");
        GameObject pocket = Button(icons, "IC_PocketMoney", null, "OnClickPocket");
        pocket.AddComponent<UIButton>();
        pocket.AddComponent<UISprite>();
        main.GetComponent<EventMainUI>().m_pocketMoney = Add<EventPocketMoney>(pocket);

        // the hot time: its mark on the dungeon button and its ribbons on the normal and alliance war
        // kinds, which the timer on the button finds; the menu's window about it and the notice
        EventDungeon dungeons = main.transform.FindChild("Btn_Dungeon").GetComponent<EventDungeon>();
        Child(dungeons.gameObject, "Hot", false);
        Child(Node(dungeons.UI_DungeonType, "Type_Normal"), "HotRound", false);
        Child(Node(dungeons.UI_DungeonType, "Type_AllianceWar"), "HotRound", false);
        Add<HotEventTimer>(dungeons.gameObject);
        GameObject right = main.transform.FindChild("RightButton").gameObject;
        EventRightButton menu = right.GetComponent<EventRightButton>();
        menu.obj_HotTime = Child(anchor, "HotTime", false);
        At<UIButton>(menu.obj_HotTime, "Dark");
        Button(right, "Btn_HotTime", right, "showHotTime");
        Button(right, "Btn_Notice", right, "showNoticeurl");

        // the feather shop: its button, the tabs, each slot's buy button and the soul stone exchange's
        // classes to give, classes to get and count buttons
        UIManager ui = anchor.transform.FindChild("UIManager").GetComponent<UIManager>();
        Button(main, "Btn_FeatherShop", ui.gameObject, "OpenFeatherShopWindow");
        GameObject feather = ui.UI_FeatherShop.gameObject;
        Message(Node(feather, "Menu/Btn_Creature"), feather, "OnClickCreatureTab");
        Message(Node(feather, "Menu/Btn_Item"), feather, "OnClickItemTab");
        Message(Node(feather, "Menu/Btn_Gold"), feather, "OnClickGoldTab");
        Message(Node(feather, "Menu/Btn_SoulStone"), feather, "OnClickSoulStoneTab");
        for (int i = 0; i < Define.Define.MAX_FEATHERSHOP_SLOT; i++)
        {
            GameObject slot = Node(feather, "Shop_Kind/Shop_Common/" + i);
            Message(Node(slot, "Btn"), slot, "OnClickButton");
        }
        GameObject soul = Node(feather, "Shop_Kind/Shop_SoulStone");
        for (int i = 1; i <= 6; i++)
        {
            Message(Node(soul, "Select/SoulStone/" + i), soul, "OnClickSelectBtn" + i);
            Message(Node(soul, "Expression/" + i + "/Btn"), soul, "OnClickExchangeBtn" + i);
        }
        GameObject count = Node(soul, "Addition/Stone_Addition/Count");
        Button(count, "Btn_Min", soul, "OnClickDecreaseAll");
        Button(count, "Btn_Down", soul, "OnClickDecreaseOne");
        Button(count, "Btn_Up", soul, "OnClickIncreaseOne");
        Button(count, "Btn_Max", soul, "OnClickIncreaseAll");

        // the item a hidden box of the present box gave, with its slot and name, and its close
        TakeItemPopup take = Add<TakeItemPopup>(Child(anchor.transform.FindChild("Present").gameObject, "TakeItem"));
        take.popup = Child(take.gameObject, "Popup", false);
        take.slot = Slot(take.popup, "ItemInfo/Slot");
        take.lbName = Label(take.popup, "Name");
        Button(take.popup, "Btn_Ok", take.gameObject, "closePopup");
        anchor.transform.FindChild("Present").GetComponent<EventPresent>().takeItemPopup = take;
    }
}
