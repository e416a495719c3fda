using System.Linq;
using UnityEngine;
using Xunit;

// The inventory's strengthen and value upgrade as the start's village scene holds them, each
// request answered by the village tests' listener.
public partial class VillageTests
{
	const string Strengthen = Anchor + "Inventory/ItemStrengthen/";

	// the inventory opened and the item with this DataIndex tapped in its grid
	static void PickInventoryItem(int dataIndex)
	{
		Click(Anchor + "MainIconUI/Btn_Inventory");
		string row = Anchor + "Inventory/InventoryUI/List/Grid/ItemSlot0/";
		Click(row + Enumerable.Range(1, 6).Select(i => "OneInven_" + i).First(slot => GameObject.Find(row + slot).GetComponent<InvenItemData>().ItemIndex == dataIndex));
	}

	[Fact]
	public void ARefusedStrengthenChangesNothingAndAnAnsweredOneUsesTheMaterial()
	{
		int tries = 0;
		StartVillage(endpoint => endpoint == "ITEM_SHOWMYINVENTORY" ? LocalServer.Answer(100, "[{\"DataIndex\":11,\"ItemIndex\":1001,\"Amount\":1},{\"DataIndex\":12,\"ItemIndex\":1001,\"Amount\":1}]")
			: endpoint == "ITEM_STRENGTHEN" ? (++tries == 1 ? LocalServer.Answer(101)
				: LocalServer.Answer(100, "{\"strengthen_info\":{\"item_index\":11,\"item_xml\":1001,\"strengthen\":1,\"percentage\":0,\"GarmunMoney\":4000}}"))
			: LocalServer.Answer(100));
		WorldData.Instance.m_playerData.Gold = 5000;
		PickInventoryItem(11);
		Click(Anchor + "Inventory/InventoryUI/Tool/Btn_Strength");
		Assert.Equal("+0", Label(Strengthen + "Str_Item/StrLabel/Value"));
		Assert.Equal("1 / 12", Label(Strengthen + "ItemCheck/ItemNum"));

		Click(Strengthen + "MaterialList/Grid/ItemSlot0/OneInven_1");
		Assert.Equal("+1", Label(Strengthen + "Str_Item/StrLabel/Value"));
		Click(Strengthen + "Btn_Str");
		Click("/Popup/MsgBox/Box/BtnYes");
		Assert.Equal(ResponseCode.getMessage(101), Label("/Popup/MsgBox/Box/Message"));
		Assert.Equal(5000, WorldData.Instance.m_playerData.Gold);
		Assert.NotNull(WorldData.Instance.m_playerData.GetInvenItemByDataIndex(12));
		Assert.Equal(0, WorldData.Instance.m_playerData.GetInvenItemByDataIndex(11).Strengthen);

		Click("/Popup/MsgBox/Box/BtnConfirm");
		Click(Strengthen + "Btn_Str");
		Click("/Popup/MsgBox/Box/BtnYes");
		Host.Run(5f);

		Assert.Equal(Enumerable.Repeat("ITEM_STRENGTHEN mother_item=11&material_index=12", 2), server.Sent("ITEM_STRENGTHEN"));
		Assert.Equal("+1", Label(Strengthen + "Str_Item/StrLabel/Value"));
		Assert.Equal("+1 Bronze Sword", Label(Anchor + "UIManager/ItemStrengthenResult/name"));
		Assert.Equal(4000, WorldData.Instance.m_playerData.Gold);
		Assert.Null(WorldData.Instance.m_playerData.GetInvenItemByDataIndex(12));
		Assert.Null(GameObject.Find(Strengthen + "MaterialList/Grid/ItemSlot0/OneInven_1"));
		Click(Anchor + "UIManager/ItemStrengthenResult/Btn_OK");
		Assert.Null(GameObject.Find(Anchor + "UIManager/ItemStrengthenResult"));
	}

	[Fact]
	public void TheStrengthenPanelOpenedAgainAfterSlotsAreBoughtListsItsMaterialOfTheNewCount()
	{
		StartVillage(endpoint => endpoint == "ITEM_SHOWMYINVENTORY" ? LocalServer.Answer(100, "[{\"DataIndex\":11,\"ItemIndex\":1001,\"Amount\":1},{\"DataIndex\":12,\"ItemIndex\":1001,\"Amount\":1}]")
			: endpoint == "OTHER_ADDINGSPACE" ? LocalServer.Answer(100, "{\"inven_cnt\":17,\"pet_cnt\":60,\"Diamond\":5}")
			: LocalServer.Answer(100));
		PickInventoryItem(11);
		Click(Anchor + "Inventory/InventoryUI/Tool/Btn_Strength");
		Assert.Equal("1 / 12", Label(Strengthen + "ItemCheck/ItemNum"));
		Click(Anchor + "Background/BackUI/Btn_Back");

		Click(Anchor + "Inventory/InventoryUI/ItemCheck/Btn_Extend");
		ClickAndWait(Anchor + "UIManager/ExtendSlot/Btn_OK");
		Click("/Popup/MsgBox/Box/BtnConfirm");
		Click(Anchor + "Inventory/InventoryUI/Tool/Btn_Strength");

		Assert.Equal("1 / 17", Label(Strengthen + "ItemCheck/ItemNum"));
	}

	[Fact]
	public void AnItemAtMaxStrengthIsUpgradedToTheGradeTheServerGives()
	{
		StartVillage(endpoint => endpoint == "ITEM_SHOWMYINVENTORY" ? LocalServer.Answer(100, "[{\"DataIndex\":11,\"ItemIndex\":1001,\"Amount\":1,\"Strengthening\":5}]")
			: endpoint == "ITEM_UPGRADEITEMVALUE" ? LocalServer.Answer(100, "{\"upgrade_info\":{\"ItemIndex\":1002,\"DataIndex\":11,\"GarmunMoney\":900}}")
			: LocalServer.Answer(100));
		PickInventoryItem(11);
		Assert.Equal(Text("code.7"), Label(Anchor + "Inventory/InventoryUI/Tool/Btn_Strength/Label"));

		Click(Anchor + "Inventory/InventoryUI/Tool/Btn_Strength");
		Assert.Equal("100", Label(Anchor + "Inventory/ItemValueCheck/GoldValue"));
		Click(Anchor + "Inventory/ItemValueCheck/Btn_OK");
		Host.Run(3f);

		Assert.Equal("ITEM_UPGRADEITEMVALUE mother_position=0&position=0&mother_item=11", server.Sent("ITEM_UPGRADEITEMVALUE").Single());
		Assert.Equal("Silver Sword", Label(Anchor + "UIManager/ItemGachaInfo/AniBox/Name"));
		Assert.StartsWith("Rank02", GameObject.Find(Anchor + "UIManager/ItemGachaInfo/AniBox/ItemInfo/Slot/RankImg").GetComponent<UISprite>().spriteName);
		InvenData item = WorldData.Instance.m_playerData.GetInvenItemByDataIndex(11);
		Assert.Equal(2, item.itemData.value);
		Assert.Equal(0, item.Strengthen);
		Assert.Equal(900, WorldData.Instance.m_playerData.Gold);
		Click(Anchor + "UIManager/ItemGachaInfo/Btn_Ok");
		Assert.Equal("Silver Sword", Label(Anchor + "Inventory/InventoryUI/Tool/Name"));
	}
}
