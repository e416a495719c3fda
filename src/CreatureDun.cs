using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Define;

/// <summary>
/// Dungeon creature: the hero, pets, monsters and traps. Routes UI, effects and cooldowns through
/// the dungeon's DungeonGlobal as CreatureCol does through ColGlobal.
/// </summary>
public class CreatureDun : CreatureBase
{
	public delegate bool DelegateAutoSkill(SkillData in_skillData, CoolTime in_coolTime, string in_aniName);
	public delegate bool DelegateAutoSkill_type(SkillData in_skillData, string in_aniName, Define.SKILL_TYPE in_type);
	public delegate void DelegateFunc_float(float in_val);

	/// <summary> Auto-battle choices in priority order; AutoProgress takes the first that acts. </summary>
	protected List<DF_reVBool> m_listAutoFunc;

	/// <summary> Mirrors the HP rate into the portrait's bar. </summary>
	public DelegateFunc_float funcSetHP;

	public BATTLE_POSITION POSITION = BATTLE_POSITION.NONE;

	public bool AUTO = false;

	protected override void Start()
	{
		base.Start();
		initAutoFunc();
	}

	protected virtual void initAutoFunc()
	{
		m_listAutoFunc = new List<DF_reVBool>();
	}

	protected void AutoProgress()
	{
		if (m_listAutoFunc == null)
		{
			return;
		}
		foreach (DF_reVBool autoFunc in m_listAutoFunc)
		{
			if (autoFunc())
			{
				return;
			}
		}
	}

	public override void initCoolTimeManager()
	{
		if (DungeonGlobal.D_GLOBAL != null)
		{
			m_coolTimeManager = DungeonGlobal.D_GLOBAL.coolTimeManager;
		}
	}

	public virtual void setCoolTime(string in_skName, CoolTime in_coolTime) {}

	public virtual CoolTimeInterface get_CoolTime(Define.SKILL_TYPE in_skillNum)
	{
		return null;
	}

	/// <summary> True while the skill's own cooldown runs. </summary>
	public bool is_SkillCoolTime(Define.SKILL_TYPE in_skillNum)
	{
		CoolTimeInterface coolTime = get_CoolTime(in_skillNum);
		if (coolTime == null)
		{
			return false;
		}
		return !coolTime.is_Useable();
	}

	/// <summary> Auto skills wait while the team's global cooldown runs. </summary>
	public bool isSK_AutoPossible(G_COOL_TIME_TYPE in_type)
	{
		return !CoolTimeManager.is_G_CoolTime(in_type);
	}

	/// <summary>
	/// Hands the portrait's skill buttons to this creature and starts their cooldowns ready.
	/// </summary>
	public void setSKEnroll(StateUI in_state)
	{
		if (in_state == null)
		{
			return;
		}
		string[] names = { "SK1", "SK2" };
		foreach (string skName in names)
		{
			Transform btn = in_state.transform.FindChild(skName);
			CoolTime coolTime = (btn != null) ? btn.GetComponent<CoolTime>() : null;
			if (coolTime != null)
			{
				setCoolTime(skName, coolTime);
			}
		}
		initSkillUI();
	}

	public override void makeMiss()
	{
		if (DungeonGlobal.D_GLOBAL == null || DungeonGlobal.D_GLOBAL.Miss == null)
		{
			return;
		}
		makeDmgEffect(DungeonGlobal.D_GLOBAL.Miss, get_effTransform(Define.EffPos.HIT_DUMMY), DungeonGlobal.D_GLOBAL.Miss.transform.rotation);
	}

	/// <summary> HP or MP rate under which the party counts as needing a heal. </summary>
	const float NEED_HEAL_RATE = 0.5f;

	protected bool m_bIs_TestMode
	{
		get
		{
			if (TestAssign.instance == null)
			{
				return false;
			}
			return TestAssign.instance.IS_TEST_MODE;
		}
	}

	#region 자동 스킬 판단
	bool isSkillCategory(SkillData in_skillData, SKILL_CATEGORY in_category)
	{
		if (in_skillData == null || DungeonGlobal.D_GLOBAL == null)
		{
			return false;
		}
		SKILL_OPTION option = (SKILL_OPTION)in_skillData.getEff(SkillData.SK_EFF_NUM.SK1);
		return DungeonGlobal.D_GLOBAL.getSkillCategory(option) == in_category;
	}

	protected bool HealSkillCheck(SkillData in_skillData) { return isSkillCategory(in_skillData, SKILL_CATEGORY.HealSkill); }
	protected bool StateCureCheck(SkillData in_skillData) { return isSkillCategory(in_skillData, SKILL_CATEGORY.StateCure); }
	protected bool MPHealSkillCheck(SkillData in_skillData) { return isSkillCategory(in_skillData, SKILL_CATEGORY.MPHealSkill); }
	protected bool StateUPCheck(SkillData in_skillData) { return isSkillCategory(in_skillData, SKILL_CATEGORY.StateUP); }
	protected bool DebuffSkillCheck(SkillData in_skillData) { return isSkillCategory(in_skillData, SKILL_CATEGORY.DebuffSkill); }
	protected bool HPDamageSkillCheck(SkillData in_skillData) { return isSkillCategory(in_skillData, SKILL_CATEGORY.HPDamageSkill); }
	protected bool MPDamageSkillCheck(SkillData in_skillData) { return isSkillCategory(in_skillData, SKILL_CATEGORY.MPDamageSkill); }

