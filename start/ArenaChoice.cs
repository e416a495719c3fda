// The village's arena (PVP) window, as the scene file would hold it: its button on the main screen,
// the ranking's rows, the player's rank, record, points and battle keys, and the search that finds a
// rival and takes the player's deck into the Colosseum; the rank rewards, the deck and the battle
// coin shop; the pet inventory's menu it closes and the navigator that reopens it after the arena's
// restart.
using UnityEngine;

public static partial class Scenes
{
    static void ArenaChoice(GameObject anchor, GameObject main)
    {
        GameObject root = Child(anchor, "Colosseum");
        EventPetBattle arena = Add<EventPetBattle>(root);
        Button(main, "Btn_Colosseum", root, "OnClickPetBattle");
        GameObject window = arena.panelColosseum = Child(root, "PanelColosseum", false);
        arena.UIGrid = At<UIGrid>(window, "RankList/UIGrid").gameObject;
        for (int i = 1; i <= 20; i++)
        {
            GameObject row = Child(arena.UIGrid, "Rank_" + i, false);
            At<BattleFriendData>(row, "Btn_Visit");
            Labels(row, "Name", "Score/Value", "Rank");
        }
        GameObject info = arena.PVP_Info = Child(window, "PVP_Info", false);
        arena.lbMyRank = new[] { Label(info, "MyRank") };
        arena.lbRemainTime = Label(info, "RemainTime");
        arena.lbMyPer = Label(info, "WinRate");
        arena.lbWeekAgainWin = Label(info, "WeekWins");
        arena.lbNowAgainWein = Label(info, "NowWins");
        arena.lbBattlepoint = Label(info, "BattlePoint");
        arena.lbBattleCoin = Label(info, "BattleCoin");
        arena.lbRemainBattleKey = Label(info, "BattleKey");
        Button(info, "Btn_Search", root, "GetRival");
        arena.Rank_Reward = Child(window, "RankReward", false);

        // the window's other buttons: the rank rewards and their close, the team's deck (the entry
        // step's arena part, whose search finds a rival as the window's does) and the battle coin shop
        Button(window, "Btn_RankReward", root, "OnClickRankReward");
        Button(arena.Rank_Reward, "Btn_Close", root, "OnClickRankRewardClose");
        Button(window, "Btn_Deck", root, "showTeamDeck");
        Button(Node(anchor, "DungeonEnterStep/UI_PVP"), "Btn_Search", root, "GetRival");
        Button(window, "Btn_BattleShop", root, "showBattleShop");

        // what reopens this window when the player comes back from the arena's restart
        Add<StrengthenNavigator>(Child(anchor, "Navigator"));
        GameObject pets = Child(anchor, "PetInven");
        Add<EventPetInven>(pets).Menu_CreInven = Child(pets, "Menu_CreInven", false);
    }
}
