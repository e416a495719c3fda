using System.Linq;
using UnityEngine;
using Xunit;

// The skill window, opened from the hero's details in the pet inventory, and the combo skill book,
// opened from the pet collection, as the start's village scene joins them, each request answered
// by the village tests' listener.
public partial class VillageTests
{
	const string SkillWindow = Anchor + "UIManager/SkillStrengthen/";
	const string SkillBook = Anchor + "SkillBook/Book/";

	[Fact]
	public void AHerosSkillLevelledTakesItsStonesAndItsResetGivesThemBack()
	{
		// Only the endpoints this flow reaches get a body: five attack stones held, a level-up
		// answer that sets the gold to 500 and the skill to +1, and a reset answer of ret1Cnt 2.
		StartVillage(endpoint => endpoint == "DECK_GETDECKSTAT" ? DeckStat
			: endpoint == "JOB_JOBINFO" ? LocalServer.Answer(100, "[{\"Job_voc\":1,\"JobIndex\":2,\"Job_value\":1,\"JobStrengthen\":0,\"JobLevel\":1,\"JobMaxLevel\":15,\"JobExp\":0,\"passive_strengthen\":0,\"skill1_strengthen\":0,\"skill2_strengthen\":0}]")
			: endpoint == "ITEM_SHOWMYINVENTORY" ? LocalServer.Answer(100, "[{\"DataIndex\":31,\"ItemIndex\":5301,\"Amount\":5}]")
			: endpoint == "OTHER_SKILLSTRENGTHEN" ? LocalServer.Answer(100, "{\"strengthen_info\":{\"GarmunMoney\":500,\"Strengthen\":1},\"quest_info\":{\"isClear\":0}}")
			: endpoint == "OTHER_SKILLCLEAR" ? LocalServer.Answer(100, "{\"retCode\":1,\"ret1Cnt\":2,\"DataIndex\":31}")
			: LocalServer.Answer(100));
		Click(Anchor + "MainIconUI/Btn_PetInven");
		Click(Anchor + "PetInven/CreInvenUI/TeamManager/Basic_UI/Btn_Info");
		Click(Anchor + "PetInven/CreInvenUI/TeamManager/DetailInfoBtn/Btn_SkillUp");
		// The second row of the window is the one sent as skill_index=1 in the requests asserted
		// below.
		string skill = SkillWindow + "HaveSkillList/INFO_SK2/";
		string name = XMLSingleton.Instance.FindSkillList(1001).name;
		Assert.Equal("+0 " + name, Label(skill + "SK_Name"));
		// Level +1 costs 1500 gold and 2 stones, and 5 stones are held before it.
		Assert.Equal("1500", Label(skill + "G_NeedMoney/NeedMoneyValue"));
		Assert.Equal("X 2", Label(skill + "G_NeedDol/NeedDolValue"));
		Assert.Equal("5", Label(SkillWindow + "HaveSkillStone/ATKStone/Value"));

		Click(skill + "Btn_SkillUp");
		Click("/Popup/MsgBox/Box/BtnYes");

		Assert.True(Host.RunUntil(() => Label("/Popup/MsgBox/Box/Message") == Text("code.269"), 10f));
		// The hero's skill goes as isChar=1 and division=1, and exactly one request is sent.
		Assert.Equal("OTHER_SKILLSTRENGTHEN isChar=1&division=1&skill_index=1", server.Sent("OTHER_SKILLSTRENGTHEN").Single());
		Assert.Equal("+1 " + name, Label(skill + "SK_Name"));
		// The 2 stones are taken locally: 5 - 2 = 3.
		Assert.Equal("3", Label(SkillWindow + "HaveSkillStone/ATKStone/Value"));
		// The gold is the answer's GarmunMoney of 500, not a local subtraction from the gold held.
		Assert.Equal(500, WorldData.Instance.m_playerData.Gold);

		Click("/Popup/MsgBox/Box/BtnConfirm");
		Click(skill + "Btn_SkillReset");
		// The reset box names the 2 stones the level took, before any reset request is sent.
		Assert.Equal("2 " + Text("code.210"), Label(Anchor + "UIManager/SkillResetMsgBox/StoneCount"));
		Click(Anchor + "UIManager/SkillResetMsgBox/Btn_Reset");

		Assert.True(Host.RunUntil(() => GameObject.Find(Anchor + "UIManager/SkillResetMsgBox") == null, 10f));
		Assert.Equal("OTHER_SKILLCLEAR isChar=1&division=1&skill_index=1", server.Sent("OTHER_SKILLCLEAR").Single());
		Assert.Equal("+0 " + name, Label(skill + "SK_Name"));
		// The reset gives the 2 stones back: 3 + 2 = 5.
		Assert.Equal("5", Label(SkillWindow + "HaveSkillStone/ATKStone/Value"));
	}

