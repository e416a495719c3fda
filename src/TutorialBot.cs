/*
 * Bot that walks a fresh account through a fixed tutorial script. It calls joinCall and LobbyCall
 * directly, skipping Dungeon_Type_1_Bot's random dungeon loop. It then alternates
 * tutorial-complete calls, each with a fixed code, with deck setup, item equipping, job info and
 * three dungeon rounds at indices 1, 2 and 3. Each step waits for the one before, and later steps
 * read lists filled by earlier units. It never sets isFinish.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class TutorialBot : Dungeon_Type_1_Bot
{
	/// <summary>
	/// One unit is reused for every tutorial step; Arrange is called with a new code before each
	/// PlayAct that needs one.
	/// </summary>
	protected BotList.QUEST_TUTORIALCOMPLETE_Unit quest_tutorialcomplete_unit = new BotList.QUEST_TUTORIALCOMPLETE_Unit();
	protected BotList.DECK_DECKTRUNCATE_Unit deck_decktruncate_unit = new BotList.DECK_DECKTRUNCATE_Unit();
	/// <summary>
	/// Kept apart from the inherited deckstat_unit; only this one is arranged in Init.
	/// </summary>
	protected BotList.DECK_GETDECKSTAT_Unit deck_getdeckstat_unit = new BotList.DECK_GETDECKSTAT_Unit();
	protected BotList.PET_GETDECKPETINFO_Unit pet_getdeckpetinfo_unit = new BotList.PET_GETDECKPETINFO_Unit();
	protected BotList.DECK_DECKSETTING_Unit deck_decksetting_unit = new BotList.DECK_DECKSETTING_Unit();
	protected BotList.DECK_DECKSWITCHING_Unit deck_deckswitching_unit = new BotList.DECK_DECKSWITCHING_Unit();
	protected BotList.ITEM_EQUIPPED_Unit item_equipped_unit = new BotList.ITEM_EQUIPPED_Unit();
	protected BotList.JOB_JOBINFO_Unit job_jobinfo_unit = new BotList.JOB_JOBINFO_Unit();

	public TutorialBot() : base()
	{

	}
	public override void Init()
	{
		// Runs the Dungeon_Type_1_Bot and LoginBot setup first, then arranges this deck stat unit.
		base.Init();
		deck_getdeckstat_unit.Arrange();
	}
	public override IEnumerator coCall()
	{
		//	로그인 절차 
		yield return target.StartCoroutine(joinCall());
		yield return target.StartCoroutine(LobbyCall());

		// Each tutorial step is arranged with its code just before it is played; the codes are
		// sent as given.
		quest_tutorialcomplete_unit.Arrange(0x01000000);
		yield return target.StartCoroutine(PlayAct(quest_tutorialcomplete_unit));
		yield return target.StartCoroutine(PlayAct(deck_decktruncate_unit));

		//	0x1000FF00			여기서 부터
		yield return target.StartCoroutine(PlayAct(deck_showmypetinfo_unit));
		// Read after the pet info call; indexing l[0] to l[2] below needs at least three pets.
		var l = deck_showmypetinfo_unit.GetPetList;
		yield return target.StartCoroutine(PlayAct(deck_getdeckstat_unit));
		yield return target.StartCoroutine(PlayAct(pet_getdeckpetinfo_unit));

		//	0x1000FF00
		deck_decksetting_unit.posnum = 2;
		// Places pets l[0], l[1] and l[2] at positions 2, 3 and 4, arranging again after each
		// field change because one unit is reused.
		deck_decksetting_unit.dataindex = l[0].DBIndex + string.Empty;
		deck_decksetting_unit.Arrange();
		yield return target.StartCoroutine(PlayAct(deck_decksetting_unit));
		deck_decksetting_unit.posnum = 3;
		deck_decksetting_unit.dataindex = l[1].DBIndex + string.Empty;
		deck_decksetting_unit.Arrange();
		yield return target.StartCoroutine(PlayAct(deck_decksetting_unit));
		deck_decksetting_unit.posnum = 4;
		deck_decksetting_unit.dataindex = l[2].DBIndex + string.Empty;
		deck_decksetting_unit.Arrange();
		yield return target.StartCoroutine(PlayAct(deck_decksetting_unit));

		//	0x1000FF00 
		deck_deckswitching_unit.dataindex = "char";
		// Moves the "char" entry from position 1 to 3, then pet l[1] from 2 to 4, reading deck
		// stats after each move.
		deck_deckswitching_unit.orgPos = 1;
		deck_deckswitching_unit.newPos = 3;
		deck_deckswitching_unit.Arrange();
		yield return target.StartCoroutine(PlayAct(deck_deckswitching_unit));
		yield return target.StartCoroutine(PlayAct(deck_getdeckstat_unit));
		//	0x1000FF00 
		deck_deckswitching_unit.dataindex = l[1].DBIndex + string.Empty;
		deck_deckswitching_unit.orgPos = 2;
		deck_deckswitching_unit.newPos = 4;
		deck_deckswitching_unit.Arrange();
		yield return target.StartCoroutine(PlayAct(deck_deckswitching_unit));
		yield return target.StartCoroutine(PlayAct(deck_getdeckstat_unit));

		//	0x1000FF00 여기 까지 하면 다음 텤로 넘어간다
		quest_tutorialcomplete_unit.Arrange(0x01000100);
		yield return target.StartCoroutine(PlayAct(quest_tutorialcomplete_unit));

		//	0x1100FF00 튜토리얼 시작 

		yield return target.StartCoroutine(PlayAct(deck_getdeckstat_unit));
		yield return target.StartCoroutine(PlayAct(friend_myfriendlist_unit));

		//	0x1200FF00			자료만  있으면 된당
		quest_tutorialcomplete_unit.Arrange(0x01000200);
		yield return target.StartCoroutine(PlayAct(quest_tutorialcomplete_unit));
		//	0x1300FF00
		quest_tutorialcomplete_unit.Arrange(0x01000300);
		yield return target.StartCoroutine(PlayAct(quest_tutorialcomplete_unit));
		//	0x1400FF00

		quest_tutorialcomplete_unit.Arrange(0x01000400);
		yield return target.StartCoroutine(PlayAct(quest_tutorialcomplete_unit));

		// Deck stats and the friend list are refreshed, then the first dungeon round runs at index
		// 1. A nonzero index fixes the dungeon and the clear code, and DungeonInCall ends with its
		// own LobbyCall.
		yield return target.StartCoroutine(PlayAct(deck_getdeckstat_unit));
		yield return target.StartCoroutine(PlayAct(friend_myfriendlist_unit));

		//	던전 당근 1월 1
		yield return target.StartCoroutine(DungeonInCall(0x01));
		//	0x4000FF00
		quest_tutorialcomplete_unit.Arrange(0x03010000);
		yield return target.StartCoroutine(PlayAct(quest_tutorialcomplete_unit));
		//	0x1500FF00
		quest_tutorialcomplete_unit.Arrange(0x01000500);
		yield return target.StartCoroutine(PlayAct(quest_tutorialcomplete_unit));

		//	던전 도착 후 절차 또 시작 
		yield return target.StartCoroutine(LobbyCall());
		// Arranged after a second lobby pass in a row, the first being the one DungeonInCall ended
		// with.
		quest_tutorialcomplete_unit.Arrange(0x01010000);
		yield return target.StartCoroutine(PlayAct(quest_tutorialcomplete_unit));

		//	0x1600FF00
		yield return target.StartCoroutine(PlayAct(deck_showmypetinfo_unit));
		// Refreshes pet, deck and inventory data, so itemList below reflects the account after the
		// first dungeon.
		yield return target.StartCoroutine(PlayAct(deck_getdeckstat_unit));
		yield return target.StartCoroutine(PlayAct(pet_getdeckpetinfo_unit));
		yield return target.StartCoroutine(PlayAct(item_showmyinventory_unit));
		// Equips the first inventory item as the weapon, so the inventory must not be empty here.
		var itemList = item_showmyinventory_unit.itemList;
		item_equipped_unit.equipped_position = Define.EquipKindType.Weapon; // Weapon;
		item_equipped_unit.item_index = itemList[0].DataIndex;
		item_equipped_unit.Arrange();
		yield return target.StartCoroutine(PlayAct(item_equipped_unit));
		//	0x1700FF00
		quest_tutorialcomplete_unit.Arrange(0x01010200);
		yield return target.StartCoroutine(PlayAct(quest_tutorialcomplete_unit));

		//	0x1800FF00
		yield return target.StartCoroutine(PlayAct(deck_getdeckstat_unit));
		yield return target.StartCoroutine(PlayAct(friend_myfriendlist_unit));

		yield return target.StartCoroutine(DungeonInCall(0x02));

		//	0x2000FF00
		quest_tutorialcomplete_unit.Arrange(0x02020000);
		yield return target.StartCoroutine(PlayAct(quest_tutorialcomplete_unit));

		//	0x4000FF00
		quest_tutorialcomplete_unit.Arrange(0x03020000);
		yield return target.StartCoroutine(PlayAct(quest_tutorialcomplete_unit));
		//	0x1A00FF00
		quest_tutorialcomplete_unit.Arrange(0x01020000);
		yield return target.StartCoroutine(PlayAct(quest_tutorialcomplete_unit));
		//	0x1B00FF00
		quest_tutorialcomplete_unit.Arrange(0x01020100);
		yield return target.StartCoroutine(PlayAct(quest_tutorialcomplete_unit));

		//	0x1900FF00
		yield return target.StartCoroutine(PlayAct(deck_showmypetinfo_unit));
		// The same pet and deck refresh comes before the job info calls.
		yield return target.StartCoroutine(PlayAct(deck_getdeckstat_unit));
		yield return target.StartCoroutine(PlayAct(pet_getdeckpetinfo_unit));
		yield return target.StartCoroutine(PlayAct(job_jobinfo_unit));

		yield return target.StartCoroutine(PlayAct(job_jobinfo_unit));
		//	0x1C00FF00
		yield return target.StartCoroutine(PlayAct(quest_tutorialcomplete_unit));

		yield return target.StartCoroutine(PlayAct(deck_showmypetinfo_unit));
		yield return target.StartCoroutine(PlayAct(deck_getdeckstat_unit));
		yield return target.StartCoroutine(PlayAct(pet_getdeckpetinfo_unit));

		yield return target.StartCoroutine(PlayAct(deck_getdeckstat_unit));
		yield return target.StartCoroutine(PlayAct(friend_myfriendlist_unit));

		// Third dungeon round at index 3, again followed by its own lobby pass.
		yield return target.StartCoroutine(DungeonInCall(0x03));
		//	0x1E00FF00
		yield return target.StartCoroutine(PlayAct(quest_tutorialcomplete_unit));
		//	0x1F00FF00
		yield return target.StartCoroutine(PlayAct(quest_tutorialcomplete_unit));


		//	튜토리얼 끝?
		Debug.Log("TutorialBot finish");
		yield break;
	}
}
