using System.Linq;
using UnityEngine;
using Xunit;

// The dungeon window's boss, secret and day dungeons as the start's village scene joins them, each
// request answered by the local listener of the village tests.
public partial class VillageTests
{
	const string DungeonEnd = "/UI Root (2D)/Camera/Anchor/DungeonUI/EndDisplay/";
	static readonly string Entered = LocalServer.Answer(100, "{\"enable\":{\"enable\":0},\"feather_info\":{\"GetFeather\":0,\"TotalFeather\":0},\"quest_info\":{\"isClear\":0}}");
	static readonly string DeckStat = LocalServer.Answer(100, "{\"pos1_info\":\"char\",\"pos2_info\":\"0\",\"pos3_info\":\"0\",\"pos4_info\":\"0\"}");

	// a level 5 warrior with energy and room for the rewards, at the village level given, who has not
	// turned auto play on yet
	static void PlayerAt(int villageLevel)
	{
		DungeonGlobal.DUNGEONAUTO = false;
		DungeonGlobal.Half_Auto = true;
		PlayerData player = WorldData.Instance.m_playerData;
		player.VillageLevel = villageLevel;
		player.Energy = 20;
		player.m_petInvenData.SlotCount = 30;
		CharJobData job = player.m_charData.GetCurJobData();
		job.Level = 5;
		job.isHaved = true;
		job.SetTableIndex();
	}

	// the dungeon played on auto to its end, whose reward cards show once the end is answered
	static void PlayToTheEnd()
	{
		Host.RunUntil(() => GameObject.Find("/UI Root (2D)/Camera/Anchor/DungeonUI/MainUI/Auto") != null, 10f);
		Click("/UI Root (2D)/Camera/Anchor/DungeonUI/MainUI/Auto");
		Host.RunUntil(() => GameObject.Find(DungeonEnd + "Reward/reward/RewardItem(Clone)") != null, 300f);
	}

	[Fact]
	public void TheBossStageOfTheKindsIsEnteredAndItsClearGivesTheBossReward()
	{
		StartVillage(endpoint => endpoint == "DECK_GETDECKSTAT" ? DeckStat
			: endpoint == "DUNGEON_BOSSDUNIN" ? Entered
			: endpoint == "DUNGEON_BOSS_DUNGEONOUT" ? LocalServer.Answer(100, "{\"exp_info\":{\"Level\":10,\"Exp\":950,\"JobLevel\":5,\"JobExp\":450,\"JobLevelMaxExp\":500},"
				+ "\"dungeon_reward\":{\"DRT_RewCExp\":50,\"DRT_RewMoney\":250,\"DRT_RewItem\":7003,\"Item_DataIndex\":51,\"DRT_RewCard\":0},\"quest_clear\":{\"isClear\":0},\"daily_quest\":{\"isClear\":0}}")
			: LocalServer.Answer(100));
		PlayerAt(EventDungeon.LIMIT_LEVEL_BOSS);

		Click(Anchor + "MainIconUI/Btn_Dungeon");
		Click(Anchor + "DungeonType/Type_Boss");
		Assert.Equal("-5", Label(Anchor + "NavigatorManager/DungeonInfo/Energy"));
		Click(Anchor + "NavigatorManager/DungeonInfo/Btn_Start");
		Click(Anchor + "DungeonEnterStep/UI_Dungeon/Btn_EnterDungeon");
		Click(Anchor + "DungeonFriend/Window/Btn_Enter");
		Host.RunUntil(() => Application.loadedLevelName == "Dungeon", 10f);
		Assert.Contains("dungeon_index=10001", server.Sent("DUNGEON_BOSSDUNIN").Single());
		PlayToTheEnd();

		Assert.Contains("result=1&dungeon_index=10001", server.Sent("DUNGEON_BOSS_DUNGEONOUT").Single());
		Assert.Equal("250", Label(DungeonEnd + "ResultUI/Gold/GoldValue"));
		Assert.Equal("Secret Key", Label(DungeonEnd + "Reward/reward/RewardItem(Clone)/NameBox/value"));
		Assert.Equal(7003, WorldData.Instance.m_playerData.GetInvenItemByDataIndex(51).TableIndex);
	}

