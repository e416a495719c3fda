using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Define;
using HeroSkill;
using SmartLocalization;
using CodeStage.AntiCheat.ObscuredTypes;
using AutoHeal;

public partial class CreatureBase : EffectMaker
{
	#region CONST 변수
	/// <summary>
	/// '원거리 공격할것인가?' 의사 결정 시뮬레이션을 할때   '원거리 공격 타겟' 을 리스트에 넣을것인가 체크하는 거리 (중심은 자기 위치)
	/// </summary>
	public const int LIMIT_ATT_RANGE = 70;
	/// <summary>
	/// This is the fallback for FAR_ATT_PROBABILITY when the prefab leaves it at zero.
	/// </summary>
	public const float DEFAULT_FAR_ATT_PROBABILITY = 90.0f;

	/// <summary>
	/// FEAR할때 퍼져나가는 범위길이 (정사각형의 한변 길이)
	/// </summary>
	protected const float FEAR_POS_SIZE = 15.0f;

	/// <summary>
	/// 낸타에게 배어지는 속도 - 20/09/03 보통의 NavMesh속도의 배수로
	/// </summary>
	private const float NANTA_SPEED = 200.0f;
	/// <summary>
	/// 낸타에게 배어지는 X미터 떨어진 곳에 도착하면 멈춤
	/// </summary>
	private const float NANTA_STOP_DIST = 20.0f;

	#region ANGRY PRO

	private const int SK1_NUM = 1;
	private const int SK2_NUM = 2;

	/// <summary>
	///	분노 유닛이 첫 공격후 여러 타겟을 지날때 공격 회전에 사용되는 속도
	/// </summary>
	protected const float ANG_ATT_SPEED = 2.0f;

	/// <summary>
	///	분노 유닛이 첫 공격후 여러 타겟을 지날때 이동에 사용되는 속도
	/// </summary>
	protected const float ANG_MOV_SPEED = 2.0f;
	
	/// <summary>
	/// 분노 유닛이 캐스팅할때 감지되는 몬스터들의 거리비율
	/// </summary>
	protected const float ANG_CRT_SIZE = 1.5f;
	
	#endregion

	/// <summary>
	/// Layer 2 is Unity's built-in Ignore Raycast layer.
	/// </summary>
	private const int LAYER_IGNORE_RAY_CAST = 2;
	protected const float MAX_DEF = 80.0f;
	protected const float MAX_AGI = 80.0f;
	
	#endregion
	
	#region 공용 변수
	
	public NavMeshAgent agent;

	public GameObject Eff_Dummy = null;
	public GameObject Eff_FirePos = null;

	public GameObject Range;

	#region Skill POSE 및 상시 생성 변수
	public GameObject SK_FATAL_INJURY;
	#endregion
	
	#endregion
	
	#region 이 클래스에만 사용하는 변수들
	
	public CreatureBase Summoner;

	protected Shader DiffuseShader;
	protected Shader OrgShader = null;
	protected Shader Shader0;
	protected Shader HideShader;

	protected Shader AngShader;
	
	public bool DEAD = false;
	
	// 마지막 타겟
	[SerializeField]
	private GameObject _TARGET;
	
	#region _TARGET GETER/SETTER	
	public GameObject TARGET
	{
		get
		{
			// An assigned target that has been deactivated reads as null, so callers never get
			// back a hidden or pooled object. The setter still stores it, and it counts again once
			// it is reactivated.
			if (_TARGET == null || !_TARGET.activeSelf) return null;
			return _TARGET;
		}
		set { _TARGET = value; }
	}
	#endregion
	
	public GameObject EX_POSITION;
	private Vector3 pos_UI_BAR;
	
	/// <summary>
	/// 내 빌런이 보고 있는 UI바 GameObject
	/// </summary>
	public GameObject UI_BAR;
	
	/// <summary>
	/// HP 바 UI 객체 주소
	/// </summary>
	public UISlider HP;
	
	/// <summary>
	/// MP 바 UI 객체 주소
	/// </summary>
	public UISlider MP;
	
	/// <summary>
	/// 방어력 증가치
	/// </summary>
	public ObscuredFloat ADDDef;

