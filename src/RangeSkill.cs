/*
 * Applies a skill's effect to creatures that touch this object's trigger or that the casting
 * creature picks, and the skill's option number chooses which effect runs. Targets arrive in two
 * ways: OnTriggerEnter passes any collider that touches this object, and in_range_creature asks
 * the agent's CreatureBase to choose targets and call Sk_Select back through a delegate. Sk_Select
 * rolls damage into the shared damage field and drops targets outside the skill area. For skill
 * kind 6 it swaps in a level-based amount, then dispatches to one helper per option. Each helper
 * checks that agent and target exist and that the target is on the right side of RangeTag, then
 * hands off to a matching _Proc or CreatureBase method. When Ani_length is set, the component
 * switches itself off that many seconds after being enabled, and that closes both entry paths.
 */
using System.CodeDom;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class RangeSkill : PlaySkill
{
    /// <summary>
    /// Last rolled or overridden damage amount, shared between Sk_Select and the HP and MP damage
    /// helpers. It keeps its value between calls, so a helper that takes no override uses the roll
    /// made earlier in the same Sk_Select call.
    /// </summary>
    int damage = 0;
    /// <summary>
    /// Option number that both entry paths hand to Sk_Select, where it is cast to SKILL_OPTION to
    /// choose the effect.
    /// </summary>
    public int SKNum;

    /// <summary>
    /// Bounds for the base damage roll in Sk_Select. MaxAT is raised by one before the roll because
    /// the integer Random.Range leaves out its upper bound, so MaxAT itself can be rolled.
    /// </summary>
    public int MinAT = 0;
    public int MaxAT = 0;
    public int MaxMP = 0;

    /// <summary>
    /// Effect multiplier. It scales the damage roll, scales the level-based override in the damage
    /// helpers, and is passed to most helpers as their value argument.
    /// </summary>
    public float Sk_EffVal = 0;
    /// <summary>
    /// Duration argument forwarded to the timed effects such as buffs, debuffs and the over-time
    /// effects.
    /// </summary>
    public float Sk_Delay = 0;
    /// <summary>
    /// Team tag that isMyTeam and isEnemyTeam compare against. It decides whether a target counts
    /// as an ally or an enemy for each effect.
    /// </summary>
    public string RangeTag;
    /// <summary>
    /// Seconds the component stays enabled after OnEnable. Zero means no timer starts, and the
    /// component stays enabled until something else turns it off.
    /// </summary>
    public float Ani_length = 0;
    /// <summary>
    /// Casting creature's GameObject. Most helpers return early when it is null, and several read
    /// its CreatureBase to pass on as the source of the effect.
    /// </summary>
    public GameObject agent;
    public RangeSkill() { }

    private void OnEnable()
    {
        // Checked only at enable time. Because Timer resets Ani_length to zero, a later enable
        // starts no timer unless Ani_length is assigned again first.
        if(Ani_length != 0)
        {
            StartCoroutine(Timer());
        }
    }

    /// <summary>
    /// Runs only when OnEnable found a nonzero Ani_length.
    /// </summary>
    IEnumerator Timer()
    {
        yield return new WaitForSeconds(Ani_length);
        // Clearing Ani_length before disabling keeps the next OnEnable from restarting the timer
        // with the old length.
        Ani_length = 0;
        // Disabling the component closes both entry points, since OnTriggerEnter and
        // in_range_creature each check enabled.
        this.enabled = false;
    }
    
    private void OnTriggerEnter(Collider other)
    {
        // Unity still sends trigger messages to a disabled MonoBehaviour, so this check is what
        // stops hits once Timer has switched the component off.
        if(this.enabled)
        {
            // Hands over the colliding object as it is; Sk_Select drops objects that have no
            // CreatureBase.
            Sk_Select(SKNum, other.GetComponent<Collider>().gameObject);
        }
    }

    public void in_range_creature(int targeting)
    {
        if(!this.enabled)
        {
            return;
        }
        // The agent's CreatureBase picks the targets for SKNum and calls Sk_Select back through
        // the delegate, so targeting is interpreted there and not here.
        CreatureBase Sk_CRT = agent.GetComponent<CreatureBase>();
        Sk_CRT.rangeSkillUse(SKNum, new CreatureBase.DelegateFunc_range_SK_Sel(Sk_Select), targeting);
    }

    public void Sk_Select(int sknum, GameObject target)
    {
        // Rolled before any target check, so the shared damage field changes even when the target
        // is rejected below. Example: MinAT 10, MaxAT 20 and Sk_EffVal 1.5 roll 10 to 20; a roll
        // of 15 gives 22.5, which truncates to 22.
        damage = (int)(Random.Range(MinAT, MaxAT + 1) * Sk_EffVal);

        CreatureBase targetCRT = target.GetComponent<CreatureBase>();
        // Objects without a CreatureBase get no effect at all.
        if (targetCRT == null)
            return;
        // Measures from this object to the target's centre and subtracts the target's capsule
        // radius, so a large creature is reached at its edge. Example: distance 5 and radius 0.8
        // give 4.2, which passes an Area of 4.5 but fails an Area of 4.
        float distance = Vector3.Distance(transform.position, targetCRT.transform.position);
        float radius = targetCRT.GetComponent<CapsuleCollider>().radius;
        float check = distance - radius;

        // The limit is read from the SK1 entry of SkillEffDic, whatever sknum is.
        if (check > SKData.SkillEffDic[SkillData.SK_EFF_NUM.SK1].Area)
        {
            return;
        }

        // The sknum argument, not the SKNum field, picks the effect.
        SKILL_OPTION option = (SKILL_OPTION)sknum;
        bool isCalculated = false;
        // Stays 1 unless the skillKind block below sets it. isCalculated tells each helper whether
        // to use this amount in place of its own value.
        int overridedVal = 1;

        // For skill kind 6, the listed damage and heal options replace their usual amount with one
        // scaled by DungeonInCharacter.Level. Other options and other kinds leave isCalculated
        // false.
        if (SKData.skillKind == 6)
        {
            switch (option)
            {
                case SKILL_OPTION.POISON:
                case SKILL_OPTION.BLEEDING:
                case SKILL_OPTION.MPD_DAMAGE:
                case SKILL_OPTION.ELECTRIC_SHOCK:
                case SKILL_OPTION.HPDAMAGE:
                case SKILL_OPTION.MPDAMAGE:
                case SKILL_OPTION.FATAL_INJURY:
                case SKILL_OPTION.NANTA:
                    // Example: Level 3 gives 3 * 35 + 10 = 115, and HPDamage then multiplies that
                    // by Sk_EffVal.
                    overridedVal = DungeonInCharacter.Level * 35 + 10;
                    isCalculated = true;
                    break;
                case SKILL_OPTION.HPD_HEAL:
                case SKILL_OPTION.HPHEAL:
                    // Example: Level 3 gives 3 * 400 + 110 = 1310, handed to HPHeal_Proc or
                    // HPD_Heal_Proc with isCalculated set.
                    overridedVal = DungeonInCharacter.Level * 400 + 110;
                    isCalculated = true;
                    break;                
            }
        }

        // Each option maps to one helper. SUICIDE and NANTA do nothing here, and an option with no
        // case is passed over without any effect.
        switch(option)
        {   
            case SKILL_OPTION.HPDAMAGE:
                HPDamage(targetCRT, Sk_EffVal, effPos, isCalculated, overridedVal);
                break;
            case SKILL_OPTION.MPDAMAGE:
                MPDamage(targetCRT, Sk_EffVal, isCalculated, overridedVal);
                break;
            case SKILL_OPTION.HPHEAL:
                HPHeal(targetCRT, Sk_EffVal, effPos, isCalculated, overridedVal);
                break;
            case SKILL_OPTION.MPHEAL:
                MPHeal(targetCRT, Sk_EffVal, effPos);
                break;
            case SKILL_OPTION.STATEHEAL:
                STATEHeal(targetCRT, Sk_EffVal, effPos);
                break;
            case SKILL_OPTION.SUICIDE:
                    break;
            case SKILL_OPTION.PLUCK:
                Pluck(targetCRT, effPos);
                break;
            case SKILL_OPTION.ATTUP:
                AttUp(targetCRT, Sk_EffVal, Sk_Delay, effPos);
                    break;
            case SKILL_OPTION.DEFUP:
                DefUp(targetCRT, Sk_EffVal, Sk_Delay, effPos);
                    break;
            case SKILL_OPTION.AGIUP:
                AgiUp(targetCRT, Sk_EffVal, Sk_Delay, effPos);
                    break;
            case SKILL_OPTION.ACCUP:
                AccUp(targetCRT, Sk_EffVal, Sk_Delay, effPos);
                    break;
            case SKILL_OPTION.CRIUP:
                CriUp(targetCRT, Sk_EffVal, Sk_Delay, effPos);
                    break;
            // These two go to helpers that start Dot_HPHealStart and Dot_MPHealStart on an ally of
            // RangeTag.
            case SKILL_OPTION.DAMAGE_TO_HP:
                Damage_HP(targetCRT, Sk_EffVal, Sk_Delay);
                    break;
            case SKILL_OPTION.DAMAGE_TO_MP:
                Damage_MP(targetCRT, Sk_EffVal, Sk_Delay);
                    break;
            case SKILL_OPTION.NO_MORE_ENEMY:
                No_More_Enemy(targetCRT, Sk_Delay, effPos);
                    break;
            case SKILL_OPTION.HARM_REDUCTION:
                Harm_Reduction(targetCRT, Sk_EffVal, Sk_Delay, effPos);
                    break;
            case SKILL_OPTION.ATTSPEED_UP:
                AttSpeedUp(targetCRT, Sk_EffVal, Sk_Delay, effPos);
                    break;
            case SKILL_OPTION.MOVESPEED_UP:
                MoveSpeedUp(targetCRT, Sk_EffVal, Sk_Delay, effPos);
                    break;
            case SKILL_OPTION.POISON:
                Poison(targetCRT, Sk_EffVal, Sk_Delay, effPos, isCalculated, overridedVal);
                    break;
            case SKILL_OPTION.BLEEDING:
                Bleeding(targetCRT, Sk_EffVal, Sk_Delay, effPos, isCalculated, overridedVal);
                    break;
            case SKILL_OPTION.MPD_DAMAGE:
                MPD_Damage(targetCRT, Sk_EffVal, Sk_Delay, isCalculated, overridedVal);
                    break;
            case SKILL_OPTION.HPD_HEAL:
                HPD_Heal(targetCRT, Sk_EffVal, Sk_Delay, effPos, isCalculated, overridedVal);
                    break;
            case SKILL_OPTION.MPD_HEAL:
                MPD_Heal(targetCRT, Sk_EffVal, Sk_Delay, effPos);
                    break;
            case SKILL_OPTION.ELECTRIC_SHOCK:
                Electric_Shock(targetCRT, Sk_EffVal, Sk_Delay, effPos, isCalculated, overridedVal);
                    break;
            case SKILL_OPTION.STUN:
                Stun(targetCRT, Sk_Delay, effPos);
                    break;
            case SKILL_OPTION.DONTMOVE:
                DontMove(targetCRT, Sk_Delay, effPos);
                    break;
            case SKILL_OPTION.SLEEP:
                Sleep(targetCRT, Sk_Delay);
                    break;
            case SKILL_OPTION.FREEZE:
                Freeze(targetCRT, Sk_Delay, effPos);
                    break;
            case SKILL_OPTION.SLOWLY:
                Slowly(targetCRT, Sk_EffVal, Sk_Delay, effPos);
                    break;
            case SKILL_OPTION.KNOCKBACK:
                Knockback(targetCRT, Sk_EffVal, Sk_Delay, effPos);
                    break;
            case SKILL_OPTION.ATTSPEED_DOWN:
                AttSpeedDown(targetCRT, Sk_EffVal, Sk_Delay, effPos);
                    break;
            case SKILL_OPTION.BLIND:
                Blind(targetCRT, Sk_EffVal, Sk_Delay, effPos);
                    break;
            case SKILL_OPTION.HARDEN:
                Harden(targetCRT, Sk_EffVal, Sk_Delay, effPos);
                    break;
            case SKILL_OPTION.FEAR:
                Fear(targetCRT, Sk_Delay);
                    break;
            case SKILL_OPTION.TEMPTATION:
                Temptation(targetCRT, Sk_Delay, effPos);
                    break;
            case SKILL_OPTION.NONHPHEAL:
                NonHPHeal(targetCRT, Sk_Delay, effPos);
                    break;
            case SKILL_OPTION.NONMPHEAL:
                NonMPHeal(targetCRT, Sk_Delay, effPos);
                    break;
            case SKILL_OPTION.PROVOKE:
                Provoke(targetCRT, Sk_Delay, effPos);
                    break;
            case SKILL_OPTION.ATTDOWN:
                AttDown(targetCRT, Sk_EffVal, Sk_Delay, effPos);
                    break;
            case SKILL_OPTION.SILENCE:
                Silence(targetCRT, Sk_Delay, effPos);
                    break;
            case SKILL_OPTION.INSTANT_DEATH:
                Instant_Dead(targetCRT, Sk_Delay, effPos);
                    break;
            case SKILL_OPTION.CRIDOWN:
                CriDown(targetCRT, Sk_EffVal, Sk_Delay, effPos);
                    break;
            case SKILL_OPTION.DEFDOWN:
                DefDown(targetCRT, Sk_EffVal, Sk_Delay, effPos);
                    break;
            case SKILL_OPTION.HPUP:
                HPUp(targetCRT, Sk_EffVal, Sk_Delay, effPos);
                    break;
            case SKILL_OPTION.MPUP:
                MPUp(targetCRT, Sk_EffVal, Sk_Delay, effPos);
                    break;
            // NANTA still gets a level-based override above, but nothing is dispatched for it.
            case SKILL_OPTION.NANTA:
                    break;
            case SKILL_OPTION.FATAL_INJURY:
                Fatal_Injury(targetCRT, Sk_EffVal, effPos, isCalculated, overridedVal);
                    break;
            // Buff_Del truncates Sk_EffVal to an int before passing it on.
            case SKILL_OPTION.BUFF_DEL:
                Buff_Del(targetCRT, Sk_EffVal, effPos);
                    break;
            case SKILL_OPTION.COUNTERATT:
                CounterAttack(targetCRT, Sk_EffVal, Sk_Delay, effPos);
                    break;
            case SKILL_OPTION.HIDE:
                    Hide(targetCRT, Sk_Delay, effPos);
                    break;
            case SKILL_OPTION.KNOCK_DOWN:
                    KnockDown(targetCRT, Sk_Delay, effPos);
                    break;
            case SKILL_OPTION.ANGRY_SKILL:
                Angry_Skill(targetCRT, Sk_Delay);
                break;
        }
    }
    /// <summary>
    /// Enemy-only HP damage. It uses the damage rolled in Sk_Select unless an override is flagged;
    /// then damage becomes in_OverrideVal times value, truncated. Example: override 115 and value
    /// 1.5 give 172.5, so 172. The agent's CreatureBase is passed as the attacker.
    /// </summary>
    void HPDamage(CreatureBase targetCRT, float value, Define.EffPos in_pos, bool in_isCalculatedValue, int in_OverrideVal)
    {
        if (agent == null)
            return;
        if (targetCRT == null)
            return;

        if (targetCRT.isEnemyTeam(RangeTag))
        {
            if (in_isCalculatedValue)
            {
                // Overwrites the shared field, so the overridden amount is what stays in damage
                // after the call.
                damage = (int)(in_OverrideVal * value);
            }

            HPDamage_Proc(targetCRT.gameObject, damage, agent.GetComponent<CreatureBase>(), in_pos);
        }
    }
    /// <summary>
    /// Enemy-only MP damage through set_MPDamage, using the same damage rule as HPDamage. It checks
    /// only the target, since no agent data is passed on.
    /// </summary>
    void MPDamage(CreatureBase targetCRT, float value, bool in_isCalculatedValue, int in_OverrideVal)
    {
        if (targetCRT == null)
            return;

        if (targetCRT.isEnemyTeam(RangeTag))
        {
            if (in_isCalculatedValue)
            {
                damage = (int)(in_OverrideVal * value);
            }
            targetCRT.set_MPDamage(damage);
        }
    }

    /// <summary>
    /// Ally-only HP heal. The agent's CreatureBase is required and is passed to HPHeal_Proc
    /// together with the override flag and value, so the heal amount is worked out in that call.
    /// </summary>
    void HPHeal(CreatureBase targetCRT, float value, Define.EffPos in_pos, bool in_isCalculatedValue, int in_OverrideVal)
    {
        if (agent == null)
            return;

        if (targetCRT == null)
            return;

        CreatureBase agentCRT = agent.GetComponent<CreatureBase>();
        if (agentCRT == null)
            return;

        if (targetCRT.isMyTeam(RangeTag))
        {       
                HPHeal_Proc(targetCRT, agentCRT, value, in_pos, in_isCalculatedValue, in_OverrideVal);
        }    
    }
    /// <summary>
    /// Ally-only MP heal. It returns early when the agent has no CreatureBase and takes no
    /// override.
    /// </summary>
    void MPHeal(CreatureBase targetCRT, float value, Define.EffPos in_pos)
    {
        if (agent == null)
            return;

        if (targetCRT == null)
            return;

        CreatureBase agentCRT = agent.GetComponent<CreatureBase>();
        if (agentCRT == null)
            return;
      
        if (targetCRT.isMyTeam(RangeTag))
        {      
            MPHeal_Proc(targetCRT, agentCRT, value, in_pos);
        }
        
    }
    /// <summary>
    /// Ally-only state heal; value is passed straight through.
    /// </summary>
    void STATEHeal(CreatureBase targetCRT, float value, Define.EffPos in_pos)
    {
        if (agent == null)
            return;

        if (targetCRT == null)
            return;
        
        if (targetCRT.isMyTeam(RangeTag))
        {
                STATEHeal_Proc(targetCRT, value, in_pos);
        }
    }
    /// <summary>
    /// Enemy-only. It passes the agent GameObject itself, not its CreatureBase, along with the
    /// target's GameObject.
    /// </summary>
    void Pluck(CreatureBase targetCRT, Define.EffPos in_pos)
    {
        if (agent == null)
            return;

        if (targetCRT == null)
            return;

        if (targetCRT.isEnemyTeam(RangeTag))
        {
            PluckProc(agent, targetCRT.gameObject, in_pos);
        }        
    }
    /// <summary>
    /// The helpers from here to CriDown share one shape. Each returns on a missing agent or target,
    /// then forwards Delay and value to the matching _Proc only if the target's side matches: the
    /// Up ones need an ally of RangeTag and the Down ones an enemy.
    /// </summary>
    void HPUp(CreatureBase targetCRT, float value, float Delay, Define.EffPos in_pos)
    {
        if (agent == null)
            return;

        if (targetCRT == null)
            return;
        
        if (targetCRT.isMyTeam(RangeTag))
        {
            HPUp_Proc(targetCRT, Delay, value, in_pos);
        }     
    }
    void MPUp(CreatureBase targetCRT, float value, float Delay, Define.EffPos in_pos)
    {
        if (agent == null)
            return;

        if (targetCRT == null)
            return;

        if (targetCRT.isMyTeam(RangeTag))
        {
            MPUp_Proc(targetCRT, Delay, value, in_pos);
        }      
    }
    void AttUp(CreatureBase targetCRT, float value, float Delay, Define.EffPos in_pos)
    {
        if (agent == null)
            return;

        if (targetCRT == null)
            return;
       
        if (targetCRT.isMyTeam(RangeTag))
        {
           Attup_Proc(targetCRT, Delay, value, in_pos);
        }       
    }
    void AttDown(CreatureBase targetCRT, float value, float Delay, Define.EffPos in_pos)
    {
        if (agent == null)
            return;

        if (targetCRT == null)
            return;

        if (targetCRT.isEnemyTeam(RangeTag))
        {
            AttDown_Proc(targetCRT, Delay, value, in_pos);
        }       
    }
    void DefUp(CreatureBase targetCRT, float value, float Delay, Define.EffPos in_pos)
    {
        if (agent == null)
            return;

        if (targetCRT == null)
            return;
        
        if (targetCRT.isMyTeam(RangeTag))
        {
            DefUp_Proc(targetCRT, Delay, value, in_pos);
        }    
    }
    void DefDown(CreatureBase targetCRT, float value, float Delay, Define.EffPos in_pos)
    {
        if (agent == null)
            return;

        if (targetCRT == null)
            return;
        
        if (targetCRT.isEnemyTeam(RangeTag))
        {
            DefDown_Proc(targetCRT, Delay, value, in_pos);
        }       
    }
    void AgiUp(CreatureBase targetCRT, float value, float Delay, Define.EffPos in_pos)
    {
        if (agent == null)
            return;

        if (targetCRT == null)
            return;
        
        if (targetCRT.isMyTeam(RangeTag))
        {
            AgiUp_Proc(targetCRT, Delay, value, in_pos);
        }       
    }
    void AccUp(CreatureBase targetCRT, float value, float Delay, Define.EffPos in_pos)
    {
        if (agent == null)
            return;

        if (targetCRT == null)
            return;
        
        if (targetCRT.isMyTeam(RangeTag))
        {
            AccUp_Proc(targetCRT, Delay, value, in_pos);
        }     
    }
    void CriUp(CreatureBase targetCRT, float value, float Delay, Define.EffPos in_pos)
    {
        if (agent == null)
            return;

        if (targetCRT == null)
            return;
        
        if (targetCRT.isMyTeam(RangeTag))
        {
            CriUp_Proc(targetCRT, Delay, value, in_pos);
        }      
    }
    void CriDown(CreatureBase targetCRT, float value, float Delay, Define.EffPos in_pos)
    {
        if (agent == null)
            return;

        if (targetCRT == null)
            return;
        
        if (targetCRT.isEnemyTeam(RangeTag))
        {
            CriDown_Proc(targetCRT, Delay, value, in_pos);
        }       
    }
    /// <summary>
    /// Ally-only. It starts Dot_HPHealStart on the target with value, Delay and SKData.
    /// </summary>
    void Damage_HP(CreatureBase targetCRT, float value, float Delay)
    {
        if (agent == null)
            return;

        if (targetCRT == null)
            return;

        if (targetCRT.isMyTeam(RangeTag))
        {
            targetCRT.Dot_HPHealStart(value, Delay, SKData);
        }      
    }
    /// <summary>
    /// Same as Damage_HP but for MP, through Dot_MPHealStart.
    /// </summary>
    void Damage_MP(CreatureBase targetCRT, float value, float Delay)
    {
        if (agent == null)
            return;

        if (targetCRT == null)
            return;
        
        if (targetCRT.isMyTeam(RangeTag))
        {
            targetCRT.Dot_MPHealStart(value, Delay, SKData);
        }      
    }
    /// <summary>
    /// Ally-only. It forwards only Delay and position, because this option takes no value.
    /// </summary>
    void No_More_Enemy(CreatureBase targetCRT, float Delay, Define.EffPos in_pos)
    {
        if (agent == null)
            return;

        if (targetCRT == null)
            return;
        
        if (targetCRT.isMyTeam(RangeTag))
        {
            No_More_Enemy_Proc(targetCRT, Delay, in_pos);
        }       
    }
    /// <summary>
    /// The ally-only helpers from here to MoveSpeedUp forward Delay and value to their _Proc.
    /// </summary>
    void Harm_Reduction(CreatureBase targetCRT, float value, float Delay, Define.EffPos in_pos)
    {
        if (agent == null)
            return;

        if (targetCRT == null)
            return;
        
        if (targetCRT.isMyTeam(RangeTag))
        {
            Harm_Reduction_Proc(targetCRT, Delay, value, in_pos);
        }       
    }
    void AttSpeedUp(CreatureBase targetCRT, float value, float Delay, Define.EffPos in_pos)
    {
        if (agent == null)
            return;

        if (targetCRT == null)
            return;
        
        if (targetCRT.isMyTeam(RangeTag))
        {
            AttSpeedUp_Proc(targetCRT, Delay, value, in_pos);
        }      
    }
    void MoveSpeedUp(CreatureBase targetCRT, float value, float Delay, Define.EffPos in_pos)
    {
        if (agent == null)
            return;

        if (targetCRT == null)
            return;
        
        if (targetCRT.isMyTeam(RangeTag))
        {
            MoveSpeedUp_Proc(targetCRT, Delay, value, in_pos);
        }       
    }
    /// <summary>
    /// The over-time damage helpers from here to MPD_Damage are enemy-only and need the agent's
    /// CreatureBase. It is passed as the source, together with the override flag and value, so the
    /// _Proc receives the level-based amount.
    /// </summary>
    void Poison(CreatureBase targetCRT, float value, float Delay, Define.EffPos in_pos, bool in_isCalculatedValue, int in_OverrideVal)
    {
        if (agent == null)
            return;

        if (targetCRT == null)
            return;

        CreatureBase agentCRT = agent.GetComponent<CreatureBase>();
        if (agentCRT == null)
            return;

        if (targetCRT.isEnemyTeam(RangeTag))
        {
            Poison_Proc(targetCRT, agentCRT, Delay, value, in_pos, in_isCalculatedValue, in_OverrideVal);
        }    
    }
    void Bleeding(CreatureBase targetCRT, float value, float Delay, Define.EffPos in_pos, bool in_isCalculatedValue, int in_OverrideVal)
    {
        if (agent == null)
            return;

        if (targetCRT == null)
            return;

        CreatureBase agentCRT = agent.GetComponent<CreatureBase>();
        if (agentCRT == null)
            return;

        if (targetCRT.isEnemyTeam(RangeTag))
        {
            Bleeding_Proc(targetCRT, agentCRT, Delay, value, in_pos, in_isCalculatedValue, in_OverrideVal);
        }    
    }
    void Electric_Shock(CreatureBase targetCRT, float value, float Delay, Define.EffPos in_pos, bool in_isCalculatedValue, int in_OverrideVal)
    {
        if (agent == null)
            return;

        if (targetCRT == null)
            return;
        
        CreatureBase agentCRT = agent.GetComponent<CreatureBase>();
        if (agentCRT == null)
            return;

        if (targetCRT.isEnemyTeam(RangeTag))
        {
            Electric_Shock_Proc(targetCRT, agentCRT, Delay, value, in_pos, in_isCalculatedValue, in_OverrideVal);
        }       
    }
    /// <summary>
    /// Passes value before Delay in its _Proc call, the reverse of the other over-time helpers, and
    /// passes no effect position.
    /// </summary>
    void MPD_Damage(CreatureBase targetCRT, float value, float Delay, bool in_isCalculatedValue, int in_OverrideVal)
    {
        if (agent == null)
            return;

        if (targetCRT == null)
            return;

        CreatureBase agentCRT = agent.GetComponent<CreatureBase>();
        if (agentCRT == null)
            return;

        if (targetCRT.isEnemyTeam(RangeTag))
        {
            MPD_Damage_Proc(targetCRT, agentCRT, value, Delay, in_isCalculatedValue, in_OverrideVal);
        }  
    }
    /// <summary>
    /// Ally-only heal over time. Besides HPHeal, it is the only heal helper that carries the
    /// level-based override.
    /// </summary>
    void HPD_Heal(CreatureBase targetCRT, float value, float Delay, Define.EffPos in_pos, bool in_isCalculatedValue, int in_OverrideVal)
    {
        if (agent == null)
            return;

        if (targetCRT == null)
            return;

        CreatureBase agentCRT = agent.GetComponent<CreatureBase>();
        if (agentCRT == null)
            return;

        if (targetCRT.isMyTeam(RangeTag))
        {
            HPD_Heal_Proc(targetCRT, agentCRT, Delay, value, in_pos, in_isCalculatedValue, in_OverrideVal);
        }     
    }
    /// <summary>
    /// Ally-only MP heal over time. It needs the agent's CreatureBase but takes no override.
    /// </summary>
    void MPD_Heal(CreatureBase targetCRT, float value, float Delay, Define.EffPos in_pos)
    {
        if (agent == null)
            return;

        if (targetCRT == null)
            return;

        CreatureBase agentCRT = agent.GetComponent<CreatureBase>();
        if (agentCRT == null)
            return;

        if (targetCRT.isMyTeam(RangeTag))
        {
            MPD_Heal_Proc(targetCRT, agentCRT, Delay, value, in_pos);
        }
        
    }
    /// <summary>
    /// Enemy-only. It passes the agent GameObject to Fear_Proc, not its CreatureBase.
    /// </summary>
    void Fear(CreatureBase targetCRT, float Delay)
    {
        if (agent == null)
            return;

        if (targetCRT == null)
            return;

        if (targetCRT.isEnemyTeam(RangeTag))
        {
            Fear_Proc(targetCRT, Delay, agent);
        }        
    }
    /// <summary>
    /// The crowd-control helpers from here to Stun are enemy-only and forward Delay, plus value and
    /// position where the _Proc takes them.
    /// </summary>
    void DontMove(CreatureBase targetCRT, float Delay, Define.EffPos in_pos)
    {
        if (agent == null)
            return;

        if (targetCRT == null)
            return;


        if (targetCRT.isEnemyTeam(RangeTag))
        {
            DontMove_Proc(targetCRT, Delay, in_pos);
        }       
    }
    void Sleep(CreatureBase targetCRT, float Delay)
    {
        if (agent == null)
            return;

        if (targetCRT == null)
            return;

        if (targetCRT.isEnemyTeam(RangeTag))
        {
            Sleep_Proc(targetCRT, Delay);
        }       
    }
    void Freeze(CreatureBase targetCRT, float Delay, Define.EffPos in_pos)
    {
        if (agent == null)
            return;

        if (targetCRT == null)
            return;

        if (targetCRT.isEnemyTeam(RangeTag))
        {
            Freeze_Proc(targetCRT, Delay, in_pos);
        }       
    }
    void Slowly(CreatureBase targetCRT, float value, float Delay, Define.EffPos in_pos)
    {
        if (agent == null)
            return;

        if (targetCRT == null)
            return;

        if (targetCRT.isEnemyTeam(RangeTag))
        {
            Slowly_Proc(targetCRT, Delay, value, in_pos);
        }       
    }
    void Knockback(CreatureBase targetCRT, float value, float Delay, Define.EffPos in_pos)
    {
        if (agent == null)
            return;

        if (targetCRT == null)
            return;

        if (targetCRT.isEnemyTeam(RangeTag))
        {
            Knockback_Proc(targetCRT, Delay, value, in_pos);
        }       
    }
    void AttSpeedDown(CreatureBase targetCRT, float value, float Delay, Define.EffPos in_pos)
    {
        if (agent == null)
            return;

        if (targetCRT == null)
            return;

        if (targetCRT.isEnemyTeam(RangeTag))
        {
            AttSpeedDown_Proc(targetCRT, Delay, value, in_pos);
        }       
    }
    void Blind(CreatureBase targetCRT, float value, float Delay, Define.EffPos in_pos)
    {
        if (agent == null)
            return;

        if (targetCRT == null)
            return;

        if (targetCRT.isEnemyTeam(RangeTag))
        {
            Blind_Proc(targetCRT, Delay, value, in_pos);
        }        
    }
    void Harden(CreatureBase targetCRT, float value, float Delay, Define.EffPos in_pos)
    {
        if (agent == null)
            return;

        if (targetCRT == null)
            return;

        if (targetCRT.isEnemyTeam(RangeTag))
        {
            Harden_Proc(targetCRT, Delay, in_pos);
        }        
    }
    void Stun(CreatureBase targetCRT, float Delay, Define.EffPos in_pos)
    {
        if (agent == null)
            return;

        if (targetCRT == null)
            return;

        if (targetCRT.isEnemyTeam(RangeTag))
        {
            Stun_Proc(targetCRT, Delay, in_pos);
        }    
    }
    /// <summary>
    /// Temptation and Provoke are enemy-only and pass the agent's CreatureBase, returning early
    /// when the agent has none.
    /// </summary>
    void Temptation(CreatureBase targetCRT, float Delay, Define.EffPos in_pos)//유혹
    {
        if (agent == null)
            return;

        if (targetCRT == null)
            return;

        CreatureBase agentCRT = agent.GetComponent<CreatureBase>();
        if (agentCRT == null)
            return;

        if (targetCRT.isEnemyTeam(RangeTag))
        {
            Temptation_Proc(targetCRT, agentCRT, Delay, in_pos);
        }       
    }
    void Provoke(CreatureBase targetCRT, float Delay, Define.EffPos in_pos)
    {
        if (agent == null)
            return;

        if (targetCRT == null)
            return;

        CreatureBase agentCRT = agent.GetComponent<CreatureBase>();
        if (agentCRT == null)
            return;

        if (targetCRT.isEnemyTeam(RangeTag))
        {
            Provoke_Proc(targetCRT, agentCRT, Delay, in_pos);
        }       
    }
    /// <summary>
    /// Enemy-only; NonHPHeal and NonMPHeal forward only Delay and position.
    /// </summary>
    void NonHPHeal(CreatureBase targetCRT, float Delay, Define.EffPos in_pos)
    {
        if (agent == null)
            return;

        if (targetCRT == null)
            return;
        
        if (targetCRT.isEnemyTeam(RangeTag))
        {
            NonHPHeal_Proc(targetCRT, Delay, in_pos);
        }       
    }
    void NonMPHeal(CreatureBase targetCRT, float Delay, Define.EffPos in_pos)
    {
        if (agent == null)
            return;

        if (targetCRT == null)
            return;
        
        if (targetCRT.isEnemyTeam(RangeTag))
        {
            NonMPHeal_Proc(targetCRT, Delay, in_pos);
        }       
    }
    void Silence(CreatureBase targetCRT, float Delay, Define.EffPos in_pos)
    {
        if (agent == null)
            return;

        if (targetCRT == null)
            return;

        if (targetCRT.isEnemyTeam(RangeTag))
        {
            Silence_Proc(targetCRT, Delay, in_pos);
        }    
    }
    /// <summary>
    /// Enemy-only. Instant_Dead_Proc receives only Delay and position, with no value or agent data.
    /// </summary>
    void Instant_Dead(CreatureBase targetCRT, float Delay, Define.EffPos in_pos)
    {
        if (agent == null)
            return;

        if (targetCRT == null)
            return;

        if (targetCRT.isEnemyTeam(RangeTag))
        {
            Instant_Dead_Proc(targetCRT, Delay, in_pos);
        }       
    }
    /// <summary>
    /// Enemy-only and needs the agent's CreatureBase. Like HPDamage it carries the level-based
    /// override, and it takes no Delay.
    /// </summary>
    void Fatal_Injury(CreatureBase targetCRT, float value, Define.EffPos in_pos, bool in_isCalculatedValue, int in_OverrideVal)
    {
        if (agent == null)
            return;

        if (targetCRT == null)
            return;

        CreatureBase agentCRT = agent.GetComponent<CreatureBase>();
        if (agentCRT == null)
            return;

        if (targetCRT.isEnemyTeam(RangeTag))
        {
            Fatal_Injury_Proc(targetCRT, agentCRT, value, in_pos, in_isCalculatedValue, in_OverrideVal);
        }     
    }
    /// <summary>
    /// Enemy-only. value is truncated toward zero before being passed, so 2.9 becomes 2.
    /// </summary>
    void Buff_Del(CreatureBase targetCRT, float value, Define.EffPos in_pos)
    {
        if (agent == null)
            return;

        if (targetCRT == null)
            return;

        if (targetCRT.isEnemyTeam(RangeTag))
        {
            Buff_Del_Proc(targetCRT, ((int)value), in_pos);
        }    
    }

    /// <summary>
    /// Ally-only; forwards Delay and value to CounterAttack_Proc.
    /// </summary>
    void CounterAttack(CreatureBase targetCRT, float value, float Delay, Define.EffPos in_pos)
    {
        if (agent == null)
            return;

        if (targetCRT == null)
            return;

        if (targetCRT.isMyTeam(RangeTag))
        {
            CounterAttack_Proc(targetCRT, Delay, value, in_pos);            
        }
    }

    /// <summary>
    /// Ally-only; Hide forwards only Delay and position.
    /// </summary>
    void Hide(CreatureBase targetCRT, float Delay, Define.EffPos in_pos)
    {
        if (agent == null)
            return;

        if (targetCRT == null)
            return;
        
        if (targetCRT.isMyTeam(RangeTag))
        {
            Hide_Proc(targetCRT, Delay, in_pos);
        }        
    }
    /// <summary>
    /// Enemy-only; KnockDown forwards only Delay and position.
    /// </summary>
    void KnockDown(CreatureBase targetCRT, float Delay, Define.EffPos in_pos)
    {
        if (agent == null)
            return;

        if (targetCRT == null)
            return;

        if (targetCRT.isEnemyTeam(RangeTag))
        {
            KnockDown_Proc(targetCRT, Delay, in_pos);
        }        
    }
    /// <summary>
    /// Ally-only. It calls AngrySkillStart on the target with Delay and SKData instead of a _Proc
    /// method.
    /// </summary>
    void Angry_Skill(CreatureBase targetCRT, float Delay)
    {
        if (agent == null)
            return;

        if (targetCRT == null)
            return;

        if (targetCRT.isMyTeam(RangeTag))
        {
            targetCRT.AngrySkillStart(Delay, SKData);
        }
    }
}
