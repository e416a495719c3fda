/*
 * Dungeon combo skill button that also serves as a SkillBtnPlay entry for the skill reservation
 * manager. SkillUse queues it with that manager, and startSkillAct runs the gates and fires the
 * skill. When it fires it updates DungeonGlobal's UsingSkill, Cool, Linker and L_Skillname, which
 * other skill buttons share. startReserve, UpdateReserveState and endReserve drive the reservation
 * blink and queue number. SetData must run before startSkillAct or isUsePossible, because both
 * read SK.
 */
using UnityEngine;
using GameUtils;
using Define;
public class ComboSkillSlot : MonoBehaviour,SkillBtnPlay
{
	/// <summary>
	/// Holds the most recently awakened instance.
	/// </summary>
	public static ComboSkillSlot slot;
	public BlinkSprite reserveImage;
	public MoveSprite skillReserveObj;
	UILabel lbReserveCount;
	bool isReservated;
	
	readonly string str_SK_COMBO = "09";
	
	SkillData SK;
	/// <summary>
	/// Counts presses on this slot while it is the current skill. A value of 1 makes the next press
	/// fire the combo name instead of the slot's own.
	/// </summary>
	public int LinkerCount;

	void Awake()
	{
		slot = this;

		// The label is found by child path in Awake, so the reservation methods assume this object
		// has woken.
		lbReserveCount = transform.FindChild("ReserveImage/lbReserveCount").GetComponent<UILabel>();
		lbReserveCount.text = string.Empty;
	}

	public void startSkillAct()
	{
		if( DungeonGlobal.P_CTR == null || DungeonGlobal.Player == null )
			return;

		// Each early return here leaves all shared state unchanged.
		if( CoolTimeManager.is_G_CoolTime(Define.G_COOL_TIME_TYPE.MY_TEAM ) == true )
		{
			return;
		}

		if( gameObject.activeInHierarchy == false )
		{
			return;
		}
		
		if( DungeonGlobal.P_CTR.animation.IsPlaying( DungeonGlobal.P_CTR.str_SKCOMBO_ANI ) == true )
		{
			return;
		}

		string name = this.gameObject.name;
		if(DungeonGlobal.P_CTR.SKILLABLE)
		{
			UISprite L_Async = transform.GetComponent<UISprite>();
			CoolTime L_cool = transform.GetComponent<CoolTime>();
				// A fill of exactly 1 is required, together with no other button currently active.
				if(L_Async.fillAmount==1 && !DungeonGlobal.BTN_ACTIVE){
					bool isCanUse = false;
					CreatureBase L_crt = DungeonGlobal.P_CTR.getTARGET_CRT();
					float L_dist = 0;
					if( L_crt != null ){
						L_dist = InGameFunc.get_crtDist(DungeonGlobal.P_CTR,L_crt);
					}

					// Self, party and low-HP targeting skip the range checks. Otherwise the player
					// must be attacking or have a target within skillDist. For example, with
					// skillDist 5, a target at 3 passes and a target at 6 passes only while
					// attacking.
					TARGETING L_target = (TARGETING)SK.SkillEffDic[SkillData.SK_EFF_NUM.SK1].Target;
					if(L_target == TARGETING.MINE || L_target == TARGETING.PARTY || L_target == TARGETING.HPLESS )
					{
						isCanUse = true;
					}
					else if( DungeonGlobal.P_CTR.STATE == Player_STATE.Attack )
					{
						isCanUse = true;
					}
					else if( DungeonGlobal.P_CTR.isTARGET_null() == false &&
					         L_dist <= SK.skillDist )
					{
						isCanUse = true;
					}

					if( !DungeonGlobal.P_CTR.SKILL && isCanUse)
					{
						// BTN_ACTIVE is set before any branch, and BTN_ActiveDelay is then called
						// on ComboSkillManager.
						DungeonGlobal.BTN_ACTIVE=true;
						ComboSkillManager.Instance.BTN_ActiveDelay();
						// Switching to another slot restores the previous skill's sprite name and
						// its stored cooldown if its link count was non-zero, and then installs
						// this slot as the current skill.
						if( L_Async != DungeonGlobal.UsingSkill ) {

							LinkerCount = 0;
							if( DungeonGlobal.UsingSkill != null && DungeonGlobal.Linker.LinkerCount!=0 ){
								DungeonGlobal.Linker.LinkerCount=0;
								DungeonGlobal.UsingSkill.spriteName = DungeonGlobal.L_Skillname;
								DungeonGlobal.Cool.Delay = DungeonGlobal.Linker.ST_CoolTime;
							}
							DungeonGlobal.UsingSkill=L_Async;
							DungeonGlobal.Cool=L_cool;
							
							DungeonGlobal.Linker = transform.GetComponent<LinkSkill>(); 
							DungeonGlobal.L_Skillname = SK.name;
							L_cool.C_Target=true;
							DungeonGlobal.P_CTR.SkillName=name;
							DungeonGlobal.P_CTR.MANA_ZeroCheck(SK.useMana);
							ComboSkillManager.Instance.FinishUseSkill();
						} else if( L_Async == DungeonGlobal.UsingSkill && LinkerCount == 0 ){
							
							L_cool.C_Target=true;
							DungeonGlobal.P_CTR.SkillName=name;
							DungeonGlobal.P_CTR.MANA_ZeroCheck(SK.useMana);
							ComboSkillManager.Instance.FinishUseSkill();
						} else if( L_Async == DungeonGlobal.UsingSkill && LinkerCount == 1 ){
							LinkerCount = 0;
							
							L_cool.C_Target=true;
							// On the linked press the player gets the combo skill name instead of
							// this object's name, and the count returns to 0.
							DungeonGlobal.P_CTR.SkillName=str_SK_COMBO; 
							DungeonGlobal.P_CTR.MANA_ZeroCheck(SK.useMana);
							ComboSkillManager.Instance.FinishUseSkill();
						}
					}
				}
		}
	}

