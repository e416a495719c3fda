/*
 * Holds the in-memory records for game table rows: items, jobs, skills and their effects, pets,
 * stage and alliance map layouts, monsters, traps, world maps, quests, messages, production
 * recipes, tutorials, daily dungeons, gacha entries, stat gauges and shop entries. Most types are
 * public fields with no behavior. The few methods copy a record, read a derived value, or roll a
 * random number through UnityEngine.Random. SkillData owns a dictionary of SkillEffData keyed by
 * effect slot, and its effect lookup passes level scaling to XMLSingleton only when that slot's
 * flag for the requested value kind is set. StageData and AllianceMapData share MapLoadData, a
 * grid of monster groups whose accessors return 0 or null, or do nothing, for an index past the
 * end instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 출석 체크 정보
/// </summary>
public class AttenCheckData
{
	public int			Index;
	public int			Value;
}

public class ExpData
{
   	public int lv;
   	public float NextExp;
}

/*--------------------------------------------Item------------------------------------------------*/

public class ItemData
{
    public bool b_isMakeItem;
	
	public short index;
	public string name;
	public string icon;
	public int kind;	//ENUM Item_Kind : 무기,방어구,능력,소비(접두상자,조합재료,포션)	
	public int overLap;	// 물품 겹치기 수
    public int gachaLap;//뽑기시 최대 겹치기 수
	public int value;//   재능점수(Difficulty)                       
	public int buyMoney;// Price 
    public int sellMoney;// 가격(골드)                 
    public int buyLove; // 가격(친화도)                 
	public short buyDiamond;	// 가격(블루 보석)
	public short buyBattleCoin;	// 가격(배틀포인트)
	public int lvLimit; // 장착 못하는 레벨 가드  
	public int jobLimit; // 사용 할수 있는 : 직업 인덱스
	public int useEffect; // 곱셈과 합 연산 ENUM list : AbilityUPType
	public int useSkillindex;//사용스킬 번호 추가	

	/// <summary>
	/// Each of the three option slots is a byte code followed by its float amount in the matching
	/// optionNValue field.
	/// </summary>
	public byte option1;
	public float option1Value;
	public byte option2;
	public float option2Value;
	public byte option3;
	public float option3Value;

	public string tipMsg; // 설명             
	
	public List<int> listNavi; //아이템 정보 이동
}
/*--------------------------------------------Item------------------------------------------------*/

/*--------------------------------------------Job------------------------------------------------*/
/*--------------------------------------------Job------------------------------------------------*/
public class JobData
{
	public int  index 	;//index
    public string name    ;//이름
    public string Model  ;//모델 링
 	public string j_icon       ;//Text : Effect Icon  
	public string icon       ;//Text : Effect Icon  
    public int voc    ;//직업 정보 (VOCATION)     
    public int acSkill1    ;//스킬인덱스 1 (해당직업)   
    public int acSkill2    ;//스킬인덱스 2 (해당직업)  
    public int paSkill   ;//Skill_passive 스킬번호(수동)    
    public int JT_SocialSkill   ;//소셜 스킬 인덱스    
    public int maxhp   ;//HP      
    public int maxmp   ;//   MP         
    public int JT_MINATK   ;//물리 공격력     
    public int JT_MAXATK   ;//스킬 데미지    
    public float def   ;//방어력    
    public float cri   ;//크리티컬      
    public float agi   ;//회피    
    public float acc   ;//명중률    
    public string msg   ;//   설명     
    public int JT_Capa      ;//전투력 계산  = 데미지 + 방어 + 디펜스 + (직업 레벨* 100)     
    public int JT_Value      ;//Text : Int 직업 가격   
    public float JT_AttackSpeed      ;//공격 속도    
    public int JT_AttRan      ;//공격 범위   
    public string JT_Hpbar      ;//hp바 높이
    public float JT_Radius      ;//반경

