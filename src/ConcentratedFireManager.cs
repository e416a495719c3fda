/*
 * Runs the concentrated-fire skill. startSkillAct checks the state-error UI and the cooldowns,
 * starts the my-team global cooldown, marks every monster with the possible effect, shows the
 * ready timer and slows time for CF_TIME_LEN seconds. During that window Update waits for a mouse
 * release over a Monster-tagged collider and passes that creature to
 * DungeonGlobal.P_CTR.ConcentratedFireStart. If that succeeds, the window ends early, the
 * CD_Concen cooldown starts and the selection UI is spawned. The current target lives in a static
 * field shared with setConcentratedFireTarget. The SkillBtnPlay methods let the skill reservation
 * manager queue the button.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// 집중화력
// - 던전 시간 느려짐.
// - 몬스터 타겟 체크시 대상 몬스터 EFF 표시. & 해제
// - 쿨 타임 시작.

/////////////////////////////////////////////////////
public class ConcentratedFireManager : EffectMaker , SkillBtnPlay
{
	public EffObjData EFF_Concentrated_Fire;
	public EffObjData EFF_CFPossible;
	
	/// <summary>
	/// Passed to DunBuTime.setTimeScale for the selection window. CF_TIME_LEN is both the coroutine
	/// wait and, through Start, the ready timer's length.
	/// </summary>
	public float CF_TIME_SCALE = 0.3f;
	public float CF_TIME_LEN = 1.0f;
	public EffectToggleBtn effToggleBtn;

	public GCD_Concen     gcd_Concen;
	public CD_Concen      cd_Concen;

	public GameObject SelectShowUI;	
	public GameObject MainUI;
	
	public GameObject StateErrorUI;

	public CF_ReadyTime readyTime;

	UILabel lbReserveCount;
	
	/// <summary>
	/// Static, so setConcentratedFireTarget and getConcentratedFireTarget work without an instance.
	/// </summary>
	static CreatureDun	m_crtConcentratedFireTarget = null ;

	/// <summary>
	/// Set in Awake and cleared in OnDestroy. The static target setter uses it to reach
	/// end_Concentrated.
	/// </summary>
	public static ConcentratedFireManager instance ;
	
	/// <summary>
	/// True only from delayStartSetting until stopDelay, and it gates the click check in Update.
	/// </summary>
	bool	                m_bIsDelayTime ;
	CoolTimeManager         m_coolTimeManager;

	BlinkSprite reserveImage;
	MoveSprite	skillReserveObj;

	void Awake()
	{
		instance = this;
		if ( effToggleBtn != null )
		{
			Transform findImage = effToggleBtn.transform.FindChild("ReserveImage");
			if ( findImage != null )
			{
				reserveImage = findImage.GetComponent<BlinkSprite>() ;
				if ( reserveImage != null )
				{
					reserveImage.blinkStop();
				}
			}
			
			Transform findObj = effToggleBtn.transform.FindChild("MoveSprite");
			if ( findObj != null )
			{
				skillReserveObj = findObj.GetComponent<MoveSprite>();
			}
			
			
			// Label under ReserveImage that shows the reservation slot number. It is cleared here,
			// in endReserve, and set by UpdateReserveState.
			lbReserveCount  = effToggleBtn.transform.FindChild("ReserveImage/lbReserveCount").GetComponent<UILabel>();
			if ( lbReserveCount != null )
			{
				lbReserveCount.text = string.Empty;
			}
		}
	}

	void Start()
	{
		if ( DungeonGlobal.D_GLOBAL != null )
		{
			m_coolTimeManager = DungeonGlobal.D_GLOBAL.coolTimeManager;
		}
		
		if ( readyTime != null )
		{
			readyTime.setCoolTime(CF_TIME_LEN);
		}
	}
	void OnDestroy() 
	{
		instance = null ;
	}
	
	public void delay_Time_CF()
	{  
		// Queues the button only after the dungeon has started. The reservation manager then
		// drives startReserve, endReserve and the checks below.
		if ( DungeonGlobal.D_GLOBAL != null && Global.Dungeon_Start )
		{
			if ( DungeonGlobal.D_GLOBAL.skillReservatinManager != null )
			{	
				DungeonGlobal.D_GLOBAL.skillReservatinManager.addBtnPlay(this);	
			}
		}
	}
	// skillReservationManager에서 쓰는 함수.
	public void endReserve()
	{
		if ( reserveImage != null )
		{
			reserveImage.blinkStop();
		}
		lbReserveCount.text = string.Empty;
	}
	
	public void startReserve(Vector3 in_targetPos , DF_callBack in_func)
	{
		if ( skillReserveObj != null )
		{
			// Moves the MoveSprite toward in_targetPos and hands in_func to the move as its
			// callback.
			skillReserveObj.moveStart(in_targetPos , 0.7f , in_func);
		}
		
		if( reserveImage != null )
		{
			reserveImage.blinkStart();
		}
	}
	
	public bool isReservePossible()
	{
		return true;
	}
	
	public bool	isStatePossible()
	{
		return true;
	}
	
	/// <summary>
	/// Uses the same gates as startSkillAct, in the same order, but never releases an existing
	/// target.
	/// </summary>
	public bool	isUsePossible()
	{
		if ( StateErrorUI != null  )
		{
			if( StateErrorUI.activeInHierarchy )
			{
				return false;
			}
		}
		
		if ( cd_Concen != null )
		{
			if ( cd_Concen.is_Useable() == false )
			{
				return false;
			}
		}
		
		if ( CoolTimeManager.is_G_CoolTime(Define.G_COOL_TIME_TYPE.MY_TEAM) )
		{
			return false;
		}
		
		return true ;
	}
	
	public string getIconName()
	{
		if ( effToggleBtn == null )
		{
			return string.Empty;
		}
		
		string retStr = InGameFunc.getObjSpriteName( effToggleBtn.gameObject );
		return retStr ;
	}
	
	
	public UIAtlas getIconAtlas()
	{
		if ( effToggleBtn == null )
		{
			return null;
		}
		
		UIAtlas retAtlas = InGameFunc.getObjSpriteAtlas( effToggleBtn.gameObject ) ;
		return retAtlas ;
	}

	public CreatureBase	getCRT()
	{
		return null;
	}

	void startReadyTime()
	{
		if ( readyTime != null )
		{
			readyTime.gameObject.SetActive(true);
			readyTime.startCoolTimeDo();
		}		
	}

	/// <summary>
	/// Only hides the timer object. It does not stop the running cooldown.
	/// </summary>
	void endReadyTime()
	{
		if ( readyTime != null )
		{
			readyTime.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// 집중화력 이펙트 뿌리기
	/// </summary>
	public GameObject addConcentratedFireEff(CreatureBase in_crt)
	{
		if ( in_crt == null )
		{
			return null;
		}

		if ( in_crt.agent == null )
		{
			return null;
		}

		if ( EFF_Concentrated_Fire == null )
		{
			return null;
		}

		if ( EFF_Concentrated_Fire.effObj == null )
		{
			return null;
		}
		
		GameObject    makeObj = null ;
		// The effect is parented to the hit transform and its local position zeroed, so it sits at
		// that transform's origin. If makeEffect returns false, makeObj is returned as makeEffect
		// left it.
		if ( makeEffect(ref makeObj ,
		                EFF_Concentrated_Fire.effObj , 
		  in_crt.get_effPos(EFF_Concentrated_Fire.effPos) , 
		                in_crt.agent.transform.rotation ) == true )
		{
			makeObj.transform.parent = in_crt.getHitTrans();
			makeObj.transform.localPosition = Vector3.zero ;
		}
		
		return makeObj ;
	}
	
	/// <summary>
	/// 크리티컬 포인트 발생 이펙트 뿌리기
	/// </summary>
	public GameObject addCD_PossibleEff(CreatureBase in_crt)
	{
		if ( in_crt == null )
		{
			return null;
		}
		
		if ( in_crt.agent == null )
		{
			return null;
		}

		if ( EFF_CFPossible == null )
		{
			return null;
		}

		if ( EFF_CFPossible.effObj == null )
		{
			return null;
		}

		GameObject    makeObj = null ;
		if ( makeEffect(ref makeObj , 
		                EFF_CFPossible.effObj , 
		                in_crt.get_effPos(EFF_CFPossible.effPos) , 
		                in_crt.agent.transform.rotation ) == true )
		{
			// Unlike the concentrated-fire effect, this one keeps the world position from
			// get_effPos and only follows the agent.
			makeObj.transform.parent = in_crt.agent.transform ;
		}

		return makeObj ;
	}

	/// <summary>
	/// Cases: with target A stored, passing B releases A, stores B and returns true. Passing A
	/// again releases A and returns false without reassigning the field. Passing null stores null,
	/// tells the instance to end and returns true. With nothing stored, any argument is stored
	/// directly.
	/// </summary>
	public static  bool setConcentratedFireTarget(CreatureDun in_crt)
	{
		if ( m_crtConcentratedFireTarget != null && in_crt != null )
		{
			if ( in_crt != m_crtConcentratedFireTarget )
			{
				// 이전에 설정된 적 타겟을 돌린다.
				m_crtConcentratedFireTarget.releaseConcentratedFire();
			}
			else
			{
				m_crtConcentratedFireTarget.releaseConcentratedFire();
				
				return false ;
			}
		}
		
		
		m_crtConcentratedFireTarget = in_crt ;
		
		if ( in_crt == null )
		{
			// 엔드 할것.
			if ( instance != null )
			{
				instance.end_Concentrated();
			}
		}
		
		return true ;
	}
	
	public static CreatureDun getConcentratedFireTarget()
	{
		return m_crtConcentratedFireTarget ;
	}

	public void end_Concentrated()
	{
		if ( effToggleBtn != null )
		{
			effToggleBtn.setEffActive(false);
		}
	}
	
	/// <summary>
	/// A press while a target exists releases that target instead of starting a new selection.
	/// </summary>
	public void startSkillAct()
	{
		if ( StateErrorUI != null )
		{
			if ( StateErrorUI.activeInHierarchy )
			{
				return ;
			}
		}
		
		CreatureDun findTarget = getConcentratedFireTarget();
		if ( findTarget != null )
		{
			findTarget.releaseConcentratedFire();
			return ;
		}		
		
		if ( cd_Concen != null )
		{
			if ( cd_Concen.is_Useable() == false )
			{
				return ;
			}
		}
		
		if ( CoolTimeManager.is_G_CoolTime(Define.G_COOL_TIME_TYPE.MY_TEAM) )
		{
			return ;
		}
		
		// The global cooldown starts before the effects and the timer, so is_G_CoolTime is already
		// true during the selection window.
		if ( m_coolTimeManager != null )
		{
			m_coolTimeManager.startGlobalCoolTime(Define.G_COOL_TIME_TYPE.MY_TEAM);
		}
		
		make_CD_Possible();
		startReadyTime();
		delayStartSetting()	;
	}
	
	void delayStartSetting()
	{
		m_bIsDelayTime = true ;

		// Started by name so delayCancel can stop it with StopCoroutine by name. Unity only stops
		// coroutines that were started by string this way.
		StartCoroutine("delayTimer") ;
		
		DunBuTime.setTimeScale(CF_TIME_SCALE , false);
	}
	
	/// <summary>
	/// Runs stopDelay when nobody picked a target in time. In that case CD_Concen is not started
	/// here.
	/// </summary>
	IEnumerator delayTimer()
	{
		yield return new WaitForSeconds(CF_TIME_LEN);
		stopDelay();
	}

	public void delayCancel()
	{
		// 진행중이던 delayTimer 취소.
		StopCoroutine("delayTimer");
		stopDelay();

		// 쿨타임 종료, 쿨타임 시작.
		if ( gcd_Concen != null )
		{
			gcd_Concen.finishCoolTime();
		}
		
		if ( cd_Concen != null )
		{
			cd_Concen.startCoolTime();
		}
	}

	void stopDelay()
	{
		// Hands the time scale back to DungeonGlobal.updateTimeScale, then clears the window flag,
		// the possible effects and the ready timer.
		DungeonGlobal.updateTimeScale();
		
		m_bIsDelayTime = false ;
		
		del_CD_Possible();
		
		endReadyTime();
	}

	void make_CD_Possible()
	{
		// Applied to every monster through monstersForEach. Creatures without CreatureDun are
		// skipped.
		DF_crtDo makeFunc = new DF_crtDo( ( CreatureBase in_crt ) =>
		{
			if ( in_crt != null )
			{
				CreatureDun dunCrt = in_crt.GetComponent<CreatureDun>();
				if ( dunCrt != null )
				{
					dunCrt.makeCD_PossibleEff();
				}
			}
		} );
		
		DungeonGlobal.monstersForEach(makeFunc);
	}

	void del_CD_Possible()
	{
		DF_crtDo delFunc = new DF_crtDo( ( CreatureBase in_crt ) =>
		{
			if ( in_crt != null )
			{
				CreatureDun dunCrt = in_crt.GetComponent<CreatureDun>();
				if ( dunCrt != null )
				{
					dunCrt.delCD_PossibleEff();
				}
			}
		} );
		
		DungeonGlobal.monstersForEach(delFunc);
	}

	
    // Update is called once per frame
    void Update()
    {
		// Fires on release of the primary mouse button and only during the selection window. It
		// raycasts from Camera.main.
		if ( m_bIsDelayTime && Input.GetMouseButtonUp(0) )
		{
			RaycastHit hit;
		    Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

		    if ( Physics.Raycast(ray,  out hit ) ) 
		    {
				if ( hit.collider.CompareTag("Monster") )
				{
					GameObject	obj = hit.transform.gameObject ;
					if ( obj == null )
					{
						return ;
					}
					
					CreatureDun dunCrt = obj.GetComponent<CreatureDun>();
					if ( dunCrt == null )
					{
						return ;
					}
				
					
					if ( DungeonGlobal.P_CTR == null )
					{
						return ;
					}
					
					// If the player controller refuses the target, nothing changes and the window
					// keeps running.
					if ( DungeonGlobal.P_CTR.ConcentratedFireStart(dunCrt) == false )
					{
						return ;
					}

					// Ends the slow window early and starts this skill's cooldown before the
					// button effect and UI are shown.
					delayCancel();
					
					if ( effToggleBtn != null )
					{
						effToggleBtn.setEffActive(true);
					}
					
					targetSelect_UI_Show();
				}
			 }
		}
    }
	
	void targetSelect_UI_Show()
	{
		if( MainUI == null || SelectShowUI == null )
		{
			return ;
		}
		
		// Spawns a copy of SelectShowUI under MainUI. It resets scale to 1 and copies the prefab's
		// local position so the copy sits where the prefab places it.
		GameObject	makeObj = (GameObject)Instantiate( SelectShowUI , MainUI.transform.position , MainUI.transform.rotation ) ;
		if ( makeObj == null )
		{
			return ;
		}
		
		makeObj.transform.parent = MainUI.transform ;
		makeObj.transform.localScale = new Vector3(1,1,1);
		makeObj.transform.localPosition = SelectShowUI.transform.localPosition ;
	}

	public void setStateChange( bool in_isStateError )
	{
		if ( StateErrorUI == null )
		{
			return ;
		}
		
		// Acts only on a real change. Entering the error state also releases any current target.
		if ( StateErrorUI.activeInHierarchy != in_isStateError )
		{
			StateErrorUI.SetActive(in_isStateError);
		
			if ( in_isStateError == true )
			{
				// 집중화력 설정된것 취소.
				CreatureDun findTarget = getConcentratedFireTarget();
				if ( findTarget != null )
				{
					findTarget.releaseConcentratedFire();
				}
			}
		}
	}

	public SkillData getSKData(){
		return null;
	}
	
	public void enableComboskillable(bool b)
	{
		
	}
	
	public void UpdateReserveState(int idx) // 현재 예약된 스킬이 몇번인지 표시
	{
		// idx is shown one-based, so idx 0 displays "1".
		lbReserveCount.text = (idx+1)+"" ; 
	}
}
