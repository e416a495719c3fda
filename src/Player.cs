/*
 * Runs the player character in a dungeon as a per-frame state machine over Player_STATE (idle,
 * run, attack, skill, hit, die), built on top of CreatureDun. Awake registers skill routines
 * through PlayerAssign. Start computes stats, places the battle formation and sets up the camera.
 * Update then waits for the focus camera's START flag and calls ReadyToStart, which sets
 * Global.Dungeon_Start so the main branch runs from the next frame. Manual play comes from mouse
 * press, release and drag in updatePickMove, and automatic play from targetProc and the ordered
 * m_listAutoFunc skill checks. Many methods share pos, LOCKON, SKILL, UpdateTime and m_bClickMove;
 * while m_bClickMove is true, setTARGET and setDestination refuse every change.
 */
using UnityEngine;
using System.Collections;
using Define;
using System.Collections.Generic;
using GameUtils;

//=======PlayerState===========
public enum Player_STATE
{
    /// <summary>
    /// setSTATE and getSTATE cast these values to and from int, so their declared order fixes the
    /// integers callers use: Idle is 0 and Skill is 5.
    /// </summary>
    Idle,         //기본상태
    Attack,        //공격
    Die,          //죽음
    Run,        //움직일시
    Hit,          //맞을시
    Skill        //스킬사용
};
//===========================

public class Player : CreatureDun
{
    //======캐릭터 이펙트=========
    public GameObject RunEFF;
    /// <summary>
    /// DeadUpdate switches this off when the player dies.
    /// </summary>
    public GameObject RING;

    public GameObject HT_EFF;
    public GameObject P_Icon;

    /// <summary>
    /// AK1 and AK2 are the cast effects AK_EFF_ACTIVE spawns for the two normal attack clips.
    /// AK1_EFF and AK2_EFF are hit effects that aniDamageCall spawns on the monster. All four are
    /// also read and replaced through the get_/set_AttCastEff and get_/set_AttExplosionEff
    /// overrides, using index 1 or 2.
    /// </summary>
    public GameObject AK1; //게임오브젝트
    public GameObject AK2;
    public GameObject AK1_EFF;
    public GameObject AK2_EFF;
    //========기본본식스탯=======
    private PlayerAssign m_playerAssign;

    /// <summary>
    /// While this holds any non-empty string, Update stops the agent and forces the Skill state
    /// each frame. SkillUpdate uses it and clears it only when it equals str_SK1_ANI, str_SK2_ANI
    /// or str_SKCOMBO_ANI. Any other value stays in place, so Update keeps forcing the Skill state.
    /// </summary>
    public string SkillName;
    
    /// <summary>
    /// Backing field of STATE. RunUpdate writes it directly when it falls back to Idle.
    /// </summary>
    public Player_STATE m_STATE =Player_STATE.Idle;

    /// <summary>
    /// Copied from DungeonGlobal.GuiCamera in Start. The guiHit check in updateInput raycasts
    /// through it to tell whether a press landed on a GUI-tagged collider.
    /// </summary>
    private Camera GuiCamera;

    /// <summary>
    /// Found on this object in Start. aniDamageCall and SendDamageCombo set its Main and Target
    /// before a skill is processed.
    /// </summary>
    public Skill PlayerSkill;
    public StateUI UI;
    /// <summary>
    /// Assigned by setCoolTime under the names "SK1" and "SK2". Started by autoSkillSetting and
    /// SK_EFF_ACTIVE.
    /// </summary>
    public CoolTime SK1_Cooltime;
    public CoolTime SK2_Cooltime;

    /// <summary>
    /// The MonScript of the current target. setMONCTR keeps it in step with setTARGET.
    /// Normal-attack damage, skill hits and the passive triggered in HitUpdate are all sent to it.
    /// </summary>
    public MonScript MONCTR;
    /// <summary>
    /// Filled by initSkillData from LinkSkill and then level-adjusted. If LinkSkill has no entry,
    /// the field keeps whatever it held before.
    /// </summary>
    public SkillData SK1_data;
    public SkillData SK2_data;
    public SkillData Passive_data;


    /// <summary>
    /// Derived in StatChange from the DungeonInCharacter totals and the ADD/Dec modifiers. Nothing
    /// else here recomputes them.
    /// </summary>
    public int Max_HP;
    public int ATTMin;
    public int ATTMax;
    /// <summary>
    /// Attack range, read and written only through get_attRan and set_attRan. AttackUpdate compares
    /// target distance against it.
    /// </summary>
    public int ATTRan;
    public float DFF;
    /// <summary>
    /// Crit chance in percent, compared with a 1..100 roll in AttackNormal. With Cri 25, rolls 1 to
    /// 25 crit, which is a 25% chance; 0 never crits and 100 or more always crits.
    /// </summary>
    public float Cri;
    /// <summary>
    /// Forced to 0 while knocked down. get_AGI caps it at MAX_AGI.
    /// </summary>
    public float Agi;
    public float Acc;

    /// <summary>
    /// Rolled by AttackNormal and delivered later by aniDamageCall, so a hit always carries the
    /// most recent roll.
    /// </summary>
    private int Damage;

    /// <summary>
    /// When HP drops to zero or below, Update sets HP to 10 instead of killing the player.
    /// </summary>
    public bool NoDieFlag = false;

    /// <summary>
    /// Located under the POSITION object in Start. Update moves it to the player–target midpoint,
    /// or to the formation point, and makes the focus camera follow it.
    /// </summary>
    public Transform cameraPos;

    /// <summary>
    /// The point the player is heading for. It is written by the click handlers, IdleUpdate,
    /// AttackUpdate, RunUpdate, setFearPos, setPos_Idle and DontMoveStart, and RunUpdate re-issues
    /// it as the destination.
    /// </summary>
    public Vector3 pos;
    /// <summary>
    /// Set by a critical roll in AttackNormal. aniDamageCall clears it after a hit or a miss, so it
    /// never carries over to a later swing.
    /// </summary>
    private bool Critical;
    /// <summary>
    /// True once StartTime has been taken for the current attack cycle in AttackUpdate. It is reset
    /// whenever the player leaves range, backs off or loses the target.
    /// </summary>
    private bool ATTSTART;
    /// <summary>
    /// True between a left-button press and release, as tracked by updateInput. The drag handler
    /// only acts while it is set.
    /// </summary>
    private bool T_PAD;
    /// <summary>
    /// Set when the last press or release hit a GUI-tagged collider. While set, is_hit and isMonHit
    /// report no world hit, so clicks on UI never move or retarget the player.
    /// </summary>
    private bool guiHit;
    /// <summary>
    /// LOCKON means the player is committed to the current target. While it is set, targetProc does
    /// nothing, and Update's arrival check turns into Attack instead of Idle.
    /// </summary>
    public bool MOVE;
    public bool LOCKON;

    /// <summary>
    /// Four slots by default. GetFaceTextures returns this same array.
    /// </summary>
    public Texture[] FaceTextures = new Texture[4];
    /// <summary>
    /// Set when the player clicks to move during an attack animation. While it is true, RunUpdate
    /// walks to pos and Idle/Attack lock-on transitions are held back. It is cleared when the
    /// agent's destination matches pos or when damage is queued.
    /// </summary>
    public bool b_MoveTest;

    // m_Capa는 데미지에 영향을 주지않고 전투력표시에만 사용함.
    private int m_Capa;

    /// <summary>
    /// Click-move mode. While true, setTARGET and setDestination refuse all changes, and only
    /// set_ForceDest can steer the agent. clickMoveMode and updateMoveClickEff raise and lower it.
    /// </summary>
    private bool m_bClickMove;
    /// <summary>
    /// Keeps updateMoveClickEff from starting a second animation-end callback while one is still
    /// pending.
    /// </summary>
    private bool m_bAniCallbackExist;
    /// <summary>
    /// Mirrors whether m_listInRangeEnemy has any entries. changeRangeMonChange updates it on every
    /// addTarget and delTarget.
    /// </summary>
    private bool m_bIsTargetExist;
    /// <summary>
    /// The agent position seen on the previous click-move frame. An unchanged position means the
    /// move has stalled.
    /// </summary>
    private Vector3 m_vOldPos = Vector3.zero;

    public PlayerAssign playerAssign
    {
        get { return m_playerAssign; }
        set { m_playerAssign = value; }
    }

    public Player_STATE STATE
    {
        get
        {
            return m_STATE;
        }
        set
        {
            // The check only skips rewriting an equal value. No other code runs on a state change
            // here, so transitions have no side effects of their own.
            if (m_STATE != value)
            {
                m_STATE = value;
            }
        }
    }

    bool IsSkillRoutinePlay
    {
        get
        {
            bool isSkillRoutine = false;
            // Reports false when the dungeon global or its routine manager is missing, so Update
            // falls back to its normal camera logic.
            if (DungeonGlobal.D_GLOBAL != null
                && DungeonGlobal.D_GLOBAL.skillRoutineManager != null)
            {
                isSkillRoutine = DungeonGlobal.D_GLOBAL.skillRoutineManager.isSkillRoutinePlay();
            }
            return isSkillRoutine;
        }
    }
    /// <summary>
    /// One PlayerSR per skill type, added by init_dicPlayerSR and run by skillRForEach.
    /// </summary>
    private Dictionary<SKILL_TYPE, PlayerSR> dic_playerSR = new Dictionary<SKILL_TYPE, PlayerSR>();


    public override void Awake()
    {
        base.Awake();
        // initPlayer runs after base.Awake, so base initialisation is done before skill routines
        // are registered.
        initPlayer();
    }

    void initPlayer()
    {
		// In the tutorial dungeon, unless test mode is on, DISTANCE_CHECK is off. This skips
		// AttackUpdate's back-off branch, so the player always attacks from where it stands.
		if(NewTutorialManger.isTutorialDungeon() && !m_bIs_TestMode) // 튜토리얼 
		{
			DISTANCE_CHECK		= false; // Distance_Rate 확인 skip
    	}
        // Without a PlayerAssign component or a current job, no skill routines are registered, and
        // skillRForEach later returns early for every type.
        m_playerAssign = this.GetComponent<PlayerAssign>();
        if (m_playerAssign != null)
        {
            CharJobData curJobData = Singleton<WorldData>.Instance.m_playerData.m_charData.GetCurJobData();
            if (curJobData != null)
            {
                m_playerAssign.initSkillRoutine(curJobData.JobIndex, this);
            }
        }
    }

    /// <summary>
    /// 캐릭터 별로 SR을 가져옴.
    /// </summary>
    /// <param name="in_skType"></param>
    /// <param name="in_job"></param>
    /// <param name="in_list_skRoutine"></param>
    public void init_dicPlayerSR(SKILL_TYPE in_skType, int in_job, List<SkillRoutine> in_list_skRoutine)
    {
        if (dic_playerSR == null)
        {
            return;
        }
        // Dictionary.Add throws on a key that already exists, so each SKILL_TYPE can be registered
        // only once per player.
        dic_playerSR.Add(in_skType
                , new PlayerSR(in_job, in_skType, in_list_skRoutine));

    }

    /// <summary>
    /// SR실행
    /// </summary>
    /// <param name="in_forLoopFunc"></param>
    /// <param name="in_endFunc"></param>
    /// <param name="in_skType"></param>
    public void skillRForEach(DF_skillRoutine in_forLoopFunc,
                                   DF_callback in_endFunc,
                                   SKILL_TYPE in_skType)
    {
        if (dic_playerSR == null)
        {
            return;
        }

        // A type that was never registered is ignored silently, and neither callback runs.
        if (!dic_playerSR.ContainsKey(in_skType))
        {
            return;
        }

        // The routine runs as a coroutine owned by this MonoBehaviour, so Unity stops it if this
        // object is disabled or destroyed.
        StartCoroutine(dic_playerSR[in_skType].skillRForEach(in_forLoopFunc, in_endFunc));
    }


