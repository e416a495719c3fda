using System.Collections;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The village's tutorials (the lobby's after a cleared stage, the one before the second stage and in it,
// the level-up guide, the shop's button guide) as the start's village scene joins them, each request
// answered by the local listener of the village tests.
public partial class VillageTests
{
	const string Tutorial = Anchor + "Tutorial/";

	// the tutorials the game keeps for as long as it runs, forgotten so that the village asks the
	// server for the cleared ones again
	static void ForgetTutorials()
	{
		NewTutorialManger.clearedIndexList.Clear();
		foreach (string list in new[] { "list_SaveWaitUID", "currentRewardDataList" })
			((IList)typeof(NewTutorialManger).GetField(list, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
		typeof(NewTutorialManger).GetField("isWaitReciveList", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, true);
	}

	// the village entered again, as after a dungeon, by a player with that last cleared stage and level
	void ComeBack(int lastCleared, int level)
	{
		WorldData.Instance.m_playerData.LastClearDunIndex = lastCleared;
		WorldData.Instance.m_playerData.VillageLevel = level;
		Application.LoadLevel("POPOVillage");
		Host.Run(5f);
	}

	// a completion's answer: one item (hearts unless another is named) of that amount
	static string Completed(string reward, int item = 8101) => LocalServer.Answer(100, "{\"reward1_kind\":1,\"reward1_index\":" + item + ",\"reward1_amount\":" + reward
		+ ",\"reward1_DataIndex\":0,\"reward2_kind\":0,\"reward3_kind\":0}");

	[Fact]
	public void TheLobbyTutorialAfterTheFirstClearPointsAtTheBookSavesAndShowsItsReward()
	{
		// a logged-in player: the guide stays off without one
		Login.UserCode = 1;
		ForgetTutorials();
		StartVillage(endpoint => endpoint == "QUEST_TUTORIALCOMPLETE" ? Completed("10") : LocalServer.Answer(100));
		ComeBack(1, 1);

		Assert.Equal("Welcome back to the village! Your attendance book keeps a present for each day you come.", Label(Tutorial + "Window/Talk/Text"));
		Click(Tutorial + "Window/Talk");
		Click(Tutorial + "Window/Arrow");
		Assert.NotNull(GameObject.Find(Anchor + "MainIconUI/RoolBook"));
		Host.Run(5f);
		Click(Tutorial + "Window/Talk");

		Assert.Equal("tutorial_index=16842752", server.Sent("QUEST_TUTORIALCOMPLETE").Single().Split(' ')[1]);
		Assert.Equal("Heart 10", Label(Tutorial + "RewardPanel/rewardItem0/label"));
		Assert.Equal(10, WorldData.Instance.m_playerData.Heart);
		Click(Tutorial + "RewardPanel/Btn_Close");
		Assert.Null(GameObject.Find(Tutorial + "RewardPanel"));
		ForgetTutorials();
		Login.UserCode = 0;
	}

	[Fact]
	public void TheLevelUpGuideShowsAtTheLevelItWaitsForAndNotOnceTheServerListsItCleared()
	{
		// the lobby's tutorial of the first clear done: the level-up guide of level 2 comes next
		Login.UserCode = 1;
		ForgetTutorials();
		StartVillage(endpoint => endpoint == "QUEST_SEARCHTUTORIAL" ? LocalServer.Answer(100, "[{\"SaveIndex\":16842752}]")
			: endpoint == "QUEST_TUTORIALCOMPLETE" ? Completed("20") : LocalServer.Answer(100));
		ComeBack(1, 1);
		Assert.Null(GameObject.Find(Tutorial + "Window/Talk"));
		ComeBack(1, 2);

		Assert.Equal("Level 2! New dungeons are open to you.", Label(Tutorial + "Window/Talk/Text"));
		Click(Tutorial + "Window/Talk");
		Click(Tutorial + "Window/Arrow");
		Assert.NotNull(GameObject.Find(Anchor + "DungeonType"));
		Host.Run(5f);
		Click(Tutorial + "Window/Talk");
		Assert.Equal("tutorial_index=84017152", server.Sent("QUEST_TUTORIALCOMPLETE").Single().Split(' ')[1]);
		Assert.Equal("Heart 20", Label(Tutorial + "RewardPanel/rewardItem0/label"));

		// a second login, whose server lists both as cleared, shows neither
		ForgetTutorials();
		StartVillage(endpoint => endpoint == "QUEST_SEARCHTUTORIAL" ? LocalServer.Answer(100, "[{\"SaveIndex\":16842752},{\"SaveIndex\":84017152}]") : LocalServer.Answer(100));
		ComeBack(1, 2);
		Assert.Null(GameObject.Find(Tutorial + "Window"));
		Assert.Empty(server.Sent("QUEST_TUTORIALCOMPLETE"));
		ForgetTutorials();
		Login.UserCode = 0;
	}

	[Fact]
	public void TheTutorialBeforeTheSecondStageTalksBeforeTheDungeonLoadsAndIsSavedWithTheDungeonsOwn()
	{
		Login.UserCode = 1;
		ForgetTutorials();
		StartVillage(endpoint => endpoint == "QUEST_SEARCHTUTORIAL" ? LocalServer.Answer(100, "[{\"SaveIndex\":16842752}]")
			: endpoint == "DECK_GETDECKSTAT" ? LocalServer.Answer(100, "{\"pos1_info\":\"char\"}")
			: endpoint == "DUNGEON_DUNGEONIN" ? LocalServer.Answer(100, "{\"enable\":{\"enable\":0},\"feather_info\":{\"GetFeather\":0},\"quest_info\":{\"isClear\":0}}")
			: endpoint == "QUEST_TUTORIALCOMPLETE" ? Completed("15") : LocalServer.Answer(100));
		WorldData.Instance.m_playerData.m_petInvenData.SlotCount = 30;
		ComeBack(1, 1);
		Click(Anchor + "MainIconUI/Btn_Dungeon");
		Click(Anchor + "DungeonType/Type_Normal");
		Click(Anchor + "DungeonInfo/MapList/UIGrid/Stage2");
		Click(Anchor + "DungeonInfo/Info/Btn_Start");
		Click(Anchor + "DungeonEnterStep/UI_Dungeon/Btn_EnterDungeon");
		Click(Anchor + "DungeonFriend/Window/Btn_Enter");

		// two talks in the village, then the dungeon, whose own talk saves both
		Assert.True(Host.RunUntil(() => GameObject.Find(Tutorial + "Window/Talk") != null, 10f));
		Host.Run(5f);
		Assert.Equal("Stage 1-2 has stronger monsters. Your team grows with every fight.", Label(Tutorial + "Window/Talk/Text"));
		Click(Tutorial + "Window/Talk");
		Host.Run(3f);
		Click(Tutorial + "Window/Talk");
		Assert.True(Host.RunUntil(() => Application.loadedLevelName == "Dungeon", 10f));
		Assert.Empty(server.Sent("QUEST_TUTORIALCOMPLETE"));
		Assert.True(Host.RunUntil(() => GameObject.Find(Guide + "Talk") != null, 20f));
		Host.Run(2f);
		Assert.Equal(new[] { "tutorial_index=33685504", "tutorial_index=50462720" }, server.Sent("QUEST_TUTORIALCOMPLETE").Select(sent => sent.Split(' ')[1]).OrderBy(sent => sent));
		ForgetTutorials();
		Login.UserCode = 0;
	}

	[Fact]
	public void TheShopsButtonGuideStartsAtItsTapExecutesTheTabItPointsAtAndShowsOnce()
	{
		Login.UserCode = 1;
		ForgetTutorials();
		StartVillage(endpoint => endpoint == "QUEST_TUTORIALCOMPLETE" ? Completed("1000", 8104) : LocalServer.Answer(100));
		ComeBack(0, 1);
		Assert.Null(GameObject.Find(Tutorial + "Window"));

		EventStore.tapType = WORLD_DEFINE.STORE_TYPE.PACKAGE;
		Click(Anchor + "MainIconUI/Btn_Shop");
		Host.Run(3f);
		Assert.Equal("Welcome to the shop! Energy runs out as you fight.", Label(Tutorial + "Window/Talk/Text"));
		Click(Tutorial + "Window/Talk");
		Click(Tutorial + "Window/Arrow");
		Assert.Equal(WORLD_DEFINE.STORE_TYPE.ENERGY_GOLD, EventStore.tapType);
		Host.Run(5f);
		Click(Tutorial + "Window/Talk");
		Assert.Equal("tutorial_index=67174400", server.Sent("QUEST_TUTORIALCOMPLETE").Single().Split(' ')[1]);
		Assert.Equal("Gold 1000", Label(Tutorial + "RewardPanel/rewardItem0/label"));
		Click(Tutorial + "RewardPanel/Btn_Close");

		// the next tap on the shop shows no guide
		Click(Anchor + "Background/BackUI/Btn_Back");
		Click(Anchor + "MainIconUI/Btn_Shop");
		Assert.Null(GameObject.Find(Tutorial + "Window"));
		Assert.Single(server.Sent("QUEST_TUTORIALCOMPLETE"));
		ForgetTutorials();
		Login.UserCode = 0;
	}
}