	void SkIcon_Change(UISprite u,string s)
	{
		u.spriteName = s;
		// The "Back" child gets the same sprite so both layers match.
		u.transform.FindChild("Back").GetComponent<UISprite>().spriteName = s;
	}

	public void endReserve()
	{
		isReservated = false;
		if( reserveImage != null ){
			reserveImage.blinkStop();
		}
		
		lbReserveCount.text = string.Empty;
	}

	public void startReserve(Vector3 in_targetPos,DF_callBack in_func)
	{
		isReservated = true;
		if( skillReserveObj != null ){
			// The reserve sprite is moved toward in_targetPos with a 0.7 argument, and in_func is
			// passed on to moveStart.
			skillReserveObj.moveStart( in_targetPos , 0.7f ,in_func );
		}

		if( reserveImage != null ){
			reserveImage.blinkStart();
		}
	}

	public bool IsReservated()
	{
		return isReservated;
	}
	public bool isReservePossible()
	{
		if( DungeonGlobal.P_CTR == null ){
			return false;
		}

		if( DungeonGlobal.P_CTR.DEAD == true ){
			return false;
		}
		
		return true;
	}

	bool isManaOK(){

		if( DungeonGlobal.P_CTR == null ){
			return false;
		}

		return true;
	}

	public bool isStatePossible()
	{
		if( DungeonGlobal.P_CTR == null ){
			return false;
		}

		// Returns true only when a controller exists and isReserveCancel reports false. isManaOK
		// adds nothing beyond the null check.
		bool isCancel = DungeonGlobal.P_CTR.isReserveCancel();
		bool isMana = isManaOK();

		bool isOK = (isCancel==false && isMana==true)? true : false;
		return isOK;
	}
	
	/// <summary>
	/// Runs the same gates as startSkillAct without changing any state. It skips the
	/// active-in-hierarchy and combo-animation checks.
	/// </summary>
	public bool isUsePossible()
	{
		if( DungeonGlobal.P_CTR == null || DungeonGlobal.Player == null )
			return false;
		
		if( CoolTimeManager.is_G_CoolTime(Define.G_COOL_TIME_TYPE.MY_TEAM ) == true )
		{
			return false;
		}

		string name = this.gameObject.name;
		bool isCanUse = false;
		if(DungeonGlobal.P_CTR.SKILLABLE)
		{
			UISprite L_Async = transform.GetComponent<UISprite>();
			if(L_Async.fillAmount==1 && !DungeonGlobal.BTN_ACTIVE){
				CreatureBase L_crt = DungeonGlobal.P_CTR.getTARGET_CRT();
				float L_dist = 0;
				if( L_crt != null ){
					L_dist = InGameFunc.get_crtDist(DungeonGlobal.P_CTR,L_crt);
				}
				
				TARGETING L_target = (TARGETING)SK.SkillEffDic[SkillData.SK_EFF_NUM.SK1].Target;
				if(L_target == TARGETING.MINE || L_target == TARGETING.PARTY || L_target == TARGETING.HPLESS )
				{
					isCanUse = true;
				}
				else if( DungeonGlobal.P_CTR.STATE == Player_STATE.Attack )
				{
					isCanUse = true;
				}
				else if( DungeonGlobal.P_CTR.isTARGET_null() == false &&
				        L_dist <= SK.skillDist )
				{
					isCanUse = true;
				}
			}
		}

		bool isOK = (!DungeonGlobal.P_CTR.SKILL && isCanUse)? true : false;
		return isOK;
	}
	public string getIconName()
	{
		return InGameFunc.getObjSpriteName( gameObject );
	}
	public UIAtlas getIconAtlas()
	{
		return InGameFunc.getObjSpriteAtlas( gameObject );
	}
	public CreatureBase getCRT()
	{
		return DungeonGlobal.P_CTR;
	}
	public SkillData getSKData()
	{
		return SK;
	}
	public void enableComboskillable (bool b){

	}

	public void SkillUse()
	{
		if( DungeonGlobal.D_GLOBAL != null && DungeonGlobal.D_GLOBAL.skillReservatinManager != null ){
			DungeonGlobal.D_GLOBAL.skillReservatinManager.addBtnPlay(this);
		}
	}
	public void SetData(SkillData in_SK)
	{
		SK = in_SK;
		SkIcon_Change(transform.GetComponent<UISprite>(),SK.icon);
	}
	public void UpdateReserveState( int idx )
	{
		// The zero-based queue position is shown one-based, so 0 becomes "1".
		lbReserveCount.text = (idx+1) +string.Empty;
	}
}
