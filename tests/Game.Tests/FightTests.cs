using System.Linq;
using UnityEngine;
using Xunit;

// A dungeon played by hand, its pause and its defeat, and the arena window's other buttons, as the
// start's village and dungeon scenes join them, each request answered by the village tests' listener.
public partial class VillageTests
{
	const string Hud = "/UI Root (2D)/Camera/Anchor/DungeonUI/";

	// the answers a first stage needs: a level 5 warrior alone in the deck, the entry and the end
	static string Fight(string endpoint)
	{
		return endpoint == "JOB_JOBINFO"
			? LocalServer.Answer(100, "[{\"Job_voc\":1,\"JobIndex\":1,\"JobLevel\":5,\"JobMaxLevel\":50,\"JobExp\":0,\"Job_value\":1}]")
			: endpoint == "DECK_GETDECKSTAT"
			? DeckStat
			: endpoint == "DUNGEON_DUNGEONIN"
			? Entered
			: endpoint == "DUNGEON_DUNGEONOUT"
			? LocalServer.Answer(100, "{\"exp_info\":{\"Level\":1,\"Exp\":0,\"JobLevel\":1,\"JobExp\":0,\"JobLevelMaxExp\":100},"
				+ "\"dungeon_reward\":{\"DRT_RewCExp\":0,\"DRT_RewMoney\":0,\"DRT_RewItem\":0,\"DRT_RewCard\":0},\"quest_clear\":{\"isClear\":0},\"daily_quest\":{\"isClear\":0}}")
			: LocalServer.Answer(100);
	}

	// the village of a logged-in player, whose cleared tutorials the guide fetches before an entry goes on
	void StartFight(System.Func<string, string> answer)
	{
		Login.UserCode = 1;
		StartVillage(answer);
	}

	// stage 1-1 entered from the village's dungeon button, the run count chosen by runs in its entry
	// step and the potions by potions in its helper choice, played on auto up to its monsters
	void EnterFirstStage(System.Action runs = null, System.Action potions = null)
	{
		WorldData.Instance.m_playerData.m_petInvenData.SlotCount = 30;
		DungeonGlobal.DUNGEONAUTO = true;
		DungeonGlobal.Half_Auto = false;
		Click(Anchor + "MainIconUI/Btn_Dungeon");
		Click(Anchor + "DungeonType/Type_Normal");
		Click(Anchor + "DungeonInfo/Info/Btn_Start");
		if (runs != null) runs();
		Click(Anchor + "DungeonEnterStep/UI_Dungeon/Btn_EnterDungeon");
		// a single run takes the helper the list offers
		if (!Global.isContinuousMode()) Click(Anchor + "DungeonFriend/Window/FriendList/UIGrid/Friend_1");
		if (potions != null) potions();
		Click(Anchor + "DungeonFriend/Window/Btn_Enter");
		// the boss's entrance over, when the auto button takes taps again
		Assert.True(Host.RunUntil(() => Global.Dungeon_Start && DungeonGlobal.Monsters.Count > 0
			&& GameObject.Find(Hud + "MainUI/Auto").GetComponent<UIButtonMessage>().enabled, 60f));
		Login.UserCode = 0;
	}

	[Fact]
	public void ByHandTheHeroTargetsATouchedMonsterUsesItsSkillAndTheRageWithThePotionsOnAndThePauseLeaves()
	{
		StartFight(Fight);
		EnterFirstStage(potions: () =>
		{
			PlayerData player = WorldData.Instance.m_playerData;
			player.GoldPotion = player.ExpPotion = player.SpeedPotion = 1;
			Click(Anchor + "DungeonFriend/Window/BuffItem/Btn_AllUse");
		});
		Assert.EndsWith("gold_div=1&exp_div=1&speed_div=1", server.Sent("DUNGEON_DUNGEONIN").Single());
		Assert.NotNull(GameObject.Find(Hud + "IC_BUFF_GOLD"));

		// auto off: the hero stops choosing targets, and a touch on a monster makes it the target
		Click(Hud + "MainUI/Auto");
		Assert.False(DungeonGlobal.DUNGEONAUTO);
		Assert.Null(GameObject.Find(Hud + "MainUI/Auto/AUTO"));
		GameObject monster = DungeonGlobal.Monsters.Last(m => m != null);
		Collider body = monster.GetComponent<Collider>();
		Input.Touch(() => Camera.main.WorldToScreenPoint(body.bounds.center + Vector3.up * body.bounds.extents.y));
		Host.Frame();
		Host.Frame();
		Assert.Same(monster, DungeonGlobal.P_CTR.getTARGET());

		// at the target, the skill button spends the skill's mana; the full rage gauge's icon empties it
		Assert.True(Host.RunUntil(() => DungeonGlobal.P_CTR.STATE == Player_STATE.Attack, 30f));
		int mana = DungeonGlobal.P_CTR.NOW_MP;
		Click(Hud + "MainUI/User/SK1");
		Assert.True(Host.RunUntil(() => DungeonGlobal.P_CTR.NOW_MP < mana, 10f));
		DungeonGlobal.GainAngryPoint = DungeonGlobal.ANG_MAX_POINT;
		Host.Run(0.5f);
		UICamera.Click(GameObject.Find(Hud + "MainUI/Angry/Point/Back"));
		Assert.Equal(0, DungeonGlobal.GainAngryPoint);
		Assert.NotNull(GameObject.Find(Hud + "AngryUI"));
		Assert.True(Host.RunUntil(() => GameObject.Find(Hud + "AngryUI") == null, 10f));

		// the pause stops the fight; its exit goes back to the village
		Click(Hud + "MainUI/Pause");
		Assert.NotNull(GameObject.Find("/UI Root (2D)/DUN_UI/PausePopup"));
		Assert.Equal(0f, Time.timeScale);
		Click("/UI Root (2D)/DUN_UI/PausePopup/Btn_Exit");
		Assert.True(Host.RunUntil(() => Application.loadedLevelName == "POPOVillage", 20f));
	}