	/// <summary>
	/// 민첩성 증가치
	/// </summary>
	public ObscuredFloat ADDAgi;

	/// <summary>
	/// 공격적중력 증가치
	/// </summary>
	public ObscuredFloat ADDAcc;

	/// <summary>
	/// 치명타 증가치
	/// </summary>
	public ObscuredFloat ADDCri;

	protected ObscuredFloat DHPValue;
	
	protected ObscuredFloat DMPValue;
	
	public ObscuredInt ADDHP;	/// <summary> + HP </summary>
									
	public ObscuredInt ADDMP;	/// <summary> + MP </summary>
									
	// 스킬 발동시 방어력 감소 용 변수
	protected ObscuredFloat DecDef;
	
	#region input값 Queue
	private BitArray m_ba_DontMove;
	private BitArray m_ba_DontAtt;
	
	/// <summary>
	/// Keys are the lock options and values are bit positions in the matching BitArray. Both are
	/// filled in initData.
	/// </summary>
	private Dictionary<SKILL_OPTION, int> m_dic_DontMoveIndex; // BitArray의 몇번째 index인지 찾기용
	private Dictionary<SKILL_OPTION, int> m_dic_DontAttIndex; // BitArray의 몇번째 index인지 찾기용

	private HashSet<SKILL_OPTION> m_hset_GoodBuff;	/// <summary> 버프용 condition에 쓸 옵션 모음 </summary>

	private HashSet<SKILL_OPTION> m_hset_attPas;	/// <summary> 패시브_스킬 공격용 condition에 쓸 옵션 모음 </summary>

	private HashSet<SKILL_OPTION> m_hset_attPas_CA;	/// <summary> 패시브_평타 공격용 condition에 쓸 옵션 모음 </summary>

	private HashSet<SKILL_OPTION> m_hset_hitPas;	/// <summary> 패시브_피격용 condition에 쓸 옵션 모음 </summary>
	
	private Dictionary<string, int> m_dic_AniSound;
	#endregion
	
	public Vector3 UIPOS;
	
	public Vector3 UIWORLDPOS;
	
	/// <summary> private 수준으로 위의 이기종 리스트 <float <== NavMesh.Distance, CreatureBase> </summary>
	protected List<KeyValuePair<float, CreatureBase>> m_listInRangeEnemy;
	
	/// <summary> private 수준으로 위의 이기종 리스트 <SKILL_OPTION <== Type , GameObject <== Effect> </summary>
	protected List<KeyValuePair<SKILL_OPTION, GameObject>> m_list_Buff;
	
	/// <summary> 일부 상황에서 AOE 스킬은 이 리스트를 참조한다 </summary>
	protected List<CreatureBase> m_listInRangeParty;
	
	/// <summary> 패시브 - 도발 자가 스택 리스트 </summary>
	protected List<CreatureBase> m_listProvokedCRT;
	
	/// <summary>	패시브 - 도발 타겟 정보 	</summary>
	protected CreatureBase m_provokeTarget;
	
	/// <summary>
	/// This default matches a large boss. The summary below gives 10.0 for DF_OBJ and heroes.
	/// </summary>
	protected ObscuredFloat m_fAgentRadius = 16.0f;
	/// <summary>	agent.radius 용 변수 - 타임라인 실행 중에 agent 관련 옵션을 몬스터 적정 설정으로 바꾸고 timeline_endcasting() 에서 다시 원래 agent 옵션으로 되돌릴때 쓴다 - 큰 BOSS 기준으로 16.0임 DF_OBJ 와 히어로들은 10.0</summary>
	public ObscuredFloat AgentRadius
	{
		get { return m_fAgentRadius; }
		set { m_fAgentRadius = value; }
	}
	
	/// <summary>	Tbl_Creature 테이블 상 agen.redius 갖기 위한 변수 </summary>
	protected ObscuredFloat m_fTbl_agentR;

	public ObscuredFloat Tbl_agentR
	{
		get { return m_fTbl_agentR; }
		set { m_fTbl_agentR = value; }
	}
	
