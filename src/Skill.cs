/*
 * Applies the effects of one skill use, each read from an entry in a SkillData effect table, to a
 * caster (Main) and an optional chosen Target. skillProc stores the caster, target, SkillPlay
 * source and skill data, then calls SkillStart for one effect number. SkillStart reads that entry,
 * picks the explosion prefab and placement for it, and may swap the base amount for a level-based
 * value. It rolls the entry's probability and, on success, dispatches on the SKILL_OPTION to one
 * handler. Each handler branches on the Targeting code: 1 acts on Main, 2 on Target, 4 builds an
 * area marker at the target, and other codes go to the caster's range-skill setup. Main, Target,
 * SKData, Explosion, effPos, SK_Num and deltime are shared by every handler, so they must be set
 * before dispatch.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class Skill : PlaySkill
{
	/// <summary>
	/// Delegate shapes for effect-spawning helpers: they build an object at a position or rotation
	/// and hand it back by ref or attach it to a target.
	/// </summary>
	delegate void DelegateFunc_obj_rot( GameObject in_obj, Quaternion in_rot );
	delegate void DelegateFunc_pos_refGameObj( Vector3 in_pos, ref GameObject out_obj );
	delegate void DelegateFunc_refGameObj( ref GameObject out_obj );
	delegate void DelegateFunc_target_pos( GameObject in_target, Vector3 in_pos );
	/// <summary>
	/// Hide's lambda has this shape: it builds an effect at in_pos, parents it to in_target and
	/// returns it through out_obj so the caller can pass it on.
	/// </summary>
	delegate void DelegateFunc_target_pos_refGameObj( GameObject in_target, Vector3 in_pos, ref GameObject out_obj );

	delegate void DelegateMakeEffect_Init( GameObject in_obj, Vector3 in_pos, Quaternion in_rot );
	delegate void DelegateMakeEffect_obj2( Component in_comp, GameObject in_check );
	delegate void DelegateMakeEffect_obj_pos( GameObject in_obj, Vector3 in_pos );
	delegate void DelegateMakeEffect_pos_delTime( Vector3 in_pos, float in_time = 1.0f );


	#region MemberVariables
	/// <summary>
	/// Every handler resolves the caster's CreatureBase from this object with GetComponent without
	/// a null check, so Main must carry a CreatureBase whenever it is set.
	/// </summary>
	public GameObject Main;
	GameObject _Target;
	public GameObject Target
	{
		set{_Target = value;}
		// An unset, destroyed or inactive target reads as null, so the handlers' "if (Target)" and
		// "Target != null" checks also skip disabled targets.
		get { return ((_Target == null)||(_Target.activeSelf == false))? null : _Target;  }
	}
    /// <summary>
    /// SkillStart reads the explosion prefab and its placement for each effect number from this
    /// object; with null, effects run without a visual and with EffPos.NONE.
    /// </summary>
    public void setSkillPlay(SkillPlay in_skPlay)
    {
        skillPlay = in_skPlay;
    }

	/// <summary>
	/// Effect type of the entry now being run; it is passed to RangeTargetSet and RangeSkillSet so
	/// area and range setups know which effect to apply.
	/// </summary>
	int SK_Num=0;
	/// <summary>
	/// Duration of the entry now being run, handed on to the range setups beside SK_Num.
	/// </summary>
	float deltime=0.0f;

    /// <summary>
    /// May stay null; SkillStart falls back to no explosion in that case.
    /// </summary>
    protected SkillPlay skillPlay;

	#endregion

	#region Methods
	/// <summary>
	/// Runs one effect entry and, for entry 0, every later non-empty entry after it. Each entry
	/// gets its own probability roll, so entries succeed or fail independently.
	/// </summary>
	public void SkillStart( SkillData in_skData, SkillData.SK_EFF_NUM in_effNum )
	{
		if(in_skData == null)
			return;

		int Targeting = 0;
		int Prob = 0;
		int u_EffType = 0;
		float f_val = 0.0f;
		float f_time = 0.0f;

		// An entry whose effType is 0 counts as empty. Returning here also skips the follow-up
		// loop at the end, so an empty entry 0 means no other entry runs.
		var effData = in_skData.SkillEffDic[in_effNum];
		if ((effData == null) || (effData.effType == 0))
			return;

		Targeting = effData.Target;
		Prob = effData.Prob;
		u_EffType = effData.effType;
		f_val = effData.Val; 
		f_time  = effData.Time; 

		// Explosion and effPos are overwritten for every entry, including the recursive ones, so
		// each handler only sees the prefab for its own entry.
		if (skillPlay != null)
		{
			Explosion = skillPlay.get_ExpEff(in_effNum);
			effPos = skillPlay.get_ExpEff_Pos(in_effNum);
		}
		else
		{
			Explosion = null;
			effPos = Define.EffPos.NONE;
		}

		// The override stays at 1 and is ignored unless bCalculVal is set below, so non-attack
		// skills keep the attack-based or raw amounts.
		var op = (SKILL_OPTION)u_EffType;
		bool bCalculVal = false;
		int in_OverrideVal = 1;
		
		// For ALLOW_ATTACK skills, damage and heal options use a base that grows with the
		// character level instead of the caster's rolled attack. At level 10, damage options get
		// 10*35+10 = 360 and heal options get 10*400+110 = 4110. Handlers then scale this base by
		// f_val, so f_val 1.5 on damage gives (int)(360*1.5) = 540.
		if ( in_skData.skillKind == DescList.SKILL_TYPE.ALLOW_ATTACK )
		{
			switch ( op )
			{
			case SKILL_OPTION.POISON				:		// 독
			case SKILL_OPTION.BLEEDING				:		// 출혈
			case SKILL_OPTION.MPD_DAMAGE			:		// 마나 지속 감소
			case SKILL_OPTION.ELECTRIC_SHOCK		:   	// 전기 찌르는 듯한 통증
			case SKILL_OPTION.HPDAMAGE				:		// HP 감소
			case SKILL_OPTION.MPDAMAGE				:		// MP 감소
			case SKILL_OPTION.FATAL_INJURY			:		// 치명상 기술
			case SKILL_OPTION.NANTA					:		// 난타
			{
				// This base is shared by the damage-over-time, instant damage, MP and burst
				// options listed above.
				in_OverrideVal = DungeonInCharacter.Level * 35 + 10;
				bCalculVal = true;
			}
				break;
			case SKILL_OPTION.HPD_HEAL				:	// 지속 회복
			case SKILL_OPTION.HPHEAL				:	// HP 증가
			{
				// The heal base is much larger than the damage base: at level 1 it is 510, against
				// 45 for damage.
				in_OverrideVal = DungeonInCharacter.Level * 400 + 110;
				bCalculVal = true;
			}
				break;
			}
		}
		
		// These fields are set before the roll, so range helpers called during this entry's
		// dispatch pass this entry's type and time.
		SK_Num = u_EffType;
		deltime = f_time;

        // The integer overload of Random.Range excludes its upper bound, so nRatio is 1..100
        // inclusive.
        int nRatio = UnityEngine.Random.Range(1, 101);

        // Prob is a percentage. With Prob 100 every roll passes, with Prob 0 none pass, and with
        // Prob 30 only rolls 1 to 30 pass.
        if ( nRatio <= Prob )
		{
			// An option that matches no case does nothing, and the recursion below still runs.
			switch( op )
			{
			case SKILL_OPTION.HPDAMAGE				: HPDamage(Targeting, f_val, effPos, bCalculVal, in_OverrideVal); break;                 // HP 감소
			case SKILL_OPTION.MPDAMAGE				: MPDamage(Targeting, f_val, bCalculVal, in_OverrideVal); break;                 // MP 감소
			case SKILL_OPTION.HPHEAL				: HPHeal(Targeting, f_val, effPos, bCalculVal, in_OverrideVal); break;         // HP 증가
			case SKILL_OPTION.MPHEAL				: MPHeal(Targeting, f_val, effPos); break;                       // MP 증가
			case SKILL_OPTION.STATEHEAL				: STATEHeal(Targeting, f_val, effPos); break;                 // 상태이상 회복
			// Charge is a coroutine because it restores the caster's movement settings after a
			// short wait.
			case SKILL_OPTION.CHARGE				: StartCoroutine(Charge()); break;                  // 돌진(0이 디폴드 값ef_number)
			// Pluck always gets UI_BAR as its placement instead of the entry's effPos.
			case SKILL_OPTION.PLUCK				: Pluck(Targeting, f_val, Define.EffPos.UI_BAR); break;                  // 원하는 줄만큼 당김
			// For SUMMON, Val holds the table ID (truncated to int) and Time is the delay handed
			// to the summoned creature's SummonStart.
			case SKILL_OPTION.SUMMON				: Summon((int)f_val, f_time); break;                // 몬스터 나타나게 함
			case SKILL_OPTION.ATTUP					: AttUp(Targeting, f_val, f_time, effPos); break;                            // 공격력 증가
			case SKILL_OPTION.DEFUP					: DefUp(Targeting, f_val, f_time, effPos); break;                            // 방어력 증가
			case SKILL_OPTION.AGIUP					: AgiUp(Targeting, f_val, f_time, effPos); break;                            // 순발력 증가
			case SKILL_OPTION.ACCUP					: AccUp(Targeting, f_val, f_time, effPos); break;                            // 명중률 증가
			case SKILL_OPTION.CRIUP					: CriUp(Targeting, f_val, f_time, effPos); break;                            // 치명타 증가


			case SKILL_OPTION.DAMAGE_TO_HP					: Damage_HP(Targeting, f_val, f_time); break;                    // 지속 HP 데미지
			case SKILL_OPTION.DAMAGE_TO_MP					: Damage_MP(Targeting, f_val, f_time); break;                    // 지속 MP 데미지
			case SKILL_OPTION.NO_MORE_ENEMY					: No_More_Enemy(Targeting, f_time, effPos); break;                     // 적을 무적화

			case SKILL_OPTION.HARM_REDUCTION				: Harm_Reduction(Targeting, f_val, f_time, effPos); break;  // 데미지 경감시키기 (n% 만큼)
			case SKILL_OPTION.ATTSPEED_UP					: AttSpeedUp(Targeting, f_val, f_time, effPos); break;            // 공격속도 증가
			case SKILL_OPTION.MOVESPEED_UP					: MoveSpeedUp(Targeting, f_val, f_time, effPos); break;            // 이동속도 증가
			case SKILL_OPTION.POISON						: Poison(Targeting, f_val, f_time, effPos, bCalculVal, in_OverrideVal); break;                    // 독(강)
			case SKILL_OPTION.BLEEDING					: Bleeding(Targeting, f_val, f_time, effPos, bCalculVal, in_OverrideVal); break;                  // 출혈(강)
			
			case SKILL_OPTION.MPD_DAMAGE					: MPD_Damage(Targeting, f_val, f_time, bCalculVal, in_OverrideVal); break;             // 마나감소
			case SKILL_OPTION.HPD_HEAL					: HPD_Heal(Targeting, f_val, f_time, effPos, bCalculVal, in_OverrideVal); break; // 지속 HP 회복
			case SKILL_OPTION.MPD_HEAL					: MPD_Heal(Targeting, f_val, f_time, effPos); break; // 지속 MP 회복
			case SKILL_OPTION.ELECTRIC_SHOCK				: ElectricShock(Targeting, f_val, f_time, effPos, bCalculVal, in_OverrideVal); break;                      // 전기 찌리릿

			case SKILL_OPTION.STUN							: Stun(Targeting, f_time, effPos); break;                                 // 기절
			case SKILL_OPTION.DONTMOVE						: DontMove(Targeting, f_time, effPos); break;                             // 대상의 이동제한
			case SKILL_OPTION.SLEEP						: Sleep(Targeting, f_time); break;                                  // 수면
			case SKILL_OPTION.FREEZE						: Freeze(Targeting, f_time, effPos); break;                                // 빙결
																					 
			case SKILL_OPTION.SLOWLY						: Slowly(Targeting, f_val, f_time, effPos); break;                         // 느리게 하기
			case SKILL_OPTION.KNOCKBACK					: Knockback(Targeting, f_val, f_time, effPos); break;                      // 넉백
			case SKILL_OPTION.ATTSPEED_DOWN				: AttSpeedDown(Targeting, f_val, f_time, effPos); break;                     // 공격속도 감소
			case SKILL_OPTION.BLIND						: Blind(Targeting, f_val, f_time, effPos); break;                                // 장님
																					 
			case SKILL_OPTION.HARDEN						: Harden(Targeting, f_val, f_time, effPos); break;                                // 경화
			case SKILL_OPTION.FEAR						: Fear(Targeting, f_time); break;                               // 공포
			case SKILL_OPTION.TEMPTATION						: Temptation(Targeting, f_time, effPos); break;                         // 유혹
			case SKILL_OPTION.NONHPHEAL					: NonHPHeal(Targeting, f_val, f_time, effPos); break;                       // 회복불가
			case SKILL_OPTION.NONMPHEAL					: NonMPHeal(Targeting, f_val, f_time, effPos); break;                      // 마나회복불가
			case SKILL_OPTION.PROVOKE						: Provoke(Targeting, f_time, effPos); break;                             // 도발
			case SKILL_OPTION.ATTDOWN						: AttDown(Targeting, f_val, f_time, effPos); break;                        // 공격력 감소
			case SKILL_OPTION.SILENCE						: Silence(Targeting, f_val, f_time, effPos); break;                        // 침묵
			case SKILL_OPTION.INSTANT_DEATH				: Instant_Dead(Targeting, f_val, f_time, effPos); break;                       // 즉사
			
			case SKILL_OPTION.CRIDOWN						: CriDown(Targeting, f_val, f_time, effPos); break;                        // 치명타 감소
			case SKILL_OPTION.DEFDOWN						: DefDown(Targeting, f_val, f_time, effPos); break;                        // 방어력 감소
			case SKILL_OPTION.HPUP						: HPUp(Targeting, f_val, f_time, effPos); break;                         // HP 증가
			case SKILL_OPTION.MPUP						: MPUp(Targeting, f_val, f_time, effPos); break;                         // MP 증가

			case SKILL_OPTION.NANTA					: Nanta(Targeting, f_val, effPos, bCalculVal, in_OverrideVal); break;                                 // 난타
			case SKILL_OPTION.FATAL_INJURY				: Fatal_Injury(Targeting, f_val, effPos, bCalculVal, in_OverrideVal); break;                    // 치명상 기술

			case SKILL_OPTION.BUFF_DEL	: Buff_Del(Targeting, f_val, effPos); break;                    // 효과 지우기(버프지우기)
			case SKILL_OPTION.COUNTERATT	: CounterAttack(Targeting, f_val, f_time, effPos); break; // 카운터 공격력 돌려주기
			case SKILL_OPTION.HIDE	: Hide(Targeting, f_time, effPos); break;                            // 숨기(다음 n초동안 무적)
			case SKILL_OPTION.KNOCK_DOWN	: KnockDown(Targeting, f_time, effPos); break;                     // 눕히기
			case SKILL_OPTION.ANGRY_SKILL	: Angry_Skill(Targeting, f_time); break;                 // 사나워지기(아군이 때리는 적을 분노하도록 함(어그로 적용))
			}
		}

		// Only a call for entry 0 fans out. The recursive calls use numbers 1 and up, so they
		// never recurse again.
		if ((int)in_effNum == 0)
		{
			int cnt = in_skData.SkillEffDic.Count;
			// Reads keys 1 through Count-1, so a table holding entries 0..3 runs entries 1, 2 and
			// 3 here.
			for (int i = 1; i < cnt; ++i)
			{
				var eff = in_skData.SkillEffDic[(SkillData.SK_EFF_NUM)i];
				if((eff == null) || (eff.effType == 0))
					continue;

				// This passes SKData, the field set by skillProc, and not in_skData; the two are
				// the same object when the call chain began in skillProc.
				SkillStart(SKData, (SkillData.SK_EFF_NUM)i );
			}
		}
	}
						
	/// <summary>
	/// Entry point for one skill use. The order matters: Main, Target, skillPlay and SKData must
	/// all be stored before SkillStart, because every handler reads these fields and not
	/// parameters.
	/// </summary>
	public void skillProc(GameObject in_main, CreatureBase in_targetCRT, SkillPlay in_skillPlay, SkillData in_skData, SkillData.SK_EFF_NUM in_startEffNum )
	{
		Main = in_main;
		if (in_targetCRT != null)
		{
			Target = in_targetCRT.gameObject;
			// Called only when a target creature exists; with no target, Target is cleared so
			// handlers that need one do nothing.
			in_targetCRT.makeTargetEffect(in_skillPlay);
		}
		else
		{
			Target = null;
		}
		setSkillPlay(in_skillPlay);
		SKData = in_skData;
		SkillStart(in_skData, in_startEffNum);
	}

	/// <summary>
	/// Starts entry SK2 after a 0.1-second delay, with Explosion cleared first.
	/// </summary>
	IEnumerator SkillEff2Start()
	{
		Explosion = null;
		yield return new WaitForSeconds(0.1f );
		SkillStart(SKData, SkillData.SK_EFF_NUM.SK2 );
	}


	/// <summary>
	/// Damage is the caster's rolled attack times value, or the level-based override times value.
	/// For example, attack 200 with value 1.2 gives 240. Only the single-target branch uses that
	/// figure; the area and range branches pass the raw value on to the range setups.
	/// </summary>
	void HPDamage(int Targeting, float value, Define.EffPos in_pos, bool in_isCalculatedValue, int in_OverrideVal )
	{
		if(null == Main)
			return;
		
		CreatureBase Script_Main = Main.GetComponent<CreatureBase>();
		int AP = Script_Main.get_RandomeAtt();
		int AP2 = (int)(AP * value);
	
		// For ALLOW_ATTACK skills the override replaces the rolled attack; the roll still happens
		// above, but its result is discarded.
		if ( in_isCalculatedValue )
			AP2 = (int)(in_OverrideVal * value);
		
		// Targeting 2 hits only the stored Target, and only while it is active.
		if (Targeting == 2)                                                    // 타겟으로 지정한 개체 
		{
			if (Target)
				HPDamage_Proc(Target, AP2, Script_Main, in_pos);
		}
		else if (Targeting == 4)                                               // 주변의 타겟 지역 ( AOE )
		{
			creatureRangeTarget(Script_Main, value);
		}
		else																   // 주변의 몬스터 혹은 아군
		{
			// Every code other than 2 and 4, including 1, goes through the caster's range setup
			// with the raw multiplier.
			creatureRangeSkill(Script_Main, value, Targeting);
		}
	}

	//"MP 감소"
	void MPDamage(int Targeting, float value, bool in_isCalculatedValue, int in_OverrideVal)
	{
		// Same amount rules as HPDamage, but the single-target branch calls set_MPDamage directly
		// and shows no effect at a position.
		if(null == Main)
			return;

		CreatureBase Script_Main = Main.GetComponent<CreatureBase>();
		int AP = Script_Main.get_RandomeAtt();
		int AP2 = (int)(AP * value);
	
		if ( in_isCalculatedValue )
			AP2 = (int)(in_OverrideVal * value);
		
		if (Targeting == 2)                                                    // 타겟으로 지정한 개체 
		{
			if (Target)
			{
				CreatureBase Script_Target = Target.GetComponent<CreatureBase>();
				Script_Target.set_MPDamage(AP2);
			}
		}
		else if (Targeting == 4)                                               // 주변의 타겟 지역 ( AOE )
		{
			creatureRangeTarget(Script_Main, value);
		}
		else																   // 주변의 몬스터 혹은 아군
		{
			creatureRangeSkill(Script_Main, value, Targeting);
		}
	}

	//"HP 회복"
	void HPHeal( int Targeting, float value, Define.EffPos in_pos, bool in_isCalculatedValue, int in_OverrideVal ) 
	{
		// Targeting 1 heals Main, and 7 heals the creature that FindHP_Lowest returns; other codes
		// go to creatureRangeSkill.
		if(null == Main )
			return;
		
		CreatureBase Script_Main = Main.GetComponent<CreatureBase>();
		CreatureBase Script_Target = null;
		

		// The DEAD test is combined with Targeting 1. A dead Main with Targeting 1 therefore fails
		// this test and reaches the final else, which calls creatureRangeSkill.
		if(!Script_Main.DEAD && Targeting == 1)
			Script_Target = Script_Main;
		else if (Targeting == 7)
			Script_Target = Script_Main.FindHP_Lowest();
		else
			creatureRangeSkill(Script_Main, value, Targeting);

		// Null when FindHP_Lowest finds nobody or when the range path was taken, so no direct heal
		// runs in those cases.
		if(Script_Target != null)
			HPHeal_Proc(Script_Target, Script_Main, value, in_pos, in_isCalculatedValue, in_OverrideVal);
	}

	//"MP 증가"
	void MPHeal(int Targeting, float value, Define.EffPos in_pos )
	{
		// Main acts as both receiver and source on Targeting 1. Every other code, including 2,
		// goes to the range setup, because there is no single-target branch.
		if(null == Main )
			return;
		
		CreatureBase Script_Main = Main.GetComponent<CreatureBase>();
		
		
		if(Targeting == 1)
			MPHeal_Proc(Script_Main, Script_Main, value, in_pos);
		else
			creatureRangeSkill(Script_Main, value, Targeting);
	}

	/// <summary>
	/// Targeting 1 runs STATEHeal_Proc on Main; every other code goes through creatureRangeSkill.
	/// </summary>
	void STATEHeal(int Targeting, float value, Define.EffPos in_pos )
	{
		if(null == Main )
			return;
		
		CreatureBase Script_Main = Main.GetComponent<CreatureBase>();
		if(Targeting == 1)
			STATEHeal_Proc(Script_Main, value, in_pos);
		else
			creatureRangeSkill(Script_Main, value, Targeting);
	}

	//"돌진" 몬스터가 한 방면으로 돌진한다 (value, 0 = 공통 효과 )
	IEnumerator Charge()
	{
		// Sends the caster toward the target's position with a small avoidance radius and high
		// speed and acceleration for 0.2 seconds, then puts the settings back. With no active
		// Target, nothing changes.
		int chargeSpeed = 2000;
		int chargeAcc = 2000;
		float chargeRadius = 0.1f;
		

		float radiusSave = 0;
		float speedSave = 0;
		float AccSpeedSave = 0;
		if(null == Main )
			yield break;
		
		CreatureBase Script_Main = Main.GetComponent<CreatureBase>();
		
		if (Target != null)
		{
			// The old radius and acceleration are saved before they are overwritten so the restore
			// after the wait returns to them. Speed is restored to get_agentOrgSpeed, not to
			// whatever speed was current.
			radiusSave = Script_Main.agent.radius ;
			speedSave = Script_Main.get_agentOrgSpeed() ;
			AccSpeedSave = Script_Main.agent.acceleration;
			
			Script_Main.setDestination(Target.transform.position);
			// The destination is the target's position at the start of the charge; later movement
			// of the target is not followed.
			Script_Main.agent.radius = chargeRadius;
			Script_Main.set_agentSpeed(chargeSpeed);
			Script_Main.agent.acceleration = chargeAcc;
			
			// The restore below runs after this wait only if the coroutine is still running then.
			yield return new WaitForSeconds( 0.2f );
			
			Script_Main.agent.radius = radiusSave; 
			Script_Main.set_agentSpeed(speedSave);
			Script_Main.agent.acceleration = AccSpeedSave;
		}
	}

	//"원하는 만큼 체력줄 끌어당기기" 
	void Pluck(int Targeting, float value, Define.EffPos in_pos) // value % 만큼
	{	
		// The single-target branch does not end the method. With Targeting 2, control also reaches
		// the else below and calls creatureRangeSkill.
		if(Targeting == 2 && Target != null)
			PluckProc(Main, Target, in_pos);

		CreatureBase Script_Main = Main.GetComponent<CreatureBase>();
		if(Targeting == 4)
			creatureRangeTarget(Script_Main, value);
		else
			creatureRangeSkill(Script_Main, value, Targeting);
	}


	//"몬스터 소환" (value 몬스터 ID)
	delegate void DF_summonEff( CreatureBase in_crt );
	/// <summary>
	/// Spawns a creature at the caster's position and rotation, keeps the controller component that
	/// fits the mode, destroys the other two, shows the explosion effect on it and starts it with
	/// the delay. In PVP, and for Player or Pet casters, value is a pet table ID. For a Monster
	/// caster it is a monster table ID. Any other tag spawns nothing.
	/// </summary>
	void Summon( int value, float delay ) // value 몬스터 ID
	{
		// Attaches the entry's explosion effect to the summoned creature, named after the SUMMON
		// option. Nothing happens when there is no prefab or creature, or when makeEffect fails.
		DF_summonEff mSummonEff = ( CreatureBase in_crt ) =>
		{
			if(null == Explosion)
				return;
			if(null == in_crt )
				return;
			else
			{
				GameObject parEff = null;
				// makeEffect returns whether it built the object and hands the object back through
				// parEff; parenting makes the effect move with the creature.
				if(makeEffect(ref parEff, Explosion, in_crt.get_effPos(effPos), Explosion.transform.rotation))
				{
					parEff.transform.parent = in_crt.transform; 
					parEff.name = SKILL_OPTION.SUMMON.ToString();
					EFF_ScaleCheck(in_crt.gameObject, parEff );
				}
			}
    };

    	CreatureBase Script_Main = Main.GetComponent<CreatureBase>();
		// The PVP flag is checked before the caster's tag, so in PVP a Monster caster also summons
		// from the pet table.
		if( ColGlobal.b_PVP == true) 
		{
			
			// The ID is cast to short, so values above 32767 wrap; for example 40000 becomes
			// -25536. A missing entry logs an error and summons nothing.
			PetData petData = XMLSingleton.Instance.FindPetList((short)value);
			if(petData == null)
			{
				UnityEngine.Debug.LogError("PetTable is null id: "  + value );
				return;
			}

            GameObject PETCRT = null;
            // The model comes either from the CDN loader or from Resources under "Monster/" plus
            // the model name.
            if (DunCallSample._VerCDN)
            {
                PETCRT = CDNLoadManager.CreateModel(petData.Cre_Model, Main.transform.position, Main.transform.rotation);
            }
            else
            { 
                PETCRT = (GameObject)Instantiate(Resources.Load("Monster/" + petData.Cre_Model), Main.transform.position, Main.transform.rotation);
            }
			// The collider is enabled and the NavMeshAgent disabled before the controller is set
			// up.
			PETCRT.GetComponent<CapsuleCollider>().enabled = true;
			PETCRT.GetComponent<NavMeshAgent>().enabled = false;
			
			PVPControl pvpscript = PETCRT.GetComponent<PVPControl>();
			pvpscript.enabled = true;
			pvpscript.setCRTData(petData);
			// The summoned creature copies the caster's control level.
			pvpscript.m_ctrLevel = Script_Main.m_ctrLevel;
			PETCRT.name = petData.Cre_Model;
			// Unity's Destroy removes the unused controllers at the end of the frame, so they
			// still exist for the rest of this call.
			Destroy(PETCRT.GetComponent<PETCTR>());
			Destroy(PETCRT.GetComponent<MonScript>());
			// The team follows the caster's tag: a Pet caster gives a user-side Pet, and any other
			// caster gives an enemy-side Monster.
			if(Main.CompareTag("Pet")){
				PETCRT.tag = "Pet";
				pvpscript.isUserTeam = true;
			}else{
				PETCRT.tag = "Monster";
				pvpscript.isUserTeam = false;
			}
			// 충돌을 방지하기 위해서 
			PETCRT.collider.isTrigger = true;
			
			mSummonEff.Invoke(pvpscript);
			
			
			pvpscript.SummonStart(delay, SKData, Script_Main);
			
			return;
		}
		else
		{
			// Outside PVP, Player and Pet casters get a pet and Monster casters get a monster;
			// other tags skip the switch.
			switch(Main.tag)
			{
			case "Player":
			case "Pet":			
			{
				PetData petData = XMLSingleton.Instance.FindPetList((short)value);
				if(petData == null)
				{
					UnityEngine.Debug.LogError("PetTable is null id: "  + value );
					return;
				}
	
                GameObject PETCRT = null;
                if (DunCallSample._VerCDN)
                {
                    PETCRT = CDNLoadManager.CreateModel(petData.Cre_Model, Main.transform.position, Main.transform.rotation);
                }
                else
                {
                    PETCRT = (GameObject)Instantiate(Resources.Load("Monster/" + petData.Cre_Model), Main.transform.position, Main.transform.rotation);
                }
				
				PETCRT.GetComponent<NavMeshAgent>().enabled = false;
				PETCTR petscript = PETCRT.GetComponent<PETCTR>();
				
				// A Player caster gives the pet the character's dungeon position. A Pet caster
				// passes on its own DINDEX, so in that case Main must carry a PETCTR.
				if(Main.CompareTag("Player") == true)
					petscript.DINDEX = DungeonInCharacter.Pos;
				else
					petscript.DINDEX = Main.GetComponent<PETCTR>().DINDEX;
				
				petscript.enabled = true;
				PETCRT.name = petData.Cre_Model;
				Destroy(PETCRT.GetComponent<PVPControl>());
				Destroy(PETCRT.GetComponent<MonScript>());
				PETCRT.tag = "Pet";
				// 충돌을 방지하기 위해서 
				PETCRT.collider.isTrigger = true;
				
				mSummonEff.Invoke(petscript);
				petscript.SummonStart(delay, SKData, Script_Main );

				break;
			}
			case "Monster":
			{


				// The monster table is searched with the full int ID, with no cast to short.
				MonsterData monsterData = XMLSingleton.Instance.FindMonList(value);
				Transform _trMainTR = Main.transform;
				if(monsterData == null)
				{
					UnityEngine.Debug.LogError("MonTable is null id: "  + value );
					return;
				}
				
				GameObject MonsterCRT = null;
				
				if (DunCallSample._VerCDN)
				{
					MonsterCRT = CDNLoadManager.CreateModel(monsterData.MT_Model, _trMainTR.position, _trMainTR.rotation);
				}
				else
				{
					MonsterCRT = (GameObject)Instantiate(Resources.Load("Monster/" + monsterData.MT_Model) as GameObject, _trMainTR.position, _trMainTR.rotation );
				}
				// As with pets, the agent is disabled before the controller is set up.
				MonsterCRT.GetComponent<NavMeshAgent>().enabled = false;
				MonScript monScript = MonsterCRT.GetComponent<MonScript>();
				
				monScript.enabled = true;
				monScript.setCRTData(monsterData);
				Destroy(MonsterCRT.GetComponent<PVPControl>());
				Destroy(MonsterCRT.GetComponent<PETCTR>());
				
				// Only summoned monsters are registered through addMonsters in this method; pets
				// are not.
				DungeonGlobal.addMonsters(MonsterCRT);
				
				mSummonEff.Invoke(monScript);
				monScript.SummonStart(delay, SKData, Script_Main );	
				
				break;
			}
			}
		}
	}
	
	//"HP 증가" 
	void HPUp(int Targeting, float value, float Delay, Define.EffPos in_pos) // value % 만큼
	{
		if(null == Main )
			return;
		
		CreatureBase Script_Main = Main.GetComponent<CreatureBase>();

		// Self buff: Targeting 1 applies to Main, and every other code, 4 included, goes through
		// creatureRangeSkill, because there is no area branch. MPUp, AttUp, DefUp, AttSpeedUp and
		// MoveSpeedUp use the same split.
		if(Targeting == 1)
			HPUp_Proc(Script_Main, Delay, value, in_pos);
		else
			creatureRangeSkill(Script_Main, value, Targeting);
	}
	
	//"MP 증가" 
	void MPUp(int Targeting, float value, float Delay, Define.EffPos in_pos) // value % 만큼
	{
		if(null == Main )
			return;
		
		CreatureBase Script_Main = Main.GetComponent<CreatureBase>();

		if(Targeting == 1)
			MPUp_Proc(Script_Main, Delay, value, in_pos);
		else
			creatureRangeSkill(Script_Main, value, Targeting);
	}
	
	//"공격력 증가" 
	void AttUp(int Targeting, float value, float Delay, Define.EffPos in_pos) // value % 만큼
	{
		if(null == Main )
			return;
		
		CreatureBase Script_Main = Main.GetComponent<CreatureBase>();
		
		if(Targeting == 1)
			Attup_Proc(Script_Main, Delay, value, in_pos);
		else
			creatureRangeSkill(Script_Main, value, Targeting);
	}
	
	//"공격력 감소" 
	void AttDown(int Targeting, float value, float Delay, Define.EffPos in_pos) // value % 만큼
	{
		if(null == Main )
		{
			GameUtils.GameDebug.Log("Main == null");
			return;
		}

		CreatureBase Script_Main = Main.GetComponent<CreatureBase>();
		
		// Debuffs act on the stored Target for code 2, on the area for 4, and on the range
		// otherwise; a missing Target ends the call. DefDown and CriDown follow the same shape.
		if (Targeting == 2) 
		{
			if (null == Target) return;

			CreatureBase Script_Target = Target.GetComponent<CreatureBase>();
			AttDown_Proc(Script_Target, Delay, value, in_pos);
		}
		else if (Targeting == 4)
			creatureRangeTarget(Script_Main, value);
		else
			creatureRangeSkill(Script_Main, value, Targeting);
	}
	
	//"방어력 증가" 
	void DefUp(int Targeting, float value, float Delay, Define.EffPos in_pos) // value % 만큼
	{
		if(null == Main )
			return;
		
		CreatureBase Script_Main = Main.GetComponent<CreatureBase>();
		
		if(Targeting == 1)
			DefUp_Proc(Script_Main, Delay, value, in_pos);
		else
			creatureRangeSkill(Script_Main, value, Targeting);
		
	}
	
	//"방어력 감소" 
	void DefDown(int Targeting, float value, float Delay, Define.EffPos in_pos) // value % 만큼
	{
		if(null == Main )
			return;
		
		CreatureBase Script_Main = Main.GetComponent<CreatureBase>();

		if (Targeting == 2) 
		{
			if (null == Target) return;

			CreatureBase Script_Target = Target.GetComponent<CreatureBase>();
			DefDown_Proc(Script_Target, Delay, value, in_pos);
		}
		else if (Targeting == 4)
			creatureRangeTarget(Script_Main, value);
		else
			creatureRangeSkill(Script_Main, value, Targeting);
	}
	
	//"순발력 증가"
	void AgiUp(int Targeting, float value, float Delay, Define.EffPos in_pos) // value % 만큼
	{
		if(null == Main )
			return;
		
		CreatureBase Script_Main = Main.GetComponent<CreatureBase>();
		
		// Unlike HPUp, this buff has an area branch, so Targeting 4 goes to creatureRangeTarget.
		// AccUp and CriUp share this shape.
		if(Targeting == 1)
			AgiUp_Proc(Script_Main, Delay, value, in_pos);
		else if (Targeting == 4)
			creatureRangeTarget(Script_Main, value);
		else
			creatureRangeSkill(Script_Main, value, Targeting);

	}
	
	//"명중률 증가"
	void AccUp(int Targeting, float value, float Delay, Define.EffPos in_pos) // value % 만큼
	{
		if(null == Main )
			return;

		CreatureBase Script_Main = Main.GetComponent<CreatureBase>();

		if(Targeting == 1)
			AccUp_Proc(Script_Main, Delay, value, in_pos);
		else if (Targeting == 4)
			creatureRangeTarget(Script_Main, value);
		else
			creatureRangeSkill(Script_Main, value, Targeting);
	}
	
	//"치명타 증가"
	void CriUp(int Targeting, float value, float Delay, Define.EffPos in_pos) // value % 만큼
	{
		if(null == Main )
			return;
		
		CreatureBase Script_Main = Main.GetComponent<CreatureBase>();
		
		if(Targeting == 1)
			CriUp_Proc(Script_Main, Delay, value, in_pos);
		else if (Targeting == 4)
			creatureRangeTarget(Script_Main, value);
		else
			creatureRangeSkill(Script_Main, value, Targeting);
	}
	
	//"치명타 감소"
	void CriDown(int Targeting, float value, float Delay, Define.EffPos in_pos) // value % 만큼
	{
		if(null == Main )
			return;
		
		CreatureBase Script_Main = Main.GetComponent<CreatureBase>();
		
		if (Targeting == 2) 
		{
			if (null == Target) return;
			
			CreatureBase Script_Target = Target.GetComponent<CreatureBase>();
			CriDown_Proc(Script_Target, Delay, value, in_pos);
		}
		else if (Targeting == 4)
			creatureRangeTarget(Script_Main, value);
		else
			creatureRangeSkill(Script_Main, value, Targeting);
	}	
	
	//"지속 데미지" [정적 HP 데미지]
	void Damage_HP(int Targeting, float value, float Delay) 
	{
		if(null == Main )
			return;
		
		CreatureBase Script_Main = Main.GetComponent<CreatureBase>();

		// Targeting 1 starts Dot_HPHealStart on Main with the amount, duration and skill data;
		// other codes use the area or range setups with the raw value.
		if(Targeting == 1)
			Script_Main.Dot_HPHealStart(value, Delay, SKData);
		else if (Targeting == 4)
			creatureRangeTarget(Script_Main, value);
		else
			creatureRangeSkill(Script_Main, value, Targeting);
	}
	
	//"지속 데미지" [정적 MP 데미지]
	void Damage_MP(int Targeting, float value, float Delay) 
	{
		if(null == Main )
			return;
	
		CreatureBase Script_Main = Main.GetComponent<CreatureBase>();

		// The MP counterpart of Damage_HP; Targeting 1 calls Dot_MPHealStart on Main.
		if(Targeting == 1)
			Script_Main.Dot_MPHealStart(value, Delay, SKData);
		else if (Targeting == 4)
			creatureRangeTarget(Script_Main, value);
		else
			creatureRangeSkill(Script_Main, value, Targeting);
	}

	//"독" 
	void Poison(int Targeting, float value, float delay, Define.EffPos in_pos, bool in_isCalculatedValue, int in_OverrideVal) // value 데미지 
	{
		if(null == Main ) 
			return;

		CreatureBase Script_Main = Main.GetComponent<CreatureBase>();
		
		// Targeting 2 passes both target and caster to Poison_Proc along with the override pair,
		// so the level-based amount from SkillStart applies here as well.
		if (Targeting == 2) 
		{
			if (null == Target) return;
			
			CreatureBase Script_Target = Target.GetComponent<CreatureBase>();

			// The argument order is delay before value, as with the other over-time procs.
			Poison_Proc(Script_Target, Script_Main, delay, value, in_pos, in_isCalculatedValue, in_OverrideVal);
		}
		else if (Targeting == 4)
			creatureRangeTarget(Script_Main, value);
		else
			creatureRangeSkill(Script_Main, value, Targeting);
	}
	
	//"출혈"
	void Bleeding(int Targeting, float value, float delay, Define.EffPos in_pos, bool in_isCalculatedValue, int in_OverrideVal)  // value 데미지 
	{
		if(null == Main ) 
			return;

		CreatureBase Script_Main = Main.GetComponent<CreatureBase>();
		
		if (Targeting == 2) 
		{
			// Same routing as Poison, with Bleeding_Proc for the single target.
			if (Target) 
			{
				CreatureBase Script_Target = Target.GetComponent<CreatureBase>();
				Bleeding_Proc(Script_Target, Script_Main, delay, value, in_pos, in_isCalculatedValue, in_OverrideVal);
			}
		}
		else if (Targeting == 4)
			creatureRangeTarget(Script_Main, value);
		else
			creatureRangeSkill(Script_Main, value, Targeting);
	}
	
	//"전기 찌리찌리"
	void ElectricShock(int Targeting, float value, float delay, Define.EffPos in_pos, bool in_isCalculatedValue, int in_OverrideVal ) // value 데미지 
	{
		if(null == Main ) 
			return;

		CreatureBase Script_Main = Main.GetComponent<CreatureBase>();
		
		if (Targeting == 2) 
		{
			// Same routing as Poison, with Electric_Shock_Proc for the single target.
			if (Target) 
			{
				CreatureBase Script_Target = Target.GetComponent<CreatureBase>();
				Electric_Shock_Proc(Script_Target, Script_Main, delay, value, in_pos, in_isCalculatedValue, in_OverrideVal);
			}
		}
		else if (Targeting == 4)
			creatureRangeTarget(Script_Main, value);
		else
			creatureRangeSkill(Script_Main, value, Targeting);
	}

	//"MP 지속 감소"
	void MPD_Damage(int Targeting, float value, float delay, bool in_isCalculatedValue, int in_OverrideVal) // value 대미지
	{
		if(null == Main ) 
			return;

		CreatureBase Script_Main = Main.GetComponent<CreatureBase>();
		
		if (Targeting == 2) 
		{
			if (Target) 
			{
				CreatureBase Script_Target = Target.GetComponent<CreatureBase>();
				// MPD_Damage_Proc takes value before delay, the reverse of the other over-time
				// procs called here.
				MPD_Damage_Proc(Script_Target, Script_Main, value, delay, in_isCalculatedValue, in_OverrideVal);
			}
		}
		else if (Targeting == 4)
			creatureRangeTarget(Script_Main, value);
		else
			creatureRangeSkill(Script_Main, value, Targeting);
	}

	//"지속 HP 회복"
	void HPD_Heal(int Targeting, float value, float delay, Define.EffPos in_pos, bool in_isCalculatedValue, int in_OverrideVal) // value 회복량
	{
		if(null == Main ) 
			return;

		CreatureBase Script_Main = Main.GetComponent<CreatureBase>();

		// Targeting 1 heals Main over time, and 7 heals the lowest-HP creature from FindHP_Lowest,
		// with Main as the source in both cases.
		if (Targeting == 1) 
		{
			HPD_Heal_Proc(Script_Main, Script_Main, delay, value, in_pos, in_isCalculatedValue, in_OverrideVal);
		}
		else if(Targeting == 7)//자신 체력 제일 낮은애.
		{
			CreatureBase Script_Target = Script_Main.FindHP_Lowest();
			// With no creature found, the over-time heal is skipped.
			if(Script_Target == null) return;
			HPD_Heal_Proc(Script_Target, Script_Main, delay, value, in_pos, in_isCalculatedValue, in_OverrideVal);
		}
		else if (Targeting == 4)
			creatureRangeTarget(Script_Main, value);
		else
			creatureRangeSkill(Script_Main, value, Targeting);
	}

	//"지속 MP 회복"
	void MPD_Heal(int Targeting, float value, float delay, Define.EffPos in_pos) // value 회복량
	{
		if(null == Main ) 
			return;

		CreatureBase Script_Main = Main.GetComponent<CreatureBase>();

		if (Targeting == 1) 
		{
			// Main is both receiver and source for the single-creature MP heal; there is no
			// Targeting 7 branch here.
			MPD_Heal_Proc(Script_Main, Script_Main, delay, value, in_pos);
		}
		else if (Targeting == 4)
			creatureRangeTarget(Script_Main, value);
		else
			creatureRangeSkill(Script_Main, value, Targeting);
	}
	
	//"공포"
	void Fear(int Targeting, float Delay) 
	{
		if(null == Main ) 
			return;
		
		CreatureBase Script_Main = Main.GetComponent<CreatureBase>();
		// Control effects such as Fear, DontMove, Sleep, Freeze, Harden, Stun, Temptation and
		// Provoke pass 0 as the value to the area and range setups, because only the duration
		// matters to them. Fear_Proc also gets Main.
		if (Targeting == 2) 
		{
			if (Target) 
			{
				CreatureBase Script_Target = Target.GetComponent<CreatureBase>();
				Fear_Proc(Script_Target, Delay, Main);
			}
		}
		else if (Targeting == 4)
			creatureRangeTarget(Script_Main, 0);
		else
			creatureRangeSkill(Script_Main, 0, Targeting);
	}
	
	//"이동 제한" 
	void DontMove(int Targeting, float Delay, Define.EffPos in_pos) 
	{
		if(null == Main ) 
		{
			GameUtils.GameDebug.Log("Main null");
			return;
		}

		CreatureBase Script_Main = Main.GetComponent<CreatureBase>();
		
		if (Targeting == 2)
		{
			if (Target != null)
			{
				CreatureBase Script_Target = Target.GetComponent<CreatureBase>();
				DontMove_Proc(Script_Target, Delay, in_pos);
			}
		}
		else if (Targeting == 4)
			creatureRangeTarget(Script_Main, 0);
		else
			creatureRangeSkill(Script_Main, 0, Targeting);
	}
	
	//"수면"
	void Sleep(int Targeting, float Delay) 
	{
		if(null == Main)
		{
			// Logs the component's own name when there is no caster.
			GameUtils.GameDebug.Log(base.name + ".Sleep Main is null");
			return;
		}
		CreatureBase Script_Main = Main.GetComponent<CreatureBase>();
		
		if (Targeting == 2)
		{
			if (Target)
			{
				CreatureBase Script_Target = Target.GetComponent<CreatureBase>();
				Sleep_Proc(Script_Target, Delay);
			}
		}
		else if (Targeting == 4)
			creatureRangeTarget(Script_Main, 0);
		else
			creatureRangeSkill(Script_Main, 0, Targeting);
	}
	
	//"빙결"
	void Freeze(int Targeting, float Delay, Define.EffPos in_pos)
	{
		if(null == Main ) 
			return;
		
		CreatureBase Script_Main = Main.GetComponent<CreatureBase>();
		if (Targeting == 2)
		{
			if (Target)
			{
				CreatureBase Script_Target = Target.GetComponent<CreatureBase>();
				Freeze_Proc(Script_Target, Delay, in_pos);
			}
		}
		else if (Targeting == 4)
			creatureRangeTarget(Script_Main, 0);
		else
			creatureRangeSkill(Script_Main, 0, Targeting);
	}
	
	//"느리게 하기"
	void Slowly(int Targeting, float value, float Delay, Define.EffPos in_pos) // value % 만큼
	{
		if(null == Main )
			return;
		
		CreatureBase Script_Main = Main.GetComponent<CreatureBase>();
		if (Targeting == 2) 
		{
			if (Target) 
			{
				CreatureBase Script_Target = Target.GetComponent<CreatureBase>();
				// The slow amount reaches the single-target proc only; the area and range setups
				// get 0.
				Slowly_Proc(Script_Target, Delay, value, in_pos);
			}
		}
		else if (Targeting == 4)
			creatureRangeTarget(Script_Main, 0);
		else
			creatureRangeSkill(Script_Main, 0, Targeting);
	}
	
	//"넉백" 
	void Knockback(int Targeting, float value, float Delay, Define.EffPos in_pos) // value 넉백 정도(디폴트 3)
	{
		if(null == Main ) 
			return;

		CreatureBase Script_Main = Main.GetComponent<CreatureBase>();
		
		if (Targeting == 2) 
		{
			if (Target) 
			{
				CreatureBase Script_Target = Target.GetComponent<CreatureBase>();
				// Unlike the other control effects, the knockback strength is passed on to the
				// area and range setups as well.
				Knockback_Proc(Script_Target, Delay, value, in_pos);
			}
		}
		else if (Targeting == 4)
			creatureRangeTarget(Script_Main, value);
		else
			creatureRangeSkill(Script_Main, value, Targeting);
	}
	
	//"공격속도 감소" 
	void AttSpeedDown(int Targeting, float value, float Delay, Define.EffPos in_pos) // value % 만큼
	{
		if(null == Main ) 
			return;
		
		CreatureBase Script_Main = Main.GetComponent<CreatureBase>();

		if (Targeting == 2) 
		{
			if (Target) 
			{
				CreatureBase Script_Target = Target.GetComponent<CreatureBase>();
				AttSpeedDown_Proc(Script_Target, Delay, value, in_pos);
			}
		}
		else if (Targeting == 1)
		{
			// Targeting 1 slows Main's own attack speed.
			AttSpeedDown_Proc(Script_Main, Delay, value, in_pos);
		}
		else if (Targeting == 4)
			creatureRangeTarget(Script_Main, value);
		else
			creatureRangeSkill(Script_Main, value, Targeting);
	}
	
	//"장님"
	void Blind(int Targeting, float value, float Delay, Define.EffPos in_pos) // value 확률 적용 없울 시 0
	{
		if(null == Main ) 
			return;
		
		CreatureBase Script_Main = Main.GetComponent<CreatureBase>();
	
		if (Targeting == 2) 
		{
			if (Target) 
			{
				CreatureBase Script_Target = Target.GetComponent<CreatureBase>();
				// As with Slowly, value reaches only the single-target proc, and the other paths
				// get 0.
				Blind_Proc(Script_Target, Delay, value, in_pos);
			}
		}
		else if (Targeting == 4)
			creatureRangeTarget(Script_Main, 0);
		else
			creatureRangeSkill(Script_Main, 0, Targeting);
		
	}
	
	//"경화" 
	void Harden(int Targeting, float value, float Delay, Define.EffPos in_pos)
	{
		if(null == Main ) 
			return;
	
		CreatureBase Script_Main = Main.GetComponent<CreatureBase>();
		if (Targeting == 2) 
		{
			if (Target) 
			{
				CreatureBase Script_Target = Target.GetComponent<CreatureBase>();
				// Harden_Proc takes no value, and the area and range paths get 0.
				Harden_Proc(Script_Target, Delay, in_pos);
			}
		}
		else if (Targeting == 4)
			creatureRangeTarget(Script_Main, 0);
		else
			creatureRangeSkill(Script_Main, 0, Targeting);
	}
	
	//"기절"
	void Stun(int Targeting, float Delay, Define.EffPos in_pos)		// 몬스터가 설정한 Delay 만큼 기절한다.
	{
		if(null == Main ) 
			return;
		
		CreatureBase Script_Main = Main.GetComponent<CreatureBase>();
		
		if (Targeting == 2) 
		{
			if (Target) 
			{
				CreatureBase Script_Target = Target.GetComponent<CreatureBase>();
				Stun_Proc(Script_Target, Delay, in_pos);
			}
		}
		else if (Targeting == 4)
			creatureRangeTarget(Script_Main, 0);
		else
			creatureRangeSkill(Script_Main, 0, Targeting);
	}
	
	//"유혹"
	void Temptation(int Targeting, float Delay, Define.EffPos in_pos)
	{
		if(null == Main ) 
			return;
		
		CreatureBase Script_Main = Main.GetComponent<CreatureBase>();
		if (Targeting == 2) 
		{
			if (Target) 
			{
				CreatureBase Script_Target = Target.GetComponent<CreatureBase>();
				// Temptation_Proc gets the caster too, alongside the target.
				Temptation_Proc(Script_Target, Script_Main, Delay, in_pos);
			}
		}
		else if (Targeting == 4)
			creatureRangeTarget(Script_Main, 0);
		else
			creatureRangeSkill(Script_Main, 0, Targeting);
	}
	
	//"도발"
	void Provoke(int Targeting, float Delay, Define.EffPos in_pos)
	{
		if(null == Main ) 
			return;
		
		CreatureBase Script_Main = Main.GetComponent<CreatureBase>();
		
		if (Targeting == 2) 
		{
			if (Target) 
			{
				CreatureBase Script_Target = Target.GetComponent<CreatureBase>();
				Provoke_Proc(Script_Target, Script_Main, Delay, in_pos);
			}
		}
		else if (Targeting == 4)
			creatureRangeTarget(Script_Main, 0);
		else
			creatureRangeSkill(Script_Main, 0, Targeting);
	}
	
	//"침묵"
	void Silence(int Targeting, float value, float Delay, Define.EffPos in_pos) // value 확률 적용 없을 시 0
	{
		if(null == Main ) 
			return;
		
		CreatureBase Script_Main = Main.GetComponent<CreatureBase>();
		if (Targeting == 2) 
		{
			if (Target) 
			{
				CreatureBase Script_Target = Target.GetComponent<CreatureBase>();
				// Silence_Proc ignores value, but the area and range paths still receive it.
				Silence_Proc(Script_Target, Delay, in_pos);
			}
		}
		else if (Targeting == 4)
			creatureRangeTarget(Script_Main, value);
		else
			creatureRangeSkill(Script_Main, value, Targeting);
	}
	
	//"즉사" 
	void Instant_Dead(int Targeting, float value, float Delay, Define.EffPos in_pos) // value, 일단은 0
	{
		if(null == Main ) 
			return;
		
		CreatureBase Script_Main = Main.GetComponent<CreatureBase>();
		
		if (Targeting == 2) 
		{
			if (Target) 
			{
				CreatureBase Script_Target = Target.GetComponent<CreatureBase>();
				// Instant_Dead_Proc takes only the duration and placement; value reaches only the
				// area and range setups.
				Instant_Dead_Proc(Script_Target, Delay, in_pos);
			}
		}
		else if (Targeting == 4)
			creatureRangeTarget(Script_Main, value);
		else
			creatureRangeSkill(Script_Main, value, Targeting);
	}
	
	//"회복 불가"
	void NonHPHeal(int Targeting, float value, float Delay, Define.EffPos in_pos)
	{
		if(null == Main ) 
			return;
		
		CreatureBase Script_Main = Main.GetComponent<CreatureBase>();
		
		if (Targeting == 2) 
		{
			if (Target) 
			{
				CreatureBase Script_Target = Target.GetComponent<CreatureBase>();
				NonHPHeal_Proc(Script_Target, Delay, in_pos);
			}
		}
		else if (Targeting == 4)
			creatureRangeTarget(Script_Main, value);
		else
			creatureRangeSkill(Script_Main, value, Targeting);
	}
	
	//"마나회복 불가" 
	void NonMPHeal(int Targeting, float value, float Delay, Define.EffPos in_pos)
	{
		if(null == Main )
		{
			GameUtils.GameDebug.Log( base.name + ".NonMPHeal error : Main is null");
			return;
		}

		CreatureBase Script_Main = Main.GetComponent<CreatureBase>();
		
		if (Targeting == 2) 
		{
			if (null == Target) return;

			CreatureBase Script_Target = Target.GetComponent<CreatureBase>();
			NonMPHeal_Proc(Script_Target, Delay, in_pos);
		}
		else if (Targeting == 4)
			creatureRangeTarget(Script_Main, value);
		else
			creatureRangeSkill(Script_Main, value, Targeting);
	}
	
	//"무적미션" 자기 자신을 기준으로 일정시간동안 주범위 내의 생명체들을 무적을 만든다.(일단 몬스터 끼리는 안되도록 한다.)
	void No_More_Enemy(int Targeting, float Delay, Define.EffPos in_pos) 
	{
		if(null == Main ) 
			return;
		
		CreatureBase Script_Main = Main.GetComponent<CreatureBase>();
		
		// Targeting 1 runs the effect on Main with the duration; the area and range paths get 0 as
		// the value.
		if(Targeting == 1)
			No_More_Enemy_Proc(Script_Main, Delay, in_pos);
		else if (Targeting == 4)
			creatureRangeTarget(Script_Main, 0);
		else
			creatureRangeSkill(Script_Main, 0, Targeting);
	}
	
	//"데미지 경감" (피해 경감 시키기) (n% 만큼 감소시켜준다.)
	void Harm_Reduction(int Targeting, float value, float Delay, Define.EffPos in_pos)
	{
		if(null == Main )
		{
			GameUtils.GameDebug.Log( base.name + ".Harm_Reduction error : Main is null");
			return;
		}

		CreatureBase Script_Main = Main.GetComponent<CreatureBase>();
		// This is the only handler that checks the caster's CreatureBase for null before use.
		if(Script_Main == null)
			return;
		
		if(Targeting == 1)
			Harm_Reduction_Proc(Script_Main, Delay, value, in_pos);
		else if (Targeting == 4)
			creatureRangeTarget(Script_Main, value);
		else
			creatureRangeSkill(Script_Main, value, Targeting);
	}
	
	//"공격속도 증가" 
	void AttSpeedUp(int u_Targeting, float f_value, float u_Delay, Define.EffPos in_pos)
	{
		if(null == Main )
			return;

		CreatureBase Script_Main = Main.GetComponent<CreatureBase>();

		// Self-only like HPUp: every code except 1 goes through creatureRangeSkill.
		if(u_Targeting == 1)
			AttSpeedUp_Proc(Script_Main, u_Delay, f_value, in_pos);
		else
			creatureRangeSkill(Script_Main, f_value, u_Targeting);
	}

	//"이동력 증가";
	void MoveSpeedUp(int u_Targeting, float f_value, float u_Delay, Define.EffPos in_pos)
	{
		if(null == Main ) 
			return;
		
		CreatureBase Script_Main = Main.GetComponent<CreatureBase>();
		
		if(u_Targeting == 1)
			MoveSpeedUp_Proc(Script_Main, u_Delay, f_value, in_pos);
		else
			creatureRangeSkill(Script_Main, f_value, u_Targeting);
	}
	
	// AOE가 발생하는 지역에 서
	void creatureRangeTarget(CreatureBase obj, float value)
	{
		// Places an empty marker object at the target when it has a CreatureBase, and at the
		// caster otherwise. The marker lives for the caster's current skill animation time, and
		// the caster's RangeTargetSet receives it with the skill data, value, Main, SK_Num,
		// deltime, Explosion and effPos.
		Vector3 vec = obj.transform.position;
		
		// A new empty scene object is created on every area cast; the timed Destroy below removes
		// it.
		GameObject rangeTarget = new GameObject();
		
		if(Target != null)
		{
			CreatureBase targetObj = Target.GetComponent<CreatureBase>();
			if(targetObj != null) vec = Target.transform.position;
		}
		
		rangeTarget.transform.position = vec;
		
		float delTime = 0.0f;
		// Chaser is Main's own CreatureBase, the same object every caller here passes as obj.
		CreatureBase Chaser = Main.GetComponent<CreatureBase>();
		if(Chaser != null)
			delTime = Chaser.get_Now_SkillAniTime();

		// With an animation time of 0, Unity destroys the marker at the end of the frame.
		Destroy(rangeTarget, delTime);
		
		// SK_Num, deltime, Explosion and effPos still hold the values of the entry SkillStart is
		// running, which is why they are set there before dispatch.
		obj.RangeTargetSet(rangeTarget, SKData, value, Main, SK_Num, deltime, Explosion, effPos);
	}
	
	void creatureRangeSkill(CreatureBase target, float value, int targeting)
	{
		// Every call in this class passes the caster's CreatureBase as target.
		if(target == null)
			return;
		
		// GetComponent on the same object returns its first CreatureBase, which is the caster
		// here.
		CreatureBase caster = target.GetComponent<CreatureBase>();
		if(caster == null)
			return;
		
		float delTime = 0.0f;
		// The animation time sets how long the range setup stays active; it is 0 if Main has no
		// CreatureBase.
		CreatureBase Chaser = Main.GetComponent<CreatureBase>();
		if(Chaser != null)
			delTime = Chaser.get_Now_SkillAniTime();
		
		// The range is set up with this entry's data before the scan below, so creatures found
		// there get this entry's effect.
		target.RangeSkillSet(delTime, SKData, Explosion, Main, value, SK_Num, deltime);

		// The Range object must exist on the caster; only its RangeSkill component is optional.
		RangeSkill rs = target.Range.GetComponent<RangeSkill>();
		if(rs != null)
		{
			rs.effPos = effPos;
			// effPos is copied first so effects on the creatures found use this entry's placement;
			// the Targeting code picks which creatures count.
			rs.in_range_creature(targeting);
		}

		// Runs after the scan, with the same animation time used for RangeSkillSet.
		caster.RangeLengthStart(delTime);
	}
	
	// "치명상 기술"
	void Fatal_Injury(int Targeting, float value, Define.EffPos in_pos, bool in_isCalculatedValue, int in_OverrideVal ) 
	{
		if(null == Main ) 
			return;

		// Unity's bool conversion of the component ends the call when Main has no CreatureBase.
		if(Main.GetComponent<CreatureBase>())
		{
			CreatureBase Script_Main = Main.GetComponent<CreatureBase>();
			
			switch(Targeting)
			{
			case 2:
				if (null == Target) return;
				
				if(Target.GetComponent<CreatureBase>())
				{
					CreatureBase Script_Target = Target.GetComponent<CreatureBase>();
					Fatal_Injury_Proc(Script_Target, Script_Main, value, in_pos, in_isCalculatedValue, in_OverrideVal);
				}
				break;
			case 4:
				creatureRangeTarget(Script_Main, value);
				break;
			default:
				creatureRangeSkill(Script_Main, value, Targeting);
				break;
			}
		}
	}
	
	// 버프지우기(버프를 전부 지워버린다)
	void Buff_Del(int Targeting, float value, Define.EffPos in_pos) 
	{
		if(null == Main ) 
			return;
		
		// The count is value truncated toward zero, so 2.9 removes 2.
		int delCnt = (int)value;
		
		if(Main.GetComponent<CreatureBase>())
		{
			CreatureBase Script_Main = Main.GetComponent<CreatureBase>();
			
			// Targeting 1 clears Main, and 2 clears the stored Target.
			switch(Targeting)
			{
			case 1:
				Buff_Del_Proc(Script_Main, delCnt, in_pos);
				break;
			case 2:
				if (null == Target) return;
				
				if(Target.GetComponent<CreatureBase>())
				{
					CreatureBase Script_Target = Target.GetComponent<CreatureBase>();
					Buff_Del_Proc(Script_Target, delCnt, in_pos);
				}
				break;
			case 4:
				creatureRangeTarget(Script_Main, value);
				break;
			default:
				creatureRangeSkill(Script_Main, value, Targeting);
				break;
			}
		}
	}
	
	// 카운터 공격력 돌려주기(n% 만큼 값을 반환해준다.)
	void CounterAttack(int Targeting, float value, float Delay, Define.EffPos in_pos) 
	{
		if(null == Main ) 
			return;

		if(Main.GetComponent<CreatureBase>())
		{
			CreatureBase Script_Main = Main.GetComponent<CreatureBase>();
			
			// Only codes 1 and 3 do anything; any other Targeting code is ignored.
			switch(Targeting)
			{
			case 1:
				CounterAttack_Proc(Script_Main, Delay, value, in_pos);
				break;
			case 3:
				creatureRangeSkill(Script_Main, value, Targeting);
				break;
			}
		}
	}
	
	// "숨기(다음 n초동안 무적)"
	void Hide(	int Targeting, float Delay, Define.EffPos in_pos) 
	{
		// The effect is destroyed after Delay, so it lasts exactly as long as the hide.
		DelegateFunc_target_pos_refGameObj mAttachEffect_Target = ( GameObject in_target, Vector3 in_vec, ref GameObject out_obj ) =>
		{
			if(null == Explosion)
				return;
			if(!makeEffect(ref out_obj, Explosion, in_vec, in_target.transform.rotation))
				return;
			
			out_obj.transform.parent = in_target.transform;
			// Destroy with a delay schedules removal and returns at once.
			Destroy(out_obj, Delay);
			EFF_ScaleCheck(in_target, out_obj );
		};

		if(Main.GetComponent<CreatureBase>())
		{
			CreatureBase Script_Main = Main.GetComponent<CreatureBase>();
			
			switch(Targeting)
			{
			case 1:
				// TargetMe_Null is called on Main before the effect is attached and HideStart
				// runs.
				Script_Main.TargetMe_Null();
				
				GameObject target_null = null;
				mAttachEffect_Target( Main, Script_Main.get_effPos(in_pos), ref target_null );
				
				// target_null is still null when there is no explosion prefab or makeEffect fails,
				// and HideStart receives it in that state.
				Script_Main.HideStart(Delay, SKData, target_null);
				break;
			case 3:
				// Code 3 passes the duration as the value argument of the range setup.
				creatureRangeSkill(Script_Main, Delay, Targeting);
				break;
			}
		}
	}
	
	// "눕히기"
	void KnockDown(	int Targeting, float Delay, Define.EffPos in_pos ) 
	{
		if(null == Main ) 
			return;

		if(Main.GetComponent<CreatureBase>())
		{
			CreatureBase Script_Main = Main.GetComponent<CreatureBase>();
			
			switch(Targeting)
			{
			case 2:
				if (null == Target) return;
				
				if(Target.GetComponent<CreatureBase>())
				{
					CreatureBase Script_Target = Target.GetComponent<CreatureBase>();
					KnockDown_Proc(Script_Target, Delay, in_pos);
				}
				break;
			case 5:
				// Only codes 2 and 5 act; code 5 uses the range setup with value 0.
				creatureRangeSkill(Script_Main, 0f, Targeting);
				break;
			}
		}
	}
	
	// "난타"
	void Nanta( int Targeting, float value, Define.EffPos in_pos, bool in_isCalculatedValue, int in_OverrideVal )
	{
		// The lambda reads Target when it runs, which happens only in case 2 after Target has been
		// checked.
		EffectMaker.DelegateMakeEffect_pos mAttachEffect = ( Vector3 in_vec ) =>
		{
			if(null == Explosion)
				return;
			GameObject parEff = null;
			if(!makeEffect(ref parEff, Explosion, in_vec, Target.transform.rotation))
				return;
			
			parEff.transform.parent = Target.transform;
		};

		if(Main.GetComponent<CreatureBase>())
		{
			CreatureBase Script_Main = Main.GetComponent<CreatureBase>();
			int AP = Script_Main.get_RandomeAtt();
			
			// Only Targeting 2 does anything here.
			switch(Targeting)
			{
			case 2:
				if(Target != null && Target.GetComponent<CreatureBase>())
				{
					CreatureBase Script_Target = Target.GetComponent<CreatureBase>();
					// At level 20 on an ALLOW_ATTACK skill, the override is 20*35+10 = 710, so
					// value 0.5 gives 355; otherwise the rolled attack times value is used.
					int AP2 = (int)(AP * value);
					
					if ( in_isCalculatedValue )
						AP2 = (int)(in_OverrideVal * value);
					
					Script_Target.Nanta(AP2, SKData, Script_Main);
					mAttachEffect( Script_Target.get_effPos(in_pos) );
				}
				break;
			}
		}
	}
	
	// "사나워지기(아군이 때리는 적을 분노하도록 함(어그로 적용))"
	void Angry_Skill(	int Targeting, float Delay) 
	{
		if(Main.GetComponent<CreatureBase>())
		{
			CreatureBase Script_Main = Main.GetComponent<CreatureBase>();
			
			// Only code 3 acts, through the range setup with value 0.
			switch(Targeting)
			{
			case 3:
				creatureRangeSkill(Script_Main, 0f, Targeting);
				break;
			}
		}
	}

	#endregion
}