    // Use this for initialization
    protected override void Start()
    {
        // The order matters. Stats must exist before HP and MP are filled. BattlePosition must
        // parent POSITION under the agent before the camera block looks up POSITION/1/CameraPos
        // through the agent.
        set_rendererVisi(true);
        base.Start();
        TemptationStopDist = Define.Define.TEMPTATION_STOP_DIST_PLAYER;
        init_myTeam_HP_bar();
        initEX_POSITION();

        PlayerSkill = gameObject.transform.GetComponent<Skill>();
        RunEFF.SetActive(false);
        MOVE = false;
        LOCKON = false;

        // Update's main branch only runs while this is false. DeadUpdate sets it true.
        DungeonGlobal.D_Player = false;

        // InitStat writes the base totals, PassiveStat applies the passive skill to those totals,
        // and StatChange turns them into Max_HP, ATTMin and the other fields. Any other order
        // leaves stale values.
        InitStat();
        PassiveStat();
        StatChange();

        // The player starts each dungeon at full HP and MP, using the maxima just computed.
        NOW_HP = Max_HP;
        NOW_MP = Max_MP;

        GuiCamera = DungeonGlobal.GuiCamera;

        BattlePosition();

        // Camera and formation setup runs only before the dungeon has started and only when a
        // dungeon global exists.
        if (Global.Dungeon_Start == false && DungeonGlobal.D_GLOBAL != null)
        {
            cameraPos = agent.transform.FindChild("POSITION/1/CameraPos");
			//보스던전에서는 뺏다끼웠다 걍 배치함.
			if (DungeonGlobal.m_gDunType != Define.DungeonType.BOSS)
			{
	            // Boss dungeons skip this block, so their camera keeps its existing placement.
	            DungeonGlobal.FocusCamera.setTarget(DungeonGlobal.D_GLOBAL.POSITION.transform, false);
	            DungeonGlobal.FocusCamera.transform.position = DungeonGlobal.D_GLOBAL.POSITION.transform.position;
				if (DungeonGlobal.m_gDunType != Define.DungeonType.ALLIANCE_WAR)
				{
	                DungeonGlobal.MainCamera.transform.position = cameraPos.position;
	                // The main camera is tilted 20 degrees down and turned to CameraPos's yaw plus
	                // 90 degrees.
	                DungeonGlobal.MainCamera.transform.rotation = Quaternion.Euler(20f, cameraPos.eulerAngles.y + 90, 0);
				}
                // Parenting the main camera to the focus camera makes it follow every setTarget
                // the focus camera is given later.
                DungeonGlobal.MainCamera.transform.parent = DungeonGlobal.FocusCamera.transform;
			}

            if (DungeonGlobal.MapTemp != null)
            {
                // The map collider is off during setup. ReadyToStart turns it back on.
                DungeonGlobal.MapTemp.transform.collider.enabled = false;
            }
            GameObject retObj = null;
            makeEffect(ref retObj
                        , DungeonGlobal.D_GLOBAL.CREATE_EFF
                        , get_effPos(EffPos.BOTTOM)
                        , agent.transform.rotation);
        }

        // Random.Range with int arguments excludes the maximum, so this gives 0 to 100.
        // AttackUpdate's "<= 100" test passes for any value, and RunUpdate treats 0 as a special
        // case.
        Distance_Rate = Random.Range(0, 101);

        changeShader();
        #region caculate Player Capacity
		CharJobData curJobData = Singleton<WorldData>.Instance.m_playerData.m_charData.GetCurJobData();
        if ( curJobData != null)
        {
            m_Capa = curJobData.GetXmlData().JT_Capa;
        }
        #endregion

        m_ctrLevel = DungeonInCharacter.Level;
        saveSize();

        IgnoreDelCastEffect = true;          // 마지막 몹이 죽으면. 몹 이펙트 함께 죽어버리게된다. 따라서 몹 사망시 플레이어에 캐스팅중인 이펙트는 무시한다.

        // 던전플레이로그 - pets 추가
        Singleton<DungeonPlayLog>.Instance.addPets(POSITION, DungeonInCharacter.Job);
    }
	/// <summary>
	/// 자동조작용 함수 재조정 목록
	/// </summary>
    protected override void initAutoFunc()
    {
        // The entries are registered in this order. AttackNormal comes last and always returns
        // true.
        m_listAutoFunc = new List<DF_reVBool>();
        m_listAutoFunc.Add(HealSkill);
        m_listAutoFunc.Add(StateCure);
        m_listAutoFunc.Add(MPHealSkill);
        m_listAutoFunc.Add(StateUP);
        m_listAutoFunc.Add(DebuffSkill);
        m_listAutoFunc.Add(HPDamageSkill);
        m_listAutoFunc.Add(MPDamageSkill);
        m_listAutoFunc.Add(AttackNormal);
    }
    #region 애니메이션 이름 초기화
    /// <summary>
    /// 애니메이션 스트링 초기화
    /// </summary>
    public override void initAniString()
    {
        // These strings are used as keys into agent.animation when reading clip length and speed,
        // so each one a method indexes must match a clip on the agent.
        str_DI_ANI = "DI";
        str_SK1_ANI = "SK1";
        str_SK2_ANI = "SK2";
        str_SK3_ANI = "none";
        str_SKCOMBO_ANI = "SK_COMBO";
        str_ST_ANI = "ST";
        str_AK1_ANI = "AK1";
        str_AK2_ANI = "AK2";
        str_HT_ANI = "HT";
        str_CA_ANI = "CA";
        str_BA_ANI = "BA";
        str_RN_ANI = "RN";
        str_POSE_ANI = "POSE";
    }
    #endregion
	#region 스킬데이터 초기화
    public override void initSkillData()
    {
        // initSkillData assigns clones of the LinkSkill entries, and updateSkill_LV then adjusts
        // the fields that hold them.
        if (LinkSkill.SK != null)
        {
            SK1_data = (SkillData)LinkSkill.SK.Clone();
        }

        if (LinkSkill.SK2 != null)
        {
            SK2_data = (SkillData)LinkSkill.SK2.Clone();
        }

        if (LinkSkill.Passive != null)
        {
            Passive_data = (SkillData)LinkSkill.Passive.Clone();
        }

        updateSkill_LV(ref SK1_data, SKILL_TYPE.SK_1);
        updateSkill_LV(ref SK2_data, SKILL_TYPE.SK_2);
        updateSkill_LV(ref Passive_data, SKILL_TYPE.SK_P);
    }
	#endregion
	#region 이펙트 로드
    /// <summary>
    /// 이펙트 초기화 
    /// </summary>
    public override void initEffectLoad()
    {
        //기본공격
        base.initEffectLoad();
        //캐스팅이펙트 초기화 
		CharJobData curJobData = Singleton<WorldData>.Instance.m_playerData.m_charData.GetCurJobData();
		JobData jobData = curJobData.GetXmlData();
        // If the job has no XML data, no skill cast effects are set; the base attack effects were
        // already loaded above.
        if (jobData == null)
        {
            return;
        }
        set_skillEff(jobData.acSkill1
                    , jobData.acSkill2
                    , 0
                    , jobData.paSkill);
    }
    #endregion

	#region 던전 준비
    public void ReadyToStart()
    {
        // This flips Update onto its main branch from the next frame and lets OnGUI watch for
        // double clicks.
        Global.Dungeon_Start = true;
        if (DungeonGlobal.D_GLOBAL)
        {
            Singleton<ComboSkillManager>.Instance.ShowRecomPopup();
        }

        if (agent.transform.FindChild(Define.Define.str_BAR))
        {
            agent.transform.FindChild(Define.Define.str_BAR).gameObject.SetActive(true);
        }

        // Pet navigation is turned off in boss dungeons and on elsewhere. Pets without a
        // NavMeshAgent are only logged.
        foreach (GameObject pet in DungeonGlobal.Pets)
        {
            if (pet.GetComponent<NavMeshAgent>())
            {
                if (DungeonGlobal.m_gDunType == DungeonType.BOSS)
                {
                    pet.GetComponent<NavMeshAgent>().enabled = false;
                }
                else
                {
                    pet.GetComponent<NavMeshAgent>().enabled = true;
                }
            }
            else
            {
                GameUtils.GameDebug.Log("펫을 못찾음:" + pet.name + "," + DungeonGlobal.Pets.Count);
            }

            // The pet's HP bar is shown only when the pet object still exists and has a bar child.
            if (pet && pet.transform.FindChild(Define.Define.str_BAR))
            {
                pet.transform.FindChild(Define.Define.str_BAR).gameObject.SetActive(true);
            }
        }

        // From now on the camera follows the player's agent instead of the formation point.
        DungeonGlobal.FocusCamera.setTarget(this.agent.transform, false);
		
        DungeonGlobal.MainCamera.orthographic = false;

        // The field of view is the dungeon constant scaled by SetCameraView.m_fieldOfView.
        DungeonGlobal.MainCamera.fieldOfView = Define.CAMERA_FOV_VALUE.DUNGEON_NORMAL * SetCameraView.m_fieldOfView;
        DungeonGlobal.MainCamera.nearClipPlane = 10.0f;
        DungeonGlobal.MainCamera.farClipPlane = 100000.0f;
        if (DungeonGlobal.MapTemp != null)
        {
            // Turns the map collider back on after Start turned it off during setup.
            DungeonGlobal.MapTemp.transform.collider.enabled = true;
        }

        // A skill handler coroutine starts only for skills whose skillHandle is non-zero.
        SkillData sData = get_SkillData(SKILL_TYPE.SK_1);
        if (sData != null && sData.skillHandle != 0)
        {
            StartCoroutine(SkillHandler(sData, SKILL_TYPE.SK_1, SK1_Cooltime));
        }

        sData = get_SkillData(SKILL_TYPE.SK_2);
        if (sData != null && sData.skillHandle != 0)
        {
            StartCoroutine(SkillHandler(sData, SKILL_TYPE.SK_2, SK2_Cooltime));
        }

        DungeonGlobal.D_GLOBAL.set_Conti_remainTextActive(true);
    }
    #endregion 
        
	#region 전투 위치 배정
    void BattlePosition()
    {
        if (DungeonGlobal.D_GLOBAL == null)
        {
            return;
        }

        // Making POSITION a child of the agent lets the whole formation move and turn with the
        // player.
        DungeonGlobal.D_GLOBAL.POSITION.transform.parent = agent.transform;
        DungeonGlobal.D_GLOBAL.POSITION.transform.localPosition = new Vector3(0, 0, 0);
        DungeonGlobal.D_GLOBAL.POSITION.transform.localRotation = Quaternion.Euler(0, 90, 0);

        POSITION = (BATTLE_POSITION)DungeonInCharacter.Pos;

        // The formation is shifted so that the slot from DungeonInCharacter.Pos sits on the
        // player, with x and z swapped because of the 90-degree local rotation. For example, child
        // "2" at local (10, 0, 30) gives POSITION a local position of (-30, 0, -10), while slots 1
        // and 4 keep the signs.
        switch (POSITION)
        {
            case BATTLE_POSITION.FIRST:
                Transform firstPos = DungeonGlobal.D_GLOBAL.POSITION.transform.FindChild("1");

                DungeonGlobal.D_GLOBAL.POSITION.transform.localPosition = new Vector3(
                    firstPos.localPosition.z,
                    0.0f,
                    firstPos.localPosition.x);

                firstPos = null;

                // All four slots set radius 250, but outside alliance war the check below replaces
                // it with DUNGEON_FIND_RANGE. Only alliance war keeps 250.
                Range.GetComponent<SphereCollider>().radius = 250;
                break;
            case BATTLE_POSITION.SECOND:
                Transform secondPos = DungeonGlobal.D_GLOBAL.POSITION.transform.FindChild("2");

                // localRotation이 되면서 회전으로 인한 x, z축바뀜을 해줌.
                DungeonGlobal.D_GLOBAL.POSITION.transform.localPosition = new Vector3(
                    -secondPos.localPosition.z,
                    0.0f,
                    -secondPos.localPosition.x);
                secondPos = null;
                Range.GetComponent<SphereCollider>().radius = 250;
                break;
            case BATTLE_POSITION.THIRD:
                Transform thirdPos = DungeonGlobal.D_GLOBAL.POSITION.transform.FindChild("3");

                // localRotation이 되면서 회전으로 인한 x, z축바뀜을 해줌.
                DungeonGlobal.D_GLOBAL.POSITION.transform.localPosition = new Vector3(
                    -thirdPos.localPosition.z,
                    0.0f,
                    -thirdPos.localPosition.x);
                thirdPos = null;
                Range.GetComponent<SphereCollider>().radius = 250;
                break;
            case BATTLE_POSITION.FOURTH:
                Transform fourthPos = DungeonGlobal.D_GLOBAL.POSITION.transform.FindChild("4");

                DungeonGlobal.D_GLOBAL.POSITION.transform.localPosition = new Vector3(
                    fourthPos.localPosition.z,
                    0.0f,
                    fourthPos.localPosition.x);

                fourthPos = null;
                Range.GetComponent<SphereCollider>().radius = 250;
                break;
        }

        if (DungeonGlobal.m_gDunType != Define.DungeonType.ALLIANCE_WAR) //쟁탈전은 다른 범위!
        {
            Range.GetComponent<SphereCollider>().radius = DUNGEON_FIND_RANGE;
        }
        // Caches the final search radius for attack-range use.
        RangeATTRadius = Range.GetComponent<SphereCollider>().radius;
        // pos starts at the current position, so the first re-issued destination does not move the
        // player.
        pos = agent.transform.position;

        updateRot_Way();

        // The player's HP bar stays hidden until ReadyToStart shows it.
        agent.transform.FindChild(Define.Define.str_BAR).gameObject.SetActive(false);
		
    }
    #endregion

	#region 스텟 초기화
    void InitStat()
    {
        //스텟초기화
        if (Global.DungeonIndex == 0)
        {
            return; // 아직 이프가 설정되지않은 상태. 최초임. 최초갱신을 여기서 무시함.
        }
        CharJobData jobData = Singleton<WorldData>.Instance.m_playerData.m_charData.GetCurJobData();
        GameAbility charAbility = Formula.SetAbilitySetting(TargetType.CharacterType, jobData
                                                       , Singleton<WorldData>.Instance.m_playerData);
        AddStatGuageData in_statData = Singleton<WorldData>.Instance.m_playerData.m_addStatGuageData;
        // HP, MP and attack are multiplied by the stat-gauge factor, while defence, crit, agility
        // and accuracy have a flat amount added. For example, Total_HP 1000 with a factor of 1.1
        // becomes 1100.
        DungeonInCharacter.Total_HP = charAbility.Total_HP * in_statData.GetData(STAT_TYPE.HP).data.upStat_Multiple();
        DungeonInCharacter.Total_MP = charAbility.Total_MP * in_statData.GetData(STAT_TYPE.MP).data.upStat_Multiple();
        DungeonInCharacter.Total_minATK = charAbility.Total_minAtk * in_statData.GetData(STAT_TYPE.ATK).data.upStat_Multiple();
        DungeonInCharacter.Total_maxATK = charAbility.Total_maxAtk * in_statData.GetData(STAT_TYPE.ATK).data.upStat_Multiple();
        DungeonInCharacter.Total_DEF = charAbility.Total_Def + in_statData.GetData(STAT_TYPE.DEF).data.upStat_Plus();
        DungeonInCharacter.Total_CRI = charAbility.Total_Cri + in_statData.GetData(STAT_TYPE.CRI).data.upStat_Plus();
        DungeonInCharacter.Total_AGI = charAbility.Total_Agi + in_statData.GetData(STAT_TYPE.AGI).data.upStat_Plus();
        DungeonInCharacter.Total_ACC = charAbility.Total_Acc + in_statData.GetData(STAT_TYPE.ACC).data.upStat_Plus();
    }
    protected override void PassiveStat()
    {
        SkillData sData = get_SkillData(SKILL_TYPE.SK_P);
        if (sData == null)
        {
            return;
        }

        // Effects are read in the dictionary's enumeration order. The first one with Val 0 ends
        // the loop (break, not continue), so no effect after it is applied.
        foreach (SkillEffData skEff in sData.SkillEffDic.Values)
        {
            float val = skEff.Val;
            if (val == 0)
            {
                break;
            }

            // ATTUP, HPUP and MPUP multiply: 1.2 means +20%. The other options add Val. Calling
            // this again without InitStat first applies the bonuses a second time on top of the
            // earlier result.
            SKILL_OPTION skillOption = (SKILL_OPTION)skEff.effType;
            switch (skillOption)
            {
                case SKILL_OPTION.CRIUP:
                    DungeonInCharacter.Total_CRI += val;
                    break;
                case SKILL_OPTION.AGIUP:
                    DungeonInCharacter.Total_AGI += val;
                    break;
                case SKILL_OPTION.ACCUP:
                    DungeonInCharacter.Total_ACC += val;
                    break;
                case SKILL_OPTION.ATTUP:
                    DungeonInCharacter.Total_minATK *= val;
                    DungeonInCharacter.Total_maxATK *= val;
                    break;
                case SKILL_OPTION.DEFUP:
                    DungeonInCharacter.Total_DEF += val;
                    break;
                case SKILL_OPTION.HPUP:
                    DungeonInCharacter.Total_HP *= val;
                    break;
                case SKILL_OPTION.MPUP:
                    DungeonInCharacter.Total_MP *= val;
                    break;
            }
        }
    }

