/*
 * Applies skill outcomes to creatures. Each *_Proc method clones the Explosion prefab as a visual
 * on the target, then hands the option to the target's CreatureBase, usually together with SKData
 * and the spawned effect object. Three helpers place those visuals differently: MakeEffect_outEff
 * parents the copy to the target and times its removal. MakeEffect_ExpPos only places it.
 * MakeEffect_Name parents it under the creature's buff transform and renames it after the skill
 * option. Most debuff and damage-over-time procs first call check_SK_Immune and apply nothing when
 * it returns false, and their amounts come from the caster's stats unless the caller passes an
 * override.
 */
using UnityEngine;

public class PlaySkill : SkillBase {

    /// <summary>
    /// Prefab that every helper clones. When it is null, the helpers return without a visual and
    /// out_eff stays null, but the procs still apply their option to the target.
    /// </summary>
    public GameObject Explosion;
    /// <summary>
    /// Handed unchanged to the target's heal, Start, Fatal_Injury and count_del_GoodBuff calls
    /// alongside the value and duration.
    /// </summary>
    public SkillData SKData;

    /// <summary>
    /// Backing store for effPos, read only by Sleep_Proc and Fear_Proc, which take no position
    /// parameter. It keeps the enum's default until something assigns effPos.
    /// </summary>
    private Define.EffPos m_effPos;
    public Define.EffPos effPos
    {
        get { return m_effPos; }
        set { m_effPos = value; }
    }

    /// <summary>
    /// Spawns a PLUCK-named visual on the target, then pulls the target most of the way toward
    /// main.
    /// </summary>
    public void PluckProc ( GameObject main, GameObject target, Define.EffPos in_pos )
    {
        // Both objects are needed for the pull below, and the target must carry a CreatureBase to
        // supply the effect position.
        if(main == null || target == null) {
            return;
        }

        CreatureBase targetCRT = target.GetComponent<CreatureBase>();
        if(targetCRT == null) {
            return;
        }

        if(Explosion != null) {
            GameObject eff = null;
            // With isDestroy false no timer is set, so this copy stays under the target's buff
            // transform after the call.
            MakeEffect_Name( target, SKILL_OPTION.PLUCK.ToString(), targetCRT.get_effPos( in_pos ), 0f, Explosion, ref eff, false, false );
        }

        // The normalized direction times the full distance equals the offset itself, so the target
        // moves 90% of the way. For example, a target at (10,0,0) and main at the origin give
        // direction (-1,0,0), distance 10, a step of 9 and a new position (1,0,0). When both
        // positions coincide, normalized yields the zero vector and the target stays put.
        target.transform.position = target.transform.position + ( ( main.transform.position - target.transform.position ).normalized * Vector3.Distance( main.transform.position, target.transform.position ) * 0.9f );
    }

    /// <summary>
    /// Clones Explosion at in_pos with the target's rotation, parents it to the target object so it
    /// follows it, and removes it after in_Delay seconds. out_eff keeps its incoming value (null
    /// from every caller here) when either object is missing or makeEffect reports failure.
    /// </summary>
    public void MakeEffect_outEff ( GameObject in_target, float in_Delay, ref GameObject out_eff, Vector3 in_pos )
    {
        if(Explosion == null || in_target == null) {
            return;
        }

        if(!makeEffect( ref out_eff, Explosion, in_pos, in_target.transform.rotation )) {
            return;
        }

        out_eff.transform.parent = in_target.transform;
        // Callers pass the same delay they give to the creature's Start method, so the visual
        // lasts as long as that duration argument. A delay of 0 removes it at the end of the
        // frame.
        Destroy( out_eff, in_Delay );

        EFF_ScaleCheck( in_target, out_eff );
    }
    /// <summary>
    /// Clones Explosion at in_pos without parenting it or setting a timer. in_bIsTargetRot picks
    /// the target's rotation; otherwise the prefab's own rotation is kept.
    /// </summary>
    public void MakeEffect_ExpPos ( GameObject in_target, bool in_bIsTargetRot, ref GameObject out_eff, Vector3 in_pos )
    {
        if(Explosion == null || in_target == null) {
            return;
        }

        if(!makeEffect( ref out_eff, Explosion, in_pos, ( in_bIsTargetRot? in_target.transform.rotation : Explosion.transform.rotation ) )) {
            return;
        }

        EFF_ScaleCheck( in_target, out_eff );
    }
    /// <summary>
    /// Clones in_orgEff at in_pos with the target's rotation, parents it under the creature's buff
    /// transform, renames it to in_optionNum and, by default, destroys it after in_delay. It
    /// returns with out_eff unchanged when the target has no CreatureBase, the prefab is null or
    /// makeEffect fails.
    /// </summary>
    public void MakeEffect_Name ( GameObject in_target, string in_optionNum, Vector3 in_pos, float in_delay, GameObject in_orgEff, ref GameObject out_eff, bool in_isCFX = false, bool in_isDestroy = true )
    {
        // in_target is dereferenced here before any check, so callers must pass a live object;
        // only the component and the prefab are tested.
        CreatureBase targetCRT = in_target.GetComponent<CreatureBase>();
        if(targetCRT == null) {
            return;
        }

        if(in_orgEff == null) {
            return;
        }

        // A false result from makeEffect means out_eff cannot be used, so the parenting and naming
        // below are skipped.
        if(!makeEffect( ref out_eff, in_orgEff, in_pos, in_target.transform.rotation )) {
            return;
        }

        // When in_isCFX is set and the copy carries a CFX_DestroyDelay component, its Delay is
        // forced to 1. Copies without that component are left as they are.
        if(in_isCFX) {
            if(out_eff.GetComponent<CFX_DestroyDelay>())
                out_eff.GetComponent<CFX_DestroyDelay>().Delay = 1;
        }

        out_eff.transform.parent = targetCRT.getBuffObjTrans();
        // Callers here pass SKILL_OPTION names, so each effect object under the buff transform is
        // named after the option that made it, for example "FREEZE".
        out_eff.name = in_optionNum;

        EFF_ScaleCheck( in_target, out_eff );

        // Pluck, HP heal, DontMove, NonHPHeal, NonMPHeal and instant-death callers pass false and
        // get no timer from this method. Every other caller uses the default and relies on
        // in_delay.
        if(in_isDestroy) {
            Destroy( out_eff, in_delay );
        }
    }