	//제식 데미지
	public int get_RanAtt()
	{
		// The int overload of UnityEngine.Random.Range excludes its upper bound, so this yields
		// JT_MINATK through JT_MAXATK - 1. For 10 and 15 it returns 10 to 14, and if both are
		// equal it returns that value.
		return UnityEngine.Random.Range(this.JT_MINATK,this.JT_MAXATK);
	}
	//증가치 hp
	public int get_addVal_HP(float in_val)
	{
		// Scales maxhp by a fraction and truncates toward zero: maxhp 90 with in_val 0.25 gives
		// 22.5, returned as 22. A negative in_val gives a negative result.
		return (int)( maxhp * in_val );
	}
	//증가치 mp
	public int get_addVal_MP(float in_val)
	{
		// Uses the same truncating scale as get_addVal_HP, applied to maxmp: maxmp 200 with in_val
		// 0.1 gives 20.
		return (int)( maxmp * in_val );
	}

	public JobData Clone ()
	{
		// Copies every field into a new JobData by memberwise assignment. The string fields refer
		// to the same immutable strings, so the copy can be edited without touching this record.
		return new JobData()
		{
			index = this.index,
			name = this.name,
			Model = this.Model,
			j_icon = this.j_icon,
			icon = this.icon,
			voc = this.voc,
			acSkill1 = this.acSkill1,
			acSkill2 = this.acSkill2,
			paSkill = this.paSkill,
			JT_SocialSkill = this.JT_SocialSkill,
			maxhp = this.maxhp,
			maxmp = this.maxmp,
			JT_MINATK = this.JT_MINATK,
			JT_MAXATK = this.JT_MAXATK,
			def = this.def,
			cri = this.cri,
			agi = this.agi,
			acc = this.acc,
			msg = this.msg,
			JT_Capa = this.JT_Capa,
			JT_Value = this.JT_Value,
			JT_AttackSpeed = this.JT_AttackSpeed,
			JT_AttRan = this.JT_AttRan,
			JT_Hpbar = this.JT_Hpbar,
			JT_Radius = this.JT_Radius,
		};
	}
}
/*--------------------------------------------Job------------------------------------------------*/

/*--------------------------------------------Skill------------------------------------------------*/
public class SkillData
{
    /// <summary>
    /// Keys of SkillEffDic: ten effect slots SK1 to SK10 with values 0 to 9. EFF_MAX follows them
    /// with value 10.
    /// </summary>
    public enum SK_EFF_NUM
    {
        SK1 = 0,
        SK2,
        SK3,
        SK4,
        SK5,
        SK6,
        SK7,
        SK8,
        SK9,
        SK10,
        EFF_MAX,
    }

    /// <summary>
    /// Chooses which SkillEffData value getSK_Eff_val reads: EFF_VAL reads Val, AREA reads Area,
    /// TIME reads Time and PASPROB reads Prob. MAX, equal to 4, sizes SkillEffData.levelupFlag, so
    /// each of the four kinds has one flag.
    /// </summary>
    public enum SK_TYPE
    {
        EFF_VAL = 0,
        AREA,
        TIME,
        PASPROB,
        MAX,
    }

	public int index;
	public string name;
	public string icon;
	public int skillCapa;
	public int skillKind;

	public int ST_LinkSkillP;
	public int skillTextImg;

	public int skillPas;
	public int skillDist;
	public int useMana;
	public int skillHandle;
	public int coolTime;

	public string ST_TipMsg;
	public string ST_En0Msg;
	public string ST_En1Msg;
	public string ST_En2Msg;
	public string ST_En3Msg;
	public string ST_En4Msg;
	public string ST_En5Msg;
	public string BattleMessage;
	public string ST_SkillEffCastFile;
	public string ST_SkillEffSinExp;
	public int ST_SkillEffSinExpPos;

    /// <summary>
    /// Maps an effect slot to its effect data. Every accessor below indexes it directly, so asking
    /// for a slot with no entry throws KeyNotFoundException.
    /// </summary>
    public Dictionary<SK_EFF_NUM, SkillEffData> SkillEffDic;

	public SkillData ()
	{

	}

	/// <summary>
	/// Builds a deep copy. Scalar and string fields are assigned one by one, then SkillEffDic is
	/// rebuilt with a Clone of each effect, so changing the copy's effects leaves this skill's
	/// effects alone. SkillEffDic must not be null and none of its values may be null, or the loop
	/// throws. The result is typed object, so callers cast it back to SkillData.
	/// </summary>
	public object Clone ()
	{
		SkillData result = new SkillData ();
		