    public override void StatChange()
    {
        // ADDHP or ADDMP of 0 counts as 1, so the maxima never drop to zero. DeadUpdate relies on
        // this when it zeroes both and calls StatChange.
        if (ADDHP == 0)
        {
            ADDHP = 1;
        }
        if (ADDMP == 0)
        {
            ADDMP = 1;
        }

        // The cast applies to the total before the multiplication, so the fraction is dropped
        // first. Total_MP 250.7 with ADDMP 2 gives 500.
        Max_MP = (int)DungeonInCharacter.Total_MP * ADDMP;
        Max_HP = (int)DungeonInCharacter.Total_HP * ADDHP;

        // The attack range is scaled by both the buff and the debuff factor, then truncated. A
        // total of 120 with ADDATT 1.5 and DecATT 0.8 gives 144.
        ATTMin = (int)(DungeonInCharacter.Total_minATK * (float)ADDATT * DecATT);
        ATTMax = (int)(DungeonInCharacter.Total_maxATK * (float)ADDATT * DecATT);
        DFF = DungeonInCharacter.Total_DEF + (float)ADDDef - (float)DecDef;
        Cri = DungeonInCharacter.Total_CRI + (float)ADDCri - (float)DecCri;
        // A knocked-down player has no evasion, whatever its buffs are.
        Agi = (bIs_KnockDown == true) ? 0 : DungeonInCharacter.Total_AGI + (float)ADDAgi - (float)DECAgi;
        Acc = DungeonInCharacter.Total_ACC + (float)ADDAcc - (float)DECAcc;

        base.StatChange();
    }
    #endregion
	#region 이동 관련
    /// <summary>
    /// 이동시 Effect on
    /// </summary>
    /// <param name="in_targetPos"></param>
    /// <returns></returns>
    public bool moveEffOn(Vector3 in_targetPos)
    {
        // The marker is placed and true returned only when the point is reachable. An unreachable
        // point drops click-move mode and returns false. Without a marker object, it returns false
        // and leaves the mode unchanged.
        if (DungeonGlobal.D_GLOBAL != null
            && DungeonGlobal.D_GLOBAL.Targeting_EFF != null)
        {
            if (InGameFunc.isMovePossible(in_targetPos, agent))
            {
                DungeonGlobal.D_GLOBAL.Targeting_EFF.transform.position = in_targetPos;
                DungeonGlobal.D_GLOBAL.Targeting_EFF.SetActive(true);
                return true;
            }
            else
            {
                clickMoveMode(false);
            }
        }

        return false;
    }

    /// <summary>
    /// 클릭 이동 제어
    /// </summary>
    /// <param name="in_isMove"></param>
    void clickMoveMode(bool in_isMove)
    {
        // Turning the mode off only hides the marker. Turning it on releases any concentrated-fire
        // target and clears the current target.
        if (in_isMove == false)
        {
            if (DungeonGlobal.D_GLOBAL != null
                && DungeonGlobal.D_GLOBAL.Targeting_EFF != null
                && DungeonGlobal.D_GLOBAL.Targeting_EFF.activeInHierarchy == true)
            {
                DungeonGlobal.D_GLOBAL.Targeting_EFF.SetActive(false);
            }
        }
        else
        {
            // setTARGET(null) runs before m_bClickMove is raised, because setTARGET refuses all
            // changes once the flag is true.
            CreatureDun concentratedTarget = ConcentratedFireManager.getConcentratedFireTarget();
            if (concentratedTarget != null)
            {
                concentratedTarget.releaseConcentratedFire();
            }
            setTARGET(null);
        }

        m_bClickMove = in_isMove;
    }
    #endregion

	#region 마우스 조종 관련
    //====유저 조종 함수=======
    void OnGUI()
    {
        // Double clicks are only watched for in a started, manual, non-social dungeon.
        if (Global.Dungeon_Start && DungeonGlobal.AbleSocialSkill == false && DungeonGlobal.DUNGEONAUTO == false)
        {
            checkDClick();
        }
    }

    bool isMonHit(out RaycastHit hit)
    {
        // Uses guiHit from the last updateInput, so a ray through the UI never counts as a monster
        // hit.
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        if (Physics.Raycast(ray, out hit) == true
            && guiHit == false
            && hit.collider.CompareTag("Monster") == true)
        {
            return true;
        }

        return false;
    }

    void checkDClick()
    {
        // Event.current only has data during OnGUI, which is where this runs. A double click
        // arrives as a MouseDown with clickCount 2.
        Event e = Event.current;

        if (e.isMouse && e.type == EventType.MouseDown && e.clickCount == 2)
        {
            eventDClick();
        }
    }
	
	void eventDClick()
    {
    }
	

    bool is_hit(out RaycastHit out_hit)
    {
        // Same as isMonHit, but any collider counts. Both depend on Camera.main existing.
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        if (Physics.Raycast(ray, out out_hit) == true
            && guiHit == false)
        {
            return true;
        }

        return false;
    }

    private delegate void DF_update_GUI_Hit();
    private delegate bool DF_pickProc();
    void updateInput()
    {
        // guiHit is recomputed only on press and release frames, so the value taken on press holds
        // for the whole drag.
        DF_update_GUI_Hit update_guiHit = new DF_update_GUI_Hit(() =>
        {
            guiHit = false;

            Ray ray = GuiCamera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;

            if (Physics.Raycast(ray, out hit)
                && hit.collider.CompareTag(TAG.GUI) == true)
            {
                guiHit = true;
            }

        });

        // T_PAD tracks whether the left button is held, which is what the drag handler in
        // updatePickMove checks.
        if (Input.GetMouseButtonDown(0))
        {
            T_PAD = true;
            update_guiHit();
        }
        else if (Input.GetMouseButtonUp(0))
        {
            T_PAD = false;
            update_guiHit();
        }
    }

    private void updatePickMove()
    {
        RaycastHit hit;

        // A feared player ignores all pointer input; its movement comes from setFearPos.
        if (this.is_FEAR == true)
        {
            return;
        }

        //마우스 업을 푼채로 Register를 유지시킴.
        DF_pickProc fp_MouseButtonUP = new DF_pickProc(() =>
        {
            // On release over any world collider, the marker is shown at pos, which the press or
            // drag handler has already moved to the point under the cursor.
            if (Input.GetMouseButtonUp(0)
                && is_hit(out hit) == true)
            {
                moveEffOn(pos);
                // Releasing over a monster leaves click-move mode first so that the following
                // setTARGET is accepted. setTarget only replaces a null object, so the clicked
                // monster is kept.
                if (hit.collider.CompareTag("Monster")
                    && is_DontAtt() == false
                    && (bool)HARDEN == false)
                {
                    clickMoveMode(false);
                    GameObject monsterCircle = hit.transform.gameObject;
                    setTarget(ref monsterCircle);
                    setTARGET(monsterCircle);
                }
                else if (is_DontMove() == false
                         && (bool)HARDEN == false)
                {
                    // Releasing on ground clears the target and sets a 5-unit stopping distance
                    // and a 0.1 s update period before running there.
                    this.agent.stoppingDistance = 5.0f;
                    MOVE = true;

                    this.clearTarget();
                    UpdateTime = 0.1f;
                    if (this.DEAD == false)
                    {
                        setSTATE_RUN();
                        this.setDestination(hit.point);
                    }

                    this.pos = hit.point;
                }
                else
                {
                    // When movement is blocked, pos is pinned to where the agent stands so later
                    // destination re-issues keep it still.
                    this.pos = this.agent.transform.position;
                    this.setDestination(pos);
                }
                return true;
            }
            return false;
        });
        DF_pickProc fp_Input_MouseButtonDown = new DF_pickProc(() =>
        {
            // A press walks straight to the hit point through set_ForceDest, which works even in
            // click-move mode. Click-move mode is entered only if the marker could be shown there.
            if (Input.GetMouseButtonDown(0) && is_hit(out hit) == true)
            {
                if (is_DontMove() == false
                    && (bool)HARDEN == false)
                {
                    pos = hit.point;
                    this.setSTATE_RUN();
                    this.set_ForceDest(this.pos);
                    if (moveEffOn(this.pos) == true)
                    {
                        clickMoveMode(true);
                    }
                }
                else
                {
                    this.pos = this.agent.transform.position;
                    setDestination(pos);
                }
                return true;
            }
            return false;
        });

        DF_pickProc fp_Input_Dragging = new DF_pickProc(() =>        // 마우스를 클릭한채로
        {
            // Dragging only steers while there is no target. It updates pos with a 0 stopping
            // distance, and RunUpdate issues it as the destination.
            if (T_PAD == true && isTARGET_null() == true) //터치패드를 누른 상태에서 타겟을 못찾으면ㄴ
            {
                if (is_hit(out hit) == true)
                {
                    if (is_DontMove() == false
                        && (bool)HARDEN == false)
                    {
                        moveEffOn(this.pos);
                        this.agent.stoppingDistance = 0.0f;
                        this.pos = hit.point;
                        this.setSTATE_RUN();
                    }
                    else
                    {
                        this.pos = this.agent.transform.position;
                        setDestination(pos);
                    }
                }
                return true;
            }
            return false;
        });

        // Because || short-circuits, the press handler is skipped on a frame where the release
        // handler already acted. Dragging is handled only when neither acted.
        if (fp_MouseButtonUP() == true || fp_Input_MouseButtonDown() == true)
        {

        }
        else
        {
            fp_Input_Dragging();
        }
    }
    #endregion

