using System.Linq;
using UnityEngine;
using Xunit;

// The shop's ten-pet and ten-item draws and a package bought through the store, as the start's village
// scene joins them, each request answered by the local listener of the village tests.
public partial class VillageTests
{
	[Fact]
	public void TheTenDrawsShowEachPetAndItemOnItsCardAndTheGoodsApart()
	{
		// Pets take data indexes 70 to 79; the first nine are creature 227 and the tenth is 138.
		// Items take 80 to 89; the first nine are 5001 and the tenth is 1001.
		string pets = string.Join(",", Enumerable.Range(0, 10).Select(i => "{\"DataIndex\":" + (70 + i) + ",\"Cre_Index\":" + (i < 9 ? 227 : 138) + "}"));
		string items = string.Join(",", Enumerable.Range(0, 10).Select(i => "{\"DataIndex\":" + (80 + i) + ",\"ItemIndex\":" + (i < 9 ? 5001 : 1001) + "}"));
		// Slot 1 holds the pet draw 9001 and slot 2 the item draw 9102.
		StartVillage(endpoint => endpoint == "MERCHANT_LOADITEM" ? LocalServer.Answer(100, "[{\"NTT_Index\":1,\"NTT_BuyItem\":9001,\"NTT_Amount\":1},{\"NTT_Index\":1,\"NTT_BuyItem\":9102,\"NTT_Amount\":1}]")
			: endpoint == "GACHA_PETGACHA" ? LocalServer.Answer(100, "{\"gacha_info\":[" + pets + "],\"extra_info\":{\"Diamond\":50,\"GarmunMoney\":1000,\"Love\":0},\"quest_info\":[{\"isClear\":0}]}")
			: endpoint == "GACHA_GETGACHA" ? LocalServer.Answer(100, "{\"gacha_info\":[" + items + "],\"extra_info\":{\"Diamond\":20,\"GarmunMoney\":1000,\"Love\":0},\"quest_info\":[{\"isClear\":0}]}")
			: LocalServer.Answer(100));
		Click(Anchor + "MainIconUI/Btn_Shop");
		Click(Anchor + "Shop/Tabs/Tap_Gacha");
		Click(ShopItem + "1/Price");
		Click("/Popup/MsgBox/Box/BtnYes");
		Host.Run(3f);

		Assert.Equal("GACHA_PETGACHA ItemIndex=9001", server.Sent("GACHA_PETGACHA").Single());
		EventStore store = GameObject.Find(Anchor + "MainIconUI/Btn_Shop").GetComponent<EventStore>();
		Assert.Equal(XMLSingleton.Instance.FindPetList(227).Cre_Name, Label(Anchor + "TenCreatureView/GetPet_1/NameBox/Name"));
		Assert.Equal(XMLSingleton.Instance.FindPetList(138).Cre_Name, Label(Anchor + "TenCreatureView/GetPet_10/NameBox/Name"));
		// The diamonds shown are the ones extra_info reports, 50, not a count the game works out.
		Assert.Equal(50, WorldData.Instance.m_playerData.Diamond);
		Assert.True(store.Btn_Basic.activeSelf);
		// The tenth pet, data index 79, reaches the pet inventory.
		Assert.NotNull(WorldData.Instance.m_playerData.m_petInvenData.GetPetByDataIndex(79));
		Click(Anchor + "TenCreatureView/Btn_Ok");

		Click(ShopItem + "2/Price");
		Click("/Popup/MsgBox/Box/BtnYes");
		Host.Run(3f);
		Assert.Equal("GACHA_GETGACHA ItemIndex=9102", server.Sent("GACHA_GETGACHA").Single());
		Assert.Equal("Bronze Sword", Label(Anchor + "GachaList/View/Item_10/NameBox/Name"));
		Assert.Equal(20, WorldData.Instance.m_playerData.Diamond);
		// The tenth item, data index 89, is the Bronze Sword, item 1001.
		Assert.Equal(1001, WorldData.Instance.m_playerData.GetInvenItemByDataIndex(89).itemData.index);
	}

	[Fact]
	public void APackagePaidThroughTheStoreStartsTheDailyCashBox()
	{
		const string sku = "com.synevan.pp.package0301";
		StartVillage(endpoint => endpoint == "MERCHANT_LOADITEM" ? LocalServer.Answer(100, "[{\"NTT_Index\":5,\"NTT_BuyItem\":9041,\"NTT_Amount\":300,\"NTT_ProductID\":\"" + sku + "\"}]")
			: endpoint == "MERCHANT_GETPAYLOAD" ? LocalServer.Answer(100, "{\"payload\":\"p2\"}")
			: endpoint == "MERCHANT_GETRTOCKEN" ? LocalServer.Answer(100, "{\"freeTime\":0}")
			: LocalServer.Answer(100));
		Assert.Null(GameObject.Find(Icons + "IC_DailyCash"));
		// The store's paid answer and the shop tab are static, so finally puts them back for the
		// tests that follow.
		try
		{
			Click(Anchor + "MainIconUI/Btn_Shop");
			Click(Anchor + "Shop/Tabs/Tap_Package");
			AndroidInAppPurchaseManager.AnswerPaid = true;
			Click(ShopItem + "1/Price");
			// The wait lasts until the package index is set; the extra second lets the popup and
			// the cash box icon appear.
			Host.RunUntil(() => WorldData.Instance.m_playerData.DailycashPackageIndex != 0, 10f);
			Host.Run(1f);

			Assert.Contains("\"developerPayload\":\"p2\"", server.Sent("MERCHANT_GETRTOCKEN").Single());
			Assert.Equal(9041, WorldData.Instance.m_playerData.DailycashPackageIndex);
			Assert.Equal(Text("code.424"), Label("/Popup/MsgBox/Box/Message"));
			// The daily cash box starts at 1 of its 24.
			Assert.Equal("1 / 24", Label(Icons + "IC_DailyCash/DailyCashLabel"));
		}
		finally
		{
			AndroidInAppPurchaseManager.AnswerPaid = false;
			EventStore.tapType = WORLD_DEFINE.STORE_TYPE.PACKAGE;
		}
	}
}