		result.index = index;
		result.name = name;
		result.icon = icon;
		result.skillCapa = skillCapa;
		result.skillKind = skillKind;

		result.ST_LinkSkillP = ST_LinkSkillP;
		result.skillTextImg = skillTextImg;

		result.skillPas = skillPas;
		result.skillDist = skillDist;
		result.useMana = useMana;
		result.skillHandle = skillHandle;
		result.coolTime = coolTime;

		result.ST_TipMsg = ST_TipMsg;
		result.ST_En0Msg = ST_En0Msg;
		result.ST_En1Msg = ST_En1Msg;
		result.ST_En2Msg = ST_En2Msg;
		result.ST_En3Msg = ST_En3Msg;
		result.ST_En4Msg = ST_En4Msg;
		result.ST_En5Msg = ST_En5Msg;
		result.BattleMessage = BattleMessage;
		result.ST_SkillEffCastFile = ST_SkillEffCastFile;
		result.ST_SkillEffSinExp = ST_SkillEffSinExp;
		result.ST_SkillEffSinExpPos = ST_SkillEffSinExpPos;

		// This is a new dictionary rather than the source's, so adding or removing slots on the
		// copy does not alter the original.
		result.SkillEffDic = new Dictionary<SkillData.SK_EFF_NUM, SkillEffData> ();

		foreach (KeyValuePair<SkillData.SK_EFF_NUM, SkillEffData> item in SkillEffDic) {
			result.SkillEffDic.Add (item.Key, item.Value.Clone ());
		}

		return result;
	}

    /// <summary>
    /// 타수 확인
    /// </summary>
    public float getEffVal(SkillData.SK_EFF_NUM in_skNum) {
        // Reads the slot's raw Val with no level scaling; getSK_Eff_val gives the scaled form.
        return SkillEffDic[in_skNum].Val;
    }

    /// <summary>
    /// 효과 시간 확인
    /// </summary>
    public float getEffTime(SkillData.SK_EFF_NUM in_skNum) {
        // Returns the slot's raw Time, without the level calculation.
        return SkillEffDic[in_skNum].Time;
    }

    /// <summary>
    /// 효과 확인
    /// </summary>
    public int getEff(SkillData.SK_EFF_NUM in_skNum) {
        return SkillEffDic[in_skNum].effType;
    }

    /// <summary>
    /// 효과 확률 확인
    /// </summary>
    public int getEffProb(SkillData.SK_EFF_NUM in_skNum) {
        // Returns Prob as stored, an int, without the level calculation.
        return SkillEffDic[in_skNum].Prob;
    }

    /// <summary>
    /// 입력 스킬 종류의 스킬 효과 값
    /// </summary>
    public float  getSK_Eff_val(int in_lv, SK_EFF_NUM in_skNum, SK_TYPE in_skType) {
        // Throws KeyNotFoundException when in_skNum has no entry, before any other work is done.
        SkillEffData eff = SkillEffDic[in_skNum];

        // The stored int effect type is cast to SKILL_OPTION only so it can be passed to the level
        // calculation below.
        SKILL_OPTION effType = (SKILL_OPTION)eff.effType;
        
        float value = 0.0f;
        // Area and Prob are ints widened to float here. in_skType must be one of the four kinds
        // below MAX. Any other value leaves value at 0, and MAX itself would then index past the
        // end of levelupFlag.
        switch (in_skType) {
            case SK_TYPE.EFF_VAL:
                value = eff.Val;
                break;
            case SK_TYPE.AREA:
                value = eff.Area;
                break;
            case SK_TYPE.TIME:
                value = eff.Time;
                break;
            case SK_TYPE.PASPROB:
                value = eff.Prob;
                break;
        }

        //레벨 업 연산이 없는 경우
        if (eff.levelupFlag[(int)in_skType] == false) {
            // Without the flag for this kind, the table value is returned as is and in_lv has no
            // effect. For example, a Time of 3.5 stays 3.5 at every level.
            return value;
        }

        // With the flag set, the raw value, the effect type, the level and the value kind all go
        // to XMLSingleton, and its result is returned unchanged.
        float ret = Singleton<XMLSingleton>.Instance.get_skill_LV_Calc(effType, value, in_lv, in_skType);
    
        return ret;
    }
}

