/*
 * After the inherited login sequence, this bot buys diamonds ten times, extends division-1 slots
 * twenty times and pulls the pet gacha five times, waiting for each coroutine before starting the
 * next. It then reads the player's pet list through the inherited pet-info unit. If fewer than 50
 * pets come back, it aborts the run with an exception.
 */
using System.Collections;
using UnityEngine;
using BasicBotList;
using System.Collections.Generic;

public class PetTrecendBot : LoginBot
{
    protected BotList.ITEM_PURCHASE_DIAMOND_Unit item_purchase_diamond_unit = new BotList.ITEM_PURCHASE_DIAMOND_Unit();
    protected BotList.ExtendSlot_Unit extendslot_unit = new BotList.ExtendSlot_Unit();
    protected BotList.GACHA_PETGACHA_Unit gacha_petgacha_unit = new BotList.GACHA_PETGACHA_Unit();


    public override void Init()
    {
        base.Init();

        item_purchase_diamond_unit.Arrange();
        // Division is fixed once here, so every extend-slot play in coCall uses division 1.
        extendslot_unit.division = 1;
        extendslot_unit.Arrange();
        gacha_petgacha_unit.Arrange();

    }
    public override IEnumerator coCall()
    {
        yield return target.StartCoroutine(base.coCall());
        for (int i = 0; i < 10; ++i)
            yield return target.StartCoroutine(PlayAct(item_purchase_diamond_unit));


        for (int i = 0; i < 20; ++i)
            yield return target.StartCoroutine(PlayAct(extendslot_unit));


        for (int i = 0; i < 5; ++i)
            yield return target.StartCoroutine(PlayAct(gacha_petgacha_unit));

        yield return target.StartCoroutine(PlayAct(deck_showmypetinfo_unit));
        List<PetItem> ResultPetList = deck_showmypetinfo_unit.GetPetList;
        if (ResultPetList.Count < 50)
            throw new exc("뽑은 갯수와 펫 갯수가 다름");

        Debug.Log("뿅?");

    }
}
