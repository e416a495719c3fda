/*
 * Runs a damage callback once for each entry in a list of time gaps. Each call is followed by that
 * entry's wait, so the first hit is immediate and the last wait comes after the final hit.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameUtils;

public class DamageRoutine
{
    List<float> list_damageTimeDiff;

    public void initDamageRoutine(List<float> in_listDamageTimeDiff)
    {
        this.list_damageTimeDiff = in_listDamageTimeDiff;
    }

    public IEnumerator dmg_ForEach(DF_socialDmg in_dmgFunc)
    {
        if (in_dmgFunc == null || this.list_damageTimeDiff == null)
            yield break;

        foreach(float diffTime in this.list_damageTimeDiff)
        {
            in_dmgFunc();
            yield return new WaitForSeconds( diffTime );
        }
    }
}