	[Fact]
	public void AComboSkillLevelledFromTheBookShowsItsLevelAndOneMoreWithTooFewStonesIsRefused()
	{
		// The answer's GarmunMoney of 25500 is the 30000 set below less the 4500 the book shows.
		StartVillage(endpoint => endpoint == "ITEM_SHOWMYINVENTORY" ? LocalServer.Answer(100, "[{\"DataIndex\":31,\"ItemIndex\":5301,\"Amount\":10}]")
			: endpoint == "OTHER_LINKSKILLSTRENGTHEN" ? LocalServer.Answer(100, "{\"GarmunMoney\":25500,\"Strengthen\":1}")
			: LocalServer.Answer(100));
		// what the login of a village level 50 player with 30,000 gold who found combo skill 9001 brings
		PlayerData player = WorldData.Instance.m_playerData;
		// Set after StartVillage and before the collection opens, so the book reads these values
		// when it is built.
		player.VillageLevel = 50;
		player.Gold = 30000;
		player.m_comboSkillData.SetComboSkillData(SimpleJSON.JSON.Parse("[{\"RewardIndex\":9001,\"Strengthen\":0}]"));

		Click(Anchor + "MainIconUI/Btn_Collection");
		Click(Anchor + "Collection/Collect/Btn_SkillBook");
		string row = SkillBook + "List/Grid/item0/";
		Assert.Equal("1 / 1", Label(SkillBook + "Count"));
		Assert.Equal("No. 1 " + XMLSingleton.Instance.FindSkillList(9001).name, Label(row + "Number"));
		// Level 1 costs 4500 gold and 8 stones, and 10 stones are held.
		Assert.Equal("LV.0", Label(row + "Btn_LevelUp/Level"));
		Assert.Equal("4500", Label(row + "Btn_LevelUp/Info/Money"));
		Assert.Equal("X8", Label(row + "Btn_LevelUp/Info/StoneCount"));

		Click(row + "Btn_LevelUp");
		Click("/Popup/MsgBox/Box/BtnYes");

		Assert.True(Host.RunUntil(() => Label("/Popup/MsgBox/Box/Message") == Text("code.269"), 10f));
		Assert.Equal("OTHER_LINKSKILLSTRENGTHEN div=9001", server.Sent("OTHER_LINKSKILLSTRENGTHEN").Single());
		Assert.Equal("LV.1", Label(row + "Btn_LevelUp/Level"));
		// The next level's cost shows at once: 16 stones.
		Assert.Equal("X16", Label(row + "Btn_LevelUp/Info/StoneCount"));
		// 10 - 8 = 2 stones are left.
		Assert.Equal(2, player.GetInvenItemByXmlIndex(5301).Amount);

		Click("/Popup/MsgBox/Box/BtnConfirm");
		// 2 stones against 16 needed: refused locally with code.270, and no second request goes
		// out.
		Click(row + "Btn_LevelUp");
		Assert.Equal(Text("code.270"), Label("/Popup/MsgBox/Box/Message"));
		Assert.Single(server.Sent("OTHER_LINKSKILLSTRENGTHEN"));
	}
}
