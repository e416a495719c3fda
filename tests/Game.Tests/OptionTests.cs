using System.Linq;
using SmartLocalization;
using UnityEngine;
using Xunit;

// The village's system screens as the start's village scene joins them (the options, help and
// guide, the back key, the rest mode) and the pause of a PVP fight, each request answered by the
// village tests' listener.
public partial class VillageTests
{
	const string Options = Anchor + "Option/Panel/";

	static void Key(KeyCode key) { Input.Press(key); Host.Run(1f); }

	[Fact]
	public void TheMusicSwitchIsKeptForTheNextStartAndTheLanguageChangesToKoreanAndBack()
	{
		StartVillage(endpoint => LocalServer.Answer(100));
		Click(Anchor + "MainIconUI/Btn_Setting");
		Click(Options + "Tab0/Bgm");
		Click(Options + "Btn_Close");
		Assert.False(Singleton<SoundManager>.Instance.bOnBGM);
		Assert.Equal("1,1,1,0,1,1,1,", PlayerPrefs.GetString("OPTION"));

		try
		{
			Click(Anchor + "MainIconUI/Btn_Setting");
			Click(Options + "Btn_Language");
			Click(Options + "LocalePopup/Btn_Korean");
			Assert.Equal("설정이 바뀌었습니다. 게임을 다시 시작해 주세요.", Label("/Popup/Block/Panel/ErrBox/Message"));
			Assert.Equal("ko", PlayerPrefs.GetString("Locale"));

			// a new start of the village reads the switches back; the options follow the language
			Application.LoadLevel("POPOVillage");
			Host.Run(3f);
			Assert.False(OptionManager.instance.Bgm.value);
			Click(Anchor + "MainIconUI/Btn_Setting");
			Click(Options + "Btn_Language");
			Click(Options + "LocalePopup/Btn_English");
			Assert.Equal("en", LanguageManager.Instance.LoadedLanguage);
			Assert.Equal(Text("code.362"), Label("/Popup/Block/Panel/ErrBox/Message"));
		}
		finally
		{
			LanguageManager.Instance.ChangeLanguage("en");
		}
	}

	[Fact]
	public void ASavedLowFrameChoiceIsAppliedOnTheNextStartAndKeptWhenTheOptionsClose()
	{
		StartVillage(endpoint => LocalServer.Answer(100));
		ConfigManager.writeConfigFile("0,1,1,1,1,1,1,", ConfigManager.CONFIG_LINE_DEFINE.OPTION);
		Application.LoadLevel("POPOVillage");
		Host.Run(3f);
		Assert.Equal(OptionManager.LOW_FRAME_VALUE, Application.targetFrameRate);
		Click(Anchor + "MainIconUI/Btn_Setting");
		Click(Options + "Btn_Close");
		Assert.Equal("0,1,1,1,1,1,1,", PlayerPrefs.GetString("OPTION"));
	}

	[Fact]
	public void AHelpTopicShowsItsPageAndTheGuideItsTabsPages()
	{
		StartVillage(endpoint => LocalServer.Answer(100));
		Click(Anchor + "MainIconUI/Btn_Setting");
		Click(Options + "Tabs/Btn_Tab1");
		Click(Options + "Tab1/Help/Btn_Group/Btn_5");
		Assert.Equal(Text("code.482"), Label(Options + "Tab1/Help/View/Title"));
		Assert.NotNull(GameObject.Find(Options + "Tab1/Help/View/Help_ItemStrengthen/Text"));
		Assert.Null(GameObject.Find(Options + "Tab1/Help/View/Help_CreStrengthen"));
		Click(Options + "Btn_Close");

		Click(Anchor + "MainIconUI/Btn_Guide");
		Assert.Equal("Village", Label(Anchor + "Guide/Window/Title"));
		Assert.Equal(Text("Txt_help"), Label(Anchor + "Background/BackUI/Title"));
		Click(Anchor + "Guide/Window/list_panel/Grid/Btn_02");
		Assert.Equal("Stat Gauge", Label(Anchor + "Guide/Window/Title"));
		Assert.NotNull(GameObject.Find(Anchor + "Guide/Window/Info_02/Text"));
		Assert.Null(GameObject.Find(Anchor + "Guide/Window/Info_01"));
	}