	/// <summary>	공격 타겟 결정시 해당 유닛의 일반 타겟 공격 확률 </summary>
	public ObscuredFloat FAR_ATT_PROBABILITY;

	private Vector3 m_backup_Size;

	/// <summary>
	/// 몬스터 캐스팅시 생성되는 이펙트 집합 ( count = 6 )	</summary>
	protected GameObject[] CAST_EFF;

	protected bool IgnoreDelCastEffect;
	
	#region ANGRY PRO

	public GameObject ANG_AURA;
	
	#endregion

	/// <summary>
	/// 몬스터 캐스팅시 Idle 모션에 따라 흔들릴수 있으므로 유닛위에 캐스팅 이펙트를 잡아주기 위한 초기화 변수 - 50% 높이	
	/// </summary>
	private ObscuredFloat add_UI_pos_calced;

	public string TEST_AWAKE;
	#endregion

	#region 보조용 변수
	public List<DEBUFF> m_listDebuff;
	
	/// <summary> 위 함수에서 까줄때 쓰는 변수 OPTION : _TP : STARTTIME 으로 </summary>
	protected ObscuredFloat PassTime;

	protected ObscuredFloat StartTime;

	#endregion

	#region DamageOverTime수식을 위한 변수
	private KeyValuePair<int, int>[] m_arrWaitTime;
	#endregion

	/// <summary> 몇명에게 쏘아야 하는지 정해진 갯수만큼 들어간다. 꼭!! 각 자식 클래스에서 직접 게임 오브젝트 연결해 줘야 함!!!</summary>
	public GameObject[] Throws;

	/// <summary> 각 자식 클래스에서 공격범위 변수 explicit 하게 직접 따로 잡아줘서 연결해 줄 필요는 없도록 </summary>
	protected ObscuredInt Distance_Rate;

	/// <summary> 방향이 정해진 발사체 쓸때 사용. 각 자식 클래스에서 직접 연결해 줘야 함 </summary>
	protected Vector3 Distance_Position;

	/// <summary> 각 자식 클래스에서 직접 audio, audio_volume 몇개를 가질지 명시해줘서 연결해 줌	</summary>
	public AudioClip[] Sound;

	/// <summary> 몬스터의 Mesh가 SkiinedMesh 라서 chest 부분을 모션마다 찾아서 Mesh에 입혀주는 방식으로 DF_shader를 만든다. </summary>
	public SkinnedMeshRenderer[] SkinnedMesh;

	public MeshRenderer[] MeshRen;

	protected CoolTimeManager m_coolTimeManager;

	private KeyValuePair<float, float>[] arrElectronicShockTime;
	
	#region UNIT BUFF OBJ

	private GameObject BuffObj;
	
	/// <summary>	소환수 생성위치 	</summary>
	public GameObject m_objSummonPos;	
	#endregion
	
	#region 마력부족스킬UI관련
	/// <summary>	마력 부족시 "ManaShortTxt" UI 텍스트 효과를 내기 위한 delegate function 입니다.</summary>
	public delegate void DF_active();
	/// <summary>	마력 부족 UI 텍스트 효과를 위한 delegate function dictionary-key 타입별 값은 동일 </summary>
	private Dictionary<Define.SKILL_TYPE, DF_active> m_dicManaShortActiveFunc;
	#endregion

	private List<SkillPlay> m_list_SkillPlay;
	
	#region ObscuredValiable

	#region STATUS VALIABLE
	
	/// <summary>
	/// HP and MP start at 0 until stats are loaded, so a unit read before that looks empty.
	/// </summary>
	private ObscuredInt m_NOW_HP = 0;
	
	private ObscuredInt m_Max_HP = 0;
	
	private ObscuredInt m_NOW_MP = 0;
	
	private ObscuredInt m_Max_MP = 0;
	
	
	
	/// <summary> 공격 범위  </summary>
	public ObscuredFloat RangeATTRadius = 0.0f;

	private ObscuredBool m_bIsFatal = false;

	private ObscuredBool m_bIsCounterAtt = false;

	private ObscuredBool m_bIsKnockDown = false;

