using System.Linq;
using UnityEngine;
using Xunit;

// The pet inventory's roster and deck as the start's village scene joins them, each request
// answered by the village tests' listener.
public partial class VillageTests
{
	const string PetInven = Anchor + "PetInven/CreInvenUI/";
	const string Roster = PetInven + "Menu_CreInven/";
	const string Deck = PetInven + "TeamManager/Deck/";

	// pets 21 (table 138, level 3), 22 (227, level 5, +2) and 23 (201, level 1); each deck with the
	// hero at its first place
	static string Pets(string endpoint)
	{
		switch (endpoint)
		{
		case "DECK_SHOWMYPETINFO": return LocalServer.Answer(100, "[{\"id\":21,\"PetIndex\":138,\"PetLevel\":3,\"PetExp\":0,\"Strengthen\":0,\"StrengthenPoint\":0},{\"id\":22,\"PetIndex\":227,\"PetLevel\":5,\"PetExp\":0,\"Strengthen\":2,\"StrengthenPoint\":0},{\"id\":23,\"PetIndex\":201,\"PetLevel\":1,\"PetExp\":0,\"Strengthen\":0,\"StrengthenPoint\":0}]");
		case "DECK_GETDECKSTAT": return DeckStat;
		case "JOB_JOBINFO": return LocalServer.Answer(100, "[{\"Job_voc\":1,\"JobIndex\":1,\"JobLevel\":1,\"JobMaxLevel\":50,\"JobExp\":0,\"Job_value\":1}]");
		}
		return LocalServer.Answer(100);
	}

	// the village with nine pet places, the pet inventory opened and its roster sorted by level
	void OpenRoster(System.Func<string, string> answer)
	{
		StartVillage(answer);
		WorldData.Instance.m_playerData.m_petInvenData.SlotCount = 9;
		Click(Anchor + "MainIconUI/Btn_PetInven");
		Choose(Roster + "SortList", 2);
	}

	// the pets of the roster's first row, in the order shown
	static int[] RosterPets()
	{
		// Missing slots are skipped, so a roster with fewer pets gives a shorter array.
		return Enumerable.Range(1, 3).Select(i => GameObject.Find(Roster + "List/Grid/IC_Creature/Creature_" + i))
			.Where(slot => slot != null).Select(slot => slot.GetComponent<InvenItemData>().ItemIndex).ToArray();
	}

	[Fact]
	public void TheRosterListsThePetsTheServerGivesInTheOrderChosenAndATapShowsOne()
	{
		OpenRoster(Pets);
		// Sorted by level, the order is 22 (level 5), 21 (level 3), 23 (level 1). OrderList 1
		// reverses it to 23, 21, 22.
		Assert.Equal(new[] { 22, 21, 23 }, RosterPets());
		// The name label shows Txt_Pet plus the table index: 227 for pet 22.
		Assert.Equal("Txt_Pet227", Label(Roster + "List/Grid/IC_Creature/Creature_1/NameBox/Name"));
		Assert.Equal("Lv 5", Label(Roster + "List/Grid/IC_Creature/Creature_1/Level"));
		Assert.Equal("+2", Label(Roster + "List/Grid/IC_Creature/Creature_1/Str"));
		Choose(Roster + "OrderList", 1);
		Assert.Equal(new[] { 23, 21, 22 }, RosterPets());

		// In the reversed order Creature_2 is still pet 21, table 138, level 3.
		Click(Roster + "List/Grid/IC_Creature/Creature_2");

		Assert.Equal("Txt_Pet138", Label(Deck + "ExpendCard/CardInfo/Name"));
		Assert.Equal("3 / 15", Label(Deck + "ExpendCard/StatueInfo/Level/Value"));
		Assert.NotNull(GameObject.Find(Anchor + "ModelGroup/Model_Deck/Puppy"));
		Assert.NotNull(GameObject.Find(PetInven + "TeamManager/DetailInfoBtn/Btn_Register"));
		Assert.Null(GameObject.Find(PetInven + "TeamManager/Basic_UI"));
	}

	[Fact]
	public void APetPutInTheDeckTakesItsPlaceThereAndInTheLobbyAndAnotherDeckBecomesTheMainOne()
	{
		// The [2] answer names deck 2 as the main one.
		OpenRoster(endpoint => endpoint == "GARMUN_SETMAINDECK" ? LocalServer.Answer(100, "[2]") : Pets(endpoint));
		Click(Roster + "List/Grid/IC_Creature/Creature_1");
		Click(PetInven + "TeamManager/DetailInfoBtn/Btn_Register");
		Click(Deck + "DunCreature_2");

		// The form sends deck 1, place 2, and the pet's id 22 as pos_kind.
		Assert.Equal("DECK_DECKSETTING deck_no=1&pos_no=2&pos_kind=22", server.Sent("DECK_DECKSETTING").Single());
		Assert.Equal("pet_227", GameObject.Find(Deck + "DunCreature_2/Icon").GetComponent<UISprite>().spriteName);
		Assert.Equal("Lv5", Label(Deck + "DunCreature_2/Level"));
		// The Enter mark on the roster slot shows the pet sits in a deck.
		Assert.NotNull(GameObject.Find(Roster + "List/Grid/IC_Creature/Creature_1/Enter"));
		Click(Anchor + "Background/BackUI/Btn_Back");
		Assert.NotNull(GameObject.Find("/UI Root (2D)/Camera_1/Lobby/CreatureModel0/Puppy"));

		Click(Anchor + "MainIconUI/Btn_PetInven");
		Click(Deck + "Btn_Deck2");

		Assert.Equal("GARMUN_SETMAINDECK deck_position=2", server.Sent("GARMUN_SETMAINDECK").Single());
		// Changing the main deck fetches deck 2's stats, and DeckStat has no pet at place 2, hence
		// Empty_Icon.
		Assert.Equal("DECK_GETDECKSTAT deck_no=2", server.Sent("DECK_GETDECKSTAT").Last());
		Assert.Equal(2, WorldData.Instance.m_playerData.m_deckData.CurDeckNum);
		Assert.Equal("Empty_Icon", GameObject.Find(Deck + "DunCreature_2/Icon").GetComponent<UISprite>().spriteName);
	}
}