	/// <summary> True when a living member of the hero's party passes the check. </summary>
	protected bool isParty(System.Predicate<CreatureBase> in_check)
	{
		List<GameObject> party = new List<GameObject>();
		if (DungeonGlobal.Pets != null)
		{
			party.AddRange(DungeonGlobal.Pets);
		}
		party.Add(DungeonGlobal.Player);
		foreach (GameObject member in party)
		{
			CreatureBase crt = (member != null) ? member.GetComponent<CreatureBase>() : null;
			if (crt != null && crt.DEAD == false && in_check(crt))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary> A heal is worth casting while someone of the party is under half HP. </summary>
	protected bool HealUseCheck()
	{
		return isParty(crt => crt.isSmall_HP_thanVal(NEED_HEAL_RATE));
	}

	protected bool MPHealUseCheck()
	{
		return isParty(crt => crt.isSmall_MP_thanVal(NEED_HEAL_RATE));
	}

	/// <summary>
	/// Watches the condition the skill's skillHandle names and queues the skill's button whenever it
	/// holds and the cooldown is over, until the creature dies.
	/// </summary>
	protected IEnumerator SkillHandler(SkillData in_skillData, Define.SKILL_TYPE in_type, CoolTime in_coolTime)
	{
		while (DEAD == false)
		{
			yield return new WaitForSeconds(0.5f);

			// The button may be handed over after the handler started (setSKEnroll).
			CoolTime coolTime = (in_coolTime != null) ? in_coolTime : get_CoolTime(in_type) as CoolTime;
			if (Global.Dungeon_Start == false || coolTime == null || coolTime.is_Useable() == false)
			{
				continue;
			}
			if (isSkillHandleOn((SKILL_HANDLE)in_skillData.skillHandle) == false)
			{
				continue;
			}
			SkillBtnPlay btnPlay = coolTime.GetComponent(typeof(SkillBtnPlay)) as SkillBtnPlay;
			SkillReservationManager reserve = (DungeonGlobal.D_GLOBAL != null) ? DungeonGlobal.D_GLOBAL.skillReservatinManager : null;
			if (btnPlay != null && reserve != null && reserve.isReservedItem() == false)
			{
				reserve.addBtnPlay(btnPlay);
			}
		}
	}

	bool isSkillHandleOn(SKILL_HANDLE in_handle)
	{
		switch (in_handle)
		{
			case SKILL_HANDLE.MY_HP_UNDER_VAL:
				return isSmall_HP_thanVal(NEED_HEAL_RATE);
			case SKILL_HANDLE.OUR_TEAM_HP_UNDER_VAL:
				return HealUseCheck();
			case SKILL_HANDLE.OUR_TEAM_DEBUFF:
				return isParty(crt => crt.DEBUFF_STATE);
		}
		return false;
	}

	/// <summary> Logs which skill the damage event belongs to. </summary>
	protected void CheckSkillLog()
	{
		if (is_playSkillAni() == false)
		{
			return;
		}
		GameUtils.GameDebug.Log(name + " skill hit : " + agent.animation.clip);
	}
	#endregion

	#region 대기 중인 스킬 예약
	/// <summary> A queued skill of this creature can't be used while it is dead or can't act. </summary>
	public bool isReserveCancel()
	{
		return DEAD || SKILLABLE == false || is_DontAtt();
	}

	/// <summary> Drops the queued skills of creatures that died. </summary>
	protected void dead_reserveCancel()
	{
		if (DungeonGlobal.D_GLOBAL != null && DungeonGlobal.D_GLOBAL.skillReservatinManager != null)
		{
			DungeonGlobal.D_GLOBAL.skillReservatinManager.crtDeadCall();
		}
	}
	#endregion

	#region 집중화력
	GameObject m_CD_PossibleEff;
	GameObject m_ConcentratedFireEff;

	/// <summary> Marks this monster as a possible focus-fire target while the player picks one. </summary>
	public void makeCD_PossibleEff()
	{
		delCD_PossibleEff();
		if (ConcentratedFireManager.instance != null)
		{
			m_CD_PossibleEff = ConcentratedFireManager.instance.addCD_PossibleEff(this);
		}
	}

	public void delCD_PossibleEff()
	{
		if (m_CD_PossibleEff != null)
		{
			Destroy(m_CD_PossibleEff);
			m_CD_PossibleEff = null;
		}
	}

	/// <summary>
	/// The hero picks a focus-fire target: it is marked and the whole party turns on it. Picking
	/// the same target again releases it, and a dead or missing target is refused.
	/// </summary>
	public bool ConcentratedFireStart(CreatureDun in_target)
	{
		if (in_target == null || in_target.DEAD)
		{
			return false;
		}
		if (ConcentratedFireManager.setConcentratedFireTarget(in_target) == false)
		{
			return false;
		}
		if (ConcentratedFireManager.instance != null)
		{
			in_target.m_ConcentratedFireEff = ConcentratedFireManager.instance.addConcentratedFireEff(in_target);
		}

		ConcentratedFire(in_target);
		DungeonGlobal.petsForEach(new DF_crtDo(in_crt =>
		{
			CreatureDun pet = in_crt as CreatureDun;
			if (pet != null && pet.DEAD == false)
			{
				pet.ConcentratedFire(in_target);
			}
		}));
		return true;
	}

	/// <summary> Turns this creature on the focus-fire target. </summary>
	public virtual void ConcentratedFire(CreatureBase in_target)
	{
		if (in_target != null)
		{
			insertTarget(in_target.gameObject);
		}
	}

	/// <summary> Ends focus fire on this creature, which was its target. </summary>
	public void releaseConcentratedFire()
	{
		if (m_ConcentratedFireEff != null)
		{
			Destroy(m_ConcentratedFireEff);
			m_ConcentratedFireEff = null;
		}
		if (ConcentratedFireManager.getConcentratedFireTarget() == this)
		{
			ConcentratedFireManager.setConcentratedFireTarget(null);
		}
	}

	/// <summary> The focus-fire button shows the error state while the hero can't attack. </summary>
	protected void updateConcentratedFire_btnState()
	{
		if (ConcentratedFireManager.instance == null || DungeonGlobal.P_CTR == null)
		{
			return;
		}
		ConcentratedFireManager.instance.setStateChange(DungeonGlobal.P_CTR.is_DontAtt());
	}
	#endregion

	/// <summary>
	/// Shows each skill button's "ManaShortTxt" mark while the MP is below the skill's cost.
	/// </summary>
	protected void updateManaShort()
	{
		Define.SKILL_TYPE[] types = { Define.SKILL_TYPE.SK_1, Define.SKILL_TYPE.SK_2 };
		foreach (Define.SKILL_TYPE type in types)
		{
			Component btn = get_CoolTime(type) as Component;
			SkillData skData = get_SkillData(type);
			if (btn == null || skData == null)
			{
				continue;
			}
			Transform mark = btn.transform.FindChild("ManaShortTxt");
			ManaShort manaShort = (mark != null) ? mark.GetComponent<ManaShort>() : null;
			if (manaShort != null)
			{
				manaShort.setActive(NOW_MP < skData.useMana);
			}
		}
	}

	#region 위치와 방향
	/// <summary> Finds or makes the EX_POSITION anchor under the agent. </summary>
	protected void initEX_POSITION()
	{
		Transform found = agent.transform.FindChild("EX_POSITION");
		if (found != null)
		{
			EX_POSITION = found.gameObject;
			return;
		}
		EX_POSITION = new GameObject();
		EX_POSITION.name = "EX_POSITION";
		EX_POSITION.transform.parent = agent.transform;
		EX_POSITION.transform.localPosition = Vector3.zero;
	}

	/// <summary> The way the party faces: the rotation of the current waypoint group. </summary>
	public Quaternion getRot_to_Way()
	{
		Transform group = DungeonGlobal.findWayPointGroupTrans();
		if (group == null)
		{
			return agent.transform.rotation;
		}
		return group.rotation;
	}

	public void updateRot_Way()
	{
		agent.transform.rotation = getRot_to_Way();
	}
	#endregion

	public override UISprite get_battMsg()
	{
		return DungeonGlobal.D_GLOBAL.BATTLEMESSAGE;
	}
	public override UnityEngine.Camera get_Camera()
	{
		return DungeonGlobal.GuiCamera;
	}
	public override GameObject get_UI()
	{
		return DungeonGlobal.DungeonUI;
	}
	public override UILabel getUILabel(int in_num)
	{
		if (DungeonGlobal.D_GLOBAL == null || DungeonGlobal.D_GLOBAL.DungeonLabels == null) return null;
		if (in_num >= DungeonGlobal.D_GLOBAL.DungeonLabels.Count) return null;

		return DungeonGlobal.D_GLOBAL.DungeonLabels[in_num];
	}
	public override GameObject get_EFF_Default_Hit()
	{
		return DungeonGlobal.D_GLOBAL.Default_Hit_EFF;
	}
	public override GameObject get_EFF_AngryAura(ANGRY_TYPE in_type)
	{
		return DungeonGlobal.D_GLOBAL.EFF_AngryAura;
	}
	public override void TargetMe_Null()
	{
		DungeonGlobal.targetNull(gameObject, this.gameObject.tag);
	}
	public override float get_dontMoveAddVal()
	{
		return DungeonGlobal.DontMoveADDValue;
	}
	public override GameObject get_UI_Bar_orginal()
	{
		if (DungeonGlobal.D_GLOBAL == null) return null;

		return DungeonGlobal.D_GLOBAL.UI_Bar_ORG;
	}
	public override string getMapName()
	{
		if (DungeonGlobal.D_GLOBAL == null) return "DungeonGlobal.D_GLOBAL == null";

		return DungeonGlobal.D_GLOBAL.getMapName();
	}
}
