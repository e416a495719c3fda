// The dungeon window's boss, secret and day dungeons, as the village's scene file would hold them:
// the kinds' boss button, which shows the boss stage's info in the navigator (whose entry gates the
// boss stages by level); the secret dungeons' list with the player's own and its opening, the chosen
// one's rewards and the entry step's secret part; the day dungeons' window with the week's rewards,
// today's grades, their monsters and the entry step's day part, whose five and ten runs answer with
// the game's refusals.
using UnityEngine;

public static partial class Scenes
{
    // the boss stage the kinds' boss button shows
    const int BOSS_STAGE = 10001;

    static void SpecialDungeons(GameObject anchor)
    {
        EventDungeon dungeons = anchor.transform.FindChild("MainIconUI/Btn_Dungeon").GetComponent<EventDungeon>();
        GameObject navigator = anchor.transform.FindChild("NavigatorManager").gameObject;
        GameObject boss = Node(dungeons.UI_DungeonType, "Type_Boss");
        boss.AddComponent<MiniIndexData>().MiniIndex = BOSS_STAGE;
        Message(boss, navigator, "onClickShowDungeonInfo");

        EventSecret secret = SecretDungeons(anchor, dungeons);
        DayDungeons(anchor, dungeons, secret.gameObject);
    }

    // the secret dungeons: their list (the player's own first), the chosen one's name and rewards, the
    // opening of the player's own and the way to the entry step, whose secret part enters it
    static EventSecret SecretDungeons(GameObject anchor, EventDungeon dungeons)
    {
        GameObject root = Child(anchor, "Secret");
        EventSecret secret = Add<EventSecret>(root);
        Message(Node(dungeons.UI_DungeonType, "Type_Secret"), root, "onClickBtn");

        GameObject panel = secret.listPanel = Child(root, "ListPanel", false);
        GameObject grid = At<UIGrid>(panel, "scrollView/UIGrid").gameObject;
        At<UIScrollView>(panel, "scrollView");
        secret.itemList = new GameObject[20];
        for (int i = 0; i < secret.itemList.Length; i++)
        {
            GameObject row = secret.itemList[i] = Button(grid, "Secret_" + (i + 1), root, "onSelectListItem", false);
            row.AddComponent<UIDragScrollView>();
            row.AddComponent<SecretDungeonHandler>();
            Labels(row, "name", "dungeonLevel");
            Sprites(row, "IC");
            GameObject timer = Child(row, "Btn_intoSecret");
            timer.AddComponent<UIButton>();
            // the time the dungeon stays open
            timer.AddComponent<DungeonTimer>().limitHour = 24;
            Label(timer, "Time");
        }
        secret.itemSelectOutGlow = Child(panel, "SelectGlow", false).AddComponent<UISprite>();
        secret.btnOpenDungeon = Button(panel, "Btn_OpenDungeon", root, "openMyDun");
        secret.btnOpenDungeon.AddComponent<UISprite>();
        secret.btnEnterDungeon = Button(panel, "Btn_EnterDungeon", root, "ShowDeckSetting");
        secret.btnEnterDungeon.AddComponent<UISprite>();
        secret.lbMyDunLevelRange = Label(panel, "MyDunLevel");
        secret.lbSelectDunName = At<UILabel>(panel, "Select/Name");
        secret.objReward = Rewards(Node(panel, "Select/Reward"));

        GameObject step = dungeons.DungeonEnterStep.transform.FindChild("UI_Secret").gameObject;
        Labels(Button(step, "Btn_EnterSecret", root, "MoveDungeon"), "NeedEnergy");
        Repeats(Node(step, "CommandItem/BG/NormalRepeat"), root, "ImpossibleMsg");
        return secret;
    }

    // the day dungeons: the tickets held, the week's rewards, today's grades with their monsters and
    // boss, the runs left, the way to the entry step (whose day part enters) and to the diamond shop
    static void DayDungeons(GameObject anchor, EventDungeon dungeons, GameObject secret)
    {
        GameObject root = Child(anchor, "DayDungeon");
        EventDayDungeonWindow window = Add<EventDayDungeonWindow>(root);
        Message(Node(dungeons.UI_DungeonType, "Type_Daily"), root, "onShow");

        GameObject panel = window.panel = Child(root, "Panel", false);
        Labels(panel, "TicketAmount/Label");
        Button(Node(panel, "TicketAmount"), "Btn_Diamond", root, "gotoDiaShop");
        window.labelGetItemInfo = Label(panel, "GetItemInfo");
        window.labelRemainCount = Label(panel, "RemainCount");
        window.labelDungeonName = Label(panel, "DungeonName");
        window.getItemIconList = new GameObject[7];
        for (int day = 0; day < window.getItemIconList.Length; day++)
        {
            GameObject icon = window.getItemIconList[day] = Node(panel, "Week/Day" + day);
            foreach (string reward in new[] { "TopItemInfo", "DownItemInfo" })
            {
                Node(icon, reward).AddComponent<ChildIndex>();
                Slot(icon, reward + "/Slot");
            }
        }
        window.spMonIconList = new UISprite[4];
        for (int i = 0; i < window.spMonIconList.Length; i++)
        {
            window.spMonIconList[i] = At<UISprite>(panel, "Monsters/Mon" + (i + 1));
            Sprites(window.spMonIconList[i].gameObject, "Rank");
        }
        window.spBossIcon = At<UISprite>(panel, "Boss");
        Sprites(window.spBossIcon.gameObject, "Rank");
        window.scrollView = At<UIScrollView>(panel, "List");
        GameObject grid = At<UIGrid>(panel, "List/UIGrid").gameObject;
        window.scrollItemList = new GameObject[3];
        for (int i = 0; i < window.scrollItemList.Length; i++)
        {
            GameObject row = window.scrollItemList[i] = Button(grid, "Grade" + (i + 1), root, "onClickListItem");
            row.AddComponent<DayDungeonDataKeepPlace>();
            Labels(row, "itemTitle", "itemDesc");
        }
        window.itemSelectOutGlow = Child(panel, "SelectGlow").AddComponent<UISprite>();
        window.labelEnterDungeonBtn = Label(Button(panel, "Btn_DeckSetting", root, "onClickDayDungeonDeckSetting"), "Name");

        GameObject step = dungeons.DungeonEnterStep.transform.FindChild("UI_DayDungeon").gameObject;
        Labels(Button(step, "Btn_EnterDayDungeon", root, "onEnterDayDungeon"), "MapTitle");
        Repeats(Node(step, "CommandItem/BG/NormalRepeat"), secret, "ImpossibleDailyMsg");
    }

    // the eight reward places of a dungeon: an item's slot or a pet's icon with its rank
    static GameObject[] Rewards(GameObject parent)
    {
        GameObject[] rewards = new GameObject[8];
        for (int i = 0; i < rewards.Length; i++)
        {
            GameObject reward = rewards[i] = Child(parent, "Icon" + (i + 1), false);
            reward.AddComponent<ChildIndex>();
            Slot(reward, "Slot");
            Sprites(reward, "PetIcon", "PetIcon/Rank");
        }
        return rewards;
    }

    // an entry step's five and ten runs, with the name and gold the dungeon window writes, which a
    // kind that plays once answers with its refusal
    static void Repeats(GameObject parent, GameObject target, string refusal)
    {
        foreach (string runs in new[] { "Five", "Ten" })
            Labels(Button(parent, runs, target, refusal), "Name", "NeedGold");
    }
}
