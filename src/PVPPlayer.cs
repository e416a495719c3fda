/*
 * Drives one fighter in a PVP match: it builds its stats, loads its skills, and then runs a
 * per-frame state machine (Idle, Run, Attack, Hit, Die) that picks targets, attacks, casts skills
 * and takes damage. Start must run first. It computes base stats in InitStat, applies the passive
 * in PassiveStat, derives the combat fields in StatChange, then fills HP, MP and the castable
 * skill list m_SK_List. Update chooses a state from HP, the target and the queue m_ATT_DAMAGE,
 * then dispatches. AttackUpdate starts skill or basic attack clips, and aniDamageCall later
 * applies their effect. Death runs DeadUpdate and then DelayDestroy, which updates the shared
 * round counters in ColGlobal.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class PVPPlayer : CreatureCol {

	public JobData J_Stat; //케릭터 Stat
	
	public Player_STATE m_STATE;
	/// <summary>
	/// Only assigns when the value differs; there are no other side effects, so state changes are
	/// silent.
	/// </summary>
	public Player_STATE STATE 
	{
		get{ return m_STATE; }
		set
		{
			if (m_STATE != value)
			{
				m_STATE = value;
			}
		}
	}
	
	int Delay = 5;
	public int P_HP;
	public int ATTMin;
	public int ATTMax;
	public int ATTRan;
	public float DFF;
	public float Cri;
	public float Agi;
	public float Acc;
	
	public int J_Skill1;
	public int J_Skill2;
	
	private SkillData SK1;
	private SkillData SK2;
	private SkillData Passive;
	private SkillData SK_COMBO;
	
	public Skill sk;
	public GameObject DeadEFF;
	public GameObject ThrowEFF;
	
	public GameObject AK1;
	public GameObject AK2;
	public GameObject AK1_EFF;
	public GameObject AK2_EFF;
	
	public GameObject SK_READY;
	
	public bool MOVE = false;
	public bool LOCKON = false;
		
	public override void Awake ()
	{
		GameUtils.GameDebug.Log(name + ".Awake");
		base.Awake();
	}
	
	/// <summary>
	/// The order matters: InitStat fills pInfoData, PassiveStat changes those totals, and
	/// StatChange derives P_HP and Max_MP before NOW_HP and NOW_MP are set from them.
	/// </summary>
	protected override void Start () 
	{
		set_rendererVisi(true);
		
		base.Start();
		
		TemptationStopDist = Define.Define.TEMPTATION_STOP_DIST_PLAYER;
		RangeATTRadius = Range.GetComponent<SphereCollider>().radius;
		
		sk = transform.GetComponent<Skill>();
		
		agent.collider.enabled = false;//Player간의 거리를 유지시키기 위해 Off
		if( !bIs_Summoned )
		{//소환수가 아니라면
			agent.enabled = false;
		}
		
		StartTime = Time.time;
		InitStat();
		PassiveStat();
		StatChange();
		
		GameUtils.GameDebug.Log("PVP Debug = " + J_Stat.JT_AttRan);
		
		// Skill ids of 0 are left out, so m_SK_List holds zero, one or two ids here; setSK_COMBO
		// may add a third later.
		J_Skill1 = J_Stat.acSkill1;
		J_Skill2 = J_Stat.acSkill2;
		
		m_SK_List = new List<int>();
		if( J_Skill1 != 0 )
		{
			m_SK_List.Add(J_Skill1);
		}
		
		if( J_Skill2 != 0 )
		{
			m_SK_List.Add(J_Skill2);
		}
		
		MOVE = false;
		LOCKON = false;
		ColGlobal.D_Player = false;
		NOW_HP = P_HP;
		NOW_MP = Max_MP;
		
		agent.transform.LookAt(this.transform);
		// Blocks skills for the first 3 seconds of the match.
		StartCoroutine(SkillDelay(3));
		agent.collider.enabled = true;//다시 Player끼리 충돌체크 ON
		if( agent.enabled )
		{
			if( isMyTeam() )
			{
				setDestination(ColGlobal.Col_Global.My_Station.transform.position);	
			}else
			{
				setDestination(ColGlobal.Col_Global.Em_Station.transform.position);	
			}
		}
		
		// The int overload of Random.Range excludes its upper bound, so this yields 0 to 100.
		Distance_Rate = UnityEngine.Random.Range(0,101);
	}
	
	private delegate void DF_obj(GameObject in_obj);
	private delegate void DF_pos_obj(Vector3 in_pos,GameObject in_obj);
	
	/// <summary>
	/// A slot is filled only when its id is nonzero and the lookup finds it. Otherwise the slot
	/// keeps its previous value, which may be null. Each found entry is cloned before
	/// updateSkill_LV changes its level.
	/// </summary>
	public override void initSkillData()
	{
		if( J_Stat == null )
		{
			return;
		}
		
		//패시브 스킬 데이터 가져오기
		if( J_Stat.paSkill != 0 )
		{	//기본스킬아니면
			SkillData new_SK_data = Singleton<XMLSingleton>.Instance.FindSkillList(J_Stat.paSkill);
			if( new_SK_data != null )
			{
				Passive = (SkillData)new_SK_data.Clone();
			}
		}
		
		if( J_Stat.acSkill1 != 0 )
		{	//기본스킬아니면
			SkillData new_SK_data = Singleton<XMLSingleton>.Instance.FindSkillList(J_Stat.acSkill1);
			if( new_SK_data != null )
			{
				SK1 = (SkillData)new_SK_data.Clone();
			}
		}
		
		if( J_Stat.acSkill2 != 0 )
		{	//기본스킬아니면
			SkillData new_SK_data = Singleton<XMLSingleton>.Instance.FindSkillList(J_Stat.acSkill2);
			if( new_SK_data != null )
			{
				SK2 = (SkillData)new_SK_data.Clone();
			}
		}
		
		updateSkill_LV(ref SK1,Define.SKILL_TYPE.SK_1);
		updateSkill_LV(ref SK2,Define.SKILL_TYPE.SK_2);
		updateSkill_LV(ref Passive,Define.SKILL_TYPE.SK_P);
	}
	
	public override int get_SK_Stren(Define.SKILL_TYPE in_type)
	{
		return base.get_SK_Stren(in_type);
	}
	
	/// <summary>
	/// These clip names are what playAni starts and what the IsPlaying checks throughout this class
	/// use to tell which attack or skill is running.
	/// </summary>
	public override void initAniString()
	{
		str_DI_ANI = "DI";
		str_SK1_ANI = "SK1";
		str_SK2_ANI = "SK2";
		str_SK3_ANI = "none";
		str_ST_ANI = "ST";
		str_SKCOMBO_ANI = "SK_COMBO";
		str_AK1_ANI = "AK1";
		str_AK2_ANI = "AK2";
		str_HT_ANI = "HT";
		str_CA_ANI = "CA";
		str_BA_ANI = "BA";
		str_RN_ANI = "RN";
		str_POSE_ANI = "POSE";
	}
	
	/// <summary>
	/// The whole update, UI included, is skipped while the agent is null or disabled; the combat
	/// logic below is also skipped outside PVP.
	/// </summary>
	void Update () 
	{			
		if (agent != null)
		{
			if (!agent.enabled)
			{
				return;
			}
		}
		else{
			return;
		}

		update_UIPOS();
		update_UI_Data();
		
		if ( !ColGlobal.b_PVP )
		{
			return;
		}
		
		if (NOW_HP <= 0)
		{
			STATE = Player_STATE.Die;
		}
		else if (!DEAD && NOW_HP > 0)
		{
			// Caps current HP at the maximum, for example after heals or a lower P_HP from
			// StatChange.
			if (P_HP < NOW_HP)
			{
				NOW_HP = P_HP;
			}
			
			updateMoveSpeed();
			
			if(isTARGET_null())
			{
				if(agent.enabled == true && agent.remainingDistance > agent.stoppingDistance)
				{
					setSTATE_RUN();
				}else
				{
					STATE = Player_STATE.Idle;
				}
			}else if(!isTARGET_null())
			{
				CreatureBase TARGET_CRT = getTARGET_CRT();
				if(TARGET_CRT != null && TARGET_CRT.DEAD == false)
				{
					float cr_dist = InGameFunc.get_crtDist(this,TARGET_CRT);
					float cr_cen_dist = InGameFunc.get_crtCenDist(this, TARGET_CRT);
					
					if(agent.enabled)
					{
						// Closer targets give a larger number, for example a distance of 12.5
						// gives 87.
						int new_priority = (int)(100.0f - cr_dist);
						agent.avoidancePriority = new_priority;
					}
					
					if(cr_cen_dist > agent.stoppingDistance )
					{
						setSTATE_RUN();
					}else
					{
						STATE = Player_STATE.Attack;
					}
				}
			}
		}
		
		// Pending damage overrides whatever state was chosen above, Die included, so the queue is
		// drained in HitUpdate this frame.
		if( m_ATT_DAMAGE.Count > 0 )	//Wait요철				
		{
			STATE = Player_STATE.Hit;
		}
		
		switch (STATE)
		{
			case Player_STATE.Idle:
			if (!DEAD)
			{
				IdleUpdate();
			}
			break;
			
			case Player_STATE.Attack:
			if(!is_DontAtt() && !HARDEN && !isAttackAniPlay())	//공격불가면 패스
			{
				AttackUpdate();
			}
			break;
			
			case Player_STATE.Die:
			DeadUpdate();
			break;
			
			case Player_STATE.Run:
			if(!is_DontMove() && !HARDEN )
			{
				RunUpdate();
			}
			break;
			
			case Player_STATE.Hit:
			HitUpdate();
			break;
		}
	}
	
	/// <summary>
	/// Picks the player's or the enemy's world data by team. HP, MP and ATK are scaled by the stat
	/// gauge multiplier, while DEF, CRI, AGI and ACC get its flat bonus added.
	/// </summary>
	void InitStat()
	{
		AddStatGuageData add_data;
		PlayerData player_data;
		
		if( isMyTeam() )
		{
			add_data = Singleton<WorldData>.Instance.m_playerData.m_addStatGuageData;
			player_data = Singleton<WorldData>.Instance.m_playerData;
		}else
		{
			add_data = Singleton<WorldData>.Instance.m_enemyData.m_addStatGuageData;
			player_data = Singleton<WorldData>.Instance.m_enemyData;
		}
		
		GameAbility player_ability = Formula.SetAbilitySetting(TargetType.CharacterType, pInfoData, player_data);
		
		pInfoData.total_HP =  player_ability.Total_HP * add_data.GetData(STAT_TYPE.HP).data.upStat_Multiple();
		pInfoData.total_MP =  player_ability.Total_MP * add_data.GetData(STAT_TYPE.MP).data.upStat_Multiple();
		
		pInfoData.total_minATK = player_ability.Total_minAtk * add_data.GetData(STAT_TYPE.ATK).data.upStat_Multiple();
		pInfoData.total_maxATK = player_ability.Total_maxAtk * add_data.GetData(STAT_TYPE.ATK).data.upStat_Multiple();
		
		pInfoData.total_DEF = player_ability.Total_Def + add_data.GetData(STAT_TYPE.DEF).data.upStat_Plus();
		
		pInfoData.total_CRI = player_ability.Total_Cri + add_data.GetData(STAT_TYPE.CRI).data.upStat_Plus();
		pInfoData.total_DOD = player_ability.Total_Agi + add_data.GetData(STAT_TYPE.AGI).data.upStat_Plus();
		pInfoData.total_HIT = player_ability.Total_Acc + add_data.GetData(STAT_TYPE.ACC).data.upStat_Plus();
	}
	
	/// <summary>
	/// Applies the passive skill's effects to pInfoData in dictionary order, stopping at the first
	/// effect whose value is 0. CRI, AGI, ACC and DEF add the value, while ATK, HP and MP multiply
	/// by it, so ATTUP 1.1 on an attack range of 100 to 120 gives 110 to 132.
	/// </summary>
	protected override void PassiveStat()
	{
		SkillData SK_D = get_SkillData(Define.SKILL_TYPE.SK_P);
		
		if (SK_D != null)
		{
			foreach (KeyValuePair<SkillData.SK_EFF_NUM,SkillEffData> iter in SK_D.SkillEffDic)
			{
				float val = iter.Value.Val;
				
				if( val == 0.0f )
				{
					break;
				}
				SKILL_OPTION type = (SKILL_OPTION)(iter.Value.effType);
				
				switch(type)
				{
				case SKILL_OPTION.CRIUP: pInfoData.total_CRI += val; break;
				case SKILL_OPTION.AGIUP: pInfoData.total_DOD += val; break;
				case SKILL_OPTION.ACCUP: pInfoData.total_HIT += val; break;
				case SKILL_OPTION.ATTUP: pInfoData.total_minATK *= val; pInfoData.total_maxATK *= val; break;
				case SKILL_OPTION.DEFUP: pInfoData.total_DEF += val; break;
				case SKILL_OPTION.HPUP: pInfoData.total_HP *= val; break;
				case SKILL_OPTION.MPUP: pInfoData.total_MP *= val; break;
				}
			}
		}
	}
	
	/// <summary>
	/// Buffs and debuffs combine here: attack is multiplied by ADDATT and DecATT, and the other
	/// stats add and subtract. For example, total_minATK 100 with ADDATT 1.2 and DecATT 0.9 gives
	/// ATTMin 108. While knocked down, Agi is forced to 0.
	/// </summary>
	public override void StatChange()
	{
		if( pInfoData == null )
		{
			return;
		}
		
		ATTMin = (int)(pInfoData.total_minATK * ADDATT * DecATT);
		ATTMax = (int)(pInfoData.total_maxATK * ADDATT * DecATT);
		
		DFF = pInfoData.total_DEF + ADDDef - DecDef;
		
		Cri = pInfoData.total_CRI + ADDCri - DecCri;
		Acc = pInfoData.total_HIT + ADDAcc - DECAcc;
		
		Agi = bIs_KnockDown?0.0f:(pInfoData.total_DOD + ADDAgi - DECAgi);
		
		P_HP = (int)pInfoData.total_HP + ADDHP;
		Max_MP = ((int)pInfoData.total_MP + ADDMP);
		
		base.StatChange();
	}
	
	IEnumerator SkillDelay(int Delay)
	{
		SKILLABLE = false;
		yield return new WaitForSeconds(Delay);
		SKILLABLE = true;
	}
	
	/// <summary>
	/// Acts only when the target is in range or the agent has stopped. Otherwise it switches to
	/// Run. A new attack starts only after UpdateTime seconds have passed since StartTime; useSkill
	/// and HitUpdate set that time from clip lengths.
	/// </summary>
	void AttackUpdate()
	{
		bool is_t_null = isTARGET_null();
		
		CreatureBase TargetCRT = null;
		if(!is_t_null)
		{
			TargetCRT = getTARGET_CRT();
		}
				
		if( is_t_null )
		{
			STATE = Player_STATE.Idle;
		}else
		{
			float cr_dist = InGameFunc.get_crtDist(this,TargetCRT);
			int tk_attRan = get_attRan();
			
			if( cr_dist > tk_attRan && agent.remainingDistance >= agent.stoppingDistance)
			{
				setSTATE_RUN();
				
			}else
			{
				if (!TargetCRT.DEAD)
				{
					PassTime = Time.time;
	
					if(PassTime-StartTime >= UpdateTime)
					{
						agent.transform.LookAt(TargetCRT.transform);
						
						if( ColGlobal.Col_Global.m_bAutoBat )
						{
							if(SKILLABLE && m_SK_List.Count != 0 && !is_G_CoolTime() )
							{
								bool cast_success = false;
								
								// Maps a list position to a skill number by adding one below, so
								// with two entries it tries skill 1 or 2, and a third entry (the
								// combo) maps to 3.
								int check_idx = UnityEngine.Random.Range(0,m_SK_List.Count);
								
								//SK컴보 우선할당, 콤보가 쓰인 후라면 컴보다음 스킬우선 할당
								if( SK_COMBO != null )
								{
									int find_idx = m_SK_List.IndexOf(SK_COMBO.index);	//SK_COMBO인덱스 검색
									
									if( find_idx != -1 )
									{
										GameUtils.GameDebug.Log("콤보스킬 캐스팅");
										
										// When the combo's index is in the list, the cast uses
										// skill number 3, which is the combo case, whatever its
										// position in the list.
										check_idx = 3;
										
										cast_success = useSkill(check_idx);
										
										if( !cast_success )
										{
											check_idx = UnityEngine.Random.Range(0,m_SK_List.Count);	//콤보 실패시 기본 할당으로.
										}
									}
								}
								
								if( !cast_success )
								{
									// When the chosen skill can't be cast (no MP, on cooldown,
									// empty slot), a basic attack is made instead.
									if(!useSkill(check_idx+1))
									{		
										AttackNormal();
									}
								}
							}else
							{
								AttackNormal();
							}
							
							StartTime = Time.time;	//Start Time 을 찍어주면 공격속도 만큼 다시 돌아갈 수 있게 해줌..
						}
						
					}else
					{	//Idle 무대기모션
						// Between attacks, plays the BA clip only when nothing else is playing.
						if( !agent.animation.isPlaying )
						{
							playAni(str_BA_ANI,false);
						}
					}
				}else
				{
					setTARGET(null);
					LOCKON = false;
					STATE = Player_STATE.Idle;
					UpdateTime = 0.1f;
				}
			}
		}
	}
	
	public override int get_Full_HP()
	{
		return P_HP;
	}
	
	public override void set_Full_HP(int in_maxVal)
	{
		P_HP = in_maxVal;
	}
	
	void RunUpdate()
	{
		runUpdate_state();
	}
	
	/// <summary>
	/// Drains every queued hit in one call. For each hit it computes the damage, may counter the
	/// attacker, plays the hit clip unless a skill clip is running, may trigger the hit passive,
	/// subtracts HP and spawns the floating numbers.
	/// </summary>
	void HitUpdate()
	{
		
		// Converts the fighter's world position to the GUI camera's space so the damage label
		// appears over it.
		Vector3 ColScreen = ColGlobal.Col_Global.MainCamera.WorldToViewportPoint(agent.transform.position);
		Vector3 DamagePos = ColGlobal.GUICamera.ViewportToWorldPoint(ColScreen);
		
		while( m_ATT_DAMAGE.Count > 0 )
		{		
			ATT_DAMAGE eAttDamage = m_ATT_DAMAGE.Dequeue();
			
			int DgValue = CalculateDamage(eAttDamage.damage);
		
			if( !eAttDamage.isCounterAttack && eAttDamage.attacker != null )
			{
				CountAttProc( DgValue , eAttDamage.attacker );
			}
			
			float Ran_X = UnityEngine.Random.Range(-0.08f,0.08f);	//데미지 텍스트 출력위치 조정
			float Ran_Y = UnityEngine.Random.Range(-0.08f,0.08f);	//데미지 텍스트 출력위치 조정
			
			if( agent.animation.IsPlaying("BA") )
			{
				HITMOTION = true;
			}else if(agent.animation.IsPlaying(str_SK1_ANI) || 
					 agent.animation.IsPlaying(str_SK2_ANI) ||
					 agent.animation.IsPlaying(str_SKCOMBO_ANI) )
			{
				HITMOTION = false;
			}
		
			if (HITMOTION)
			{
				playAni(str_HT_ANI,true);
				
				// Delays the next attack until the HT clip has finished.
				UpdateTime = ColGlobal.Pet_DelayTime + agent.animation["HT"].length;
				
				HITMOTION = false;
			}
			
			SkillData SK_D = get_SkillData(Define.SKILL_TYPE.SK_P);
			
			if (SK_D != null)
			{
				if(SK_D.skillPas == 1)
				{
					SKILL_OPTION type = (SKILL_OPTION)(SK_D.getEff(SkillData.SK_EFF_NUM.SK1));
					
					bool hit_pas_val = is_hitPas(type);
					
					if( hit_pas_val )
					{
						skillProc(getTARGET_CRT(),Define.SKILL_TYPE.SK_P);
						SoundMaker(Define.SOUND.ID_PASSIVE);	//공격자에게 속하는 패시브.
					}
					
					clampHP();
					clampMP();
				}
			}
			// clampHP runs before this subtraction, so a passive heal is capped first and the
			// damage is then taken from the capped value.
			NOW_HP = NOW_HP - DgValue;
			
			TeamDamage(DgValue);
			
			int effID = isUserTeam?Define.LABEL_TYPE.HIT_BY_ENEMY:Define.LABEL_TYPE.HIT_BY_MY_TEAM;
			
			UILabel LB = null;
			Vector3 view_Dmg_Pos = makeDmgNumberUI(ref LB,ColGlobal.PVPUI.transform,
                            getUILabel(effID),       //진동 때문에 TimerFunc 쪽으로 갔었는 데 너무 불편해서 Count 확인 없애줌.
                            "-" + DgValue,
                            ColGlobal.GUICamera.transform.rotation,
                            new Vector3(DamagePos.x + Ran_X,DamagePos.y + 0.2f + Ran_Y,1),
                            LocalPosType.SELF_Z_ZERO,Vector3.zero,0);
			
			// Life steal on hit: for example, 57 damage with DHPValue 0.1 heals floor(5.7) = 5.
			if( DOT_HPHEAL )
			{
				UILabel LB2 = null;
				makeDmgNumberUI(ref LB2,ColGlobal.PVPUI.transform,
								getUILabel(Define.LABEL_TYPE.HP_HEAL),
								"" + (int)Mathf.Floor((DgValue * DHPValue)),
								ColGlobal.GUICamera.transform.rotation,
								new Vector3(DamagePos.x ,DamagePos.y + 0.3f,1),	//LocalPos_Value
								LocalPosType.IN_VALUE,	//LocalPos_type
								new Vector3(view_Dmg_Pos.x, view_Dmg_Pos.y,1.0f),
								0
								);
				
				NOW_HP = NOW_HP + (int)Mathf.Floor((DgValue * DHPValue));
			}
			
			update_Dot_MPHeal(DgValue,new Vector3(UIWORLDPOS.x + Ran_X,UIWORLDPOS.y + Ran_Y + 0.2f,1),
													new Vector3(view_Dmg_Pos.x, view_Dmg_Pos.y, 0.0f));
			
			stateUpdate();
		}
	}
	
	/// <summary>
	/// Resets every ADD buff and recomputes stats before playing the death clip, then turns off the
	/// agent and its collider so the body stops moving and colliding.
	/// </summary>
	public override void DeadUpdate()
	{
		base.DeadUpdate();
		DEAD = true;
		
		ADDHP = 0;
		ADDATT = 1.0f;
		ADDDef = 0;
		ADDCri = 0;
		ADDAgi = 0;
		ADDAcc = 0;
		
		StatChange();
		
		if(!isTARGET_null())
		{
			setTARGET(null) ;
		}
		
		playAni(str_DI_ANI,false);
		
		if( agent.enabled )
		{
			setDestination(transform.position);	//넵. 위치은 Agent랑 Transform이랑 달라서 위치이동은 꼭 설정해줘야함..
		}
		
		agent.collider.enabled = false;
		agent.enabled = false;
		
		StartCoroutine(DelayDestroy(agent.gameObject));
	}
	
	/// <summary>
	/// Waits for the DI clip to end before counting the death for its side and advancing n_Round.
	/// It then sets RequestCall and destroys the object.
	/// </summary>
	IEnumerator DelayDestroy(GameObject agent)
	{
		yield return new WaitForSeconds(agent.animation["DI"].length);
		
		if( isMyTeam() )
		{
			ColGlobal.MyDeadCount++;
		}else
		{
			ColGlobal.EnemyDeadCount++;
		}
		
		hud.isDie(true);
		
		ColGlobal.RequestCall = true;
		ColGlobal.n_Round++;
		
		DestroyObject(agent.gameObject);
	}
	
	void SendDamage()
	{
		aniDamageCall(true);
	}
	
	void SendDamageAgain()
	{
		aniDamageCall(false);
	}
	
	/// <summary>
	/// With in_isCheck_SKILL true, the skill branch runs only while SKILL is set; SendDamageAgain
	/// skips that requirement. The branch is picked by the running skill clip and applies the
	/// matching skill, clearing SKILL afterwards. With no skill clip running, a basic hit is rolled
	/// on the current target instead.
	/// </summary>
	private void aniDamageCall(bool in_isCheck_SKILL)
	{
		bool aniPermmit = false;
		
		if( in_isCheck_SKILL )
		{	//Skill Damage Send
			aniPermmit = SKILL;
		}else
		{	//Base Damage Send
			aniPermmit = true;
		}
		
		if( aniPermmit && is_playSkillAni() )
		{
			sk.Main = this.agent.gameObject;
			
			GameObject TargetOBJ = getTARGET();
			
			sk.Target = TargetOBJ;
			
			CreatureBase TARGET_CRT = getTARGET_CRT();
			
			if(this.agent.animation.IsPlaying(str_SK1_ANI))
			{
				SkillData skill1 = get_SkillData(Define.SKILL_TYPE.SK_1);
				
				if( skill1 != null )
				{
					skillProc(TARGET_CRT,Define.SKILL_TYPE.SK_1);
				}
				
			}else if(this.agent.animation.IsPlaying(str_SK2_ANI))
			{
				SkillData skill2 = get_SkillData(Define.SKILL_TYPE.SK_2);
				
				if( skill2 != null )
				{
					skillProc(TARGET_CRT,Define.SKILL_TYPE.SK_2);
				}
				
			}else if(this.agent.animation.IsPlaying(str_SKCOMBO_ANI))
			{
				SkillData skill_COMBO = get_SkillData(Define.SKILL_TYPE.SK_COMBO);
				
				if( skill_COMBO != null )
				{
					skillProc(TARGET_CRT,Define.SKILL_TYPE.SK_COMBO);
					
					Singleton<ComboSkillManager>.Instance.FinishUseSkill();
				}
			}
			
			SKILL = false;
			
		}else if (!isTARGET_null())
		{
			// The int Range excludes its upper bound, so the +1 makes ATTMax reachable, for
			// example 50 to 60 inclusive.
			int AddValue = UnityEngine.Random.Range(ATTMin, ATTMax + 1);
			
			CreatureBase TargetCRT = getTARGET_CRT();
			
			if (TargetCRT != null)
			{
				bool is_Miss = InGameFunc.isMiss(this,TargetCRT);
				
				// While SKILL is still set, this branch shows a miss rather than dealing basic
				// damage.
				if (!is_Miss && !SKILL)
				{
					Damage(AddValue);	//SKill에서 DMG계산때문에 SKill은 여기로 파악..
				}
				else
				{
					TargetCRT.makeMiss();
				}
			}
		}
	}
	
	/// <summary>
	/// Rolls a critical hit, spawns the hit effects and passes the final damage to the target
	/// together with this fighter's attack range.
	/// </summary>
	void Damage(int ATT)
	{
		DF_obj Critical_Draw = new DF_obj( (GameObject in_obj ) =>
										{
			CreatureBase TargetOBJ_OBJ = getTARGET_CRT();
											
			if( TargetOBJ_OBJ != null )
			{
				GameObject objInstance = null;
				
				makeEffect(	ref objInstance,
							ColGlobal.Col_Global.Critical,
							TargetOBJ_OBJ.get_effPos(Define.EffPos.HIT_DUMMY),
							ColGlobal.Col_Global.transform.rotation);
			}
			return;
		});
		
		// Uses the explosion effect of whichever basic attack clip is playing, falling back to the
		// global default hit effect.
		DF_obj default_EFF = new DF_obj((GameObject in_obj) => {
			GameObject eff_Obj = null;
			
			if( agent.animation.IsPlaying(str_AK1_ANI) )
			{
				eff_Obj = AK1_EFF;
			}else if(agent.animation.IsPlaying(str_AK2_ANI) )
			{
				eff_Obj = AK2_EFF;
			}
			
			if( eff_Obj == null )
			{
				eff_Obj = ColGlobal.Col_Global.Default_Hit_EFF;
			}
			
			if( eff_Obj )
			{
				CreatureBase TargetCRT = in_obj.GetComponent<CreatureBase>();
				
				GameObject eff_GEN = null;
				
				makeEffect(	ref eff_GEN,
								eff_Obj,
								TargetCRT.get_effPos(Define.EffPos.HIT_DUMMY),
								eff_Obj.transform.rotation);
			}
			
			return;
		});
		
		if( !isTARGET_null() )
		{
			GameObject TARGET = getTARGET();
			
			CreatureBase TargetCRT = getTARGET_CRT();
			
			if(TargetCRT != null){
				
				// A roll of 1 to 100 against Cri, so Cri 15 crits about 15% of the time. A crit
				// turns 100 damage into 120 and forces the target's hit motion.
				int rValue = UnityEngine.Random.Range(1, 101);
				
				if( rValue <= Cri ){
					TargetCRT.HITMOTION=true;
					Critical_Draw(TARGET);
					ATT = (int)(ATT * 1.2f);
				}
				
				default_EFF(TARGET);
				
				TargetCRT.dontMoveAddDamage(get_attRan(),ATT,this);
			}
		}
	}
	
	/// <summary>
	/// Only the player's own team feeds SK1 and SK2 casts into ComboSkillManager. The effect spawns
	/// at the fighter's bottom position and is registered with addCastEffect.
	/// </summary>
	void makeCastEff(GameObject in_orgEff,E_CAST_EFF in_ceID)
	{
		if (in_orgEff == null)
		{
			return;
		}
		
		if( isMyTeam() )
		{
			if( in_ceID == E_CAST_EFF.C_SK1)
			{
				Singleton<ComboSkillManager>.Instance.Stack(SK1);
			}else if( in_ceID == E_CAST_EFF.C_SK2)
			{
				Singleton<ComboSkillManager>.Instance.Stack(SK2);
			}
		}
		
		GameObject eff_Obj = null;

		makeEffect(	ref eff_Obj,
					in_orgEff,
					get_effPos(Define.EffPos.BOTTOM),
					agent.transform.rotation);
		
		addCastEffect(eff_Obj,in_ceID);
	}
	
	void SK_EFF_ACTIVE()
	{		
		if (this.agent.animation.IsPlaying(str_SK1_ANI))
		{
			makeCastEff(get_SkillCastEff(Define.SKILL_TYPE.SK_1),E_CAST_EFF.C_SK1);
		}else if (this.agent.animation.IsPlaying(str_SK2_ANI))
		{
			makeCastEff(get_SkillCastEff(Define.SKILL_TYPE.SK_2),E_CAST_EFF.C_SK2);
		}else if (this.agent.animation.IsPlaying(str_SKCOMBO_ANI))
		{
			makeCastEff(get_SkillCastEff(Define.SKILL_TYPE.SK_COMBO),E_CAST_EFF.C_SK_COMBO);
		}
	}
	
	/// <summary>
	/// Spawns the cast effect of whichever basic attack clip is playing; with neither AK1 nor AK2
	/// running, nothing spawns.
	/// </summary>
	void AK_EFF_ACTIVE()
	{
		if (this.agent.animation.IsPlaying(str_AK1_ANI))
		{		
			makeCastEff(AK1,E_CAST_EFF.C_AK1);
		}else if (this.agent.animation.IsPlaying(str_AK2_ANI))
		{
			makeCastEff(AK2,E_CAST_EFF.C_AK2);
		}
	}
	
	public override void clearTarget()
	{
		LOCKON = false;
		setTARGET(null);
	}
	
	protected override IEnumerator Poison(int damage)
	{
		TeamDamage(damage);
		
		yield return StartCoroutine(base.Poison(damage));
	}
	
	protected override IEnumerator Bleeding(int damage)
	{
		TeamDamage(damage);
	
		yield return StartCoroutine(base.Bleeding(damage));
	}
	
	/// <summary>
	/// The team damage total gets the amplified value, while the base coroutine receives the
	/// original damage.
	/// </summary>
	protected override IEnumerator Electric_Shock(int damage)
	{
		int elecDamage = get_elecDamage(damage);	//데미지 증폭.
		TeamDamage(elecDamage);
		
		yield return StartCoroutine(base.Electric_Shock(damage));
	}
	
	/// <summary>
	/// Heals once every 2 seconds by starting a new instance while time remains. HPD_HealTime 5
	/// gives heals at 0, 2 and 4 seconds, then ends at 0. Death stops it and resets the time.
	/// </summary>
	public override IEnumerator HPD_Heal(int damage)
	{
		if( !DEAD )
		{
			add_HP(damage);

			makeDMG_NUM(damage,Define.LABEL_TYPE.HP_HEAL,0.2f,0f);
			
			yield return new WaitForSeconds(2f);

			if( HPD_HealTime - 2f > 0 )
			{
				HPD_HealTime = HPD_HealTime - 2f;
				StartCoroutine(HPD_Heal(damage));
			}else
			{
				HPD_HealTime = 0.0f;
			}
		}else
		{
			HPD_HealTime = 0.0f;
		}
	}
	
	IEnumerator SkillDelay()
	{
		SKILLABLE = false;
		yield return new WaitForSeconds(Delay);
		SKILLABLE = true;
		SKILL = false;
	}

	public override int get_attRan()
	{
		return ATTRan;
	}
	
	public override void set_attRan(int in_attRan)
	{
		ATTRan = in_attRan;
	}
	
	public override void setSTATE(int in_state)
	{
		STATE = (Player_STATE)in_state;
	}
	
	public override void setSTATE_IDLE()
	{
		setSTATE((int)Player_STATE.Idle);
	}
	
	public override void setSTATE_ATTACK()
	{
		setSTATE((int)Player_STATE.Attack);
	}
	
	public override void setSTATE_RUN()
	{
		setSTATE((int)Player_STATE.Run);
	}
	
	public override void setSTATE_DEAD()
	{
		setSTATE((int)Player_STATE.Die);
	}
	
	private delegate bool DelegateFunc_skill(string in_ani, SkillData in_data,int in_skillNum);
	
	/// <summary>
	/// Skill 3 is the combo and bypasses the HUD cooldown check. On success it sets the HUD
	/// cooldown, plays the clip if one exists and sets UpdateTime to the clip length plus
	/// Pet_DelayTime. It then sets SKILL, consumes mana and, for the combo, tells ComboSkillManager
	/// it was used. Any number other than 1, 2 or 3, or SKILLABLE being false, returns false.
	/// </summary>
	public override bool useSkill(int in_skillNum)
	{
		DelegateFunc_skill skillUse = new DelegateFunc_skill(
			(string in_ani, SkillData in_data, int in_skilNum) =>
			{
				if( in_data == null )
				{
					return false;
				}
				
				if( NOW_MP < in_data.useMana )
				{	//발동조건 불만족
					return false;
				}
				
				if( hud == null )
				{
					return false;
				}
				
				if( in_skilNum != 3 && hud.isSK_CoolTime (in_skilNum ) )
				{
					return false;
				}
				
				int coltValue = 1;
				coltValue = in_data.coolTime ;
				
				hud.setCoolTime( in_skilNum, coltValue );
				
				float playLength = 0.0f;

				if( agent.animation.GetClip(in_ani) != null )
				{
					playAni(in_ani,false);
					playLength = agent.animation[in_ani].length ;	//타이머 등록
				}
				
				UpdateTime = ColGlobal.Pet_DelayTime + playLength;
				
				SKILL = true;
				
				MANA_ZeroCheck(in_data.useMana);
				
				if( in_skilNum == 3  )
				{//콤보스킬 발동
					Singleton<ComboSkillManager>.Instance.FinishUseSkill();
				}
				return true;
			});
		
		
		if(SKILLABLE)
		{	//스킬타입 설정
			
			bool success = false;
			
			switch(in_skillNum)
			{
			case 1:
				success = skillUse(str_SK1_ANI,SK1,in_skillNum);break;
				
			case 2:
				success = skillUse(str_SK2_ANI,SK2,in_skillNum);break;
				
			case 3:
				success = skillUse(str_SKCOMBO_ANI,SK_COMBO,in_skillNum);break;
			}
			
			return success;
		}
		
		return false;
	}
	
	public override int get_attMin()
	{
		return ATTMin;
	}
	
	public override int get_attMax()
	{
		return ATTMax;
	}
	
	/// <summary>
	/// Defence and evasion are capped at MAX_DEF and MAX_AGI when read, while the raw values stay
	/// in DFF and Agi.
	/// </summary>
	public override float get_defence()
	{
		return Mathf.Min(MAX_DEF,DFF);
	}
	
	/// <summary>
	/// Returns 1 when no job data has been set.
	/// </summary>
	public override int get_Capa()
	{
		if( J_Stat == null )
		{
			return 1;
		}
		return J_Stat.JT_Capa;
	}
	
	public override float get_ACC()
	{
		return Acc;
	}
	public override float get_AGI()
	{
		return Mathf.Min(MAX_AGI,Agi);
	}
	
	/// <summary>
	/// An empty slot, or a number other than 1 or 2, falls back to the default hit effect;
	/// get_AttCastEff does the same.
	/// </summary>
	public override GameObject get_AttExplosionEff(int in_attNum)
	{
		GameObject reVal = null;
		
		switch(in_attNum)
		{
		case 1: reVal = AK1_EFF; break;
		case 2: reVal = AK2_EFF; break;
		}
		
		if( reVal == null )
		{
			reVal = get_EFF_Default_Hit();
		}
		
		return reVal;
	}
	
	public override GameObject get_AttCastEff(int in_attNum)
	{
		GameObject reVal = null;

		switch(in_attNum)
		{
		case 1: reVal = AK1; break;
		case 2: reVal = AK2; break;
		}
		
		if( reVal == null )
		{
			reVal = get_EFF_Default_Hit();
		}
		
		return reVal;
	}
	
	public override void set_AttCastEff(int in_attNum,GameObject in_obj)
	{
		switch(in_attNum)
		{
		case 1: AK1 = in_obj; break;
		case 2: AK2 = in_obj; break;
		}
	}
	
	public override void set_AttExplosionEff(int in_attNum,GameObject in_obj)
	{
		switch(in_attNum)
		{
		case 1: AK1_EFF = in_obj; break;
		case 2: AK2_EFF = in_obj; break;
		}
	}
	
	
	public override SkillData get_SkillData(Define.SKILL_TYPE in_skType)
	{
		SkillData findData = null;
		
		switch(in_skType)
		{
		case Define.SKILL_TYPE.SK_1 : findData = SK1; break;
		case Define.SKILL_TYPE.SK_2 : findData = SK2; break;
		case Define.SKILL_TYPE.SK_P : findData = Passive; break;
		case Define.SKILL_TYPE.SK_COMBO : findData = SK_COMBO; break;
		}
		
		return findData;
	}
	
	public override int get_MoveVelocity()
	{
		return Define.Define.i_player_speed;
	}
	
	/// <summary>
	/// Keeps the result of Clone on the passed JobData; initSkillData, initEffectLoad and the stat
	/// code read J_Stat afterwards.
	/// </summary>
	public void setCRTData(object in_data)
	{
		JobData in_Jo_data = in_data as JobData;
		
		J_Stat = in_Jo_data.Clone();
	}
	
	public override void initEffectLoad()
	{
		base.initEffectLoad();
		
		if( J_Stat == null )
		{
			return;
		}
		
		set_skillEff(J_Stat.acSkill1,J_Stat.acSkill2,0,J_Stat.paSkill);
	}
	
	public override Skill getSkill()
	{
		return sk;
	}
	public override Vector3 get_UI_Bar_Pos()
	{
		if(J_Stat == null)
		{
			return Vector3.zero;
		}
		
		string posString = J_Stat.JT_Hpbar;

		return get_str_UI_Pos_to_Vec3(posString);
	}
	
	/// <summary>
	/// Divides the table radius by the x scale, so a radius of 1.5 on an object scaled by 2 sets
	/// agent.radius to 0.75; Tbl_agentR keeps the unscaled table value.
	/// </summary>
	public override void initAgentRadius()
	{
		if(J_Stat == null)
		{
			return ;
		}
		
		AgentRadius = J_Stat.JT_Radius / this.transform.localScale.x;
		Tbl_agentR = J_Stat.JT_Radius;
		
		agent.radius = AgentRadius ;
	}
	
	public override bool isRunState()
	{
		return STATE == Player_STATE.Run ? true : false;
	}
	
	public override int getSTATE()
	{
		return (int)STATE;
	}
	
	/// <summary>
	/// Adds the combo's index to m_SK_List only once, which lets AttackUpdate detect it and pick it
	/// randomly as skill 3.
	/// </summary>
	public void setSK_COMBO(SkillData in_SK_COMBO)
	{
		SK_COMBO = in_SK_COMBO;
		
		if( !m_SK_List.Contains(in_SK_COMBO.index) )
		{
			m_SK_List.Add(in_SK_COMBO.index);
		}
	}
	
	/// <summary>
	/// List.Remove drops only the first matching id and does nothing if it is absent.
	/// </summary>
	public void removeSK_List(int idx)
	{
		m_SK_List.Remove(idx);
	}
}