public class SkillEffData
{
    public int effType;
	public int Target;
	public float Val;
	public int Prob;
	public int Area;
	public float Time;
    /// <summary>
    /// Holds one flag per SK_TYPE value, indexed by (int)SK_TYPE; all flags start false.
    /// </summary>
    public bool[] levelupFlag = new bool[(int)SkillData.SK_TYPE.MAX];
	public int ExplosionFilePos;
	public string ExplosionFileName = string.Empty;

	public SkillEffData() {}

	public SkillEffData Clone ()
	{
		// Copies all nine fields into a new instance. levelupFlag is copied with ToArray, so the
		// copy's flags can change without affecting this one; this replaces the default array that
		// the field initializer creates.
		return new SkillEffData ()
		{
			effType = this.effType,
			Val = this.Val,
			Prob = this.Prob,
			Target = this.Target,
			Area = this.Area,
			Time = this.Time,
			ExplosionFilePos = this.ExplosionFilePos,
			ExplosionFileName = this.ExplosionFileName,
            levelupFlag = levelupFlag.ToArray(),
		};
	}
}
/*--------------------------------------------Skill------------------------------------------------*/

/*--------------------------------------------Pet------------------------------------------------*/
public class PetData
{
	public short Cre_Index = 0;
	public string Cre_Name;
	public string Cre_Icon;
	public string Cre_Model;
	public int Cre_Value = 0;
	public int Cre_Capa = 0;
	public int Cre_SkillImm = 0;
	public int Cre_Hp = 0;
	public int Cre_Mp = 0;
	public float Cre_Deffence = 0f;
	public float Cre_Hit = 0f;
	public float Cre_Dod = 0f;
	public int Cre_Attack = 0;
	public int Cre_MAttack = 0;
	public float Cre_Critical = 0f;
	public float Cre_AttackSpeed = 0f;
	public int Cre_MoveVelocity = 0;
	public int Cre_AttRan = 0;
	public int Cre_PassSkill = 0;
	public int Cre_Skill = 0;
	public int Cre_Skill2 = 0;
	public int Cre_SkillCondition = 0;
	public List<int> Cre_GetArea;
	public float Cre_ResultSize = 0f;
	public string Cre_Hpbar;
	public float Cre_Radius = 0f;

	public PetData Clone ()
	{
		// Copies each field. Cre_GetArea is copied with ToList into a new list, so it must not be
		// null when Clone is called, and later edits to either list stay separate.
		return new PetData
		{
			Cre_Index = this.Cre_Index,
			Cre_Name = this.Cre_Name,
			Cre_Icon = this.Cre_Icon,
			Cre_Model = this.Cre_Model,
			Cre_Value = this.Cre_Value,
			Cre_Capa = this.Cre_Capa,
			Cre_SkillImm = this.Cre_SkillImm,
			Cre_Hp = this.Cre_Hp,
			Cre_Mp = this.Cre_Mp,
			Cre_Deffence = this.Cre_Deffence,
			Cre_Hit = this.Cre_Hit,
			Cre_Dod = this.Cre_Dod,
			Cre_Attack = this.Cre_Attack,
			Cre_MAttack = this.Cre_MAttack,
			Cre_Critical = this.Cre_Critical,
			Cre_AttackSpeed = this.Cre_AttackSpeed,
			Cre_MoveVelocity = this.Cre_MoveVelocity,
			Cre_AttRan = this.Cre_AttRan,
			Cre_PassSkill = this.Cre_PassSkill,
			Cre_Skill = this.Cre_Skill,
			Cre_Skill2 = this.Cre_Skill2,
			Cre_SkillCondition = this.Cre_SkillCondition,
			Cre_GetArea = this.Cre_GetArea.ToList(),
			Cre_ResultSize = this.Cre_ResultSize,
			Cre_Hpbar = this.Cre_Hpbar,
			Cre_Radius = this.Cre_Radius,
		}; 
	}
}
/*--------------------------------------------Pet------------------------------------------------*/
/*--------------------------------------------Stage------------------------------------------------*/
/*--------------------------------------------Stage------------------------------------------------*/
/*--------------------------------------------Stage------------------------------------------------*/
public class GenData
{
    public int monIndex;

