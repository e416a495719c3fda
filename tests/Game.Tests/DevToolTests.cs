using System.Linq;
using UnityEngine;
using Xunit;

// The developer tools as the start holds them: the village's cheat panel and the test scenes, whose
// OnGUI buttons are pressed by their text; each request answered by the village tests' listener.
public partial class VillageTests
{
	const string Cheat = Anchor + "Cheat/Panel/";

	/// <summary>
	/// One second after each press, so what the press sends and shows is done before the next step.
	/// </summary>
	static void Press(string text) { GUI.Press(text); Host.Run(1f); }

	[Fact]
	public void TheCheatPanelGrantsItsButtonsItemsTheRunesInTurnAndATypedItem()
	{
		StartVillage(endpoint => LocalServer.Answer(100));
		Click(Anchor + "MainIconUI/Btn_Cheat");
		Click(Cheat + "Btn_5001");
		Assert.Equal("OTHER_INSERTITEM item_index=5001&amount=99", server.Sent("OTHER_INSERTITEM").Single());

		Click(Cheat + "Btn_Rune");
		// After the first grant the rune button sends 5301 to 5305 in that order, 99 of each.
		Assert.Equal(new[] { 5301, 5302, 5303, 5304, 5305 }.Select(i => "OTHER_INSERTITEM item_index=" + i + "&amount=99"), server.Sent("OTHER_INSERTITEM").Skip(1));

		Type(Cheat + "InsertItem/ItemIndex", "1001");
		Type(Cheat + "InsertItem/Amount", "2");
		Click(Cheat + "InsertItem/Btn_Insert");
		Assert.Equal("OTHER_INSERTITEM item_index=1001&amount=2", server.Sent("OTHER_INSERTITEM").Last());
		Click(Cheat + "Btn_Exit");
		Assert.Null(GameObject.Find(Cheat));
	}

	[Fact]
	public void TheBillingTestSceneLoadsItsShopAndShowsAnUnpaidPurchase()
	{
		Start("TestScene", endpoint => LocalServer.Answer(100, "[{\"id\":1,\"NTT_BuyItem1\":6001,\"NTT_Amount1\":1}]"));
		Host.Run(1f);
		Press("init");
		Assert.Equal("MERCHANT_LOADITEM item_division=0", server.Sent("MERCHANT_LOADITEM").Single());
		Assert.Equal("19", server.Headers.Last()["UserCode"]);

		Press("강제 구매");
		Assert.Equal("1:사용자 취소", Label("/Popup/MsgBox/Box/Message"));
	}

	[Fact]
	public void TheTestAccountLogsInThenRepeatsTheDungeonEndAndTheAPICalls()
	{
		Start("TestAccount", endpoint => endpoint == "SYSTEM_LOGIN" ? LocalServer.Answer(100, "{\"UserCode\":7,\"token\":\"t7\",\"job_voc\":1}")
			: endpoint == "DUNGEON_DUNGEONOUT" ? LocalServer.Answer(100, "{\"exp_info\":{\"Level\":3}}")
			: LocalServer.Answer(100));
		Host.Run(1f);
		Click("/TestAccount/BtnDunOutCall");
		// Before login the button sends nothing.
		Assert.Empty(server.Sent("DUNGEON_DUNGEONOUT"));

		Type("/TestAccount/InputID", "tester");
		Type("/TestAccount/InputPassword", "pw");
		Click("/TestAccount/BtnLogin");
		Assert.Equal("성공", Label("/TestAccount/State"));
		Click("/TestAccount/BtnDunOutCall");
		// One press after login sends the dungeon end twice.
		Assert.Equal(2, server.Sent("DUNGEON_DUNGEONOUT").Length);
		Assert.Equal("t7", server.Headers.Last()["Token"]);
		Assert.Equal("성공 LV: 3", Label("/TestAccount/State"));

		Click("/TestAccount/APITest/DeckInfo_1");
		Host.Run(2f);
		// One click makes ten deck requests within the two seconds.
		Assert.Equal(10, server.Sent("DECK_GETDECKSTAT").Length);
		Assert.Equal("Success : 10 번 성공", Label("/TestAccount/APITest/DeckInfoCount"));
	}

	[Fact]
	public void TheToolTipShowsTheItemsServerInfoScaledByItsStrength()
	{
		Start("TestAccount", endpoint => endpoint == "ITEM_GETITEMINFO"
			? LocalServer.Answer(100, "[{\"ItemName\":\"Bronze Sword\",\"ItemOption1\":17,\"ItemOption1Value\":50,\"ItemOption2\":0,\"ItemOption2Value\":0,\"ItemOption3\":0,\"ItemOption3Value\":0,\"ItemOption4\":0,\"ItemOption4Value\":0,\"Tip\":\"0\"}]")
			: LocalServer.Answer(101));
		Host.Run(1f);
		GameObject.Find("/TestAccount/Tools/Item").GetComponent<Cre_ItemData>()._ItemStrengthen = 7;
		Click("/TestAccount/Tools/Item");

		Assert.Equal("ITEM_GETITEMINFO item_index=1001", server.Sent("ITEM_GETITEMINFO").Single());
		// With strength 7 the tip shows 120, not the server's 50.
		Assert.Equal("[FFFFFF]Bronze Sword[-]\n\n" + Text("code.293") + " 120\n", Label("/TestAccount/Global/ToolTipBox/Text"));

		Click("/TestAccount/Tools/Skill");
		Assert.Equal("SKILL_GETSKILLINFO skill_index=1001", server.Sent("SKILL_GETSKILLINFO").Single());
		Assert.StartsWith("[FFFFFF]Bronze Sword", Label("/TestAccount/Global/ToolTipBox/Text"));
	}

	[Fact]
	public void ItemSendSendsEachItemToEachUserAfterItsCalculation()
	{
		Start("ItemSend", endpoint => LocalServer.Answer(100));
		Host.Run(1f);
		// Field 1 holds users, one per line; field 3 holds "item,amount" lines.
		GUI.Fill(1, "1001\n1002\n1001\nx");
		GUI.Fill(3, "5001,10\n1001,1\nbad");
		// One frame, so the filled fields are read before the press.
		Host.Frame();
		Press("보내기");
		// Sending before the calculation sends nothing.
		Assert.Empty(server.Sent("test/send_reward"));

		Press("계산");
		Press("보내기");
		// Four sends: two users times the two item lines; the repeated 1001 and the lines "x" and
		// "bad" add none.
		Assert.Equal(4, server.Sent("test/send_reward").Length);
		Assert.StartsWith("test/send_reward usn=1002&item=1001&amount=1&msg=", server.Sent("test/send_reward").Last());
		Assert.Contains("field 4 [발송 완료!]", GUI.Shown);
	}
}