	[Fact]
	public void ASecretDungeonOpenedWithTheKeyIsListedAndEntered()
	{
		string opened = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
		StartVillage(endpoint => endpoint == "ITEM_SHOWMYINVENTORY" ? LocalServer.Answer(100, "[{\"DataIndex\":51,\"ItemIndex\":7003,\"Amount\":1}]")
			: endpoint == "SECRETDUN_SEARCHSECRET" && server.Sent("SECRETDUN_SECRETOPEN").Length == 0 ? LocalServer.Answer(100, "{\"mydun_dun\":[],\"friend_dun\":[]}")
			: endpoint == "SECRETDUN_SEARCHSECRET" ? LocalServer.Answer(100, "{\"mydun_dun\":[{\"id\":3,\"SecretIndex\":20002,\"SecretOpenTime\":\"" + opened + "\",\"clear_flag\":0}],\"friend_dun\":[]}")
			: endpoint == "DECK_GETDECKSTAT" ? DeckStat
			: endpoint == "DUNGEON_SECRETIN" ? Entered
			: LocalServer.Answer(100));
		PlayerAt(15);
		string list = Anchor + "Secret/ListPanel/";

		Click(Anchor + "MainIconUI/Btn_Dungeon");
		Click(Anchor + "DungeonType/Type_Secret");
		Assert.Equal("LV.1 ~ LV.2", Label(list + "MyDunLevel"));
		Assert.Null(GameObject.Find(list + "scrollView/UIGrid/Secret_1"));
		ClickAndWait(list + "Btn_OpenDungeon");
		Assert.Equal(Text("code.164"), Label("/Popup/MsgBox/Box/Message"));
		Assert.Null(WorldData.Instance.m_playerData.GetInvenItemByXmlIndex(7003));
		Click("/Popup/MsgBox/Box/BtnConfirm");

		Click(list + "scrollView/UIGrid/Secret_1");
		Assert.Equal("Txt_Map20002", Label(list + "Select/Name"));
		Click(list + "Btn_EnterDungeon");
		Assert.Equal("x4", Label(Anchor + "DungeonEnterStep/UI_Secret/Btn_EnterSecret/NeedEnergy"));
		Click(Anchor + "DungeonEnterStep/UI_Secret/Btn_EnterSecret");
		Host.RunUntil(() => Application.loadedLevelName == "Dungeon", 10f);

		Assert.Equal("deck_no=1&db_idx=3", server.Sent("DUNGEON_SECRETIN").Single().Split(' ')[1]);
		Assert.Equal(20002, Global.DungeonIndex);
		Assert.Equal(Define.DungeonType.SECRET, DungeonGlobal.m_gDunType);
	}

	[Fact]
	public void TheSecretDungeonListFillsItsTwentyRowsWhenTwentyFriendsHaveOneBesideThePlayers()
	{
		string opened = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
		string friends = string.Join(",", Enumerable.Range(1, 20).Select(i => "{\"id\":" + (10 + i) + ",\"OpenUserCode\":" + (100 + i) + ",\"CharID\":\"Friend" + i
			+ "\",\"Job_voc\":1,\"SecretIndex\":20002,\"SecretOpenTime\":\"" + opened + "\"}"));
		StartVillage(endpoint => endpoint == "SECRETDUN_SEARCHSECRET" ? LocalServer.Answer(100, "{\"mydun_dun\":[{\"id\":3,\"SecretIndex\":20002,\"SecretOpenTime\":\""
			+ opened + "\",\"clear_flag\":0}],\"friend_dun\":[" + friends + "]}") : LocalServer.Answer(100));
		PlayerAt(15);

		Click(Anchor + "MainIconUI/Btn_Dungeon");
		Click(Anchor + "DungeonType/Type_Secret");
		Assert.NotNull(GameObject.Find(Anchor + "Secret/ListPanel/scrollView/UIGrid/Secret_20"));
	}

	[Fact]
	public void ADayDungeonEnteredWithATicketTakesItAtItsClearAndGivesTheDaysRewards()
	{
		StartVillage(endpoint => endpoint == "ITEM_SHOWMYINVENTORY" ? LocalServer.Answer(100, "[{\"DataIndex\":61,\"ItemIndex\":9036,\"Amount\":3}]")
			: endpoint == "DECK_GETDECKSTAT" ? DeckStat
			: endpoint == "DAILY_GETDAILYIN" ? LocalServer.Answer(100, "{\"quest_info\":{\"isClear\":0}}")
			: endpoint == "DAILY_GETDAILYOUT" ? LocalServer.Answer(100, "{\"quest_info\":{\"isClear\":0},\"feather_info\":{\"GetFeather\":0,\"TotalFeather\":0},"
				+ "\"out_info\":{\"reward_item1index\":5201,\"reward_item1amount\":2,\"reward1_DataIndex\":62,\"reward_item2index\":5202,\"reward_item2amount\":1,\"reward2_DataIndex\":63}}")
			: LocalServer.Answer(100));
		PlayerAt(EventDayDungeonWindow.LIMIT_LEVEL_Daily);
		string window = Anchor + "DayDungeon/Panel/";

		Click(Anchor + "MainIconUI/Btn_Dungeon");
		Click(Anchor + "DungeonType/Type_Daily");
		Assert.Equal("0/3", Label(window + "RemainCount"));
		Assert.Equal("X3", Label(window + "TicketAmount/Label"));
		Click(window + "Btn_DeckSetting");
		ClickAndWait(Anchor + "DungeonEnterStep/UI_DayDungeon/Btn_EnterDayDungeon");
		Assert.Equal(string.Format(Text("code.230"), 1), Label("/Popup/MsgBox/Box/Message"));
		Click("/Popup/MsgBox/Box/BtnYes");
		Host.RunUntil(() => Application.loadedLevelName == "Dungeon", 10f);
		Assert.Equal("deck_no=1&difficulty=1", server.Sent("DAILY_GETDAILYIN").Single().Split(' ')[1]);
		PlayToTheEnd();

		Assert.Contains("result=1&difficulty=1", server.Sent("DAILY_GETDAILYOUT").Single());
		Assert.Equal(2, WorldData.Instance.m_playerData.GetInvenItemByXmlIndex(9036).Amount);
		Assert.Equal(2, WorldData.Instance.m_playerData.GetInvenItemByDataIndex(62).Amount);
		Assert.Equal(new[] { "Warrior Soul Stone", "Hunter Soul Stone" }, GameObject.Find(DungeonEnd + "Reward/reward").GetComponentsInChildren<UILabel>()
			.Where(label => label.name == "value").Select(label => label.text));
	}
}
