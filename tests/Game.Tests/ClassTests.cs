using System.Linq;
using UnityEngine;
using Xunit;

// The class window, the stat gauge and the formation scrolls as the start's village scene joins
// them, each request answered by the village tests' listener.
public partial class VillageTests
{
	const string ClassWindow = Anchor + "UIManager/CharManager/char_window/";
	const string Formation = Anchor + "Formation/";

	static string SpriteOf(string path) { return GameObject.Find(path).GetComponent<UISprite>().spriteName; }

	[Fact]
	public void AClassMadeFromItsSoulStonesIsPlayedAndARowPlaysItsClassAgain()
	{
		int creates = 0;
		StartVillage(endpoint => endpoint == "JOB_JOBINFO" ? LocalServer.Answer(100, "[{\"Job_voc\":1,\"Job_value\":1,\"JobLevel\":3,\"JobMaxLevel\":15}]")
			: endpoint == "ITEM_SHOWMYINVENTORY" ? LocalServer.Answer(100, "[{\"DataIndex\":21,\"ItemIndex\":5202,\"Amount\":14}]")
			: endpoint == "JOB_JOBCREATE" && creates++ == 0 ? LocalServer.Answer(142)
			: endpoint == "JOB_JOBCREATE" ? LocalServer.Answer(100, "{\"job_index\":11,\"job_info\":{\"Job_value\":0},\"soulstone_info\":[{\"5201Amount\":0,\"5202Amount\":4,\"5203Amount\":0,\"5204Amount\":0,\"5205Amount\":0,\"5206Amount\":0}]}")
			: endpoint == "JOB_JOBCHANGE" ? LocalServer.Answer(100, "[{\"Job_voc\":1,\"Job_value\":1,\"JobLevel\":3,\"JobExp\":0,\"slot_weapon1\":0,\"slot_armor1\":0,\"slot_ability1\":0}]")
			: LocalServer.Answer(100));
		LobbyCreature hero = GameObject.Find("/UI Root (2D)/Camera_1/Lobby/CharacterModel").GetComponent<LobbyCreature>();
		Click(Anchor + "MainIconUI/Btn_Character");

		// the mage without its stones: the server's 142 is the offer of the day dungeon
		Click(ClassWindow + "Grid/Job3/Btn_Evolution/Box_Title");
		Click("/Popup/MsgBox/Box/BtnYes");
		Assert.Equal("JOB_JOBCREATE job_kind=3", server.Sent("JOB_JOBCREATE").Single());
		Assert.Equal(Text("code.199"), Label("/Popup/MsgBox/Box/Message"));
		Click("/Popup/MsgBox/Box/BtnNo");
		Assert.Equal("char_empty", SpriteOf(ClassWindow + "Grid/Job3/Ing"));

		// the hunter for ten of its fourteen stones, played from then on
		Click(ClassWindow + "Grid/Job2/Btn_Evolution/Box_Title");
		Click("/Popup/MsgBox/Box/BtnYes");
		Assert.Equal("JOB_JOBCREATE job_kind=2", server.Sent("JOB_JOBCREATE").Last());
		Assert.Null(GameObject.Find("/Popup/MsgBox/Box"));
		Assert.Equal("4", Label(ClassWindow + "SoulStone/SoulStone_Hunt/Count"));
		Assert.Equal(Text("code.194"), Label(ClassWindow + "Grid/Job2/Name"));
		Assert.Equal("char_use_en", SpriteOf(ClassWindow + "Grid/Job2/Ing"));
		Assert.Equal("char_change_en", SpriteOf(ClassWindow + "Grid/Job1/Ing"));
		Assert.Equal("Hunter", hero.GetTargetModel().name);

		// the warrior's row plays the warrior again
		Click(ClassWindow + "Grid/Job1");
		Click("/Popup/MsgBox/Box/BtnYes");
		Assert.Equal("JOB_JOBCHANGE job_index=2", server.Sent("JOB_JOBCHANGE").Single());
		Assert.Equal("char_use_en", SpriteOf(ClassWindow + "Grid/Job1/Ing"));
		Assert.Equal("char_change_en", SpriteOf(ClassWindow + "Grid/Job2/Ing"));
		Assert.Equal("Warrior", hero.GetTargetModel().name);
	}

