// The village's dungeon choice, as the village scene file would hold it: the dungeon button's kinds
// window, the world map with its group tabs and stage list, the chosen stage's info, the entry step
// with its run count, the helper and potion picker, and the tutorial guide the entry asks.
using UnityEngine;

public static partial class Scenes
{
    static void DungeonChoice(GameObject anchor, EventDungeon dungeons)
    {
        GameObject button = dungeons.gameObject;
        Message(button, button, "OnSelectDungeon");

        // the kinds of dungeon: each with its level limit and new mark; the normal one opens the map
        dungeons.UI_DungeonType = Child(anchor, "DungeonType", false);
        foreach (string kind in new[] { "Type_Normal", "Type_NorthLand", "Type_AllianceWar", "Type_Battle", "Type_Daily", "Type_Secret", "Type_Boss" })
        {
            Labels(dungeons.UI_DungeonType, kind + "/Limit_Level");
            Node(dungeons.UI_DungeonType, kind + "/IC_Navi");
        }
        Message(Node(dungeons.UI_DungeonType, "Type_Normal"), button, "OnClickNormalDungeonBtn");

        // the world map: five group tabs and the group's stages, the mark on the chosen one
        GameObject map = dungeons.DungeonInfoUI = Child(anchor, "DungeonInfo", false);
        dungeons.DungeonCategory = Child(map, "Category");
        for (int i = 1; i <= 5; i++)
        {
            GameObject tab = Button(dungeons.DungeonCategory, "Group" + i, button, "OnDungeonCategory");
            tab.AddComponent<UISprite>();
            tab.AddComponent<WorldMapIndexData>();
            Labels(tab, "Label");
            Node(tab, "Lock");
        }
        At<UIScrollView>(map, "MapList");
        GameObject grid = At<UIGrid>(map, "MapList/UIGrid").gameObject;
        for (int i = 0; i < dungeons.DungeonList.Length; i++)
        {
            GameObject stage = dungeons.DungeonList[i] = Button(grid, "Stage" + (i + 1), button, "OnClickDungeonIcon");
            stage.AddComponent<WorldMapIndexData>();
            for (int j = 0; j < 6; j++) Sprites(stage, "appear/Icon_0" + j, "appear/Icon_0" + j + "/ap_rank");
            Labels(stage, "Name_Value");
            Sprites(stage, "Lock");
            Node(stage, "LockDark");
        }
        dungeons.G_Check = Child(map, "Check", false);
        dungeons.RewardItemUI = Child(map, "RewardItem", false);

        // the chosen stage: its boss, the rewards, the energy it takes and the start
        DungeonInfoWindow info = dungeons.dungeonInfoWindow = At<DungeonInfoWindow>(map, "Info");
        DungeonInfo(info);
        info.startBtn = Button(info.gameObject, "Btn_Start", button, "OnNormalDungeonTeamManager").AddComponent<UIButton>();

        // the entry step: one run, five or ten, and the way on to the helper choice
        GameObject step = dungeons.DungeonEnterStep = Child(anchor, "DungeonEnterStep", false);
        Labels(step, "UI_Dungeon/CommandItem/Label", "UI_Dungeon/Btn_EnterDungeon/MapTitle", "UI_Dungeon/Btn_EnterDungeon/NeedEnergy");
        Sprites(step, "UI_Dungeon/Btn_EnterDungeon/IC");
        Message(Node(step, "UI_Dungeon/Btn_EnterDungeon"), button, "OnDungeonFriend");
        foreach (string other in new[] { "UI_Association", "UI_DayDungeon", "UI_PVP", "UI_Secret" }) Child(step, other, false);
        foreach (REPLAY_TYPE runs in new[] { REPLAY_TYPE.None, REPLAY_TYPE.Five_Replay, REPLAY_TYPE.Ten_Replay })
        {
            GameObject choice = Node(dungeons.conti_normalItem, runs == REPLAY_TYPE.None ? "None" : runs == REPLAY_TYPE.Five_Replay ? "Five" : "Ten");
            choice.AddComponent<ReplayData>().replayType = runs;
            Message(choice, button, "OnClickReplayDungeon");
            if (runs != REPLAY_TYPE.None) Child(choice, "Impossible");
        }
        dungeons.m_ReplayCheck = Child(dungeons.conti_normalItem, "Check");

        HelperChoice(anchor);
        Guide(anchor);

        // the right-hand menu, which shows the attendance book when a player comes back from a
        // cleared dungeon, and the book's button that closes it
        GameObject right = Child(button.transform.parent.gameObject, "RightButton");
        Add<EventRightButton>(right);
        Button(right.transform.parent.GetComponent<EventMainUI>().RoolBook, "Btn_Close", right, "closeRoolBook");
    }