	#region 업데이트
    public override void Update()
    {
        // The base update and the direction signal run every frame, in every state and before the
        // dungeon starts.
        base.Update();
        updateDirSig();

        if (Global.Dungeon_Start)
        {
            // Keeps the main UI fully visible unless the tutorial has taken control of it.
            if (DungeonGlobal.D_GLOBAL.isForceIgnoreUIByTutorial == false && DungeonGlobal.MAINUI.alpha != 1f)
            {
                DungeonGlobal.MAINUI.alpha = 1f;
            }
            if (DungeonGlobal.DUNGEONAUTO
				&& DungeonGlobal.D_GLOBAL.Blind.activeInHierarchy == false
				&& DungeonGlobal.D_GLOBAL.AUTOBTN != null)
            {
                DungeonGlobal.D_GLOBAL.AUTOBTN.setEffActive(true);
            }

            update_UIPOS();

            // Both bars are pushed only when their value differs from the current ratio. For
            // example, 450 of 600 HP gives 0.75.
            float HP_RATE = (float)NOW_HP / (float)Max_HP;
            float MP_RATE = (float)NOW_MP / (float)Max_MP;

            if (HP != null
                && HP.value != HP_RATE)
            {
                setHPRate(HP_RATE);
            }

            if (MP != null
                && MP.value != MP_RATE)
            {
                MP.value = MP_RATE;
            }

            // 동기화 문제 해결 (플레이어가 죽었는데 다른 팀원이 버그발생으로 못 잡고 따라오는 버그생길 때 아래 프로세스 사용)
            if (NOW_HP <= 0)
            {
                // With NoDieFlag set, HP that reaches zero or below is reset to 10 and the player
                // stays alive.
                if (NoDieFlag)
                {
                    NOW_HP = 10;
                }
                else
                {
                    // Death is set here, and the state switch below runs DeadUpdate in this same
                    // frame.
                    DEAD = true;
                    STATE = Player_STATE.Die;
                }
            }
            else if (DEAD == false
                     && Max_HP < NOW_HP)
            {
                // Healing above the maximum is cut back to Max_HP, but only while the player is
                // alive.
                NOW_HP = Max_HP;
            }

            // Input is read before the movement logic so that T_PAD and guiHit are current for
            // this frame's handlers.
            updateInput();

            if (m_ATT_DAMAGE.Count > 0)
            {
                // Any queued hit forces the Hit state and cancels a pending click move. HitUpdate
                // empties the queue.
                STATE = Player_STATE.Hit;
                b_MoveTest = false;
            }

            if (is_targetPossible() == true
                && DungeonGlobal.DUNGEONAUTO == true)
            {
                targetProc();
            }

            // Everything after this stops once the player is dead or the game is over.
            if (!DungeonGlobal.D_Player && !DungeonGlobal.GameOver)
            {
                updateMoveSpeed();

                if (IsSkillRoutinePlay == true)
                {
                    Transform hit_trans = getHitTrans();
                    DungeonGlobal.FocusCamera.setTarget(hit_trans, true);
                }
                else
                {
                    if (isTARGET_null() == false)
                    {
                        GameObject target = getTARGET();
                        CreatureBase targetCRT = getTARGET_CRT();      // 투명이거나 디바프 상태이면 타겟이 널이된다!!!!
                        if (targetCRT != null
                            && targetCRT.DEAD == false) //타겟지정된 몬스터가 투명이면 포커스는 플레이어만 가리키도록함.
                        {
                            if (agent.enabled)
                            {
                                // The closer the target, the higher the priority number: at
                                // distance 30 it is 70, at distance 80 it is 20.
                                int avoidPriority = (int)(100.0f - InGameFunc.get_crtDist(this, targetCRT));
                                agent.avoidancePriority = avoidPriority;
                            }
                            // The camera focuses on the midpoint between player and target,
                            // keeping both in view.
                            cameraPos.position = (agent.transform.position + target.transform.position) * 0.5f;
                            DungeonGlobal.FocusCamera.setTarget(cameraPos, false);
                        }
                        else			//타겟이 투명이면 다시 타겟을 찾을 수 있도록 함.
                        {
                            // A target that has died is replaced straight away when retargeting is
                            // allowed.
                            if (targetCRT != null && targetCRT.DEAD == true &&
                                is_targetPossible() == true)
                            {
                                targetProc();
                            }
                        }
                    }
                    else if (STATE == Player_STATE.Run)
                    {
                        cameraPos.position = DungeonGlobal.D_GLOBAL.POSITION.transform.position;
                        if (DungeonGlobal.DUNGEONAUTO) // 자동이면 주인공이 안 보일 정도로 
                                                       //당겨짐. 자동은 이펙트가 크지 않기때문에 다당겨도 됨
                        {
                            cameraPos.localPosition += new Vector3(-50f, 0, 0);
                        }
                        else // 수동이면 자동을 변경하여, 이펙트가 크더라도 캐릭터가 화면에서보이도록 당기지 않음
                            cameraPos.localPosition += new Vector3(-80f, 0, 0);

                        DungeonGlobal.FocusCamera.setTarget(cameraPos, false);
                    }
                    else if (DungeonGlobal.GameOver == false)
                    {
                        cameraPos.position = DungeonGlobal.D_GLOBAL.POSITION.transform.position;
                        DungeonGlobal.FocusCamera.setTarget(cameraPos, false);
                    }
                }

                //SkillName은 SKILL_LIST.SK1 || SK2가 비어있지않다면 설정되므로 타겟이 잡히지 않더라도 스킬을 사용할 수 있다.
                //====================스킬데이터가 셋팅된다면
                if (SkillName != string.Empty)
                {
                    // A pending SkillName stops the agent where it stands before the Skill case
                    // runs.
                    pos = agent.transform.position;
                    setDestination(pos);
                    STATE = Player_STATE.Skill;
                }

                switch (STATE)
                {
                    case Player_STATE.Idle:
                        IdleUpdate();
                        RunEFF.SetActive(false);
                        break;
                    case Player_STATE.Attack:
                        // Attack, Run and Skill do nothing at all while the player may not attack
                        // or move or is hardened; the state stays the same until that ends.
                        if (is_DontAtt() == false
                            && (bool)HARDEN == false)
                        {
                            AttackUpdate();
                            RunEFF.SetActive(false);
                        }
                        break;
                    case Player_STATE.Die:
                        DeadUpdate();
                        RunEFF.SetActive(false);
                        break;
                    case Player_STATE.Hit:
                        HitUpdate();
                        RunEFF.SetActive(false);
                        break;
                    case Player_STATE.Run:
                        if (is_DontMove() == false
                            && (bool)HARDEN == false)
                        {
                            RunUpdate();
                            if (RunEFF.activeInHierarchy == false)
                            {
                                RunEFF.SetActive(true);
                            }
                        }
                        break;
                    case Player_STATE.Skill:
                        if (is_DontAtt() == false
                            && (bool)HARDEN == false)
                        {
                            SkillUpdate();
                            RunEFF.SetActive(false);
                        }
                        break;
                    default:
                        GameDebug.Log("STATE is ??" + STATE, this);
                        break;
                }

                // After the state step, a remaining path at least as long as the stopping distance
                // forces Run, overriding anything the step set. The disabled-agent check covers
                // the first frames, before the agent is active.
                if (this.agent.enabled //첫시작 예외 처리.
                    && this.agent.remainingDistance >= this.agent.stoppingDistance)
                {
                    setSTATE_RUN();
                }
                else
                {
                    // On arrival outside Skill and Attack, a lock-on becomes Attack unless the hit
                    // clip is playing or a click move is pending. In those two cases the state
                    // stays the same, and without a lock-on it becomes Idle.
                    MOVE = false;
                    if (STATE != Player_STATE.Skill
                        && STATE != Player_STATE.Attack)
                    {
                        if (LOCKON == true
                            && agent.animation.IsPlaying(str_HT_ANI) == false)
                        {
                            if (b_MoveTest == false)
                            {
                                STATE = Player_STATE.Attack;
                            }
                        }
                        else
                        {
                            STATE = Player_STATE.Idle;
                        }
                    }
                }

                updateMoveClickEff();

                // The tutorial map returns here, so manual pointer movement is never handled there
                // outside test mode.
                if (Global.DungeonIndex == CTutorialDungeonDefine.MAP_ID
                    && false == m_bIs_TestMode)
                {
                    return;
                }

                //주인공이 던전 클리어를 위해 자동으로 움직일때는(DUNGEONAUTO == true), 클릭이나 터치불가능
                if (DungeonGlobal.AbleSocialSkill == false
                    && DungeonGlobal.DUNGEONAUTO == false)
                {
                    // During an attack animation, a press only records the target point in pos and
                    // sets b_MoveTest, so RunUpdate walks there later. Otherwise normal pointer
                    // handling runs.
                    if (isAttackAniPlay())
                    {
                        RaycastHit hit;
                        if (Input.GetMouseButtonDown(0)
                            && is_DontMove() == false
                            && (bool)HARDEN == false
                            && is_hit(out hit) == true

                            )
                        {
                            // The marker is shown before the SKILL check, so a press during a
                            // skill can show it without moving.
                            moveEffOn(hit.point);
                            if (SKILL == false
                                && isAttackAniPlay())
                            {
                                b_MoveTest = true;
                                this.pos = hit.point;
                                updatePickMove();
                            }
                        }
                    }
                    else
                    {
                        if (SKILL == false
                            && isAttackAniPlay() == false)
                        {
                            updatePickMove();
                        }
                    }
                }//END 자동조종 유무
            }
        }// END : 던전 진입 유무체크
        else //던전 상황이 아닐때
        {
            // Before the start, this checks every frame for the focus camera's START flag.
            // ReadyToStart sets Dungeon_Start, so it runs only once.
            if (Global.Dungeon_Start == false 
                && DungeonGlobal.GameOver == false)
            { 
                if (DungeonGlobal.FocusCamera != null)
                {
                    if (DungeonGlobal.FocusCamera.START == true)
                    {
                        ReadyToStart();
                    }
                }
            }
        }
    }
    #endregion

	#region 공포 스테이트 돌입시
    public override Vector3 setFearPos(GameObject in_targetObj)
    {
        // Storing the fear point in pos makes RunUpdate and the pointer handlers aim at it.
        pos = base.setFearPos(in_targetObj);
        return pos;
    }
    #endregion

	#region 이동시 이펙트
    private void updateMoveClickEff()
    {
        // Auto play or an immobilising state always ends click-move mode.
        if (DungeonGlobal.DUNGEONAUTO              // 자동이면
            || is_DontMove())     // 이동불가상태일때
        {
            clickMoveMode(false);
        }

        if (m_bClickMove == true) // 이펙트 켜지면.
        {
            // Unity's Vector3 equality allows tiny differences, so a position that did not change
            // since the last frame counts as a stall and ends click-move mode.
            if (m_vOldPos == agent.transform.position)                               // 이동중  멈춤 체크
            {
                clickMoveMode(false);
            }
            else
            {
                m_vOldPos = agent.transform.position;
            }
        }

        if (DungeonGlobal.D_GLOBAL != null
            && DungeonGlobal.D_GLOBAL.Targeting_EFF != null
            && DungeonGlobal.D_GLOBAL.Targeting_EFF.activeInHierarchy == true)
        {
            // d_func resumes the click move. set_ForceDest works even while m_bClickMove is true,
            // and then the mode is raised again.
            DF_callback d_func = new DF_callback(() =>
            {
                Vector3 in_pos1 = DungeonGlobal.D_GLOBAL.Targeting_EFF.transform.position;

                this.agent.stoppingDistance = 5.0f;
                setSTATE_RUN();
                this.set_ForceDest(in_pos1);

                clickMoveMode(true);
            });

            DF_callback callD_func = new DF_callback(() =>
            {
                d_func();
            });

            DF_callback coAniCallback = new DF_callback(() =>
            {
                if (DungeonGlobal.D_GLOBAL.Targeting_EFF.activeInHierarchy == true)
                {
                    d_func();
                }
                m_bAniCallbackExist = false;
            });

            // Reaching the marker within 5 units ends the click move.
            Vector3 teffPos = DungeonGlobal.D_GLOBAL.Targeting_EFF.transform.position;
            float moveEndGap = Vector3.Distance(agent.transform.position, teffPos);
            if (moveEndGap <= 5.0f)                      // 목표지점 5m 이내로 도착하면 바로 이펙트 off
            {
                clickMoveMode(false);
            }
            else
                if (moveEndGap > 5.0f)                             // 아직 도착한거리 
                {
                // If the agent's destination has drifted more than 1 unit from the marker, the
                // flag is dropped and the move re-issued. This happens at once, or after the
                // current clip ends if an attack animation is playing and the marker is still
                // active.
                float effMoveCheckMaxGap = Vector3.Distance(this.agent.destination, teffPos);   // agent 목표위치와 이펙트 실 위치 간 오차가 크다면.
                if (effMoveCheckMaxGap > 1.0f)                                         // 임시조치 (출동solider3 이동버그 대응)
                {
                    m_bClickMove = false;  // 클릭이동상태 플래그 false
                }
                else
                {
                    m_bClickMove = true; // 클릭이동상태 플래그 true
                }

                if (m_bClickMove == false)   // 이동중에 공격애니메이션이 플레이중이 아니도록 해야함!!!
                {
                    if (isAttackAniPlay() == false)                            // 아직 도착안함. 그리고 공격애니메이션 플레이 안중
                    {
                        callD_func();                                              // 이펙트 바로 on
                    }
                    else if (m_bAniCallbackExist == false && this.agent.animation.isPlaying == true)
                    {
                        // An empty name means no playing clip was found, so no end-of-clip
                        // callback is set up.
                        string playAni = Util.getPlayAniName(this.agent.animation);
                        if (string.Empty != playAni)
                        {
                            m_bAniCallbackExist = true;
                            StartCoroutine(Util.aniCallBack(coAniCallback, this.agent.animation, playAni));
                        }
                    }
                }
            }
        }
    }
    #endregion

	#region IDLE 상태 업데이트
    private void IdleUpdate()
    {
        // While a skill is running, targeting, auto movement and idle animation are skipped; only
        // the final lock-on check below runs.
        if (SKILL == false)         //스킬사용중이면 IDLE상태 유지
        {
            if (LOCKON == false
                && is_targetPossible() == true
                && b_MoveTest == false)
            {
                targetProc();
            }

            if (DungeonGlobal.GameOver == false
                && DungeonGlobal.DUNGEONAUTO == true)               //==================던전자동조종이면
            {
                // In auto play with no monsters and no target, the player runs to the next
                // waypoint if it is at least 2 units away, with a 10-unit stopping distance.
                // During a stage wait or without waypoints, it plays the battle-idle clip instead.
                if (DungeonGlobal.getMonsgersCount() == 0            //========================주위에적이없으면
                    && isTARGET_null() == true)
                {
                    DungeonGlobal.clearMonsgers();
					bool bStageWaitTime = false;
					if( DungeonGlobal.D_GLOBAL != null )
					{
						bStageWaitTime = DungeonGlobal.D_GLOBAL.is_aw_stageWaitTime();
					}
                    if (is_DontMove() == false
                        && DungeonGlobal.WAYPOINTS != null
						&& bStageWaitTime == false)
                    {
                        //적이 없으면 어느한쪽 방향으로 쭉 달림.
                        pos = DungeonGlobal.findWayPointPos();
                        if (2.0f <= Vector3.Distance(agent.transform.position, pos))
                        {
                            setSTATE_RUN();
                            setDestination(pos);
                            agent.stoppingDistance = 10f;
                        }
                    }
                    else
                    {
                        playAni(str_BA_ANI, true);
                    }
                }
                else if (is_DontMove() == false
                         && (bool)HARDEN == false
                         && is_DontAtt() == false)
                {
                    // With monsters present, it heads for the first one by index that is not
                    // hidden. Hidden monsters are skipped.
                    for (int i = 0, count = DungeonGlobal.getMonsgersCount(); i < count; ++i)
                    {
                        CreatureBase monCRT = DungeonGlobal.getMonCRT(i);
                        if (monCRT != null && monCRT.bIs_Hide == false)
                        {
                            pos = monCRT.transform.position;
                            setSTATE_RUN();
                            setDestination(pos);
                            break;
                        }
                    }
                }
            }

            // A player that can neither attack nor move plays the stun clip. Otherwise battle-idle
            // plays unless a skill clip is still running.
            if (is_DontAtt()                  //공격불가상태이고
                && is_DontMove())           //====== 이동불가상태이면
            {
                playAni(str_ST_ANI, true);
            }
            else if (agent.animation.IsPlaying(str_SK1_ANI) == false
                     && agent.animation.IsPlaying(str_SK2_ANI) == false
                     && agent.animation.IsPlaying(str_SKCOMBO_ANI) == false)
            {
                playAni(str_BA_ANI, true);
                //서있을땐 BA 아이들 애니메이션               //======= BA애니메이션 셋팅
            }
            // Battle-idle plays at half speed whenever this branch runs; the line reads
            // agent.animation by str_BA_ANI every time.
            agent.animation[str_BA_ANI].speed = 0.5f;
        }

        // Any valid target outside a click move locks on and moves to Attack, even while a skill
        // is running.
        if (isTARGET_null() == false     //타겟이 정상적으로 설정되어 있다면
            && b_MoveTest == false)
        {
            LOCKON = true;                        //몬스터 lockon판단
            STATE = Player_STATE.Attack;      //상태는 ATTACK으로 넘어감.
        }
    }
    #endregion
	#region ATTACK 상태 업데이트
    private void AttackUpdate()
    {
        // Restores the full agent radius; RunUpdate uses a smaller running radius.
        agent.radius = AgentRadius;

        if (DungeonGlobal.AbleSocialSkill == false)
        {
            CreatureBase targetCrt = getTARGET_CRT();
            if (targetCrt != null
                && targetCrt.DEAD == false)
            {
                agent.transform.LookAt(targetCrt.transform);
                // When the target is closer than attRan times f_Dist_AttRan_rate, the player backs
                // away to attack range. vPos = position + (direction away from the target) ×
                // (attRan − distance). With attRan 100 and distance 40, it moves 60 units away,
                // ending about 100 from the target.
                if ((bool)DISTANCE_CHECK
                    && InGameFunc.get_crtDist(this, targetCrt) <= get_attRan() * Define.Define.f_Dist_AttRan_rate)
                {
                    if (Distance_Rate <= 100)
                    {
                        if (isAttackAniPlay() == false)
                        {
                            agent.stoppingDistance = 0f;
                            ATTSTART = false;
                            ATTCOUNT = 0;
                            LOCKON = false;
                            if (is_DontMove() == false
                                && (bool)HARDEN == false)
                            {
                                float targetLeng = get_attRan() - InGameFunc.get_crtDist(this, targetCrt);
                                Vector3 vPos = agent.transform.position
                                               + (agent.transform.position - targetCrt.transform.position).normalized
                                               * targetLeng;
                                setSTATE_RUN();
                                // If the retreat point cannot be set, the player attacks from
                                // where it stands instead.
                                if (setDestination(vPos) == true)
                                {
                                    pos = vPos;
                                }
                                else
                                {
                                    setSTATE_ATTACK();
                                }
                            }

                            // DistanceCheck turns DISTANCE_CHECK off at once, so this back-off
                            // runs once and is then skipped for five seconds.
                            StartCoroutine(DistanceCheck());
                        }
                    }
                    else
                    {
                        StartCoroutine(DistanceCheck());
                    }
                }
                else if (InGameFunc.get_crtDist(this, targetCrt) <= get_attRan())
                {
                    // StartTime is taken on the first in-range frame of a cycle. An attack fires
                    // once PassTime − StartTime reaches UpdateTime.
                    if (ATTSTART == false)
                    {
                        StartTime = Time.time;
                        ATTSTART = true;
                    }

                    if (SKILL == false)//스킬사용중이 아니면
                    {
                        PassTime = Time.time;

                        //ComboSkill@: 드롭 사용할 스킬이 있으면, 타겟이 잡혔을 때 드롭스킬 발동시킴.
                        if (Singleton<ComboSkillManager>.Instance.useSkillData != null &&
                            DungeonGlobal.DUNGEONAUTO &&
                            !DungeonGlobal.Half_Auto &&
                            !ComboSkillSlot.slot.IsReservated())
                        {
                            // In full auto play, a prepared combo skill is fired as soon as a
                            // target is in range, unless the slot already has one reserved.
                            ComboSkillSlot.slot.SkillUse();
                        }
                    }

                    // 스킬 처리가 늦어져서 몬스터가 죽었음에도 불구하고 공격동작이 발생하는 버그 해결
                    if (targetCrt.DEAD == false)
                    {
                        // Attacks are paced by UpdateTime, which AttackNormal or a skill sets to
                        // delay plus clip length. For example, with an UpdateTime of 1.2, a new
                        // swing starts about 1.2 s after the last.
                        if (PassTime - StartTime >= UpdateTime)
                        {
                            StartTime = Time.time;

                            // In auto play with skills ready and cooldowns allowing, AutoProgress
                            // runs instead of a plain swing.
                            if (AUTO
                                && SKILLABLE
                                && isSK_AutoPossible(G_COOL_TIME_TYPE.MY_TEAM)
                                && DungeonGlobal.Half_Auto == false)
                            {
								AutoProgress();
                            }
                            else
                            {
                                AttackNormal();//자동이 아니면 일반 공격.
                            }
                        }
                        else if (agent.animation.isPlaying == false)
                        {
                            playAni(str_BA_ANI, true);
                        }
                    }
                    if (agent.enabled == true)
                    {
                        // The agent holds its position while in range, so it does not drift
                        // through the target.
                        this.setDestination(agent.transform.position);
                    }
                }
                else
                {
                    // When the target is out of range and no attack clip is playing, the cycle is
                    // reset and the player chases it.
                    if (is_DontMove() == false
                        && (bool)HARDEN == false
                        && isAttackAniPlay() == false)
                    {
                        ATTSTART = false;
                        ATTCOUNT = 0;

                        setSTATE_RUN();
                        this.setDestination(targetCrt.transform.position);
                    }
                }
            }
            else
            {
                // A missing or dead target clears targeting and returns to Idle with a 0.1 s
                // update period.
                clearTarget();
                ATTSTART = false;
                STATE = Player_STATE.Idle;
                UpdateTime = 0.1f;
            }
        }
    }
    #endregion