    public GenData() { }
}

public class GroupData
{
    /// <summary>
    /// Left null by the parameterless constructor until assigned. The index checks below read its
    /// Length, so it must be set before they are called.
    /// </summary>
    public GenData[] arrMon;
    public GroupData() { } // for the table packer: it builds the object with this, then sets its fields
    public GroupData(int in_monCount) {
        // Select runs the lambda once per element, so each of the in_monCount slots gets its own
        // GenData; a shared instance would make setting one slot change all of them. A count of 0
        // gives an empty array.
        arrMon = Enumerable.Range( 0, in_monCount ).Select( ignored =>
             new GenData()
        ).ToArray();
    }

    public int getMonIndex(int in_index) {
        // An index at or past the end returns 0 instead of throwing. With three slots,
        // getMonIndex(3) is 0.
        if (arrMon.Length <= in_index) { return 0; }

        return arrMon[in_index].monIndex;
    }
    public void setMonIndex(int in_index, int in_monIndex) {
        // Writes past the end are dropped without error, matching getMonIndex.
        if (arrMon.Length <= in_index) { return; }

        arrMon[in_index].monIndex = in_monIndex;
    }
}

public class MapLoadData {

    public GroupData[] arrGroupData;

    public AbilityType MON_AbilityType = AbilityType.none;
    public float MON_AbilityLV = 0.0f;
    public int MON_SkillLV = 0;

    public enum AbilityType {
        none = 0, ATT, HP, DEF, ACC, AGI, CRI, MOVE_SPPED, max
    }

    public MapLoadData(int in_groupCount, int in_monCount) {
        // Builds an in_groupCount by in_monCount grid. MapLoadData(3, 5) gives three groups of
        // five slots each, all with monIndex 0.
        arrGroupData = Enumerable.Range(0, in_groupCount).Select( x =>
            new GroupData(in_monCount)
        ).ToArray();
    }
    
    public int getMonIndex(int in_group, int in_index) {
        // Out-of-range groups fall back to 0 here, and out-of-range slots fall back to 0 inside
        // GroupData. On a 3 by 5 grid, both (3, 0) and (0, 99) return 0.
        if (in_group >= arrGroupData.Length) { return 0; }

        return arrGroupData[in_group].getMonIndex(in_index);
    }

    public void setMonIndex(int in_group, int in_index, int in_monIndex) {
        // For an out-of-range group, or an out-of-range slot inside GroupData, the write is
        // ignored.
        if (in_group >= arrGroupData.Length) { return; }

        arrGroupData[in_group].setMonIndex(in_index, in_monIndex);
    }

    public GroupData getGroupData(int in_group) {
        // Returns null for a group at or past the end, so callers must check the result before
        // use.
        if (in_group >= arrGroupData.Length) { return null; }

        return arrGroupData[in_group];
    }
}


public class StageData : MapLoadData { //GameData_Dungeon.cs
    public int MRT_Index;
    public int MRT_BOSS;
    public int MRT_LV_Boss;
    public int MRT_LV_Min;
    public int MRT_LV_Max;

    /// <summary>
    /// Passes the grid size through to MapLoadData; the parameterless form below builds zero
    /// groups.
    /// </summary>
    public StageData(int in_groupCount, int in_monCount) : base(in_groupCount, in_monCount) {}
    public StageData() : base(0, 0) {} // for the table packer: it builds the object with this, then sets its fields

    public int getMonLevel() {
        // The + 1 is needed because the int Range excludes its upper bound. With min 5 and max 8,
        // the level is 5, 6, 7 or 8.
        int res = UnityEngine.Random.Range( this.MRT_LV_Min, this.MRT_LV_Max + 1 );

       return res;
    }
}

//------------------------------------------------------
public class RoamingData
{
	public int roaming_Index;
	public List<string> roaming_Group;
	public List<string> roaming_End;
}

