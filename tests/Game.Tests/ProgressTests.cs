using System;
using System.Linq;
using UnityEngine;
using Xunit;

// A player's progress as the start's scenes join them: the stage a dungeon's end clears opens the
// daily quests, the level its experience reaches shows again after logging out and in, and an entry
// without the energy is refused; each request answered by the village tests' listener as the server
// stand-in keeps the account.
public partial class VillageTests
{
	// the village of a logged-in player (whose cleared tutorials the entry's guide fetches), with room
	// for a dungeon's finds and the hero alone in its deck, answer giving the other requests' answers
	PlayerData DungeonVillage(Func<string, string> answer)
	{
		Login.UserCode = 1;
		StartVillage(endpoint => endpoint == "DECK_GETDECKSTAT"
			? DeckStat
			: answer(endpoint));
		PlayerData player = WorldData.Instance.m_playerData;
		player.m_petInvenData.SlotCount = 30;
		return player;
	}

	[Fact]
	public void ClearingTheEighthStageOpensTheDailyQuestsAndItsLevelStaysAfterANewLogin()
	{
		// the account as the server keeps it: its level and last cleared stage, which the eighth
		// stage's clear raises with 150 experience, as the end answers it
		int level = 1, cleared = 7;
		string End()
		{
			level = 2;
			cleared = 8;
			return LocalServer.Answer(100, "{\"exp_info\":{\"Level\":2,\"Exp\":150,\"JobLevel\":2,\"JobExp\":150,\"JobLevelMaxExp\":200},"
				+ "\"dungeon_reward\":{\"DRT_RewCExp\":150,\"DRT_RewMoney\":250,\"DRT_RewItem\":0,\"DRT_RewCard\":0},\"quest_clear\":{\"isClear\":0},\"daily_quest\":{\"isClear\":0},\"quest_info\":{\"isClear\":0}}");
		}
		PlayerData player = DungeonVillage(endpoint => endpoint == "DUNGEON_DUNGEONIN"
			? Entered
			: endpoint == "DUNGEON_DUNGEONOUT" ? End()
			: endpoint == "QUEST_SHOWMYDAILYQUEST"
			? LocalServer.Answer(100, "[{\"QM_Index\":1001,\"QM_Group\":3,\"QM_Kind\":1,\"QM_Count\":5,\"no_cnt\":1,\"complete\":0}]")
			: endpoint == "SYSTEM_LOGIN_"
			? LocalServer.Answer(100, "{\"result_array\":{\"UserCode\":1,\"token\":\"t1\",\"char\":1,\"tutorial_cnt\":1,\"today_present\":1},"
				+ "\"resultMyInfo\":[{\"CharID\":\"Hero\",\"inven_cnt\":12,\"GarmunLevel\":" + level + ",\"LastClearDunIndex1\":" + cleared + "}],\"resultCharMyInfo\":[{\"Job_voc\":1,\"Job_value\":1}]}")
			: LocalServer.Answer(100));
		player.LastClearDunIndex = cleared;
		// a warrior the hero's table row is found for, and auto play off
		CharJobData job = player.m_charData.GetCurJobData();
		job.isHaved = true;
		job.SetTableIndex();
		DungeonGlobal.DUNGEONAUTO = false;
		DungeonGlobal.Half_Auto = true;
		Click(Anchor + "MainIconUI/Btn_Quest");
		Click(Anchor + "Quest/PanelQuest/Quest Log/Btn_Quest2");
		Assert.Equal(Text("code.570"), Label("/Popup/MsgBox/Box/Message"));
		Click("/Popup/MsgBox/Box/BtnConfirm");
		Click(Anchor + "Background/BackUI/Btn_Back");

		// the next stage, the eighth, played to its clear
		Click(Anchor + "MainIconUI/Btn_Dungeon");
		Click(Anchor + "DungeonType/Type_Normal");
		Click(Anchor + "DungeonInfo/MapList/UIGrid/Stage8");
		Click(Anchor + "DungeonInfo/Info/Btn_Start");
		Click(Anchor + "DungeonEnterStep/UI_Dungeon/Btn_EnterDungeon");
		Click(Anchor + "DungeonFriend/Window/Btn_Enter");
		Assert.True(Host.RunUntil(() => Application.loadedLevelName == "Dungeon" && Global.Dungeon_Start, 20f));
		Assert.Contains("dungeon_index=8", server.Sent("DUNGEON_DUNGEONIN").Single());
		// half auto, then full auto
		Click("/UI Root (2D)/Camera/Anchor/DungeonUI/MainUI/Auto");
		Click("/UI Root (2D)/Camera/Anchor/DungeonUI/MainUI/Auto");
		Assert.True(Host.RunUntil(() => GameObject.Find("/UI Root (2D)/Camera/Anchor/DungeonUI/TouchPopup") != null, 300f));
		Click("/UI Root (2D)/Camera/Anchor/DungeonUI/TouchPopup");
		Click("/UI Root (2D)/Camera/Anchor/DungeonUI/EndDisplay/MoveBtn/GoVillage");
		Assert.True(Host.RunUntil(() => GameObject.Find(Anchor + "MainIconUI/Btn_Quest") != null, 20f));
		Host.Run(3f);
		Assert.Equal("2", Label(Anchor + "MainIconUI/Profile/Level"));

		Click(Anchor + "MainIconUI/Btn_Quest");
		Click(Anchor + "Quest/PanelQuest/Quest Log/Btn_Quest2");
		Assert.Equal("1/5", Label(Anchor + "Quest/PanelQuest/DailyQuestList/Quest_1/BG_Info/QuestInfo"));
		Click(Anchor + "Background/BackUI/Btn_Back");

		// logged out from the options, and in again
		Click(Anchor + "MainIconUI/Btn_Setting");
		Click(Anchor + "Option/Panel/Tabs/Btn_Tab2");
		Click(Anchor + "Option/Panel/Tab2/Btn_Logout");
		// the next start of the game, whose server and language were chosen before
		PlayerPrefs.SetInt("ServerIndex", 2);
		PlayerPrefs.SetString("Locale", "en");
		Application.LoadLevel("Login");
		Assert.True(Host.RunUntil(() => GameObject.Find("/Login/Patcher") == null && GameObject.Find("/Login/PanelLogin") != null, 10f));
		Type("/Login/PanelLogin/InputID", "hero01");
		Type("/Login/PanelLogin/InputPassword", "secret1");
		Click("/Login/PanelLogin/BtnLogin");
		Assert.True(Host.RunUntil(() => GameObject.Find(Anchor + "MainIconUI/Profile/Level") != null, 30f));
		Host.Run(3f);
		Assert.Equal("2", Label(Anchor + "MainIconUI/Profile/Level"));
		Assert.Equal(8, player.LastClearDunIndex);
		Login.UserCode = 0;
	}

	[Fact]
	public void AnEntryRefusedForTooLittleEnergyShowsTheGamesMessageAndTakesNone()
	{
		PlayerData player = DungeonVillage(endpoint => endpoint == "DUNGEON_DUNGEONIN" ? LocalServer.Answer(101) : LocalServer.Answer(100));
		player.Energy = 3;
		Click(Anchor + "MainIconUI/Btn_Dungeon");
		Click(Anchor + "DungeonType/Type_Normal");
		Click(Anchor + "DungeonInfo/Info/Btn_Start");
		Click(Anchor + "DungeonEnterStep/UI_Dungeon/Btn_EnterDungeon");
		ClickAndWait(Anchor + "DungeonFriend/Window/Btn_Enter");
		Host.Run(3f);

		Assert.Equal("Error : 101", Label("/Popup/MsgBox/Box/Message"));
		Assert.Equal("POPOVillage", Application.loadedLevelName);
		Assert.Equal(3, player.Energy);
		Login.UserCode = 0;
	}
}
