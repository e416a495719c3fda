using System.Linq;
using UnityEngine;
using Xunit;

// The inventory's item making and its slot extension as the start's village scene joins them, each
// request answered by the village tests' listener.
public partial class VillageTests
{
	[Fact]
	public void ARecipeMadeFromThreeChosenMaterialsPutsTheMadeItemInTheInventory()
	{
		// Materials 11, 12 and 13 hold 4, 3 and 1; making takes one of each.
		StartVillage(endpoint => endpoint == "ITEM_SHOWMYINVENTORY" ? LocalServer.Answer(100, "[{\"DataIndex\":11,\"ItemIndex\":5001,\"Amount\":4},{\"DataIndex\":12,\"ItemIndex\":5101,\"Amount\":3},{\"DataIndex\":13,\"ItemIndex\":5102,\"Amount\":1}]")
			: endpoint == "ITEM_GETPRODUCTITEM" ? LocalServer.Answer(100, "{\"product_info\":{\"item_index\":1001,\"DataIndex\":21,\"GarmunMoney\":500}}")
			: LocalServer.Answer(100));
		string make = Anchor + "Inventory/ItemMake/";
		Click(Anchor + "MainIconUI/Btn_Inventory");
		Click(Anchor + "Inventory/InventoryUI/Btn_ItemMake");
		// Below the village level limit the window refuses with code.292 and builds no list.
		Assert.Equal(string.Format(Text("code.292"), FunctionInventory.LIMIT_LEVEL_MAKE_ITEM), Label("/Popup/MsgBox/Box/Message"));
		Assert.Null(GameObject.Find(make + "MakeList"));
		Click("/Popup/MsgBox/Box/BtnConfirm");

		// Exactly the limit is enough to open it.
		WorldData.Instance.m_playerData.VillageLevel = FunctionInventory.LIMIT_LEVEL_MAKE_ITEM;
		Click(Anchor + "Inventory/InventoryUI/Btn_ItemMake");
		Assert.Equal("Bronze Sword", Label(make + "MakeList/UIGrid/MakeItem(Clone)/Name"));
		Assert.Equal("Bronze Sword", Label(make + "Complete/Name"));
		Assert.Equal("500", Label(make + "Btn_Make/NeedGold"));
		// One material per recipe slot, picked in the order the request lists them.
		for (int i = 1; i <= 3; i++) Click(make + "RecipeIcon" + i + "/Material_Scroll" + i + "/Grid/Material(Clone)");
		Click(make + "Btn_Make");
		Click("/Popup/MsgBox/Box/BtnYes");
		// Time for the request and the result window before the checks.
		Host.Run(3f);

		Assert.Equal("ITEM_GETPRODUCTITEM item_index=1001&need_item1=11&need_item2=12&need_item3=13", server.Sent("ITEM_GETPRODUCTITEM").Single());
		Assert.Equal("Bronze Sword", Label(Anchor + "UIManager/ItemGachaInfo/AniBox/Name"));
		PlayerData player = WorldData.Instance.m_playerData;
		Assert.Equal(1001, player.GetInvenItemByDataIndex(21).TableIndex);
		// Four less one is 3 and three less one is 2, while 13's single item is removed outright.
		Assert.Equal(new[] { 3, 2 }, new[] { 11, 12 }.Select(i => player.GetInvenItemByDataIndex(i).Amount));
		Assert.Null(player.GetInvenItemByDataIndex(13));
		// Gold is set to the answer's 500.
		Assert.Equal(500, player.Gold);
	}

	[Fact]
	public void FiveSlotsBoughtShowTheServersCountAndARefusedPurchaseKeepsIt()
	{
		int purchases = 0;
		// Only OTHER_ADDINGSPACE requests reach the counter, as && stops before it otherwise: the
		// first is answered with 17 slots, later ones with 101.
		StartVillage(endpoint => endpoint == "ITEM_SHOWMYINVENTORY" ? LocalServer.Answer(100, "[{\"DataIndex\":11,\"ItemIndex\":1001,\"Amount\":1},{\"DataIndex\":12,\"ItemIndex\":5001,\"Amount\":4}]")
			: endpoint == "OTHER_ADDINGSPACE" && purchases++ == 0 ? LocalServer.Answer(100, "{\"inven_cnt\":17,\"pet_cnt\":60,\"Diamond\":5}")
			: endpoint == "OTHER_ADDINGSPACE" ? LocalServer.Answer(101)
			: LocalServer.Answer(100));
		string count = Anchor + "Inventory/InventoryUI/ItemCheck/";
		string popup = Anchor + "UIManager/ExtendSlot";
		Click(Anchor + "MainIconUI/Btn_Inventory");

		Click(count + "Btn_Extend");
		// The popup offers five more slots, 12 to 17, before any request is sent.
		Assert.Equal("12", Label(popup + "/InBG/BeforeSlot"));
		Assert.Equal("17", Label(popup + "/InBG/AfterSlot"));
		ClickAndWait(popup + "/Btn_OK");
		Assert.Equal("OTHER_ADDINGSPACE division=0", server.Sent("OTHER_ADDINGSPACE").Single());
		Assert.Null(GameObject.Find(popup));
		Assert.Equal("2 / 17", Label(count + "ItemNum"));
		Assert.Equal(string.Format(Text("code.355"), 5), Label("/Popup/MsgBox/Box/Message"));
		Click("/Popup/MsgBox/Box/BtnConfirm");

		Click(count + "Btn_Extend");
		ClickAndWait(popup + "/Btn_OK");
		// A refused purchase shows the code and keeps both the popup open and the count as it was.
		Assert.Equal("Error : 101", Label("/Popup/MsgBox/Box/Message"));
		Assert.NotNull(GameObject.Find(popup));
		Assert.Equal("2 / 17", Label(count + "ItemNum"));
	}
}
