// The alliance war, as the village's and the dungeon's scene files would hold it: the window the
// dungeon kinds' alliance button opens (the hex map of the areas, their owners' counts and points, the
// player's alliance and score, the time left to a change), the join window with the three alliances,
// the rewards and ranking window with its divisions and pages, the entry step's alliance part (the
// levels, the keys and the entry); in the dungeon, the alliance war's stage banners and the map its
// table names, with the monster load of its stages.
using UnityEngine;

public static partial class Scenes
{
    static void Alliance(GameObject anchor)
    {
        EventDungeon dungeons = anchor.transform.FindChild("MainIconUI/Btn_Dungeon").GetComponent<EventDungeon>();
        GameObject root = Child(anchor, "Association");
        EventAssociation association = Add<EventAssociation>(root);
        Message(Node(dungeons.UI_DungeonType, "Type_AllianceWar"), root, "OnAssociationOpen");

        // the map window: the hex map in its scroll panel, the counts and points of each alliance
        GameObject info = association.AssociationInfoUI = Child(root, "AssociationInfo", false);
        GameObject map = Child(info, "Panel(AMAP)");
        map.AddComponent<UIScrollView>();
        Child(map, "BG_Map", false);
        HexGrid grid = Add<HexGrid>(Child(map, "HexGrid"));
        grid.parent = grid.gameObject;
        grid.x = grid.y = 9;
        grid.spawnThis = Hex(Child(root, "HexTemplate", false), root);
        GameObject board = Child(info, "AssociationInfo");
        Sprites(board, "WithIcon");
        Labels(board, "WithLabel", "MyScore/Value");
        foreach (string side in new[] { "KingdomIcon", "HunterIcon", "DevilIcon" }) Labels(board, side + "/Count", side + "/Value");
        association.AbleAttach = Child(board, "AbleAttach", false);
        association.As_RemainTime = Label(board, "RemainTime");
        Labels(Button(info, "Btn_AllMap", root, "AssociationAllArea"), "Label");
        Button(info, "Btn_Change", root, "OnChangeAssociation");
        Button(info, "Btn_Battle", root, "OnAssociationDeckSetting");
        Button(info, "Btn_Reward", root, "OnClickAssociationReward");

        // the join (and change) window: one button for each alliance
        GameObject attach = association.AttachAssociationUI = Child(root, "AttachAssociation", false);
        string[] sides = { "Btn_Kingdom", "Btn_Hunter", "Btn_Devil" };
        for (int i = 0; i < sides.Length; i++)
            Button(attach, sides[i], root, "OnAttachAssociation").AddComponent<ButtonIndex>()._Button = i + 1;

        AllianceRewards(association, root);

        // the entry step's alliance part: the levels (easy chosen first), the five keys and the time
        // to the next, the entry
        GameObject step = dungeons.DungeonEnterStep.transform.FindChild("UI_Association").gameObject;
        string[] levels = { "Easy", "Normal", "Hard" };
        for (int i = 0; i < levels.Length; i++)
        {
            GameObject level = Node(step, "CommandItem/BG/" + levels[i]);
            Message(level, root, "OnSelectLevel");
            level.AddComponent<ButtonIndex>()._Button = i;
            Label(level, "Label");
        }
        association.DefaultBtn = step.transform.FindChild("CommandItem/BG/Easy").gameObject;
        association.Round_Line = Child(step, "Round_Line", false);
        GameObject keys = Child(step, "UI_ASKey");
        for (int i = 1; i <= WORLD_DEFINE.MAX_GROUPKEY_COUNT; i++) Child(keys, "Key" + i, false);
        association.RemainTimeLabel = Label(step, "KeyTime");
        Button(step, "Btn_EnterAssociation", root, "GroupInAPI");
    }

    // the rewards window: its tabs (the alliance's and the personal rewards, the ranking), the
    // ranking's divisions, pages and twenty rows, and the player's own place
    static void AllianceRewards(EventAssociation association, GameObject root)
    {
        GameObject reward = association.AssociationRewardUI = Child(root, "Reward", false);
        Child(reward, "PercentageTable", false);
        association.Btn_AssReward = Button(reward, "Btn_AssReward", root, "OnClickAssociationReward");
        association.Btn_PersonalReward = Button(reward, "Btn_PersonalReward", root, "OnClickPersonalReward");
        association.Btn_Rank = Button(reward, "Btn_Rank", root, "OnClickRank");
        foreach (GameObject tab in new[] { association.Btn_AssReward, association.Btn_PersonalReward, association.Btn_Rank })
        {
            tab.AddComponent<UISprite>();
            Label(tab, "Label");
        }
        association.Reward_AssociationUI = Child(reward, "AssociationReward", false);
        association.Reward_PersonalUI = Child(reward, "PersonalReward", false);
        GameObject rank = association.AssociationRankUI = Child(reward, "Rank", false);
        Labels(rank, "MyRankUI/MyRank", "MyRankUI/MyScore", "Menu/BG_Count/PageCount");
        string[] divisions = { "Btn_All", "Btn_Kingdom", "Btn_Hunter", "Btn_Devil" };
        for (int i = 0; i < divisions.Length; i++)
        {
            GameObject division = Node(rank, "Menu/" + divisions[i]);
            Message(division, division, "OnClickBtn");
            division.AddComponent<AW_Index>().AWINDEX = i;
        }
        Button(Node(rank, "Menu"), "Btn_Left", root, "L_Arrow");
        Button(Node(rank, "Menu"), "Btn_Right", root, "R_Arrow");
        At<UIScrollView>(rank, "RankList");
        GameObject rows = At<UIGrid>(rank, "RankList/UIGrid").gameObject;
        for (int i = 1; i <= 20; i++)
        {
            GameObject row = Child(rows, "Rank_" + i, false);
            Labels(row, "Rank", "Name", "Score");
            Sprites(row, "Mark");
        }
    }

    // the template of an area of the hex map, kept under a closed parent: its toggle, outline, owner's
    // mark and the mark of an area next to the player's alliance; a tap picks it
    static GameObject Hex(GameObject parent, GameObject association)
    {
        GameObject hex = Child(parent, "Hex");
        Message(hex, association, "OnClickArea");
        hex.AddComponent<UIToggle>();
        Add<HexData>(hex);
        Child(hex, "Toggle");
        Sprites(hex, "HexLine");
        Child(hex, "Mark", false).AddComponent<UISprite>();
        Child(hex, "enable", false);
        return hex;
    }

    // the dungeon scene's alliance war parts: no stage banners, and the map the alliance table names
    static void AllianceWarScene()
    {
        GameObject.Find("AllianceWarCtrl").GetComponent<AllianceWar>().arr_stageUI = new GameObject[0];
        Resources.RegisterPrefab(Define.PATH.MAP_DATA + "AllianceMap", AllianceMap);
    }

    // an alliance war map: the ground, the hero's load point and the monster load, with a place for
    // each monster of a stage
    static GameObject AllianceMap()
    {
        GameObject map = MapGround("AllianceMap");
        GameObject load = Child(map, Define.Define.AW_MAP_MON_LOAD, false);
        load.transform.localPosition = new Vector3(0, 0, 300);
        AW_MonsterLoad monsters = Add<AW_MonsterLoad>(load);
        monsters.Point = new GameObject[Define.Define.AMGroup_MonCount];
        for (int i = 0; i < monsters.Point.Length; i++)
        {
            monsters.Point[i] = Child(load, "Point" + (i + 1));
            monsters.Point[i].transform.localPosition = new Vector3(i * 40 - 100, 0, 0);
        }
        load.SetActive(true);
        return map;
    }
}
