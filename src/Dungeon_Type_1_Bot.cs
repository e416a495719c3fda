/*
 * Bot that logs in, then repeats a dungeon round 10 to 19 times and sets isFinish so BotTester
 * replaces it. Each round refreshes deck and friend data, enters and then leaves one dungeon with
 * the same info, and ends with the lobby calls.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
public class Dungeon_Type_1_Bot : LoginBot
{
	protected BotList.Normal_DUNGEON_DUNGEONIN_Unit normal_dungeon_dungeonin_unit = new BotList.Normal_DUNGEON_DUNGEONIN_Unit();
	protected BotList.Normal_DUNGEON_DUNGEONOUT_Unit normal_dungeon_dungeonout_unit = new BotList.Normal_DUNGEON_DUNGEONOUT_Unit();

	protected BotList.DECK_DECKTRUNCATE_Unit decktruncate_unit = new BotList.DECK_DECKTRUNCATE_Unit();

	public Dungeon_Type_1_Bot() : base()
	{

	}
	public override void Init()
	{
		// Runs the login setup first; deckstat and the friend list are arranged only once here and
		// are reused in every round.
		base.Init();
		deckstat_unit.Arrange();
		friend_myfriendlist_unit.Arrange();
	}
	public override IEnumerator coCall()
	{
		//	로그인 절차 
		yield return target.StartCoroutine(base.coCall());
		//	수행작업 
		int rand = r.Next(10) + 10;
		// r.Next(10) gives 0 to 9, so rand is 10 to 19 rounds.
		while (rand != 0)
		{
			yield return target.StartCoroutine(DungeonInCall());
			rand--;
		}
		Debug.Log("Dungeon_Type_1_Bot finish");
		isFinish = true;
	}

	protected IEnumerator DungeonInCall(int dunIdx = 0)
	{
		yield return target.StartCoroutine(PlayAct(deckstat_unit));
		yield return target.StartCoroutine(PlayAct(friend_myfriendlist_unit));
		BotList.s_NORMAL_DUNGEON_INFO info = new BotList.s_NORMAL_DUNGEON_INFO();
		info.deckNo = 1;
		info.FriendCode = 0;
		info.dungeon_clear_code = dunIdx == 0 ? r.Next(1) +1 : 1;
		info.dungeon_mode = 0;
		// Index 0 picks a random dungeon from 1 to 191, because the int Range excludes 192;
		// TutorialBot passes fixed indices instead.
		info.dungeonIdx = dunIdx == 0 ? UnityEngine.Random.Range(1, 192) : dunIdx;
		info.goldDiv = 0;
		info.expDiv = 0;
		info.speedDiv = 0;
		normal_dungeon_dungeonin_unit.info = info;
		normal_dungeon_dungeonin_unit.Arrange();
		yield return target.StartCoroutine(PlayAct(normal_dungeon_dungeonin_unit));
		normal_dungeon_dungeonout_unit.info = info;
		normal_dungeon_dungeonout_unit.Arrange();
		yield return target.StartCoroutine(PlayAct(normal_dungeon_dungeonout_unit));

		yield return target.StartCoroutine(LobbyCall());
	}
}
