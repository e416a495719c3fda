using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The village's goods as the start's village scene joins them: the feather shop, the gold box, pocket
// money, daily cash box and hot time icons, and a hidden box of the present box; each request
// answered by the local listener of the village tests.
public partial class VillageTests
{
	const string Feather = Anchor + "UIManager/FeatherShop/";
	const string Icons = Anchor + "MainIconUI/ImageMain/Group_Icon/Icon/";

	[Fact]
	public void TheFeatherShopSellsForFeathersAndExchangesSoulStones()
	{
		StartVillage(endpoint => endpoint == "ITEM_SHOWMYINVENTORY" ? LocalServer.Answer(100, "[{\"DataIndex\":21,\"ItemIndex\":5201,\"Amount\":4}]")
			: endpoint == "OTHER_FEATHER_BUY" ? LocalServer.Answer(100, "{\"Type\":2,\"XmlIndex\":1002,\"DataIndex\":51,\"Amount\":1}")
			: endpoint == "OTHER_FEATHER_CHANGESOULSTONE" ? LocalServer.Answer(100, "{\"FeatherCnt\":0,\"FirstDataIndex\":21,\"FirstCnt\":2,\"SecondDataIndex\":52,\"SecondCnt\":1}")
			: LocalServer.Answer(100));
		WorldData.Instance.m_playerData.Feather = 30;
		Click(Anchor + "MainIconUI/Btn_FeatherShop");
		Assert.Equal("Pet Draw", Label(Feather + "Shop_Kind/Shop_Common/0/Label_Name"));
		Click(Feather + "Menu/Btn_Item");
		Assert.Equal("Silver Sword", Label(Feather + "Shop_Kind/Shop_Common/0/Label_Name"));

		Click(Feather + "Shop_Kind/Shop_Common/0/Btn");
		ClickAndWait("/Popup/MsgBox/Box/BtnYes");
		Host.Run(1f);
		Assert.Equal("OTHER_FEATHER_BUY part=1002", server.Sent("OTHER_FEATHER_BUY").Single());
		Assert.Equal("Silver Sword", Label(Anchor + "UIManager/ItemGachaInfo/AniBox/Name"));
		Assert.Equal(1002, WorldData.Instance.m_playerData.GetInvenItemByDataIndex(51).itemData.index);
		Click(Anchor + "UIManager/ItemGachaInfo/Btn_Ok");
		Assert.Equal("20", Label(Feather + "Count/BG_Count/Label_Count"));

		Click(Feather + "Menu/Btn_SoulStone");
		Click(Feather + "Shop_Kind/Shop_SoulStone/Select/SoulStone/1");
		Click(Feather + "Shop_Kind/Shop_SoulStone/Addition/Stone_Addition/Count/Btn_Max");
		Assert.Equal("20", Label(Feather + "Shop_Kind/Shop_SoulStone/Addition/Feather/Label"));
		Click(Feather + "Shop_Kind/Shop_SoulStone/Expression/2/Btn");
		ClickAndWait("/Popup/MsgBox/Box/BtnYes");
		Host.Run(1f);

		Assert.Equal("OTHER_FEATHER_CHANGESOULSTONE first=5201&amount=2&second=5202", server.Sent("OTHER_FEATHER_CHANGESOULSTONE").Single());
		Assert.Equal("Hunter Soul Stone X1", Label(Anchor + "UIManager/ItemGachaInfo/AniBox/Name"));
		Click(Anchor + "UIManager/ItemGachaInfo/Btn_Ok");
		Assert.Equal("2", Label(Feather + "Shop_Kind/Shop_SoulStone/Select/SoulStone/1/Count"));
		Assert.Equal("1", Label(Feather + "Shop_Kind/Shop_SoulStone/Select/SoulStone/2/Count"));
		Assert.Equal("0", Label(Feather + "Count/BG_Count/Label_Count"));
	}

