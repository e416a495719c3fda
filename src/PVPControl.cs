/*
 * Drives one fighting creature in player-versus-player battles, and Unity calls Start and then
 * Update every frame once the battle flag is on. Start builds stats in three steps: InitStat takes
 * the team's base abilities and gauges, PassiveStat applies the passive skill, and StatChange
 * turns the totals into the PT_ fields that the combat getters read. Update picks a state from the
 * distance to the target, and the handler for that state moves, attacks, takes hits or dies.
 * Damage waits in m_ATT_DAMAGE until HitUpdate empties it. The magic overrides change status
 * durations before passing them to the base class.
 */
using Define;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class PVPControl : CreatureCol
{
	public PetData P_Stat; 
	/// <summary>
	/// Lock time in seconds used by the parameterless SkillDelay after a silence. The
	/// SkillDelay(int) overload ignores it because its parameter has the same name.
	/// </summary>
	private int Delay = 5;
	public PET_STATE m_STATE;
	public float PT_Deffence;
	public float PT_Acc;
	public float PT_Agi;
	public float PT_Cri;
	public int PT_MoveVelocity;
	public int PT_Attack;
	public int PT_MAttack;
	public int PT_AttRan;
	public int PT_Skill1;
	public int PT_Skill1Prob;
	public int PT_Skill2;
	public int PT_Skill2Prob;
	/// <summary>
	/// Per-creature clones of the skill table entries, filled by initSkillData and read through
	/// get_SkillData. A slot stays null when its id is zero or the lookup fails.
	/// </summary>
	private SkillData SK1;
	private SkillData SK2;
	private SkillData Passive;
	public Skill sk;
	/// 스킬 및 오브젝트 등록변수
	public GameObject DeadEFF;
	public GameObject SK03_CASTING;
	public GameObject SK04_CASTING;
	public GameObject SK_READY;
	public GameObject SK03_EXPLOSION;
	public GameObject SK04_EXPLOSION;
	public PET_STATE STATE
	{
		get
		{
			return m_STATE;
		}
		set
		{
			// Assigns only when the value changes.
			if (m_STATE != value)
			{
				m_STATE = value;
			}
		}
	}

	// Use this for initialization
	protected override void Start()
	{
		// The collider stays off while stats and skills are set up, and the agent stays off unless
		// the creature was summoned. Both are decided before the first destination is set.
		set_rendererVisi(true);
		base.Start(); 
		TemptationStopDist = Define.Define.TEMPTATION_STOP_DIST_CONTROL;
		// Scales the range sphere by ANG_CRT_SIZE and stores the result as the attack radius used
		// later.
		Range.GetComponent<SphereCollider>().radius *= ANG_CRT_SIZE;
		RangeATTRadius = Range.GetComponent<SphereCollider>().radius;
		sk = agent.GetComponent<Skill>();
		agent.collider.enabled= false;
		if(!bIs_Summoned)
		{
			agent.enabled = false;
		}
		StartTime = Time.time;
		// Order matters: PassiveStat adds to or multiplies the totals that InitStat has just
		// written, and StatChange then converts those totals into the PT_ values and
		// Max_HP/Max_MP. NOW_HP and NOW_MP are filled from those maxima further down.
		InitStat(); 
		PassiveStat();
		StatChange();
		PT_MoveVelocity = P_Stat.Cre_MoveVelocity;
		set_attRan(P_Stat.Cre_AttRan);
		PT_Skill1 = P_Stat.Cre_Skill; 
		PT_Skill2 = P_Stat.Cre_Skill2;
		set_agentSpeed((float)ADDMoveSpeed * PT_MoveVelocity);
		m_SK_List = new List<int>();
		
		// Add SkillList
		if(PT_Skill1 != 0)
		{
			m_SK_List.Add(PT_Skill1);
		}
		if(PT_Skill2 != 0)
		{
			m_SK_List.Add(PT_Skill2);
		}
		NOW_HP = Max_HP;
		NOW_MP = Max_MP;
		// Blocks skills for the first 3 seconds of the fight.
		StartCoroutine(SkillDelay(3));
		agent.collider.enabled= true;
		if (agent.enabled)
		{
			
			// Own-team creatures head for My_Station and the others head for Em_Station, but only
			// if the agent was enabled above.
			if(isMyTeam()) 
				setDestination(ColGlobal.Col_Global.My_Station.transform.position);
			else 
				setDestination(ColGlobal.Col_Global.Em_Station.transform.position);
		}
		
	}
	public override void initSkillData()
	{	
		// Each slot holds a clone of the table entry, so updateSkill_LV can change the level on
		// this creature's copy only. Any id that is zero or not found leaves its slot null.
		if(P_Stat == null)
		{
			return;
		}
		// Add Skill Passive
		if(P_Stat.Cre_PassSkill != 0)
		{
			SkillData temp = Singleton<XMLSingleton>.Instance.FindSkillList(P_Stat.Cre_PassSkill);
			if (temp != null)
				Passive = (SkillData)temp.Clone();
		}
		
		// Add Skill 1
		if(P_Stat.Cre_Skill != 0)
		{
			SkillData temp = Singleton<XMLSingleton>.Instance.FindSkillList(P_Stat.Cre_Skill);
			if(temp != null)
				SK1 = (SkillData)temp.Clone();
		}
		
		// Add Skill 2
		if(P_Stat.Cre_Skill2 != 0)
		{
			SkillData temp = Singleton<XMLSingleton>.Instance.FindSkillList(P_Stat.Cre_Skill2);
			if(temp != null)
				SK2 = (SkillData)temp.Clone();
		}
		updateSkill_LV(ref SK1, SKILL_TYPE.SK_1);
		updateSkill_LV(ref SK2, SKILL_TYPE.SK_2);
		updateSkill_LV(ref Passive, SKILL_TYPE.SK_P);
	}
	public override int get_SK_Stren(SKILL_TYPE in_type)
	{	
		return base.get_SK_Stren(in_type);
	}
	public override void initAniString()
	{
		// Clip names are two-digit strings. The clips for skills 1 and 2 ("05", "06") line up with
		// EFF05_CASTING and EFF06_CASTING further down.
		str_DI_ANI = "09";
		str_SK1_ANI = "05";
		str_SK2_ANI = "06";
		str_SK3_ANI = "07";
		str_ST_ANI = "10";
		str_AK1_ANI = "03";
		str_AK2_ANI = "04";
		str_HT_ANI = "08";
		str_CA_ANI = "12";
		str_BA_ANI = "01";
		str_RN_ANI = "02";
		str_POSE_ANI = "11";
	}
	void Update()
	{
		// Nothing runs, not even the UI refresh, while the battle flag is off.
		if(ColGlobal.b_PVP == false)return;
		update_UIPOS();
		update_UI_Data();
		
		if(!DEAD)
		{	
			updateMoveSpeed();
			switch (STATE)
			{
			case PET_STATE.Idle:
				if (!DEAD)
					IdleUpdate();
				break;
				
			case PET_STATE.Attack:
				{
					// An attack is tried only when attacking is allowed, the creature is not
					// hardened and no attack clip is playing. This stops a new swing from cutting
					// off the current one.
					if (!is_DontAtt() 
					    && HARDEN == false
					    && isAttackAniPlay() != true)
						AttackUpdate();
				}
				break;
				
			case PET_STATE.Dead:
				DeadUpdate();
				break;
				
			case PET_STATE.Run:
				if (!is_DontMove() 
				    && HARDEN == false)
					RunUpdate();
				break;
				
			case PET_STATE.Hit:
				HitUpdate();
				break;
			}
			if(NOW_HP > 0)
			{
				// HP is clamped to the current maximum, which StatChange can lower when buffs end.
				if(Max_HP < NOW_HP)
				{
					NOW_HP = Max_HP;
				}
				bool bTargetNull = isTARGET_null();
				if(bTargetNull == false)
				{
					//타겟 설정
					CreatureBase T_CRT = getTARGET_CRT();
					if(T_CRT != null)
					{
						if(T_CRT.DEAD == false)
						{
							float tarDist = InGameFunc.get_crtDist(this, T_CRT);
							float tarCenDist = InGameFunc.get_crtCenDist(this, T_CRT);
							// Priority is 100 minus the edge distance to the target. For example,
							// a distance of 12.7 gives (int)87.3 = 87, so the closer the target,
							// the higher the number.
							if(agent.enabled)
							{
								int pvDist = (int)(100-tarDist);
								agent.avoidancePriority = pvDist;	
							}
							
							
							// The center distance compared with the agent's stopping distance
							// picks the state: farther away means Run, otherwise Attack.
							// AttackUpdate then checks attack range itself.
							if(tarCenDist > agent.stoppingDistance)
							{
								setSTATE_RUN();
							}
							else
							{
								STATE = PET_STATE.Attack;						
							}
						}
						else
						{
							// With a dead target, a null target creature or no target at all, the
							// creature idles, but a creature that is running keeps running.
							if(STATE != PET_STATE.Run)
							{
								setSTATE_IDLE();
							}
						}
					}
					else
					{
						if(STATE != PET_STATE.Run)
						{
							setSTATE_IDLE();										
						}
					}
				}
				else
				{
					if(STATE != PET_STATE.Run)
					{
						setSTATE_IDLE();
					}
				}	
			}
			else if(NOW_HP > 0)
			{
				setSTATE_IDLE();
			}
			else
			{
				// HP at or below zero marks the creature dead and runs the death routine at once.
				// On later frames the DEAD branch below runs instead.
				DEAD = true;
				STATE = PET_STATE.Dead;
				DeadUpdate();
			}	
		}
		else
		{//죽었을때
			// Once dead, and after any attack clip ends, the destination is pinned to the
			// creature's own position so it stops moving.
			if(!isAttackAniPlay())
			{
				setSTATE_RUN();			
				setDestination(this.transform.position);
			}
		}
		
		//데미지 상황일때
		if(m_ATT_DAMAGE.Count > 0)
		{
			STATE = PET_STATE.Hit;
		}
	}
	
	void InitStat()
	{
		// 남은 포인트를 이곳에도 넣는다.
		AddStatGuageData tempStat;
		PlayerData tempPlayer;
		// Uses the player's data for its own team and the enemy's data otherwise, for both the
		// gauge bonuses and the ability formula.
		if(isMyTeam())
		{
			tempStat = Singleton<WorldData>.Instance.m_playerData.m_addStatGuageData;
			tempPlayer = Singleton<WorldData>.Instance.m_playerData;
		}
		else
		{
			tempStat = Singleton<WorldData>.Instance.m_enemyData.m_addStatGuageData;
			tempPlayer = Singleton<WorldData>.Instance.m_enemyData;
		}
		
		GameAbility setReturnPetAbili = Formula.SetAbilitySetting(
			TargetType.CreatureType,
			(CreatureData)pInfoData, 
			tempPlayer);
		
		// HP, MP and attack are scaled by each gauge's multiple, while defence, crit, dodge and
		// hit add the gauge's flat bonus.
		pInfoData.total_HP = setReturnPetAbili.Total_HP * tempStat.GetData(STAT_TYPE.HP).data.upStat_Multiple();
		pInfoData.total_MP = setReturnPetAbili.Total_MP * tempStat.GetData(STAT_TYPE.MP).data.upStat_Multiple();
		pInfoData.total_minATK = setReturnPetAbili.Total_minAtk * tempStat.GetData(STAT_TYPE.ATK).data.upStat_Multiple();
		pInfoData.total_maxATK = setReturnPetAbili.Total_maxAtk * tempStat.GetData(STAT_TYPE.ATK).data.upStat_Multiple();
		pInfoData.total_DEF = setReturnPetAbili.Total_Def + tempStat.GetData(STAT_TYPE.DEF).data.upStat_Plus();
		pInfoData.total_CRI = setReturnPetAbili.Total_Cri + tempStat.GetData(STAT_TYPE.CRI).data.upStat_Plus();
		pInfoData.total_DOD = setReturnPetAbili.Total_Agi + tempStat.GetData(STAT_TYPE.AGI).data.upStat_Plus();
		pInfoData.total_HIT = setReturnPetAbili.Total_Acc + tempStat.GetData(STAT_TYPE.ACC).data.upStat_Plus();
	}
	
	protected override void PassiveStat()
	{
		// Reads the Passive slot. If initSkillData has not filled it, the method returns and
		// nothing changes.
		SkillData skillData = get_SkillData(SKILL_TYPE.SK_P);
		if(skillData == null)return;
		foreach(var skillEffDic in skillData.SkillEffDic)
		{
			// Get the Effect
			float skVal = skillEffDic.Value.Val;
			// A zero value ends the whole loop, so any effects after it are not applied.
			if(skVal == 0f) break;
			SKILL_OPTION skillOp = (SKILL_OPTION)skillEffDic.Value.effType;
			switch(skillOp)
			{
			// Crit, dodge, hit and defence options add their value. Attack, HP and MP options
			// multiply by it, so a value of 1.2 on ATTUP raises both attack bounds by 20%.
			case SKILL_OPTION.CRIUP :  
				pInfoData.total_CRI += skVal;
				break;
			case SKILL_OPTION.AGIUP :  
				pInfoData.total_DOD += skVal;
				break;
			case SKILL_OPTION.ACCUP :  
				pInfoData.total_HIT += skVal;
				break;
			case SKILL_OPTION.ATTUP :  
				pInfoData.total_minATK *= skVal;
				pInfoData.total_maxATK *= skVal;
				break;
			case SKILL_OPTION.DEFUP :  
				pInfoData.total_DEF += skVal;
				break;
			case SKILL_OPTION.HPUP :  
				pInfoData.total_HP *= skVal;
				break;
			case SKILL_OPTION.MPUP :  
				pInfoData.total_MP *= skVal;
				break;				
			default:
				break;
			}
		}
	}
	
	public override void StatChange()
	{
		if(pInfoData == null)return;
		// Set Status
		PT_Attack = (int)(pInfoData.total_minATK * ADDATT * DecATT);
		PT_MAttack = (int)(pInfoData.total_maxATK * ADDATT * DecATT);
		PT_Deffence = pInfoData.total_DEF + ADDDef - DecDef;
		PT_Cri = pInfoData.total_CRI + ADDCri - DecCri;
		PT_Acc = pInfoData.total_HIT + ADDAcc - DECAcc;
		// A knocked-down creature has zero dodge.
		PT_Agi = (bIs_KnockDown)? 0 : pInfoData.total_DOD + ADDAgi - DECAgi;
		Max_HP = (int)pInfoData.total_HP + ADDHP;
		Max_MP = (int)pInfoData.total_MP + ADDMP;
		base.StatChange();
	}
	
	/// <summary>
	/// The parameter hides the Delay field, so Start's call locks skills for exactly the seconds
	/// passed in.
	/// </summary>
	IEnumerator SkillDelay(int Delay)
	{
		SKILLABLE = false;
		yield return new WaitForSeconds(Delay);
		SKILLABLE = true;
	}
	
	public override bool useSkill(int in_skillNum)
	{
		bool res = false;
		// Only slots 1 and 2 exist. Any other number returns false.
		switch (in_skillNum)
		{
		case 1:
			res = skillPlay(str_SK1_ANI, PT_Skill1, SKILL_TYPE.SK_1);
			break;
		case 2:
			res = skillPlay(str_SK2_ANI, PT_Skill2, SKILL_TYPE.SK_2);
			break;
		}
		return res;
	}
	bool skillPlay(string in_aniNum, int in_skillID, SKILL_TYPE in_skillType)
	{
		// SK_1 maps to HUD slot 1. Every other type maps to slot 2.
		int in_skillPos = (in_skillType == SKILL_TYPE.SK_1 ? 1 : 2);
		if(hud == null)return false;
		// Each check fails without side effects: no HUD, the slot is cooling down, skills are
		// locked, the slot is empty, or there is too little MP. Cooldown, timing and mana change
		// only after all of them pass.
		if(hud.isSK_CoolTime(in_skillPos))return false; 
		if (SKILLABLE)
		{
			SkillData skillData = (in_skillType == SKILL_TYPE.SK_1 ? SK1 : SK2);
			if(skillData == null)return false;
			
			if(NOW_MP < skillData.useMana)
			{
				return false;
			}

			float aniTime = 0;
			int coolTime = 1;

			coolTime = skillData.coolTime;
			hud.setCoolTime(in_skillPos, coolTime);
			// The next action waits for the pet delay plus the clip length when the clip exists.
			// For example, a delay of 0.5 and a clip of 1.5 seconds give an UpdateTime of 2.0.
			float tempPlay = ColGlobal.Pet_DelayTime;
			if (agent.animation.GetClip(in_aniNum))
			{
				playAni(in_aniNum, false);
				aniTime = (float)agent.animation[in_aniNum].length;
				tempPlay += aniTime;
			}
			UpdateTime = tempPlay;
			// SKILL marks a pending skill hit, which aniDamageCall later reads and clears.
			SKILL = true;
			MANA_ZeroCheck(skillData.useMana);
			// Only own-team casts go onto the combo stack.
			if(isMyTeam())
			{
				if(in_aniNum == str_SK1_ANI)
				{
					Singleton<ComboSkillManager>.Instance.Stack(SK1);
				}
				else if(in_aniNum == str_SK2_ANI)
				{
					Singleton<ComboSkillManager>.Instance.Stack(SK2);
				}
			}
			return true;
		}
		return false;
	}
	
	void AttackUpdate()
	{
		agent.radius = (float)AgentRadius;
		bool bTargetNull = isTARGET_null();
		CreatureBase T_CRT = null;
		if(bTargetNull == true)
		{
			STATE = PET_STATE.Idle;
		}
		else
		{
			//공격 중
			T_CRT = getTARGET_CRT();
			float tarDist = InGameFunc.get_crtDist(this, T_CRT);
			int attRan = get_attRan();
			// Switches to Run only when the target is beyond attack range and the agent still has
			// distance to cover.
			if (tarDist > attRan && agent.remainingDistance >= agent.stoppingDistance)
			{
				setSTATE_RUN();
			}
			else
			{
				if(T_CRT.DEAD == false)
				{
					// SkillProc
					PassTime = Time.time;
					// StartTime is reset after each action, so actions happen at most once every
					// UpdateTime seconds. Between actions the idle clip "01" is kept playing.
					if (PassTime - StartTime >= UpdateTime)
					{
						agent.transform.LookAt(T_CRT.transform);
						// Attacks happen only while auto-battle is on.
						if(ColGlobal.Col_Global.m_bAutoBat)
						{
							if(SKILLABLE && m_SK_List.Count != 0 && !is_G_CoolTime())
							{
								// Picks a list index at random and uses slot index + 1. With two
								// skills each slot has even odds. If the skill is refused, for
								// example for lack of MP, a normal attack is made instead.
								int useNum = UnityEngine.Random.Range(0, m_SK_List.Count);
								if(!useSkill(useNum+1))
								{
									AttackNormal();
								}
							}
							else
							{
								AttackNormal();
							}
							
							StartTime = Time.time;
						}
					}
					else
					{
						if(!agent.animation.isPlaying)
						{
							playAni(str_BA_ANI, false);
						}
					}
				}
				else
				{
					// A dead target is dropped so that Update looks for a new one.
					setTARGET(null);
					STATE = PET_STATE.Idle;
				}			
			}
		}
	}
	
	public override int get_Full_HP()
	{
		return Max_HP;
	}
	
	public override void set_Full_HP(int in_maxVal)
	{
		Max_HP = in_maxVal;
	}
	
	void RunUpdate()
	{
		runUpdate_state();
	}
	
	void HitUpdate()
	{
		// Converts the creature's screen position into GUI-camera space for the damage labels. The
		// random offset is rolled once per call, so every hit in this batch shares it.
		Vector3 tempPos = ColGlobal.Col_Global.MainCamera.WorldToViewportPoint(agent.transform.position);
		Vector3 onScreenPos = ColGlobal.GUICamera.ViewportToWorldPoint(tempPos);
		float xRandom = Random.Range(-0.08f, 0.08f);
		float yRandom = Random.Range(-0.08f, 0.08f);
		while(m_ATT_DAMAGE.Count >0)
		{
			// Each queued hit is reduced by CalculateDamage and then applied. Hits that are not
			// counterattacks themselves and have a known attacker trigger a counterattack first.
			ATT_DAMAGE attDmg = m_ATT_DAMAGE.Dequeue();
			int calDmg = CalculateDamage(attDmg.damage);
			if(!attDmg.isCounterAttack && attDmg.attacker != null)
			{
				// 1. 역공 발생!
				
				CountAttProc(calDmg, attDmg.attacker);
				
			}
			
			// The hit clip plays only when the idle clip was running. A hit during a skill clip
			// clears the flag so the skill is not interrupted.
			if (agent.animation.IsPlaying(str_BA_ANI))
			{	
				//CLICK - 1
				HITMOTION = true;
			}
			else if (agent.animation.IsPlaying(str_SK1_ANI) || agent.animation.IsPlaying(str_SK2_ANI))
			{
				//아무일도 하지 않
				HITMOTION = false;
			}
			
			if (HITMOTION)
			{
				playAni(str_HT_ANI, true);
				// A hit reaction delays the next action by the dungeon delay plus the hit clip
				// length.
				UpdateTime = DungeonGlobal.Pet_DelayTime + agent.animation[str_HT_ANI].length; 
				HITMOTION = false;
			}
			
			{
				SkillData tempSkPas = get_SkillData(SKILL_TYPE.SK_P);
				if(tempSkPas != null)
				{
					// Passives marked with skillPas 1 may fire on being hit, aimed at the current
					// target, and then HP and MP are clamped.
					if(tempSkPas.skillPas == 1)
					{
						SKILL_OPTION sk1 = (SKILL_OPTION)tempSkPas.getEff(SkillData.SK_EFF_NUM.SK1);
						if(is_hitPas(sk1))
						{
							skillProc(getTARGET_CRT(), SKILL_TYPE.SK_P);							
							SoundMaker(SOUND.ID_PASSIVE);
						}
						clampHP();
						clampMP();
					}
				}
			}
			NOW_HP -= calDmg;
			TeamDamage(calDmg);
			UILabel tempLabel = null;
			
			// The label style depends on which side took the hit.
			int label_name = isUserTeam ? LABEL_TYPE.HIT_BY_ENEMY : LABEL_TYPE.HIT_BY_MY_TEAM;
			
			Vector3 tempLabelPos = makeDmgNumberUI(ref tempLabel, 
			                                       ColGlobal.PVPUI.transform, 
			                                       getUILabel(label_name),
			                                       string.Concat("-", calDmg),
			                                       ColGlobal.GUICamera.transform.rotation,
			                                       new Vector3(onScreenPos.x + xRandom, onScreenPos.y + 0.20f + yRandom, 1f),
			                                       LocalPosType.SELF_Z_ZERO, 
			                                       Vector3.zero , 
			                                       agent.transform.eulerAngles.y);
			
			// When damage-to-HP healing is on, part of the damage is healed back, rounded down.
			// For example, 37 damage × 0.3 = 11.1 heals 11.
			if(DOT_HPHEAL)
			{
				UILabel uiThunder5 = null;
				makeDmgNumberUI(ref uiThunder5, ColGlobal.PVPUI.transform, 
				                               getUILabel(LABEL_TYPE.HP_HEAL),
				                               string.Empty + (int)Mathf.Floor(calDmg* DHPValue), 
				                               ColGlobal.GUICamera.transform.rotation, 
				                               new Vector3(onScreenPos.x, onScreenPos.y + 0.3f, 1f),
				                               LocalPosType.IN_VALUE,
				                               new Vector3(tempLabelPos.x, tempLabelPos.y, 1f),
				                               0);
				NOW_HP += (int)Mathf.Floor(calDmg* DHPValue);
			}
			
			update_Dot_MPHeal(calDmg, 
			                                          new Vector3(UIWORLDPOS.x + xRandom, UIWORLDPOS.y + yRandom + 0.20f, 1), 
			                                          new Vector3(tempLabelPos.x, tempLabelPos.y, 0));
			
			stateUpdate();
		}
	}
	
	public override void DeadUpdate()
	{
		// Buffs reset to neutral values (multiplier 1, additions 0) and stats are recomputed, so
		// the maxima no longer include buffs.
		base.DeadUpdate();
		DEAD = true;
		ADDHP = 0;
		ADDMP = 0;
		ADDATT = 1f;
		ADDDef = 0f;
		ADDCri = 0f;
		ADDAgi = 0f;
		ADDAcc = 0f;
		StatChange();
		if (!isTARGET_null())
        {
			setTARGET(null);
        }
		playAni(str_DI_ANI, false);
		if(agent.enabled)
		{
			setDestination(this.transform.position);
		}
		// The collider and agent turn off so the body neither blocks nor moves while the death
		// clip plays.
		agent.collider.enabled= false;
		agent.enabled = false;
		StartCoroutine(DelayDestroy(agent.gameObject));
	}

	IEnumerator DelayDestroy(GameObject agent)
	{		
		// Waits for the death clip's length, updates the team's dead count, the HUD, the request
		// flag and the round counter, and then destroys the object.
		yield return new WaitForSeconds(agent.animation[str_DI_ANI].length);
		if(isMyTeam())
		{
			ColGlobal.MyDeadCount++;
		}
		else
		{
			ColGlobal.EnemyDeadCount++;
		}
		if(hud)
		{
			hud.isDie(true);
		}
		ColGlobal.RequestCall = true;
		ColGlobal.n_Round++;
		Destroy(agent.gameObject);
	}

	void SendPlayer()
	{
		aniDamageCall(true);
	}
	
	void SendPlayerAgain()
	{
		aniDamageCall(false);
	}
	
	/// <summary>
	/// With true, a skill hit is applied only while SKILL is set. With false, the flag is ignored.
	/// Otherwise the normal attack rolls damage between PT_Attack and PT_MAttack, with the maximum
	/// excluded under Unity's integer Random.Range, and then checks for a miss.
	/// </summary>
	void aniDamageCall(bool in_isCheck_SKILL)
	{
		GameObject TempTarget = getTARGET();
		if (!isTARGET_null())
		{
			bool sendATT = in_isCheck_SKILL ? SKILL : true;
			if (sendATT == true
			    && is_playSkillAni())
			{
				sk.Main = agent.gameObject;
			    sk.Target = TempTarget;
				CreatureBase T_CRT = getTARGET_CRT();
			    // Applies whichever skill clip is currently playing, and then clears SKILL so the
			    // same cast cannot deal its effect twice.
			    if (agent.animation.IsPlaying(str_SK1_ANI))
				{
					SkillData skillData = get_SkillData(SKILL_TYPE.SK_1);
					if(skillData != null)
						skillProc(T_CRT, SKILL_TYPE.SK_1);
				}
				else if (agent.animation.IsPlaying(str_SK2_ANI))
				{
					SkillData skillData = get_SkillData(SKILL_TYPE.SK_2);
					if(skillData != null)
						skillProc(T_CRT, SKILL_TYPE.SK_2);
				}
				SKILL = false;
			}
			else
			{
				int damage = Random.Range(PT_Attack, PT_MAttack);
				CreatureBase T_CRT = getTARGET_CRT();
				if (T_CRT != null)
				{
					bool isMiss = InGameFunc.isMiss(this, T_CRT);
					if (isMiss == false)
					{
						Damage(damage);
					}
					else
					{
						T_CRT.makeMiss();
					}
				}
			}
		}
	}
	
	void castFunc(GameObject in_orgObj, E_CAST_EFF in_ceID = E_CAST_EFF.NONE)
	{
		// The effect spawns at the bottom effect point with the agent's rotation. A cast tag is
		// added only when an id is given.
		if (in_orgObj == null)
		{
			GameUtils.GameDebug.Log(name + ".castFunc error : in_orgObj is null");
			return;
		}
		
		GameObject tempObj = null;
		if (!makeEffect(ref tempObj, 
		                in_orgObj,
		                get_effPos(Define.EffPos.BOTTOM),
		                agent.transform.rotation))
		{
			return;
		}
		
		if (in_ceID != E_CAST_EFF.NONE)
		{
			addCastEffect(tempObj, in_ceID);
		}
	}
	
	//Effect Call
	void EFF03_CASTING()
	{
		castFunc(SK03_CASTING, E_CAST_EFF.C_AK1);
	}
	void EFF04_CASTING()
	{
		castFunc(SK04_CASTING, E_CAST_EFF.C_AK2);
	}
	
	void EFF05_CASTING()
	{
		castFunc(get_SkillCastEff(SKILL_TYPE.SK_1), E_CAST_EFF.C_SK1);
	}
	
	void EFF06_CASTING()
	{
		castFunc(get_SkillCastEff(SKILL_TYPE.SK_2), E_CAST_EFF.C_SK2);
	}
	
	void EFF07_CASTING()
	{
		castFunc(get_SkillCastEff(SKILL_TYPE.SK_3), E_CAST_EFF.C_SK3);
	}
	
	void EFF_READY()
	{
		castFunc(SK_READY);
	}
	delegate void DF_crt(CreatureBase in_targetCRT);
	private void Damage(int ATT)
	{
		// Spawns the shared critical effect at the target's hit point.
		DF_crt crtRandom = delegate (CreatureBase in_targetCRT)
		{
			GameObject tempObj = null;
			makeEffect(ref tempObj,
			           ColGlobal.Col_Global.Critical,
			           in_targetCRT.get_effPos(EffPos.HIT_DUMMY),
			           ColGlobal.Col_Global.transform.rotation);
		};
		
		// Uses the explosion for attack clip "03" or "04", and falls back to the default hit
		// effect.
		DF_crt attRandom = delegate (CreatureBase in_targetCRT)
		{
			GameObject effectExplosion = null;
			if (agent.animation.IsPlaying(str_AK1_ANI))
			{
				effectExplosion = SK03_EXPLOSION;
			}
			else if (agent.animation.IsPlaying(str_AK2_ANI))
			{
				effectExplosion = SK04_EXPLOSION;
				
			}
			if(effectExplosion == null)
			{
				effectExplosion = ColGlobal.Col_Global.Default_Hit_EFF;
			}
			if (effectExplosion)
			{
				GameObject tempObj = null;
				makeEffect(ref tempObj,
				           effectExplosion,
				           in_targetCRT.get_effPos(EffPos.HIT_DUMMY),
				           effectExplosion.transform.rotation);
			}
		};
		
		if (!isTARGET_null())
		{
			CreatureBase T_CRT = getTARGET_CRT();
			if (T_CRT != null)
			{
				// Rolls 1 to 100, so a PT_Cri of 15 crits on rolls 1 to 15, a 15% chance. A crit
				// forces the hit motion and multiplies damage by 1.2, for example 100 to 120.
				int Rnd = UnityEngine.Random.Range(1, 101);
				// Critical Damage * 1.2f
				if (Rnd <= PT_Cri)
				{
					T_CRT.HITMOTION = true;
					crtRandom(T_CRT);
					ATT = (int)(ATT * 1.2f);
				}
				
				attRandom(T_CRT);
				T_CRT.dontMoveAddDamage(get_attRan(), ATT, this);
			}
		}
	}

	#region Magic Function

	public override void DontMoveStart(float time, SkillData skilldata, GameObject in_eff = null)
	{
		// Each status duration goes through check_IMM_HALFTIME before the base routine runs. Stun
		// is the only one that is skipped when the creature is already dead.
		float halfTime = check_IMM_HALFTIME(time);
		base.DontMoveStart(halfTime, skilldata, in_eff);
	}
	
	public override void SleepStart(float time, SkillData skilldata, GameObject in_eff = null)
	{
		float halfTime = check_IMM_HALFTIME(time);
		base.SleepStart(halfTime, skilldata, in_eff);
	}
	public override void FreezeStart(float time, SkillData skilldata, GameObject in_eff = null)
	{
		float halfTime = check_IMM_HALFTIME(time);
		base.FreezeStart(halfTime, skilldata, in_eff);
	}
	public override void HardenStart(float time, SkillData skilldata, GameObject in_eff = null)
	{
		float halfTime = check_IMM_HALFTIME(time);
		base.HardenStart(halfTime, skilldata, in_eff);
	}
	
	public override void FearStart(GameObject fear, float time, SkillData skilldata, GameObject in_eff = null)
	{
		float halfTime = check_IMM_HALFTIME(time);
		base.FearStart(fear, halfTime, skilldata, in_eff);
	}

	public override void StunStart(float time, SkillData skilldata, GameObject in_eff = null)
	{
		if (!DEAD)
		{
			float halfTime = check_IMM_HALFTIME(time);
			base.StunStart(halfTime, skilldata, in_eff);
			
		}
	}
	
	public override void TemptationStart(GameObject temptation, float time, SkillData skilldata, GameObject in_eff = null)
	{
		float halfTime = check_IMM_HALFTIME(time);
		base.TemptationStart(temptation, halfTime, skilldata, in_eff);
		
	}
	
	public override void SilenceStart(float Delay, SkillData skilldata, GameObject in_eff = null)
	{
		// Silence does not use the half-time check. It locks skills for the Delay field (5 s) and
		// clears any pending skill hit.
		base.SilenceStart(Delay, skilldata, in_eff);
		StartCoroutine(SkillDelay());
	}
	protected override IEnumerator Poison(int damage)
	{
		// Each tick is reported as team damage before the base routine applies it.
		TeamDamage(damage);
		yield return StartCoroutine(base.Poison(damage));
	}
	
	protected override IEnumerator Bleeding(int damage)
	{
		TeamDamage(damage);
		yield return StartCoroutine(base.Bleeding(damage));
	}
	
	protected override IEnumerator Electric_Shock(int damage)
	{
		// Team damage uses the value from get_elecDamage, while the base routine receives the raw
		// damage.
		int elecDamage = get_elecDamage(damage);
		TeamDamage(elecDamage);
		yield return StartCoroutine(base.Electric_Shock(damage));
	}
	
	public override IEnumerator HPD_Heal(int damage)
	{
		// Heals at once and then every 2 s while more than 2 s remain. For example, an
		// HPD_HealTime of 5 heals at 0, 2 and 4 seconds and then resets to 0.
		if(!DEAD)
		{
			add_HP(damage);
			makeDMG_NUM(damage, LABEL_TYPE.HP_HEAL, 0.2f, 0f);
			yield return new WaitForSeconds(2f);
			if (HPD_HealTime - 2f > 0)
			{
				HPD_HealTime -= 2f;
				StartCoroutine(HPD_Heal(damage));
			}
			else
			{
				HPD_HealTime = 0;
			}
		}
		else
		{
			HPD_HealTime = 0;
		}
	}
	#endregion
	
	IEnumerator SkillDelay()
	{
		SKILLABLE = false;
		yield return new WaitForSeconds(Delay);
		SKILLABLE = true;
		SKILL = false;
	}
	
	public override int get_attRan()
	{
		return PT_AttRan;
	}
	
	public override void set_attRan(int in_attRan)
	{
		PT_AttRan = in_attRan;
	}
	public override int get_attMin()
	{
		return PT_Attack;
	}
	
	public override int get_attMax()
	{
		return PT_MAttack;
	}
	public override float get_defence()
	{
		// Defence and dodge are capped at MAX_DEF and MAX_AGI. Accuracy has no cap.
		return Mathf.Min(MAX_DEF, PT_Deffence);
	}
	
	public override int get_Capa()
	{
		// Falls back to 1 when no pet data is set.
		if(P_Stat == null) return 1;
		return P_Stat.Cre_Capa; 
	}
	public override float get_ACC()
	{
		return PT_Acc;
	}
	
	public override float get_AGI()
	{
		return Mathf.Min(MAX_AGI, PT_Agi);
	}
	public override void setSTATE(int in_state)
	{
		STATE = (PET_STATE)in_state;
	}
	
	public override void setSTATE_IDLE()
	{
		setSTATE((int)PET_STATE.Idle);
	}
	
	public override void setSTATE_ATTACK()
    {
        STATE = PET_STATE.Attack;
    }
	
	public override void setSTATE_RUN()
    {
        STATE = PET_STATE.Run;
    }
	
	public override void setSTATE_DEAD()
	{
		STATE = PET_STATE.Dead;
	}

	public override GameObject get_AttExplosionEff(int in_attNum)
	{
		GameObject effectExplosion = null;
		switch (in_attNum)
		{
		case 1:
			effectExplosion = SK03_EXPLOSION;
			break;
		case 2:
			effectExplosion = SK04_EXPLOSION;
			break;
		}
		// Returns the default hit effect when the slot has no object. The cast getter below does
		// the same.
		if(effectExplosion == null)
		{
			effectExplosion = get_EFF_Default_Hit();
		}
		return effectExplosion;
	}
	
	public override GameObject get_AttCastEff(int in_attNum)
	{
		GameObject castEffect = null;
		switch (in_attNum)
		{
		case 1:
			castEffect = SK03_CASTING;
			break;
		case 2:
			castEffect = SK04_CASTING;
			break;
		}
		if(castEffect == null)
		{
			castEffect = get_EFF_Default_Hit();
		}
		return castEffect;
	}
	
	public override void set_AttCastEff(int in_attNum, GameObject in_obj)
	{
		switch (in_attNum)
		{
		case 1:
			SK03_CASTING = in_obj;
			break;
		case 2:
			SK04_CASTING = in_obj;
			break;
		}
	}
	
	public override void set_AttExplosionEff(int in_attNum, GameObject in_obj)
	{
		switch (in_attNum)
		{
		case 1:
			SK03_EXPLOSION = in_obj;
			break;
		case 2:
			SK04_EXPLOSION = in_obj;
			break;
		}
	}
	
	public override SkillData get_SkillData(SKILL_TYPE in_skType)
	{
		SkillData sd = null;
		switch (in_skType)
		{
		case SKILL_TYPE.SK_1:
			{
				sd = SK1;
				break;
			}
		case SKILL_TYPE.SK_2:
			{
				sd = SK2;
				break;
			}
		case SKILL_TYPE.SK_P:
			{
				sd = Passive;
				break;
			}
		}
		return sd;
	}
	
	public override int get_SkillImm()
	{
		if(P_Stat == null) return 0;
		return P_Stat.Cre_SkillImm;
	}

	public override int get_MoveVelocity()
	{
		return PT_MoveVelocity;
	}
	
	public void setCRTData(object in_data)
	{
		// P_Stat is the source for the skill ids, range, speed, radius and HP-bar position that
		// the other methods read.
		PetData tempData = in_data as PetData;
		P_Stat = tempData.Clone();
	}
	
	public override void initEffectLoad()
	{
		base.initEffectLoad();
		if(P_Stat == null) return;
		set_skillEff(P_Stat.Cre_Skill, P_Stat.Cre_Skill2, 0, P_Stat.Cre_PassSkill);
	}
	
	public override Skill getSkill()
	{
		return sk;
	}
	
	public override Vector3 get_UI_Bar_Pos()
	{
		if(P_Stat == null) return Vector3.zero;
		return get_str_UI_Pos_to_Vec3(P_Stat.Cre_Hpbar);
	}
	
	public override void initAgentRadius()
	{	
		if(P_Stat == null) return;
		// Divides the table radius by the x scale. For example, 1.5 at a scale of 2 gives 0.75.
		// The table value is kept in Tbl_agentR.
		AgentRadius = P_Stat.Cre_Radius / transform.localScale.x;
		Tbl_agentR = P_Stat.Cre_Radius;
		agent.radius = (float)AgentRadius;
		
	}

	public override bool isRunState()
	{
		return STATE == PET_STATE.Run ? true : false;
	}
	
	public override int getSTATE()
	{
		return (int)STATE;
	}
}