    //---------------
    // Skill Proc.

    public void HPDamage_Proc ( GameObject in_target, int in_damage, CreatureBase in_attacker, Define.EffPos in_pos )
    {
        // The result is used without a null check, so the target must have a CreatureBase. Damage
        // is applied first, and then the hit visual appears with the target's rotation, with no
        // parent and no timer.
        CreatureBase targetCRT = in_target.GetComponent<CreatureBase>();

        targetCRT.set_HPDamage( in_damage, in_attacker );

        GameObject eff = null;
        MakeEffect_ExpPos( targetCRT.gameObject, true, ref eff, targetCRT.get_effPos( in_pos ) );
    }
    /// <summary>
    /// Heals HP unless the target's NONHPHEAL flag is set. It shows the amount as an HP_HEAL label
    /// and attaches an HPHEAL-named visual that has no timer.
    /// </summary>
    public void HPHeal_Proc ( CreatureBase in_targetCRT, CreatureBase in_mainCRT, float in_value, Define.EffPos in_pos, bool in_isCalculatedValue, int in_OverrideVal )
    {
        if(!in_targetCRT.NONHPHEAL) {
            // value is the number shown on the label. It is the caster's get_addVal_HP result,
            // replaced by in_OverrideVal * in_value when in_isCalculatedValue is set. The cast
            // truncates toward zero: 150 * 0.33 = 49.5 shows as 49.
            int value = in_mainCRT.get_addVal_HP( in_value );

            if(in_isCalculatedValue) {
                value = (int)( in_OverrideVal * in_value );
            }

            // heal_HP receives the caster and the raw in_value rather than the value computed
            // above, so changing the override only changes the label.
            in_targetCRT.heal_HP( in_mainCRT, in_value, SKData );
            // (87 - 85) * 0.1f evaluates to 0.2f, and the last argument is 0.
            in_targetCRT.makeDMG_NUM( value, Define.LABEL_TYPE.HP_HEAL, ( ( 87 - 85 ) * 0.1f ), 0f );

            GameObject target = in_targetCRT.gameObject;
            if(target != null && Explosion != null) {
                GameObject eff = null;
                MakeEffect_Name( target, SKILL_OPTION.HPHEAL.ToString(), in_targetCRT.get_effPos( in_pos ), 0.0f, Explosion, ref eff, false, false );
            }
        }
    }
    /// <summary>
    /// Same shape as HPHeal_Proc for MP, gated by NONMPHEAL, with no override path. The visual
    /// keeps the prefab's rotation and gets neither a parent nor a timer.
    /// </summary>
    public void MPHeal_Proc ( CreatureBase in_targetCRT, CreatureBase in_mainCRT, float in_value, Define.EffPos in_pos )
    {
        if(!in_targetCRT.NONMPHEAL) {
            int value = in_mainCRT.get_addVal_MP( in_value );

            in_targetCRT.heal_MP( in_mainCRT, in_value, SKData );
            in_targetCRT.makeDMG_NUM( value, Define.LABEL_TYPE.MP_HEAL, ( ( 87 - 85 ) * 0.1f ), 0f );

            GameObject eff = null;
            MakeEffect_ExpPos( in_targetCRT.gameObject, false, ref eff, in_targetCRT.get_effPos( in_pos ) );
        }
    }
    /// <summary>
    /// The visual comes from the base class's makeEff_Skill with the prefab's rotation. STATEHeal
    /// runs afterward whether or not Explosion exists.
    /// </summary>
    public void STATEHeal_Proc ( CreatureBase in_targetCRT, float in_value, Define.EffPos in_pos )
    {
        if(Explosion != null) {
            GameObject target = in_targetCRT.gameObject;
            GameObject eff = null;
            makeEff_Skill( ref eff, Explosion, in_targetCRT.get_effPos( in_pos ), Explosion.transform.rotation, target, false );
        }

        in_targetCRT.STATEHeal( in_value, SKData );
    }
    /// <summary>
    /// The visual follows the target and is removed after in_delay. Unlike most buff procs, the
    /// effect object is not passed on; HPUpStart gets only the value, duration and SKData.
    /// </summary>
    public void HPUp_Proc ( CreatureBase in_targetCRT, float in_delay, float in_value, Define.EffPos in_pos )
    {
        GameObject eff = null;
        MakeEffect_outEff( in_targetCRT.gameObject, in_delay, ref eff, in_targetCRT.get_effPos( in_pos ) );

        in_targetCRT.HPUpStart( in_value, in_delay, SKData );
    }
    /// <summary>
    /// Same as HPUp_Proc for MP; the effect object is not handed to MPUpStart.
    /// </summary>
    public void MPUp_Proc ( CreatureBase in_targetCRT, float in_delay, float in_value, Define.EffPos in_pos )
    {
        GameObject eff = null;
        MakeEffect_outEff( in_targetCRT.gameObject, in_delay, ref eff, in_targetCRT.get_effPos( in_pos ) );

        in_targetCRT.MPUpStart( in_value, in_delay, SKData );
    }
    /// <summary>
    /// Buff procs of this shape run no immunity check. The eff handed to the Start call is null
    /// when Explosion is missing or makeEffect fails, so the Start call must accept a null effect.
    /// </summary>
    public void Attup_Proc ( CreatureBase in_targetCRT, float in_delay, float in_value, Define.EffPos in_pos )
    {
        GameObject eff = null;
        MakeEffect_outEff( in_targetCRT.gameObject, in_delay, ref eff, in_targetCRT.get_effPos( in_pos ) );

        in_targetCRT.AttUpStart( in_value, in_delay, SKData, eff );
    }
    /// <summary>
    /// Proceeds only when check_SK_Immune returns true for ATTDOWN. The ATTDOWN-named visual is
    /// timed by in_delay and is also handed to AttDownStart.
    /// </summary>
    public void AttDown_Proc ( CreatureBase in_targetCRT, float in_delay, float in_value, Define.EffPos in_pos )
    {
        if(in_targetCRT.check_SK_Immune( SKILL_OPTION.ATTDOWN )) {
            GameObject targetEff = in_targetCRT.gameObject;
            GameObject tEff = null;
            Vector3 effPos = in_targetCRT.get_effPos( in_pos );

            if(Explosion != null) {
                MakeEffect_Name( targetEff, SKILL_OPTION.ATTDOWN.ToString(), effPos, in_delay, Explosion, ref tEff );
            }

            in_targetCRT.AttDownStart( in_value, in_delay, SKData, tEff );
        }
    }
    /// <summary>
    /// Same shape as Attup_Proc for defence: a parented, timed visual, then DefUpStart with that
    /// object.
    /// </summary>
    public void DefUp_Proc ( CreatureBase in_targetCRT, float in_delay, float in_value, Define.EffPos in_pos )
    {
        GameObject eff = null;
        MakeEffect_outEff( in_targetCRT.gameObject, in_delay, ref eff, in_targetCRT.get_effPos( in_pos ) );

        in_targetCRT.DefUpStart( in_value, in_delay, SKData, eff );
    }
    /// <summary>
    /// Same gate and visual handling as AttDown_Proc, keyed on DEFDOWN.
    /// </summary>
    public void DefDown_Proc ( CreatureBase in_targetCRT, float in_delay, float in_value, Define.EffPos in_pos )
    {
        if(in_targetCRT.check_SK_Immune( SKILL_OPTION.DEFDOWN )) {
            GameObject tDefEff = null;

            if(Explosion != null) {
                MakeEffect_Name( in_targetCRT.gameObject, SKILL_OPTION.DEFDOWN.ToString(), in_targetCRT.get_effPos( in_pos ), in_delay, Explosion, ref tDefEff );
            }

            in_targetCRT.DefDownStart( in_value, in_delay, SKData, tDefEff );
        }
    }
    public void AgiUp_Proc ( CreatureBase in_targetCRT, float in_delay, float in_value, Define.EffPos in_pos )
    {
        GameObject eff = null;
        MakeEffect_outEff( in_targetCRT.gameObject, in_delay, ref eff, in_targetCRT.get_effPos( in_pos ) );

        in_targetCRT.AgiUpStart( in_value, in_delay, SKData, eff );
    }
    public void AccUp_Proc ( CreatureBase in_targetCRT, float in_delay, float in_value, Define.EffPos in_pos )
    {
        GameObject eff = null;
        MakeEffect_outEff( in_targetCRT.gameObject, in_delay, ref eff, in_targetCRT.get_effPos( in_pos ) );

        in_targetCRT.AccUpStart( in_value, in_delay, SKData, eff );
    }
    public void CriUp_Proc ( CreatureBase in_targetCRT, float in_delay, float in_value, Define.EffPos in_pos )
    {
        GameObject eff = null;
        MakeEffect_outEff( in_targetCRT.gameObject, in_delay, ref eff, in_targetCRT.get_effPos( in_pos ) );

        in_targetCRT.CriUpStart( in_value, in_delay, SKData, eff );
    }
    /// <summary>
    /// Same gate and visual handling as AttDown_Proc, keyed on CRIDOWN.
    /// </summary>
    public void CriDown_Proc ( CreatureBase in_targetCRT, float in_delay, float in_value, Define.EffPos in_pos )
    {
        if(in_targetCRT.check_SK_Immune( SKILL_OPTION.CRIDOWN )) {
            GameObject criDownEff = null;

            if(Explosion != null) {
                MakeEffect_Name( in_targetCRT.gameObject, SKILL_OPTION.CRIDOWN.ToString(), in_targetCRT.get_effPos( in_pos ), in_delay, Explosion, ref criDownEff );
            }

            in_targetCRT.CriDownStart( in_value, in_delay, SKData, criDownEff );
        }
    }
    /// <summary>
    /// Takes no value argument; only the duration, SKData and the parented, timed visual reach
    /// No_More_Enemy_Start.
    /// </summary>
    public void No_More_Enemy_Proc ( CreatureBase in_targetCRT, float in_delay, Define.EffPos in_pos )
    {
        GameObject eff = null;
        MakeEffect_outEff( in_targetCRT.gameObject, in_delay, ref eff, in_targetCRT.get_effPos( in_pos ) );
        in_targetCRT.No_More_Enemy_Start( in_delay, SKData, eff );
    }
    public void AttSpeedUp_Proc ( CreatureBase in_targetCRT, float in_delay, float in_value, Define.EffPos in_pos )
    {
        GameObject eff = null;
        MakeEffect_outEff( in_targetCRT.gameObject, in_delay, ref eff, in_targetCRT.get_effPos( in_pos ) );
        in_targetCRT.AttSpeedUpStart( in_value, in_delay, SKData, eff );
    }
    public void MoveSpeedUp_Proc ( CreatureBase in_targetCRT, float in_delay, float in_value, Define.EffPos in_pos )
    {
        GameObject eff = null;
        MakeEffect_outEff( in_targetCRT.gameObject, in_delay, ref eff, in_targetCRT.get_effPos( in_pos ) );
        in_targetCRT.MoveSpeedUpStart( in_value, in_delay, SKData, eff );
    }

