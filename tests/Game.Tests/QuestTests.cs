using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The present box and the quests as the start's village scene joins them, each request answered by
// the village tests' listener.
public partial class VillageTests
{
	const string Gifts = Anchor + "Present/PresentUI/List/UIGrid/";
	const string Bought = Anchor + "Present/PresentUI/CashList/UIGrid/";

	// a present of the box as the server lists it: kind 0 a gift, 1 a bought item
	static string Present(int id, int item, int amount, int kind, int division2, int division1)
	{
		// sendTime is local time an hour before now, written as yyyy-MM-dd HH:mm:ss.
		return "{\"id\":" + id + ",\"item_idx\":" + item + ",\"Amount\":" + amount + ",\"kind\":" + kind + ",\"division2\":" + division2 + ",\"division1\":" + division1
			+ ",\"sendTime\":\"" + DateTime.Now.AddHours(-1).ToString("yyyy-MM-dd HH:mm:ss") + "\"}";
	}

	[Fact]
	public void TheBoxsGiftsAreTakenAllAtOnceAndABoughtOneAfterItsQuestion()
	{
		// Each take is answered with the next entry in the order the requests arrive, so a fourth
		// take would index past the array.
		string[] taken = { "{\"item_kind\":6101,\"amount\":1}", "{\"item_kind\":5001,\"amount\":10}", "{\"item_kind\":1001,\"amount\":1}" };
		int takes = 0;
		// Presents 41 and 42 are gifts, with kind 0, and fill the gift list; 43 is bought, with
		// kind 1, and goes to the cash list, so the gift list has no third entry.
		StartVillage(endpoint => endpoint == "PRESENT_FROMPRESENTLIST" ? LocalServer.Answer(100, "[" + Present(41, 6101, 1, 0, 18, 0) + "," + Present(42, 5001, 10, 0, 1, 2001) + "," + Present(43, 1001, 1, 1, 0, 0) + "]")
			: endpoint == "PRESENT_TAKEPRESENT" ? LocalServer.Answer(100, taken[takes++])
			: LocalServer.Answer(100));
		Click(Anchor + "MainIconUI/Btn_Present");
		Assert.Equal("Special Quest 1", Label(Gifts + "Present_2/Msg"));
		Assert.Null(GameObject.Find(Gifts + "Present_3"));

		Click(Anchor + "Present/PresentUI/Btn_AllTake");
		// Take all sends only the gifts, in list order, and leaves the bought present alone.
		Assert.Equal(new[] { "PRESENT_TAKEPRESENT present_index=41", "PRESENT_TAKEPRESENT present_index=42" }, server.Sent("PRESENT_TAKEPRESENT"));
		Assert.Equal(Text("code.155"), Label("/Popup/MsgBox/Box/Message"));
		Assert.Null(GameObject.Find(Gifts + "Present_1"));
		// Data index 42 holds the 10 from the second gift's amount.
		Assert.Equal(10, WorldData.Instance.m_playerData.GetInvenItemByDataIndex(42).Amount);
		Click("/Popup/MsgBox/Box/BtnConfirm");

		Click(Bought + "Present_1/BG_SENDER/Icon");
		Assert.Equal(Text("code.418"), Label("/Popup/MsgBox/Box/Message"));
		// The bought present asks the code.418 question first, and nothing is sent before the
		// answer is yes.
		Assert.Equal(2, server.Sent("PRESENT_TAKEPRESENT").Length);
		ClickAndWait("/Popup/MsgBox/Box/BtnYes");
		Assert.Equal("PRESENT_TAKEPRESENT present_index=43", server.Sent("PRESENT_TAKEPRESENT").Last());
		Assert.Equal("You received Bronze Sword x1.", Label("/Popup/MsgBox/Box/Message"));
		Assert.Null(GameObject.Find(Bought + "Present_1"));
		Assert.Equal(1001, WorldData.Instance.m_playerData.GetInvenItemByDataIndex(43).itemData.index);
	}

	[Fact]
	public void GoldAndDiamondsTakenFromTheBoxAreAddedToTheGoodsShown()
	{
		// The gold entry answers the single take and the diamonds entry answers take all, in that
		// order.
		string[] taken = { "{\"item_kind\":8104,\"amount\":1000}", "{\"item_kind\":8102,\"amount\":5}" };
		int takes = 0;
		StartVillage(endpoint => endpoint == "PRESENT_FROMPRESENTLIST" ? LocalServer.Answer(100, "[" + Present(1, 8104, 1000, 0, 18, 0) + "," + Present(2, 8102, 5, 0, 1, 2001) + "]")
			: endpoint == "PRESENT_TAKEPRESENT" ? LocalServer.Answer(100, taken[takes++])
			: LocalServer.Answer(100));
		Click(Anchor + "MainIconUI/Btn_Present");

		ClickAndWait(Gifts + "Present_1/BG_SENDER/Icon");
		Assert.Equal("You received Gold x1000.", Label("/Popup/MsgBox/Box/Message"));
		Click("/Popup/MsgBox/Box/BtnConfirm");
		Click(Anchor + "Present/PresentUI/Btn_AllTake");

		// Present 1 was already taken on its own, so take all sends only present 2.
		Assert.Equal("PRESENT_TAKEPRESENT present_index=2", server.Sent("PRESENT_TAKEPRESENT").Last());
		// The gold label writes 1000 with a thousands separator.
		Assert.Equal("1,000", Label(Anchor + "MainIconUI/Goods/Gold"));
		Assert.Equal("5", Label(Anchor + "MainIconUI/Goods/Diamond"));
	}