	[Fact]
	public void TheGoodsIconsOpenWhenTheirTimeComesGiveWhatTheServerAnswersAndCountDownAgain()
	{
		StartVillage(endpoint => endpoint == "OTHER_GETGOLDBOX" ? LocalServer.Answer(100, "{\"retCode\":1,\"retMoney\":500,\"retGcnt\":1,\"retTimer\":3590}")
			: endpoint == "OTHER_GETDAILYCASH2" ? LocalServer.Answer(100, "{\"CompleteFlag\":0,\"remainSec\":3600,\"Item1_Index\":6101,\"Item1_Amount\":1,\"Item2_Index\":5001,\"Item2_Amount\":2}")
			: endpoint == "OTHER_GETNEWPOCKETMONEY" ? LocalServer.Answer(100, "{\"result\":1}")
			: LocalServer.Answer(100));
		// as the login reports them: a box taken 50 minutes ago, pocket money in 3 seconds, a dungeon hot
		// time from 4 seconds to an hour; and a package's box that opens in 5, shown as a purchase shows it
		PlayerData player = WorldData.Instance.m_playerData;
		player.NextGoldBoxTime = Time.realtimeSinceStartup + 600;
		player.GoldBoxCount = 1;
		player.NextPocketMoneyTime = Time.realtimeSinceStartup + 3;
		player.DailycashPackageIndex = 9041;
		player.DailycashRemainCount = 20;
		player.RemoveDailycashPackageDays = 10;
		player.NextDailycashOpenTime = Time.realtimeSinceStartup + 5;
		EventMainUI.em.m_dailyCashBox.gameObject.SetActive(true);
		HotTimeData hot = WorldData.Instance.m_hotTimeData;
		hot.HOTTIME_TYPE1 = (int)Define.eHotTimeType.DUNGEON;
		hot.NextFirstHotTime = Time.realtimeSinceStartup + 4;
		hot.NextFirstEndTime = Time.realtimeSinceStartup + 3600;
		Host.Run(1f);
		Assert.Equal("09:59", Label(Icons + "IC_GoldBox/GoldBoxTime"));
		Assert.Equal("IC_HAPPYPOCKET_1", GameObject.Find(Icons + "IC_PocketMoney").GetComponent<UISprite>().spriteName);
		Assert.Null(GameObject.Find(Anchor + "MainIconUI/Btn_Dungeon/Hot"));

		Host.Run(5f);
		Assert.Equal("IC_HAPPYPOCKET_2", GameObject.Find(Icons + "IC_PocketMoney").GetComponent<UISprite>().spriteName);
		Assert.Equal("IC_DAYBOXOPEN", GameObject.Find(Icons + "IC_DailyCash").GetComponent<UISprite>().spriteName);
		Assert.NotNull(GameObject.Find(Anchor + "MainIconUI/Btn_Dungeon/Hot"));
		Assert.True(EventDungeon._EventDungeon.UI_DungeonType.transform.FindChild("Type_Normal/HotRound").gameObject.activeSelf);
		UICamera.Click(GameObject.Find(Icons + "IC_DailyCash"));
		Host.Frame();
		Click(Icons + "IC_DailyCash");
		Assert.Single(server.Sent("OTHER_GETDAILYCASH2"));
		Assert.Equal(9, player.RemoveDailycashPackageDays);
		Assert.Equal("Gold Potion x1, Iron Ore x2을 획득하였습니다. 우편함에서 확인하세요.", Label("/Popup/MsgBox/Box/Message"));
		Click("/Popup/MsgBox/Box/BtnConfirm");
		ClickAndWait(Icons + "IC_PocketMoney");
		Assert.Single(server.Sent("OTHER_GETNEWPOCKETMONEY"));
		Assert.Equal(Text("code.612"), Label("/Popup/MsgBox/Box/Message"));
		Click("/Popup/MsgBox/Box/BtnConfirm");

		player.NextGoldBoxTime = Time.realtimeSinceStartup;
		Host.Run(1f);
		int gold = player.Gold;
		ClickAndWait(Icons + "IC_GoldBox");
		Assert.Single(server.Sent("OTHER_GETGOLDBOX"));
		Assert.Equal(gold + 500, player.Gold);
		Click("/Popup/MsgBox/Box/BtnConfirm");
		Assert.Equal("1/5", Label(Icons + "IC_GoldBox/GoldBoxCount"));
		Assert.Equal("00:09", Label(Icons + "IC_GoldBox/GoldBoxTime"));
	}

	[Fact]
	public void AHiddenBoxTakenFromThePresentBoxShowsTheItemItGave()
	{
		string sent = DateTime.Now.AddHours(-1).ToString("yyyy-MM-dd HH:mm:ss");
		StartVillage(endpoint => endpoint == "PRESENT_FROMPRESENTLIST" ? LocalServer.Answer(100, "[{\"id\":31,\"item_idx\":9101,\"Amount\":1,\"kind\":0,\"division2\":1,\"division1\":11,\"sendTime\":\"" + sent + "\"}]")
			: endpoint == "PRESENT_GETHIDDENBOX" ? LocalServer.Answer(100, "{\"hiddenbox_info\":{\"Item_xml_index\":1001,\"Item_DataIndex\":61,\"Pet_xml_index\":0,\"Pet_DataIndex\":0,\"amount\":1},\"quest_info\":{\"isClear\":0}}")
			: LocalServer.Answer(100));
		Click(Anchor + "MainIconUI/Btn_Present");

		Click(Anchor + "Present/PresentUI/List/UIGrid/Present_1/BG_SENDER/Icon");

		Assert.Equal("PRESENT_GETHIDDENBOX present_index=31", server.Sent("PRESENT_GETHIDDENBOX").Single());
		Assert.Empty(server.Sent("PRESENT_TAKEPRESENT"));
		Assert.Equal("Bronze Sword X1", Label(Anchor + "Present/TakeItem/Popup/Name"));
		Assert.Equal(1001, WorldData.Instance.m_playerData.GetInvenItemByDataIndex(61).itemData.index);
		Assert.Null(GameObject.Find(Anchor + "Present/PresentUI/List/UIGrid/Present_1"));
	}
}
