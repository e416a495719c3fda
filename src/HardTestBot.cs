/*
 * After the inherited dungeon sequence finishes, this bot runs a fixed chain of actions: diamond
 * purchases, then slot extensions for division 0, then general gacha pulls, then division-1 slot
 * extensions, then pet gacha pulls. Each action is a unit object prepared by Arrange and played
 * through PlayAct as a coroutine on target. Because every play is awaited, each step starts only
 * after the previous one completes. Setting isFinish marks the end of the run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HardTestBot : Dungeon_Type_1_Bot
{
    protected BotList.ITEM_PURCHASE_DIAMOND_Unit item_purchase_diamond_unit = new BotList.ITEM_PURCHASE_DIAMOND_Unit();
    protected BotList.ExtendSlot_Unit extendslot_unit = new BotList.ExtendSlot_Unit();
    protected BotList.GACHA_PETGACHA_Unit gacha_petgacha_unit = new BotList.GACHA_PETGACHA_Unit();
    protected BotList.GACHA_GETGACHA_Unit gacha_getgacha_Unit = new BotList.GACHA_GETGACHA_Unit();
    protected BotList.PET_GETDECKPETINFO_Unit pet_getdeckpetinfo_unit = new BotList.PET_GETDECKPETINFO_Unit();
    protected BotList.ITEM_EQUIPPED_Unit item_equipped_unit = new BotList.ITEM_EQUIPPED_Unit();


    public override void Init()
    {
        base.Init();

        gacha_getgacha_Unit.Arrange();
        item_purchase_diamond_unit.Arrange();
        gacha_petgacha_unit.Arrange();

    }
    public override IEnumerator coCall()
    {
        yield return target.StartCoroutine(base.coCall());
        for (int i = 0; i < 30; ++i)
            yield return target.StartCoroutine(PlayAct(item_purchase_diamond_unit));


        // One extend-slot unit serves both divisions, so division has to be set before each
        // Arrange call.
        extendslot_unit.division = 0;
        extendslot_unit.Arrange();
        for (int i = 0; i < 20; ++i)
            yield return target.StartCoroutine(PlayAct(extendslot_unit));


        for (int i = 0; i < 5; ++i)
            yield return target.StartCoroutine(PlayAct(gacha_getgacha_Unit));


        extendslot_unit.division = 1;
        extendslot_unit.Arrange();
        for (int i = 0; i < 20; ++i)
            yield return target.StartCoroutine(PlayAct(extendslot_unit));


        for (int i = 0; i < 5; ++i)
            yield return target.StartCoroutine(PlayAct(gacha_petgacha_unit));

        isFinish = true;
        Debug.Log("finish");
    }



}