	private ObscuredBool m_bIsHide = false;

	private ObscuredBool m_bIsSummoned = false;

	private ObscuredBool m_bIsAngry = false;
	
	private ObscuredBool m_bIsProvoke = false;
	
	private ObscuredBool m_bIsHarmReduction = false;
	
	#endregion

	#region DEBUF
	#region BUFF 빨간이팩트 [DEBUF]
	public ObscuredBool HITMOTION = false;

	protected ObscuredFloat ATTUpTime = 0.0f;
	/// <summary>
	/// This is a multiplier, so 1.0 leaves attack unchanged. For example, 1.2 gives 120% attack.
	/// </summary>
	public ObscuredFloat m_ADDATT = 1.0f;          		// 공격력 증가치 (곱셈)

	public ObscuredFloat ADDATT
	{
		get { return m_ADDATT; }
		set { m_ADDATT = value; }
	}

	protected ObscuredFloat DefUpTime = 0.0f;
	
	protected ObscuredFloat AgiTime = 0.0f;

	protected ObscuredFloat AccTime = 0.0f;
	
	protected ObscuredFloat CriUpTime = 0.0f;
	
	protected ObscuredFloat DamageHPTime = 0.0f;
	protected ObscuredBool DOT_HPHEAL = false;		/// <summary> [매 턴마지막] Condition 내에 매 턴의 마지막마다 heal 해줘라! </summary>
	
	protected ObscuredFloat DamageMPTime = 0.0f;
	protected ObscuredBool DOT_MPHEAL = false;		/// <summary> [매 턴마지막] Condition 내에 매 턴의 마지막마다 heal 해줘라! </summary>
	
	protected ObscuredFloat No_More_Enemy_Time = 0.0f;
	protected ObscuredBool NO_MORE_ENEMY = false;
		
	protected ObscuredFloat AttSpeedUpTime = 0.0f;
	
	protected ObscuredFloat AttSpeedDownTime = 0.0f;
	
	protected ObscuredFloat MoveSpeedUpTime = 0.0f;
	/// <summary>
	/// This is a multiplier on the base move speed, where 1.0 means no change.
	/// </summary>
	protected ObscuredFloat ADDMoveSpeed = 1.0f; // 기본 movespeed 에 곱셈

	protected ObscuredFloat CountAttTime = 0.0f;
	
	protected ObscuredFloat CountAttValue = 0.0f;

	protected ObscuredFloat KnockDownTime = 0.0f;
	
	protected ObscuredFloat HideTime = 0.0f;
	
	protected ObscuredFloat SummonTime = 0.0f;
	
	/// <summary> 도발이 풀리고 hp변화가 있어야 hp/n초 만큼 다시 도발된다! </summary>
	protected ObscuredFloat AngryTime = 0.0f;
	private ObscuredFloat AngryFullTime =  0.0f; // 도발 풀리기 전까진 hp decrease 가 필요하다.

	protected ObscuredFloat HPD_HealTime = 0.0f;
	
	protected ObscuredFloat HPTime = 0.0f;
	
	protected ObscuredFloat MPTime = 0.0f;
	
	/// <summary> 이 velable 은 아래 DecAtt 와 한 세트!!! how? :: atttime -= getWaitTime() -> decAtt 을 곱해줌 </summary>
	protected ObscuredFloat ATTDownTime = 0.0f;
	/// <summary>
	/// This is a multiplier applied together with ATTDownTime. 1.0 means no attack reduction.
	/// </summary>
	protected ObscuredFloat DecATT = 1.0f;

	protected ObscuredFloat DefDownTime = 0.0f;

	protected ObscuredFloat CriDownTime = 0.0f;
	protected ObscuredFloat DecCri = 0.0f; 			// 치명타 데미지 감소치
	
	protected ObscuredFloat PoisonTime = 0.0f;
	
	protected ObscuredFloat BleedingTime = 0.0f;
	
	protected ObscuredFloat Electric_ShockTime = 0.0f;
	
	protected ObscuredFloat MPD_DamageTime = 0.0f;
	
	protected ObscuredFloat MPD_HealTime = 0.0f;
	
