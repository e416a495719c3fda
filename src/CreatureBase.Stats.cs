/*
 * Holds the health and mana, targeting, skill-range setup and timed-buff logic that every creature
 * shares. Many getters here are virtual defaults returning 0, 1 or null, and subclasses override
 * them. HP and MP only change through add_HP and add_MP, which clamp the result. Targeting sorts
 * m_listInRangeEnemy by distance and then walks it by a FIND_TYPE rule. Each timed buff follows
 * one pattern: its Start method records the buff, starts a self-restarting coroutine only when the
 * buff's timer is zero, then stores the timer and value. That coroutine counts the timer down by
 * one every waitBuffTime seconds and resets everything when it runs out.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using GameUtils;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// 게임의 모든 에이전트(캐릭터)가 가지는 특성정보
public partial class CreatureBase : EffectMaker
{
	public Transform getHitTrans()
	{
		if(null == Eff_Dummy)
		{
			return agent.transform;
		}
		return Eff_Dummy.transform;
	}
	/// <summary>
	/// 히트 이펙트를 붙인다.
	/// 히트 이펙트는 강제로 붙이는 시스템이기도 하다.
	/// </summary>
	/// <param name="in_hit"></param>
	public void addHit(GameObject in_hit)
	{
		// Nothing happens if either the dummy or the effect is null. Unlike getHitTrans there is
		// no fallback to the agent, so a creature without Eff_Dummy gets no attached hit. Zeroing
		// localPosition after reparenting snaps the effect onto the dummy's origin.
		if(null != Eff_Dummy && null != in_hit)
		{
			in_hit.transform.parent = Eff_Dummy.transform;
			in_hit.transform.localPosition = Vector3.zero;
		}
	}
	/// <summary>
	/// With this default, a class that does not override it has clampHP cap NOW_HP at 1.
	/// </summary>
	public virtual int get_Full_HP()
	{
		return 1;
	}

	public virtual void set_Full_HP(int in_maxVal)
	{

	}
	public virtual void set_MaxATT(int in_maxVal)
	{

	}

	/// <summary>
	/// The heal scales by the source creature's max HP, not this one's, and is truncated toward
	/// zero. For example, a healer with Full_HP 999 and in_val 0.15 gives (int)149.85 = 149,
	/// clamped to this creature's own max. in_fromCtr must not be null.
	/// </summary>
	public void heal_HP(CreatureBase in_fromCtr, float in_val, SkillData skilldata)
	{
		int attval = (int)(in_fromCtr.get_Full_HP() * in_val);
		add_HP(attval);
		BattleMessageMake(skilldata);
	}

	/// <summary>
	/// Same as heal_HP but uses the source's Max_MP and this creature's MP clamp.
	/// </summary>
	public void heal_MP(CreatureBase in_fromCtr, float in_val, SkillData skilldata)
	{
		int attval = (int)(in_fromCtr.Max_MP * in_val);
		add_MP(attval);
		BattleMessageMake(skilldata);
	}

	/// <summary>
	/// A negative in_addVal lowers HP. The clamp keeps NOW_HP within 0..get_Full_HP(), so overkill
	/// stops at 0 and overheal stops at max.
	/// </summary>
	public virtual void add_HP(int in_addVal)
	{
		NOW_HP += in_addVal;
		clampHP();
	}
	public void clampHP()
	{
		NOW_HP = Mathf.Clamp(NOW_HP, 0, get_Full_HP());
	}

	public virtual void add_MP(int in_addVal)
	{
		NOW_MP += in_addVal;
		clampMP();
	}
	public void clampMP()
	{
		NOW_MP = Mathf.Clamp(NOW_MP, 0, (int)Max_MP);
	}

	/// <summary>
	/// Uses this creature's own max and only computes the amount; nothing is applied. For example,
	/// Full_HP 350 with in_val 0.25 gives (int)87.5 = 87.
	/// </summary>
	public int get_addVal_HP(float in_val)
	{
		int retVal = (int)(get_Full_HP() * in_val);
		return retVal;
	}
	public int get_addVal_MP(float in_val)
	{
		// Max_MP is cast to int before multiplying, so any fractional part of the max is dropped
		// first.
		int retVal = (int)((int)Max_MP * in_val);
		return retVal;
	}

	public virtual int get_Capa()
	{
		return 0;
	}


	public virtual int get_attRan()
	{
		return 0;
	}
	/// <summary>
	/// Gives the stop distance: attack range + own Tbl_agentR + the target's Tbl_agentR, which
	/// counts as 0 when there is no target. For example, range 3, own radius 0.5 and target radius
	/// 1.0 give 4.5.
	/// </summary>
	public float get_targetStopDist(CreatureBase in_crt = null)
	{
		float stopDist = 0.0f;
		float extraDist = 0.0f;
		if(null != in_crt)
		{
			extraDist = in_crt.Tbl_agentR;
		}
		float myRadius = Tbl_agentR;
		stopDist = get_attRan() + myRadius + extraDist; //나한테 주어진 공격 범위 + 내 반지름 + 타겟의 반지름.
		return stopDist;
	}
	public void setStopDist(CreatureBase in_targetCRT)
	{
		// A null target leaves agent.stoppingDistance at its previous value.
		if(null == in_targetCRT)
			return;

		float stopDist = get_targetStopDist(in_targetCRT);
		agent.stoppingDistance = stopDist;
	}

	/// <summary>
	/// The radius is truncated to an int, so a radius of 0.8 returns 0. A missing CapsuleCollider
	/// also returns 0.
	/// </summary>
	public int getColliderRadius()
	{
		CapsuleCollider cap = GetComponent<CapsuleCollider>();
		if(null == cap)
			return 0;

		int retRadius = (int)cap.radius;
		return retRadius;
	}
	public virtual void set_attRan(int in_attRan)
	{

	}

	public virtual float get_defence()
	{
		return 0.0f;
	}

	public int get_RandomeAtt()
	{
		// The int overload of Random.Range excludes its max, so results fall in [min, max-1]. When
		// min equals max it returns min.
		int dmgVal = UnityEngine.Random.Range(get_attMin(), get_attMax());
		return dmgVal;
	}

	public virtual int get_attMin()
	{
		return 0;
	}
	public virtual int get_attMax()
	{
		return 0;
	}

    public virtual void SetATT_DAMAGE(int value, CreatureBase in_attacker, bool isCounterAttack = false)
    {
        // Damage is queued with its attacker and counter flag rather than subtracted from NOW_HP
        // here. Repeated calls queue entries in call order.
        m_ATT_DAMAGE.Enqueue(new ATT_DAMAGE(value, in_attacker, isCounterAttack));
    }

    public virtual float get_perHP()
	{
		return 0.0f;
	}

	// 즉사 관련
	public bool bIs_Fatal
	{
		get
		{
			return m_bIsFatal;
		}
		set
		{
			m_bIsFatal = value;
		}
	}

	public bool bIs_CounterAtt
	{
		get
		{
			return m_bIsCounterAtt;
		}
		set
		{
			m_bIsCounterAtt = value;
		}
	}

	public bool bIs_KnockDown
	{
		get
		{
			return m_bIsKnockDown;
		}
		set
		{
			m_bIsKnockDown = value;
		}
	}

	public bool bIs_Hide
	{
		get
		{
			return m_bIsHide;
		}
		set
		{
			m_bIsHide = value;
		}
	}

	public bool bIs_Summoned
	{
		get
		{
			return m_bIsSummoned;
		}
		set
		{
			m_bIsSummoned = value;
		}
	}

	public bool bIs_Angry
	{
		get
		{
			return m_bIsAngry;
		}
		set
		{
			m_bIsAngry = value;
		}
	}
	public bool bIs_Provoke
	{
		get
		{
			return m_bIsProvoke;
		}
		set
		{
			m_bIsProvoke = value;
		}
	}

	public bool bIs_HarmReduction
	{
		get
		{
			return m_bIsHarmReduction;
		}
		set
		{
			m_bIsHarmReduction = value;
		}
	}

	/// <summary>
	/// Long-range monsters, or any long-range creature while the PVP flag is on, pick a target only
	/// FAR_ATT_PROBABILITY percent of calls. When they do, they prefer defensive units through
	/// DEF_FIRST, which can still fall back to the nearest. On the other calls they get null. Every
	/// other creature takes the nearest target.
	/// </summary>
	public GameObject findTarget()
	{
		int attRange = get_attRan();
		if (attRange >= LIMIT_ATT_RANGE && (gameObject.tag == "Monster" || ColGlobal.b_PVP == true))
		{
			float rate = UnityEngine.Random.Range(0f, 100f);
			if(rate < FAR_ATT_PROBABILITY)
			{
				return findTarget(FIND_TYPE.DEF_FIRST);
			}
			return null;

		}

		return findTarget(FIND_TYPE.NEAR);
	}

	/// <summary>
	/// Returns null while provoked, while is_DontAtt() is true, or when no enemies are in range.
	/// The list is sorted in place first so each pass meets nearer enemies first. Every mode skips
	/// null and hidden entries. get_Capa() == 2 marks the units that DEF_FIRST wants and DEF_PASS
	/// avoids. A type that matches no branch returns null.
	/// </summary>
	public GameObject findTarget(FIND_TYPE type)
	{
		// 프로보크 상태면 진짜 타켓이 없다.
		if(bIs_Provoke || is_DontAtt() || m_listInRangeEnemy.Count <= 0)
		{
			return null;
		}

		// 먼저 무조건 정렬부터 하고.
		sortByDistance();
		var enu = m_listInRangeEnemy.GetEnumerator();

		// 가까운거부터 찾는다.
		if(type.Equals(FIND_TYPE.NEAR))
		{
			while(enu.MoveNext())
			{
				if(null == enu.Current.Value || true == enu.Current.Value.bIs_Hide)
					continue;
				return enu.Current.Value.gameObject;
			}
		}

		// 방어유닛을 찾는다.
		else if(type.Equals(FIND_TYPE.DEF_FIRST))
		{
			while(enu.MoveNext())
			{
				if(null == enu.Current.Value || true == enu.Current.Value.bIs_Hide)
					continue;
				if(enu.Current.Value.get_Capa() == 2)
				{
					return enu.Current.Value.gameObject;
				}
			}
		}

		// 방어유닛이 아닌 애를 찾음.
		else if(type.Equals(FIND_TYPE.DEF_PASS))
		{
			while(enu.MoveNext())
			{
				if(null == enu.Current.Value || true == enu.Current.Value.bIs_Hide)
					continue;
				if(enu.Current.Value.get_Capa() != 2)
				{
					return enu.Current.Value.gameObject;
				}
			}
		}
		else if(type.Equals(FIND_TYPE.FEAR_AND_TEMPTATION_PASS))
		{
			while(enu.MoveNext())
			{
				if(null == enu.Current.Value || true == enu.Current.Value.bIs_Hide)
					continue;
				if(false == enu.Current.Value.is_FEAR)
				{
					if(false == enu.Current.Value.is_TEMPTATION)
					{
						return enu.Current.Value.gameObject;
					}
				}
			}
		}

		// Only the two Capa-based modes fall back to NEAR. That fallback still returns null when
		// every entry is null or hidden.
		if(type.Equals(FIND_TYPE.DEF_PASS) || type.Equals(FIND_TYPE.DEF_FIRST))
		{
			return findTarget(FIND_TYPE.NEAR);
		}

		return null;
	}

	protected void drawRay()
	{
		// Both ends are lifted 5 units, and the line from the agent to its navigation destination
		// shows for one frame in the Scene view.
		Vector3 start = agent.transform.position + new Vector3(0, 5, 0);
		Vector3 end = agent.destination + new Vector3(0, 5, 0);
		UnityEngine.Debug.DrawLine(start,end, Color.red);
	}

    public virtual void Fatal_Injury(int in_damage, SkillData skillData, CreatureBase in_attacker)
    {
        // Fatal damage is queued like any other hit. The bIs_Fatal flag is set on top of it.
        SetATT_DAMAGE(in_damage, in_attacker, false);
        bIs_Fatal = true;
        BattleMessageMake(skillData);
    }

    public virtual void Update()
	{

	}

	//넘타~~
	public void NantaMoveStart()
	{
		// Moves the agent by writing transform.position directly to a point next to the current
		// target. Without a target, nothing moves.
		if(true != isTARGET_null())
		{
			CreatureBase target = getTARGET_CRT();
			if(null != target)
			{
				Vector3 movePos = InGameFunc.getTargetNearPos(this, target);
				agent.transform.position = movePos;
			}
		}
	}

    public virtual void Nanta(int in_damage, SkillData in_skillData, CreatureBase in_attacker)
    {
        SetATT_DAMAGE(in_damage, in_attacker, false);
        BattleMessageMake(in_skillData);
    }

    #region ABILITY_EFF
    /// <summary>
    /// Turns in_EFF into a range skill. It adds a RangeSkill and a trigger SphereCollider sized to
    /// the SK1 effect's Area. It then copies attack min/max, the effect value, the owner's tag and
    /// object, skill number, delay, explosion object and effect position, and enables the
    /// RangeSkill last.
    /// </summary>
    public void RangeTargetSet(GameObject in_EFF, SkillData in_SKData, float in_value, GameObject in_main, int in_skillNum, float in_delTime, GameObject in_Explosion, Define.EffPos in_effPos)
	{
		in_EFF.name = "RangeTarget";
		in_EFF.AddComponent<RangeSkill>();
		in_EFF.AddComponent<SphereCollider>();
		in_EFF.GetComponent<SphereCollider>().radius = in_SKData.SkillEffDic[SkillData.SK_EFF_NUM.SK1].Area;
		in_EFF.GetComponent<SphereCollider>().isTrigger = true;
		in_EFF.GetComponent<RangeSkill>().SKData = in_SKData;
		in_EFF.GetComponent<RangeSkill>().MinAT = get_attMin();
		in_EFF.GetComponent<RangeSkill>().MaxAT = get_attMax();
		in_EFF.GetComponent<RangeSkill>().Sk_EffVal = in_value;
		in_EFF.GetComponent<RangeSkill>().RangeTag = in_main.tag;
		in_EFF.GetComponent<RangeSkill>().agent = in_main;
		in_EFF.GetComponent<RangeSkill>().SKNum = in_skillNum;
		in_EFF.GetComponent<RangeSkill>().Sk_Delay = in_delTime;
		in_EFF.GetComponent<RangeSkill>().enabled = true;
		in_EFF.GetComponent<RangeSkill>().Explosion = in_Explosion;
		in_EFF.GetComponent<RangeSkill>().effPos = in_effPos;
	}

	/// <summary>
	/// Unlike RangeTargetSet, this reuses the existing Range object, so Range must already carry a
	/// SphereCollider and a RangeSkill. It also passes Max_MP and the animation length, uses in_obj
	/// as the explosion, and sets no effect position.
	/// </summary>
	public void RangeSkillSet(float in_delayLen, SkillData in_SKData, GameObject in_obj, GameObject in_Main, float in_value, int in_skillNum, float in_delTime)
	{
		Range.GetComponent<SphereCollider>().radius = in_SKData.SkillEffDic[SkillData.SK_EFF_NUM.SK1].Area;
		Range.GetComponent<RangeSkill>().SKData = in_SKData;
		Range.GetComponent<RangeSkill>().MaxMP = Max_MP;
		Range.GetComponent<RangeSkill>().MinAT = get_attMin();
		Range.GetComponent<RangeSkill>().MaxAT = get_attMax();
		Range.GetComponent<RangeSkill>().Sk_EffVal = in_value;
		Range.GetComponent<RangeSkill>().RangeTag = in_Main.tag;
		Range.GetComponent<RangeSkill>().agent = in_Main;
		Range.GetComponent<RangeSkill>().SKNum = in_skillNum;
		Range.GetComponent<RangeSkill>().Sk_Delay = in_delTime;
		Range.GetComponent<RangeSkill>().Explosion = in_obj;
		Range.GetComponent<RangeSkill>().Ani_length = in_delayLen;
		Range.GetComponent<RangeSkill>().enabled = true;
	}


    public virtual void StatChange()
    {

    }

    /// <summary>
    /// StartCoroutine runs AttUp at once up to its first yield, so the timer goes 0 to -1 and is
    /// then overwritten with Delay. With Delay 5 and waitBuffTime 1, the loop waits with the timer
    /// at 5, 4, 3, 2, 1 and 0 before expiring. A recast while running only refreshes ATTUpTime and
    /// ADDATT, so one loop keeps counting.
    /// </summary>
    public virtual void AttUpStart(float value, float Delay, SkillData skilldata, GameObject in_eff = null)
    {
        add_Buff(SKILL_OPTION.ATTUP, in_eff);

        if ((float)ATTUpTime == 0f)
        {
            StartCoroutine("AttUp");
        }
        ATTUpTime = Delay;
        ADDATT = value;
        // StatChange runs after the new value is stored, so recomputed stats see it.
        StatChange();
        BattleMessageMake(skilldata);
    }

    public float get_angryTimeRate()
    {
        // If AngryFullTime is 0, the float division gives NaN or infinity instead of throwing.
        float retVal = (float)AngryTime / (float)AngryFullTime;
        return retVal;
    }

    public void AngrySkillStart(float Delay, SkillData skilldata)
	{
		if((float)AngryTime == 0f)
		{
			// This coroutine is started from an iterator, not by name, so it cannot be stopped
			// with a string StopCoroutine.
			StartCoroutine(AngrySkill());
		}

		AngryTime = Delay;
        // The full time is kept separately so that get_angryTimeRate can report the fraction left
        // while AngryTime counts down.
        AngryFullTime = AngryTime;
        // A recast during rage replaces that rage's aura; a first rage keeps an aura it did not
        // make, such as the arena's team aura.
        if (bIs_Angry && null != ANG_AURA)
        {
            Destroy(ANG_AURA);
        }
        bIs_Angry = true;
		// Rage doubles attack speed and move speed for the same Delay. Passing null skilldata
		// avoids extra battle messages. These speed buffs expire on their own timers, not in
		// AngrySkill.
		AttSpeedUpStart(2.0f, Delay, null);
		MoveSpeedUpStart(2.0f, Delay, null);
		changeShader();
		makeAngEffAura(Define.ANGRY_TYPE.RED);
	}

	public void makeAngEffAura(Define.ANGRY_TYPE in_type = Define.ANGRY_TYPE.RED)
	{
		GameObject aura = get_EFF_AngryAura(in_type);
		if(null != aura)
		{
			// Clearing the reference lets makeEffect fill it with the new object. The old aura is
			// not destroyed here. If makeEffect fails, ANG_AURA stays null, and if there is no
			// aura prefab, ANG_AURA is left untouched.
			ANG_AURA = null;
			if(false == makeEffect(ref ANG_AURA, aura, get_effPos(Define.EffPos.BOTTOM), agent.transform.rotation))
			{
				return;
			}
			// Parenting to the agent makes the aura follow the creature.
			ANG_AURA.transform.parent = agent.transform;
		}

	}

	public IEnumerator AngrySkill()
	{
		AngryTime -= 1.0f;
		yield return new WaitForSeconds(waitBuffTime(0));
		if((float)AngryTime > 0f)
		{
			StartCoroutine(AngrySkill());
		}else
		{
			// On expiry the rage flag is cleared before changeShader, so the shader call sees the
			// calm state, and the aura is removed.
			if(null != agent)
			{
				AngryTime = 0;
				bIs_Angry = false;
				changeShader();
				if(null != ANG_AURA)
				{
					Destroy(ANG_AURA);
				}

			}
		}
	}

    /// <summary>
    /// Does nothing when skilldata is null, battle messages are off, the message name is empty, or
    /// there is no sprite or UI_BAR. Otherwise it clones the sprite under UI_BAR at local (0, 10,
    /// 0) and names it after BattleMessage.
    /// </summary>
    public void BattleMessageMake(SkillData skilldata)
    {
        if (null == skilldata)
        {
            return;
        }

        if (false == Global.IS_BATT_MSG_ON)
        {
            return;
        }
        if (false == string.IsNullOrEmpty(skilldata.BattleMessage))
        {
            float val = 0f;
            if (skilldata.skillTextImg == 1)
            {
                val += 0.2f;
            }
            else
            {
                val -= 0.1f;
            }

            UISprite in_sprite = get_battMsg();

            if (null == in_sprite)
                return;

            if (UI_BAR)
            {
                GameObject tmpOBJ = Instantiate(in_sprite.gameObject) as GameObject;
                if (null == tmpOBJ)
                {
                    GameDebug.Log("왜 널이지");
                }
                Transform tmpTrans = tmpOBJ.transform;
                tmpTrans.parent = UI_BAR.transform;
                tmpTrans.localPosition = new Vector3(0, 10, 0);
                tmpOBJ.GetComponent<UISprite>().spriteName = skilldata.BattleMessage;
                tmpOBJ.GetComponent<UISprite>().MakePixelPerfect();
                // The scale is set after MakePixelPerfect so that the 0.1 scale is what remains.
                tmpTrans.localScale = new Vector3(0.1f, 0.1f, 0.1f);
                tmpTrans.localEulerAngles = Vector3.zero;
            }
        }
    }

    /// <summary>
    /// Zeroing a timer makes its running coroutine fail its &gt; 0 check after the current wait and
    /// clean up. It also lets the next Start call launch a fresh loop. Options not listed are
    /// ignored.
    /// </summary>
    public void buff_time_init(SKILL_OPTION in_skillOption)
    {
        switch (in_skillOption)
        {
            case SKILL_OPTION.ATTUP:
                        ATTUpTime = 0f;
                break;
            case SKILL_OPTION.DEFUP:
                        DefUpTime = 0f;
                break;
            case SKILL_OPTION.AGIUP:
                        AgiTime = 0f;
                break;
            case SKILL_OPTION.ACCUP:
                        AccTime = 0f;
                break;
            case SKILL_OPTION.CRIUP:
                        CriUpTime = 0f;
                break;
            case SKILL_OPTION.DAMAGE_TO_HP:
                        DamageHPTime = 0f;
                break;
            case SKILL_OPTION.DAMAGE_TO_MP:
                        DamageMPTime = 0f;
                break;
            case SKILL_OPTION.NO_MORE_ENEMY:
                        No_More_Enemy_Time = 0f;
                break;
            case SKILL_OPTION.ATTSPEED_UP:
                        AttSpeedUpTime = 0f;
                break;
            case SKILL_OPTION.MOVESPEED_UP:
                        MoveSpeedUpTime = 0f;
                break;
            case SKILL_OPTION.COUNTERATT:
                CountAttTime = 0f;
                break;
            case SKILL_OPTION.HIDE:
                    HideTime = 0f;
                break;
            case SKILL_OPTION.HARM_REDUCTION:
                harmReductionTime = 0f;
                break;
        }
    }

    public IEnumerator AttUp()
	{
		ATTUpTime -= 1.0f;
        yield return new WaitForSeconds(waitBuffTime(0));
		if((float)ATTUpTime > 0f)
		{
			StartCoroutine("AttUp");
		}else
		{
			if(null != agent)
			{
				ATTUpTime = 0;
				del_Buff(SKILL_OPTION.ATTUP);
				// ADDATT is restored to 1.0, not to 0 like the other buff values in this file.
				ADDATT = 1.0f;
				StatChange(); 
			}
		}
	}
	#endregion
	#region EFF_PART
	public virtual UISprite get_battMsg()
	{
		return null;
	}

	public virtual Camera get_Camera()
	{
		return null;
	}
	public virtual GameObject get_UI()
	{
		return null;
	}
	public virtual UILabel getUILabel(int in_num)
	{
		return null;
	}
	public virtual GameObject get_SkillCastEff(int in_skNum)
	{
		return null;
	}

	/// <summary>
	/// Looks up the SkillPlay for the type. A missing player gives null for effects, and the
	/// overloads that return a position give BOTTOM.
	/// </summary>
	public GameObject get_SkillCastEff(Define.SKILL_TYPE in_skNum)
	{
		SkillPlay skPlayer = get_skillPlay(in_skNum);
		if(null == skPlayer)
			return null;

		return skPlayer.get_CastEff();
	}
	public GameObject get_SkillTargetEff(Define.SKILL_TYPE in_skNum)
	{
		SkillPlay skPlayer = get_skillPlay(in_skNum);
		if(null == skPlayer)
			return null;

		return skPlayer.get_targetEff();
	}

	public Define.EffPos get_SkillTargetEff_pos(Define.SKILL_TYPE in_skNum)
	{
		SkillPlay skPlayer = get_skillPlay(in_skNum);
		if(null == skPlayer)
			return Define.EffPos.BOTTOM;

		return skPlayer.get_targetEff_pos();
	}

	public GameObject get_SkillExplosionEff(Define.SKILL_TYPE in_skNum, SkillData.SK_EFF_NUM in_effNum)
	{
		SkillPlay skPlayer = get_skillPlay(in_skNum);
		if(null == skPlayer)
			return null;

		return skPlayer.get_ExpEff(in_effNum);
	}
	public Define.EffPos get_SkillExplosionEff_pos(Define.SKILL_TYPE in_skNum, SkillData.SK_EFF_NUM in_effNum)
	{
		SkillPlay skPlayer = get_skillPlay(in_skNum);
		if(null == skPlayer)
			return Define.EffPos.BOTTOM;

		return skPlayer.get_ExpEff_Pos(in_effNum);
	}

	public virtual GameObject get_AttCastEff(int in_attNum)
	{
		return null;
	}


	public virtual GameObject get_AttExplosionEff(int in_attNum)
	{
		return null;
	}


	public virtual void set_SkillCastEff(int in_skNum, GameObject in_obj)
	{

	}


	public virtual void set_SkillExplosionEff(int in_skNum, GameObject in_obj)
	{

	}

	public virtual void set_AttCastEff(int in_attNum, GameObject in_obj)
	{

	}

	public virtual void set_AttExplosionEff(int in_attNum, GameObject in_obj)
	{

	}

	public virtual GameObject get_EFF_Default_Hit()
	{
		return null;
	}

	public virtual SkillData get_SkillData(Define.SKILL_TYPE in_skType)
	{
		return null;
	}

	/// <summary>
	/// Returns the stored array references themselves, so changes made by callers affect this
	/// creature.
	/// </summary>
	public SkinnedMeshRenderer[] get_skinMeshRen()
	{
		return SkinnedMesh;
	}
	public MeshRenderer[] get_MeshRen()
	{
		return MeshRen;
	}

	#endregion
	/// <summary>
	/// Same timer pattern as AttUpStart. On expiry ADDDef is reset to 0.
	/// </summary>
	public virtual void DefUpStart(float value, float Delay, SkillData skilldata, GameObject in_eff = null)
    {
        add_Buff(SKILL_OPTION.DEFUP, in_eff);

        if ((float)DefUpTime == 0f)
		{
			StartCoroutine("DefUp");
		}
		DefUpTime = Delay;
		ADDDef = value;
		StatChange();
		BattleMessageMake(skilldata);
	}

	/// <summary>
	/// Sets the tick length in seconds for every buff and rage coroutine here, since all of them
	/// call waitBuffTime(0). It is an int, so ticks cannot be shorter than one second.
	/// </summary>
	public virtual int waitBuffTime(int in_index = 0)
	{
		return 1;
	}
	public IEnumerator DefUp()
	{
		DefUpTime -= 1f;
		yield return new WaitForSeconds(waitBuffTime(0));

		if((float)DefUpTime > 0f)
		{
			StartCoroutine("DefUp");
		}else
		{
			if(null != agent)
			{
				DefUpTime = 0;
				del_Buff(SKILL_OPTION.DEFUP);
				ADDDef = 0f;
				StatChange(); 
			}
		}
	}

	public virtual void AgiUpStart(float value, float Delay, SkillData skilldata, GameObject in_eff = null)
    {
        add_Buff(SKILL_OPTION.AGIUP, in_eff);

        if ((float)AgiTime == 0f)
		{
			StartCoroutine("AgiUp");
		}
		AgiTime = Delay;
		ADDAgi = value;
		StatChange();
		BattleMessageMake(skilldata);
	}

	public IEnumerator AgiUp()
	{
		AgiTime -= 1.0f;
		yield return new WaitForSeconds(waitBuffTime(0));
		if((float)AgiTime > 0f)
		{
			StartCoroutine("AgiUp");
		}else
		{
			if(null != agent)
			{
				AgiTime = 0;
				del_Buff(SKILL_OPTION.AGIUP);
				ADDAgi = 0.0f;
				StatChange(); 
			}
		}
	}

	public virtual void AccUpStart(float value, float Delay, SkillData skilldata, GameObject in_eff = null)
    {
        add_Buff(SKILL_OPTION.ACCUP, in_eff);

        if ((float)AccTime == 0f)
		{
			StartCoroutine("AccUp");
		}
		// Delay is truncated here, so 2.7 becomes 2. AttUpStart keeps fractions: 2.5 counts down
		// 2.5, 1.5, 0.5 and stops at -0.5.
		AccTime = (int)Delay;
		ADDAcc = value;
		StatChange();
		BattleMessageMake(skilldata);
	}

	public IEnumerator AccUp()
	{
		AccTime -= 1.0f;
		yield return new WaitForSeconds(waitBuffTime(0));
		if((float)AccTime > 0f)
		{
			StartCoroutine("AccUp");
		}else
		{
			if(null != agent)
			{
				AccTime = 0;
				del_Buff(SKILL_OPTION.ACCUP);
				ADDAcc = 0.0f;
				StatChange(); 
			}
		}
	}

	public virtual void CriUpStart(float value, float Delay, SkillData skilldata, GameObject in_eff = null)
    {
        add_Buff(SKILL_OPTION.CRIUP, in_eff);

        if ((float)CriUpTime == 0f)
		{
			StartCoroutine("CriUp");
		}
		CriUpTime = Delay;
		ADDCri = value;
		StatChange();
		BattleMessageMake(skilldata);
	}

	IEnumerator CriUp()
	{
		CriUpTime -= 1.0f;
		yield return new WaitForSeconds(waitBuffTime(0));
		if((float)CriUpTime > 0f)
		{
			StartCoroutine("CriUp");
		}else
		{
			if(null != agent)
			{
				CriUpTime = 0;
				del_Buff(SKILL_OPTION.CRIUP);
				ADDCri = 0.0f;
				StatChange(); 
			}
		}
	}

	/// <summary>
	/// Only sets DOT_HPHEAL and DHPValue, with the timer truncated to whole ticks. Nothing in this
	/// file adds HP per tick, and StatChange is not called.
	/// </summary>
	public virtual void Dot_HPHealStart(float value, float Delay, SkillData skilldata)
    {
        add_Buff(SKILL_OPTION.DAMAGE_TO_HP, null);

        if ((float)DamageHPTime == 0f)
		{
			StartCoroutine(Dot_HPHeal());
		}
		DamageHPTime = (int)Delay;
		DHPValue = value;
		DOT_HPHEAL = true;
		BattleMessageMake(skilldata);
	}

	IEnumerator Dot_HPHeal()
	{
		DamageHPTime -= 1.0f;
		yield return new WaitForSeconds(waitBuffTime(0));
		if((float)DamageHPTime > 0f)
		{
			StartCoroutine(Dot_HPHeal());
		}else
		{
			if(null != agent)
			{
				DamageHPTime = 0f;
				del_Buff(SKILL_OPTION.DAMAGE_TO_HP);
				DOT_HPHEAL = false;
				DHPValue = 0f;
			}
		}
	}

	/// <summary>
	/// Mirrors Dot_HPHealStart for MP, but keeps a fractional Delay and starts its coroutine by
	/// name.
	/// </summary>
	public void Dot_MPHealStart(float value, float Delay, SkillData skilldata)
    {
        add_Buff(SKILL_OPTION.DAMAGE_TO_MP, null);
        if ((float)DamageMPTime == 0f)
		{
			StartCoroutine("Dot_MPHeal");
		}
		DamageMPTime = Delay;
		DMPValue = value;
		DOT_MPHEAL = true;
		BattleMessageMake(skilldata);
	}

	IEnumerator Dot_MPHeal()
	{
		DamageMPTime -= 1.0f;
		yield return new WaitForSeconds(waitBuffTime(0));
		if((float)DamageMPTime > 0f)
		{
			StartCoroutine("Dot_MPHeal");
		}else
		{
			if(null != agent)
			{
				DamageMPTime = 0f;
				del_Buff(SKILL_OPTION.DAMAGE_TO_MP);
				DOT_MPHEAL = false;
				DMPValue = 0f;
			}
		}
	}

	/// <summary>
	/// Expiry here runs without the agent null check that the other buff coroutines use.
	/// </summary>
	public void No_More_Enemy_Start(float Delay, SkillData skilldata, GameObject in_eff = null)
    {
        add_Buff(SKILL_OPTION.NO_MORE_ENEMY, in_eff);
        if ((float)No_More_Enemy_Time == 0f)
		{
			StartCoroutine(No_More_Enemy());
		}
		No_More_Enemy_Time = Delay;
		NO_MORE_ENEMY = true;
		BattleMessageMake(skilldata);
	}

	/// <summary>
	/// Sets the flag without touching No_More_Enemy_Time. Setting it true starts no countdown, and
	/// a running countdown will still set it false when it expires.
	/// </summary>
	public void Force_Set_No_More_Enemy(bool in_value)
	{
		NO_MORE_ENEMY = in_value;
	}
	IEnumerator No_More_Enemy()
	{
		No_More_Enemy_Time -= 1.0f;
		yield return new WaitForSeconds(waitBuffTime(0));
		if((float)No_More_Enemy_Time > 0f)
		{
			StartCoroutine(No_More_Enemy());
		}else
		{
			No_More_Enemy_Time = 0f;
			del_Buff(SKILL_OPTION.NO_MORE_ENEMY);
			NO_MORE_ENEMY = false;
		}
	}
}