	[Fact]
	public void ADefeatReportsTheFailureAndItsTeamButtonOpensThePetInventory()
	{
		StartFight(Fight);
		EnterFirstStage();
		DungeonGlobal.P_CTR.NOW_HP = 0;
		Assert.True(Host.RunUntil(() => GameObject.Find(Hud + "EndDisplay/looseMovebtn/TeamSTR") != null && server.Sent("DUNGEON_DUNGEONOUT").Length > 0, 20f));

		Assert.StartsWith("DUNGEON_DUNGEONOUT clear_code=2&dungeon_index=1", server.Sent("DUNGEON_DUNGEONOUT").Single());
		Click(Hud + "EndDisplay/looseMovebtn/TeamSTR");
		Assert.True(Host.RunUntil(() => Application.loadedLevelName == "POPOVillage" && EventPetInven.ep != null && EventPetInven.ep.Menu_CreInven.activeInHierarchy, 30f));
		Assert.Equal(Define.DUNGEON_START.NONE, DungeonGlobal.gLastStart);
	}

	[Fact]
	public void ADeathInRepeatedRunsEntersAgainAndARefusedEntryShowsTheServersCode()
	{
		int entries = 0;
		StartFight(endpoint => endpoint == "DUNGEON_DUNGEONIN" && ++entries > 1 ? LocalServer.Answer(101) : Fight(endpoint));
		EnterFirstStage(() =>
		{
			PlayerData player = WorldData.Instance.m_playerData;
			player.VillageLevel = EventDungeon.LIMIT_LEVEL_CONTINUOUS;
			player.Gold = 1000;
			player.Energy = 25;
			Click(Anchor + "MainIconUI/Btn_Dungeon/Conti/Five");
		});
		Assert.True(Global.isContinuousMode());

		DungeonGlobal.P_CTR.NOW_HP = 0;
		Assert.True(Host.RunUntil(() => server.Sent("DUNGEON_DUNGEONIN").Length == 2 && GameObject.Find("/Popup/MsgBox/Box") != null
			&& Label("/Popup/MsgBox/Box/Message") == ResponseCode.getMessage(101), 20f));
		Assert.Equal("Dungeon", Application.loadedLevelName);
		Global.Continuous_Count = -1;
	}

	[Fact]
	public void TheArenasRankRewardsOpenAndCloseAndTheDecksSearchGivesTheKeyBackWithoutARival()
	{
		StartVillage(endpoint => endpoint == "BATTLE_SEARCHBATTLE"
			? LocalServer.Answer(100, "{\"feather_info\":{\"TotalFeather\":0},\"quest_info\":{\"isClear\":0}}")
			: LocalServer.Answer(100));
		WorldData.Instance.m_playerData.VillageLevel = EventPetBattle.LIMIT_LEVEL_PVP;
		Click(Anchor + "MainIconUI/Btn_Colosseum");

		Click(Anchor + "Colosseum/PanelColosseum/Btn_RankReward");
		Assert.NotNull(GameObject.Find(Anchor + "Colosseum/PanelColosseum/RankReward"));
		Click(Anchor + "Colosseum/PanelColosseum/RankReward/Btn_Close");
		Assert.Null(GameObject.Find(Anchor + "Colosseum/PanelColosseum/RankReward"));

		Click(Anchor + "Colosseum/PanelColosseum/Btn_Deck");
		Click(Anchor + "DungeonEnterStep/UI_PVP/Btn_Search");
		Assert.True(Host.RunUntil(() => server.Sent("BATTLE_RECOVERBATTLEKEY").Length == 1, 10f));
		Assert.Equal("POPOVillage", Application.loadedLevelName);
	}
}