	protected ObscuredFloat FearTime = 0.0f;
	protected ObscuredBool  is_FEAR = false;
	
	protected ObscuredInt DontMoveTime = 0;
	protected ObscuredBool b_is_DontMove = false;
	
	protected ObscuredFloat SleepTime = 0.0f;
	protected ObscuredBool  SLEEP = false;
	
	protected ObscuredBool FREEZE = false;


	protected ObscuredFloat FreezeTime = 0.0f;
	/// <summary> MOVE SPEED DOWN 프리징 시간 끝남 </summary>
	public ObscuredFloat DECAgi = 0.0f;	
	
	protected ObscuredFloat SlowlyTime = 0.0f;
	
	
	protected ObscuredFloat KnockBackTime = 0.0f;		
	
	public ObscuredFloat DECAcc = 0;	/// <summary> (명중률 Down) </summary>

	protected ObscuredFloat BlindTime = 0.0f;

	protected ObscuredBool HARDEN = false;


	protected ObscuredFloat HardenTime = 0.0f;

	protected ObscuredBool  is_STUN = false;
	protected ObscuredFloat FaintTime = 0.0f;

	protected ObscuredBool is_TEMPTATION = false;
	protected ObscuredFloat TemptationTime = 0.0f;
	protected ObscuredInt TemptationStopDist = 0;

	protected ObscuredFloat SilenceTime = 0.0f;
	protected ObscuredBool  b_is_Silence = false;
	
	
	//////////////////////////////////////////////////////// 스킬 사용 불가
	/// <summary> 내 빌런의 스킬 사용 불가 계산 </summary>
	public ObscuredBool SKILLABLE = true;
	#endregion
		
	#region BUFF
	
	protected ObscuredFloat Instant_DeadTime = 0.0f;
	protected ObscuredBool INSTANT_DEAD_CURE = false;

	protected ObscuredFloat NonHPHealTime = 0.0f;
	
	protected ObscuredFloat NonMPHealTime = 0.0f;
	#endregion BUFF
	
	#region NOT CLASS
	protected ObscuredFloat harmReductionVal = 0f;
	protected ObscuredFloat harmReductionTime = 0f;
	
	protected ObscuredFloat provokeTime = 0f;
	#endregion NOT CLASS
	
	#endregion BUFF
	
	public string str_DI_ANI=string.Empty,
				str_SK1_ANI=string.Empty,
				str_SK2_ANI=string.Empty,
				str_SK3_ANI=string.Empty,
				str_SKCOMBO_ANI=string.Empty,
				str_ST_ANI=string.Empty,
				str_AK1_ANI=string.Empty,
				str_AK2_ANI=string.Empty,
				str_HT_ANI=string.Empty,
				str_CA_ANI=string.Empty,
				str_BA_ANI=string.Empty,
				str_RN_ANI=string.Empty,
				str_POSE_ANI=string.Empty;
	
	#endregion ObscuredValiable

	private ObscuredFloat EFF_POS_UPPER_BAR = 10.0f;

	public ObscuredBool NONHPHEAL = false;
	
	public ObscuredBool NONMPHEAL = false;
	
	/// <summary>
	/// 디버프 상태일때 상시 DEBUF 처리  ['skillable = false' 이걸 실행할 것인가?] 커스텀 프로퍼티
	/// </summary>
	public ObscuredBool DEBUFF_STATE = false;
	
    public ObscuredFloat UpdateTime = 0.1f;
    
    private ObscuredBool          m_b_DontMove = false;
    private ObscuredBool          m_b_DontAtt = false;
    protected ObscuredBool SearchingStart = false;
    /// <summary>m_bSkill이 true일때 Skill을 사용중인것</summary>	
    private ObscuredBool m_bSkill = false;
    protected ObscuredBool DISTANCE_CHECK = true;
    public ObscuredBool DISTANCE_START = false;
    
    /// <summary>
    /// 프리팹상 몬스터 레벨 (Lv.10 표기)
    /// - 몬스터에 있는 변수로,
    ///   프리팹에 직접 지정하시면 됩니다. ^^
    /// </summary>
    public ObscuredInt m_ctrLevel = 1;
    