	#region 
    public override void playAni(string in_aniName, bool in_isCross)
    {
        // Before the clip plays, a skill clip starts its skill routine. Any skill clip other than
        // SK2 or the combo is treated as SK_1.
        if (isSkillAni(in_aniName) == true
            && DungeonGlobal.D_GLOBAL != null
            && DungeonGlobal.D_GLOBAL.skillRoutineManager != null)
        {
            SKILL_TYPE skType = SKILL_TYPE.SK_1;
            if (in_aniName == str_SK1_ANI)
            {

            }
            else if (in_aniName == str_SK2_ANI)
            {
                skType = SKILL_TYPE.SK_2;
            }
            else if (in_aniName == str_SKCOMBO_ANI)
            {
                skType = SKILL_TYPE.SK_COMBO;
            }

            DungeonGlobal.D_GLOBAL.skillRoutineManager.skillRoutineStart(this, skType);
        }

        base.playAni(in_aniName, in_isCross);
    }
    #endregion
	

    /// <summary>
    /// This is the common entry for every automatic skill cast: mark SKILL, start the cooldown,
    /// spend mana, play the clip, set UpdateTime to delay plus clip length, and block skills for 3
    /// s.
    /// </summary>
    private void autoSkillSetting(ref CoolTime in_coolTime, SkillData in_skillData, string in_aniName)
    {
        SKILL = true;
        in_coolTime.startCoolTime();
        in_coolTime.C_Target = true;
        MANA_ZeroCheck(in_skillData.useMana);
        playAni(in_aniName, false);
        UpdateTime = DungeonGlobal.Player_DelayTime + agent.animation[in_aniName].length;
        SkillAbleFalse();
    }

