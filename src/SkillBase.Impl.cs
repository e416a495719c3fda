/*
 * Creates a skill effect through the inherited effect maker and, when the target has a
 * CreatureBase, parents it under that creature's buff transform unless in_isParent is false.
 */
using UnityEngine;

public class SkillBase : EffectMaker
{
    protected void EFF_ScaleCheck(GameObject checkObj, GameObject Explo_obj)
    {
        if (!checkObj.transform.FindChild("EFF_Shadow01"))
            return;
    }

    public void makeEff_Skill(ref GameObject out_eff, GameObject in_orgObj, Vector3 in_initPos, Quaternion in_initRot, GameObject in_targetObj, bool in_isParent = true)
    {
        if (!this.makeEffect(ref out_eff, in_orgObj, in_initPos, in_initRot))
            return;

        CreatureBase crt = in_targetObj.GetComponent<CreatureBase>();
        // The effect is already created at this point, so for a target without a creature it stays
        // in the scene unparented.
        if (crt == null)
            return;

        if (in_isParent)
            out_eff.transform.parent = crt.getBuffObjTrans();

        EFF_ScaleCheck(in_targetObj, out_eff);
    }
}
