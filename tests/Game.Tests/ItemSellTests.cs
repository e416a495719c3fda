using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The inventory's tabs, sort order and sales as the start's village scene joins them, each request
// answered by the village tests' listener.
public partial class VillageTests
{
	const string Inventory = Anchor + "Inventory/InventoryUI/";

	// a Bronze Sword, a Leather Armor and four Iron Ore
	static readonly string ThreeItems = LocalServer.Answer(100, "[{\"DataIndex\":11,\"ItemIndex\":1001,\"Amount\":1},{\"DataIndex\":12,\"ItemIndex\":2001,\"Amount\":1},{\"DataIndex\":13,\"ItemIndex\":5001,\"Amount\":4}]");

	// the items of the slots shown, in the grid's order
	static int[] Listed()
	{
		List<int> items = new List<int>();
		// Item n sits in row n / 6 at place n % 6 + 1, so the seventh is ItemSlot1/OneInven_1; the
		// first missing slot ends the list.
		for (GameObject slot; (slot = GameObject.Find(Inventory + "List/Grid/ItemSlot" + items.Count / 6 + "/OneInven_" + (items.Count % 6 + 1))) != null; )
			items.Add(slot.GetComponent<InvenItemData>().ItemIndex);
		return items.ToArray();
	}

	// a choice in a popup list, as a tap on its entry in the drop-down makes it
	static void Choose(string path, int entry)
	{
		UIPopupList list = GameObject.Find(path).GetComponent<UIPopupList>();
		list.value = list.items[entry];
		// One second lets the change reach the inventory before the next look.
		Host.Run(1f);
	}

	[Fact]
	public void TheInventoryTabsListTheirKindsHighestGradeFirstAndTheSortListTurnsTheOrder()
	{
		StartVillage(endpoint => endpoint == "ITEM_SHOWMYINVENTORY"
			? LocalServer.Answer(100, "[{\"DataIndex\":11,\"ItemIndex\":1001,\"Amount\":1},{\"DataIndex\":12,\"ItemIndex\":2001,\"Amount\":1},{\"DataIndex\":13,\"ItemIndex\":5001,\"Amount\":4},{\"DataIndex\":14,\"ItemIndex\":5101,\"Amount\":3},{\"DataIndex\":15,\"ItemIndex\":5201,\"Amount\":2}]")
			: LocalServer.Answer(100));
		Click(Anchor + "MainIconUI/Btn_Inventory");
		// The default order lists DataIndex 15 down to 11.
		Assert.Equal(new[] { 15, 14, 13, 12, 11 }, Listed());

		Click(Inventory + "Btn_Equip");
		Assert.Equal(new[] { 12, 11 }, Listed());
		// The count follows the tab: two of the five items are equipment.
		Assert.Equal("2 / 12", Label(Inventory + "ItemCheck/ItemNum"));
		Click(Inventory + "Btn_Normal");
		Assert.Equal(new[] { 15, 14, 13 }, Listed());

		// Entry 1 turns the order, and the turn holds across the tab changes after it.
		Choose(Inventory + "SortList", 1);
		Assert.Equal(new[] { 13, 14, 15 }, Listed());
		Click(Inventory + "Btn_All");
		Assert.Equal(new[] { 11, 12, 13, 14, 15 }, Listed());
		Click(Inventory + "Btn_Equip");
		Assert.Equal(new[] { 11, 12 }, Listed());
		// Entry 1 of this list narrows the equipment tab to the sword alone.
		Choose(Inventory + "Popup/PopupList", 1);
		Assert.Equal(new[] { 11 }, Listed());
	}

	[Fact]
	public void AnItemSoldFromTheToolPanelLeavesTheInventoryWithTheGoldTheServerReports()
	{
		StartVillage(endpoint => endpoint == "ITEM_SHOWMYINVENTORY" ? ThreeItems
			: endpoint == "ITEM_SELLING" ? LocalServer.Answer(100, "{\"extra_info\":{\"GarmunMoney\":1050}}")
			: LocalServer.Answer(100));
		Click(Anchor + "MainIconUI/Btn_Inventory");
		// With the highest grade first, the sword sits third in the first row.
		Click(Inventory + "List/Grid/ItemSlot0/OneInven_3");
		Assert.Equal("Bronze Sword", Label(Inventory + "Tool/Name"));

		Click(Inventory + "Tool/Btn_Sell");
		string popup = Anchor + "UIManager/ItemSell/";
		Assert.Equal("Bronze Sword", Label(popup + "Name"));
		Assert.NotNull(GameObject.Find(popup + "BG_Solo"));
		Assert.Null(GameObject.Find(popup + "BG_Muti"));
		Click(popup + "Btn_Sell");

		Assert.Equal("ITEM_SELLING data_index=11&amount=1", server.Sent("ITEM_SELLING").Single());
		Assert.Null(GameObject.Find(popup));
		Assert.Equal("1,050", Label(Anchor + "Background/BackUI/Gold"));
		// The two left keep their order and the count drops to two.
		Assert.Equal(new[] { 13, 12 }, Listed());
		Assert.Equal("2 / 12", Label(Inventory + "ItemCheck/ItemNum"));
	}

	[Fact]
	public void TwoItemsPickedForTheBatchSaleAreSoldTogether()
	{
		StartVillage(endpoint => endpoint == "ITEM_SHOWMYINVENTORY" ? ThreeItems
			: endpoint == "ITEM_SELLINGARRAY" ? LocalServer.Answer(100, "{\"extra_info\":{\"GarmunMoney\":1100,\"Diamond\":10,\"Love\":5}}")
			: LocalServer.Answer(100));
		Click(Anchor + "MainIconUI/Btn_Inventory");
		Click(Inventory + "Btn_BatchSell");
		string row = Inventory + "List/Grid/ItemSlot0/";
		// The slots hold 13, 12 and 11 in order; tapping the first twice leaves it unpicked.
		Click(row + "OneInven_2");
		Click(row + "OneInven_3");
		Click(row + "OneInven_1");
		Click(row + "OneInven_1");
		Assert.NotNull(GameObject.Find(row + "OneInven_2/SellingCheck"));
		Assert.Null(GameObject.Find(row + "OneInven_1/SellingCheck"));
		Assert.Equal("100G", Label(Inventory + "SellTool/TotalPrice/value"));
		Assert.Equal("2/6", Label(Inventory + "SellTool/TotalPrice/count"));

		Click(Inventory + "SellTool/Btn_Sell");
		Click(Anchor + "Inventory/RequestSell/Btn_Sell");

		// Items are sent in the order they were picked, 12 before 11.
		Assert.Equal("ITEM_SELLINGARRAY data_index[]=12&data_index[]=11", server.Sent("ITEM_SELLINGARRAY").Single());
		Assert.Equal(new[] { 13 }, Listed());
		Assert.Equal("1,100", Label(Anchor + "Background/BackUI/Gold"));
		// After the sale no items remain picked.
		Assert.Equal("0/6", Label(Inventory + "SellTool/TotalPrice/count"));
	}
}