    /// <summary>
    /// Damage is the caster's get_RandomeAtt() roll scaled by in_value and truncated, for example
    /// 37 * 0.4 = 14.8 becomes 14. With in_isCalculatedValue set, in_OverrideVal replaces the roll:
    /// 50 * 0.4 gives 20.
    /// </summary>
    public void Poison_Proc ( CreatureBase in_targetCRT, CreatureBase in_mainCRT, float in_delay, float in_value, Define.EffPos in_pos, bool in_isCalculatedValue, int in_OverrideVal )
    {
        if(in_targetCRT.check_SK_Immune( SKILL_OPTION.POISON )) {
            GameObject targetEff = in_targetCRT.gameObject;
            GameObject tEff = null;

            if(Explosion != null) {
                MakeEffect_Name( targetEff, SKILL_OPTION.POISON.ToString(), in_targetCRT.get_effPos( in_pos ), in_delay, Explosion, ref tEff );
            }

            // get_RandomeAtt is still called when the override below discards its result.
            int value = in_mainCRT.get_RandomeAtt();
            int calcDamage = (int)( value * in_value );

            if(in_isCalculatedValue) {
                calcDamage = (int)( in_OverrideVal * in_value );
            }

            in_targetCRT.PoisonStart( calcDamage, in_delay, SKData, tEff );
        }
    }
    /// <summary>
    /// Same damage rule as Poison_Proc, gated on BLEEDING and handed to BleedingStart together with
    /// the timed visual.
    /// </summary>
    public void Bleeding_Proc ( CreatureBase in_targetCRT, CreatureBase in_mainCRT, float in_delay, float in_value, Define.EffPos in_pos, bool in_isCalculatedValue, int in_OverrideVal )
    {
        if(in_targetCRT.check_SK_Immune( SKILL_OPTION.BLEEDING )) {
            GameObject targetEff = in_targetCRT.gameObject;
            GameObject tEff = null;

            if(Explosion != null) {
                MakeEffect_Name( targetEff, SKILL_OPTION.BLEEDING.ToString(), in_targetCRT.get_effPos( in_pos ), in_delay, Explosion, ref tEff );
            }

            int value = in_mainCRT.get_RandomeAtt();

            int calcDamage = (int)( value * in_value );
            if(in_isCalculatedValue) {
                calcDamage = (int)( in_OverrideVal * in_value );
            }

            in_targetCRT.BleedingStart( calcDamage, in_delay, SKData, tEff );
        }
    }
    /// <summary>
    /// Same damage rule as Poison_Proc, gated on ELECTRIC_SHOCK and handed to Electric_ShockStart.
    /// </summary>
    public void Electric_Shock_Proc ( CreatureBase in_targetCRT, CreatureBase in_mainCRT, float in_delay, float in_value, Define.EffPos in_pos, bool in_isCalculatedValue, int in_OverrideVal )
    {
        if(in_targetCRT.check_SK_Immune( SKILL_OPTION.ELECTRIC_SHOCK )) {
            GameObject targetEff = in_targetCRT.gameObject;
            GameObject tEff = null;

            if(Explosion != null) {
                MakeEffect_Name( targetEff, SKILL_OPTION.ELECTRIC_SHOCK.ToString(), in_targetCRT.get_effPos( in_pos ), in_delay, Explosion, ref tEff );
            }

            int value = in_mainCRT.get_RandomeAtt();

            int calcDamage = (int)( value * in_value );
            if(in_isCalculatedValue) {
                calcDamage = (int)( in_OverrideVal * in_value );
            }

            in_targetCRT.Electric_ShockStart( calcDamage, in_delay, SKData, tEff );
        }
    }
    /// <summary>
    /// A heal-over-time with no immunity gate and no NONHPHEAL check. addVal follows HPHeal_Proc's
    /// caster-or-override rule, but here it is the amount actually passed to HPD_HealStart.
    /// </summary>
    public void HPD_Heal_Proc ( CreatureBase in_targetCRT, CreatureBase in_mainCRT, float in_delay, float in_value, Define.EffPos in_pos, bool in_isCalculatedValue, int in_OverrideVal )
    {
        int addVal = in_mainCRT.get_addVal_HP( in_value );

        if(in_isCalculatedValue) {
            addVal = (int)( in_OverrideVal * in_value );
        }

        GameObject eff = null;
        MakeEffect_ExpPos( in_targetCRT.gameObject, true, ref eff, in_targetCRT.get_effPos( in_pos ) );

        in_targetCRT.HPD_HealStart( addVal, in_delay, SKData );
    }
    /// <summary>
    /// Starts the MP regeneration before spawning the visual, the reverse of HPD_Heal_Proc's order,
    /// and has no override path.
    /// </summary>
    public void MPD_Heal_Proc ( CreatureBase in_targetCRT, CreatureBase in_mainCRT, float in_delay, float in_value, Define.EffPos in_pos )
    {
        int addVal = in_mainCRT.get_addVal_MP( in_value );
        in_targetCRT.MPD_HealStart( addVal, in_delay, SKData );

        GameObject eff = null;
        MakeEffect_ExpPos( in_targetCRT.gameObject, true, ref eff, in_targetCRT.get_effPos( in_pos ) );
    }
    /// <summary>
    /// The DONTMOVE visual gets no timer (isDestroy false) and is handed to DontMoveStart. The
    /// target null test is extra to the check_SK_Immune gate.
    /// </summary>
    public void DontMove_Proc ( CreatureBase in_targetCRT, float in_delay, Define.EffPos in_pos )
    {
        if(in_targetCRT.check_SK_Immune( SKILL_OPTION.DONTMOVE )) {
            GameObject target = in_targetCRT.gameObject;
            GameObject eff = null;

            if(target != null && Explosion != null) {
                MakeEffect_Name( target, SKILL_OPTION.DONTMOVE.ToString(), in_targetCRT.get_effPos( in_pos ), in_delay, Explosion, ref eff, false, false );
            }

            in_targetCRT.DontMoveStart( in_delay, SKData, eff );
        }
    }
    /// <summary>
    /// Gated on FREEZE. The visual is timed by in_delay and passed to FreezeStart, which takes no
    /// value.
    /// </summary>
    public void Freeze_Proc ( CreatureBase in_targetCRT, float in_delay, Define.EffPos in_pos )
    {
        if(in_targetCRT.check_SK_Immune( SKILL_OPTION.FREEZE )) {
            GameObject eff = null;

            if(Explosion != null) {
                MakeEffect_Name( in_targetCRT.gameObject, SKILL_OPTION.FREEZE.ToString(), in_targetCRT.get_effPos( in_pos ), in_delay, Explosion, ref eff );
            }

            in_targetCRT.FreezeStart( in_delay, SKData, eff );
        }
    }
    /// <summary>
    /// Gated on SLOWLY. The timed visual and in_value go to SlowlyStart.
    /// </summary>
    public void Slowly_Proc ( CreatureBase in_targetCRT, float in_delay, float in_value, Define.EffPos in_pos )
    {
        if(in_targetCRT.check_SK_Immune( SKILL_OPTION.SLOWLY )) {
            GameObject eff = null;

            if(Explosion != null) {
                MakeEffect_Name( in_targetCRT.gameObject, SKILL_OPTION.SLOWLY.ToString(), in_targetCRT.get_effPos( in_pos ), in_delay, Explosion, ref eff );
            }

            in_targetCRT.SlowlyStart( in_value, in_delay, SKData, eff );
        }
    }
    public void Knockback_Proc ( CreatureBase in_targetCRT, float in_delay, float in_value, Define.EffPos in_pos )
    {
        // Besides the KNOCKBACK gate, targets whose DEAD flag is set are skipped, so a dead
        // creature is never pushed or decorated.
        if(in_targetCRT.check_SK_Immune( SKILL_OPTION.KNOCKBACK ) && !in_targetCRT.DEAD) {
            GameObject eff = null;

            if(Explosion != null) {
                MakeEffect_Name( in_targetCRT.gameObject, SKILL_OPTION.KNOCKBACK.ToString(), in_targetCRT.get_effPos( in_pos ), in_delay, Explosion, ref eff );
            }

            in_targetCRT.KnockBackStart( in_value, in_delay, SKData, eff );
        }
    }
    /// <summary>
    /// Gated on ATTSPEED_DOWN, with the same timed, named visual as the other debuffs.
    /// </summary>
    public void AttSpeedDown_Proc ( CreatureBase in_targetCRT, float in_delay, float in_value, Define.EffPos in_pos )
    {
        if(in_targetCRT.check_SK_Immune( SKILL_OPTION.ATTSPEED_DOWN )) {
            GameObject eff = null;

            if(Explosion != null) {
                MakeEffect_Name( in_targetCRT.gameObject, SKILL_OPTION.ATTSPEED_DOWN.ToString(), in_targetCRT.get_effPos( in_pos ), in_delay, Explosion, ref eff );
            }

            in_targetCRT.AttSpeedDownStart( in_value, in_delay, SKData, eff );
        }
    }
    /// <summary>
    /// Gated on BLIND. in_value and the timed visual go to BlindStart.
    /// </summary>
    public void Blind_Proc ( CreatureBase in_targetCRT, float in_delay, float in_value, Define.EffPos in_pos )
    {
        if(in_targetCRT.check_SK_Immune( SKILL_OPTION.BLIND )) {
            GameObject eff = null;

            if(Explosion != null) {
                MakeEffect_Name( in_targetCRT.gameObject, SKILL_OPTION.BLIND.ToString(), in_targetCRT.get_effPos( in_pos ), in_delay, Explosion, ref eff );
            }

            in_targetCRT.BlindStart( in_value, in_delay, SKData, eff );
        }
    }