/*--------------------------------------------Stage------------------------------------------------*/
/*--------------------------------------------Monster------------------------------------------------*/
public class MonsterData
{
	public int 	MT_Index ;
	public string 	MT_Name ;
	public string 	MT_Icon ;
	public string 	MT_Model ;
	public int 	MT_MonsterAttri ;
	public int 	MT_SkillImm ;
	public int 	MT_HP ;
	public float 	MT_Defence ;
	public float 	MT_Hit ;
	public float 	MT_Dod ;
	public float 	MT_Critical ;
	public int 	MT_MoveVelocity ;
	public int 	MT_Attack ;
	public int 	MT_MAttack ;
	public int 	MT_AttRan ;
	public int 	MT_PassSkill ;
	public int 	MT_Skill1 ;
	public int 	MT_Skill2 ;
	public int 	MT_Skill3 ;
	public int 	MT_Skill1Condition ;
	public int 	MT_Skill2Condition ;
	public int 	MT_Skill3Condition ;
	public int 	MT_Skill1Prob ;
	public int 	MT_Skill2Prob ;
	public int 	MT_Skill3Prob ;
	public int 	MT_Skill1CheDelay ;
	public int 	MT_Skill2CheDelay ;
	public int 	MT_Skill3CheDelay ;
	public float 	MT_Size ;
	public int 	MT_DisCondition ;
	public int 	MT_DisConDet ;
	public int 	MT_DisDelay ;
	public int 	MT_Distance ;
	public int 	MT_Capa ;
	public int 	MT_Value ;
	public string 	MT_Hpbar ;
	public float 	MT_Radius ;

	public MonsterData Clone(){
		return new MonsterData(){
			MT_Index = this.MT_Index,
			MT_Name = this.MT_Name,
			MT_Icon = this.MT_Icon,
			MT_Model = this.MT_Model,
			MT_MonsterAttri = this.MT_MonsterAttri,
			MT_SkillImm = this.MT_SkillImm,
			MT_HP = this.MT_HP,
			MT_Defence = this.MT_Defence,
			MT_Hit = this.MT_Hit,
			MT_Dod = this.MT_Dod,
			MT_Critical = this.MT_Critical,
			MT_MoveVelocity = this.MT_MoveVelocity,
			MT_Attack = this.MT_Attack,
			MT_MAttack = this.MT_MAttack,
			MT_AttRan = this.MT_AttRan,
			MT_PassSkill = this.MT_PassSkill,
			MT_Skill1 = this.MT_Skill1,
			MT_Skill2 = this.MT_Skill2,
			MT_Skill3 = this.MT_Skill3,
			MT_Skill1Condition = this.MT_Skill1Condition,
			MT_Skill2Condition = this.MT_Skill2Condition,
			MT_Skill3Condition = this.MT_Skill3Condition,
			MT_Skill1Prob = this.MT_Skill1Prob,
			MT_Skill2Prob = this.MT_Skill2Prob,
			MT_Skill3Prob = this.MT_Skill3Prob,
			MT_Skill1CheDelay = this.MT_Skill1CheDelay,
			MT_Skill2CheDelay = this.MT_Skill2CheDelay,
			MT_Skill3CheDelay = this.MT_Skill3CheDelay,
			MT_Size = this.MT_Size,
			MT_DisCondition = this.MT_DisCondition,
			MT_DisConDet = this.MT_DisConDet,
			MT_DisDelay = this.MT_DisDelay,
			MT_Distance = this.MT_Distance,
			MT_Capa = this.MT_Capa,
			MT_Value = this.MT_Value,
			MT_Hpbar = this.MT_Hpbar,
			MT_Radius = this.MT_Radius,
		};
	}
}
/*--------------------------------------------Monster------------------------------------------------*/
/*--------------------------------------------DungeonTrap------------------------------------------------*/
public class DungeonTrapData
{     
	public int DTT_Index;
	public string DTT_Model_01;
	public string DTT_Model_02;
	public string DTT_Model_03;
	public int DTT_SkillKind_01;
	public int DTT_SkillKind_02;
	public int DTT_SkillKind_03;
	public string DTT_Eff_01;
	public string DTT_Eff_02;
	public string DTT_Eff_03;
	public string DTT_Mag_Coordinate_01;
	public string DTT_Mag_Coordinate_02;
	public string DTT_Mag_Coordinate_03;
}
/*--------------------------------------------DungeonTrap------------------------------------------------*/
/*--------------------------------------------WorldMap------------------------------------------------*/

