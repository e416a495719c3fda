using System.Linq;
using UnityEngine;
using Xunit;

// The village's dungeon choice as the start's village scene joins it, up to the dungeon it enters.
public partial class VillageTests
{
	[Fact]
	public void TheDungeonButtonsChoiceEntersTheFirstDungeonWithTheChosenHelper()
	{
		// a logged-in player, whose cleared tutorials the guide fetches before the entry goes on
		Login.UserCode = 1;
		StartVillage(endpoint => endpoint == "DECK_GETDECKSTAT"
			? DeckStat
			: endpoint == "DUNGEON_DUNGEONIN"
			? Entered
			: LocalServer.Answer(100));
		WorldData.Instance.m_playerData.m_petInvenData.SlotCount = 30;

		Click(Anchor + "MainIconUI/Btn_Dungeon");
		Click(Anchor + "DungeonType/Type_Normal");
		Assert.Equal("1 - 1", Label(Anchor + "DungeonInfo/MapList/UIGrid/Stage1/Name_Value"));
		Click(Anchor + "DungeonInfo/Info/Btn_Start");
		Click(Anchor + "DungeonEnterStep/UI_Dungeon/Btn_EnterDungeon");
		// a single run lets the player pick the helper
		Click(Anchor + "DungeonFriend/Window/FriendList/UIGrid/Friend_1");
		Assert.NotNull(GameObject.Find(Anchor + "DungeonFriend/Window/FriendList/UIGrid/Friend_1/Checker"));
		Click(Anchor + "DungeonFriend/Window/Btn_Enter");
		Host.RunUntil(() => Application.loadedLevelName == "Dungeon", 10f);

		Assert.Equal("deck=1&friend=0&dungeon_index=1&gold_div=0&exp_div=0&speed_div=0", server.Sent("DUNGEON_DUNGEONIN").Single().Split(' ')[1]);
		Assert.Equal("Dungeon", Application.loadedLevelName);
		Login.UserCode = 0;
	}
}
