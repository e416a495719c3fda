/*
 * Applies and times crowd-control debuffs on a creature (knockback, blind, harden, stun,
 * temptation, silence, instant death and heal blocks), and holds combat helpers for passives,
 * projectiles, damage and movement speed. Each Start method registers a buff and a debuff and sets
 * DEBUFF_STATE. It starts its coroutine only when its timer field is zero, so a later call just
 * overwrites the timer and refreshes the duration. Each coroutine waits waitBuffTime() per tick,
 * decrements its timer and restarts itself. When time runs out it undoes its flags and recomputes
 * DEBUFF_STATE, and most of them do the same at once if the creature is dead. The projectile
 * methods pick a prefab from Throws by the animation that is playing, then fill in its Arc, Throw
 * or Skill component.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public partial class CreatureBase : EffectMaker
{
    /// <summary>
    /// The push happens only when no knockback is running. A repeat hit just resets the timer to
    /// 0.1, so the debuff lasts a single tick of the coroutine.
    /// </summary>
    public virtual void KnockBackStart(float value, float time, SkillData skilldata, GameObject in_eff = null)
    {
        add_Buff(SKILL_OPTION.KNOCKBACK, in_eff);
        ADDDeBuff(DEBUFF.KnockBack);
        DEBUFF_STATE = true;

        if (KnockBackTime == 0)
        {
            // The sign is forced negative, so the push is always toward the creature's local back.
            // A value of 3 or -3 both become (0,0,-3), which TransformDirection rotates into world
            // space and agent.Move applies as a one-off offset.
            float __value = value;
            if (__value > 0)
            {
                __value = -__value;
            }

            Vector3 __dir = this.transform.TransformDirection(new Vector3(0,0, __value));
            agent.Move(__dir);
            StartCoroutine(KnockBack());
        }
        // 0.1 is below 1, so the coroutine's "time - 1 > 0" test fails after its first wait and
        // cleanup runs.
        KnockBackTime = 0.1f;
        BattleMessageMake(skilldata);
    }

    /// <summary>
    /// Shared tick pattern for the timed debuffs: the cleanup delegate is built first so the dead
    /// branch and the expiry branch run the same steps. A dead creature is cleaned up at once,
    /// without waiting.
    /// </summary>
    IEnumerator KnockBack()
    {
        DelegateFunc_none d_func = delegate
        {
            KnockBackTime = 0.0f;
            StatChange();
            REMOVEDeBuff(DEBUFF.KnockBack);
            // DEBUFF_STATE is recomputed from CHECKDeBuff after the removal instead of being set
            // false, so it stays true while other debuffs remain.
            DEBUFF_STATE = CHECKDeBuff();
            del_Buff(SKILL_OPTION.KNOCKBACK);
        };

        if (!DEAD)
        {
            yield return new WaitForSeconds(waitBuffTime());

            // The timer counts whole ticks. A timer of 3 goes 3→2→1 and ends on the third wait,
            // and 2.5 goes 2.5→1.5→0.5 and also ends on the third. Each tick starts a fresh
            // coroutine rather than looping.
            if (KnockBackTime - 1.0f > 0)
            {
                --KnockBackTime;
                StartCoroutine(KnockBack());
            }
            else
            {
                d_func.Invoke();
            }
        }
        else
        {
            d_func.Invoke();
        }
    }

    /// <summary>
    /// DECAcc takes the latest value rather than adding to it, and StatChange is called so the
    /// lowered accuracy applies now. A second blind while one is running replaces the amount and
    /// resets the timer.
    /// </summary>
    public virtual void BlindStart(float value,float time, SkillData skilldata, GameObject in_eff = null)
    {
        add_Buff(SKILL_OPTION.BLIND, in_eff);
        ADDDeBuff(DEBUFF.Blind);
        DEBUFF_STATE = true;

        DECAcc = value;
        StatChange();


        if (BlindTime == 0)
        {
            StartCoroutine(Blind());
        }
        BlindTime = time;
        BattleMessageMake(skilldata);
    }
    IEnumerator Blind()
    {
        DelegateFunc_none d_func = delegate
        {
            BlindTime = 0.0f;
            // The accuracy reduction is zeroed before StatChange, so stats are recomputed without
            // it.
            DECAcc = 0.0f;
            StatChange();
            REMOVEDeBuff(DEBUFF.Blind);
            DEBUFF_STATE = CHECKDeBuff();
            del_Buff(SKILL_OPTION.BLIND);
        };

        if (!DEAD)
        {
            yield return new WaitForSeconds(waitBuffTime());
            if (BlindTime - 1.0f > 0)
            {
                --BlindTime;
                StartCoroutine(Blind());
            }
            else
            {
                d_func.Invoke();
            }
        }
        else
        {
            d_func.Invoke();
        }
    }


    /// <summary>
    /// HARDEN is read by is_targetPossible, so a hardened creature does not report itself as ready
    /// for a new target. updateStateErrorProc runs after the flag changes here and again on expiry.
    /// </summary>
    public virtual void HardenStart(float time, SkillData skilldata, GameObject in_eff = null)
    {
        add_Buff(SKILL_OPTION.HARDEN, in_eff);
        ADDDeBuff(DEBUFF.Harden);
        DEBUFF_STATE = true;
        HARDEN = true;

        if (HardenTime == 0)
        {
            StartCoroutine(Harden());
        }
        HardenTime = time;
        BattleMessageMake(skilldata);
        updateStateErrorProc();
    }
    IEnumerator Harden()
    {
        DelegateFunc_none d_func = delegate
        {
            HardenTime = 0.0f;
            HARDEN = false;
            REMOVEDeBuff(DEBUFF.Harden);
            DEBUFF_STATE = CHECKDeBuff();
            del_Buff(SKILL_OPTION.HARDEN);
            updateStateErrorProc();
        };

        if (!DEAD)
        {
            yield return new WaitForSeconds(waitBuffTime());

            if (HardenTime - 1.0f > 0)
            {
                --HardenTime;
                StartCoroutine(Harden());
            }
            else
            {
                d_func.Invoke();
            }
        }
        else
        {
            d_func.Invoke();
        }
    }

    public virtual void clearTarget()
    {
        setTARGET(null);
    }
    public virtual void insertTarget(GameObject in_target)
    {
        setTARGET(in_target);
    }
    /// <summary>
    /// Stun blocks attack and movement under the STUN key and drops the current target. It also
    /// turns off the RangeATT script on the range object, plays the ST animation and, when the
    /// agent is enabled, halts it by pointing its destination at its own position.
    /// </summary>
    public virtual void StunStart(float time, SkillData skilldata, GameObject in_eff = null)
    {
        is_STUN = true;
        add_Buff(SKILL_OPTION.STUN, in_eff);
        ADDDeBuff(DEBUFF.Stun);
        DEBUFF_STATE = true;
        
        setDontAtt(SKILL_OPTION.STUN, true);
        setDontMove(SKILL_OPTION.STUN, true);
        clearTarget();

        if (Range.activeInHierarchy)
        {
            Range.GetComponent<RangeATT>().enabled = false;
        }

        playAni(str_ST_ANI);

        if (agent.enabled)
        {
            setDestination(agent.transform.position);
        }
        setSTATE_IDLE();
        if (FaintTime == 0)
        {
            StartCoroutine(Stun());
        }
        FaintTime = time;
        BattleMessageMake(skilldata);
        updateStateErrorProc();
    }
    IEnumerator Stun()
    {
        // Expiry releases the STUN-keyed blocks and returns to idle. is_STUN is cleared before
        // updateStateErrorProc, so that call sees the stun as over.
        DelegateFunc_none d_func = delegate
        {
            FaintTime = 0.0f;
            setDontAtt(SKILL_OPTION.STUN, false);
            setDontMove(SKILL_OPTION.STUN, false);
            setSTATE_IDLE();
            REMOVEDeBuff(DEBUFF.Stun);
            DEBUFF_STATE = CHECKDeBuff();
            del_Buff(SKILL_OPTION.STUN);
            is_STUN = false;
            updateStateErrorProc();
        };

        if (!DEAD)
        {
            yield return new WaitForSeconds(waitBuffTime());
            if (FaintTime - 1.0f > 0)
            {
                --FaintTime;
                StartCoroutine(Stun());
            }
            else
            {
                d_func.Invoke();
            }
        }
        else
        {
            d_func.Invoke();
        }
    }
    /// <summary>
    /// Does nothing unless the source object carries a CreatureBase. After setting up the debuff,
    /// it makes the tempter pick a fresh target with FEAR_AND_TEMPTATION_PASS and assigns that
    /// target to the tempter, not to this creature.
    /// </summary>
    public virtual void TemptationStart(GameObject temptation, float time, SkillData skilldata, GameObject in_eff = null)
    {
        CreatureBase in_Obj = temptation.GetComponent<CreatureBase>();
        if (in_Obj == null)
        { return; }

        is_TEMPTATION = true;
        add_Buff(SKILL_OPTION.TEMPTATION, in_eff);
        setDontAtt(SKILL_OPTION.TEMPTATION, true);
        setDontMove(SKILL_OPTION.TEMPTATION, true);
        ADDDeBuff(DEBUFF.Temp);
        DEBUFF_STATE = true;


        if (TemptationTime == 0)
        {
            StartCoroutine(Temptation(in_Obj));
        }
        TemptationTime = time;
        BattleMessageMake(skilldata);
        updateStateErrorProc();

        GameObject __targetValue = in_Obj.findTarget(CreatureBase.FIND_TYPE.FEAR_AND_TEMPTATION_PASS);
        in_Obj.setTARGET(__targetValue);
    }
    /// <summary>
    /// Each tick, while this creature lives and the tempter still exists (Unity's null check also
    /// catches a destroyed object), it repeats the pull. It drops the target, disables RangeATT,
    /// stops in place, enters the run state and turns to face the tempter. If either condition
    /// fails, cleanup runs immediately.
    /// </summary>
    IEnumerator Temptation(CreatureBase in_attackerCRT)
    {
        DelegateFunc_none d_func = delegate
        {
            TemptationTime = 0.0f;
            setDontAtt(SKILL_OPTION.TEMPTATION, false);
            setDontMove(SKILL_OPTION.TEMPTATION, false);
            setSTATE_IDLE();
            REMOVEDeBuff(DEBUFF.Temp);
            DEBUFF_STATE = CHECKDeBuff();
            del_Buff(SKILL_OPTION.TEMPTATION);
            is_TEMPTATION = false;
            updateStateErrorProc();
        };

        if (!DEAD && in_attackerCRT != null)
        {
            clearTarget();

            if (Range.activeInHierarchy)
            {
                Range.GetComponent<RangeATT>().enabled = false;
            }

            setDestination(agent.transform.position);
            setSTATE_RUN();
            agent.transform.LookAt(in_attackerCRT.transform);
            

            yield return new WaitForSeconds(waitBuffTime());
            if (TemptationTime - 1.0f > 0)
            {
                --TemptationTime;
                StartCoroutine(Temptation(in_attackerCRT));
            }
            else
            {
                d_func.Invoke();
            }
        }
        else
        {
            d_func.Invoke();
        }
    }
    /// <summary>
    /// SKILLABLE is cleared and b_is_Silence is set on every call, so a reapplied silence keeps
    /// skills blocked while the running coroutine continues with the new time.
    /// </summary>
    public virtual void SilenceStart(float Delay, SkillData skilldata, GameObject in_eff = null)
    {
        add_Buff(SKILL_OPTION.SILENCE, in_eff);
        ADDDeBuff(DEBUFF.Silence);
        DEBUFF_STATE = true;

        if (SilenceTime == 0)
        {
            StartCoroutine(Silence());
        }
        SilenceTime = Delay;
        SKILLABLE = false;
        b_is_Silence = true;
        BattleMessageMake(skilldata);
    }
    /// <summary>
    /// Unlike the tick pattern above, this decrements before waiting and has no death check. The
    /// first pass runs inside StartCoroutine before SilenceStart assigns the time, so it decrements
    /// the old zero, which is then overwritten. A Delay of 3 then goes 3→2→1→0 over the following
    /// waits and ends after four waits in all.
    /// </summary>
    IEnumerator Silence()
    {
        --SilenceTime;
        yield return new WaitForSeconds(waitBuffTime());
        if (SilenceTime > 0)
        {
            SKILLABLE = false;
            StartCoroutine(Silence());
        }
        else
        {
            SKILLABLE = true;
            REMOVEDeBuff(DEBUFF.Silence);
            DEBUFF_STATE = CHECKDeBuff();
            del_Buff(SKILL_OPTION.SILENCE);
            b_is_Silence = false;
        }
    }


    /// <summary>
    /// Only registers the debuff and stores the countdown, showing the message on the first
    /// application alone. No coroutine is started here; the countdown runs when Instant_Dead is
    /// started with a label.
    /// </summary>
    public virtual void Instant_DeadStart(float Delay, SkillData skilldata, GameObject in_eff = null)
    {
        add_Buff(SKILL_OPTION.INSTANT_DEATH, in_eff);
        ADDDeBuff(DEBUFF.Instant_Dead);
        DEBUFF_STATE = true;

        if (Instant_DeadTime == 0)
        {
            BattleMessageMake(skilldata);
        }
        Instant_DeadTime = Delay;
    }

    /// <summary>
    /// Counts down once per wait and writes the message followed by the remaining count into the
    /// label: a count of 3 shows 2, then 1, then finishes. At zero it clears the debuff and
    /// destroys the label. A set INSTANT_DEAD_CURE flag is consumed and spares the creature;
    /// otherwise DeadUpdate kills it.
    /// </summary>
    IEnumerator Instant_Dead(UILabel label, string message)
    {
        --Instant_DeadTime;
        yield return new WaitForSeconds(waitBuffTime());

        if (Instant_DeadTime > 0)
        {
            label.text = message + " " + Instant_DeadTime;
            StartCoroutine(Instant_Dead(label, message));
        }
        else
        {
            del_Buff(SKILL_OPTION.INSTANT_DEATH);
            Instant_DeadTime = 0;
            REMOVEDeBuff(DEBUFF.Instant_Dead);
            DEBUFF_STATE = CHECKDeBuff();
            Destroy(label);
            if (INSTANT_DEAD_CURE)
            {
                INSTANT_DEAD_CURE = false;
            }
            else { DeadUpdate(); }
        }
    }

    /// <summary>
    /// Ends the provoke on every creature this one provoked, skipping null entries, then empties
    /// the list. Walking from the last index down keeps indices in range if ProvokeEnd shrinks this
    /// list.
    /// </summary>
    public void releaseProvokedTarget()
    {
        if (m_listProvokedCRT == null || m_listProvokedCRT.Count == 0) { return; }

        for (int __i = m_listProvokedCRT.Count - 1; __i >= 0; --__i)
        {
            CreatureBase __crt = m_listProvokedCRT[__i];
            if (__crt == null) { continue; }

            __crt.ProvokeEnd();
        }

        if (m_listProvokedCRT.Count != 0) { m_listProvokedCRT.Clear(); }
    }

    /// <summary>
    /// Death path: frees the provoked creatures, ends this creature's own provoke, then sets its HP
    /// rate to 0.
    /// </summary>
    public virtual void DeadUpdate()
    {
        releaseProvokedTarget();

        ProvokeEnd();
        setHPRate(0);
    }

    /// <summary>
    /// Uses the same decrement-first timing as Silence. The message and coroutine start only when
    /// no block is running, and a reapplication just replaces the remaining count.
    /// </summary>
    public virtual void NonHPHealStart(float Delay, SkillData skilldata, GameObject in_eff = null)
    {
        add_Buff(SKILL_OPTION.NONHPHEAL, in_eff);
        ADDDeBuff(DEBUFF.NonHPHeal);
        DEBUFF_STATE = true;

        NONHPHEAL = true;
        if (NonHPHealTime == 0)
        {
            BattleMessageMake(skilldata);
            StartCoroutine(NonHPHeal());
        }
        NonHPHealTime = Delay;
    }
    IEnumerator NonHPHeal()
    {
        --NonHPHealTime;
        NONHPHEAL = true;
        yield return new WaitForSeconds(waitBuffTime());

        if (NonHPHealTime > 0)
        {
            StartCoroutine(NonHPHeal());
        }
        else
        {
            REMOVEDeBuff(DEBUFF.NonHPHeal);
            DEBUFF_STATE = CHECKDeBuff();
            NONHPHEAL = false;
            del_Buff(SKILL_OPTION.NONHPHEAL);
        }
    }
    public virtual void NonMPHealStart(float Delay, SkillData skilldata, GameObject in_eff = null)
    {
        add_Buff(SKILL_OPTION.NONMPHEAL, in_eff);
        ADDDeBuff(DEBUFF.NonMPHeal);
        DEBUFF_STATE = true;

        NONMPHEAL = true;
        if (NonMPHealTime == 0)
        {
            BattleMessageMake(skilldata);
            StartCoroutine(NonMPHeal());
        }
        NonMPHealTime = Delay;
    }
    IEnumerator NonMPHeal()
    {
        --NonMPHealTime;
        NONMPHEAL = true;
        yield return new WaitForSeconds(waitBuffTime());

        if (NonMPHealTime > 0)
        {
            StartCoroutine(NonMPHeal());
        }
        else
        {
            NonMPHealTime = 0;
            REMOVEDeBuff(DEBUFF.NonMPHeal);
            DEBUFF_STATE = CHECKDeBuff();
            NONMPHEAL = false;
            del_Buff(SKILL_OPTION.NONMPHEAL);
        }
    }

    /// <summary>
    /// HITMOTION flags a hit reaction after the damage is routed through SetATT_DAMAGE with the
    /// attacker.
    /// </summary>
    public virtual void set_HPDamage(int in_damage, CreatureBase in_attacker)
    {
        SetATT_DAMAGE(in_damage, in_attacker);
        HITMOTION = true;
    }

    /// <summary>
    /// MP damage is applied as a negative add_MP, so 30 damage calls add_MP(-30).
    /// </summary>
    public virtual void set_MPDamage(int in_damage)
    {
        HITMOTION = true;
        add_MP(-in_damage);
    }

    /// <summary>
    /// The base versions accept any tag for both checks; subclasses override them.
    /// </summary>
    public virtual bool isEnemyTeam(string in_tag)
    {
        return true;
    }
    public virtual bool isMyTeam(string in_tag)
    {
        return true;
    }
    /// <summary>
    /// Returns the clip length of the first playing skill animation, checked in the order SK1, SK2,
    /// SKCOMBO. Returns 0.3 when none is playing.
    /// </summary>
    public float get_Now_SkillAniTime()
    {
        float __returnValue = 0.3f;
        if (agent.animation.IsPlaying(str_SK1_ANI))
        {
            __returnValue = agent.animation.GetClip(str_SK1_ANI).length;
        }
        else if (agent.animation.IsPlaying(str_SK2_ANI))
        {
            __returnValue = agent.animation.GetClip(str_SK2_ANI).length;
        }
        else if (agent.animation.IsPlaying(str_SKCOMBO_ANI))
        {
            __returnValue = agent.animation.GetClip(str_SKCOMBO_ANI).length;
        }
        return __returnValue;
    }

    /// <summary>
    /// True only when there is no current target, attacking is allowed and the creature is not
    /// hardened.
    /// </summary>
    public bool is_targetPossible()
    {
        if ((isTARGET_null() == true) && (is_DontAtt() == false) && ((bool)HARDEN == false))
        { return true; }
        return false;
    }

    /// <summary>
    /// Plays ST when both attack and movement are blocked. Otherwise it plays BA when the agent is
    /// within stopping distance of its destination, and RN when it is not.
    /// </summary>
    public void IdleAniUpdate()
    {
        if (is_DontAtt() && is_DontMove())
        {
            playAni(str_ST_ANI, true);
        }
        else
        {
            if (agent.remainingDistance <= agent.stoppingDistance)
            {
                playAni(str_BA_ANI, true);
            }
            else
            {
                playAni(str_RN_ANI);
            }
        }
    }
    /// <summary>
    /// Runs both sides of passive skills on a hit. This creature's SK_P with skillPas 2 fires on
    /// its live target when is_attPas accepts the first effect option. The target's SK_P with
    /// skillPas 1 fires back on this creature when the target's is_attPas_CA accepts it. Both can
    /// fire in one call.
    /// </summary>
    public void AttPassive()
    {
        if (DEAD || isTARGET_null())
        { return; }

        CreatureBase __targetValue = getTARGET_CRT();
        if (__targetValue == null)
        {
            return;
        }

        SkillData __skillData = get_SkillData(Define.SKILL_TYPE.SK_P);

        if (__skillData != null &&
            __skillData.skillPas == 2)
        {
            SKILL_OPTION __option = (SKILL_OPTION)__skillData.getEff(SkillData.SK_EFF_NUM.SK1);
            if (is_attPas(__option))
            {
                skillProc(__targetValue, Define.SKILL_TYPE.SK_P);
                SoundMaker(Define.SOUND.ID_PASSIVE);
            }
            // HP and MP are clamped whenever the own passive has skillPas 2, whether or not it
            // fired.
            clampHP();
            clampMP();
        }

        SkillData __targetSkillData = __targetValue.get_SkillData(Define.SKILL_TYPE.SK_P);

        if (__targetSkillData != null &&
            __targetSkillData.skillPas == 1)
        {
            SKILL_OPTION __option = (SKILL_OPTION)__targetSkillData.getEff(SkillData.SK_EFF_NUM.SK1);
            if (__targetValue.is_attPas_CA(__option))
            {
                __targetValue.skillProc(this, Define.SKILL_TYPE.SK_P);
                __targetValue.SoundMaker(Define.SOUND.ID_PASSIVE);
            }
        }
    }

    public virtual string get_sceneTag() { return string.Empty; }
    /// <summary>
    /// Aim point reused by arcs that have no live target; it is created once and moved on each such
    /// call.
    /// </summary>
    private GameObject m_arcAimPoint;
    /// <summary>
    /// Chooses the projectile by the playing animation: AK1 gives Throws[0], AK2 gives [1], SK1
    /// gives [2], SK2 gives [3] and SK3 gives [4]. Throws[0] is used when none of them matches.
    /// </summary>
    public void ArcObj() //쏘는 오브젝트 스크립트가 아크인 경우
    {
        if (Throws == null || Throws.Length == 0)
        {
            return;
        }

        GameObject Throwobj = Throws[0];

        if (agent.animation.IsPlaying(str_AK1_ANI))
        {
            Throwobj = Throws[0];
        }
        else if (agent.animation.IsPlaying(str_AK2_ANI))
        {
            Throwobj = Throws[1];
        }
        else if (agent.animation.IsPlaying(str_SK1_ANI))
        {
            Throwobj = Throws[2];
        }
        else if (agent.animation.IsPlaying(str_SK2_ANI))
        {
            Throwobj = Throws[3];
        }
        else if (agent.animation.IsPlaying(str_SK3_ANI))
        {
            Throwobj = Throws[4];
        }

        if (Throwobj == null)
        {
            return;
        }

        GameObject Arcobj = (GameObject)Instantiate(Throwobj, getFirePos(), agent.transform.rotation);
        Arc StarScript = Arcobj.GetComponent<Arc>();
        StarScript.agent = agent.gameObject;
        StarScript.start = Arcobj.transform;

        // Scale is copied only when the agent's x scale differs from 1, so a normal-size caster
        // keeps the prefab's own scale.
        if (agent.transform.localScale.x != 1.0f)
        {
            Arcobj.transform.localScale = agent.transform.localScale;
        }

        // Places the shared aim point under the given transform's parent, offset NANTA_STOP_DIST
        // along z from that transform's local position, with the same local rotation. Every arc
        // aimed here holds this one transform, so a later call moves it for earlier arcs as well.
        DelegateFunc_targetPos TargetgetPosFunc = delegate(Transform in_trans)
        {
            if (m_arcAimPoint == null)
            {
                m_arcAimPoint = new GameObject("ArcAimPoint");
            }
            Transform trk = m_arcAimPoint.transform;
            trk.parent = in_trans.parent;
            trk.localPosition = in_trans.localPosition + new Vector3(0, 0, NANTA_STOP_DIST);
            trk.localRotation = in_trans.localRotation;
            return trk;
        };

        // A live target receives the arc. A missing, non-creature or dead target falls back to the
        // aim point.
        if (!isTARGET_null())
        {
            CreatureBase targetCRT = getTARGET_CRT();
            if (targetCRT != null)
            {
                if (!targetCRT.DEAD)
                {
                    StarScript.Target = targetCRT.transform;
                }
                else
                {
                    StarScript.Target = TargetgetPosFunc(agent.transform);
                }
            }
            else
            {
                StarScript.Target = TargetgetPosFunc(agent.transform);
            }
        }
        else
        {
            StarScript.Target = TargetgetPosFunc(agent.transform);
        }

        StarScript.ThrowTag = agent.tag;
        // The damage sent with the projectile comes from a single roll of get_RandomeAtt,
        // truncated to int.
        float __att = get_RandomeAtt();
        StarScript.ThrowATT = (int)__att;
        StarScript.ThrowATTRan = get_attRan();

        // Attack animations set the explosion effect, falling back to the default hit effect when
        // the attack has none.
        if (agent.animation.IsPlaying(str_AK1_ANI)) // Attack 1 을 할 경우
        {
            GameObject __hit = get_AttExplosionEff(1);
            if (__hit == null)
            {
                __hit = get_EFF_Default_Hit();
            }
            StarScript.Explosion = __hit;
        }
        else if (agent.animation.IsPlaying(str_AK2_ANI))
        {
            GameObject __hit = get_AttExplosionEff(2);
            if (__hit == null)
            {
                __hit = get_EFF_Default_Hit();
            }
            StarScript.Explosion = __hit;
        }
        else if (agent.animation.IsPlaying(str_SK1_ANI)) // Skill 1 을 할 경우
        {
            // Skills get no explosion assigned here; ThrowSkillSetting receives whatever Explosion
            // the spawned Arc already holds.
            SkillPlay skillPlay = get_skillPlay(Define.SKILL_TYPE.SK_1);
            StarScript.skillPlay = skillPlay;
            StarScript.SKILL = true; // Skill 입니다 ( Skill 쏠 때만 SKILL 을 true )
            ThrowSkillSetting(Arcobj, StarScript.Explosion, "Skill1");
        }
        else if (agent.animation.IsPlaying(str_SK2_ANI)) // Skill 2 를 할 경우
        {
            SkillPlay skillPlay = get_skillPlay(Define.SKILL_TYPE.SK_2);
            StarScript.skillPlay = skillPlay;
            StarScript.SKILL = true; // Skill 입니다 ( Skill 쏠 때만 SKILL 을 true ) 
            ThrowSkillSetting(Arcobj,StarScript.Explosion, "Skill2");
        }
    }
    /// <summary>
    /// Adds a Skill component to the spawned projectile and links it to this agent, the current
    /// target if there is one, and the explosion effect, then clears this creature's SKILL flag.
    /// The string picks SK_1, SK_2 or SK_3 data; any other string leaves SKData unassigned.
    /// </summary>
    public void ThrowSkillSetting(GameObject SkillObj,GameObject EFF, string SK) //스킬 호버링등 스킬 오브젝트가 쏴지는 거라 필요 할 수 있으니
    {
        SkillObj.AddComponent<Skill>();
        Skill SkillScript = SkillObj.GetComponent<Skill>();
        SkillScript.Main = agent.gameObject;
        if (!isTARGET_null())
        {
            GameObject TargetObj = getTARGET();
            SkillScript.Target = TargetObj;
        }
        SkillScript.Explosion = EFF;
        SKILL = false;
        switch (SK)
        {
            case "Skill1":
                SkillScript.SKData = get_SkillData(Define.SKILL_TYPE.SK_1);
                break;
            case "Skill2":
                SkillScript.SKData = get_SkillData(Define.SKILL_TYPE.SK_2);
                break;
            case "Skill3":
                SkillScript.SKData = get_SkillData(Define.SKILL_TYPE.SK_3);
                break;
        }
    }

    public virtual void TargetMe_Null()
    {

    }

    public virtual void rangeAtt_damage(int in_damage, CreatureBase in_attacker)
    {
        SetATT_DAMAGE(in_damage, in_attacker);
    }

    /// <summary>
    /// When this creature cannot move and the attack range value reaches
    /// Define.i_DontMoveAddDamage_AttRan, damage is scaled by get_dontMoveAddVal and truncated.
    /// With an override returning 1.5, 101 becomes 151. The base multiplier of 1.0 leaves damage
    /// unchanged.
    /// </summary>
    public virtual void dontMoveAddDamage(int in_AttRan, int in_Att, CreatureBase in_attacker)
    {
        int __damageValue = 0;
        if (is_DontMove() == true && (in_AttRan >= Define.Define.i_DontMoveAddDamage_AttRan))
        {
            __damageValue = (int)((float)in_Att * get_dontMoveAddVal());
        }
        else
        {
            __damageValue = in_Att;
        }

        SetATT_DAMAGE(__damageValue, in_attacker);
    }

    /// <summary>
    /// Projectile hit: applies the damage, then targets the attacker if this creature had no
    /// target, which requires in_attackerCRT to be non-null.
    /// </summary>
    public virtual void ArcProc(int in_throwAttRan, int in_throwAtt, CreatureBase in_attackerCRT)
    {
        dontMoveAddDamage(in_throwAttRan, in_throwAtt, in_attackerCRT);

        if (isTARGET_null())
        {
            setTARGET(in_attackerCRT.gameObject);
        }
    }

    public virtual void ThrowProc(int in_throwAttRan, int in_throwAtt, CreatureBase in_attackerCRT)
    {
        dontMoveAddDamage(in_throwAttRan, in_throwAtt, in_attackerCRT);

        if (isTARGET_null())
        {
            setTARGET(in_attackerCRT.gameObject);
        }
    }
    public virtual float get_dontMoveAddVal() { return 1.0f; }

    /// <summary>
    /// Converts the UI-bar point to viewport coordinates with the main camera, then back to world
    /// space through the effect camera, so UI drawn by that camera lines up with the creature.
    /// Nothing is updated unless both cameras exist.
    /// </summary>
    public void update_UIPOS()
    {
        Camera eff_Camera = get_Camera();

        if (Camera.main != null && eff_Camera != null)
        {
            UIPOS = Camera.main.WorldToViewportPoint(get_effPos(Define.EffPos.UI_BAR));
            UIWORLDPOS = eff_Camera.ViewportToWorldPoint(UIPOS);
        }
    }
    
    public virtual int get_MoveVelocity()
    {
        return 1;
    }

    /// <summary>
    /// Speed is ADDMoveSpeed times get_MoveVelocity (1 in the base). It is further multiplied by
    /// Define.f_Dash_MulVal when chasing a live target and get_Capa() returns 2. For example, 4 × 1
    /// becomes 6 if that multiplier is 1.5.
    /// </summary>
    public void updateMoveSpeed()
    {
        float __moveSpeed = ADDMoveSpeed * get_MoveVelocity();

        if (!isTARGET_null())
        {
            CreatureBase __targetCrt = getTARGET_CRT();

            if( __targetCrt != null &&
                !__targetCrt.DEAD &&
                get_Capa() == 2)
            {
                __moveSpeed *= Define.Define.f_Dash_MulVal;
            }
        }

        set_agentSpeed(__moveSpeed);
    }

    protected virtual void PassiveStat() { }

    /// <summary>
    /// Uses the same prefab choice as ArcObj, but spawns with getThrowRot and configures the Throw
    /// component. Damage and explosion are set only for the two attack animations; skill throws get
    /// skillPlay and the Skill component instead.
    /// </summary>
    public void ThrowObj() // 밟을 수 있는 타입의 오브젝트의 경우.
    {
        if (Throws == null || Throws.Length == 0)
        {
            return;
        }

        GameObject Throwobj = Throws[0];

        if (agent.animation.IsPlaying(str_AK1_ANI)) // ThrowAtt 의 첫번째
        {
            Throwobj = Throws[0];
        }
        else if (agent.animation.IsPlaying(str_AK2_ANI)) // ThrowAtt 의 두번째
        {
            Throwobj = Throws[1];
        }
        else if (agent.animation.IsPlaying(str_SK1_ANI)) // ThrowSkl 의 첫번째
        {
            Throwobj = Throws[2];
        }
        else if (agent.animation.IsPlaying(str_SK2_ANI)) // ThrowSkl 의 두번째
        {
            Throwobj = Throws[3];
        }
        else if (agent.animation.IsPlaying(str_SK3_ANI)) // ThrowSkl 의 세번째
        {
            Throwobj = Throws[4];
        }

        if (Throwobj == null)
        {
            return;
        }

        Quaternion rotation = getThrowRot();

        GameObject Throwobj_ = (GameObject)Instantiate(Throwobj, getFirePos(), rotation);

        if (agent.transform.localScale.x != 1.0f)
        {
            Throwobj_.transform.localScale = agent.transform.localScale;
        }

        Throw ThrowScript = Throwobj_.GetComponent<Throw>();
        ThrowScript.agent = agent.gameObject;
        ThrowScript.ThrowTag = agent.tag;
        float __att = get_RandomeAtt();

        if (agent.animation.IsPlaying(str_AK1_ANI)) // Attack 1 을 할 경우
        {
            GameObject __hit = get_AttExplosionEff(1);
            if (__hit == null)
            {
                __hit = get_EFF_Default_Hit();
            }
            ThrowScript.Explosion = __hit;
            ThrowScript.ThrowATT = (int)__att;
            ThrowScript.ThrowATTRan = get_attRan();
        }
        else if (agent.animation.IsPlaying(str_AK2_ANI)) // Attack 2 을 할 경우
        {
            GameObject __hit = get_AttExplosionEff(2);
            if (__hit == null)
            {
                __hit = get_EFF_Default_Hit();
            }
            ThrowScript.Explosion = __hit;
            ThrowScript.ThrowATT = (int)__att;
            ThrowScript.ThrowATTRan = get_attRan();
        }
        else if (agent.animation.IsPlaying(str_SK1_ANI)) // Skill 1 을 할 경우
        {
            ThrowScript.skillPlay = get_skillPlay(Define.SKILL_TYPE.SK_1);
            ThrowScript.SKILL = true;
            ThrowSkillSetting(Throwobj_, ThrowScript.Explosion, "Skill1");
        }
        else if (agent.animation.IsPlaying(str_SK2_ANI)) // Skill 2 를 할 경우
        {
            ThrowScript.skillPlay = get_skillPlay(Define.SKILL_TYPE.SK_2);
            ThrowScript.SKILL = true;
            ThrowSkillSetting(Throwobj_, ThrowScript.Explosion, "Skill2");
        }
    }

    /// <summary>
    /// Null cool-time objects are ignored.
    /// </summary>
    public virtual void coolTimeInit(CoolTime in_coolTime)
    {
        if (in_coolTime != null)
        { in_coolTime.initData(); }
    }

    public virtual void initSkillUI() {}

    /// <summary>
    /// The test is inclusive: an HP.value of 50 checked against 50 returns true. Returns false when
    /// HP is missing or the creature is dead, so a dead creature never counts as low.
    /// </summary>
    public bool isSmall_HP_thanVal(float in_val)
    {
        if (HP == null) { return false; }
        if (DEAD) { return false; }
        return (HP.value <= (in_val)) ? true : false;
    }


    /// <summary>
    /// Same rule as the HP check, applied to MP.
    /// </summary>
    public bool isSmall_MP_thanVal(float in_val)
    {
        if (MP == null) { return false; }
        if (DEAD) { return false; }
        return (MP.value <= (in_val)) ? true : false;
    }
}