public class WorldMapData {
    public short		MLT_Index		;
	public string		MLT_Title		;
	public string		MLT_Name	    ;
	public int			MLT_Kind		;
	public int			MLT_Group		;
	public int			MLT_ClearMap	;
	public short		MLT_UseItem		;
    public short		MLT_UseEng      ;
	public string		MLT_GetItem		;
	public string		MLT_File		;
	public string       PL_Camera_Position;
	public string       PL_Camera_Rotation;
    public string       SKY_File        ;
    public int          MLT_Boss        ;
    public string       MLT_Appear      ;
    public short        MLT_SeDunLEV    ;
	public string       LightMapName    ;
}
/*--------------------------------------------WorldMap------------------------------------------------*/
/*--------------------------------------------LoadingTip------------------------------------------------*/
public class LoadingTipData {			//GameData_Message_Loading.cs::::!!!앱에서 불러오는 메시지입니다
	public uint Tip_Index;
	public string Tip_Msg; 
}
/*--------------------------------------------LoadingTip------------------------------------------------*/

/*--------------------------------------------Quest------------------------------------------------*/
/*--------------------------------------------Quest------------------------------------------------*/
/*--------------------------------------------Quest------------------------------------------------*/
public class AchieveQuestData
{
	public short QuestIndex;
	public int QuestGroup;
	public short QuestLinkIndex;
	public string QuestName;
	public string QuestText;
	public int QuestKind;
	public int QuestCount;
	public short QuestRewardIndex;
	public int QuestRewardCount;
}
/*--------------------------------------------Quest------------------------------------------------*/
/*--------------------------------------------Message------------------------------------------------*/
public class UIMsgData :  TextInterface
{
	public int UI_Index;
	public string UI_Msg;

	/// <summary>
	/// Satisfies TextInterface by returning the stored message unchanged.
	/// </summary>
	public string getText()
	{
		return UI_Msg;
	}
}
/*--------------------------------------------Message------------------------------------------------*/
/*--------------------------------------------Production------------------------------------------------*/
public class ProductionData    //GameData_Production.cs
{ 
	public short RMT_Index;      
  	public string RMT_Name;      
  	public int RMT_GetItem;      
  	public short RMT_Kind;       
  	public int RMT_NeedMoney;    
  	public int RMT_NeedItem1;    
  	public int RMT_NeedItem2;    
  	public int RMT_NeedItem3;    
  	public byte RMT_NeedItemAmount1; 
  	public byte RMT_NeedItemAmount2; 
  	public byte RMT_NeedItemAmount3; 
}
/*--------------------------------------------Production------------------------------------------------*/
/*--------------------------------------------Alliance------------------------------------------------*/
public class AllianceMapData : MapLoadData
{
    //ALT_ = AllianceMapData.cs
	public int			AMIT_Index		;
	public int			AMIT_KingDun		;
	public int 			AMIT_GuildDun		; 
	public int 			AMIT_DemonDun		;
	public int 			AMIT_Kind			;
	public string		AMIT_MapFile		;
	public int 			AMIT_Score1		;
	public int 			AMIT_Score2		;
	public int 			AMIT_Score3		;
	public int 			AMIT_Dun1Lv		;
	public int 			AMIT_Dun2Lv		;
	public int 			AMIT_Dun3Lv		;
	public int 			AMIT_Stage		;
	public int 			AMIT_1LVRewMoney				;
	public int 			AMIT_2LVRewMoney				;
	public int 			AMIT_3LVRewMoney				;
	public string       lightMapName    ;


    public AllianceMapData(int in_groupCount, int in_monCount) : base(in_groupCount, in_monCount) { }
    public AllianceMapData() : base(0, 0) { } // for the table packer: it builds the object with this, then sets its fields
    
