/*
 * Stores the effect prefabs for one skill: a cast effect, a target effect with its anchor
 * position, and a table of ten effect slots indexed by SkillData.SK_EFF_NUM. Every slot setter and
 * getter first calls the range check. An out-of-range slot is ignored on set, and on get it
 * returns null or EffPos.BOTTOM.
 */
using System.Collections.Generic;
using UnityEngine;
using Define;

public class SkillEff
{
    public GameObject obj_eff;
    public EffPos pos_eff = EffPos.BOTTOM;
}

public class SkillPlay
{
    public GameObject obj_Cast;
    public GameObject obj_targetExp;
    public List<SkillEff> list_effData = new List<SkillEff>();
    public EffPos pos_targetExp = EffPos.BOTTOM;
    
    public SkillPlay()
    {
        // Ten empty slots are created up front so SK_EFF_NUM values 0 to 9 index an existing
        // entry; set_Exp_Eff only overwrites fields and never grows the list.
        for (int i = 0; i < 10; ++i)
        {
            SkillEff skEff = new SkillEff();
            this.list_effData.Add(skEff);
        }
    }

    public bool is_listEffData_OK(SkillData.SK_EFF_NUM in_effNum)
    {
        if (this.list_effData == null)
            return false;

        int iEffNum = (int)in_effNum;
        int iListCnt = this.list_effData.Count;
        // With the ten default entries, an effect number of 10 or -1 is rejected here.
        if (iListCnt <= iEffNum || iEffNum < 0)
            return false;

        return true;
    }

    public void set_Cast_Eff(GameObject in_obj)
    {
        this.obj_Cast = in_obj;
    }

    public void set_Exp_Eff(SkillData.SK_EFF_NUM in_effNum, int in_pos, GameObject in_obj)
    {
        if (!is_listEffData_OK(in_effNum))
            return;

        int iEffNum = (int)in_effNum;
        this.list_effData[iEffNum].obj_eff = in_obj;
        this.list_effData[iEffNum].pos_eff = (EffPos)in_pos;
    }

    public void set_target_Eff(int in_pos, GameObject in_obj)
    {
        this.obj_targetExp = in_obj;
        this.pos_targetExp = (EffPos)in_pos;
    }

    public GameObject get_CastEff()
    {
        return this.obj_Cast;
    }

    public GameObject get_targetEff()
    {
        return this.obj_targetExp;
    }

    public EffPos get_targetEff_pos()
    {
        return this.pos_targetExp;
    }

    public GameObject get_ExpEff(SkillData.SK_EFF_NUM in_effNum)
    {
        if (!is_listEffData_OK(in_effNum))
            return null;

        int iEffNum = (int)in_effNum;
        return this.list_effData[iEffNum].obj_eff;
    }

    public EffPos get_ExpEff_Pos(SkillData.SK_EFF_NUM in_effNum)
    {
        if (!is_listEffData_OK(in_effNum))
            return EffPos.BOTTOM;

        int iEffNum = (int)in_effNum;
        return this.list_effData[iEffNum].pos_eff;
    }
}
