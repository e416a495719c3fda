using System.Linq;
using UnityEngine;
using Xunit;

// The dungeon window's other ways as the start's village scene joins them: the north land, and the
// navigator from a pet to its dungeon.
public partial class VillageTests
{
	[Fact]
	public void TheNorthLandOpensAfterItsLimitStageAndEntersItsFirstStage()
	{
		// a logged-in player, whose cleared tutorials the guide fetches before the entry goes on
		Login.UserCode = 1;
		StartVillage(endpoint => endpoint == "DECK_GETDECKSTAT"
			? DeckStat
			: endpoint == "DUNGEON_DUNGEONIN"
			? Entered
			: LocalServer.Answer(100));
		PlayerData player = WorldData.Instance.m_playerData;
		player.m_petInvenData.SlotCount = 30;
		player.LastClearDunIndex = (short)EventDungeon.LIMIT_NORTHLAND_DUNGEONINDEX;

		Click(Anchor + "MainIconUI/Btn_Dungeon");
		Click(Anchor + "DungeonType/Type_NorthLand");
		// the north land's group, shown one lower, with its first stage chosen
		Assert.Equal("25 - 1", Label(Anchor + "DungeonInfo/MapList/UIGrid/Stage1/Name_Value"));
		Assert.NotNull(GameObject.Find(Anchor + "DungeonInfo/MapList/UIGrid/Stage1/Check"));
		Click(Anchor + "DungeonInfo/Info/Btn_Start");
		Click(Anchor + "DungeonEnterStep/UI_Dungeon/Btn_EnterDungeon");
		Click(Anchor + "DungeonFriend/Window/Btn_Enter");
		Host.RunUntil(() => Application.loadedLevelName == "Dungeon", 10f);

		Assert.Contains("dungeon_index=193&", server.Sent("DUNGEON_DUNGEONIN").Single());
		Assert.Equal("Dungeon", Application.loadedLevelName);
		Login.UserCode = 0;
	}

	[Fact]
	public void TheNavigatorLeadsFromACollectionPetToTheEntryOfItsDungeon()
	{
		StartVillage(endpoint => LocalServer.Answer(100));
		WorldData.Instance.m_playerData.LastClearDunIndex = 1;
		Click(Anchor + "MainIconUI/Btn_Collection");

		Click(Anchor + "Collection/Collect/CollectionInfo/Btn_Navi");
		string row = Anchor + "NavigatorManager/NaviList/List/Grid/Item_1/";
		Assert.Equal("Txt_Map1", Label(row + "Title"));
		Assert.Equal(Text("code.175"), Label(row + "Btn/Label"));
		Assert.Null(GameObject.Find(Anchor + "NavigatorManager/NaviList/List/Grid/Item_2"));
		Click(row + "Btn");
		Assert.Equal("Txt_Mon102", Label(Anchor + "NavigatorManager/DungeonInfo/BossName"));
		Click(Anchor + "NavigatorManager/DungeonInfo/Btn_Start");

		Assert.Null(GameObject.Find(Anchor + "NavigatorManager/NaviList"));
		Assert.Equal("Txt_Map1" + Text("code.110"), Label(Anchor + "DungeonEnterStep/UI_Dungeon/Btn_EnterDungeon/MapTitle"));
		Assert.Equal(1, Global.DungeonIndex);
	}
}
