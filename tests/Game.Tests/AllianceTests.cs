using System.Linq;
using UnityEngine;
using Xunit;

// The alliance war as the start's village scene joins it: the join, the map's area and the battle's
// entry, the ranking, and a change refused.
public partial class VillageTests
{
	const string Association = Anchor + "Association/";

	// the village at the alliance war's level with the map window open for a player of that alliance,
	// each request answered by answer, or else with success; the map lists areas 101 (the hunters')
	// and 102 (no owner), and four keys
	void StartAlliance(Define.Association_TYPE type, System.Func<string, string> answer)
	{
		// The map and key requests are answered here before answer is asked, so a test's answer
		// cannot change the map or the keys.
		StartVillage(endpoint => endpoint == "GROUP_SHOWMAPINFO"
			? LocalServer.Answer(100, "[{\"MapNo\":101,\"sieze\":2},{\"MapNo\":102,\"sieze\":0}]")
			: endpoint == "GROUP_CHECKGROUPKEY" ? LocalServer.Answer(100, "{\"GroupKey\":4,\"remain_time\":600}")
			: answer(endpoint) ?? LocalServer.Answer(100));
		PlayerData player = WorldData.Instance.m_playerData;
		// The level is set before the clicks, because the dungeon window is opened right after
		// this.
		player.VillageLevel = EventDungeon.LIMIT_LEVEL_AW;
		player.GroupType = type;
		player.m_petInvenData.SlotCount = 30;
		Click(Anchor + "MainIconUI/Btn_Dungeon");
		Click(Anchor + "DungeonType/Type_AllianceWar");
	}

	static void ClickArea(int area)
	{
		Transform grid = GameObject.Find(Association + "AssociationInfo/Panel(AMAP)/HexGrid").transform;
		// Single fails the test when no hex, or more than one, has that index, rather than
		// clicking the wrong area.
		GameObject hex = Enumerable.Range(0, grid.childCount).Select(i => grid.GetChild(i).gameObject).Single(go => go.GetComponent<HexData>().HexIndex == area);
		UICamera.Click(hex);
		// One second of frames lets the area's request go out and its answer reach the window.
		Host.Run(1f);
	}

	[Fact]
	public void APlayerWithoutAllianceJoinsOneFromTheMapWindow()
	{
		// Every request but the map and keys gets a plain success.
		StartAlliance(Define.Association_TYPE.None, endpoint => null);
		Assert.Equal("1" + Text("code.101"), Label(Association + "AssociationInfo/AssociationInfo/HunterIcon/Count"));
		Assert.Equal(Text("code.89"), Label(Association + "AssociationInfo/AssociationInfo/WithLabel"));

		Click(Association + "AttachAssociation/Btn_Kingdom");
		Click("/Popup/MsgBox/Box/BtnYes");

		// Each sent request reads as its endpoint, a space, then its body; [1] is the body.
		Assert.Equal("group_type=1", server.Sent("GROUP_JOINGROUP").Single().Split(' ')[1]);
		Assert.Equal(Text("code.99"), Label("/Popup/MsgBox/Box/Message"));
		Assert.Null(GameObject.Find(Association + "AttachAssociation"));
		Assert.Equal(Text("code.90"), Label(Association + "AssociationInfo/AssociationInfo/WithLabel"));
		Assert.Equal(Define.Association_TYPE.Kingdom, WorldData.Instance.m_playerData.GroupType);
	}