    protected ObscuredInt ATTCOUNT = 0;
    
    /// <summary> 던전 찾기 max range : getDistanceLimit() + 100 </summary>
    protected readonly float DUNGEON_FIND_RANGE = 300.0f;
    
    /// <summary>
    /// Starts empty for every instance.
    /// </summary>
    protected Queue<CreatureBase.ATT_DAMAGE> m_ATT_DAMAGE = new Queue<ATT_DAMAGE>();
    
    /// <summary>
    /// Only the slots are allocated here. All 15 entries start null.
    /// </summary>
    protected AudioSource[] aAudioSorce = new AudioSource[15];
    
    public virtual ObscuredInt NOW_HP
    {
	    get {return m_NOW_HP;}
	    set
	    {
	        // Unlike NOW_MP, setting HP here does not refresh any UI.
	        m_NOW_HP = value;
	    }
    }
	
	public ObscuredInt Max_HP
	{
		get { return m_Max_HP; }
		set { m_Max_HP = value; }
	}
	
	public virtual ObscuredInt NOW_MP
	{
	    get { return m_NOW_MP; }
	    set
	    {
	        // The MP bar is refreshed only when the value actually changes, so assigning the same
	        // value does not call updateMP.
	        if (m_NOW_MP != value)
	        {
	            m_NOW_MP = value;

	            updateMP();
	        }
		}
	}
	
	public ObscuredInt Max_MP
	{
		get { return m_Max_MP; }
		set { m_Max_MP = value; }
	}

	public virtual bool SKILL
	{
		get { return m_bSkill; }
		set
		{
			// The flag is written only when it changes. Overrides can hook the transition.
			if (m_bSkill != value)
			{
				m_bSkill = value;
			}
		}
	}

    public virtual void Awake()
    {	
        this.initData();
        // This is written only after initData returns, so a unit whose init threw keeps this field
        // unset.
        TEST_AWAKE = "AWAKE DONE!!!";
        // Units woken while the dungeon loading scene is active start with their renderers hidden.
        if (EnterLoadPage.Loading_Number == Loading_Scene.Loading_Dungeon_Scene)
        {
            set_rendererVisi(false);
        }
    }
    
    private void makeSummonPos()
    {
	    if (m_objSummonPos == null)
	    {
		    m_objSummonPos = new GameObject();
		    m_objSummonPos.name = "SUMMON_POS";
		    m_objSummonPos.transform.parent = agent.transform;
		    // The summon point sits 7 up and 30 forward in the agent's local space, so it turns
		    // with the agent. It relies on agent already being set by initData.
		    m_objSummonPos.transform.localPosition = new Vector3(0, 7.0f, 30.0f);
	    }
    }

    public GameObject getSummonPos()
    {
	    return m_objSummonPos;
    }
    
    public Vector3 getSummonPosVec()
    {
	    // Falls back to the unit's own position when the summon point was never made.
	    if (m_objSummonPos == null) return base.transform.position;
	    return m_objSummonPos.transform.position;
    }
    
    protected void makeBuffObj()
    {
	    // Creates the anchor only once, so repeated calls keep the existing child.
	    if (BuffObj == null)
	    {
		    BuffObj = new GameObject();
		    BuffObj.name = "BUFF";
		    BuffObj.transform.parent = agent.transform;
		    BuffObj.transform.localPosition = new Vector3(0, 0, 0);
	    }
    }
    public Transform getBuffObjTrans()
    {
	    if (BuffObj != null)
	    {
		    return BuffObj.transform;
	    }
	    // Without a buff anchor, buffs attach to the agent's transform instead.
	    return agent.transform;
    }
    
