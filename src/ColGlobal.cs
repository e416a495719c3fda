/*
 * Runs one PVP arena battle in a Unity scene. It builds each side's creatures from static team
 * info lists, places them on numbered slots, plays a timed opening, counts down a per-second timer
 * and then reports the result. Static state (the slot lists M_Cre/E_Cre, All_Cre, the dead and
 * alive counters, the info lists) outlives the scene, and the live instance is reached through
 * Col_Global, which lets the static dead-count setters call checkResult. The flow is Awake, then
 * Start, then SetDatas (or makeTempData in test mode), deployObject, StartOpenningEffect and
 * timer. ReachFirstPos fires once all creatures arrive, a death or timeout leads to SendResult,
 * and onExit resets the statics and loads the loading scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ColGlobal : MonoBehaviour {
	/// <summary>
	/// Used by createTempData to rebuild a team info list in place; the list is passed by ref so
	/// one lambda serves both static lists.
	/// </summary>
	private delegate void DelegateFunc_list(ref List<PVP_InfoData> in_listData, List<int> in_listIndex);
	/// <summary>
	/// Used by CreateCretureData to set the radius of a creature's Range SphereCollider.
	/// </summary>
	private delegate void DF_crt_float(CreatureBase in_crt, float in_radius);
	/// <summary>
	/// The two delegates below are used only by targetNull: one walks a creature list, the other
	/// clears a matching target.
	/// </summary>
	private delegate void DelegateFunc_list_Obj(List<GameObject> in_list);
	private delegate void DelegateFunc_obj(GameObject in_obj);

	/// <summary>
	/// Passed by updateTimeScale to DunBuTime.setTimeScale when the opening sequence starts; onExit
	/// later sets the scale back to 1.
	/// </summary>
	public float PVP_SPEED = 1.5f;
	/// <summary>
	/// Cast to int for setDestination, which sends MY to M_Cre and any other value to E_Cre.
	/// </summary>
	public enum CAMP
	{
		MY,
		ENEMY,
		MAX,
	}

	/// <summary>
	/// Indexed by each side's creation counter in CreateCretureData, so each list needs at least as
	/// many entries as that side creates creatures.
	/// </summary>
	public List<PVPHUD> HUD_My = new List<PVPHUD>(4);
	public List<PVPHUD> HUD_Enemy = new List<PVPHUD>(4);
	
	/// <summary>
	/// Start pads M_Cre and E_Cre with this many null slots so creatures can be written at index
	/// pos-1 in any order.
	/// </summary>
	private const int MAX_COUNT = 4;
	/// <summary>
	/// Applied to every created creature's Range SphereCollider radius.
	/// </summary>
	private const float RangeRadius = 360f;
	
	/// <summary>
	/// Scene paths resolved with GameObject.Find in Awake; Find returns null for an absent path, so
	/// the GetComponent calls there need these objects to exist.
	/// </summary>
	private const string MAIN_CAM_PATH = "BZ_CA01/Camera_MV/Main Camera";
	private const string CAM_ANI_PATH = "BZ_CA01";
	
	/// <summary>
	/// Set in Awake and cleared in OnDestroy; static members (updateTimeScale, ReachFirstPos, the
	/// dead-count setters) reach the running battle through it.
	/// </summary>
	public static ColGlobal Col_Global = null;
	/// <summary>
	/// Holds the PVPPlayer of a character-type creature on my side; if several are created the last
	/// one wins, and initData clears it.
	/// </summary>
	public static PVPPlayer P_CTR = null;
	public UILabel lbMyName;
	public UILabel lbEnemyName;
	public GameObject PSImage;
	public UISprite CountSprite;
	/// <summary>
	/// Battle length in timer ticks; Awake copies it into timeCount, replacing timeCount's
	/// initializer.
	/// </summary>
	public readonly int TIME_MAX = 300;
	private int timeCount = 5;
	public PVPResultPanel ResultPanel = null;
	public GameObject FriendResult = null;
	public UILabel lbTimer = null;
	/// <summary>
	/// Set once by SendResult; checkResult and timer stop acting once it is true, and SendResult
	/// exits early on a second call.
	/// </summary>
	private bool isResult = false;
	/// <summary>
	/// Walls handled after the opening: setHitWallAlpha swaps their material, setHitWallVisiOff
	/// deactivates them.
	/// </summary>
	public List<GameObject> unvisibleGameObject;
	public List<GameObject> list_outOfCam_HideGameObject;
	public Material wallMaterial;
	public Color WallTransparentColor = new Color(1f,1f,1f,0.2f);
	/// <summary>
	/// Becomes true only at the end of StartOpenningEffect; checkResult ignores dead-count changes
	/// before that.
	/// </summary>
	private bool isStart;
	public Camera MainCamera;
	private GameObject CamAniObj;
	public static Camera GUICamera = null;
	public static GameObject PVPUI = null;

	public float P_FULL_HP = 1f;
	public float P_NOW_HP = 1f;
	public float E_FULL_HP = 1f;
	public float E_NOW_HP = 1f;
	
	/// <summary>
	/// Parent of my side's creatures; its children named "1", "2", ... give the start pose for slot
	/// 0, 1, ...
	/// </summary>
	public GameObject My_Position;
	public GameObject Em_Position;
	/// <summary>
	/// Its children are used in order as destinations for the winning side in SendResult.
	/// </summary>
	public GameObject Ending_Position;
	/// <summary>
	/// Stay points are also addressed by child name "i+1" when setDestination moves a group.
	/// </summary>
	public GameObject My_StayPoint;
	public GameObject Em_StayPoint;
	
	public GameObject My_Station;
	public GameObject Em_Station;
	
	/// <summary>
	/// Its animation is stopped in Start and played two seconds into the opening.
	/// </summary>
	public GameObject Door;
	public GameObject flag;
	public GameObject touch;
	private CoolTimeManager m_coolTimeManager;
	
	public CoolTimeManager coolTimeManager {
		get { return m_coolTimeManager; }
		set { m_coolTimeManager = value; }
	}

	/// <summary>
	/// Slot list for my side: index i matches position child "i+1", and a null entry is an empty
	/// slot. Being static, it is cleared and padded again in Start.
	/// </summary>
	private static List<GameObject> M_Cre = new List<GameObject>();
	private static List<GameObject> E_Cre = new List<GameObject>();
	/// <summary>
	/// Every created creature in creation order, across both sides; used for NavMeshAgent and range
	/// toggles.
	/// </summary>
	private static List<GameObject> All_Cre = new List<GameObject>();
	/// <summary>
	/// Base NavMeshAgent speeds appended alongside All_Cre in CreateCretureData; setCretureSpeed
	/// reads it with All_Cre's index.
	/// </summary>
	private static List<float> creSpeed = new List<float>();

	private static int _MyCount = 0;
	/// <summary>
	/// The setter stores the value and then runs checkResult on the live instance, so each death
	/// increment can end the battle. For example, with myCharCount 3, setting 3 starts a loss once
	/// isStart is true.
	/// </summary>
	public static int MyDeadCount {
		get { return _MyCount; }
		set {
			_MyCount = value;
			
			Col_Global.checkResult();
		}
	}

	/// <summary>
	/// Incremented once per creature successfully created for my side; checkResult compares
	/// MyDeadCount against it.
	/// </summary>
	public static int myCharCount = 0;
	
	private static int _EmCount = 0;
	public static int EnemyDeadCount {
		get { return _EmCount; }
		set {
			_EmCount = value;
			
			Col_Global.checkResult();
		}
	}
	
	public static int EnemyCharCount = 0;
	/// <summary>
	/// Found on the DUN_UI object when it exists; otherwise the static keeps its previous value.
	/// </summary>
	public static DUN_EXIT EXIT = null;
	
	/// <summary>
	/// Passed by ref to CreateCretureData, which uses the current value for the object name and HUD
	/// index and then increments it; only successful creations count.
	/// </summary>
	private int MyNamingCount = 0, EmNamingCount = 0;
	
	//PVP에서 사용되는 모든 표시 라벨
	public List<UILabel> PVPLabels = new List<UILabel>();
	
	//BATTLEMESSAGE
	public UISprite BATTLEMESSAGE;
	
	public GameObject Prefab_Skill;

	public ColTest testBtn = null;
	public GameObject testAutoBtn = null;

	public bool m_bIsTest = false;
	public GameObject UI_Bar_ORG;

	public List<int> oooooo_effect_list_oooooo;
	public GameObject EFF_AngryAura_red;
	public GameObject EFF_AngryAura_blue;
	public GameObject AGIUP;
	public GameObject HEAL;
	public GameObject STUN;
	public GameObject DONTMOVE;
	public GameObject FREEZE;
	public GameObject SLEEP;
	public GameObject EFF_MyCre;
	public GameObject Critical;
	public GameObject Temp;
	public GameObject Fear;
	public GameObject Default_Hit_EFF;
	public GameObject Miss;
	public List<int> oooooo_finish_effect_list_oooooo;
	
	public static PetItem C1DATAINDEX;
	public static PetItem C2DATAINDEX;
	public static PetItem C3DATAINDEX;
	public static PetItem C4DATAINDEX;
	public static PetItem C5DATAINDEX;
	public static PetItem C6DATAINDEX;
	public static PetItem E1DATAINDEX;
	public static PetItem E2DATAINDEX;
	public static PetItem E3DATAINDEX;
	public static PetItem E4DATAINDEX;
	public static PetItem E5DATAINDEX;
	public static PetItem E6DATAINDEX;

	public bool m_bAutoBat = true;

	// Use this for initialization
	private void Awake()
	{
		// Resolves scene objects and stores this instance in Col_Global; it runs before Start, so
		// Start and SetDatas can rely on PVPUI, CamAniObj and the cameras.
		GameUtils.GameDebug.Log("##deb## init ColGlobal");
		b_PVP = true;
		Col_Global = this;
		
		// Gives the result panel a reference to this object.
		ResultPanel.manager = this.gameObject;
		
		MainCamera = (GameObject.Find(MAIN_CAM_PATH)).GetComponent<Camera>();
		CamAniObj = GameObject.Find(CAM_ANI_PATH);
		GUICamera = (GameObject.Find("UI Root (2D)/UICamera")).GetComponent<Camera>();
		GameUtils.GameDebug.Log("GUICamera!!!! + " + GUICamera);
		PVPUI = GameObject.Find("PVPUI").gameObject;
		
		// DUN_UI is optional; Find is called twice, once to test for the object and once to fetch
		// it.
		if (GameObject.Find("DUN_UI"))
		{
			EXIT = GameObject.Find("DUN_UI").GetComponent<DUN_EXIT>();
		}

		timeCount = TIME_MAX;
		coolTimeManager = GameObject.Find("CoolTimeManager").GetComponent<CoolTimeManager>();
	}

	/// <summary>
	/// Clears the statics that point into this scene so later static calls see null instead of
	/// destroyed objects; updateTimeScale and ReachFirstPos check Col_Global for null.
	/// </summary>
	void OnDestroy()
	{
		Col_Global = null;
		GUICamera = null;
		PVPUI = null;
	}
	#region PVP 인포 데이터 관련
	/// <summary>
	/// Static team descriptions read by SetDatas; filled through addMyTeamInfo/addEnemyTeamInfo or
	/// rebuilt by createTempData, and emptied by clearPVP_Info.
	/// </summary>
	static List<PVP_InfoData> m_list_myTeamInfo = new List<PVP_InfoData>();
	static List<PVP_InfoData> m_list_enemyTeamInfo = new List<PVP_InfoData>();

	/// <summary>
	/// Supplies CharID for the enemy name label and UserCode for the result request; initData
	/// replaces it with a new instance.
	/// </summary>
	public static rivalPlayerData rivalData = new rivalPlayerData();

	public static void clearPVP_Info()
	{
		if (null != m_list_enemyTeamInfo)
		{
			m_list_enemyTeamInfo.Clear();
		}

		if (null != m_list_myTeamInfo)
		{
			m_list_myTeamInfo.Clear();
		}
	}
	/// <summary>
	/// Returns null instead of throwing when the index is out of range; for example, with 3
	/// entries, index 3 or -1 gives null.
	/// </summary>
	public static PVP_InfoData getEnemyTeamInfo(int in_index)
	{
		if (null == m_list_enemyTeamInfo)
		{
			return null;
		}

		// 인덱스가 없는거 같은 경우 리턴 널
		if (m_list_enemyTeamInfo.Count <= in_index || in_index < 0)
		{
			return null;
		}

		return m_list_enemyTeamInfo[in_index];
	}

	public static PVP_InfoData getMyTeamInfo(int in_index)
	{
		if (null == m_list_myTeamInfo)
		{
			return null;
		}

		// 인덱스가 없는거 같은 경우 리턴 널
		if (m_list_myTeamInfo.Count <= in_index || in_index < 0)
		{
			return null;
		}

		return m_list_myTeamInfo[in_index];
	}

	/// <summary>
	/// Appends without checking for duplicates; SetDatas creates one creature per non-null entry,
	/// so a duplicate entry yields two creatures.
	/// </summary>
	public static void addMyTeamInfo(PVP_InfoData in_data)
	{
		if (null == m_list_myTeamInfo)
		{
			return;
		}

		m_list_myTeamInfo.Add(in_data);
	}

	public static void addEnemyTeamInfo(PVP_InfoData in_data)
	{
		if (null == m_list_enemyTeamInfo)
		{
			return;
		}

		m_list_enemyTeamInfo.Add(in_data);
	}

	public void TestAutoChange()
	{
		m_bAutoBat = !m_bAutoBat;
	}

	/// <summary>
	/// Starts the XML download coroutine and hands setTestData to it as the callback.
	/// </summary>
	private void GoDownloadXML()
	{
		GameUtils.GameDebug.Log("GoDownloadXML");
		StartCoroutine(Singleton<XMLSingleton>.Instance.DownloadXML(setTestData));
		GameUtils.GameDebug.Log("StartCoroutine(DownloadXML()) passed");
	}
	#endregion

	// Use this for initialization
	void Start () {  
		// The door is stopped here so StartOpenningEffect can play it from the start.
		Door.animation.Stop();

		// init 로직 씬로드 추가
		M_Cre.Clear();
		// The static slot lists may still hold the previous battle, so they are emptied and
		// refilled with MAX_COUNT nulls before any creature is placed.
		E_Cre.Clear();
		for (int i = 0; i < MAX_COUNT; i++)
		{
			M_Cre.Add(null);
			E_Cre.Add(null);
		}
		All_Cre.Clear();

		#region Reset
		UIReset();
		CamAniObj.animation.Stop();
		n_Round = 1;
		isGameOver = false;
		Singleton<SoundManager>.Instance.PlayBGM(SOUND_DEFINE.ArenaBGM);
		#endregion
		
		
		// An empty nickname puts the scene in test mode: the test buttons show and creatures are
		// built only after makeTempData. Otherwise SetDatas uses the info lists that are already
		// filled.
		if (string.IsNullOrEmpty(Singleton<WorldData>.Instance.m_playerData.NickName))
		{
			setTest(true);
		}
		else
		{
			setTest(false);
			SetDatas();
		}
	}

	/// <summary>
	/// Applies PVP_SPEED only while a battle instance exists.
	/// </summary>
	public static void updateTimeScale()
	{
		if (null != Col_Global)
		{
			DunBuTime.setTimeScale(Col_Global.PVP_SPEED, true);
		}
	}

	/// <summary>
	/// In test mode the timer never decrements (see timer), so a battle can end only by deaths.
	/// </summary>
	private void setTest(bool in_isTest)
	{
		m_bIsTest = in_isTest;
		
		testBtn.gameObject.SetActive(in_isTest);
		testAutoBtn.gameObject.SetActive(in_isTest);
		foreach (PVPHUD p in HUD_My)
		{
			p.setIsTest(in_isTest);
		}
		foreach (PVPHUD p in HUD_Enemy)
		{
			p.setIsTest(in_isTest);
		}
	}

	#region Data 설정

	
	/// <summary>
	/// Stores the index lists that setTestData later turns into info lists, then starts the XML
	/// download.
	/// </summary>
	public void makeTempData(List<int> in_myTeam, List<int> in_enemyTeam)
	{
		list_testMyTeam = in_myTeam;
		list_testEnemyTeam = in_enemyTeam;

		GoDownloadXML();
	}

	List<int> list_testMyTeam = new List<int>();
	List<int> list_testEnemyTeam = new List<int>();

	/// <summary>
	/// Both sides' data are initialised and their stat gauges loaded before createTempData, because
	/// createTempData looks up table data from the XML singleton.
	/// </summary>
	private void setTestData()
	{
		Singleton<WorldData>.Instance.m_playerData.Init();
		Singleton<WorldData>.Instance.m_enemyData.Init();
		Singleton<WorldData>.Instance.m_playerData.m_addStatGuageData.SetXMLData();
		Singleton<WorldData>.Instance.m_enemyData.m_addStatGuageData.SetXMLData();

		createTempData(list_testMyTeam, list_testEnemyTeam);

		SetDatas();
	}

	/// <summary>
	/// Creates my side with type 0 and the enemy with type 1, skipping null entries.
	/// </summary>
	private void SetDatas()
	{
		GameUtils.GameDebug.Log("initColosseum");

		foreach(PVP_InfoData p in m_list_myTeamInfo)
		{
			if (null != p)
			{
				CreateCretureData(0, p, ref MyNamingCount);
			}
		}
		foreach (PVP_InfoData p in m_list_enemyTeamInfo)
		{
			if (null != p)
			{
				CreateCretureData(1, p, ref EmNamingCount);
			}
		}
		// The sum counts only creatures that were actually created, because the naming counters
		// increase only on success; ReachFirstPos waits for this many arrivals.
		m_iTotalCount = MyNamingCount + EmNamingCount;
		m_iReachCount = 0;
		StartCoroutine(deployObject());
		
		lbMyName.text = Singleton<WorldData>.Instance.m_playerData.NickName;
		// The enemy label shows rivalData.CharID.
		lbEnemyName.text = rivalData.CharID;
		PSImage.SetActive(true);
	}

	/// <summary>
	/// Arrival bookkeeping for ReachFirstPos, reset in SetDatas before deployment starts.
	/// </summary>
	private static int m_iTotalCount = 0;
	private static int m_iReachCount = 0;
	/// <summary>
	/// Counts arrivals at the first destination. Only the call that makes the count equal
	/// m_iTotalCount acts; with 3 + 3 creatures that is the sixth call, and calls after it do
	/// nothing. That call restricts agents to area mask 1, hides the walls and out-of-camera
	/// objects, and switches the aggro ranges on.
	/// </summary>
	public static void ReachFirstPos()
	{
		m_iReachCount++;

		if (m_iReachCount == m_iTotalCount)
		{
			SetWalkableMaskSwitch();

			if (null != Col_Global)
			{
				Col_Global.setHitWallVisiOff();

				Col_Global.setAgroArea(true);

				Col_Global.setOutofCamVisiOff();
			}
		}
	}

	/// <summary>
	/// Resets the shared static state before leaving. The dead-count setters call checkResult here,
	/// which returns early while isStart is false or isResult is true; both flags are reset only at
	/// the end.
	/// </summary>
	private void initData()
	{
		// 초기화 로직
		clearPVP_Info();
		P_CTR = null;
		rivalData = new rivalPlayerData();
		M_Cre.Clear();
		E_Cre.Clear();
		All_Cre.Clear();
		n_Round = 1;
		isGameOver = false;
		MyDeadCount = 0;
		EnemyDeadCount = 0;
		myCharCount = 0;
		EnemyCharCount = 0;
		isStart = false;
		isResult = false;
	}

	/// <summary>
	/// Builds test info lists from table indexes. An index above 6 becomes a pet (Type 1) read from
	/// the pet table; any other index becomes a job character (Type 0). For example, {3, 12} gives
	/// a job entry at pos 1 and a pet entry at pos 2. An entry whose lookup fails is still added
	/// with default stats.
	/// </summary>
	private void createTempData(List<int> in_myTeam, List<int> in_enemyTeam)
	{
		DelegateFunc_list df_list = (ref List<PVP_InfoData> in_listData, List<int> in_listIndex) =>
				{
					if (null == in_listData)
					{
						return;
					}

					// The target list is emptied first, so each call replaces the previous team.
					if (in_listData.Count != 0)
					{
						in_listData.Clear();
					}

					for (int ii = 0; ii < in_listIndex.Count; ii++)
					{
						int idx = in_listIndex[ii];
						PVP_InfoData temp = new PVP_InfoData();
						temp.TableIndex = (short)idx;
						if (idx > 6)
						{
							temp.Type = 1;
							PetData pd = Singleton<XMLSingleton>.Instance.FindPetList(temp.TableIndex);
							if (null != pd)
							{
								temp.total_HP = pd.Cre_Hp * 10000; // * 10000, 게이지가 10000이기 때문에
								temp.total_MP = pd.Cre_Mp;
								temp.total_minATK = pd.Cre_Attack;
								temp.total_maxATK = pd.Cre_MAttack;
								temp.total_DEF = pd.Cre_Deffence;
								temp.total_CRI = pd.Cre_Critical;
								temp.total_DOD = pd.Cre_Dod;
								temp.total_HIT = pd.Cre_Hit;
							}
						}
						else
						{
							temp.Type = 0;
							JobData cd = Singleton<XMLSingleton>.Instance.FindJobData(temp.TableIndex, 0);
							if (null != cd)
							{
								temp.total_HP = cd.maxhp * 10000; // * 10000, 게이지가 10000이기 때문에
								temp.total_MP = cd.maxmp;

								temp.total_minATK = cd.JT_MINATK;
								temp.total_maxATK = cd.JT_MAXATK;

								temp.total_DEF = cd.def;
								temp.total_CRI = cd.cri;
								temp.total_DOD = cd.agi;
								temp.total_HIT = cd.acc;
							}
						}

						temp.Level = 1;
						// pos is 1-based and follows list order; CreateCretureData writes the
						// creature to slot pos-1.
						temp.pos = ii + 1;
						// 기본 적으로 PVP의 레벨은 1로 셋팅한다.

						in_listData.Add(temp);
					}
				};

		df_list(ref m_list_myTeamInfo, in_myTeam);
		df_list(ref m_list_enemyTeamInfo, in_enemyTeam);
	}

	#endregion
	
	#region MyRegion
	/// <summary>
	/// Hides the first eight children of HUDList, so HUDList needs at least eight children; PSImage
	/// is hidden too.
	/// </summary>
	public void UIReset()
	{
		for (int i = 0; i < 8; i++)
		{
			PVPUI.transform.FindChild("HUDList").GetChild(i).gameObject.SetActive(false);
		}
		PSImage.gameObject.SetActive(false);
	}

	/// <summary>
	/// Creates one creature for side TargetType (0 mine, 1 enemy) from pvpData and wires its HUD.
	/// It returns early, without touching Count, on null data, level 0 or a missing table row. A
	/// TableIndex of 0 is only logged. The model comes from the CDN loader or from Resources under
	/// "Character/" or "Monster/".
	/// </summary>
	public void CreateCretureData(int TargetType, PVP_InfoData pvpData, ref int Count)
	{
		
		DF_crt_float df_crt_float = (CreatureBase in_crt, float in_radius) =>
				{
					if (null != in_crt && null != in_crt.Range)
					{
						SphereCollider sc = in_crt.Range.GetComponent<SphereCollider>();
						if (null != sc)
						{
							sc.radius = in_radius;
						}
					}
				};

		if (null == pvpData)
		{
			GameUtils.GameDebug.Log("##deb## CreateCretureData : NULL Data");
			return;
		}
		if (0 == pvpData.Level)
		{
			GameUtils.GameDebug.Log("##deb## CreateCretureData : Unable level");
			return;
		}
		if (0 == pvpData.TableIndex)
		{
			GameUtils.GameDebug.Log("##deb## CreateCretureData : Unable idx");
		}

		GameObject go;
		
		byte Type = pvpData.Type;
		int IDX = pvpData.TableIndex; //Index
		int GRADE = pvpData.Grade; //Grade
		
		string IconName = string.Empty;
		int maxhp = 0;
		
		// Defaults kept only if a branch returns before overwriting them; both branches overwrite
		// them from the table.
		int nValue = 6; // 공격력 값 * 10% (파라미터 소수점 밑 표시를 버리기 위한 용도 값)
		int nCapacity = 1; // 역량 값
		
		string Skill_0Name = string.Empty;
		string Skill_1Name = string.Empty;

		int Skill_0CoolTime = 0;
		int Skill_1CoolTime = 0;
		
		if(0 == Type) {
			JobData tableData = Singleton<XMLSingleton>.Instance.FindJobList(IDX);
			if(null == tableData) {
				GameUtils.GameDebug.Log("CreateCretureData char data null error : " + IDX);
				return;
			}
			
			if (DunCallSample._VerCDN)
			{
				go = CDNLoadManager.CreateModel(tableData.Model, Vector3.zero, Quaternion.Euler(Vector3.zero));
			}
			else
			{
				go = Instantiate(Resources.Load("Character/" + tableData.Model)) as GameObject;
			}
			
			// The model's Player component is removed and its PVPPlayer is configured and enabled
			// instead.
			Destroy(go.GetComponent<Player>());
			PVPPlayer cre = go.GetComponent<PVPPlayer>();
			
			GameUtils.GameDebug.Log("insert data");
			cre.setCRTData(tableData);
			GameUtils.GameDebug.Log("end insert data");

			//================ 이 위치가 주인공은 스킬 라인 타입을 셋팅하고 몬스터는 플레이어 라인 타입을 셋팅한다. 잘못되어있음을 주의하자¬¬ =======
			int _skillLineType = tableData.JT_AttRan;
			cre.set_attRan(_skillLineType);
			//====================================================
			
			cre.enabled = true;
			
			IconName = tableData.icon;
			maxhp = tableData.maxhp;
			
			cre.m_ctrLevel = pvpData.Level;
			cre.pInfoData = pvpData;
			nCapacity = tableData.JT_Capa;
			nValue = tableData.JT_Value;
			
			if(tableData.acSkill1 != 0) {
				SkillData skillData0 = Singleton<XMLSingleton>.Instance.FindSkillList(tableData.acSkill1);
				if(null != skillData0) {
					Skill_0Name = skillData0.icon;
					// The cooldown shown on the HUD is taken from ST_LinkSkillP.
					Skill_0CoolTime = skillData0.ST_LinkSkillP;
				}
			}

			if(tableData.acSkill2 != 0) {
				SkillData skillData1 = Singleton<XMLSingleton>.Instance.FindSkillList(tableData.acSkill2);
				if(null != skillData1) {
					Skill_1Name = skillData1.icon;
					Skill_1CoolTime = skillData1.ST_LinkSkillP;
				}
			}
			
			// 주인공 캐릭터의 PVPPlayer 컨트롤러를 가져오기 위한 변수
			if (0 == TargetType)
			{
				P_CTR = cre;
			}
		} else {
			PetData tableData = Singleton<XMLSingleton>.Instance.FindPetList(IDX);
			
			if(null == tableData) {
				GameUtils.GameDebug.Log("CreateCretureData pet data null error : " + IDX);
				return;
			}
			
			if (DunCallSample._VerCDN)
			{
				go = CDNLoadManager.CreateModel(tableData.Cre_Model, Vector3.zero, Quaternion.Euler(Vector3.zero));
			}
			else
			{
				go = Instantiate(Resources.Load("Monster/" + tableData.Cre_Model)) as GameObject;
			}
			
			// Pet models lose MonScript and PETCTR; PVPControl drives them in this mode.
			Destroy(go.GetComponent<MonScript>());
			Destroy(go.GetComponent<PETCTR>());
			PVPControl cre = go.GetComponent<PVPControl>();
			cre.setCRTData(tableData);
			cre.enabled = true;

			IconName = tableData.Cre_Icon;
			maxhp = tableData.Cre_Hp;
						
			cre.m_ctrLevel = pvpData.Level;
			cre.pInfoData = pvpData;
			
			nValue = tableData.Cre_Value;
			nCapacity = tableData.Cre_Capa; ;
			
			if(tableData.Cre_Skill != 0) {
				SkillData skillData = Singleton<XMLSingleton>.Instance.FindSkillList(tableData.Cre_Skill);
				if(null != skillData) {
					Skill_0Name = skillData.icon;
					Skill_0CoolTime = skillData.ST_LinkSkillP;
				}
			}
			
			if(tableData.Cre_Skill2 != 0) {
				SkillData skillData = Singleton<XMLSingleton>.Instance.FindSkillList(tableData.Cre_Skill2);
				if(null != skillData) {
					Skill_1Name = skillData.icon;
					Skill_1CoolTime = skillData.ST_LinkSkillP;
				}
			}
		}

		PVPHUD hud = null;
		
		// 팀의 몬스터만큼 리스트와 position 위치를 잡아줘야 함 , 순서는 인덱스 순서로 넣는다. 즉 팀 포지션과 몬스터 리스트는 동일한 인덱스를 공유 한다.
		if (0 == TargetType)
		{
			go.transform.parent = My_Position.transform;
			go.name = "MY_" + (Count).ToString();
			// The creature overwrites slot pos-1 of the null padding added in Start, so arrival
			// order does not move other creatures. deployObject and setDestination map list index
			// i to the position child named i+1.
			while (M_Cre.Count < pvpData.pos) M_Cre.Add(null);
			// pos must be at least 1; for example, pos 3 writes M_Cre[2].
			M_Cre[pvpData.pos - 1] = go.gameObject;
			
			go.tag = "Pet";
			// The HUD follows creation order (Count), not pos, so a creature created first with
			// pos 3 still uses HUD_My[0].
			hud = HUD_My[Count];
			
			// 나의 팀 몬스터 수
			myCharCount++;
		}
		else
		{
			go.transform.parent = Em_Position.transform;
			go.name = "EM_" + (Count).ToString();
			while (E_Cre.Count < pvpData.pos) E_Cre.Add(null);
			E_Cre[pvpData.pos - 1] = go.gameObject;
			
			go.tag = "Monster";

			hud = HUD_Enemy[Count];
			
			// 상대 팀 몬스터 수
			EnemyCharCount++;
		}
		
		
		// A missing CreatureCol skips only the HUD link, the team flag and the range radius; the
		// HUD is still filled below.
		CreatureCol creCol = go.GetComponent<CreatureCol>();
		if (null != creCol)
		{
			creCol.hud = hud;

			hud.setSkillCrt(creCol);
			
			creCol.isUserTeam = ((0 == TargetType) ? true : false);

			df_crt_float(creCol, RangeRadius);
		}

		hud.SetHud(IconName, maxhp, pvpData.Level, nValue, nCapacity);
		hud.setSkillIcon(Skill_0Name, Skill_1Name, Skill_0CoolTime, Skill_1CoolTime);

		// The pose is reset under the team parent; deployObject later copies the slot child's
		// local pose.
		go.transform.localRotation = Quaternion.Euler(Vector3.zero);
		go.transform.localPosition = Vector3.zero;

		All_Cre.Add(go);
		// Speed is appended in step with All_Cre so both lists share indexes.
		creSpeed.Add(go.GetComponent<NavMeshAgent>().speed);

		// Reached only on success, so the ref counter always equals the number of creatures
		// created for that side.
		Count++;
	}

	/// <summary>
	/// Set true in Awake and false in SendResult.
	/// </summary>
	public static bool b_PVP = false;

	public static float Pet_DelayTime = 0.3f;
	public static float DontMoveADDValue = 1.1f;
	public static int DeBuffCounts = 11;
	public static bool isGameOver = false;
	public static bool D_Player = false;
	public static bool WINNER = false;
	public static bool RequestCall = false;
	/// <summary>
	/// Reset to 1 in Start and in initData, together with isGameOver.
	/// </summary>
	public static int n_Round = 1;

	/// <summary>
	/// Opening timeline: wait one frame and apply the time scale, wait 2 s, open the door, wait 2
	/// s, then play the camera animation. Agents are enabled with aggro ranges off, so both sides
	/// walk to their stay points without engaging; ReachFirstPos turns the ranges back on. The
	/// timer is then shown, isStart is set and the timer loop begins.
	/// </summary>
	private IEnumerator StartOpenningEffect()
	{
		yield return new WaitForEndOfFrame();
		updateTimeScale();

		yield return new WaitForSeconds(2.0f);
			
		Door.animation.Play();

		yield return new WaitForSeconds(2.0f);
		
		//카메라 애니메이션 재생
		if (null != CamAniObj)
		{
			CamAniObj.animation.Play();
		}
		
		activeNaviMeshAgent(true);
		setAgroArea(false);
		
		//전투 시작
		setDestination((int)CAMP.MY, true, My_StayPoint, true);
		// The true flag marks this as the first move, which sets IsFirstReachCheck on each moved
		// creature.
		setDestination((int)CAMP.ENEMY, true, Em_StayPoint, true);
		
		lbTimer.gameObject.SetActive(true);
		isStart = true;
		
		CountSprite.enabled = false; //3,2,1,START 이미지 끄기
		
		yield return StartCoroutine(timer());
	}

	/// <summary>
	/// Puts wallMaterial on every non-null object in unvisibleGameObject.
	/// </summary>
	public void setHitWallAlpha()
	{
		DF_ChangeVisi df_setHitWallAlpha = (GameObject in_obj) =>
		{
			if (null != in_obj)
			{
				// 하이라이트
				in_obj.renderer.sharedMaterial = wallMaterial;
			}
		};

		setVisiChange(df_setHitWallAlpha, unvisibleGameObject);
	}

	/// <summary>
	/// Deactivates the walls; ReachFirstPos calls it once all creatures have arrived.
	/// </summary>
	public void setHitWallVisiOff()
	{
		DF_ChangeVisi setHitWallVisiOff = (GameObject in_obj) =>
			{
				if (null != in_obj)
				{
					in_obj.SetActive(false);
				}
			};
		DF_ChangeVisi df_setVisiOff = setHitWallVisiOff;

		setVisiChange(df_setVisiOff, unvisibleGameObject);
	}

	public void setOutofCamVisiOff()
	{
		DF_ChangeVisi setOutOfCamVisiOff = (GameObject in_obj) =>
			{
				if (null != in_obj)
				{
					in_obj.SetActive(false);
				}
			};
		DF_ChangeVisi df_setVisiOff = setOutOfCamVisiOff;

		setVisiChange(df_setVisiOff, list_outOfCam_HideGameObject);
	}

	/// <summary>
	/// Applies in_func to each non-null object; nothing happens when in_func is null.
	/// </summary>
	private void setVisiChange(DF_ChangeVisi in_func, List<GameObject> in_targetListObj)
	{
		foreach (GameObject obj in in_targetListObj)
		{
			if (null != obj
				&& null != in_func)
			{
				in_func(obj);
			}
		}		
	}

	/// <summary>
	/// Sets each creature's NavMeshAgent walkableMask to 1, limiting it to area 0, and disables and
	/// re-enables the agent right after the change.
	/// </summary>
	private static void SetWalkableMaskSwitch()
	{
		int len = All_Cre.Count;
		for (int i = 0; i < len; i++)
		{
			if (null != All_Cre[i])
			{
				Transform tr = All_Cre[i].transform;
				(tr.gameObject.GetComponent<NavMeshAgent>()).walkableMask = 1;
				(tr.gameObject.GetComponent<NavMeshAgent>()).enabled = false;
				(tr.gameObject.GetComponent<NavMeshAgent>()).enabled = true;
			}
		}
	}	

	/// <summary>
	/// Yields at least one frame, then one more frame each time the animation is still playing.
	/// </summary>
	private IEnumerator WaitForAnimation(Animation animation)
	{
		if (null == animation)
		{
			yield return null;
		}
		do
		{
			yield return null;
		} while (animation.isPlaying);
	}
		
	/// <summary>
	/// Places every filled slot at the Position child named i+1. The creatures are parented to
	/// My_Position or Em_Position, the same parent as those children, so copying localPosition and
	/// localRotation puts each creature exactly on its marker. Each filled slot needs a matching
	/// child, and the opening runs afterwards.
	/// </summary>
	private IEnumerator deployObject()
	{
		int len = M_Cre.Count;
		int i = 0;
		while (i < len)
		{
			if (null != M_Cre[i])
			{
				Transform tr = M_Cre[i].transform;
				Transform target = My_Position.transform.FindChild((i+1).ToString()).transform;
				tr.localPosition = target.localPosition;
				tr.localRotation = target.localRotation;
				tr.gameObject.SetActive(true);
			}
			i++;		
		}
		len = E_Cre.Count;
		for (i = 0; i < len; i++)
		{
			if (null != E_Cre[i])
			{
				Transform tr = E_Cre[i].transform;
				Transform target = Em_Position.transform.FindChild((i + 1).ToString()).transform;
				tr.localPosition = target.localPosition;
				tr.localRotation = target.localRotation;
				tr.gameObject.SetActive(true);
			}
		}
		
		yield return StartCoroutine(StartOpenningEffect());
	}

	/// <summary>
	/// Turns every creature's NavMeshAgent on or off.
	/// </summary>
	private void activeNaviMeshAgent(bool b)
	{
		for (int i = 0; i < All_Cre.Count; i++)
		{
			if (null != All_Cre[i])
			{		
				Transform tr = All_Cre[i].transform;
				(tr.gameObject.GetComponent<NavMeshAgent>()).enabled = b;	
			}
		}
	}

	/// <summary>
	/// Uses the creature's Range field when set, otherwise a child found by
	/// Define.Define.str_Range; creatures without CreatureBase are skipped.
	/// </summary>
	private void setAgroArea(bool in_bIsActive)
	{
		for (int ii = All_Cre.Count, i = 0; i < ii; i++)
		{
			if (null != All_Cre[i])
			{
				//인식 범위 활성화
				CreatureBase crt = All_Cre[i].GetComponent<CreatureBase>();
				if (null != crt)
				{
					if (null != crt.Range)
					{
						crt.Range.SetActive(in_bIsActive);
					}
					else
					{
						Transform t = All_Cre[i].transform.Find(Define.Define.str_Range);
						if (t)
						{
							t.gameObject.SetActive(in_bIsActive);
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Multiplies each stored base speed; for example, a base of 3.5 and multi 1.5 gives 5.25.
	/// </summary>
	private void setCretureSpeed(float multi)
	{
		for (int i = 0; i < All_Cre.Count; i++)
		{
			if (null != All_Cre[i])
			{
				Transform tr = (All_Cre[i]).transform;
				(tr.gameObject.GetComponent<NavMeshAgent>()).speed = creSpeed[i] * multi;
			}
		}
	}

	/// <summary>
	/// Sends one side's creatures toward dest. With isGroup, slot i goes to the dest child named
	/// i+1; otherwise all go to dest itself. Only creatures whose agent is enabled and which have a
	/// CreatureCol are moved; they are switched to run state and given the target's world position.
	/// </summary>
	private void setDestination(int type, bool isGroup, GameObject dest, bool in_isFirstMove = false)
	{
		List<GameObject> list_targetToMove = new List<GameObject>();

		if(type == (int)CAMP.MY)
		{
			// This assigns the static list itself, not a copy; the list created above is
			// discarded.
			list_targetToMove = M_Cre;
		}
		else
		{
			list_targetToMove = E_Cre;
		}
		
		int len = list_targetToMove.Count;
		for (int i = 0; i < len; i++) {
		    if (null != list_targetToMove[i])
		    {
				Transform tr = list_targetToMove[i].transform;
				Transform target;
				if (isGroup) {
					target = dest.transform.FindChild((i + 1).ToString()).transform;
				}
				else
				{
					target = dest.transform;
				}
				
				NavMeshAgent n = (tr.gameObject.GetComponent<NavMeshAgent>());

				if (n.enabled)
				{
					CreatureCol creCol = tr.GetComponent<CreatureCol>();
					if (null != creCol)
					{
						creCol.setSTATE_RUN();
						creCol.setDestination(target.transform.position);

						if (in_isFirstMove)
						{
							creCol.IsFirstReachCheck = true;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// A loss is tested before a win, so if both conditions hold at once the result is a loss. With
	/// zero creatures on my side, 0 &gt;= 0 makes any call after the start a loss.
	/// </summary>
	private void checkResult()
	{
		if (!isStart || isResult)
		{
			GameUtils.GameDebug.Log(isStart);
			GameUtils.GameDebug.Log(isResult);
			return;
		}
		
		if (MyDeadCount >= myCharCount)
		{
			StartCoroutine(SendResult(false, Global.b_BattleFriend));
		}
		else if (EnemyDeadCount >= EnemyCharCount)
		{
			StartCoroutine(SendResult(true, Global.b_BattleFriend));
		}
	}

	
	/// <summary>
	/// Ends the battle once. It silences the timer label, disables exiting, plays the win or lose
	/// sound, hides the HUDs, deactivates the losing side and sends the winners to the ending
	/// markers. It then shows the friend result locally, or posts the result to the server and
	/// fills the panel from the reply.
	/// </summary>
	private IEnumerator SendResult(bool isWin, bool FriendBattleMode)
	{
		GameUtils.GameDebug.Log(name + "CALL SendResult : " + isWin);
		if(isResult)
		{
			GameUtils.GameDebug.Log(name + ".SendResult 또 호출");
			yield break;
		}
		
		isResult = true;
		b_PVP = false;
		
		//상태 변경	
		lbTimer.text = string.Empty;

		// The timer loop also checks isResult on its next tick and ends there.
		StopCoroutine("timer");
		
		PVPExitWindow.Instance.SetExitable(false);
		
		//인터페이스 다 가리기
		Singleton<SoundManager>.Instance.StopBGM();
		
		if (isWin)
		{
			Singleton<SoundManager>.Instance.PlayEffect(SOUND_DEFINE.Arena_Win);
		}
		else
		{
			Singleton<SoundManager>.Instance.PlayEffect(SOUND_DEFINE.Arena_Lose);
		}
		
		UIReset();

		//카메라 앵글 변경
		MainCamera.fieldOfView = Define.CAMERA_FOV_VALUE.PVP_NORMAL;

		// Both names alias the static slot lists; nothing is copied.
		List<GameObject> winList = new List<GameObject>();
		List<GameObject> defaltList = new List<GameObject>();
		
		if (isWin)
		{
			defaltList = E_Cre;
			winList = M_Cre;
		}
		else
		{
			defaltList = M_Cre;
			winList = E_Cre;
		}
		
		// 실패한 녀석들의 SetActive를 false 시킨다.
		for (int i = 0; i < defaltList.Count; i++)
		{
			if (null != defaltList[i])
			{
				defaltList[i].gameObject.SetActive(false);
			}
		}
		
		// 승리한 녀석의 각각 몬스터들은 승리 포지션의 자식인 경기장 포지션 배치 좌표와 
		// 각각 해당 객체들의 좌표가 같기 때문에 승리 위치의 자식 객체를 순차적으로 가져온다.
		int positionCount = 0;
		// Winners take Ending_Position children in order of filled slots, so with slots 0 and 1
		// empty, the winner in slot 2 gets child 0.
		for (int i = 0; i < winList.Count; i++)
		{
			if (null != winList[i])
			{
				// 승리한 객체들의 타겟을 없앤다.
				winList[i].GetComponent<CreatureBase>().setTARGET(null);
				
				NavMeshAgent n = (winList[i].GetComponent<NavMeshAgent>());

				Transform target = Ending_Position.transform.GetChild(positionCount).transform;
				n.SetDestination(target.localPosition);

				positionCount++;
			}
		}
		
		if (FriendBattleMode)
		{
			// 친구(약속) 콜로세움 결과창
			ResultPanel.friendsetData(0, isWin);
		}
		else
		{
			//===============================================================================
			// 콜로세움 결과창 데이터를 셋팅해온다.
			WWWForm form = new WWWForm();
			// Result code 0 means a win and 1 a loss.
			form.AddField("result", ((isWin) ? 0 : 1));		//contest_result : 0 승리 , 1 패배
			form.AddField("rival_UserCode", rivalData.UserCode);	//상대 유저 코드
			ResponseData r = new ResponseData();
			yield return StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.BATTLE_RESULT, r, form, false));
			// The panel is filled only on an OK response with code 100; any other reply leaves it
			// unfilled here.
			if (r.isOK && r.responseCode == 100)
			{
				// Battle_point is turned back into text and parsed again as its own JSON node
				// before its fields are read.
				SimpleJSON.JSONNode battle_info_data = SimpleJSON.JSONNode.Parse(r.node["Battle_point"].ToString());
				
				int beforeScore = battle_info_data["beforePoint"].AsInt;
				int getScore = battle_info_data["acquirePoint"].AsInt;
				int againWin = battle_info_data["victories"].AsInt;
				int victoryPoint = battle_info_data["victory_point"].AsInt;
				
				ResultPanel.setData(0, isWin, beforeScore, getScore, againWin, victoryPoint);
			}
		}
	}

	/// <summary>
	/// One tick per second: show timeCount, decrement it unless in test mode, and end the battle as
	/// a loss once it drops below 0; otherwise wait 1 s and start a fresh copy of itself. For
	/// TIME_MAX 300 the label runs 300 down to 0, and the tick that reaches -1 calls
	/// SendResult(false).
	/// </summary>
	private IEnumerator timer()
	{
		if (isResult)
		{
			StopCoroutine("timer");
			yield break;
		}
		lbTimer.text = timeCount.ToString();
		if(!m_bIsTest)
		{
			timeCount--;
		}
		if (timeCount < 0)
		{
			lbTimer.text = string.Empty;
			StartCoroutine(SendResult(false,Global.b_BattleFriend));
			
			StopCoroutine("timer");
			
			yield break;
		}
		
		yield return new WaitForSeconds(1f);
		
		StartCoroutine(timer());
	}

	//==========================================================================
	//PVP 결과창 버튼 이벤트 
	
		public void onRestart()
		{
			(ResultPanel.transform.FindChild("Btn_Restart").GetComponent<BoxCollider>()).enabled = false;
		
			//콜로세움 시작점으로 이동
			DungeonGlobal.gLastStart = Define.DUNGEON_START.PVP;
			// gLastStart is set to PVP before the shared exit path; the restart button's collider
			// is already disabled, so further presses are ignored.
			onExit();
		}

		/// <summary>
		/// Sets the loading target to the colosseum scene and then opens the Loading scene, from
		/// the downloaded bundle in CDN mode or by LoadLevelAsync otherwise.
		/// </summary>
		private void onFriendBattleRestart()
		{
			EnterLoadPage.Loading_Number = Define.Loading_Scene.Loading_Colosseum_Scene;
			//자산이 없으면 다운받은 자산을(loading.asset), 있으면 직접 Loading_Scene호출
			if (DunCallSample._VerCDN)
			{
				string filepath = string.Format("{0}/{1}", ServerInfoManager.Instance.PatchMapURL, "loading.asset");
				StartCoroutine(AssetbundleManager.downloadAssetBundle(filepath, "Loading"));
			}
			else
			{
				Application.LoadLevelAsync("Loading");
			}
		}

		/// <summary>
		/// Waits for the whole SendResult coroutine, including the server request, before exiting;
		/// if a result was already sent, SendResult returns at once.
		/// </summary>
		public IEnumerator onForceExit()
		{
			yield return StartCoroutine(SendResult(false, Global.b_BattleFriend));
			onExit();
		}

		/// <summary>
		/// Restores normal time scale and clears the static battle state before the village loading
		/// scene is requested, so the next battle starts clean.
		/// </summary>
		public void onExit()
		{
			(ResultPanel.transform.FindChild("Btn_Exit").GetComponent<BoxCollider>()).enabled = false;
			
			GameUtils.GameDebug.Log("onExit");

			DunBuTime.setTimeScale(1.0f, false);
			
			initData();
			
			EnterLoadPage.Loading_Number = Define.Loading_Scene.Loading_POPOVillage_Scene;
			//자산이 없으면 다운받은 자산을(loading.asset), 있으면 직접 Loading_Scene호출
			if (DunCallSample._VerCDN)
			{
				string filepath = string.Format("{0}/{1}", ServerInfoManager.Instance.PatchMapURL, "loading.asset");
				StartCoroutine(AssetbundleManager.downloadAssetBundle(filepath, "Loading"));
			}
			else
			{
				Application.LoadLevelAsync("Loading");
			}
		}
		
		#endregion

		#region GetSomethingsOBJ
		/// <summary>
		/// Clears any creature's target that equals in_target. A "Pet" tag (my side) clears targets
		/// held by E_Cre, and "Monster" clears those held by M_Cre; other tags do nothing. Every
		/// non-null creature in the scanned list must carry CreatureBase.
		/// </summary>
		public static void targetNull(GameObject in_target,string in_tag)
		{
		    // 각 객체가 가진 타겟이, 찾아 반환한 《타겟》과 같으면,
		    // -> 타겟을 Null(상대객체 삭제)로 설정 !! 
		        DelegateFunc_obj d_func_nullSet = (GameObject in_obj) =>
		            {
		                CreatureBase cb = in_obj.GetComponent<CreatureBase>();

		                if (cb.isTARGET_Same(in_target))
		                {
		                    cb.setTARGET(null);
		                }
		            };

		        DelegateFunc_list_Obj d_func_forListDo = (List<GameObject> in_list) =>
		            {
		                foreach (GameObject go in in_list)
		                {
		                    if (null != go)
		                    {
		                        d_func_nullSet(go);
		                    }
		                }
		            };

		        switch (in_tag)
		        {
		            case "Pet":
		            {
		                d_func_forListDo(E_Cre);
		                break;
		            }
		            case "Monster":
		            {
		                d_func_forListDo(M_Cre);
		                break;
		            }
		        }
		    
		}

		public string getMapName()
		{
			return "pvp map";
		}
		#endregion


		/// <summary>
		/// Going to the background opens the PVP exit popup when its instance exists; returning
		/// only logs.
		/// </summary>
		void OnApplicationPause(bool pauseStatus)
		{
			if (pauseStatus)
			{
				UnityEngine.Debug.Log("go to Background");
				if (null != PVPExitWindow.Instance)
				{
					PVPExitWindow.Instance.POPUPVIEW();
				}
			}
			else
			{
				UnityEngine.Debug.Log("go to Foreground");
			}
		}
}