    // the helper and potion picker: the friend rows, the three potions and the entry
    static void HelperChoice(GameObject anchor)
    {
        GameObject root = Child(anchor, "DungeonFriend", false);
        DungeonFriendListView view = Add<DungeonFriendListView>(root);
        view.Window = Child(root, "Window", false);
        Labels(view.Window, "FriendTip");
        view.scrollView = At<UIScrollView>(view.Window, "FriendList");
        GameObject grid = At<UIGrid>(view.Window, "FriendList/UIGrid").gameObject;
        view.itemList = new GameObject[view.MAX_COUNT];
        for (int i = 0; i < view.itemList.Length; i++)
        {
            GameObject row = view.itemList[i] = Button(grid, "Friend_" + (i + 1), root, "onSelectFriend");
            row.AddComponent<SocialDataInfo>();
            Labels(row, "name", "LV");
            Sprites(row, "IC");
            Node(row, "Dark");
        }
        view.CheckerBox = Child(view.Window, "Checker", false);
        view.UI_SelectBuffItem = Child(view.Window, "BuffItem");
        Labels(view.UI_SelectBuffItem, "UseCotiMode", "Btn_AllUse/Label");
        Sprites(view.UI_SelectBuffItem, "Btn_AllUse/Sprite");
        Message(Node(view.UI_SelectBuffItem, "Btn_AllUse"), root, "onAllUse");
        view.buff_gold = Potion(view.UI_SelectBuffItem, "Gold");
        view.buff_exp = Potion(view.UI_SelectBuffItem, "Exp");
        view.buff_speed = Potion(view.UI_SelectBuffItem, "Speed");
        Button(view.Window, "Btn_Enter", root, "onEnter");
        root.SetActive(true);
    }

    // a stage's info window (the dungeon map's and the navigator's): the boss, its stats, the energy
    // and the eight reward icons
    static void DungeonInfo(DungeonInfoWindow info)
    {
        info.spBossIcon = At<UISprite>(info.gameObject, "Boss");
        Sprites(info.spBossIcon.gameObject, "Rank");
        info.lbBossName = At<UILabel>(info.gameObject, "BossName");
        info.lbHP = At<UILabel>(info.gameObject, "HP");
        info.lbMinATK = At<UILabel>(info.gameObject, "MinATK");
        info.lbMaxATK = At<UILabel>(info.gameObject, "MaxATK");
        info.lbDEF = At<UILabel>(info.gameObject, "DEF");
        info.lbRequireEnergy = At<UILabel>(info.gameObject, "Energy");
        info.objReward = new GameObject[8];
        for (int i = 0; i < info.objReward.Length; i++)
        {
            GameObject reward = info.objReward[i] = Child(Node(info.gameObject, "Reward"), "Icon" + (i + 1), false);
            reward.AddComponent<ChildIndex>();
            Slot(reward, "Slot");
            Sprites(reward, "PetIcon", "PetIcon/Rank");
        }
    }

    // a tap on an object already built: its collider and the message it sends
    static void Message(GameObject go, GameObject target, string function)
    {
        go.AddComponent<BoxCollider>();
        UIButtonMessage message = go.AddComponent<UIButtonMessage>();
        message.target = target;
        message.functionName = function;
    }

    static GameObject Potion(GameObject parent, string name)
    {
        GameObject go = Child(parent, name);
        Labels(go, "value");
        go.AddComponent<buffitemEvent>().useMark = Child(go, "Use", false);
        return go;
    }

    // the tutorial guide, which lets the entry go on to the dungeon once no step is left to show;
    // it wakes once the village's tutorial parts are built (Tutorials)
    static void Guide(GameObject anchor)
    {
        GameObject tutorial = Child(anchor, "Tutorial", false);
        NewTutorialManger guide = Add<NewTutorialManger>(tutorial);
        guide.Window = Child(tutorial, "Window", false);
        guide.spChar0 = Child(tutorial, "Char0").AddComponent<UISprite>();
        guide.spChar1 = Child(tutorial, "Char1").AddComponent<UISprite>();
        guide.btnSkip = Child(tutorial, "Btn_Skip", false);
        guide.btnSkipEffect = Child(guide.btnSkip, "Effect", false);
    }
}
