/*
 * A pet skill button in the dungeon UI. It checks whether its pet can reserve or fire a skill,
 * queues itself with the dungeon's skill reservation manager, and shows the reservation state
 * through a blinking image, a moving sprite, a queue-position label and a combo-able marker. Awake
 * caches child widgets, and Start caches the sprite and cooldown on this same object. SetSkillData
 * supplies SK, without which isManaOK always fails. Firing reads this object's name, "SK1" or
 * "SK2", to pick the pet's skill, flags the pet, stacks the skill in the combo manager and starts
 * the cooldown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIPetSkill : MonoBehaviour, SkillBtnPlay {

	UISprite SKUI;
	CoolTime cooltime;
	public PETCTR Pet;
	BlinkSprite reserveImage;
	MoveSprite skillReserveObj;

	GameObject sp_comboskillAble;
	UILabel lbSkillComboP;
	UILabel lbReserveCount;

	public int Skill_Patten;

	public SkillData SK;

	// Use this for initialization
	void Awake(){

		Transform t = transform.FindChild("ReserveImage");
		if (t != null) {
			reserveImage = t.GetComponent<BlinkSprite>();

			if(reserveImage != null) {
				reserveImage.blinkStop();
			}
		} 

		Transform skObj = transform.FindChild("MoveSprite");
		if (skObj != null) {
			skillReserveObj = skObj.GetComponent<MoveSprite>();	
		}
		
		// Unlike the optional ReserveImage and MoveSprite lookups above, these children are
		// assumed to exist, and a missing one throws here.
		lbSkillComboP = transform.FindChild("lbSkillComboP").GetComponent<UILabel>();
		lbReserveCount = transform.FindChild("ReserveImage/lbReserveCount").GetComponent<UILabel>();
		lbReserveCount.text = string.Empty;
		
		sp_comboskillAble = transform.FindChild("comboskillAble").gameObject;
	}

	void Start () {
		SKUI = GetComponent<UISprite>();
		cooltime = GetComponent<CoolTime>();
	}
	
	public void SkillUse()
	{
		if( DungeonGlobal.D_GLOBAL != null && DungeonGlobal.D_GLOBAL.skillReservatinManager != null )
		{
			// Using the button only enqueues it. Nothing happens when there is no dungeon global
			// or reservation manager.
			DungeonGlobal.D_GLOBAL.skillReservatinManager.addBtnPlay(this);
		}
	}

	public void endReserve()
	{
		if (reserveImage != null) {
			reserveImage.blinkStop ();
		}

		// Clears the queue-position text written by UpdateReserveState.
		lbReserveCount.text = string.Empty;
		enableComboskillable (false);
	}

	public void setSkillReserveObjSprite(string in_name)
	{
		if(skillReserveObj != null)
		{
			skillReserveObj.setSpriteName(in_name);
		}
	}

	public void SetSkillData(SkillData in_sk){

		SK = in_sk;
		
		lbSkillComboP = transform.FindChild("lbSkillComboP").GetComponent<UILabel>();
		// Needs SK set first, since getSKData returns SK. The slot is registered with
		// ComboSkillManager only after the label is filled.
		lbSkillComboP.text = Util.IntToChar (getSKData().ST_LinkSkillP);

		Singleton<ComboSkillManager>.Instance.addSlot (this);
	}

	public void startReserve(Vector3 in_targetPos,DF_callBack in_func)
	{
		if(skillReserveObj != null)
		{
			// The sprite moves toward in_targetPos with a 0.7 value passed to moveStart along with
			// the caller's callback.
			skillReserveObj.moveStart( in_targetPos, 0.7f, in_func );
		}
		
		if (reserveImage != null) {
			reserveImage.blinkStart ();
		}
	}

	public bool isReservePossible()
	{
		if( Pet == null )
		{
			return false;
		}

		// Reservation only rejects a dead pet or too little mana. Cooldown, global cooldown and
		// range are not checked here.
		if( isManaOK() == false || Pet.DEAD )
		{
			return false;
		}

		return true;
	}

	public bool isStatePossible()
	{
		if( Pet == null )
		{
			return false;
		}

		bool exist = Pet.isReserveCancel ();

		bool isManaEnough = isManaOK ();

		// True only when the pet reports no reserve cancel and mana suffices.
		return !exist && isManaEnough ? true : false;
	}

	// 스킬 데이터를 가져온다.
	public SkillData getSKData()
	{
		return SK;
	}

	// 마나 체크
	bool isManaOK()
	{
		if(Pet == null)
		{
			return false;
		}
		bool isPossible = false;

		SkillData sk = getSKData ();
		
		if(sk == null)
		{
			return isPossible;
		}

		// NOW_MP is truncated to int and must strictly exceed the cost. With NOW_MP 30.9 and
		// useMana 30 the result is 0, so the check fails.
		isPossible = (int)Pet.NOW_MP - sk.useMana > 0 ? true : false;

		return isPossible;
	}

	// 사용할수 있는 조건 체크
	public bool isUsePossible() {

		// 글로벌 쿨타임이 돌고 있는지 체크
		if( CoolTimeManager.is_G_CoolTime( Define.G_COOL_TIME_TYPE.MY_TEAM ) )
		{
			return false;
		}

		bool isPossibleSkillUse = false;
		// SKUI is fetched in Start, so calling this before Start runs would dereference null.
		if(Pet.SKILLABLE == true && SKUI.fillAmount == 1 && !Pet.DEAD) {
			bool isRangePossible = false;
			float dist  = 0;
			// Without a target, dist stays 0, but the range branch checks the target again, so
			// that 0 never counts as in range.
			if( !Pet.isTARGET_null() )
			{
				dist = InGameFunc.get_crtDist (Pet, Pet.TARGET.GetComponent<CreatureBase> ());
			}		
			// Any name other than "SK1" or "SK2" leaves the result false. Both cases read the
			// effect keyed SK_EFF_NUM.SK1.
			switch (this.name) {
			case "SK1":
				TARGETING targetTypeSk1 = (TARGETING)Pet.SK1.SkillEffDic[SkillData.SK_EFF_NUM.SK1].Target;

				// MINE, PARTY and HPLESS targeting skip the range test. Other types need a target
				// within skillDist, so a dist of 4.5 against a skillDist of 5 passes.
				if (targetTypeSk1 == TARGETING.MINE  ||  targetTypeSk1 == TARGETING.PARTY  ||  targetTypeSk1 == TARGETING.HPLESS) {
					// 자신 타입인 경우
					isRangePossible = true;
				} else {
					// 무조건 사거리가 되어야함.
					if(!Pet.isTARGET_null()  &&  dist <= Pet.SK1.skillDist) {
						isRangePossible=true;
					}
				}					
				if(isRangePossible  &&  ((int)Pet.NOW_MP-Pet.SK1.useMana > 0)) {
					isPossibleSkillUse = true;
				}
				break;
			case "SK2":
				TARGETING targetTypeSk2 = (TARGETING)Pet.SK2.SkillEffDic[SkillData.SK_EFF_NUM.SK1].Target;
				
				if (targetTypeSk2 == TARGETING.MINE  ||  targetTypeSk2 == TARGETING.PARTY  ||  targetTypeSk2 == TARGETING.HPLESS) {
					// 자신 타입인 경우
					isRangePossible=true;
				} else {
					// 무조건 사거리가 되어야함.
					if(!Pet.isTARGET_null()  &&  dist <= Pet.SK2.skillDist) {
						isRangePossible=true;
					}
				}					
				if(isRangePossible  &&  ((int)Pet.NOW_MP-Pet.SK2.useMana > 0)) {
					isPossibleSkillUse = true;
				}
				break;
			}
		}

		return isPossibleSkillUse;
	}

	public string getIconName() {
		return InGameFunc.getObjSpriteName(this.gameObject);
	}

	public UIAtlas getIconAtlas()
	{
		return InGameFunc.getObjSpriteAtlas(this.gameObject);		
	}

	public CreatureBase getCRT() {
		return Pet;
	}

	// 스킬 사용
	public void startSkillAct()
	{
		// 그로벌쿨타임이 돌고있는지 체크
		if( CoolTimeManager.is_G_CoolTime( Define.G_COOL_TIME_TYPE.MY_TEAM ) )
		{
			return;
		}

		// Applies the same gates as isUsePossible but acts on success instead of reporting.
		if(Pet.SKILLABLE == true && SKUI.fillAmount == 1 && !Pet.DEAD) {
			bool enableSkill = false;
			float dist  = 0;
			if( !Pet.isTARGET_null() )
			{
				dist = InGameFunc.get_crtDist (Pet, Pet.TARGET.GetComponent<CreatureBase> ());
			}

			switch (this.name) {
				case "SK1":
					TARGETING targetTypeSk1 = (TARGETING)Pet.SK1.SkillEffDic[SkillData.SK_EFF_NUM.SK1].Target;

					if (targetTypeSk1 == TARGETING.MINE  ||  targetTypeSk1 == TARGETING.PARTY  ||  targetTypeSk1 == TARGETING.HPLESS) {
						// 자신 타입인 경우
						enableSkill=true;
					} else {
						// 무조건 사거리가 되어야함.
						if(!Pet.isTARGET_null()  &&  dist <= Pet.SK1.skillDist) {
							enableSkill=true;
						}
					}					
					if(enableSkill  &&  ((int)Pet.NOW_MP-Pet.SK1.useMana > 0)) {
						Pet.SKILL = true;
						// This SK1 branch sets SKILLNUM 5 and the SK2 branch sets 6. Otherwise the
						// branches differ only in which skill they read.
						Pet.SKILLNUM = 5;
						Singleton<ComboSkillManager>.Instance.Stack( Pet.SK1 );
						
						// The cooldown starts only after a successful cast, so failed checks leave
						// it untouched.
						cooltime.startCoolTime();
					}
					break;
				case "SK2":
					TARGETING targetTypeSk2 = (TARGETING)Pet.SK2.SkillEffDic[SkillData.SK_EFF_NUM.SK1].Target;
					
					if (targetTypeSk2 == TARGETING.MINE  ||  targetTypeSk2 == TARGETING.PARTY  ||  targetTypeSk2 == TARGETING.HPLESS) {
						// 자신 타입인 경우
						enableSkill=true;
					} else {
						// 무조건 사거리가 되어야함.
						if(!Pet.isTARGET_null()  &&  dist <= Pet.SK2.skillDist) {
							enableSkill=true;
						}
					}					
					if(enableSkill  &&  ((int)Pet.NOW_MP-Pet.SK2.useMana > 0)) {
						Pet.SKILL = true;
						Pet.SKILLNUM = 6;
						Singleton<ComboSkillManager>.Instance.Stack( Pet.SK2 );

						cooltime.startCoolTime();
					}
					break;
			}
		}
	}

	// 콤보 스킬 가능한 상태 표시
	public void enableComboskillable(bool b)
	{
		// A dead pet always hides the marker, whatever the caller passed.
		if( Pet.DEAD )
		{
			b = false;
		}
		sp_comboskillAble.SetActive( b );
	}

	// 콤보 스킬 예약 인덱스 갱신
	public void UpdateReserveState(int idx)
	{
		// idx + 1 is added as integers before concatenation, so queue index 0 shows "1".
		lbReserveCount.text = idx + 1 + string.Empty;		
	}
}