	[Fact]
	public void AQuestDoneOpensTheBoxFromItsNoticeAndTheNearlyDoneAndDailyQuestsShowTheirCounts()
	{
		int lists = 0;
		// Only the first continuing list request gets the quest, at 18 of 20. The && increments
		// lists only for that endpoint, and later list requests fall through to the plain answer.
		StartVillage(endpoint => endpoint == "QUEST_CONTINUINGLIST" && lists++ == 0 ? LocalServer.Answer(100, "[{\"QM_Group\":1,\"QM_Index\":11,\"QM_Count\":20,\"no_cnt\":18}]")
			: endpoint == "MERCHANT_LOADITEM" ? LocalServer.Answer(100, "[{\"NTT_Index\":1,\"NTT_BuyItem\":9101,\"NTT_Amount\":1}]")
			: endpoint == "GACHA_GETGACHA" ? LocalServer.Answer(100, "{\"gacha_info\":{\"Diamond\":4,\"DataIndex\":41,\"ItemIndex\":5001,\"freeTime\":600},\"quest_info\":{\"isClear\":1,\"QM_Index\":2001,\"QM_RewardKind\":5001,\"QM_RewardCount\":10}}")
			: endpoint == "QUEST_SHOWMYDAILYQUEST" ? LocalServer.Answer(100, "[{\"QM_Index\":1001,\"QM_Kind\":1,\"QM_Count\":5,\"no_cnt\":5,\"complete\":1}]")
			: LocalServer.Answer(100));
		Click(Anchor + "MainIconUI/IC_QuestComplete");
		Assert.Equal("Quest 2", Label(Anchor + "DrawnearQuest/Grid/NearQuest(Clone)/Title"));
		Assert.Equal("18/20", Label(Anchor + "DrawnearQuest/Grid/NearQuest(Clone)/count"));
		Click(Anchor + "Background/BackUI/Btn_Back");

		// an item draw that completes a quest: its notice, then the box it sends the reward to
		Click(Anchor + "MainIconUI/Btn_Shop");
		Click(Anchor + "Shop/Tabs/Tap_Gacha");
		Click(Anchor + "Shop/ShopList/UIGrid/ShopItem_1/Price");
		Click("/Popup/MsgBox/Box/BtnYes");
		Click(Anchor + "UIManager/ItemGachaInfo/Btn_Ok");
		Assert.Equal(string.Format(Text("Txt_Quest_Notice"), "Special Quest 1", "Iron Ore", 10), Label(Anchor + "Quest/QuestComplete/CompleteMsg"));
		Assert.Null(GameObject.Find(Anchor + "MainIconUI/IC_QuestComplete"));
		Click(Anchor + "Quest/QuestComplete/Move_Present");
		Assert.Null(GameObject.Find(Anchor + "Quest/QuestComplete"));
		// The notice's button fetches the present list exactly once.
		Assert.Single(server.Sent("PRESENT_FROMPRESENTLIST"));
		Assert.NotNull(GameObject.Find(Anchor + "Present/PresentUI"));
		Click(Anchor + "Background/BackUI/Btn_Back");

		// the daily quests, open from the eighth stage on
		WorldData.Instance.m_playerData.LastClearDunIndex = 8;
		Click(Anchor + "MainIconUI/Btn_Quest");
		Click(Anchor + "Quest/PanelQuest/Quest Log/Btn_Quest2");
		Assert.Equal("Daily Quest 1", Label(Anchor + "Quest/PanelQuest/DailyQuestList/Quest_1/BG_Info/Title"));
		Assert.Equal("5/5", Label(Anchor + "Quest/PanelQuest/DailyQuestList/Quest_1/BG_Info/QuestInfo"));
		Assert.NotNull(GameObject.Find(Anchor + "Quest/PanelQuest/DailyQuestList/Quest_1/BG_Info/Clear"));
		Assert.Equal("0/3", Label(Anchor + "Quest/PanelQuest/DailyQuestList/Quest_2/BG_Info/QuestInfo"));
	}
}