	[Fact]
	public void TheBackKeyClosesTheTopWindowAndOnTheBareVillageAsksToQuit()
	{
		StartVillage(endpoint => LocalServer.Answer(100));
		Click(Anchor + "MainIconUI/Btn_FeatherShop");
		Click(Anchor + "UIManager/FeatherShop/Btn_Guide");
		Assert.Equal("Feather Shop", Label(Anchor + "Guide/Window/Title"));

		Key(KeyCode.Escape);
		Assert.Null(GameObject.Find(Anchor + "Guide/Window"));
		Assert.NotNull(GameObject.Find(Anchor + "UIManager/FeatherShop"));
		Key(KeyCode.Escape);
		Assert.Null(GameObject.Find(Anchor + "UIManager/FeatherShop"));
		Assert.Null(GameObject.Find(Anchor + "Relax/AppExit"));

		Key(KeyCode.Escape);
		Assert.NotNull(GameObject.Find(Anchor + "Relax/AppExit"));
		Click(Anchor + "Relax/AppExit/Btn_Cancel");
		Assert.Null(GameObject.Find(Anchor + "Relax/AppExit"));
	}

	[Fact]
	public void TheRestModeDrawsForTenRestPointsAndChangesTheModeOnTheServer()
	{
		StartVillage(endpoint => endpoint == "GACHA_GACHAREST" ? LocalServer.Answer(100, "{\"ItemIndex\":5001,\"Amount\":3,\"DataIndex\":41}")
			: endpoint == "GARMUN_CHECKENERGY" ? LocalServer.Answer(100, "{\"Energy\":20,\"remain_time\":300,\"restCnt\":10}")
			: LocalServer.Answer(100));
		PlayerData player = WorldData.Instance.m_playerData;
		player.RestPoint = 20;
		Click(Anchor + "MainIconUI/Btn_Relax");
		Click(Anchor + "Relax/Select/Btn_GaCha");
		Assert.Equal("Iron Ore X3", Label(Anchor + "UIManager/ItemGachaInfo/AniBox/Name"));
		Assert.Equal(3, player.GetInvenItemByDataIndex(41).Amount);
		Assert.Equal(10, player.RestPoint);
		Click(Anchor + "UIManager/ItemGachaInfo/Btn_Ok");

		Click(Anchor + "Relax/Select/Btn_Relax");
		Assert.Equal("OTHER_MODECHANGE mode=1", server.Sent("OTHER_MODECHANGE").Single());
		Assert.True(player.RestMode);
		Assert.Equal("10/ 100", Label(Anchor + "Relax/Points"));
		Click(Anchor + "Relax/RelaxMode/Btn_Village");
		Assert.Equal("OTHER_MODECHANGE mode=0", server.Sent("OTHER_MODECHANGE").Last());
		Assert.False(player.RestMode);
		Assert.Null(GameObject.Find(Anchor + "Relax/RelaxMode"));
	}

	[Fact]
	public void AnArenaFightIsGivenUpFromItsPauseAfterItsOptionsAndLeadsBackToTheVillage()
	{
		StartVillage(endpoint => endpoint == "DECK_GETDECKSTAT"
			? DeckStat
			: endpoint == "BATTLE_SEARCHBATTLE"
			? LocalServer.Answer(100, "{\"rival_info\":{\"pos1_info\":\"char\",\"pos2_info\":\"0\",\"pos3_info\":\"0\",\"pos4_info\":\"0\","
				+ "\"char_info\":{\"job_index\":11,\"job_level\":3,\"job_value\":0},\"user_info\":{\"UserCode\":2002,\"CharID\":\"Rival\"}},"
				+ "\"feather_info\":{\"TotalFeather\":0},\"quest_info\":{\"isClear\":0}}")
			: endpoint == "BATTLE_RESULT"
			? LocalServer.Answer(100, "{\"Battle_point\":{\"beforePoint\":1000,\"acquirePoint\":-20,\"victories\":0,\"victory_point\":0}}")
			: LocalServer.Answer(100));
		WorldData.Instance.m_playerData.VillageLevel = EventPetBattle.LIMIT_LEVEL_PVP;
		Click(Anchor + "MainIconUI/Btn_Colosseum");
		Click(Anchor + "Colosseum/PanelColosseum/PVP_Info/Btn_Search");
		Host.RunUntil(() => Application.loadedLevelName == "Colosseum", 20f);
		Host.Run(3f);

		Click("/UI Root (2D)/DUN_UI/PauseBtn");
		Click("/UI Root (2D)/DUN_UI/PausePopup/Btn_Setting");
		Assert.NotNull(GameObject.Find("/UI Root (2D)/UICamera/Option/Panel"));
		Click("/UI Root (2D)/UICamera/Option/Panel/Btn_Close");
		Click("/UI Root (2D)/DUN_UI/PausePopup/Btn_GiveUp");
		Assert.Equal(Text("code.380"), Label("/Popup/MsgBox/Box/Message"));
		Assert.Empty(server.Sent("BATTLE_RESULT"));

		Click("/Popup/MsgBox/Box/BtnYes");
		Assert.True(Host.RunUntil(() => Application.loadedLevelName == "POPOVillage", 20f));
		Assert.EndsWith("rival_UserCode=2002", server.Sent("BATTLE_RESULT").Single());
	}
}
