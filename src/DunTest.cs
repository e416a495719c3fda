/*
 * Holds inspector settings for a test dungeon and hands them to DungeonGlobal. callData sets the
 * language to LANG_KO, casts the job grade and class enums to ints, turns off both auto-play flags
 * and passes every setting to makeTempData. It then hides this object and btn, so btn must be
 * assigned.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using SimpleJSON;
using SmartLocalization;

/// <summary>
/// Serializable so that Unity can show and save each pet entry inside list_PetData in the
/// inspector.
/// </summary>
[System.Serializable]
public class PetTempInfo
{
    public int petID;
    public int petLV = 1;
    public int petSTR = 0;
    public BATTLE_POSITION batPos = BATTLE_POSITION.SECOND;
}

public class DunTest : MonoBehaviour
{
    public int mapID;
    public Define.JobClass CharJobID = Define.JobClass.Warr;
    public Define.JobGrade job_Grade;
    public int job_LV = 1;
    public int job_STR;

    public BATTLE_POSITION playerPos = BATTLE_POSITION.FIRST;

    public List<PetTempInfo> list_PetData;

    public Define.DungeonType dunType;

    public Define.JobClass SocialJob_VOC;
    public int socialLevel = 1;

    public Define.SocialSkill_Kind socialSkill_KIND;
    public string str_socialName = string.Empty;     // social data

    public int social_JobTblID;

    public GameObject btn;

    public void callData()
    {
        LanguageManager lm = LanguageManager.Instance;
        lm.ChangeLanguage(Define.Define.LANG_KO);

        int jobGrade = (int)job_Grade;
        int jobID = (int)CharJobID;

        // Both auto-play flags are cleared before makeTempData runs.
        DungeonGlobal.DUNGEONAUTO = false;
        DungeonGlobal.Half_Auto = false;
        DungeonGlobal.D_GLOBAL.makeTempData(dunType, mapID, jobID, job_LV, job_STR, playerPos, list_PetData, jobGrade, SocialJob_VOC, socialLevel, socialSkill_KIND, str_socialName, social_JobTblID);
        // Hiding this object ends its own updates, while callData itself still runs to the end.
        this.gameObject.SetActive(false);
        btn.SetActive(false);

    }


}
