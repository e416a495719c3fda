using System.Linq;
using UnityEngine;
using Xunit;

// The equipment window as the start's village scene joins it, opened from the hero's card in the
// pet inventory's team manager, each request answered by the village tests' listener.
public partial class VillageTests
{
	const string Equip = Anchor + "UIManager/ItemEquip/";

	// the village of a hero holding these items, whose equipping the server takes
	void StartWithItems(string items)
	{
		StartVillage(endpoint => endpoint == "DECK_GETDECKSTAT" ? DeckStat
			: endpoint == "JOB_JOBINFO" ? LocalServer.Answer(100, "[{\"Job_voc\":1,\"JobIndex\":1,\"JobLevel\":1,\"JobMaxLevel\":50,\"JobExp\":0,\"Job_value\":1}]")
			: endpoint == "ITEM_SHOWMYINVENTORY" ? LocalServer.Answer(100, items)
			: endpoint == "ITEM_EQUIPPED" ? LocalServer.Answer(100, "{\"extra_info\":{\"GarmunMoney\":600}}")
			: LocalServer.Answer(100));
	}

	[Fact]
	public void ASwordEquippedFromTheHerosCardShowsOnItsPlaceWithItsOptionAndTakenOffLeavesItEmpty()
	{
		StartWithItems("[{\"DataIndex\":11,\"ItemIndex\":1001,\"Amount\":1,\"EquippedPos\":0,\"Strengthening\":0,\"percentage\":0}]");
		// the sword with a minimum attack option of 5, which the table's rows leave out
		ItemData sword = XMLSingleton.Instance.FindItemList(1001);
		sword.option1 = OPTION_INDEX.VALUE_MINATK;
		sword.option1Value = 5;

		Click(Anchor + "MainIconUI/Btn_PetInven");
		Click(Anchor + "PetInven/CreInvenUI/TeamManager/Deck/ExpendCard/ItemInfo/Weapon");
		Assert.Equal("Bronze Sword", Label(Equip + "EquipInven/DetailItem/Name"));
		Click(Equip + "EquipInven/Btn_Equip");
		Click("/Popup/MsgBox/Box/BtnYes");

		Assert.Equal("ITEM_EQUIPPED item_index=11&equipped=char&equipped_position=1", server.Sent("ITEM_EQUIPPED").Single());
		Assert.Equal("Bronze Sword", Label(Equip + "BGINFO/WeaponIcon/Name"));
		Assert.Equal("IC_IT_SWORD01", GameObject.Find(Equip + "BGINFO/WeaponIcon/Slot/IconImg").GetComponent<UISprite>().spriteName);
		Assert.Null(GameObject.Find(Equip + "EquipInven/List/Grid/ItemSlot0"));
		Click(Equip + "BGINFO/DetailStatue");
		Assert.Equal("17[1EFF00](+5)[-]", Label(Equip + "DetailView/minAtk_title/minAtkValue"));

		Click(Equip + "BGINFO/WeaponIcon/Btn_Clean");
		Assert.Equal("Bronze Sword", Label(Equip + "MsgBox_Clean/MsgBox_bg4/MsgBox_Name"));
		Click(Equip + "MsgBox_Clean/Btn_OK");

		Assert.Equal("ITEM_EQUIPPED item_index=11&equipped=char&equipped_position=11", server.Sent("ITEM_EQUIPPED").Last());
		Assert.Equal("", Label(Equip + "BGINFO/WeaponIcon/Name"));
		Assert.Equal("Empty", GameObject.Find(Equip + "BGINFO/WeaponIcon/Slot/IconImg").GetComponent<UISprite>().spriteName);
		Assert.Null(GameObject.Find(Equip + "BGINFO/WeaponIcon/Btn_Clean"));
		Assert.Equal("600", Label(Anchor + "Background/BackUI/Gold"));
	}

	[Fact]
	public void ASecondSwordEquippedOverTheFirstPutsTheFirstBackInTheList()
	{
		StartWithItems("[{\"DataIndex\":11,\"ItemIndex\":1001,\"Amount\":1},{\"DataIndex\":12,\"ItemIndex\":1002,\"Amount\":1}]");
		Click(Anchor + "MainIconUI/Btn_PetInven");
		Click(Anchor + "PetInven/CreInvenUI/TeamManager/Deck/ExpendCard/ItemInfo/Weapon");
		Click(Equip + "EquipInven/Btn_Equip");
		Click("/Popup/MsgBox/Box/BtnYes");
		Assert.Equal("Silver Sword", Label(Equip + "BGINFO/WeaponIcon/Name"));

		Click(Equip + "EquipInven/Btn_Equip");
		Click("/Popup/MsgBox/Box/BtnYes");

		Assert.Equal("Bronze Sword", Label(Equip + "BGINFO/WeaponIcon/Name"));
		Assert.NotNull(GameObject.Find(Equip + "EquipInven/List/Grid/ItemSlot0/InvenItem_1"));
		Assert.Equal(12, GameObject.Find(Equip + "EquipInven/List/Grid/ItemSlot0/InvenItem_1").GetComponent<InvenItemData>().ItemIndex);
	}
}
