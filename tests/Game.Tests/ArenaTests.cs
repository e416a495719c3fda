using System.Linq;
using UnityEngine;
using Xunit;

// The village's arena window as the start's village scene joins it, each request answered by the
// local listener of the village tests.
public partial class VillageTests
{
	[Fact]
	public void TheArenasSearchFightsTheRivalTheServerAnsweredWithTheDeckAndLeadsBackToTheVillage()
	{
		// a level 5 warrior with the hero alone in the deck
		StartVillage(endpoint => endpoint == "JOB_JOBINFO"
			? LocalServer.Answer(100, "[{\"Job_voc\":1,\"JobIndex\":1,\"JobLevel\":5,\"JobMaxLevel\":50,\"JobExp\":0,\"Job_value\":1}]")
			: endpoint == "DECK_GETDECKSTAT"
			? DeckStat
			: endpoint == "BATTLE_SEARCHBATTLE"
			? LocalServer.Answer(100, "{\"rival_info\":{\"pos1_info\":\"0\",\"pos2_info\":\"char\",\"pos3_info\":\"0\",\"pos4_info\":\"0\","
				+ "\"char_info\":{\"job_index\":11,\"job_level\":3,\"job_value\":0},\"user_info\":{\"UserCode\":2002,\"CharID\":\"Rival\"}},"
				+ "\"feather_info\":{\"TotalFeather\":0},\"quest_info\":{\"isClear\":0}}")
			: endpoint == "BATTLE_RESULT"
			? LocalServer.Answer(100, "{\"Battle_point\":{\"beforePoint\":1000,\"acquirePoint\":20,\"victories\":1,\"victory_point\":0}}")
			: LocalServer.Answer(100));
		WorldData.Instance.m_playerData.VillageLevel = EventPetBattle.LIMIT_LEVEL_PVP;

		Click(Anchor + "MainIconUI/Btn_Colosseum");
		Click(Anchor + "Colosseum/PanelColosseum/PVP_Info/Btn_Search");
		Host.RunUntil(() => GameObject.Find("/UI Root (2D)/UICamera/PVPUI/EnemyName") is GameObject name && name.GetComponent<UILabel>().text != "", 20f);

		Assert.Single(server.Sent("BATTLE_GETMYBATTLEKEY"));
		Assert.Equal("Colosseum", Application.loadedLevelName);
		Assert.Equal("Rival", Label("/UI Root (2D)/UICamera/PVPUI/EnemyName"));
		Assert.Equal(2002, ColGlobal.rivalData.UserCode);
		// the hero of the deck's first place against the rival's hunter at its second
		Assert.NotNull(GameObject.Find("/ColGlobal/My_Position/MY_0"));
		Assert.Null(GameObject.Find("/ColGlobal/My_Position/MY_1"));
		Assert.Equal("LV 3", Label("/UI Root (2D)/UICamera/PVPUI/HUDList/Em1/Icon/Label"));

		// the fight's result against that rival, and the way back to the village
		Assert.True(Host.RunUntil(() => GameObject.Find("/UI Root (2D)/UICamera/PVPUI/ResultPanel") != null, 400f));
		Assert.EndsWith("rival_UserCode=2002", server.Sent("BATTLE_RESULT").Single());
		Click("/UI Root (2D)/UICamera/PVPUI/ResultPanel/Btn_Exit");
		Assert.True(Host.RunUntil(() => Application.loadedLevelName == "POPOVillage", 20f));
	}
}