	[Fact]
	public void StatScrollsSpentOnAGaugeRaiseItsLevel()
	{
		StartVillage(endpoint => endpoint == "ITEM_SHOWMYINVENTORY" ? LocalServer.Answer(100, "[{\"DataIndex\":31,\"ItemIndex\":7100,\"Amount\":12}]")
			: endpoint == "DECK_GETDECKSTAT" ? LocalServer.Answer(100, "{\"pos1_info\":\"char\",\"pos2_info\":\"0\",\"pos3_info\":\"0\",\"pos4_info\":\"0\",\"char_info\":{\"scroll1\":8}}")
			: LocalServer.Answer(100));
		string gauge = Anchor + "UIManager/StatGuage/";
		Click(Anchor + "MainIconUI/Btn_Formation");
		Click(Formation + "Btn_StatGuage");
		Assert.Equal("12", Label(gauge + "Scroll_Count/BG_Count/Label_Count"));
		Assert.Equal("8 / 10", Label(gauge + "GroupItem/HP/Bg_Number/Label_Number"));

		Click(gauge + "GroupItem/HP/Btn_Plus");
		Assert.Equal("9 / 10", Label(gauge + "Panel(StatGuagePopup)/Power_Count/Label"));
		Click(gauge + "Panel(StatGuagePopup)/BG_Muti/Btn_Max");
		Assert.Equal("2", Label(gauge + "Panel(StatGuagePopup)/BG_Muti/BG_Amount/Amount"));
		Click(gauge + "Panel(StatGuagePopup)/Btn/Btn_OK");
		Assert.Empty(server.Sent("OTHER_SETPOSITIONSTRENGTHEN"));
		// a second tap before the answer sends nothing more
		UICamera.Click(GameObject.Find(gauge + "Panel(StatGuagePopup)/Btn/Btn_OK"));
		Click(gauge + "Panel(StatGuagePopup)/Btn/Btn_OK");

		Assert.Equal("OTHER_SETPOSITIONSTRENGTHEN amount=2&part=1", server.Sent("OTHER_SETPOSITIONSTRENGTHEN").Single());
		Assert.Null(GameObject.Find(gauge + "Panel(StatGuagePopup)"));
		Assert.Equal("10", Label(gauge + "Scroll_Count/BG_Count/Label_Count"));
		Assert.Equal("2", Label(gauge + "GroupItem/HP/Bg_Level/Label_Level"));
		Assert.Equal("0 / 20", Label(gauge + "GroupItem/HP/Bg_Number/Label_Number"));
		Assert.Equal(string.Format(Text("code.576"), 2), Label(gauge + "GroupLabel/HP/Label"));
	}

	[Fact]
	public void AFormationScrollChosenForAnOpenPlaceIsEquipped()
	{
		StartVillage(endpoint => endpoint == "OTHER_GETMYSCROLL" ? LocalServer.Answer(100, "[{\"scroll_type\":1,\"DataIndex\":41,\"Amount\":99},{\"scroll_type\":4,\"DataIndex\":44,\"Amount\":99}]")
			: endpoint == "OTHER_EQUIPSCROLL2" ? LocalServer.Answer(100, "[{\"scroll1\":44,\"scroll1_amount\":99,\"scroll1_index\":5104,\"scroll2\":0,\"scroll2_amount\":0,\"scroll2_index\":0}]")
			: LocalServer.Answer(100));

		Click(Anchor + "MainIconUI/Btn_Formation");
		Assert.Single(server.Sent("OTHER_GETMYSCROLL"));
		Assert.Equal("99", Label(Formation + "InvenSlot/Scroll4/Amount"));
		Assert.Equal("0", Label(Formation + "InvenSlot/Scroll2/Amount"));
		Assert.Null(GameObject.Find(Formation + "EquipSlot/Slot1/Cover"));
		Assert.NotNull(GameObject.Find(Formation + "EquipSlot/Slot2/Cover"));

		Click(Formation + "EquipSlot/Slot1");
		Assert.NotNull(GameObject.Find(Formation + "InvenSlot/Scroll4/ClickWait"));
		Click(Formation + "InvenSlot/Scroll4");
		Click("/Popup/MsgBox/Box/BtnYes");

		Assert.Equal("OTHER_EQUIPSCROLL2 item_index=44&division=1", server.Sent("OTHER_EQUIPSCROLL2").Single());
		Assert.Equal("IC_IT_HPSCROLL", SpriteOf(Formation + "EquipSlot/Slot1/Icon"));
		Assert.NotNull(GameObject.Find(Formation + "EquipSlot/Slot1/Equip"));
		Assert.NotNull(GameObject.Find(Formation + "InvenSlot/Scroll4/Equip"));
		Assert.Equal(string.Format(Text("code.320"), Text("code.296"), 99), Label(Formation + "Desc/Label"));
		// the circle's effect uncovers the equipped kind when it ends
		Click("/Popup/MsgBox/Box/BtnConfirm");
		Host.Run(1f);
		Assert.Null(GameObject.Find(Formation + "InvenSlot/Scroll4/DarkCover"));
		Assert.NotNull(GameObject.Find(Formation + "InvenSlot/Scroll1/DarkCover"));
	}
}