    public int get_tblLV(int in_lv) {
        // Starts at 1, so any in_lv that matches none of the three cases below yields level 1.
        int res = 1;

        // in_lv is cast to Define.AW_LEVEL, and each case picks its own field: EASY reads
        // AMIT_Dun1Lv, NORMAL reads AMIT_Dun2Lv and HARD reads AMIT_Dun3Lv.
        switch ((Define.AW_LEVEL)in_lv) {
            case Define.AW_LEVEL.EASY:
                res = AMIT_Dun1Lv;
                break;
            case Define.AW_LEVEL.NORMAL:
                res = AMIT_Dun2Lv;
                break;
            case Define.AW_LEVEL.HARD:
                res = AMIT_Dun3Lv;
                break;

        }

        return res;
    }
}
/*--------------------------------------------Alliance------------------------------------------------*/
/*--------------------------------------------newTutorial------------------------------------------------*/
public class newTutorialData    //GameData_Tutorial.cs
{ 
	public uint uid;      
  	public byte gender;      
  	public byte category;      
  	public byte group;       
  	public byte serial;    
	public TutorialMessageType messageType; 
  	public string message;      
  	public string spLeftName;      
  	public string spRightName;    
	public bool isSave;  
  	public byte btnIdx;      

	public string point;    
	public bool isButtonExecute;  

	public TT_ForceActType forceActType;
	public int forceActValue;
	public TT_StartCallType startCallType;
	public byte startCallValue;
	public TT_nextCallType nextCallType;
	public byte nextCallValue;
}
/*--------------------------------------------newTutorial------------------------------------------------*/
/*--------------------------------------------newTutorialRew------------------------------------------------*/
public class NewTutorialRewData
{ 
	public uint TT_UID; 
	public int TT_Reward1;
	public int TT_R_Index1;
	public int TT_amount1;      
	public int TT_Reward2;
	public int TT_R_Index2;
	public int TT_amount2;      
	public int TT_Reward3;
	public int TT_R_Index3;
	public int TT_amount3;  
}
/*--------------------------------------------newTutorialRew------------------------------------------------*/
/*--------------------------------------------DayDungeon------------------------------------------------*/
public class DayDungeonData//GameData_DayDungeon.cs
{ 
	public int DAY_IDX; 
	public int DAY_GROUP;
	public int MLT_Index;
	public int DAY_REWINDEX1;
	public int DAY_Amount1;      
	public int DAY_REWINDEX2;
	public int DAY_Amount2;      
}
/*--------------------------------------------DayDungeon------------------------------------------------*/
/*--------------------------------------------DayDungeonInfo------------------------------------------------*/
public class DayDungeonInfoData//GameData_DayDungeonInfo.cs
{		
	public int Index;
	public int Grade;
	public int MonMinLevel ;
	public int MonMaxLevel ;
	public int RetryGemAmount	;		
}
/*--------------------------------------------DayDungeonInfo------------------------------------------------*/
/*--------------------------------------------SkillCombo------------------------------------------------*/
public class SkillComboData
{ 
	public int index; 
	public byte group_1;
	public byte group_2;
	public byte group_3;
	public int sk_use;
}
/*--------------------------------------------SkillCombo------------------------------------------------*/
/*--------------------------------------------GaChaInfo------------------------------------------------*/
public class GaChaInfoData//GameData_GaChaInfo.cs
{		
    public int		Index		;
	public int		Category	;
	public string	IconName	;
	public float	Percentage	;
	public int		value		;
}
/*--------------------------------------------GaChaInfo------------------------------------------------*/
/*--------------------------------------------Guage------------------------------------------------*/
public class StatGuageData
{
    public int level;
    public int next;
    public float upStat;
    public int beforeTotal;

    public float upStat_Plus() {
        // Returns the raw upStat with no conversion.
        return upStat;
    }
    public float upStat_Multiple() {
        // Treats upStat as a percentage and turns it into a multiplier: 15 gives 1.15, 0 gives 1,
        // and -20 gives 0.8.
        return (upStat / 100) + 1;
    }
    public int total {
        // Adds this level's next to beforeTotal: beforeTotal 300 and next 120 give 420.
        get { return beforeTotal + next; }
    }
}
/*--------------------------------------------Guage------------------------------------------------*/
/*--------------------------------------------FeatherShop------------------------------------------------*/
public class FeatherShopItemData
{		
    public FEATHERSHOP_TYPE type;
    public int	buyItem;
    public int	price;
    public int	amount;
}
/*--------------------------------------------FeatherShop------------------------------------------------*/
