/*
 * This bot plays a single version-check action: Init prepares that unit, and Call starts the
 * sequence without waiting for it to finish.
 */
using System.Collections;
using BasicBotList;
using System.Collections.Generic;
using UnityEngine;

public sealed class VersionCheckBot : BaseBot
{
    private  BotList.VersionCheckUnit unit_VersionCheck = new BotList.VersionCheckUnit();
        
    public override void Init()
    {
        unit_VersionCheck.Arrange();
    }

    public override void Call()
    {
        target.StartCoroutine(coCall());
    }

    public override IEnumerator coCall()
    {
        yield return target.StartCoroutine(PlayAct(unit_VersionCheck));
        
    }
}