    bool HealSkill()
    {
        // The mana test allows spending down to zero: NOW_MP 30 with useMana 30 passes, and
        // useMana 31 fails.
        DelegateAutoSkill func_skillActivation = new DelegateAutoSkill((SkillData in_skillData, CoolTime in_coolTime, string in_aniName) =>
        {
            if (in_skillData == null)
            {
                return false;
            }
            if (HealUseCheck() == true
                && (int)NOW_MP - in_skillData.useMana >= 0)
            {
                autoSkillSetting(ref in_coolTime, in_skillData, in_aniName);
                return true;
            }
            return false;
        });

        // SK1 is tried first when it qualifies and is off cooldown; if its activation fails, SK2
        // is tried. If SK1 does not qualify, only SK2 is tried. True means one of them was cast.
        // The five methods below work the same way with different checks.
        if (HealSkillCheck(SK1_data)
            && is_SkillCoolTime(SKILL_TYPE.SK_1) == false)
        {
            if (func_skillActivation(SK1_data, SK1_Cooltime, str_SK1_ANI) == true)
            {

            }
            else
                if (HealSkillCheck(SK2_data)
                    && is_SkillCoolTime(SKILL_TYPE.SK_2) == false)
                {
                    if (func_skillActivation(SK2_data, SK2_Cooltime, str_SK2_ANI) == true)
                    {

                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
        }
        else
            if (HealSkillCheck(SK2_data)
                && is_SkillCoolTime(SKILL_TYPE.SK_2) == false)
            {
                if (func_skillActivation(SK2_data, SK2_Cooltime, str_SK2_ANI) == true)
                {

                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }

        return true;
    }

    bool StateCure()
    {
        DelegateAutoSkill func_skillActivation = new DelegateAutoSkill((SkillData in_skillData, CoolTime in_coolTime, string in_aniName) =>
        {
            // Unlike the others, this lambda has no null check of its own; it relies on
            // StateCureCheck having passed for that skill.
            if ((int)NOW_MP - in_skillData.useMana >= 0)
            {
                autoSkillSetting(ref in_coolTime, in_skillData, in_aniName);
                return true;
            }
            return false;
        });

        if (StateCureCheck(SK1_data)
            && is_SkillCoolTime(SKILL_TYPE.SK_1) == false)
        {
            if (func_skillActivation(SK1_data, SK1_Cooltime, str_SK1_ANI) == true)
            {

            }
            else
                if (StateCureCheck(SK2_data)
                    && is_SkillCoolTime(SKILL_TYPE.SK_2) == false)
                {
                    if (func_skillActivation(SK2_data, SK2_Cooltime, str_SK2_ANI) == true)
                    {

                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
        }
        else
            if (StateCureCheck(SK2_data)
                && is_SkillCoolTime(SKILL_TYPE.SK_2) == false)
            {
                if (func_skillActivation(SK2_data, SK2_Cooltime, str_SK2_ANI) == true)
                {

                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }

        return true;
    }

    bool MPHealSkill()
    {
        DelegateAutoSkill func_skillActivation = new DelegateAutoSkill((SkillData in_skillData, CoolTime in_coolTime, string in_aniName) =>
        {
            // Besides mana, MPHealUseCheck must also allow the cast.
            if (MPHealUseCheck() && (int)NOW_MP - in_skillData.useMana >= 0)
            {
                autoSkillSetting(ref in_coolTime, in_skillData, in_aniName);
                return true;
            }
            return false;
        });

        if (MPHealSkillCheck(SK1_data)
            && is_SkillCoolTime(SKILL_TYPE.SK_1) == false)
        {
            if (func_skillActivation(SK1_data, SK1_Cooltime, str_SK1_ANI) == true)
            {

            }
            else
                if (MPHealSkillCheck(SK2_data)
                    && is_SkillCoolTime(SKILL_TYPE.SK_2) == false)
                {
                    if (func_skillActivation(SK2_data, SK2_Cooltime, str_SK2_ANI) == true)
                    {

                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
        }
        else
            if (MPHealSkillCheck(SK2_data)
                && is_SkillCoolTime(SKILL_TYPE.SK_2) == false)
            {
                if (func_skillActivation(SK2_data, SK2_Cooltime, str_SK2_ANI) == true)
                {

                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }

        return true;
    }

    /// <summary>
    /// Same SK1-then-SK2 order for skills that pass StateUPCheck.
    /// </summary>
    bool StateUP()
    {
        DelegateAutoSkill func_skillActivation = new DelegateAutoSkill((SkillData in_skillData, CoolTime in_coolTime, string in_aniName) =>
        {
            if (in_skillData == null)
            {
                return false;
            }
            if ((int)NOW_MP - in_skillData.useMana >= 0)
            {
                autoSkillSetting(ref in_coolTime, in_skillData, in_aniName);
                return true;
            }
            return false;
        });

        if (StateUPCheck(SK1_data)
            && is_SkillCoolTime(SKILL_TYPE.SK_1) == false)
        {
            if (func_skillActivation(SK1_data, SK1_Cooltime, str_SK1_ANI) == true)
            {

            }
            else
                if (StateUPCheck(SK2_data)
                    && is_SkillCoolTime(SKILL_TYPE.SK_2) == false)
                {
                    if (func_skillActivation(SK2_data, SK2_Cooltime, str_SK2_ANI) == true)
                    {

                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
        }
        else
            if (StateUPCheck(SK2_data)
                && is_SkillCoolTime(SKILL_TYPE.SK_2) == false)
            {
                if (func_skillActivation(SK2_data, SK2_Cooltime, str_SK2_ANI) == true)
                {

                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }

        return true;
    }

    /// <summary>
    /// Same SK1-then-SK2 order for skills that pass DebuffSkillCheck.
    /// </summary>
    bool DebuffSkill()
    {
        DelegateAutoSkill func_skillActivation = new DelegateAutoSkill((SkillData in_skillData, CoolTime in_coolTime, string in_aniName) =>
        {
            if (in_skillData == null)
            {
                return false;
            }
            if ((int)NOW_MP - in_skillData.useMana >= 0)
            {
                autoSkillSetting(ref in_coolTime, in_skillData, in_aniName);
                return true;
            }
            return false;
        });

        if (DebuffSkillCheck(SK1_data)
            && is_SkillCoolTime(SKILL_TYPE.SK_1) == false)
        {
            if (func_skillActivation(SK1_data, SK1_Cooltime, str_SK1_ANI) == true)
            {

            }
            else
                if (DebuffSkillCheck(SK2_data)
                    && is_SkillCoolTime(SKILL_TYPE.SK_2) == false)
                {
                    if (func_skillActivation(SK2_data, SK2_Cooltime, str_SK2_ANI) == true)
                    {

                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
        }
        else
            if (DebuffSkillCheck(SK2_data)
                && is_SkillCoolTime(SKILL_TYPE.SK_2) == false)
            {
                if (func_skillActivation(SK2_data, SK2_Cooltime, str_SK2_ANI) == true)
                {

                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }

        return true;
    }

    /// <summary>
    /// Same SK1-then-SK2 order for skills that pass HPDamageSkillCheck.
    /// </summary>
    bool HPDamageSkill()
    {
        DelegateAutoSkill func_skillActivation = new DelegateAutoSkill((SkillData in_skillData, CoolTime in_coolTime, string in_aniName) =>
        {
            if (in_skillData == null)
            {
                return false;
            }
            if ((int)NOW_MP - in_skillData.useMana >= 0)
            {
                autoSkillSetting(ref in_coolTime, in_skillData, in_aniName);
                return true;
            }
            return false;
        });

        if (HPDamageSkillCheck(SK1_data) && is_SkillCoolTime(SKILL_TYPE.SK_1) == false)
        {
            if (func_skillActivation(SK1_data, SK1_Cooltime, str_SK1_ANI) == true)
            {

            }
            else
                if (HPDamageSkillCheck(SK2_data) && is_SkillCoolTime(SKILL_TYPE.SK_2) == false)
                {
                    if (func_skillActivation(SK2_data, SK2_Cooltime, str_SK2_ANI) == true)
                    {

                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
        }
        else
            if (HPDamageSkillCheck(SK2_data) && is_SkillCoolTime(SKILL_TYPE.SK_2) == false)
            {
                if (func_skillActivation(SK2_data, SK2_Cooltime, str_SK2_ANI) == true)
                {

                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }

        return true;
    }

    /// <summary>
    /// Same SK1-then-SK2 order for skills that pass MPDamageSkillCheck.
    /// </summary>
    bool MPDamageSkill()
    {
        DelegateAutoSkill func_skillActivation = new DelegateAutoSkill((SkillData in_skillData, CoolTime in_coolTime, string in_aniName) =>
        {
            if (in_skillData == null)
            {
                return false;
            }
            if ((int)NOW_MP - in_skillData.useMana >= 0)
            {
                autoSkillSetting(ref in_coolTime, in_skillData, in_aniName);
                return true;
            }
            return false;
        });

        if (MPDamageSkillCheck(SK1_data) && is_SkillCoolTime(SKILL_TYPE.SK_1) == false)
        {
            if (func_skillActivation(SK1_data, SK1_Cooltime, str_SK1_ANI) == true)
            {

            }
            else
                if (MPDamageSkillCheck(SK2_data) && is_SkillCoolTime(SKILL_TYPE.SK_2) == false)
                {
                    if (func_skillActivation(SK2_data, SK2_Cooltime, str_SK2_ANI) == true)
                    {

                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
        }
        else
            if (MPDamageSkillCheck(SK2_data) && is_SkillCoolTime(SKILL_TYPE.SK_2) == false)
            {
                if (func_skillActivation(SK2_data, SK2_Cooltime, str_SK2_ANI) == true)
                {

                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }

        return true;
    }

    private bool AttackNormal()
    {
        // The int overload excludes the maximum, so ATTMin 100 and ATTMax 150 give 100 to 149, and
        // equal values give ATTMin. A crit multiplies by 1.2 and truncates, so 149 becomes 178.
        float att = Random.Range(ATTMin, ATTMax);
        int Ran = Random.Range(1, 101);
        if (Ran <= Cri)
        {
            Damage = (int)(1.2f * att);
            Critical = true;
        }
        else
        {
            Damage = (int)att;
        }

        // The swing alternates between AK1 and AK2. UpdateTime = (delay + clip length) / clip
        // speed, so delay 0.2, length 1.0 and speed 1 give 1.2 s. Any ATTCOUNT other than 0 or 1
        // plays nothing and keeps the old UpdateTime.
        switch (ATTCOUNT)
        {
            case 0:
                playAni(str_AK1_ANI, false);
                UpdateTime = (DungeonGlobal.Player_DelayTime + agent.animation[str_AK1_ANI].length) / agent.animation[str_AK1_ANI].speed;
                ATTCOUNT++;
                break;
            case 1:
                playAni(str_AK2_ANI, false);
                UpdateTime = (DungeonGlobal.Player_DelayTime + agent.animation[str_AK2_ANI].length) / agent.animation[str_AK2_ANI].speed;
                ATTCOUNT = 0;
                break;
        }
        if (isTARGET_null() == false) //타겟이 정상적으로 설정되어 있다면
        {
            AttPassive();                        //패식 액티브일단 공격시 패시브
        }
        // Always reports success, which is why it is last in the auto list.
        return true;
    }


    public override int get_Full_HP()
    {
        return Max_HP;
    }

    public override void set_Full_HP(int in_maxVal)
    {
        Max_HP = in_maxVal;
    }

    public override void set_MaxATT(int in_maxVal)
    {
        ATTMax = in_maxVal;
    }

    //Monster 거리 조절
    private void RunUpdate()
    {
        // Running uses the smaller run radius and a 0.1 s update period for faster retargeting.
        agent.radius = Define.AGENT_VAL.f_player_run_radius;

        UpdateTime = 0.1f; // 타겟 설정 최적화를 위하여 업데이트 주기를 0.1초로 수정.
        if (b_MoveTest == true)
        {
            playAni(str_RN_ANI, true);
            // pos takes the destination's height, so only the horizontal gap counts. Once the
            // agent's destination is within 0.1 of pos, the pending click move is cleared.
            pos = new Vector3(pos.x, agent.destination.y, pos.z);
            if (Vector3.Distance(pos, agent.destination) > 0.1)
            {
                this.agent.stoppingDistance = 5.0f;
                setDestination(pos);
            }
            else
            {
                b_MoveTest = false;
            }
        }
        else
        {
            if (SKILL == false)
            {
                playAni(str_RN_ANI, true);
                if (isTARGET_null() == true
                    && DungeonGlobal.DUNGEONAUTO == true
                    && LOCKON == false && b_MoveTest == false)
                {
                    targetProc();
                }
                if (isTARGET_null() == false)
                {
                    if (b_MoveTest == true)
                    {
                        return;
                    }
                    // Without a lock-on, and with Distance_Rate non-zero, the player walks to pos
                    // and locks on once within 5 units. If movement is blocked, it locks on where
                    // it stands.
                    if (LOCKON == false
                         && Distance_Rate != 0)
                    {
                        if (Vector3.Distance(agent.transform.position, pos) > 5.0f)
                        {
                            this.agent.stoppingDistance = 5.0f;
                            if (is_DontMove() == false
                                && (bool)HARDEN == false)
                            {
                                setDestination(pos);
                            }
                            else
                            {
                                LOCKON = true;
                                pos = agent.transform.position;
                                setDestination(pos);
                            }
                        }
                        else
                        {
                            LOCKON = true;
                        }
                    }	//Dis_Check의 결과가 0이 아니면.		" 이동거리보다 타겟과 나와의 거리가 짧으면 타겟을 도망가는 느낌."
                    else
                    {
                        GameObject target = getTARGET();
                        CreatureBase targetCRT = getTARGET_CRT();
                        // With a lock-on, or with Distance_Rate 0, the player chases the target
                        // directly.
                        LOCKON = true;

                        setStopDist(targetCRT);
                        if (setDestination(target.transform.position) == true)
                        {
                            pos = target.transform.position;
                        }
                        if (SKILLABLE == true
                            && DungeonGlobal.DUNGEONAUTO == true
                            && isSK_AutoPossible(G_COOL_TIME_TYPE.MY_TEAM)
                            && DungeonGlobal.Half_Auto == false)
                        {
                            float crtDist = InGameFunc.get_crtDist(this, targetCRT);
                            float skillData1_dist = SK1_data != null ? SK1_data.skillDist : 0;
                            float skillData2_dist = SK2_data != null ? SK2_data.skillDist : 0;
                            SkillData skillData = ComboSkillSlot.slot.getSKData();
                            float skillData3_dist = skillData != null ? skillData.skillDist : 0;

                            // In auto play, SK1 is cast if the target is within its skillDist,
                            // otherwise SK2 if within that one. Self, party and low-HP targeting
                            // skills are never cast here.
                            if (crtDist <= skillData1_dist)
                            {
                                TARGETING target1 = (TARGETING)SK1_data.SkillEffDic[SkillData.SK_EFF_NUM.SK1].Target;

                                if (target1 != TARGETING.HPLESS
                                    && target1 != TARGETING.MINE
                                    && target1 != TARGETING.PARTY
                                    && is_SkillCoolTime(SKILL_TYPE.SK_1) == false)
                                {
                                    if ((int)NOW_MP - SK1_data.useMana >= 0)
                                    {
                                        SKILL = true;
                                        MANA_ZeroCheck(SK1_data.useMana);
                                        playAni(str_SK1_ANI, false);
                                        UpdateTime = DungeonGlobal.Player_DelayTime + agent.animation[str_SK1_ANI].length;
                                        SkillAbleFalse();
                                    }
                                }
                            }
                            else if (crtDist <= skillData2_dist)
                            {
                                TARGETING target2 = (TARGETING)SK2_data.SkillEffDic[SkillData.SK_EFF_NUM.SK1].Target;

                                if (target2 != TARGETING.HPLESS
                                    && target2 != TARGETING.MINE
                                    && target2 != TARGETING.PARTY
                                    && is_SkillCoolTime(SKILL_TYPE.SK_2) == false)
                                {
                                    if ((int)NOW_MP - SK2_data.useMana >= 0)
                                    {
                                        SKILL = true;
                                        MANA_ZeroCheck(SK2_data.useMana);
                                        playAni(str_SK2_ANI, false);
                                        UpdateTime = DungeonGlobal.Player_DelayTime + agent.animation[str_SK2_ANI].length;
                                        SkillAbleFalse();
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Without a target, a pos that differs from the destination is re-issued; once
                    // they match, the state drops to Idle unless a skill clip is playing.
                    if (agent.enabled == true)
                    {
                        if (pos != agent.destination)
                        {
                            this.agent.stoppingDistance = 5.0f;
                            setDestination(pos);
                        }
                        else if (agent.animation.IsPlaying(str_SK1_ANI) == false
                            && agent.animation.IsPlaying(str_SK2_ANI) == false
                            && agent.animation.IsPlaying(str_SKCOMBO_ANI) == false)
                        {
                            this.agent.stoppingDistance = 5.0f;
                            m_STATE = Player_STATE.Idle;
                        }
                    }
                }
            }
            else//주인공 스킬시
            {
                // While a skill runs, the player stops where it stands.
                if (agent.enabled == true)
                {
                    this.agent.stoppingDistance = 0.0f;
                    pos = agent.transform.position;
                    this.setDestination(agent.transform.position);
                }
            }
        }
    }

    /// <summary>
    /// 사망업데이트
    /// </summary>
    public override void DeadUpdate()
    {
        base.DeadUpdate();

        // The death reset: buffs are cleared (ADDHP and ADDMP of 0 become 1 in StatChange, ADDATT
        // goes back to 1) and D_Player is set so Update's main branch stops.
        agent.collider.enabled = false;
        T_PAD = false;
        SKILL = false;
        ADDHP = 0;
        ADDMP = 0;
        ADDATT = 1;
        ADDDef = 0;
        ADDCri = 0;
        ADDAgi = 0;
        ADDAcc = 0;
        StatChange();
        DungeonGlobal.D_Player = true;

        if (DungeonGlobal.DUNGEONAUTO
            && DungeonGlobal.D_GLOBAL.AUTOBTN != null)
        {
            DungeonGlobal.D_GLOBAL.AUTOBTN.setEffActive(false);
        }
		
        clearTarget();
        playAni(str_DI_ANI, false);
        RING.SetActive(false);
        // The last destination is set before the agent is disabled, because setDestination checks
        // reachability through the agent.
        setDestination(this.transform.position);
        agent.enabled = false;

        dead_reserveCancel();
    }
	
    void HitUpdate()
    {
        // One random jitter of up to ±0.05 is shared by every damage number in this pass.
        float addPosX = Random.Range(-0.05f, 0.05f);
        float addPosY = Random.Range(-0.05f, 0.05f);

        // Empties the whole queue in one frame, applying each hit in order.
        while (m_ATT_DAMAGE.Count > 0)
        {
            ATT_DAMAGE att_dmg = m_ATT_DAMAGE.Dequeue();
            int damage = CalculateDamage(att_dmg.damage);

            // 카운터 어택 
            if (att_dmg.isCounterAttack == false && att_dmg.attacker != null)
            {
                CountAttProc(damage, att_dmg.attacker);
            }

            UILabel retUiLabel = null;

            //데미지 출력
            Vector3 atkDmgPos = makeDmgNumberUI(ref retUiLabel
                                , DungeonGlobal.DungeonUI.transform
                                , getUILabel(Define.LABEL_TYPE.HIT_BY_MY_TEAM)
                                , string.Empty
                                , DungeonGlobal.GuiCamera.transform.rotation
                                , new Vector3(UIWORLDPOS.x + addPosX, UIWORLDPOS.y + addPosY, 1));

            update_Dot_MPHeal(damage
                              , new Vector3(UIWORLDPOS.x + addPosX, UIWORLDPOS.y + addPosY + 0.2f, 1)
                              , new Vector3(atkDmgPos.x, atkDmgPos.y, 0));

            // Outside a skill, a hit during a skill clip cancels the stagger. The hit clip plays
            // only from battle-idle or when HITMOTION is set.
            if (SKILL == false)
            {
                if (agent.animation.IsPlaying(str_SK1_ANI) || agent.animation.IsPlaying(str_SK2_ANI) || agent.animation.IsPlaying(str_SKCOMBO_ANI))
                {
                    HITMOTION = false;
                }

                if (agent.animation.IsPlaying(str_BA_ANI)
                    || (bool)HITMOTION)
                {
                    playAni(this.str_HT_ANI, false);
                    HITMOTION = false;
                }
            }

            SkillData skillData = get_SkillData(SKILL_TYPE.SK_P);
            // A passive with skillPas 1 can fire on each hit. It targets MONCTR, the current
            // target, not the attacker, and HP and MP are clamped afterwards.
            if (skillData != null && skillData.skillPas == 1)
            {
                SKILL_OPTION skillOption = (SKILL_OPTION)skillData.getEff(SkillData.SK_EFF_NUM.SK1);
                if (is_hitPas(skillOption) == true)
                {
                    skillProc(MONCTR, SKILL_TYPE.SK_P);
                    SoundMaker(Define.SOUND.ID_PASSIVE);
                }

                clampHP();
                clampMP();
            }

            if (retUiLabel != null)
            {
                retUiLabel.text = string.Empty + damage;
            }
            // HP is not clamped here. Update clamps it to Max_HP and handles zero or below on the
            // next frame.
            NOW_HP -= damage;
            Singleton<DungeonPlayLog>.Instance.ChangeValue
            (this.POSITION, DUNGEON_PLAY_LOG_TYPE.SUMDAM, damage);  // 마이너스 일 경우 리커버리이다.

            // Drain healing returns floor(damage × DHPValue) to HP: 50 damage with DHPValue 0.2
            // heals 10.
            if ((bool)DOT_HPHEAL && (bool)NONHPHEAL == false)
            {
                UILabel healLabel = null;
                makeDmgNumberUI(ref healLabel
                                , DungeonGlobal.DungeonUI.transform
                                , getUILabel(LABEL_TYPE.HP_HEAL)
                                , string.Empty + (int)Mathf.Floor(damage * DHPValue)
                                , DungeonGlobal.GuiCamera.transform.rotation
                                , new Vector3(UIWORLDPOS.x + addPosX, UIWORLDPOS.y + addPosY + 0.2f, 1)
                                , CreatureBase.LocalPosType.IN_VALUE
                                , new Vector3(atkDmgPos.x, atkDmgPos.y, 0)
                                );

                NOW_HP += (int)Mathf.Floor(damage * DHPValue);
            }

            // If the player can neither attack nor move, the stun clip plays unless it is already
            // playing or an attack clip is running.
            if (is_DontAtt() //공격불가상태이고
                && is_DontMove()
                && agent.animation.IsPlaying(str_ST_ANI) == false
                && isAttackAniPlay() == false)//= 이동불가상태이면
            {
                playAni(str_ST_ANI, true);
            }
        }
    }

    void SkillUpdate()
    {
        SkillData skillData = null;

        //==========SkillName은 현재 Player의 스킬리스트에 셋팅되어있는데, 이는 나중에 터치패드 스킬입력+노가다(?) 셋팅 과정임. 그렇지만 위 SKILL 조건문
        //==========때문에 사실상 타겟,쿨타임,레이지가 잡히지 않고 재생되는 스킬은 없다. 모두 타겟과 그기준 사정거리 인지해서 발동됨.
        //==========스킬명의 비어있는 문자열을 체크하여 이상한 사운드, 액션이 발동되는 문제 사전 방지
        if (str_SK1_ANI == SkillName)
        {
            skillData = SK1_data;
        }
        else if (str_SK2_ANI == SkillName)
        {
            skillData = SK2_data;
        }
        else if (str_SKCOMBO_ANI == SkillName)
        {
            skillData = ComboSkillSlot.slot.getSKData();
        }
        else
        {
            return;
        }

        // SkillName is cleared last; otherwise Update would force the Skill state again next
        // frame.
        SKILL = true;
        playAni(SkillName, false);
        UpdateTime = DungeonGlobal.Player_DelayTime + agent.animation[SkillName].length;

        SkillAbleFalse();
		
        StartCoroutine(AttackSetting(SkillName));
        SkillName = string.Empty;
    }


    IEnumerator AttackSetting(string Ani)
    {
        yield return new WaitForSeconds(0.3f);

        // This checks every 0.3 s, restarting itself until the clip stops.
        if (agent.animation.IsPlaying(Ani) == false)
        {
            SKILL = false;

            // After the clip ends, a locked-on player with a target goes back to Attack with a
            // fresh cycle. Otherwise it returns to Idle and drops the lock-on. Either way the
            // state changes only if it is still Skill.
            if (LOCKON == true
                && isTARGET_null() == false)
            {
                ATTSTART = false;
                UpdateTime = 0.1f;
                if (STATE == Player_STATE.Skill)
                {
                    STATE = Player_STATE.Attack;
                }
            }
            else
            {
                if (STATE == Player_STATE.Skill)
                {
                    STATE = Player_STATE.Idle;
                }
                LOCKON = false;
            }
        }
        else
            StartCoroutine(AttackSetting(Ani));
    }

    private void playCamPlay()
    {
        // The camera shakes only at normal dungeon speed.
        if (DungeonGlobal.mainShakeCam != null
            && DungeonGlobal.getDunSpeed() == 1)
        {
            DungeonGlobal.mainShakeCam.shakeOn();
        }
    }

    void SendDamage()
    {
        CheckSkillLog();
        // SendDamage takes the skill branch only while SKILL is set. SendDamageAgain takes it
        // whenever a skill clip is playing.
        aniDamageCall(true);
    }

    void SendDamageAgain()
    {
        aniDamageCall(false);
    }

    void aniDamageCall(bool in_isCheck_SKILL)
    {

        bool isFunc = in_isCheck_SKILL ? SKILL : true;
        //스킬 사용
        if (isFunc == true
            && is_playSkillAni() == true)
        {
            PlayerSkill.Main = agent.gameObject;
            PlayerSkill.Target = getTARGET();

            // SK_MAX marks that no skill clip is playing. In that case nothing is processed except
            // clearing SKILL.
            SKILL_TYPE skType = SKILL_TYPE.SK_MAX;
            if (agent.animation.IsPlaying(str_SK1_ANI))
            {
                skType = SKILL_TYPE.SK_1;
            }
            else if (agent.animation.IsPlaying(str_SK2_ANI))
            {
                skType = SKILL_TYPE.SK_2;
            }
            else if (agent.animation.IsPlaying(str_SKCOMBO_ANI))
            {
                skType = SKILL_TYPE.SK_COMBO;
            }

            if (skType != SKILL_TYPE.SK_MAX)
            {
                SkillData skillData = get_SkillData(skType);
                if (skillData != null)
                {
                    TARGETING target1 = (TARGETING)skillData.SkillEffDic[SkillData.SK_EFF_NUM.SK1].Target;
                    // Only offensive skills mark the monster as hit by a skill; self, party and
                    // low-HP skills are still processed.
                    if (target1 != TARGETING.MINE
                        && target1 != TARGETING.HPLESS
                        && target1 != TARGETING.PARTY)
                    {
                        if (MONCTR != null)
                        {
                            MONCTR.SKILLHIT = true;
                        }
                    }
                    skillProc(MONCTR, skType);

                    if (skType == SKILL_TYPE.SK_COMBO)
                    {
                        Singleton<ComboSkillManager>.Instance.FinishUseSkill();
                    }
                }
            }
            SKILL = false;
        }
        //평타(기본 타격) -> Creature_Base->damageProc( 몬스터에게 ) 유도.
        else
        {
            if (MONCTR != null)
            {
                // A normal hit is dealt only when it does not miss and no skill is active.
                bool isMiss = InGameFunc.isMiss(this, MONCTR);

                if (isMiss == false
                    && SKILL == false)
                {
                    if (Critical == true)
                    {
                        playCamPlay();

                        // A critical hit triggers the camera shake, the dungeon's critical effect,
                        // a monster stagger and the critical effect at the monster's hit point.
                        DungeonGlobal.D_GLOBAL.DungeonDirect(1); // Critical인 경우 연출연결.
                        //==========크리티컬 발생시 몬스터 경직시간 부여=========
                        MONCTR.HITMOTION = true;

                        //======크리티컬 이펙트 출력.
                        makeDmgEffect(DungeonGlobal.D_GLOBAL.Critical
                                    , MONCTR.get_effTransform(EffPos.HIT_DUMMY)
                                    , DungeonGlobal.D_GLOBAL.Critical.transform.rotation);

                        Critical = false;
                    }
                    else
                    {
                        GameObject createObj = null;
						
                        // A normal hit's effect depends on the playing attack clip, falling back
                        // to the dungeon's default hit effect.
                        if (agent.animation.IsPlaying(str_AK1_ANI))
                        {
                            createObj = AK1_EFF;
                        }
                        else if (agent.animation.IsPlaying(str_AK2_ANI))
                        {
                            createObj = AK2_EFF;
                        }
						
                        if (createObj == null)
                        {
                            createObj = DungeonGlobal.D_GLOBAL.Default_Hit_EFF;
                        }
						
                        if (createObj)
                        {
                            GameObject retObj = null;
                            makeEffect(ref retObj
                                    , createObj
                                    , MONCTR.get_effPos(EffPos.HIT_DUMMY)
                                    , createObj.transform.rotation);
                        }
                    }
					
                    // Delivers the Damage rolled by the last AttackNormal.
                    MONCTR.SetATT_DAMAGE(Damage, this);
                    MONCTR.PLAYER_ATTACK = true;
                }
                else
                {
                    if (Critical == true)
                    {
                        Critical = false;
                    }

                    // A miss still clears Critical, so the crit roll does not carry over to the
                    // next swing.
                    MONCTR.makeMiss();
                }
            }
        }

    }

    public bool SendDamageCombo()
    {
        // Returns false when no combo data exists, or when an offensive combo has no MONCTR.
        // Otherwise it processes the combo and returns true.
        PlayerSkill.Main = agent.gameObject;
        PlayerSkill.Target = getTARGET();

        SkillData skData = get_SkillData(SKILL_TYPE.SK_COMBO);
        if (skData != null)
        {
            TARGETING target1 = (TARGETING)skData.SkillEffDic[SkillData.SK_EFF_NUM.SK1].Target;
            if (target1 != TARGETING.MINE
                && target1 != TARGETING.HPLESS
                && target1 != TARGETING.PARTY)
            {
                if (MONCTR != null)
                {
                    MONCTR.SKILLHIT = true;
                }
                else
                {
                    return false;
                }
            }
            skillProc(MONCTR, SKILL_TYPE.SK_COMBO);
            return true;
        }
        return false;
    }
    /// <summary>
    /// 캐스팅 이펙트 생성....
    /// </summary>
    /// <param name="in_orgEff">캐스팅 이펙트</param>
    /// <param name="in_ceID">캐스팅 이펙트 종류</param>
    private void makeCastEff(GameObject in_orgEff, E_CAST_EFF in_ceID)
    {
        // SK1 and SK2 are stacked for the combo manager before the null check, so a skill with no
        // cast effect still counts toward combos.
        switch (in_ceID)
        {
            case E_CAST_EFF.C_SK1:
                Singleton<ComboSkillManager>.Instance.Stack(SK1_data); // 스킬1를 dropEnable 리스트에 적재
                break;
            case E_CAST_EFF.C_SK2:
                Singleton<ComboSkillManager>.Instance.Stack(SK2_data); // 스킬2를 dropEnable 리스트에 적재
                break;
        }

        if (in_orgEff == null)
        {
            return;
        }

        GameObject retObj = null;
        makeEffect(ref retObj
                    , in_orgEff
                    , get_effPos(EffPos.BOTTOM)
                    , agent.transform.rotation);

        // Registering the spawned effect as a cast effect is what IgnoreDelCastEffect later
        // governs when monsters die.
        addCastEffect(retObj, in_ceID);
    }

    public void SK_EFF_ACTIVE()
    {
        // The cooldown starts when the effect fires, chosen by whichever skill clip is playing.
        if (agent.animation.IsPlaying(str_SK1_ANI))
        {
            SK1_Cooltime.startCoolTime();
            SK1_Cooltime.C_Target = true;
            makeCastEff(get_SkillCastEff(SKILL_TYPE.SK_1), E_CAST_EFF.C_SK1);
        }
        else if (agent.animation.IsPlaying(str_SK2_ANI))
        {
            SK2_Cooltime.startCoolTime();
            SK2_Cooltime.C_Target = true;
            makeCastEff(get_SkillCastEff(SKILL_TYPE.SK_2), E_CAST_EFF.C_SK2);
        }
        else if (agent.animation.IsPlaying(str_SKCOMBO_ANI))
        {
            if (DungeonGlobal.Cool != null)
            {
                DungeonGlobal.Cool.startCoolTime();
                DungeonGlobal.Cool.C_Target = true;
            }
            else
            {
                GameUtils.GameDebug.Log("DungeonGlobal.Cool이 없어지는 문제 발생");
            }
            makeCastEff(get_SkillCastEff(SKILL_TYPE.SK_COMBO), E_CAST_EFF.C_SK_COMBO);
        }
    }

    // 대쉬스킬일때,
    public void COMBO_SK_EFF_ACTIVE()
    {
        makeCastEff(get_SkillCastEff(SKILL_TYPE.SK_COMBO), E_CAST_EFF.C_SK_COMBO);
    }


    private void AK_EFF_ACTIVE()
    {
        if (agent.animation.IsPlaying(str_AK1_ANI))
        {
            makeCastEff(AK1, E_CAST_EFF.C_AK1);
        }
        else if (agent.animation.IsPlaying(str_AK2_ANI))
        {
            makeCastEff(AK2, E_CAST_EFF.C_AK2);
        }
    }

    /// <summary>
    /// skillable 3초 후 true
    /// </summary>
    private void SkillAbleFalse()
    {
        // Each call starts its own 3-second timer, and earlier timers still finish, so overlapping
        // calls restore SKILLABLE and clear SKILL 3 s after the first of them.
        SKILLABLE = false;
        StartCoroutine(SkillAbleDelay());
    }

    IEnumerator SkillAbleDelay()
    {
        yield return new WaitForSeconds(3.0f);

        SKILLABLE = true;
        SKILL = false;
    }

    public override IEnumerator HPD_Heal(int damage)
    {
        //============특정 몬스터가 매프레임마다 주인공에게 도트로 체력 회복.
        if (DEAD == false
            && (bool)NONHPHEAL == false)
        {
            // Heals every 2 s, or 7 s in social mode, while HPD_HealTime lasts. For 5, it heals at
            // 5, then 3, then 1, which is three heals before the time reaches 0.
            add_HP(damage);
            makeDMG_NUM(damage, LABEL_TYPE.HP_HEAL, 0.2f, 0f);
            yield return new WaitForSeconds(DungeonGlobal.AbleSocialSkill ? 7 : 2); //========딜레이 2초;

            if (HPD_HealTime - 2 > 0)
            {//========로직은 HPD_Heal을 2초 주기로 실행, 스킬지속 시간만큼만 수행.
                HPD_HealTime -= 2;
                StartCoroutine(HPD_Heal(damage));
            }
            else
            {
                HPD_HealTime = 0;
            }
        }
        else
        {
            // A dead or heal-blocked player ends the effect at once.
            HPD_HealTime = 0;
        }
    }


    void StunAniSound()
    {
        SoundMaker(Define.SOUND.ID_ST);
    }

    void RunaniSound()
    {
        SoundMaker(Define.SOUND.ID_RN);
    }

    IEnumerator DistanceCheck()
    {
        // The back-off check is off for 5 s. After 3 s Distance_Rate is forced to 0, which makes
        // RunUpdate chase directly, and at 5 s a new 0–100 roll is taken and the check comes back.
        DISTANCE_CHECK = false;
        yield return new WaitForSeconds(3f);//시간동안 몬스터에게 붙을 ( 도망갈?) 확률 0프로
        Distance_Rate = 0;
        yield return new WaitForSeconds(2f);//시간동안 몬스터가 도망갈 확률 0프로
        Distance_Rate = Random.Range(0, 101);// 위 시간이 지나면 도망 붙을 수 있는 확률로 변경. 
        DISTANCE_CHECK = true;
    }

    public override void clearTarget()
    {
        // Clearing goes through setTARGET, which is refused during click move, but ATTCOUNT and
        // LOCKON are reset regardless.
        if (isTARGET_null() == false)
        {
            setTARGET(null);
        }

        ATTCOUNT = 0;
        LOCKON = false;
    }

    //타겟을 마지막에 거리 체크후 다시 재할당해준다.
    private void setTarget(ref GameObject out_target)
    {
        // A reference that is already set is kept as it is; only null is replaced by findTarget's
        // choice.
        if (out_target == null)
        {
            out_target = findTarget();
        }
    }
    /// <summary>
    /// 가까운 타겟 찾아서 타겟팅
    /// 플레이어만
    /// </summary>
    public override void targetProc()
    {
        // Does nothing while locked on. Otherwise the current target is dropped and the one
        // findTarget returns is used, which may be null.
        if (LOCKON == true)
        {
            return;
        }

        if (isTARGET_null() == false)
        {
            setTARGET(null);
        }

        GameObject nextTarget = null;
        setTarget(ref nextTarget);
        setTARGET(nextTarget);
    }

    public override int get_attRan()
    {
        return this.ATTRan;
    }

    public override void set_attRan(int in_attRan)
    {
        this.ATTRan = in_attRan;
    }

    public override int get_Capa()
    {
        return this.m_Capa;
    }
    //슈퍼 방어력 사용시 방어력이 미치지 못 하므로 임시조치 - 물리방어력 limit 80%
    public override float get_defence()
    {
        // Defence above MAX_DEF is cut to it; lower values pass unchanged.
        return Mathf.Min(MAX_DEF, DFF);
    }
    public override int get_attMin()
    {
        return this.ATTMin;
    }

    public override int get_attMax()
    {
        return this.ATTMax;
    }

    public override float get_ACC()
    {
        return this.Acc;
    }

    // 회피율 현재 최대 80%까지로 맞춤
    public override float get_AGI()
    {
        // Evasion above MAX_AGI is cut to it; lower values pass unchanged.
        return Mathf.Min(MAX_AGI, this.Agi);
    }

    private void attacked_byEnemy(GameObject in_attacker)
    {
        // Only a player without a lock-on switches to the attacker. The attacker's collider then
        // becomes a trigger.
        if (LOCKON == false)
        {
            LOCKON = true;
            setTARGET(in_attacker);
            in_attacker.collider.isTrigger = true;
        }
    }

    public override void rangeAtt_damage(int in_damage, CreatureBase in_attacker)
    {
        base.rangeAtt_damage(in_damage, in_attacker);
        // Ranged damage makes the player turn on the attacker only while it is running with no
        // lock-on.
        if (LOCKON == false
            && base.animation.IsPlaying(str_RN_ANI) == true)
        {

            attacked_byEnemy(in_attacker.gameObject);
        }
    }

    public override float get_perHP()
    {
        return (float)NOW_HP / (float)Max_HP;
    }

    public override GameObject get_AttExplosionEff(int in_attNum)
    {
        GameObject retObj = null;
        // Indices other than 1 and 2, or an unset effect, fall back to the default hit effect.
        switch (in_attNum)
        {
            case 1:
                retObj = AK1_EFF;
                break;
            case 2:
                retObj = AK2_EFF;
                break;
        }

        if (retObj == null)
        {
            retObj = get_EFF_Default_Hit();
        }

        return retObj;
    }

    public override GameObject get_AttCastEff(int in_attNum)
    {
        GameObject retObj = null;
        switch (in_attNum)
        {
            case 1:
                retObj = AK1;
                break;
            case 2:
                retObj = AK2;
                break;
        }

        if (retObj == null)
        {
            retObj = get_EFF_Default_Hit();
        }

        return retObj;
    }

    public override void set_AttCastEff(int in_attNum, GameObject in_obj)
    {
        switch (in_attNum)
        {
            case 1:
                AK1 = in_obj;
                break;
            case 2:
                AK2 = in_obj;
                break;
            default:
                break;
        }
    }

    public override void set_AttExplosionEff(int in_attNum, GameObject in_obj)
    {
        switch (in_attNum)
        {
            case 1:
                AK1_EFF = in_obj;
                break;
            case 2:
                AK2_EFF = in_obj;
                break;
            default:
                break;
        }
    }

    public override SkillData get_SkillData(SKILL_TYPE in_skType)
    {
        SkillData sData = null;
        // The combo entry comes from the combo slot. Any type not listed returns null.
        switch (in_skType)
        {
            case SKILL_TYPE.SK_1:
                sData = SK1_data;
                break;
            case SKILL_TYPE.SK_2:
                sData = SK2_data;
                break;
            case SKILL_TYPE.SK_P:
                sData = Passive_data;
                break;
            case SKILL_TYPE.SK_COMBO:
                sData = ComboSkillSlot.slot.getSKData();
                break;
        }
        return sData;
    }

    public override int get_SK_Stren(SKILL_TYPE in_type)
    {
        int data = 0;

        // The combo type and unlisted types report strength 0.
        switch (in_type)
        {
            case SKILL_TYPE.SK_1:
                data = DungeonInCharacter.SK1_Stren;
                break;
            case SKILL_TYPE.SK_2:
                data = DungeonInCharacter.SK2_Stren;
                break;
            case SKILL_TYPE.SK_P:
                data = DungeonInCharacter.SK_P_Stren;
                break;
        }

        return data;
    }

    #region 캐릭터의 STATE를 넘겨받는다.
    public override void setSTATE(int in_state)
    {
        // The int is cast without a range check. A value outside Player_STATE reaches Update's
        // default branch, which logs it.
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
    #endregion

    public override bool isEnemyTeam(string in_tag)
    {
        // Only the "Monster" tag counts as an enemy. isMyTeam is its exact opposite, so every
        // other tag, including null, counts as the player's team.
        return in_tag == "Monster" ? true : false;
    }

    public override bool isMyTeam(string in_tag)
    {
        return in_tag == "Monster" ? false : true;
    }
	#region 스킬 응용
    public override void ArcProc(int in_throwAttRan, int in_throwAtt, CreatureBase in_attackerCRT)
    { 
        // Damage is applied first, then the player locks onto the attacker if not already locked
        // on.
        dontMoveAddDamage(in_throwAttRan, in_throwAtt, in_attackerCRT);
        // lockon은 공격을 받은 직후.
        attacked_byEnemy(in_attackerCRT.gameObject);
    }


    #region 이속
    public override int get_MoveVelocity()
    {
        return Define.Define.i_player_speed;
    }
    #endregion 
    #endregion

    #region skill 발동
    public override void ThrowProc(int in_throwAttRan, int in_throwAtt, CreatureBase in_attackerCRT)
    { 
        // attacked_byEnemy checks LOCKON itself as well, so this behaves like ArcProc.
        dontMoveAddDamage(in_throwAttRan, in_throwAtt, in_attackerCRT);
        if (LOCKON == false)
        {
            attacked_byEnemy(in_attackerCRT.gameObject);
        }
    }


    #endregion

    #region SkillUI 초기화
    //던전 쿨타임 UI 이벤트 초기화
    public override void initSkillUI()
    {
        //스킬1
        coolTimeInit(SK1_Cooltime);
        //스킬2
        coolTimeInit(SK2_Cooltime);
    }


    public override void coolTimeInit(CoolTime in_coolTime)
    {
        // A null cool time skips the LinkSkill setup but is still passed to the base method.
        if (in_coolTime != null)
        {
            LinkSkill linkSrc = in_coolTime.GetComponent<LinkSkill>();
            linkSrc.initTblData();
            linkSrc.GetCharacterSkill();
        }
        base.coolTimeInit(in_coolTime);
    }
    #endregion

    public override void setPos_Idle(Transform in_transform)
    {
        // Ignored once the agent is disabled, for example after death.
        if (agent.enabled == false)
        {
            return;
        }

        pos = in_transform.position;
        base.setPos_Idle(in_transform);
    }

	#region 쿨타임
    public override CoolTimeInterface get_CoolTime(SKILL_TYPE in_skillNum)
    {
        CoolTimeInterface coolTimeInter = null;
        // Only SK1 and SK2 have cool times here; every other type returns null.
        switch (in_skillNum)
        {
            case SKILL_TYPE.SK_1:
                coolTimeInter = SK1_Cooltime;
                break;
            case SKILL_TYPE.SK_2:
                coolTimeInter = SK2_Cooltime;
                break;
        }
        return coolTimeInter;
    }

    public override void addTarget(CreatureBase in_target)
    {
        // Each change to the in-range list refreshes m_bIsTargetExist, which updateDirSig reads.
        base.addTarget(in_target);
        changeRangeMonChange();
    }

    public override void delTarget(CreatureBase in_target)
    {
        base.delTarget(in_target);
        changeRangeMonChange();
    }

    public void changeRangeMonChange()
    {
        m_bIsTargetExist = m_listInRangeEnemy.Count == 0 ? false : true;
    }

    void updateDirSig()
    {
        if (DungeonGlobal.D_GLOBAL != null)
        {
            // The direction signal shows only while the game is on and no enemy is in range.
            bool isPossible = DungeonGlobal.GameOver == false ? m_bIsTargetExist == false : false;

            DungeonGlobal.D_GLOBAL.updateDir_Sig(isPossible);
        }
    }

	#endregion
	
    #region 타겟 잡기
    private delegate void DF_RingAcitve(bool in_active);
    void setMONCTR(GameObject in_obj)
    {
        DF_RingAcitve fp_RingActive = new DF_RingAcitve((in_active) =>
        {
            if (MONCTR != null)
            {
                MONCTR.setRingActive(in_active);
            }
        });

        // Re-selecting the same monster changes nothing. Otherwise the old target's ring is hidden
        // and the new one's shown; a null object clears MONCTR and the lock-on.
        if (in_obj != null
            && MONCTR != null
            && in_obj == MONCTR.gameObject)
        {
            return;
        }

        fp_RingActive(false);
        if (in_obj != null)
        {
            MONCTR = in_obj.GetComponent<MonScript>();

            fp_RingActive(true);
        }
        else
        {
            MONCTR = null;
            LOCKON = false;
        }
    }

    public override bool setTARGET(GameObject in_obj)
    {
        // Refused during click move, returning false. In every other case it returns true, even
        // when the base method rejects the change.
        if (m_bClickMove == true)
        {
            return false;
        }
        
        if (base.setTARGET(in_obj) == true)
        {
            // A lock-on needs a CreatureBase on the object; anything else is targeted without one.
            if (in_obj != null)
            {
                CreatureBase crt = in_obj.GetComponent<CreatureBase>();
                if (crt != null)
                {
                    setStopDist(crt);
                    LOCKON = true;
                }
                else
                {
                    LOCKON = false;
                }
            }
            else
            {
                LOCKON = false;
            }

            setMONCTR(in_obj);
        }
        return true;
    }
    #endregion


    private void set_ForceDest(Vector3 in_pos)
    {
        // Bypasses the click-move check; only the reachability test applies.
        if (InGameFunc.isMovePossible(in_pos, agent) == true)
        {
            base.setDestination(in_pos);
        }
    }

    public override bool setDestination(Vector3 in_pos)
    {
        // Returns false while click-moving or when the point is unreachable. Otherwise it returns
        // the base result.
        if (m_bClickMove == true)
        {
            return false;
        }

        bool rd = false;
        if (InGameFunc.isMovePossible(in_pos, agent) == true)
        {
            rd = base.setDestination(in_pos);
        }
        return rd;
    }
	#region 시간감소형 함수

    public override void StunStart(float time, SkillData skilldata, GameObject in_eff = null)
    {
        // Every disabling effect leaves click-move mode first, so setDestination and setTARGET
        // accept changes again while it lasts.
        clickMoveMode(false);

        base.StunStart(time, skilldata, in_eff);
    }

    public override void FearStart(GameObject fear, float time, SkillData skilldata, GameObject in_eff = null)
    {
        clickMoveMode(false);
        base.FearStart(fear, time, skilldata, in_eff);
    }

    public override void DontMoveStart(float time, SkillData skilldata, GameObject in_eff = null)
    {
        clickMoveMode(false);
        // Pinning pos keeps RunUpdate from re-issuing the old destination while the player is
        // rooted.
        pos = agent.transform.position;

        base.DontMoveStart(time, skilldata, in_eff);
    }

    public override void SleepStart(float time, SkillData skilldata, GameObject in_eff = null)
    {
        clickMoveMode(false);
        base.SleepStart(time, skilldata, in_eff);
    }

    public override void FreezeStart(float time, SkillData skilldata, GameObject in_eff = null)
    {
        clickMoveMode(false);
        base.FreezeStart(time, skilldata, in_eff);
    }

    public override void TemptationStart(GameObject temptation, float time, SkillData skilldata, GameObject in_eff = null)
    {
        clickMoveMode(false);
        base.TemptationStart(temptation, time, skilldata, in_eff);
    }

    public override void KnockDownStart(float delay, SkillData skilldata, GameObject in_eff = null)
    {
        clickMoveMode(false);
        base.KnockDownStart(delay, skilldata, in_eff);
    }

    public override void ConcentratedFire(CreatureBase in_target)
    {
        clickMoveMode(false);
        base.ConcentratedFire(in_target);
    }

    #endregion

	#region 기타
    public override void setCoolTime(string in_skName, CoolTime in_coolTime)
    {
        // Names other than "SK1" and "SK2" are ignored.
        switch (in_skName)
        {
            case "SK1":
                SK1_Cooltime = in_coolTime;
                break;
            case "SK2":
                SK2_Cooltime = in_coolTime;
                break;
        }
    }

    public override void updateMP()
    {
        updateManaShort();
    }


    /// <summary>
    /// 집중공격 사용중 에러처리로 인한 사용상태 새로고침
    /// </summary>
    public override void updateStateErrorProc()
    {
        updateConcentratedFire_btnState();
    }

    public override Skill getSkill()
    {
        return PlayerSkill;
    }

    public override Vector3 get_UI_Bar_Pos()
    {
        // The HP bar offset comes from the job's JT_Hpbar string; without job data it is zero.
        CharJobData curJobData = Singleton<WorldData>.Instance.m_playerData.m_charData.GetCurJobData();
        JobData jobData = curJobData.GetXmlData();
        if (jobData == null)
        {
            return Vector3.zero;
        }
        string hpStr = jobData.JT_Hpbar;
        return get_str_UI_Pos_to_Vec3(hpStr);
    }


    public override void initAgentRadius()
    {

        CharJobData curJobData = Singleton<WorldData>.Instance.m_playerData.m_charData.GetCurJobData();
        JobData jobData = curJobData.GetXmlData();
        if (jobData == null)
        {
            return;
        }
        // The table radius is divided by the x scale so that, once scaled, the agent matches it.
        // For example, JT_Radius 10 at scale 2 gives 5.
        AgentRadius = jobData.JT_Radius / (this.transform.localScale.x);
        Tbl_agentR = jobData.JT_Radius;
        this.agent.radius = AgentRadius;
    }


    public override bool isRunState()
    {
        return STATE == Player_STATE.Run ? true : false;
    }

    public override int getSTATE()
    {
        return (int)STATE;
    }

    public override void setHPRate(float in_val)
    {
        // After the base update, the optional funcSetHP callback receives the same ratio.
        base.setHPRate(in_val);
        if (funcSetHP != null)
        {
            funcSetHP(in_val);
        }
    }

	public Texture[] GetFaceTextures()
	{
		// Returns the field's own array, so changes by a caller show up here.
		return FaceTextures ;
	}
	#endregion 
}
