using System.Linq;
using UnityEngine;
using Xunit;

// The shop's draws as the start's village scene joins them, each request answered by the local
// listener of the village tests.
public partial class VillageTests
{
	[Fact]
	public void AnItemDrawFromTheShopGoesToTheInventoryAndARefusedDrawAddsNothing()
	{
		int draws = 0;
		// The first draw succeeds with 4 diamonds left and item 5001 at data index 41. Every later
		// draw is refused with 101.
		StartVillage(endpoint => endpoint == "MERCHANT_LOADITEM" ? LocalServer.Answer(100, "[{\"NTT_Index\":1,\"NTT_BuyItem\":9101,\"NTT_Amount\":1}]")
			: endpoint == "GACHA_GETGACHA" && draws++ == 0 ? LocalServer.Answer(100, "{\"gacha_info\":{\"Diamond\":4,\"DataIndex\":41,\"ItemIndex\":5001,\"freeTime\":600},\"quest_info\":{\"isClear\":0}}")
			: endpoint == "GACHA_GETGACHA" ? LocalServer.Answer(101)
			: LocalServer.Answer(100));
		Click(Anchor + "MainIconUI/Btn_Shop");
		Click(Anchor + "Shop/Tabs/Tap_Gacha");

		Click(Anchor + "Shop/ShopList/UIGrid/ShopItem_1/Price");
		Click("/Popup/MsgBox/Box/BtnYes");
		// The draw request carries the shop row's NTT_BuyItem.
		Assert.Contains("ItemIndex=9101", server.Sent("GACHA_GETGACHA").Single());
		Assert.Equal("Iron Ore X1", Label(Anchor + "UIManager/ItemGachaInfo/AniBox/Name"));
		// The diamond count is taken from the answer's Diamond.
		Assert.Equal(4, WorldData.Instance.m_playerData.Diamond);
		Click(Anchor + "UIManager/ItemGachaInfo/Btn_Ok");

		Click(Anchor + "Shop/ShopList/UIGrid/ShopItem_1/Price");
		ClickAndWait("/Popup/MsgBox/Box/BtnYes");
		// This refusal shows the bare code, not a code text.
		Assert.Equal("Error : 101", Label("/Popup/MsgBox/Box/Message"));
		Click("/Popup/MsgBox/Box/BtnConfirm");
		Click(Anchor + "Background/BackUI/Btn_Back");
		Click(Anchor + "MainIconUI/Btn_Inventory");

		// The refused draw added nothing: the inventory holds one item of 12.
		Assert.Equal("1 / 12", Label(Anchor + "Inventory/InventoryUI/ItemCheck/ItemNum"));
		Assert.Equal(41, GameObject.Find(Anchor + "Inventory/InventoryUI/List/Grid/ItemSlot0/OneInven_1").GetComponent<InvenItemData>().ItemIndex);
	}
}
