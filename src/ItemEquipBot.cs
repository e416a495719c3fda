/*
 * Bot that logs in, then exercises items: 10 diamond purchases, 10 slot extensions and 5 gacha
 * pulls. It then reads the inventory and the deck and pet data. It never sets isFinish.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;
public class ItemEquipBot : LoginBot
{
	protected BotList.ITEM_PURCHASE_DIAMOND_Unit item_purchase_diamond_unit = new BotList.ITEM_PURCHASE_DIAMOND_Unit();
	protected BotList.ExtendSlot_Unit extendslot_unit = new BotList.ExtendSlot_Unit();
	protected BotList.GACHA_GETGACHA_Unit gacha_getgacha_Unit = new BotList.GACHA_GETGACHA_Unit();
	protected BotList.PET_GETDECKPETINFO_Unit pet_getdeckpetinfo_unit = new BotList.PET_GETDECKPETINFO_Unit();
	protected BotList.ITEM_EQUIPPED_Unit item_equipped_unit = new BotList.ITEM_EQUIPPED_Unit();

	public ItemEquipBot() : base()
	{

	}
	public override void Init()
	{
		base.Init();
		item_purchase_diamond_unit.Arrange();
		// division is set before Arrange, and the arranged unit is then replayed for all ten calls
		// below.
		extendslot_unit.division = 0;
		extendslot_unit.Arrange();
		gacha_getgacha_Unit.Arrange();
	}
	public override IEnumerator coCall()
	{
		//	로그인 절차 
		yield return target.StartCoroutine(base.coCall());
		//	수행작업 
		//			아이템 기능 확인하는 봇으
		for (int i = 0; i < 10; i++)
		{
			yield return target.StartCoroutine(PlayAct(item_purchase_diamond_unit));
		}
		for (int i = 0; i < 10; i++)
		{
			yield return target.StartCoroutine(PlayAct(extendslot_unit));
		}

		for (int i = 0; i < 5; i++)
		{
			yield return target.StartCoroutine(PlayAct(gacha_getgacha_Unit));
		}
		yield return target.StartCoroutine(PlayAct(item_showmyinventory_unit));

		var l = item_showmyinventory_unit.itemList;

		// After the 5 pulls the inventory must hold at least 50 items; otherwise exc is thrown
		// with the count and the later calls are not made.
		if (l.Count < 50)
		{
			throw new exc("뽑은 갯수와 인벤토리 갯수가 다름 : " + l.Count);
		}

		yield return target.StartCoroutine(PlayAct(deck_showmypetinfo_unit));
		yield return target.StartCoroutine(PlayAct(deckstat_unit));
		yield return target.StartCoroutine(PlayAct(pet_getdeckpetinfo_unit));
		yield return target.StartCoroutine(PlayAct(item_showmyinventory_unit));
	}
}
