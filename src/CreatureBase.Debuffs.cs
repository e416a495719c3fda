/*
 * Applies and times a creature's debuffs and over-time effects: stat reductions, poison, bleeding,
 * electric shock, MP drain and heal, fear, root, sleep, freeze, attack-speed slow and movement
 * slow. Each public XxxStart call starts that effect's coroutine only while its timer field is
 * zero, then overwrites the timer, so reapplying refreshes the duration rather than running a
 * second chain. Most Start calls also add a visual buff and a DEBUFF flag and set DEBUFF_STATE.
 * Each coroutine runs one tick, waits waitBuffTime(n), then starts a new copy of itself with a
 * smaller timer, or runs a cleanup that removes the flag and buff and recomputes DEBUFF_STATE
 * through CHECKDeBuff.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using Define;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class CreatureBase : EffectMaker
{
    /// <summary>
    /// Shows a floating immune sprite by cloning the battle-message sprite 0.1 below UIWORLDPOS at
    /// z 1, facing the camera. It is parented under the UI root and scaled to 0.6 after
    /// MakePixelPerfect, so 0.6 is its final scale. Nothing appears when battle messages are off or
    /// when the sprite, camera or UI lookup returns null.
    /// </summary>
    public void SkillImm()
    {
        if (!Global.IS_BATT_MSG_ON)
            return;

        UISprite _battMsgSpt = get_battMsg();
        Camera _cam = get_Camera();
        GameObject _ui = get_UI();
        if (_battMsgSpt == null || _cam == null || _ui == null)
            return;

        UISprite _uiImm = Instantiate(_battMsgSpt, new Vector3(UIWORLDPOS.x, UIWORLDPOS.y - 0.1f, 1f), _cam.transform.rotation) as UISprite;
        // Assigning transform.parent keeps the world position, so the clone stays where it was
        // instantiated.
        _uiImm.transform.parent = _ui.transform;
        _uiImm.spriteName = Define.Define.str_IMMUNE_SPRITE;
        _uiImm.MakePixelPerfect();
        _uiImm.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
    }

    /// <summary>
    /// 공격력 감소 처리
    /// </summary>
    /// <param name="value">감소 수치</param>
    /// <param name="Delay">지속 시간</param>
    /// <param name="skilldata">Skill data</param>
    /// <param name="in_eff">버프 이펙트</param>
    public virtual void AttDownStart(float value, float Delay, SkillData skilldata, GameObject in_eff = null)
    {
        add_Buff(SKILL_OPTION.ATTDOWN, in_eff);


        ADDDeBuff(DEBUFF.AttDown);
        DEBUFF_STATE = true;
        // A zero timer means no AttDown chain is running. The coroutine decrements before its
        // first wait, so that step acts on 0, and the assignment below then overwrites it. With
        // Delay 5 the chain waits six times before it clears.
        if (ATTDownTime == 0)
        {
            StartCoroutine(AttDown());
        }

        // The latest application wins: both the duration and the reduction amount are replaced,
        // not added to.
        ATTDownTime = Delay;
        DecATT = value;

        // StatChange is called after DecATT is stored, so it sees the new value.
        StatChange();
        BattleMessageMake(skilldata);
    }


    /// <summary>
    /// The base creature has no angry-aura effect and returns null. Subclasses may override this.
    /// </summary>
    public virtual GameObject get_EFF_AngryAura(Define.ANGRY_TYPE in_type)
    {
        return null;
    }

    /// <summary>
    /// 방어력 감소 처리
    /// </summary>
    /// <param name="value">감소 수치</param>
    /// <param name="Delay">지속 시간</param>
    /// <param name="skilldata">Skill data</param>
    /// <param name="in_eff">버프 이펙트</param>
    public virtual void DefDownStart(float value, float Delay, SkillData skilldata, GameObject in_eff = null)
    {
        add_Buff(SKILL_OPTION.DEFDOWN, in_eff);

        ADDDeBuff(DEBUFF.DefDown);
        DEBUFF_STATE = true;
        // Same refresh rule as AttDownStart. DecDef is replaced on every application.
        if (DefDownTime == 0)
        {
            StartCoroutine(DefDown());
        }

        DefDownTime = Delay;
        DecDef = value;

        StatChange();
        BattleMessageMake(skilldata);
    }

    /// <summary>
    /// 크리티컬 뎀감 처리
    /// </summary>
    /// <param name="value">감소 수치</param>
    /// <param name="Delay">지속 시간</param>
    /// <param name="skilldata">Skill data</param>
    /// <param name="in_eff">버프 이펙트</param>
    public virtual void CriDownStart(float value, float Delay, SkillData skilldata, GameObject in_eff = null)
    {
        add_Buff(SKILL_OPTION.CRIDOWN, in_eff);

        ADDDeBuff(DEBUFF.CriDown);
        DEBUFF_STATE = true;
        if (CriDownTime == 0)
        {
            StartCoroutine(CriDown());
        }

        CriDownTime = Delay;
        DecCri = value;

        StatChange();
        BattleMessageMake(skilldata);
    }

    /// <summary>
    /// One tick of the attack-down countdown: decrement, wait waitBuffTime(0), then chain a new
    /// coroutine while time is left. At zero, cleanup runs only while agent is set. It restores
    /// DecATT to 1f and recomputes the stats.
    /// </summary>
    IEnumerator AttDown()
    {
        ATTDownTime -= 1;
        yield return new WaitForSeconds(waitBuffTime(0));
        if (ATTDownTime > 0)
        {
            StartCoroutine(AttDown());
        }
        else
        {
            if (agent != null)
            {
                DecATT = 1f;
                StatChange();
                REMOVEDeBuff(DEBUFF.AttDown);
                DEBUFF_STATE = CHECKDeBuff();
                del_Buff(SKILL_OPTION.ATTDOWN);
            }
        }
    }
    IEnumerator DefDown()
    {
        DefDownTime -= 1;
        yield return new WaitForSeconds(waitBuffTime(0));
        if (DefDownTime > 0)
        {
            StartCoroutine(DefDown());
        }
        else
        {
            if (agent != null)
            {
                // The defense reduction is set back to 0f before StatChange recomputes the stats.
                DecDef = 0f;
                StatChange();
                REMOVEDeBuff(DEBUFF.DefDown);
                DEBUFF_STATE = CHECKDeBuff();
                del_Buff(SKILL_OPTION.DEFDOWN);
            }
        }
    }
    IEnumerator CriDown()
    {
        CriDownTime -= 1;
        yield return new WaitForSeconds(waitBuffTime(0));
        if (CriDownTime > 0)
        {
            StartCoroutine(CriDown());
        }
        else
        {
            if (agent != null)
            {
                DecCri = 0;
                StatChange();
                REMOVEDeBuff(DEBUFF.CriDown);
                DEBUFF_STATE = CHECKDeBuff();
                del_Buff(SKILL_OPTION.CRIDOWN);
            }
        }
    }

    /// <summary>
    /// The damage value reaches the coroutine only when a chain starts. Reapplying while poison
    /// runs refreshes PoisonTime but keeps the first damage. No StatChange is needed, because
    /// poison acts on NOW_HP directly.
    /// </summary>
    public virtual void PoisonStart(int damage, float time, SkillData skilldata, GameObject in_eff = null)
    {
        add_Buff(SKILL_OPTION.POISON, in_eff);

        ADDDeBuff(DEBUFF.Poison);
        DEBUFF_STATE = true;
        if (PoisonTime == 0)
        {
            StartCoroutine(Poison(damage));
        }

        PoisonTime = time;
        BattleMessageMake(skilldata);
    }


    /// <summary>
    /// Damages at once, then keeps going after each waitBuffTime(1) while more than 3 units of
    /// PoisonTime remain, removing 3 per tick. With time 10 there is a hit at the start, then again
    /// at 7, 4 and 1; at 1 the check fails and cleanup runs, for four hits in all. A dead creature
    /// takes no damage and only cleans up.
    /// </summary>
    protected virtual IEnumerator Poison(int damage)
    {
        DelegateFunc_none d_func = delegate ()
        {
            PoisonTime = 0f;
            REMOVEDeBuff(DEBUFF.Poison);
            DEBUFF_STATE = CHECKDeBuff();
            del_Buff(SKILL_OPTION.POISON);
        };

        if (DEAD == false)
        {
            // With NO_MORE_ENEMY set, neither damage nor cleanup runs, and this link ends the
            // chain.
            if (NO_MORE_ENEMY == false)
            {
                NOW_HP -= damage;
                makeDMG_NUM(damage, LABEL_TYPE.HP_HEAL, 0.2f);

                yield return new WaitForSeconds(waitBuffTime(1));
                if (PoisonTime - 3f > 0)
                {
                    PoisonTime -= 3;
                    StartCoroutine(Poison(damage));
                }
                else
                {
                    d_func();
                }
            }
        }
        else
        {
            d_func();
        }
    }

    //출혈시작
    public virtual void BleedingStart(int damage, float time, SkillData skilldata, GameObject in_eff = null)
    {
        add_Buff(SKILL_OPTION.BLEEDING, in_eff);

        ADDDeBuff(DEBUFF.Bleed);
        DEBUFF_STATE = true;
        if (BleedingTime == 0)
        {
            StartCoroutine(Bleeding(damage));
        }

        BleedingTime = time;

        BattleMessageMake(skilldata);
    }

    /// <summary>
    /// Same shape as Poison, with a 2-unit step and waitBuffTime(2). With time 5 there are hits at
    /// the start, at 3 and at 1, then cleanup. The floating number is given the agent's current
    /// yaw.
    /// </summary>
    protected virtual IEnumerator Bleeding(int damage)
    {
        DelegateFunc_none d_func = delegate ()
        {
            BleedingTime = 0;
            REMOVEDeBuff(DEBUFF.Bleed);
            DEBUFF_STATE = CHECKDeBuff();
            del_Buff(SKILL_OPTION.BLEEDING);
        };

        if (DEAD == false)
        {
            if (NO_MORE_ENEMY == false)
            {
                NOW_HP -= damage;
                makeDMG_NUM(damage, LABEL_TYPE.HIT_BY_MY_TEAM, 0f, agent.transform.eulerAngles.y);

                yield return new WaitForSeconds(waitBuffTime(2));
                if (BleedingTime - 2f > 0)
                {
                    BleedingTime -= 2;
                    StartCoroutine(Bleeding(damage));
                }
                else
                {
                    d_func();
                }
            }
        }
        else
        {
            d_func();
        }
    }


    //감전시작
    public virtual void Electric_ShockStart(int damage, float time, SkillData skilldata, GameObject in_eff = null)
    {
        add_Buff(SKILL_OPTION.ELECTRIC_SHOCK, in_eff);

        ADDDeBuff(DEBUFF.ElectricShock);
        DEBUFF_STATE = true;

        // The first tick runs inside StartCoroutine before Electric_ShockTime is assigned, so
        // get_elecDamage sees a remaining time of 0 for that first hit.
        if (Electric_ShockTime == 0)
        {
            StartCoroutine(Electric_Shock(damage));
        }

        Electric_ShockTime = time;

        BattleMessageMake(skilldata);
    }



    /// <summary>
    /// Scales a shock hit by the band that the remaining Electric_ShockTime falls into, using the
    /// arrElectronicShockTime threshold table.
    /// </summary>
    public int get_elecDamage(int in_damage)
    {
        int i_tempDmg = in_damage;

        // Without a table, the damage is returned unscaled.
        if (arrElectronicShockTime == null)
            return i_tempDmg;


        // The keys are read as descending time thresholds. At or above Key[0] uses Value[0]; below
        // Key[0] but at least Key[1] uses Value[1]; the next band uses Value[2]; below Key[2] uses
        // Value[3], so four entries are needed. Example: keys 9, 6, 3 and remaining time 7 pick
        // Value[1], and 0.5 on 100 gives 50. The int cast drops fractions. If no branch matches,
        // the damage stays unscaled.
        if(arrElectronicShockTime[0].Key <= Electric_ShockTime)
        {
            i_tempDmg = (int)(in_damage * arrElectronicShockTime[0].Value);
        }
        else if(arrElectronicShockTime[0].Key > (float)Electric_ShockTime && arrElectronicShockTime[1].Key <= (float)Electric_ShockTime)
        {
            i_tempDmg = (int)(in_damage * arrElectronicShockTime[1].Value);
        }
        else if (arrElectronicShockTime[1].Key > (float)Electric_ShockTime && arrElectronicShockTime[2].Key <= (float)Electric_ShockTime)
        {
            i_tempDmg = (int)(in_damage * arrElectronicShockTime[2].Value);
        }
        else if (arrElectronicShockTime[2].Key > (float)Electric_ShockTime)
        {
            i_tempDmg = (int)(in_damage * arrElectronicShockTime[3].Value);
        }


        return i_tempDmg;
    }


    /// <summary>
    /// Each tick recomputes the scaled damage from the remaining time, while the base damage stays
    /// the value given when the chain began. Ticks wait waitBuffTime(4) and remove 5 units while
    /// more than 5 remain.
    /// </summary>
    protected virtual IEnumerator Electric_Shock(int damage)
    {
        DelegateFunc_none d_func = delegate ()
        {
            del_Buff(SKILL_OPTION.ELECTRIC_SHOCK);
            Electric_ShockTime = 0;
            REMOVEDeBuff(DEBUFF.ElectricShock);
            DEBUFF_STATE = CHECKDeBuff();
        };

        if (DEAD == false)
        {
            if (NO_MORE_ENEMY == false)
            {
                int elecDamage = get_elecDamage(damage);
                NOW_HP -= elecDamage;
                makeDMG_NUM(elecDamage, LABEL_TYPE.HIT_BY_ENEMY, 0f, agent.transform.eulerAngles.y);

                yield return new WaitForSeconds(waitBuffTime(4));
                if (Electric_ShockTime - 5f > 0)
                {
                    Electric_ShockTime -= 5;
                    StartCoroutine(Electric_Shock(damage));
                }
                else
                {
                    d_func();
                }
            }
        }
        else
        {
            d_func();
        }
    }

    //MP감소시작
    public virtual void MPD_DamageStart(int damage, float time, SkillData skilldata)
    {
        // MP drain registers only the DEBUFF flag. No visual buff is added here or removed at
        // cleanup.
        ADDDeBuff(DEBUFF.MPD_Damage);
        DEBUFF_STATE = true;
        if (MPD_DamageTime == 0)
        {
            StartCoroutine(MPD_Damage(damage));
        }


        MPD_DamageTime = time;

        BattleMessageMake(skilldata);
    }

    /// <summary>
    /// Drains NOW_MP at once, then again after each waitBuffTime(3) while more than 4 units remain,
    /// removing 4 per tick. Time 9 gives drains at the start, at 5 and at 1.
    /// </summary>
    IEnumerator MPD_Damage(int damage)
    {
        if (DEAD == false)
        {
            if (NO_MORE_ENEMY == false)
            {
                NOW_MP -= damage;
                makeDMG_NUM(damage, LABEL_TYPE.MP_HEAL, 0.2f);

                yield return new WaitForSeconds(waitBuffTime(3));
                if (MPD_DamageTime - 4f > 0)
                {
                    MPD_DamageTime -= 4;
                    StartCoroutine(MPD_Damage(damage));
                }
                else
                {
                    MPD_DamageTime = 0;
                    REMOVEDeBuff(DEBUFF.MPD_Damage);
                    DEBUFF_STATE = CHECKDeBuff();
                }
            }
        }
        else
        {
            MPD_DamageTime = 0;
            REMOVEDeBuff(DEBUFF.MPD_Damage);
            DEBUFF_STATE = CHECKDeBuff();
        }
    }

    //MP치료시작
    public virtual void MPD_HealStart(int damage, float time, SkillData skilldata)
    {
        // MP healing is not registered as a debuff and has no visual buff. Only MPD_HealTime
        // tracks it.
        if (MPD_HealTime == 0)
        {
            StartCoroutine(MPD_Heal(damage));
        }


        MPD_HealTime = time;

        BattleMessageMake(skilldata);
    }

    /// <summary>
    /// Stops and zeroes the timer as soon as the creature is dead or NONMPHEAL is set. Otherwise it
    /// adds damage to NOW_MP each tick, with the same 4-unit step as MPD_Damage.
    /// </summary>
    IEnumerator MPD_Heal(int damage)
    {
        if (DEAD == false && NONMPHEAL == false)
        {
            NOW_MP += damage;
            makeDMG_NUM(damage, LABEL_TYPE.MP_HEAL, 0.2f);

            yield return new WaitForSeconds(waitBuffTime(3));
            if (MPD_HealTime - 4f > 0)
            {
                MPD_HealTime -= 4;
                StartCoroutine(MPD_Heal(damage));
            }
            else
            {
                MPD_HealTime = 0;
            }
        }
        else
        {
            MPD_HealTime = 0;
        }
    }

    //== 공포시작
    public virtual void FearStart(GameObject attacker, float time, SkillData skilldata, GameObject in_eff = null)
    {
        // Without an attacker there is nothing to flee from, so none of the fear state is applied.
        if (attacker == null)
            return;

        is_FEAR = true;
        ADDDeBuff(DEBUFF.Fear);
        DEBUFF_STATE = true;
        setDontAtt(SKILL_OPTION.FEAR, true);
        // A zero stopping distance lets the agent travel all the way to each flee point. Cleanup
        // restores it to get_attRan().
        agent.stoppingDistance = 0;

        clearTarget();
        setSTATE_RUN();

        SKILL = false;

        add_Buff(SKILL_OPTION.FEAR, in_eff);


        // The first Fear tick runs before FearTime is set and at once sends the creature away from
        // the attacker.
        if (FearTime == 0)
        {
            StartCoroutine(Fear(attacker));
        }

        FearTime = time;

        BattleMessageMake(skilldata);

        updateStateErrorProc();


        // Once this creature is feared, the attacker picks a new target through its own findTarget
        // in FEAR_AND_TEMPTATION_PASS mode.
        CreatureBase attacker_creature = attacker.GetComponent<CreatureBase>();
        GameObject pass_target = attacker_creature.findTarget(FIND_TYPE.FEAR_AND_TEMPTATION_PASS);
        attacker_creature.setTARGET(pass_target);
    }


    /// <summary>
    /// Drops the current target, switches to running and sends the agent to the flee point. It
    /// returns that point to the caller.
    /// </summary>
    public virtual Vector3 setFearPos(GameObject in_targetObj)
    {
        clearTarget();
        setSTATE_RUN();

        Vector3 targetPos = getFearNextPos(in_targetObj);
        setDestination(targetPos);

        return targetPos;
    }

    /// <summary>
    /// The flee distance is FEAR_POS_SIZE plus the crtDist value for this pair, measured from this
    /// creature's position away from the target. A target without a CreatureBase yields the current
    /// position, so the agent stays put.
    /// </summary>
    public Vector3 getFearNextPos(GameObject in_target)
    {
        Vector3 targetPos = agent.transform.position;
        CreatureBase targetCreature = in_target.GetComponent<CreatureBase>();
        if (targetCreature == null)
        {
            return targetPos;
        }

        float crtDist = InGameFunc.get_crtDist(this, targetCreature);
        targetPos = getBackward_Dir(in_target, FEAR_POS_SIZE + crtDist);

        return targetPos;
    }

    /// <summary>
    /// Returns a point in_size units from this creature, along the line pointing away from
    /// in_target. Example: self at (0,0,0), target at (3,0,4) and size 10 give direction
    /// (-0.6,0,-0.8) and point (-6,0,-8). If both positions coincide, normalized yields a zero
    /// vector and the current position comes back.
    /// </summary>
    public Vector3 getBackward_Dir(GameObject in_target, float in_size)
    {
        Vector3 targetPos = agent.transform.position;
        if (in_target == null)
        {
            return targetPos;
        }

        Vector3 lookDir = (agent.transform.position - in_target.transform.position).normalized;

        targetPos = targetPos + (lookDir * in_size);

        return targetPos;
    }

    /// <summary>
    /// Each tick re-aims the flee point from the attacker's current position and waits
    /// waitBuffTime(0). It chains again while more than 1 unit of FearTime remains, removing 1 per
    /// tick, so time 3 gives three flee updates before cleanup. Cleanup lifts both the move and
    /// attack blocks for FEAR and returns the creature to idle.
    /// </summary>
    IEnumerator Fear(GameObject in_attacker)
    {
        DelegateFunc_none d_func = delegate ()
        {
            FearTime = 0;
            agent.stoppingDistance = get_attRan();
            setDontMove(SKILL_OPTION.FEAR, false);
            setDontAtt(SKILL_OPTION.FEAR, false);
            setSTATE_IDLE();
            REMOVEDeBuff(DEBUFF.Fear);
            DEBUFF_STATE = CHECKDeBuff();
            del_Buff(SKILL_OPTION.FEAR);
            is_FEAR = false;
            updateStateErrorProc();
        };

        if (DEAD == false)
        {
            if (in_attacker != null)
            {
                setFearPos(in_attacker);
            }
            else
            {
                FearTime = 0;
                d_func();
            }

            yield return new WaitForSeconds(waitBuffTime(0));

            if (FearTime - 1 > 0)
            {
                FearTime--;
                StartCoroutine(Fear(in_attacker));
            }
            else
            {
                d_func();
            }
        }
        else
        {
            d_func();
        }
    }

    //이동불가 시작
    public virtual void DontMoveStart(
                                      float time,
                                      SkillData skilldata,
                                      GameObject in_eff = null)
    {
        add_Buff(SKILL_OPTION.DONTMOVE, in_eff);

        ADDDeBuff(DEBUFF.DontMove);
        DEBUFF_STATE = true;
        setDontMove(SKILL_OPTION.DONTMOVE, true);
        // Setting the destination to the current position halts any path in progress. This step is
        // skipped while the agent is disabled.
        if (agent.enabled)
        {
            setDestination(agent.transform.position);
        }

        if (DontMoveTime == 0f)
        {
            StartCoroutine(DontMove());
        }

        // The duration is cut to whole ticks, so 2.7 becomes 2.
        DontMoveTime = (int)time;
        b_is_DontMove = true;

        BattleMessageMake(skilldata);
    }

    /// <summary>
    /// Halves a duration only when get_SkillImm returns 101, so 4 becomes 2. The base get_SkillImm
    /// returns 0, so the time passes through unchanged unless a subclass overrides it.
    /// </summary>
    public float check_IMM_HALFTIME(float in_time)
    {
        float fTempTime = in_time;

        if(get_SkillImm() == 101)
        {
            fTempTime = in_time * 0.5f;
        }

        return fTempTime;
    }

    /// <summary>
    /// The base creature reports 0. Overrides supply the value that check_IMM_HALFTIME tests.
    /// </summary>
    public virtual int get_SkillImm()
    {
        return 0;
    }

    /// <summary>
    /// Unlike the stat debuffs, this waits first and decrements after, chaining while more than 1
    /// unit remains. DontMoveTime 3 ends after three waits, and cleanup then lifts the DONTMOVE
    /// block and returns the creature to idle.
    /// </summary>
    IEnumerator DontMove()
    {
        DelegateFunc_none d_func = delegate ()
        {
            DontMoveTime = 0;
            setDontMove(SKILL_OPTION.DONTMOVE, false);
            setSTATE_IDLE();
            REMOVEDeBuff(DEBUFF.DontMove);
            DEBUFF_STATE = CHECKDeBuff();
            del_Buff(SKILL_OPTION.DONTMOVE);

            b_is_DontMove = false;
        };


        if (DEAD == false)
        {
            yield return new WaitForSeconds(waitBuffTime(0));
            if (DontMoveTime - 1 > 0)
            {
                DontMoveTime--;
                StartCoroutine(DontMove());
            }
            else
            {
                d_func();
            }
        }
        else
        {
            d_func();
        }
    }

    /// <summary>
    /// 위치 재설정 및 Target 해제
    /// </summary>
    public virtual void setPos_Idle(Transform in_transform)
    {
        // Nothing moves while the agent is disabled.
        if (agent.enabled == false)
            return;

        agent.transform.position = in_transform.position;
        agent.transform.rotation = in_transform.rotation;
        setDestination(in_transform.position);
        setSTATE_IDLE();
        setTARGET(null);
    }

    public virtual void SleepStart(
                                      float time,
                                      SkillData skilldata,
                                      GameObject in_eff = null)
    {
        ADDDeBuff(DEBUFF.Sleep);
        DEBUFF_STATE = true;
        SLEEP = true;
        setDontMove(SKILL_OPTION.SLEEP, true);
        setDontAtt(SKILL_OPTION.SLEEP, true);
        setTARGET(null);
        if (agent.enabled)
        {
            setDestination(agent.transform.position);
        }
        add_Buff(SKILL_OPTION.SLEEP, in_eff);
        setSTATE_IDLE();

        if (SleepTime == 0f)
        {
            StartCoroutine(Sleep());
        }

        SleepTime = time;

        BattleMessageMake(skilldata);

        // updateStateErrorProc runs after all sleep flags and the timer are set. Cleanup calls it
        // again after they are cleared.
        updateStateErrorProc();
    }

    /// <summary>
    /// Same wait-then-decrement tick as DontMove. When time runs out, it releases both SLEEP blocks
    /// and returns the creature to idle.
    /// </summary>
    IEnumerator Sleep()
    {
        DelegateFunc_none d_func = delegate ()
        {
            SleepTime = 0;
            SLEEP = false;
            setDontMove(SKILL_OPTION.SLEEP, false);
            setDontAtt(SKILL_OPTION.SLEEP, false);
            setSTATE_IDLE();
            REMOVEDeBuff(DEBUFF.Sleep);
            DEBUFF_STATE = CHECKDeBuff();
            del_Buff(SKILL_OPTION.SLEEP);
            updateStateErrorProc();
        };

        if (DEAD == false)
        {
            yield return new WaitForSeconds(waitBuffTime(0));
            if (SleepTime - 1 > 0)
            {
                SleepTime -= 1;
                StartCoroutine(Sleep());
            }
            else
            {
                d_func();
            }
        }
        else
        {
            d_func();
        }
    }

    //==냉각 시작
    public virtual void FreezeStart(float time, SkillData skilldata, GameObject in_eff = null)
    {
        add_Buff(SKILL_OPTION.FREEZE, in_eff);

        ADDDeBuff(DEBUFF.Freeze);
        DEBUFF_STATE = true;
        // Freeze sets up the same blocks as SleepStart, under the FREEZE flag and key, but adds
        // the visual buff first.
        FREEZE = true;
        setDontMove(SKILL_OPTION.FREEZE, true);
        setDontAtt(SKILL_OPTION.FREEZE, true);
        setTARGET(null);
        if (agent.enabled)
        {
            setDestination(agent.transform.position);
        }

        if (FreezeTime == 0)
        {
            StartCoroutine(Freeze());
        }

        FreezeTime = time;

        BattleMessageMake(skilldata);

        updateStateErrorProc();
    }

    IEnumerator Freeze()
    {
        DelegateFunc_none d_func = delegate ()
        {
            FreezeTime = 0;
            FREEZE = false;
            setDontMove(SKILL_OPTION.FREEZE, false);
            setDontAtt(SKILL_OPTION.FREEZE, false);
            setSTATE_IDLE();
            REMOVEDeBuff(DEBUFF.Freeze);
            DEBUFF_STATE = CHECKDeBuff();
            del_Buff(SKILL_OPTION.FREEZE);
            updateStateErrorProc();
        };

        if (DEAD == false)
        {
            yield return new WaitForSeconds(waitBuffTime(0));
            if (FreezeTime - 1 > 0)
            {
                FreezeTime -= 1;
                StartCoroutine(Freeze());
            }
            else
            {
                d_func();
            }
        }
        else
        {
            d_func();
        }
    }

    //Attack Speed 감소
    public virtual void AttSpeedDownStart(float value, float time, SkillData skilldata, GameObject in_eff = null)
    {
        add_Buff(SKILL_OPTION.ATTSPEED_DOWN, in_eff);


        ADDDeBuff(DEBUFF.AttSpeedDown);
        DEBUFF_STATE = true;
        // The slowdown factor reaches the coroutine only when a chain starts. Reapplying refreshes
        // the time but not the factor.
        if (AttSpeedDownTime == 0)
        {
            StartCoroutine(AttSpeedDown(value));
        }

        AttSpeedDownTime = time;

        BattleMessageMake(skilldata);
    }

    /// <summary>
    /// Each tick sets the first attack clip's speed to f_value, and the second clip's too when it
    /// exists, then decrements before waiting, like AttDown. A factor of 0.5 plays the attacks at
    /// half speed. Cleanup puts both speeds back to 1.
    /// </summary>
    protected System.Collections.IEnumerator AttSpeedDown(float f_value)
    {
        DelegateFunc_none d_func = delegate ()
        {
            REMOVEDeBuff(DEBUFF.AttSpeedDown);
            DEBUFF_STATE = CHECKDeBuff();
            AttSpeedDownTime = 0;
            agent.animation[str_AK1_ANI].speed = 1;
            if (agent.animation.GetClip(str_AK2_ANI) != null)
            {
                agent.animation[str_AK2_ANI].speed = 1;
            }
            del_Buff(SKILL_OPTION.ATTSPEED_DOWN);
        };

        if (DEAD == false)
        {
            AttSpeedDownTime -= 1;

            agent.animation[str_AK1_ANI].speed = f_value;
            if (agent.animation.GetClip(str_AK2_ANI) != null)
            {
                agent.animation[str_AK2_ANI].speed = f_value;
            }

            yield return new WaitForSeconds(waitBuffTime(0));
            if (AttSpeedDownTime > 0)
            {
                StartCoroutine(AttSpeedDown(f_value));
            }
            else
            {
                d_func();
            }
        }
        else
        {
            d_func();
        }
    }

    //몹의 속도 감소
    public virtual void SlowlyStart(float value, float time, SkillData skilldata, GameObject in_eff = null)
    {
        add_Buff(SKILL_OPTION.SLOWLY, in_eff);

        ADDDeBuff(DEBUFF.Slowly);
        DEBUFF_STATE = true;
        // Unlike the attack-speed slow, each application replaces DECAgi, and StatChange applies
        // it at once.
        DECAgi = value;

        StatChange();

        if (SlowlyTime == 0)
        {
            StartCoroutine(Slowly());
        }
        SlowlyTime = time;

        BattleMessageMake(skilldata);
    }

    /// <summary>
    /// Wait-then-decrement tick like DontMove. Cleanup zeroes DECAgi and recomputes the stats so
    /// movement speed returns.
    /// </summary>
    IEnumerator Slowly()
    {
        DelegateFunc_none d_func = delegate ()
        {
            SlowlyTime = 0;
            DECAgi = 0;

            StatChange();
            REMOVEDeBuff(DEBUFF.Slowly);
            DEBUFF_STATE = CHECKDeBuff();
            del_Buff(SKILL_OPTION.SLOWLY);
        };

        if (DEAD == false)
        {
            yield return new WaitForSeconds(waitBuffTime(0));
            if (SlowlyTime - 1 > 0)
            {
                SlowlyTime -= 1;
                StartCoroutine(Slowly());
            }
            else
            {
                d_func();
            }
        }
        else
        {
            d_func();
        }
    }
}
