using System.Linq;
using UnityEngine;
using Xunit;

// The pet inventory's strengthen, evolution and transcend as the start's village scene joins them,
// each request answered by the village tests' listener.
public partial class VillageTests
{
	const string Action = Anchor + "EventCreatureAction/window/";
	const string Result = Anchor + "UIManager/CreResult/";
	const string Trencend = Anchor + "EventTrencend/window/";

	// the pets the server lists, with the basic answers of the roster
	static System.Func<string, string> PetList(string pets, System.Func<string, string> answer)
	{
		return endpoint => endpoint == "DECK_SHOWMYPETINFO" ? LocalServer.Answer(100, pets) : answer(endpoint) ?? Pets(endpoint);
	}

	// the pet with this DataIndex tapped in the roster, and its detail button
	static void PickPet(int dataIndex, string button)
	{
		string row = Roster + "List/Grid/IC_Creature/";
		Click(row + Enumerable.Range(1, 3).Select(i => "Creature_" + i).First(slot => GameObject.Find(row + slot).GetComponent<InvenItemData>().ItemIndex == dataIndex));
		Click(PetInven + "TeamManager/DetailInfoBtn/" + button);
	}

	// the material with this DataIndex tapped in the strengthen window's list
	static void PickMaterial(int dataIndex)
	{
		string row = Action + "List/Grid/IC_Creature/";
		Click(row + Enumerable.Range(1, 5).Select(i => "Creature_" + i).First(slot => GameObject.Find(row + slot) != null && GameObject.Find(row + slot).GetComponent<InvenItemData>().ItemIndex == dataIndex));
	}

	[Fact]
	public void APetStrengthenedWithAnotherUsesItUpAndTheResultShowsTheNewStrength()
	{
		int tries = 0;
		OpenRoster(PetList("[{\"id\":21,\"PetIndex\":227,\"PetLevel\":5,\"PetExp\":0,\"Strengthen\":2,\"StrengthenPoint\":0},{\"id\":22,\"PetIndex\":138,\"PetLevel\":3,\"PetExp\":0,\"Strengthen\":0,\"StrengthenPoint\":0},{\"id\":23,\"PetIndex\":201,\"PetLevel\":1,\"PetExp\":0,\"Strengthen\":0,\"StrengthenPoint\":0}]",
			endpoint => endpoint != "PET_PETSTRENGTHEN" ? null : ++tries == 1 ? LocalServer.Answer(101)
				: LocalServer.Answer(100, "{\"strengthen_info\":{\"result\":1,\"strengthen\":3,\"StrengthenPoint\":0,\"GarmunMoney\":3800},\"quest_info\":{\"isClear\":0}}")));
		WorldData.Instance.m_playerData.Gold = 10000;
		PickPet(21, "Btn_Strengthen");
		Assert.Equal("+2", Label(Action + "BG_Strengthen/MainIcon/Str"));
		Assert.Equal("6,200", Label(Action + "NeedGold/NeedGoldValue"));

		PickMaterial(22);
		Assert.Equal("Txt_Pet138", Label(Action + "BG_Strengthen/SubIcon/NameBox/Name"));
		Assert.Equal("100(+0)%", Label(Action + "StrengthenProb/StrengthenProbValue"));
		Click(Action + "Btn_Strengthen");
		Click("/Popup/MsgBox/Box/BtnYes");
		Assert.Equal(ResponseCode.getMessage(101), Label("/Popup/MsgBox/Box/Message"));
		Assert.NotNull(WorldData.Instance.m_playerData.GetPetByDataIndex(22));
		Assert.Equal(10000, WorldData.Instance.m_playerData.Gold);

		Click("/Popup/MsgBox/Box/BtnConfirm");
		Click(Action + "Btn_Strengthen");
		Click("/Popup/MsgBox/Box/BtnYes");
		Host.Run(5f);

		Assert.Equal(Enumerable.Repeat("PET_PETSTRENGTHEN mother_pet=21&material_pet=22", 2), server.Sent("PET_PETSTRENGTHEN"));
		Assert.Null(WorldData.Instance.m_playerData.GetPetByDataIndex(22));
		Assert.Equal(3, WorldData.Instance.m_playerData.GetPetByDataIndex(21).Strengthen);
		Assert.Equal(3800, WorldData.Instance.m_playerData.Gold);
		Assert.Equal("+3", Label(Result + "ResultStrengthen"));
		Assert.Equal("2", Label(Result + "BG_Info/BeforeStrengthen/Value"));
		Assert.Equal("3", Label(Result + "BG_Info/AfterStrengthen/Value"));
		Click(Result + "Btn_OK");
		Assert.Null(GameObject.Find(Result));
		Assert.Equal("+3", Label(Action + "BG_Strengthen/MainIcon/Str"));
		Assert.Null(GameObject.Find(Action + "List/Grid/IC_Creature/Creature_2"));
	}