	[Fact]
	public void AnAreasPointsShowAndItsBattleEntersTheDungeonWithTheKeysLeft()
	{
		StartAlliance(Define.Association_TYPE.Kingdom, endpoint => endpoint == "GROUP_SHOWAREAINFO" ? LocalServer.Answer(100, "{\"area_info\":{\"area_seize\":2,\"area1_score\":10,\"area2_score\":30,\"area3_score\":0},\"enable\":{\"enable\":0}}")
			: endpoint == "GROUP_GROUPIN" ? LocalServer.Answer(100, "{\"feather_info\":{\"GetFeather\":0,\"TotalFeather\":0},\"quest_info\":{\"isClear\":0}}")
			: null);

		ClickArea(101);
		Assert.Equal("area_index=101", server.Sent("GROUP_SHOWAREAINFO").Single().Split(' ')[1]);
		// 30 is the answer's area2_score, which the HunterIcon shows.
		Assert.Equal("30" + Text("code.102"), Label(Association + "AssociationInfo/AssociationInfo/HunterIcon/Value"));
		Click(Association + "AssociationInfo/Btn_Battle");
		// four keys lit, the fifth's time running
		Assert.NotNull(GameObject.Find(Anchor + "DungeonEnterStep/UI_Association/UI_ASKey/Key4"));
		Assert.Null(GameObject.Find(Anchor + "DungeonEnterStep/UI_Association/UI_ASKey/Key5"));
		Assert.StartsWith("19 : ", Label(Anchor + "DungeonEnterStep/UI_Association/KeyTime"));
		// Hard is the choice the entry later reports as AsMapLevel 2.
		Click(Anchor + "DungeonEnterStep/UI_Association/CommandItem/BG/Hard");
		Click(Anchor + "DungeonEnterStep/UI_Association/Btn_EnterAssociation");
		Host.RunUntil(() => Application.loadedLevelName == "Dungeon", 10f);

		Assert.Equal("deck_no=1&area_index=101", server.Sent("GROUP_GROUPIN").Single().Split(' ')[1]);
		Assert.Equal("Dungeon", Application.loadedLevelName);
		Assert.Equal(2, EventAssociation.AsMapLevel);
		// One of the four keys from GROUP_CHECKGROUPKEY is spent on entering.
		Assert.Equal(3, WorldData.Instance.m_playerData.GroupKey);
		// the kind of dungeon stays with the game for the next one
		DungeonGlobal.m_gDunType = Define.DungeonType.NORMAL;
	}

	[Fact]
	public void TheRewardWindowRanksThePlayers()
	{
		StartAlliance(Define.Association_TYPE.Kingdom, endpoint => endpoint == "GROUP_GROUPRANK"
			? LocalServer.Answer(100, "{\"group_rank\":[{\"rank\":1,\"GroupPoint\":30,\"CharID\":\"Ann\",\"GroupType\":2},{\"rank\":2,\"GroupPoint\":10,\"CharID\":\"Hero\",\"GroupType\":1}],\"my_rank\":{\"rank\":2,\"point\":10}}")
			: null);

		Click(Association + "AssociationInfo/Btn_Reward");
		Click(Association + "Reward/Btn_Rank");

		Assert.Equal("division=0", server.Sent("GROUP_GROUPRANK").Single().Split(' ')[1]);
		Assert.Equal("10" + Text("code.102"), Label(Association + "Reward/Rank/MyRankUI/MyScore"));
		Assert.Equal("Hero", Label(Association + "Reward/Rank/RankList/UIGrid/Rank_2/Name"));
		// Ann at rank 1 has GroupType 2, which shows as the hunters' mark.
		Assert.Equal("Main_Hunter", GameObject.Find(Association + "Reward/Rank/RankList/UIGrid/Rank_1/Mark").GetComponent<UISprite>().spriteName);
		// The answer lists two players, so no third row may be built.
		Assert.Null(GameObject.Find(Association + "Reward/Rank/RankList/UIGrid/Rank_3"));
	}

	[Fact]
	public void AChangeTheServerRefusesKeepsTheAlliance()
	{
		// 101 is a refusing code; the message box must show that code's own text.
		StartAlliance(Define.Association_TYPE.Kingdom, endpoint => endpoint == "GROUP_CHANGEGROUP" ? LocalServer.Answer(101) : null);

		Click(Association + "AssociationInfo/Btn_Change");
		Click(Association + "AttachAssociation/Btn_Hunter");
		Click("/Popup/MsgBox/Box/BtnYes");

		// The Hunter button asks for group_type 2.
		Assert.Equal("group_type=2", server.Sent("GROUP_CHANGEGROUP").Single().Split(' ')[1]);
		Assert.Equal(ResponseCode.getMessage(101), Label("/Popup/MsgBox/Box/Message"));
		Assert.Equal(Define.Association_TYPE.Kingdom, WorldData.Instance.m_playerData.GroupType);
	}
}