    /// <summary>
    /// Gated on HARDEN. Only the duration and visual reach HardenStart.
    /// </summary>
    public void Harden_Proc ( CreatureBase in_targetCRT, float in_delay, Define.EffPos in_pos )
    {
        if(in_targetCRT.check_SK_Immune( SKILL_OPTION.HARDEN )) {
            GameObject targetEff = in_targetCRT.gameObject;
            GameObject tEff = null;

            if(Explosion != null) {
                MakeEffect_Name( targetEff, SKILL_OPTION.HARDEN.ToString(), in_targetCRT.get_effPos( in_pos ), in_delay, Explosion, ref tEff );
            }

            in_targetCRT.HardenStart( in_delay, SKData, tEff );
        }
    }
    /// <summary>
    /// There is no Explosion test here. MakeEffect_Name returns on a null prefab, so StunStart then
    /// receives a null effect.
    /// </summary>
    public void Stun_Proc ( CreatureBase in_targetCRT, float in_delay, Define.EffPos in_pos )
    {
        if(in_targetCRT.check_SK_Immune( SKILL_OPTION.STUN )) {
            GameObject targetEff = in_targetCRT.gameObject;
            GameObject tEff = null;

            MakeEffect_Name( targetEff, SKILL_OPTION.STUN.ToString(), in_targetCRT.get_effPos( in_pos ), in_delay, Explosion, ref tEff );
            in_targetCRT.StunStart( in_delay, SKData, tEff );
        }
    }

