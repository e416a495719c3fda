using System.Linq;
using UnityEngine;
using Xunit;

// The pet inventory's sale and division, and the pet collection, as the start's village scene joins
// them, each request answered by the village tests' listener.
public partial class VillageTests
{
	const string PetDetail = PetInven + "TeamManager/DetailInfoBtn/";

	[Fact]
	public void PetsPickedForSaleAreSoldButOneInTheDeckIsRefusedAndAnotherDividedGivesItsStones()
	{
		// pet 23 is at the second place of the deck
		OpenRoster(endpoint => endpoint == "DECK_GETDECKSTAT" ? LocalServer.Answer(100, "{\"pos1_info\":\"char\",\"pos2_info\":{\"pet_index\":23},\"pos3_info\":\"0\",\"pos4_info\":\"0\"}")
			: endpoint == "PET_PETSELLING" ? LocalServer.Answer(100, "{\"GarmunMoney\":2400}")
			: endpoint == "PET_DIVIDINGPET" ? LocalServer.Answer(100, "{\"dividing_info\":{\"item_index\":5301,\"Amount\":2,\"DataIndex\":31},\"quest_info\":{\"isClear\":0}}")
			: Pets(endpoint));
		Click(Roster + "List/Grid/IC_Creature/Creature_1");
		Click(PetDetail + "Btn_Sell");
		// Creature_3 is pet 23, which is in the deck, so picking it for sale is refused with
		// code.254.
		Click(Roster + "List/Grid/IC_Creature/Creature_3");
		Assert.Equal(Text("code.254"), Label("/Popup/MsgBox/Box/Message"));
		Click("/Popup/MsgBox/Box/BtnConfirm");
		Click(Roster + "List/Grid/IC_Creature/Creature_1");
		// One pet picked, out of a limit of six.
		Assert.Equal("1/6", Label(Roster + "SellTool/SellPrice/count"));
		Assert.Equal("2,400G", Label(Roster + "SellTool/SellPrice/value"));

		Click(Roster + "SellTool/Btn_Sell");
		Click(Anchor + "Inventory/RequestSell/Btn_Sell");

		// Pets for sale go as an array field, pet_index[].
		Assert.Equal("PET_PETSELLING pet_index[]=22", server.Sent("PET_PETSELLING").Single());
		// The gold shown is the answer's GarmunMoney, 2400.
		Assert.Equal("2,400", Label(Anchor + "Background/BackUI/Gold"));
		Assert.Equal(new[] { 21, 23 }, RosterPets());
		Assert.Null(GameObject.Find(Roster + "SellTool"));
		// After the sale, the detail card falls to pet 21, table 138.
		Assert.Equal("Txt_Pet138", Label(Deck + "ExpendCard/CardInfo/Name"));

		Click(PetDetail + "Btn_Disassemble");
		Assert.Equal("Txt_Pet138", Label(Anchor + "UIManager/CreSell/Name"));
		Assert.Equal("Lv.3", Label(Anchor + "UIManager/CreSell/Level"));
		Click(Anchor + "UIManager/CreSell/Btn_Sell");

		Assert.Equal("PET_DIVIDINGPET pet_index=21", server.Sent("PET_DIVIDINGPET").Single());
		Assert.Equal(XMLSingleton.Instance.FindItemList(5301).name + " X2", Label(Anchor + "UIManager/Divid/Name"));
		// The division's answer adds two of item 5301 under DataIndex 31.
		Assert.Equal(2, WorldData.Instance.m_playerData.GetInvenItemByXmlIndex(5301).Amount);
		Assert.Equal(new[] { 23 }, RosterPets());
	}

	[Fact]
	public void TheCollectionOpensOnTheFirstClassAndMarksThePetsTheAccountHasHad()
	{
		StartVillage(endpoint => endpoint == "PET_RESEARCHPETCOLLECTION"
			? LocalServer.Answer(100, "{\"my_pet\":[{\"PetIndex\":138},{\"PetIndex\":301}],\"max_level\":[{\"pet_index\":301}]}")
			: LocalServer.Answer(100));
		Click(Anchor + "MainIconUI/Btn_Collection");

		string collection = Anchor + "Collection/Collect/";
		// Two pets of the answer's my_pet are among the six slots of the first class.
		Assert.Equal("2 / 6", Label(collection + "CollectCount"));
		GameObject[] shown = EventCollection.Instance.ChildGameObject.Where(slot => slot.activeSelf).ToArray();
		Assert.Equal(6, shown.Length);
		foreach (GameObject slot in shown)
		{
			short pet = slot.GetComponent<CollectionIndex>()._DataCollection.Cre_Index;
			// Pets the account has had show at full alpha, the rest at half.
			Assert.Equal(pet == 138 || pet == 301 ? 1f : 0.5f, slot.GetComponent<UISprite>().alpha);
			// Max shows only for pets listed in max_level.
			Assert.Equal(pet == 301, slot.transform.FindChild("Max").gameObject.activeSelf);
		}

		Click(collection + "Tabs/Btn_DEF");
		Assert.Equal("0 / 0", Label(collection + "CollectCount"));
	}
}