	[Fact]
	public void TwoPetsAtTheTopOfTheirGradeEvolveIntoThePetTheServerGives()
	{
		OpenRoster(PetList("[{\"id\":31,\"PetIndex\":227,\"PetLevel\":15,\"PetExp\":0,\"Strengthen\":5,\"StrengthenPoint\":0},{\"id\":32,\"PetIndex\":138,\"PetLevel\":15,\"PetExp\":0,\"Strengthen\":5,\"StrengthenPoint\":0},{\"id\":33,\"PetIndex\":201,\"PetLevel\":1,\"PetExp\":0,\"Strengthen\":0,\"StrengthenPoint\":0}]",
			endpoint => endpoint == "PET_PETEVOLUTION" ? LocalServer.Answer(100, "{\"evolution_info\":{\"DataIndex\":34,\"Cre_Index\":301},\"quest_info\":{\"isClear\":0}}") : null));
		PickPet(33, "Btn_Evolution");
		Assert.Equal(Text("code.62"), Label("/Popup/MsgBox/Box/Message"));
		Click("/Popup/MsgBox/Box/BtnConfirm");

		PickPet(31, "Btn_Evolution");
		Assert.Null(GameObject.Find(Action + "List/Grid/IC_Creature/Creature_2"));
		PickMaterial(32);
		Click(Action + "Btn_Strengthen");
		Click("/Popup/MsgBox/Box/BtnYes");
		Host.Run(5f);

		Assert.Equal("PET_PETEVOLUTION mother_pet=31&material_pet=32", server.Sent("PET_PETEVOLUTION").Single());
		Assert.Null(WorldData.Instance.m_playerData.GetPetByDataIndex(31));
		Assert.Null(WorldData.Instance.m_playerData.GetPetByDataIndex(32));
		Assert.Equal(301, WorldData.Instance.m_playerData.GetPetByDataIndex(34).TableIndex);
		Assert.Equal(Text("code.27"), Label(Result + "Dirct_Text/Label"));
		Assert.NotNull(GameObject.Find(Result + "Ani_Rank"));
		Click(Result + "Btn_OK");
		Assert.Null(GameObject.Find(Action));
		Assert.Equal(new[] { 34, 33 }, RosterPets());
		Assert.Equal("Txt_Pet301", Label(Roster + "List/Grid/IC_Creature/Creature_1/NameBox/Name"));
	}