    /// <summary>
    /// The caster's GameObject is passed to TemptationStart, so in_mainCRT must be non-null
    /// whenever the gate passes.
    /// </summary>
    public void Temptation_Proc ( CreatureBase in_targetCRT, CreatureBase in_mainCRT, float in_delay, Define.EffPos in_pos )
    {
        if(in_targetCRT.check_SK_Immune( SKILL_OPTION.TEMPTATION )) {
            GameObject tempEff = null;

            if(Explosion != null) {
                MakeEffect_Name( in_targetCRT.gameObject, SKILL_OPTION.TEMPTATION.ToString(), in_targetCRT.get_effPos( in_pos ), in_delay, Explosion, ref tempEff );
            }

            in_targetCRT.TemptationStart( in_mainCRT.gameObject, in_delay, SKData, tempEff );
        }
    }

    /// <summary>
    /// Runs no immunity gate and no Explosion test, relying on MakeEffect_Name's early return. The
    /// caster's object is passed as the third argument, after SKData.
    /// </summary>
    public void Provoke_Proc ( CreatureBase in_targetCRT, CreatureBase in_mainCRT, float in_delay, Define.EffPos in_pos )
    {
        GameObject tempEff = null;

        MakeEffect_Name( in_targetCRT.gameObject, SKILL_OPTION.PROVOKE.ToString(), in_targetCRT.get_effPos( in_pos ), in_delay, Explosion, ref tempEff );
        in_targetCRT.ProvokeStart( in_delay, SKData, in_mainCRT.gameObject, tempEff );
    }
    /// <summary>
    /// Gated on NONHPHEAL. Its visual has no timer and goes to NonHPHealStart.
    /// </summary>
    public void NonHPHeal_Proc ( CreatureBase in_targetCRT, float in_delay, Define.EffPos in_pos )
    {
        if(in_targetCRT.check_SK_Immune( SKILL_OPTION.NONHPHEAL )) {
            GameObject target = in_targetCRT.gameObject;
            GameObject eff = null;

            if(Explosion != null) {
                MakeEffect_Name( target, SKILL_OPTION.NONHPHEAL.ToString(), in_targetCRT.get_effPos( in_pos ), in_delay, Explosion, ref eff, false, false );
            }

            in_targetCRT.NonHPHealStart( in_delay, SKData, eff );
        }
    }
    /// <summary>
    /// Gated on NONMPHEAL, mirroring NonHPHeal_Proc with an untimed visual.
    /// </summary>
    public void NonMPHeal_Proc ( CreatureBase in_targetCRT, float in_delay, Define.EffPos in_pos )
    {
        if(in_targetCRT.check_SK_Immune( SKILL_OPTION.NONMPHEAL )) {
            GameObject target = in_targetCRT.gameObject;
            GameObject eff = null;
            Vector3 effPos = in_targetCRT.get_effPos( in_pos );

            if(Explosion != null) {
                MakeEffect_Name( target, SKILL_OPTION.NONMPHEAL.ToString(), effPos, in_delay, Explosion, ref eff, false, false );
            }

            in_targetCRT.NonMPHealStart( in_delay, SKData, eff );
        }
    }
    /// <summary>
    /// A buff shape with no gate: a parented visual timed by in_delay, then Harm_ReductionStart
    /// with in_value.
    /// </summary>
    public void Harm_Reduction_Proc ( CreatureBase in_targetCRT, float in_delay, float in_value, Define.EffPos in_pos )
    {
        GameObject eff = null;
        MakeEffect_outEff( in_targetCRT.gameObject, in_delay, ref eff, in_targetCRT.get_effPos( in_pos ) );

        in_targetCRT.Harm_ReductionStart( in_value, in_delay, SKData, eff );
    }
    /// <summary>
    /// Gated on SILENCE, with a timed, named visual passed to SilenceStart.
    /// </summary>
    public void Silence_Proc ( CreatureBase in_targetCRT, float in_delay, Define.EffPos in_pos )
    {
        if(in_targetCRT.check_SK_Immune( SKILL_OPTION.SILENCE )) {
            GameObject tSilenceEff = in_targetCRT.gameObject;
            GameObject eff = null;

            if(Explosion != null) {
                MakeEffect_Name( tSilenceEff, SKILL_OPTION.SILENCE.ToString(), in_targetCRT.get_effPos( in_pos ), in_delay, Explosion, ref eff );
            }

            in_targetCRT.SilenceStart( in_delay, SKData, eff );
        }
    }
    /// <summary>
    /// Gated on INSTANT_DEATH. The visual gets no timer from this method and is handed to
    /// Instant_DeadStart.
    /// </summary>
    public void Instant_Dead_Proc ( CreatureBase in_targetCRT, float in_delay, Define.EffPos in_pos )
    {
        if(in_targetCRT.check_SK_Immune( SKILL_OPTION.INSTANT_DEATH )) {
            GameObject target = in_targetCRT.gameObject;
            GameObject eff = null;

            if(Explosion != null) {
                MakeEffect_Name( target, SKILL_OPTION.INSTANT_DEATH.ToString(), in_targetCRT.get_effPos( in_pos ), in_delay, Explosion, ref eff, false, false );
            }

            in_targetCRT.Instant_DeadStart( in_delay, SKData, eff );
        }
    }
    /// <summary>
    /// Runs no immunity gate. The hit visual is spawned before the damage is computed, and the
    /// attacker is passed to Fatal_Injury along with the truncated roll or override.
    /// </summary>
    public void Fatal_Injury_Proc ( CreatureBase in_targetCRT, CreatureBase in_mainCRT, float in_value, Define.EffPos in_pos, bool in_isCalculatedValue, int in_OverrideVal )
    {
        GameObject eff = null;
        MakeEffect_ExpPos( in_targetCRT.gameObject, true, ref eff, in_targetCRT.get_effPos( in_pos ) );

        int value = in_mainCRT.get_RandomeAtt();

        int calcDamage = (int)( value * in_value );
        if(in_isCalculatedValue) {
            calcDamage = (int)( in_OverrideVal * in_value );
        }

        in_targetCRT.Fatal_Injury( calcDamage, SKData, in_mainCRT );
    }
    /// <summary>
    /// in_value is an integer count handed directly to count_del_GoodBuff after the hit visual.
    /// </summary>
    public void Buff_Del_Proc ( CreatureBase in_targetCRT, int in_value, Define.EffPos in_pos )
    {
        GameObject eff = null;
        MakeEffect_ExpPos( in_targetCRT.gameObject, true, ref eff, in_targetCRT.get_effPos( in_pos ) );

        in_targetCRT.count_del_GoodBuff( in_value, SKData );
    }
    /// <summary>
    /// eff stays null when Explosion is missing, and CountAttStart still runs with in_value and the
    /// duration.
    /// </summary>
    public void CounterAttack_Proc ( CreatureBase in_targetCRT, float in_delay, float in_value, Define.EffPos in_pos )
    {
        GameObject eff = null;
        if(Explosion != null) {
            MakeEffect_outEff( in_targetCRT.gameObject, in_delay, ref eff, in_targetCRT.get_effPos( in_pos ) );
        }
        in_targetCRT.CountAttStart( in_value, in_delay, SKData, eff );
    }
    /// <summary>
    /// Runs no gate. The parented, timed visual is handed to HideStart.
    /// </summary>
    public void Hide_Proc ( CreatureBase in_targetCRT, float in_delay, Define.EffPos in_pos )
    {
        GameObject eff = null;
        MakeEffect_outEff( in_targetCRT.gameObject, in_delay, ref eff, in_targetCRT.get_effPos( in_pos ) );
        in_targetCRT.HideStart( in_delay, SKData, eff );
    }
    /// <summary>
    /// Runs no immunity gate, unlike most control procs. It uses the same parented, timed visual as
    /// the buffs.
    /// </summary>
    public void KnockDown_Proc ( CreatureBase in_targetCRT, float in_delay, Define.EffPos in_pos )
    {
        GameObject eff = null;
        MakeEffect_outEff( in_targetCRT.gameObject, in_delay, ref eff, in_targetCRT.get_effPos( in_pos ) );

        in_targetCRT.KnockDownStart( in_delay, SKData, eff );
    }
    /// <summary>
    /// Places the visual at the creature's point for the effPos property instead of a parameter. It
    /// calls makeEffect directly, so the copy gets the buff-transform parent and SLEEP name but no
    /// EFF_ScaleCheck and no timer.
    /// </summary>
    public void Sleep_Proc ( CreatureBase in_targetCRT, float in_delay )
    {
        if(in_targetCRT.check_SK_Immune( SKILL_OPTION.SLEEP )) {
            GameObject eff = null;

            if(Explosion != null) {
                if(makeEffect( ref eff, Explosion, in_targetCRT.get_effPos( effPos ), Explosion.transform.rotation )) {
                    eff.transform.parent = in_targetCRT.getBuffObjTrans();
                    eff.name = SKILL_OPTION.SLEEP.ToString();
                }
            }

            in_targetCRT.SleepStart( in_delay, SKData, eff );
        }
    }
    /// <summary>
    /// Built like Sleep_Proc, keyed on FEAR. in_main is forwarded to FearStart as the first
    /// argument.
    /// </summary>
    public void Fear_Proc ( CreatureBase in_targetCRT, float in_delay, GameObject in_main )
    {
        if(in_targetCRT.check_SK_Immune( SKILL_OPTION.FEAR )) {
            GameObject eff = null;

            if(Explosion != null) {
                if(makeEffect( ref eff, Explosion, in_targetCRT.get_effPos( effPos ), Explosion.transform.rotation )) {
                    eff.transform.parent = in_targetCRT.getBuffObjTrans();
                    eff.name = SKILL_OPTION.FEAR.ToString();
                }
            }

            in_targetCRT.FearStart( in_main, in_delay, SKData, eff );
        }
    }
    /// <summary>
    /// Spawns no visual. The MP damage is the attacker's roll times in_val, or in_OverrideVal *
    /// in_val when in_isCalculatedValue is set; for example, an override of 80 with 0.25 gives 20.
    /// </summary>
    public void MPD_Damage_Proc ( CreatureBase in_targetCRT, CreatureBase in_attackerCRT, float in_val, float in_delay, bool in_isCalculatedValue, int in_OverrideVal )
    {
        if(in_targetCRT.check_SK_Immune( SKILL_OPTION.MPD_DAMAGE )) {
            int mpDamage = in_attackerCRT.get_RandomeAtt();

            int calcDamage = (int)( mpDamage * in_val );
            if(in_isCalculatedValue) {
                calcDamage = (int)( in_OverrideVal * in_val );
            }

            in_targetCRT.MPD_DamageStart( calcDamage, in_delay, SKData );
        }
    }
}
