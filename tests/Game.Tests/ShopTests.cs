using System.Linq;
using UnityEngine;
using Xunit;

// The shop's energy and gold tab, its battle coin draw and its store products as the start's village
// scene joins them, each request answered by the local listener of the village tests.
public partial class VillageTests
{
	const string ShopItem = Anchor + "Shop/ShopList/UIGrid/ShopItem_";

	[Fact]
	public void EnergyBoughtWithHeartsTakesTheServersCountsAndGoldTheDiamondsCannotPayIsRefused()
	{
		StartVillage(endpoint => endpoint == "MERCHANT_LOADITEM" ? LocalServer.Answer(100, "[{\"NTT_Index\":3,\"NTT_BuyItem\":9020,\"NTT_Amount\":1},{\"NTT_Index\":3,\"NTT_BuyItem\":9029,\"NTT_Amount\":1}]")
			: endpoint == "GACHA_BUYENERGYBYLOVE" ? LocalServer.Answer(100, "{\"gacha_info\":{\"Love\":10,\"Energy\":30},\"quest_info\":{\"isClear\":0}}")
			: endpoint == "MERCHANT_PURCHASEITEM" ? LocalServer.Answer(101)
			: LocalServer.Answer(100));
		Click(Anchor + "MainIconUI/Btn_Shop");
		Click(Anchor + "Shop/Tabs/Tap_Charge");
		Assert.Equal("Heart Energy", Label(ShopItem + "2/BG_Name/Label"));
		Assert.Equal("30", Label(ShopItem + "2/Price/Label"));

		Click(ShopItem + "2/Price");
		Click("/Popup/MsgBox/Box/BtnYes");
		Assert.Single(server.Sent("GACHA_BUYENERGYBYLOVE"));
		Assert.Equal(30, WorldData.Instance.m_playerData.Energy);
		Assert.Equal("10/1500", Label(Anchor + "Background/BackUI/Heart"));

		Click(ShopItem + "1/Price");
		ClickAndWait("/Popup/MsgBox/Box/BtnYes");
		Assert.Contains("item_index=9020", server.Sent("MERCHANT_PURCHASEITEM").Single());
		Assert.Equal("Error : 101", Label("/Popup/MsgBox/Box/Message"));
	}

	[Fact]
	public void TheBattleCoinDrawShowsTheItemAndTakesItsCoinsFromTheLabel()
	{
		StartVillage(endpoint => endpoint == "MERCHANT_LOADITEM" ? LocalServer.Answer(100, "[{\"NTT_Index\":1,\"NTT_BuyItem\":9106,\"NTT_Amount\":1}]")
			: endpoint == "GACHA_BATTLEGACHA" ? LocalServer.Answer(100, "{\"gacha_info\":{\"ItemIdx\":5001,\"Itemcount\":1,\"DataIndex\":41}}")
			: LocalServer.Answer(100));
		WorldData.Instance.m_playerData.BattleCoin = 25;
		Click(Anchor + "MainIconUI/Btn_Shop");
		Click(Anchor + "Shop/Tabs/Tap_Gacha");
		Assert.Equal("X 25", Label(Anchor + "Shop/BG_BattleCoin/battlecoin_value"));
		Assert.Equal("1", Label(ShopItem + "1/Price/Label"));

		Click(ShopItem + "1/Price");
		Click("/Popup/MsgBox/Box/BtnYes");

		Assert.Equal("GACHA_BATTLEGACHA division=9106", server.Sent("GACHA_BATTLEGACHA").Single());
		Assert.Equal("Iron Ore X1", Label(Anchor + "UIManager/ItemGachaInfo/AniBox/Name"));
		// the shop is hidden behind the draw's result
		Transform coins = GameObject.Find(Anchor + "MainIconUI/Btn_Shop").GetComponent<EventStore>().SHOP.transform.FindChild("BG_BattleCoin/battlecoin_value");
		Assert.Equal("X 24", coins.GetComponent<UILabel>().text);
	}

	[Fact]
	public void ADiamondPackUnpaidShowsTheStoresFailureAndPaidSendsTheReceiptWithThePayload()
	{
		const string sku = "com.synevan.pp.moonstone.pack1";
		int receipts = 0;
		StartVillage(endpoint => endpoint == "MERCHANT_LOADITEM" ? LocalServer.Answer(100, "[{\"NTT_Index\":4,\"NTT_BuyItem\":9030,\"NTT_Amount\":100,\"NTT_ProductID\":\"" + sku + "\"}]")
			: endpoint == "MERCHANT_GETPAYLOAD" ? LocalServer.Answer(100, "{\"payload\":\"p1\"}")
			// an earlier village's shop, still listening to the store, sends the receipt again
			: endpoint == "MERCHANT_GETRTOCKEN" ? (receipts++ == 0 ? LocalServer.Answer(100, "{\"freeTime\":0}") : LocalServer.Answer(100003))
			: LocalServer.Answer(100));
		try
		{
			Click(Anchor + "MainIconUI/Btn_Shop");
			Click(Anchor + "Shop/Tabs/Tap_Diamond");
			Assert.NotNull(GameObject.Find(Anchor + "MonthlyBuy"));
			Assert.Equal("X 100", Label(ShopItem + "1/Amount"));

			ClickAndWait(ShopItem + "1/Price");
			Assert.Equal("MERCHANT_GETPAYLOAD sku=" + sku, server.Sent("MERCHANT_GETPAYLOAD").Single());
			Assert.Equal("1:" + Text("code.473"), Label("/Popup/MsgBox/Box/Message"));
			Assert.Empty(server.Sent("MERCHANT_GETRTOCKEN"));
			Click("/Popup/MsgBox/Box/BtnConfirm");

			AndroidInAppPurchaseManager.AnswerPaid = true;
			Click(ShopItem + "1/Price");
			// the receipt goes to the server, and the purchase is consumed once the server took it
			Host.RunUntil(() => server.Sent("MERCHANT_GETRTOCKEN").Length > 0 && AndroidInAppPurchaseManager.Instance.inventory.purchases.Count == 0, 10f);
			string receipt = server.Sent("MERCHANT_GETRTOCKEN").First();
			Assert.Contains("product_name=" + sku, receipt);
			Assert.Contains("\"developerPayload\":\"p1\"", receipt);
			Assert.Empty(AndroidInAppPurchaseManager.Instance.inventory.purchases);
		}
		finally
		{
			// the store answers unpaid again, and the next village's shop opens on the tab a new run's does
			AndroidInAppPurchaseManager.AnswerPaid = false;
			EventStore.tapType = WORLD_DEFINE.STORE_TYPE.PACKAGE;
		}
	}
}