	protected void initData()
	{
		// Everything below depends on agent, since Range, the buff anchor and the summon point all
		// hang off agent.transform. If the component or the Range child is missing, this throws
		// before any list or dictionary is created.
		agent = this.gameObject.GetComponent("NavMeshAgent") as NavMeshAgent;
		Range = agent.transform.FindChild(Define.Define.str_Range).gameObject;
		
		m_listInRangeEnemy = new List<KeyValuePair<float, CreatureBase>>();
		m_list_Buff = new List<KeyValuePair<SKILL_OPTION, GameObject>>();
		m_listInRangeParty = new List<CreatureBase>();
		m_listProvokedCRT = new List<CreatureBase>();
		
		// A zero probability is treated as "not set in the prefab" and replaced with the 90
		// default. A unit cannot be given a real probability of exactly zero here.
		if (FAR_ATT_PROBABILITY == 0) FAR_ATT_PROBABILITY = DEFAULT_FAR_ATT_PROBABILITY;
		
		//////////////////////////////////////////////////////////////////////////
        m_dic_DontMoveIndex = new Dictionary<SKILL_OPTION, int>();
        // The move-lock and attack-lock maps give the same option different bit positions. For
        // example, SLEEP is bit 2 here but bit 1 in the attack map, because DONTMOVE only locks
        // movement. Always look an option's index up in its own map.
        m_dic_DontMoveIndex.Add(SKILL_OPTION.FEAR,          0);
        m_dic_DontMoveIndex.Add(SKILL_OPTION.DONTMOVE,      1);
        m_dic_DontMoveIndex.Add(SKILL_OPTION.SLEEP,         2);
        m_dic_DontMoveIndex.Add(SKILL_OPTION.FREEZE,        3);
        m_dic_DontMoveIndex.Add(SKILL_OPTION.STUN,          4);
        m_dic_DontMoveIndex.Add(SKILL_OPTION.TEMPTATION,    5);
        m_dic_DontMoveIndex.Add(SKILL_OPTION.KNOCK_DOWN,    6);
        m_dic_DontMoveIndex.Add(SKILL_OPTION.WAIT,        	7);
        
        m_dic_DontAttIndex = new Dictionary<SKILL_OPTION, int>();
        m_dic_DontAttIndex.Add(SKILL_OPTION.FEAR,           0);
        m_dic_DontAttIndex.Add(SKILL_OPTION.SLEEP,         	1);
        m_dic_DontAttIndex.Add(SKILL_OPTION.FREEZE,        	2);
        m_dic_DontAttIndex.Add(SKILL_OPTION.STUN,          	3);
        m_dic_DontAttIndex.Add(SKILL_OPTION.TEMPTATION,    	4);
        m_dic_DontAttIndex.Add(SKILL_OPTION.KNOCK_DOWN,    	5);
        m_dic_DontAttIndex.Add(SKILL_OPTION.WAIT,        	6);
        
        init_hset_goodBuff();
		init_hset_attPas();
		init_hset_attPas_CA();
		init_hset_hitPas();
        
        // The bit arrays are sized from the filled maps (8 move bits, 7 attack bits), so they must
        // be created after the maps. Adding an option to a map grows its array automatically.
        m_ba_DontMove = new BitArray(m_dic_DontMoveIndex.Count);
        m_ba_DontAtt = new BitArray(m_dic_DontAttIndex.Count);
        //////////////////////////////////////////////////////////////////////////
        
        CAST_EFF = new GameObject[6];
        
        // Must run after agent is assigned, because the buff anchor is parented to
        // agent.transform.
        makeBuffObj();
        
        this.initAniString();
        this.initDicAniSound();
        this.initElecTime();
		this.initWaitTime();
		
		m_dicManaShortActiveFunc = new Dictionary<SKILL_TYPE, DF_active>();
	}
    
	#region OVERRIDDEN BY EACH CREATURE
	public virtual void initSkillData() { }
	public virtual void initAgentRadius() { }
	public virtual Vector3 get_UI_Bar_Pos() { return Vector3.zero; }
	public virtual GameObject get_UI_Bar_orginal() { return null; }
	public virtual float get_ACC() { return 0.0f; }
	public virtual float get_AGI() { return 0.0f; }
	public virtual Skill getSkill() { return null; }
	public virtual bool isRunState() { return false; }
	public virtual int getSTATE() { return 0; }
	public virtual Transform getDebuffEff_Trans() { return null; }
	public virtual string getMapName() { return string.Empty; }
	#endregion
}