	[Fact]
	public void APetRefusedAsEvolutionMaterialIsNotSentInPlaceOfTheOneChosenBefore()
	{
		OpenRoster(PetList("[{\"id\":31,\"PetIndex\":227,\"PetLevel\":15,\"PetExp\":0,\"Strengthen\":5,\"StrengthenPoint\":0},{\"id\":32,\"PetIndex\":138,\"PetLevel\":15,\"PetExp\":0,\"Strengthen\":5,\"StrengthenPoint\":0},{\"id\":35,\"PetIndex\":301,\"PetLevel\":15,\"PetExp\":0,\"Strengthen\":5,\"StrengthenPoint\":0}]",
			endpoint => null));
		PickPet(31, "Btn_Evolution");
		PickMaterial(32);
		PickMaterial(35);
		Assert.Equal(Text("code.86"), Label("/Popup/MsgBox/Box/Message"));
		Click("/Popup/MsgBox/Box/BtnConfirm");
		Click(Action + "Btn_Strengthen");
		Click("/Popup/MsgBox/Box/BtnYes");
		Host.Run(5f);

		Assert.Empty(server.Sent("PET_PETEVOLUTION"));
	}

	[Fact]
	public void AGradeSixPetAtLevelFiftyIsTranscendedForItsStones()
	{
		OpenRoster(PetList("[{\"id\":41,\"PetIndex\":701,\"PetLevel\":50,\"PetExp\":0,\"Strengthen\":5,\"StrengthenPoint\":0}]",
			endpoint => endpoint == "ITEM_SHOWMYINVENTORY" ? LocalServer.Answer(100, "[{\"DataIndex\":51,\"ItemIndex\":5003,\"Amount\":2}]")
				: endpoint == "PET_PETTRENCEND" ? LocalServer.Answer(100, "{\"trencend_info\":{\"GarmunMoney\":50000},\"quest_info\":{\"isClear\":0}}") : null));
		PickPet(41, "Btn_Over");
		Assert.Equal("1", Label(Trencend + "InfoData/StoneValue"));
		Assert.Equal("450000", Label(Trencend + "InfoData/PriceValue"));
		Assert.Equal("2", Label(Trencend + "CreStone/count"));
		Assert.Equal("+5", Label(Trencend + "CreOver/str"));

		Click(Trencend + "Btn_Trencend");
		Click("/Popup/MsgBox/Box/BtnYes");
		Host.Run(4f);

		Assert.Equal("PET_PETTRENCEND pet_index=41", server.Sent("PET_PETTRENCEND").Single());
		Assert.Equal(6, WorldData.Instance.m_playerData.GetPetByDataIndex(41).Strengthen);
		Assert.Equal(1, WorldData.Instance.m_playerData.GetInvenItemByDataIndex(51).Amount);
		Assert.Equal(50000, WorldData.Instance.m_playerData.Gold);
		Assert.Equal("+6", Label(Anchor + "UIManager/CreTrecend/STR"));
		Assert.Equal(Text("code.150"), Label(Anchor + "UIManager/CreTrecend/Dirct_Text/Label"));
	}

	[Fact]
	public void ATranscendThatUsesTheLastStonesIsNotOfferedAgainWithoutStones()
	{
		OpenRoster(PetList("[{\"id\":41,\"PetIndex\":701,\"PetLevel\":50,\"PetExp\":0,\"Strengthen\":5,\"StrengthenPoint\":0}]",
			endpoint => endpoint == "ITEM_SHOWMYINVENTORY" ? LocalServer.Answer(100, "[{\"DataIndex\":51,\"ItemIndex\":5003,\"Amount\":1}]")
				: endpoint == "PET_PETTRENCEND" ? LocalServer.Answer(100, "{\"trencend_info\":{\"GarmunMoney\":50000},\"quest_info\":{\"isClear\":0}}") : null));
		PickPet(41, "Btn_Over");
		Click(Trencend + "Btn_Trencend");
		Click("/Popup/MsgBox/Box/BtnYes");
		Host.Run(4f);
		Click(Anchor + "UIManager/CreTrecend/Btn_OK");

		Click(Trencend + "Btn_Trencend");
		Assert.Equal(Text("code.252"), Label("/Popup/MsgBox/Box/Message"));
		Assert.Equal("PET_PETTRENCEND pet_index=41", server.Sent("PET_PETTRENCEND").Single());
	}
}
