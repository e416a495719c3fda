/*
 * A PVP creature built on CreatureBase that takes its UI, camera, effect prefabs, cooldown manager
 * and team HP pools from the shared ColGlobal.Col_Global instance instead of per-scene objects.
 * Team membership comes from the GameObject tag: "Pet" is the player's side and any other tag is
 * the enemy side, which sets aura color, MP bar visibility and which global cooldown a skill
 * starts. runUpdate_state and IdleUpdate move the creature between run, idle and attack states.
 * escapeProc and the DistanceCheck coroutine handle a timed evasion run away from the target.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Define;

public class CreatureCol : CreatureBase {
	public delegate void DelegateFunc_2float_int(float in_f_val1, float in_i_val2, int in_i_val);

	public PVPHUD hud;
	public PVP_InfoData pInfoData;
	protected List<int> m_SK_List;
	bool m_bIsUserTeam;
	bool m_bIsFirstReachCheck;
	bool m_bIsFirstRun;

	/// <summary>
	/// Before the first update, the UI bar and the anger aura are created hidden and target
	/// searching is turned on; the aura is blue for the "Pet" side and red otherwise.
	/// </summary>
	protected override void Start () {
		base.Start();

		//UI_BAR는 Start에서 초기화하면 Awake때(consturct)에 만들었다가 Start때(Init때) 활성화하는, 굳이 돌리지 않아도 되는 작업을 돌리게 된다.
		//(만약 롤백 등의 일로 Start에서 초기화할 경우엔 비활성화도 Start에서 처리하게 만들어주길 바란다.)
		if(UI_BAR != null)
		{
			// The bar stays hidden until update_UI_Data first runs and reactivates it.
			set_UI_BAR_active(false);
		}

		ANGRY_TYPE m_angEffType = ANGRY_TYPE.RED;
		if(isMyTeam() == true)
		{
			init_myTeam_HP_bar();
			m_angEffType = ANGRY_TYPE.BLUE;
		}
		makeAngEffAura(m_angEffType);

		// The aura stays off until firstReachCheck turns it on when the creature first reaches its
		// position.
		if( ANG_AURA != null )
		{
			ANG_AURA.SetActive(false);
		}

		SearchingStart = true;
	}

	public bool isMyTeam()
	{
		bool bRet = gameObject.CompareTag("Pet");
		return bRet;
	}

	public override void initCoolTimeManager()
	{
		//PVP전용으로 cool타임 매니저 초기화
		if( ColGlobal.Col_Global != null )
		{
			// Both teams share the one PVP cooldown manager; if Col_Global is null, the inherited
			// manager is left unchanged.
			m_coolTimeManager = ColGlobal.Col_Global.coolTimeManager;
		}
	}

	/// <summary>
	/// 자기 팀의 글로벌 쿨타임 중인지 확인합니다.
	/// </summary>
	public bool is_G_CoolTime()
	{
		G_COOL_TIME_TYPE in_Gtype = get_G_CoolType();
		bool bRet = CoolTimeManager.is_G_CoolTime(in_Gtype);
		return bRet;
	}

	public G_COOL_TIME_TYPE get_G_CoolType()
	{
		G_COOL_TIME_TYPE in_Gtype = G_COOL_TIME_TYPE.ENEMY_TEAM;
		if(isMyTeam())
		{
			in_Gtype = G_COOL_TIME_TYPE.MY_TEAM;
		}
		return in_Gtype;
	}

	public override void playAni(string in_aniName, bool in_isCross)
	{
		//스킬류 애니메이션이 호출될 경우에 글로벌 쿨타임 시작
		if( isSkillAni(in_aniName) == true )
		{
			G_COOL_TIME_TYPE in_Gtype = get_G_CoolType();

			if( m_coolTimeManager!=null )
			{
				m_coolTimeManager.startGlobalCoolTime(in_Gtype);
			}
		}

		base.playAni(in_aniName,in_isCross);
	}

	public virtual bool useSkill(int in_skillNum)
	{
		return true;
	}

	protected override void initUI_BAR()
	{
		base.initUI_BAR();

		// Enemy MP bars are hidden, and update_UI_Data also refreshes MP only for the player's
		// side.
		if( isMyTeam() == false && MP != null )
		{
			MP.gameObject.SetActive(false);
		}
	}

	public override int waitBuffTime(int in_index=0)
	{
		return get_waitTime(in_index).Value;
	}

	public byte getInfoType()
	{
		// Returns 0 when no info data is assigned.
		if(pInfoData == null) return 0;

		return pInfoData.Type;
	}

	public override UISprite get_battMsg()
	{
		return ColGlobal.Col_Global.BATTLEMESSAGE;
	}
	public override UnityEngine.Camera get_Camera()
	{
		return ColGlobal.GUICamera;
	}
	public override GameObject get_UI ()
	{
		return ColGlobal.PVPUI;
	}
	public override UILabel getUILabel(int in_num)
	{
		if(ColGlobal.Col_Global.PVPLabels == null) return null;
		// An index at or beyond the label count returns null instead of throwing.
		if(in_num >= ColGlobal.Col_Global.PVPLabels.Count) return null;

		return ColGlobal.Col_Global.PVPLabels[in_num];
	}

	public override GameObject get_EFF_Default_Hit()
	{
		return ColGlobal.Col_Global.Default_Hit_EFF;
	}
	public override GameObject get_EFF_AngryAura(ANGRY_TYPE in_type)
	{
		if (in_type == ANGRY_TYPE.RED)
			return ColGlobal.Col_Global.EFF_AngryAura_red;
		else
			return ColGlobal.Col_Global.EFF_AngryAura_blue;
	}

	/// <summary>
	/// Damage goes to the team HP pool on Col_Global, chosen by the agent's tag rather than this
	/// object's tag; a dead creature adds nothing.
	/// </summary>
	public void TeamDamage(int damage) 
	{
		if(DEAD == false)
		{
			if(agent.CompareTag("Pet"))
			{
				ColGlobal.Col_Global.P_NOW_HP -= damage;
			}
			else 
			{
				ColGlobal.Col_Global.E_NOW_HP -= damage;
			}
		}
	}
	
	
	/// <summary>
	/// Any tag that differs from this object's own tag counts as the enemy.
	/// </summary>
	public override bool isEnemyTeam(string in_tag)
	{
		if( gameObject.CompareTag(in_tag)==true )
		{
			return false;
		}

		return true;
	}
	
	public override bool isMyTeam(string in_tag)
	{
		if( gameObject.CompareTag(in_tag)==true )
		{
			return true;
		}
		
		return false;
	}

	//This Func is Only Called In PVP
	public bool isUserTeam
	{
		get{ return m_bIsUserTeam; }
		set{ m_bIsUserTeam = value; }
	}

	public bool IsFirstReachCheck
	{
		get{ return m_bIsFirstReachCheck; }
		set{ m_bIsFirstReachCheck = value; }
	}

	protected void firstReachCheck()
	{
		// Both flags must be set, and runUpdate_state sets m_bIsFirstRun only while a reach check
		// is pending, so this fires on the first idle update after a run. It turns the aura on and
		// calls ReachFirstPos once, then clears the pending check.
		if( IsFirstReachCheck && m_bIsFirstRun )
		{
			//도착하면 분노의 아우라를 켬
			if( ANG_AURA != null && ANG_AURA.activeInHierarchy == false )
			{
				ANG_AURA.SetActive(true);
			}
			IsFirstReachCheck = false;
			ColGlobal.ReachFirstPos();
		}
	}

	protected override void init_Range()
	{
		base.init_Range();

		// Summoned creatures show their Range object after the base setup.
		if(bIs_Summoned == true)
		{
			Range.SetActive(true);
		}
	}

	protected void IdleUpdate()
	{
		// The reach check runs before target processing so the aura and ReachFirstPos happen even
		// if the creature attacks on this same update.
		firstReachCheck();

		if(agent.enabled == true)
		{
			IdleAniUpdate();
		}

		if(is_targetPossible())
		{
			targetProc();
		}

		//SearchingStart가 false이면 자기 진형으로 돌아가야하니까 continue
		if(SearchingStart && !isTARGET_null())
		{
			// The creature switches to attack only when the target has a CreatureBase and is
			// alive; a missing object or component is logged and the creature stays idle.
			GameObject targetObj = getTARGET();
			if(targetObj != null){
				CreatureBase targetCRT = targetObj.GetComponent<CreatureBase>();
				if(targetCRT != null){
					//죽은놈은 타겟팅안함
					if(targetCRT.DEAD == false)
					{
						setSTATE_ATTACK();
					}
				}
				else
				{
					GameUtils.GameDebug.Log("PVP Debug = targetCRT is null", this.gameObject);
				}
			}
			else
			{
				GameUtils.GameDebug.Log("PVP Debug = targetObj is null", this.gameObject);
			}
		}
	}

	public override void TargetMe_Null()
	{
		ColGlobal.targetNull(gameObject, this.gameObject.tag);
	}

	public override string get_sceneTag()
	{
		return "PVP";
	}

	public override float get_dontMoveAddVal()
	{
		return ColGlobal.DontMoveADDValue;
	}

	public void update_UI_Data()
	{
		if(UI_BAR != null) 
		{
			if(UI_BAR.activeInHierarchy == false)
			{
				set_UI_BAR_active(true);
			}

			int f_HP = get_Full_HP();

			// Example: NOW_HP 150 with full HP 300 gives 0.5; the rate is pushed to the bar only
			// when it differs from the bar's current value.
			float f_HP_Rate = (float)NOW_HP / (float)f_HP;
			if(HP != null && f_HP_Rate != HP.value) 
			{
				setHPRate(f_HP_Rate);
			}
			
			// MP Value
			if(MP != null && MP.gameObject.activeInHierarchy == true && isMyTeam() == true) 
			{
				float f_MP_Rate = (float)NOW_MP / (float)Max_MP;
				MP.value = f_MP_Rate;
			}
			//hud import
			if(hud != null)
			{
				hud.UpdateHP((int)NOW_HP,f_HP);
			}
		}
	}
	
	public void runUpdate_state()
	{
		if( IsFirstReachCheck && m_bIsFirstRun == false )
		{
			m_bIsFirstRun = true;
		}

		//현재 전투타입의 사정거리
		int attRange = get_attRan();
		CreatureBase enegeCrt = getTARGET_CRT();

		// When no skill is pending, an active evasion point more than i_Dist_withPos away takes
		// priority over chasing. Otherwise the creature runs toward a target beyond attack range,
		// and one within range stops and attacks.
		if(SKILL == false)
		{
			//영웅은 Run모션, 몹은 idle모션
			playAni(str_RN_ANI, true);
			UpdateTime = Define.Define.f_DefaultUpdateTime;

			//목적지까지 남은 거리가 Sb타입의 사정거리보다 크면 목적지로 가
			//타겟이 있으면
			if(isTARGET_null() == false && agent.enabled)
			{				
				//타겟이 살아 있으면
				if(enegeCrt != null && enegeCrt.DEAD == false)
				{
					////////////////회피 테스트 ////////////
					if(DISTANCE_START && Vector3.Distance(agent.transform.position, Distance_Position) > Define.Define.i_Dist_withPos)
					{
						agent.stoppingDistance = Define.Define.i_Dist_withPos;
						setDestination(Distance_Position);
					}
					else if(InGameFunc.get_crtDist(this, enegeCrt) > attRange)
					{
						setDestination(enegeCrt.transform.position);
						playAni(str_RN_ANI, true);
					}
					else
					{
						//전투로 돌입
						setStopDist(enegeCrt);
						DISTANCE_START = false;
						setSTATE_ATTACK();
					}
				}
			}
			else if(isTARGET_null())
			{
				//타겟이 없을시 Idle상태로 전환
				setSTATE_IDLE();
			}
		}
		else
		{
			// A pending skill goes straight to attack whatever the distance, and SKILL and evasion
			// are cleared first.
			if(isTARGET_null())
			{
				//타겟이 없어도 스킬이 true일 수 있으니까
				setSTATE_IDLE();
			}
			else
			{
				DISTANCE_START = false;
				SKILL = false;
				setStopDist(enegeCrt);
				setSTATE_ATTACK();	
			}
		}
	}

	public override void TemptationStart(GameObject temptation, float time, SkillData skilldata, GameObject in_eff = null)
	{
		DISTANCE_START = false;

		base.TemptationStart(temptation, time, skilldata, in_eff);
	}

	public override void insertTarget (GameObject in_target)
	{
        setTARGET(in_target);
		// A newly inserted target cancels any evasion run in progress.
		DISTANCE_START = false;
	}

	public void escapeProc()
	{
		//타겟 정보
		GameObject target = getTARGET();
		//타겟없을시 if문 탈출 (모든 판단을 했을경우 타겟이 없을 위험은 아주적다.)
		if(target == null) return;

		CreatureBase crt  = getTARGET_CRT();
		//회피확률
		if( Distance_Rate <= 100)
		{
			//공격중이 아닐 경우
			if( isAttackAniPlay() == false )
			{
				//피하는구간은 이동중이어야 하니까 true
				DISTANCE_START = true;
				//가까이 드러붙어야지 피할수 있으니까 0
				agent.stoppingDistance = 0;
				//움직일 수 없다면 회피할 수도 없지 않겠는가,,, 
				if(is_DontMove() == false && HARDEN == false)
				{
					//자신과 타겟의 현재 위치
					Vector3 pos  = agent.transform.position;
					Vector3 tpos = target.transform.position;
					//회피할 방향
					//타겟의 반대방향으로 달려
					Distance_Position = pos + (pos - tpos).normalized * (get_attRan()- InGameFunc.get_crtDist(this, crt));
					//달려
					setSTATE_RUN();
					//목적지 반영
					setDestination(Distance_Position);
				}
				//회피횟수차감, 5초뒤 회피 다시 시작하라고 체크변수 돌려줌
				StartCoroutine(DistanceCheck());				
			}
		}
		else
		{
			StartCoroutine(DistanceCheck());
		}	
	}

	/// <summary>
	/// Clears DISTANCE_CHECK, ends the evasion run after 5 seconds, and after 3 more seconds rolls
	/// a new Distance_Rate from 0 to 100, since the int overload excludes the maximum.
	/// </summary>
	IEnumerator DistanceCheck()
	{
		DISTANCE_CHECK = false;
		yield return new WaitForSeconds(5.0f);
		DISTANCE_START = false;
		yield return new WaitForSeconds(3.0f);
		Distance_Rate = Random.Range(0,101);
	}

	public override Transform getDebuffEff_Trans ()
	{
		return agent.transform;
	}

	public void AttackNormal()
	{
		DF_str func = delegate (string in_aniName) {
			playAni(in_aniName, false);

			// 애니메이션 시간만큼 딜레이 가짐
			UpdateTime = (ColGlobal.Pet_DelayTime + agent.animation[in_aniName].length) / agent.animation[in_aniName].speed;
			return;
		};

		// When a second attack clip exists, even counts play AK1 and odd counts play AK2; without
		// it AK1 is played every time.
		if( agent.animation.GetClip(str_AK2_ANI) != null )
		{
			if( (ATTCOUNT % 2) == 0 )
			{
				func(str_AK1_ANI);
			}
			else
			{
				func(str_AK2_ANI);
			}
		}
		else
		{
			func(str_AK1_ANI);
		}
		
		if(!isTARGET_null())
		{
			//전사 스킬Q의 패시브 체크			
			AttPassive();	
		}
		// The count is incremented after the clip is chosen, so a count that starts even opens
		// with AK1.
		ATTCOUNT++;
	}

	public override void makeMiss()
	{
		// The miss effect uses the prefab's own rotation rather than this creature's rotation.
		makeDmgEffect(ColGlobal.Col_Global.Miss, get_effTransform(Define.EffPos.HIT_DUMMY), ColGlobal.Col_Global.Miss.transform.rotation);
	}

	public override GameObject get_UI_Bar_orginal()
	{
		if( ColGlobal.Col_Global==null ) return null;

		return ColGlobal.Col_Global.UI_Bar_ORG;
	}

	public override string getMapName()
	{
		// Returns a readable diagnostic string in place of a map name when the global is missing.
		if( ColGlobal.Col_Global==null ) return "ColGlobal.Col_Global == null";
		
		return ColGlobal.Col_Global.getMapName();
	}
}
