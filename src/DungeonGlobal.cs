/*
 * Runs one dungeon battle scene from setup to the result screen. Awake finds the scene objects and
 * loads the map, way points and lightmaps for Global.DungeonIndex. Start resets the per-run static
 * state, starts the once-a-second PlayTime loop and calls DungeonStart, which begins either the
 * boss camera sequence or the normal start. Most shared state sits in static fields (pets,
 * monsters, player, way point index, auto flags, speed step) that other scripts read and that
 * OnDestroy partly clears. PlayTime watches GameOver, D_Player and Global.Dungeon_Reward to report
 * defeat or clearance through DungeonOutAPI, DailyOutAPI or GroupOutAPI, whose responses fill the
 * result and reward panels. The end buttons then go through DungeonResult to load the next scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using SimpleJSON;
using UnityEngine;
using SmartLocalization;
using GameUtils;

/// <summary>
/// One instance per dungeon scene. Awake publishes it as D_GLOBAL, and the static helpers below
/// reach instance methods through that field.
/// </summary>
public class DungeonGlobal : EffectMaker
{
    public GameObject Btn_HalfMode;


    bool NO_GAIN_PET = false;
    bool NO_GAIN_ITEM1 = false;
    bool NO_GAIN_ITEM2 = false;
    /// <summary>
    /// Floor of the angry point range. GainAngryPoint starts at 0, and MonsterDie only ever adds
    /// ANG_POINT to it.
    /// </summary>
    public const int ANG_MIN_POINT = 0;
    /// <summary>
    /// Amount added to GainAngryPoint per monster death while it is below ANG_MAX_POINT. With 50
    /// and 100 it goes 0 → 50 → 100 and then stops. The cap is checked before adding, so a step
    /// that does not divide the cap evenly ends above it: with 30 it goes 0, 30, 60, 90, 120.
    /// </summary>
    public int ANG_POINT = 50;

    private const int UI_MSG_CONTI = 149;

    /// <summary>
    /// Size of m_arrSliderTimer. crtSet indexes it with in_timerIndex, which set_dunOutData passes
    /// as 0..3, one per result row.
    /// </summary>
    private const int m_iCountCrt = 4;
    private const float TIME_RATE_SKILL_ZOOM_IN = 0.7f;
    /// <summary>
    /// Together with DUNGEONAUTO this gives the three auto states that DungeonAutoOnOff cycles
    /// through. DUNGEONAUTO false is manual. DUNGEONAUTO true with Half_Auto true is the half
    /// state. DUNGEONAUTO true with Half_Auto false is full auto. Both fields are static and
    /// OnDestroy does not reset them, so the chosen mode carries into the next dungeon run.
    /// </summary>
    public static bool Half_Auto = true;

    public static bool DUNGEONAUTO = false;
    public static uint DeBuffCounts = 11;
    public static float DontMoveADDValue = 1.1f;

    /// <summary>
    /// Static creature lists rebuilt in Awake and emptied in OnDestroy. Slots can hold null or
    /// destroyed objects: add_pet reuses such slots, and every iteration helper here skips them.
    /// </summary>
    public static List<GameObject> Pets = null;
    public static List<GameObject> Monsters = null;

    public List<UILabel> DungeonLabels;
    public GameObject DungeonBoxCollider;

    public GameObject Blind;
    public GameObject Targeting_EFF;

    public GameObject POSITION;
    public GameObject DIR_SIGNAL;
    public GameObject EFF_MyCre;

    public GameObject Miss;
    public GameObject Critical;

    public GameObject BOSS_EXIT_POPUP;

    public GameObject Default_Hit_EFF;

    public GameObject LV_POS;
    public GameObject LVUP_EFF;

    public GameObject CREATE_EFF;
    public GameObject BOSS_REGEN;

    public GameObject TouchPopup;

    public EffectToggleBtn AUTOBTN;
    public UISprite BATTLEMESSAGE;

    public Material OutLineMaterial;
    public Material OutLineOverlayMaterial;

    public static UISprite UsingSkill;

    public static Color TargetOutlineColor = new Color(1, 0, 0, 1);
    public static Color TargetOutlineOverlayColor = new Color(1, 0, 0, 1);

    /// <summary>
    /// The live scene instance, set in Awake and cleared in OnDestroy. updateTimeScale and
    /// setTimeScaleRate do nothing while it is null. DungeonEnd calls through it with no check, so
    /// DungeonEnd must only run while the scene exists.
    /// </summary>
    public static DungeonGlobal D_GLOBAL;
    public UISprite DungeonSpeedBTN;
    public static bool AbleSocialSkill = false;

    public static Camera MainCamera;
    public static CameraShake mainShakeCam;
    public static Camera GuiCamera;

    public static FocusCamera FocusCamera;

    public Shader FadeShader;

    /// <summary>
    /// P_CTR and Player are never assigned in this class except to null in OnDestroy. loseGame,
    /// DungeonAutoOnOff, co_DungeonEnd and bossDunStart dereference them without a check, so they
    /// must be set before those run.
    /// </summary>
    public static Player P_CTR;
    public static GameObject Player = null;
    public static GameObject DungeonUI;
    public static GameObject BOSS = null;
    public static GameObject LoadPlayer;
    public static GameObject MapTemp;
    /// <summary>
    /// Way point groups collected by waypointSave, in order WayPoint_Group1, WayPoint_Group2, and
    /// so on. WayPoint indexes this array.
    /// </summary>
    public static Transform[] WAYPOINTS = null;
    public static GameObject BossUIHP;
    public static UILabel DeadCountLabel;
    public static UIPanel MAINUI;
    public static DUN_EXIT EXIT;

    /// <summary>
    /// Roaming data for the current normal dungeon. normal_dungeonDataInit fills it and leaves it
    /// null when the lookup finds nothing.
    /// </summary>
    private static RoamingData m_gRoamingData = null;

    public static RoamingData gRoamingData
    {
        get { return DungeonGlobal.m_gRoamingData; }
        set { DungeonGlobal.m_gRoamingData = value; }
    }

    public static string L_Skillname;

    public static CoolTime Cool;
    public static LinkSkill Linker;
    GameObject END_Display = null;

    /// <summary>
    /// Whole seconds counted by PlayTime while the game is not over and the player side is alive.
    /// Start resets it to 0.
    /// </summary>
    public static int Playtime;

    public static bool BOSSAPPEAR = false;

    /// <summary>
    /// Single timer shared by ExpSlider and CreExpSlider. The COOLTIME and S_START flags decide
    /// which call starts it and which call advances it.
    /// </summary>
    private StopwatchTimer InTimer; //일정 간격 타이머

    public string Mapname;

    /// <summary>
    /// Charge carried between runs. MonsterDie raises it, DungeonResult writes it to the config
    /// file, and ReadAngryPoint reads it back.
    /// </summary>
    public static int GainAngryPoint = 0;

    public static bool BTN_ACTIVE = false;
    /// <summary>
    /// Drives PlayTime. While it is false the loop counts time or handles defeat. Once it is true
    /// the loop only looks for Global.Dungeon_Reward to report a clear.
    /// </summary>
    public static bool g_GameOver = false;
    public static bool GameOver
    {
        get
        {
            return g_GameOver;
        }
        set
        {
            g_GameOver = value;
        }
    }
    /// <summary>
    /// When true, PlayTime treats the player side as defeated on its next tick, and MonsterDie
    /// skips the end-of-game zoom.
    /// </summary>
    public static bool D_Player = false;

    public GameObject BossAppar;

    public static float Player_DelayTime = 0f;
    public static float Pet_DelayTime = 0f;
    public static float Monster_DelayTime = 0f;

    public static int ANG_MAX_POINT = 100;
    /// <summary>
    /// Not used by any code shown here.
    /// </summary>
    public static int DeadCount = 30;

    public static int RewardCount = 0;
    /// <summary>
    /// COOLTIME true means the next ExpSlider or CreExpSlider call starts InTimer. S_START true
    /// means a run is in progress and later calls advance the slider.
    /// </summary>
    public static bool COOLTIME = true;
    public static bool S_START = false;
    /// <summary>
    /// Index into WAYPOINTS. It only moves through setWayPoint and updateWayPoint, and
    /// DungeonResult and ContiRestart reset it to 0 before leaving the scene.
    /// </summary>
    static int WayPoint = 0;
    public static float PlayerSpeed = 0.0f;
    public static int PLAYER_SPEED = Define.Define.i_player_speed;
    /// <summary>
    /// Speed step: 1, 2 or 3, mapped to FIRST, SECOND and THIRD_DungeonSpeed. Being static, it
    /// keeps its value across runs.
    /// </summary>
    static int DUNGEON_SPEED = 1;
    /// <summary>
    /// Raises SpeedController's wrap limit from 3 to 4, so the third speed step can only be reached
    /// while this is true.
    /// </summary>
    public static bool b_SpeedMaxEnable = false;

    public GameObject IC_BUFF_EXP;
    public GameObject IC_BUFF_GOLD;
    public GameObject IC_BUFF_SPEED;

    public static bool itweentest = false;
    public static bool IsDeath = false;

    public static Define.DungeonType m_gDunTypeVal = Define.DungeonType.NORMAL;

    public static Define.DungeonType m_gDunType
    {
        get
        {
            return m_gDunTypeVal;
        }
        set
        {
            m_gDunTypeVal = value;
        }
    }

    /// <summary>
    /// Maps skill options to broad categories for getSkillCategory. initSkillCategory builds it in
    /// Awake.
    /// </summary>
    private Dictionary<SKILL_OPTION, SKILL_CATEGORY> m_dic_SkillCategory;

    /// <summary>
    /// False when no TestAssign instance exists. Otherwise it mirrors that instance's IS_TEST_MODE
    /// flag, which skips the server calls and the delayed camera work.
    /// </summary>
    private bool m_bIs_TestMode
    {
        get
        {
            if (TestAssign.instance == null)
            {
                return false;
            }
            return TestAssign.instance.IS_TEST_MODE;
        }
    }

    /// <summary>
    /// Static, keyed by battle position. OnDestroy does not clear it, so the entries stay until
    /// clearPetItem runs or setPetItem overwrites them. getInData reads it to label the pet rows of
    /// the result screen.
    /// </summary>
    static Dictionary<BATTLE_POSITION, PetItem> m_dicPetItem = new Dictionary<BATTLE_POSITION, PetItem>();

    /// <summary>
    /// Records which result button was chosen. DungeonResult first resets it to NONE, then sets it
    /// per move type.
    /// </summary>
    public static Define.DUNGEON_START gLastStart = Define.DUNGEON_START.NONE;

    /// <summary>
    /// Sent as friend_code when a secret dungeon run is reported in DungeonOutAPI.
    /// </summary>
    public static int currentSecretDungeonUserCode = 0;
    public static int currentSecret_db_idx = 0;

    public GameObject UI_Bar_ORG;
    public bool isForceIgnoreUIByTutorial = false;

    /// <summary>
    /// Set true in Start and false by loseGame when a normal dungeon is lost.
    /// </summary>
    public static bool b_clearMode = true;

    /// <summary>
    /// One-shot flag. While true, update_MoveBtnVisi shows only the centred village button and then
    /// clears the flag. DungeonOutAPI sets it when the tutorial check says the dungeon cannot be
    /// left yet, and controlTutorialMode sets it directly.
    /// </summary>
    public bool onlyVillageMode = false;

    public GameObject EFF_AngryAura;
    public SocialSkill SocialSkill;
    public GameObject Pause_Btn;
    public GameObject Conti_mode_exit_Btn;
    public GameObject Conti_remainText;

    /// <summary>
    /// Cached result of getBossCamDir. It is built on first use from the boss regen prefab name.
    /// </summary>
    BossCamDirection m_BossCam = null;

    /// <summary>
    /// One SliderTimer per result row. Awake creates them on new GameObjects, and crtSet uses them
    /// to animate rows that are at max level.
    /// </summary>
    SliderTimer[] m_arrSliderTimer;

    //결과 UI
    GameObject ResultUI = null;
    GameObject ResultUI_Eff = null;
    GameObject ResultUI_AW = null;

    GameObject RewardUI = null;
    GameObject LoseUI = null;
    GameObject MoveBtn = null;
    public GameObject prefab_RewadITEM;

    /// <summary>
    /// Reward prefabs spawned by set_rewardData. updateRewardPos lays them out by their index in
    /// this list.
    /// </summary>
    List<GameObject> list_rewardItem = null;
    GameObject looseMoveBtn = null;

    /// <summary>
    /// Makes sure the result is shown only once per run. loseGame and the reward branch of PlayTime
    /// both return early once it is true.
    /// </summary>
    bool isShowReward = false;
    /// <summary>
    /// Whether the run ended in a clear. It drives the "next" versus "previous" choice in
    /// DungeonResult for OTHER_DUN.
    /// </summary>
    bool b_isFinish = false;      //전투를 완료 했을때 

    readonly float m_fZoomInOutTime = 0.14f;
    readonly float m_fAutoZoomAddVal = 1.0f;
    /// <summary>
    /// Extra zoom amounts that DungeonDirect passes to Util.camera_ZoomInOut: 1.0 in auto mode, 1.8
    /// otherwise.
    /// </summary>
    readonly float m_fNonAutoZoomAddVal = 1.8f;

    /// <summary>
    /// Time scales for speed steps 1, 2 and 3, as used by getTimeScale and SpeedController.
    /// </summary>
    float FIRST_DungeonSpeed = 1.2f;
    float SECOND_DungeonSpeed = 1.7f;
    float THIRD_DungeonSpeed = 2.1f;

    /// <summary>
    /// Overwritten in initScene from CoolTimeManager when one is found, so this default only holds
    /// without that manager.
    /// </summary>
    float DUNGEON_SKILL_ZOOM_IN = 20f;
    const string RESULT_UI = "ResultUI";
    const string RESULT_EFF_UI = "ResultUI_Eff";
    const string RESULT_AW_UI = "ResultUI_AW";
    const string REWARD_FORM = "reward";
    public const string STR_LOOSE_MOV_BTN = "looseMovebtn";
    /// <summary>
    /// Number of reward entries a daily dungeon produces. set_DailyReward ignores arrays shorter
    /// than this.
    /// </summary>
    const int DAILY_REWARD_COUNT = 2;

    const float END_GAME_ZoomIn_delayTime = 0.3f;

    const float default_TimeScale = 1.0f;

    public float UI_TEST_SCALE = 1f;
    /// <summary>
    /// Seconds the result panel stays up before the touch popup or move buttons appear.
    /// </summary>
    float m_resWaitTime = 4f;

    //튜토리얼
    public GameObject tuto_Btn_Auto;
    public GameObject tuto_Btn_GameSpeed;
    public UIButtonMessage tuto_Btn_Angry;
    public UIButtonMessage tuto_Btn_Skill1;
    public UIButtonMessage tuto_Btn_Skill2;
    public UIButtonMessage[] tuto_Btn_Skill;
    public GameObject tuto_Btn_SocialSkill;
    public GameObject tuto_Btn_Restart;
    public GameObject tuto_Btn_Next;
    public GameObject tuto_Btn_Menu_exit;
    public GameObject test_dunStartBtn;

    /// <summary>
    /// The first two speed steps share the same sprite, so SpeedController tells them apart by
    /// tint: grey for step 1, white for step 2.
    /// </summary>
    const string FIRST_SPEED_SPRITE = "X2";
    const string SECOND_SPEED_SPRITE = "X2";
    const string THIRD_SPEED_SPRITE = "x4";

    /// <summary>
    /// Callbacks run in order by cor_testDugeon_Init after map and camera setup. addFuncInit only
    /// appends once Awake has created the list.
    /// </summary>
    public List<DelegateFunc_no_arg> m_list_FuncInitFunc = null;

    /// <summary>
    /// Pet setup passed in by makeTempData and turned into PetItems by petTableDataSet.
    /// </summary>
    List<PetTempInfo> m_list_PetData;

    public UILabel label_RemainTime;
    public UILabel label_mapName;

    AllianceWar AllianceWarControl;
    BossRoom bossRoomControl;

    private CoolTimeManager m_coolTimeManager;
    private ConcentratedFireManager m_concentratedFireManager;
    private SkillRoutineManager m_skillRoutineManager;
    private SkillReservationManager m_skillReservatinManager;

    public CoolTimeManager coolTimeManager
    {
        get { return m_coolTimeManager; }
        set { m_coolTimeManager = value; }
    }

    public ConcentratedFireManager concentratedFireManager
    {
        get { return m_concentratedFireManager; }
        set { m_concentratedFireManager = value; }
    }

    public SkillRoutineManager skillRoutineManager
    {
        get { return m_skillRoutineManager; }
        set { m_skillRoutineManager = value; }
    }

    public SkillReservationManager skillReservatinManager
    {
        get { return m_skillReservatinManager; }
        set { m_skillReservatinManager = value; }
    }

    //base dungeon 함수
    //------------------------------------------------
    private void initDunMap()
    {
        // Looks up the LoadPlayer anchor by name, so it has to run after the map prefab is loaded.
        // aw_GroupMonAllDie moves the party back to this anchor between alliance war stages.
        LoadPlayer = GameObject.Find("LoadPlayer");
    }
    /// <summary>
    /// Resolves the scene objects this class relies on by fixed names and paths. A missing name
    /// makes GameObject.Find return null, and the chained GetComponent call then throws. This runs
    /// in Awake before dungeonDataInit, because the alliance war and boss room controllers found
    /// here are needed there.
    /// </summary>
    private void initScene()
    {
        DungeonUI = GameObject.Find("DungeonUI");

        MainCamera = GameObject.Find("FocusCamera/DungeonCamera").GetComponent("Camera") as Camera;

        if (MainCamera != null)
        {
            mainShakeCam = MainCamera.GetComponent<CameraShake>();
        }

        FocusCamera = GameObject.Find("FocusCamera").GetComponent<FocusCamera>();
        GuiCamera = GameObject.Find("UI Root (2D)/Camera").GetComponent("Camera") as Camera;

        MAINUI = GameObject.Find("MainUI").GetComponent<UIPanel>();
        EXIT = GameObject.Find("DUN_UI").GetComponent<DUN_EXIT>();

        AllianceWarControl = GameObject.Find("AllianceWarCtrl").GetComponent<AllianceWar>();
        bossRoomControl = GameObject.Find("BossRoomCtrl").GetComponent<BossRoom>();
        coolTimeManager = GameObject.Find("CoolTimeManager").GetComponent<CoolTimeManager>();
        concentratedFireManager = GameObject.Find("ConcentratedFireManger").GetComponent<ConcentratedFireManager>();
        skillRoutineManager = GameObject.Find("SkillRoutineManager").GetComponent<SkillRoutineManager>();
        skillReservatinManager = GameObject.Find("SkillReservationManager").GetComponent<SkillReservationManager>();

        // DUNGEON_SKILL_ZOOM_IN keeps its field default unless the manager exists.
        if (coolTimeManager != null)
        {
            DUNGEON_SKILL_ZOOM_IN = coolTimeManager.DUNGEON_SKILL_ZOOM_IN;
        }

        BossUIHP = GameObject.Find("BossUIHP");
        BossUIHP.SetActive(false);
        // The end display is found and then hidden. Its result, reward, lose and button children
        // are cached below, so later methods only toggle them.
        END_Display = GuiCamera.transform.FindChild("Anchor/DungeonUI/EndDisplay").gameObject;
        END_Display.SetActive(false);

        if (END_Display)
        {
            ResultUI = END_Display.transform.FindChild(RESULT_UI).gameObject;
            ResultUI_Eff = END_Display.transform.FindChild(RESULT_EFF_UI).gameObject;
            ResultUI_AW = END_Display.transform.FindChild(RESULT_AW_UI).gameObject;

            RewardUI = END_Display.transform.FindChild("Reward").gameObject;
            LoseUI = END_Display.transform.FindChild("LoseUI").gameObject;
            MoveBtn = END_Display.transform.FindChild("MoveBtn").gameObject;
            looseMoveBtn = END_Display.transform.FindChild(STR_LOOSE_MOV_BTN).gameObject;
        }
    }

    //파티 펫 정보 관리 -------------------------------
    public static PetItem getPetItem_petIndex(int in_dIndex)
    {
        // Searches the pet dictionary by DBIndex and returns the first match in enumeration order.
        // Null entries are skipped, and null is returned when nothing matches.
        if (m_dicPetItem == null)
        {
            return null;
        }

        foreach (var kv in m_dicPetItem)
        {
            if (kv.Value == null)
            {
                continue;
            }
            if (kv.Value.DBIndex == in_dIndex)
            {
                return kv.Value;
            }
        }
        return null;
    }

    /// <summary>
    /// Same search as getPetItem_petIndex, but it returns the battle position key, or
    /// BATTLE_POSITION.NONE when no pet has that DBIndex.
    /// </summary>
    public static BATTLE_POSITION getPetItemKey_petIndex(int in_dIndex)
    {
        if (m_dicPetItem == null)
        {
            return BATTLE_POSITION.NONE;
        }

        foreach (var kv in m_dicPetItem)
        {
            if (kv.Value == null)
            {
                continue;
            }
            if (kv.Value.DBIndex == in_dIndex)
            {
                return kv.Key;
            }
        }
        return BATTLE_POSITION.NONE;
    }

    /// <summary>
    /// Returns null when the position has no entry. A null value stored with setPetItem also comes
    /// back as null.
    /// </summary>
    public static PetItem getPetItem(BATTLE_POSITION in_bt_pos)
    {
        if (m_dicPetItem == null)
        {
            return null;
        }
        if (!m_dicPetItem.ContainsKey(in_bt_pos))
        {
            return null;
        }
        return m_dicPetItem[in_bt_pos];
    }

    /// <summary>
    /// Adds the position or replaces its value. A null in_data is stored as a value, not removed.
    /// </summary>
    public static void setPetItem(BATTLE_POSITION in_bt_pos, PetItem in_data)
    {
        if (m_dicPetItem == null)
        {
            return;
        }
        if (!m_dicPetItem.ContainsKey(in_bt_pos))
        {
            //추가
            m_dicPetItem.Add(in_bt_pos, in_data);
        }
        else
        {
            //변경
            m_dicPetItem[in_bt_pos] = in_data;
        }
    }

    public static void clearPetItem()
    {
        if (m_dicPetItem == null)
        {
            return;
        }
        m_dicPetItem.Clear();
    }

    /// <summary>
    /// Entry point for test launches. It writes the given character, job, map, pet and social data
    /// into the shared stores and then starts the XML download. These values must be set first,
    /// because the download callback chain (cor_testDugeon_Init) reads them to build stats and load
    /// the map. Skill strengths are fixed at 5 and 4 here rather than taken from the arguments.
    /// </summary>
    public void makeTempData(Define.DungeonType in_dunType, int in_mapID, int in_jobID, int in_jobLV, int in_jobSTR, BATTLE_POSITION in_playerPos, List<PetTempInfo> in_list_PetData, int in_jobGrade, Define.JobClass in_SocialJob_VOC ,int in_socialLevel, Define.SocialSkill_Kind in_socialSkillKind , string in_socialName ,int in_social_JobTblID)
    {
        DungeonInCharacter.SK1_Stren = 5;
        DungeonInCharacter.SK2_Stren = 4;
        DungeonInCharacter.Level = in_jobLV;

        //직업
        Singleton<WorldData>.Instance.m_playerData.m_charData.SetCurChar((Define.JobClass)in_jobID);
        CharJobData jd = Singleton<WorldData>.Instance.m_playerData.m_charData.GetCurJobData();
        jd.Init(in_jobID);
        jd.Level = in_jobLV;
        jd.JobIndex = in_jobID;
        jd.Grade = in_jobGrade;
        // The byte cast wraps values above 255: 300 becomes 44.
        jd.Strengthen = (byte)in_jobSTR;
        jd.isHaved = true;
        jd.SetTableIndex();


        // Stored as a short, so map IDs above 32767 wrap to negative values.
        Global.DungeonIndex = (short)in_mapID;
        DungeonInCharacter.Pos = (int)in_playerPos;


        m_list_PetData = in_list_PetData;

        m_gDunType = in_dunType;

        SocialFriendData.SocialName = in_socialName;
        SocialFriendData.SocialJobVoc = (int)in_SocialJob_VOC;
        SocialFriendData.SocialJobTblID = in_social_JobTblID;
        SocialFriendData.SocialLevel = in_socialLevel;
        SocialFriendData.SocialSkillNum = (int)in_socialSkillKind;

        // Must come last, since the download completes into testDugeon_Init.
        GoDownloadXML();
    }

    void GoDownloadXML()
    {
        // Passes testDugeon_Init as the completion callback, so the rest of the test setup waits
        // until the XML data is ready.
        StartCoroutine(Singleton<XMLSingleton>.Instance.DownloadXML(testDugeon_Init));
    }

    void initStaticValue()
    {
        AbleSocialSkill = false;
    }

    /// <summary>
    /// In test mode this also switches the UI language to English.
    /// </summary>
    void updateTest()
    {
        updateTestBtn();

        if (m_bIs_TestMode)
        {
            SmartLocalization.LanguageManager.Instance.ChangeLanguage(Define.Define.LANG_EN);
        }
    }

    void updateTestBtn()
    {
        test_dunStartBtn.SetActive(m_bIs_TestMode);
    }

    /// <summary>
    /// Callbacks added before Awake creates the list are silently dropped.
    /// </summary>
    public void addFuncInit(DelegateFunc_no_arg in_func)
    {
        if (m_list_FuncInitFunc != null)
        {
            m_list_FuncInitFunc.Add(in_func);
        }
    }

    /// <summary>
    /// Setup order matters. initWayName must run before initScene and dungeonDataInit, because
    /// waypointSave gives up while m_dic_WayName is null. initScene must come before
    /// dungeonDataInit, which uses the controllers it finds. D_GLOBAL is published before either
    /// runs, so static helpers work during setup.
    /// </summary>
    public void Awake()
    {
        initStaticValue();
        initSkillCategory();
        initWayName();

        m_arrSliderTimer = new SliderTimer[m_iCountCrt];
        for (int i = 0; i < m_arrSliderTimer.Length; i++)
        {
            m_arrSliderTimer[i] = new GameObject().AddComponent<SliderTimer>();
        }


        m_list_FuncInitFunc = new List<DelegateFunc_no_arg>();

        Pets = new List<GameObject>();
        Pets.Clear();
        Monsters = new List<GameObject>();
        Monsters.Clear();

        D_GLOBAL = gameObject.GetComponent<DungeonGlobal>();

        initScene();
        // The map is chosen by m_gDunType as it stands when the scene awakes, so the dungeon type
        // must be set before the scene loads.
        dungeonDataInit(Global.DungeonIndex);
        BTN_ACTIVE = false;
        isShowReward = false;
    }

    /// <summary>
    /// Categories used by getSkillCategory. Options not added here resolve to NONE. Dictionary.Add
    /// throws on a repeated key, so each option may appear only once.
    /// </summary>
    void initSkillCategory()
    {
        m_dic_SkillCategory = new Dictionary<SKILL_OPTION, SKILL_CATEGORY>();

        m_dic_SkillCategory.Add(SKILL_OPTION.HPD_HEAL, SKILL_CATEGORY.HealSkill);
        m_dic_SkillCategory.Add(SKILL_OPTION.HPHEAL, SKILL_CATEGORY.HealSkill);

        m_dic_SkillCategory.Add(SKILL_OPTION.STATEHEAL, SKILL_CATEGORY.StateCure);

        m_dic_SkillCategory.Add(SKILL_OPTION.MPD_HEAL, SKILL_CATEGORY.MPHealSkill);
        m_dic_SkillCategory.Add(SKILL_OPTION.MPHEAL, SKILL_CATEGORY.MPHealSkill);

        m_dic_SkillCategory.Add(SKILL_OPTION.ATTUP, SKILL_CATEGORY.StateUP);
        m_dic_SkillCategory.Add(SKILL_OPTION.DEFUP, SKILL_CATEGORY.StateUP);
        m_dic_SkillCategory.Add(SKILL_OPTION.AGIUP, SKILL_CATEGORY.StateUP);
        m_dic_SkillCategory.Add(SKILL_OPTION.ACCUP, SKILL_CATEGORY.StateUP);
        m_dic_SkillCategory.Add(SKILL_OPTION.CRIUP, SKILL_CATEGORY.StateUP);
        m_dic_SkillCategory.Add(SKILL_OPTION.DAMAGE_TO_HP, SKILL_CATEGORY.StateUP);
        m_dic_SkillCategory.Add(SKILL_OPTION.DAMAGE_TO_MP, SKILL_CATEGORY.StateUP);
        m_dic_SkillCategory.Add(SKILL_OPTION.HPUP, SKILL_CATEGORY.StateUP);
        m_dic_SkillCategory.Add(SKILL_OPTION.MPUP, SKILL_CATEGORY.StateUP);
        m_dic_SkillCategory.Add(SKILL_OPTION.SUMMON, SKILL_CATEGORY.StateUP);
        m_dic_SkillCategory.Add(SKILL_OPTION.NO_MORE_ENEMY, SKILL_CATEGORY.StateUP);
        m_dic_SkillCategory.Add(SKILL_OPTION.HARM_REDUCTION, SKILL_CATEGORY.StateUP);
        m_dic_SkillCategory.Add(SKILL_OPTION.HIDE, SKILL_CATEGORY.StateUP);
        m_dic_SkillCategory.Add(SKILL_OPTION.COUNTERATT, SKILL_CATEGORY.StateUP);
        
        m_dic_SkillCategory.Add(SKILL_OPTION.POISON, SKILL_CATEGORY.DebuffSkill);
        m_dic_SkillCategory.Add(SKILL_OPTION.BLEEDING, SKILL_CATEGORY.DebuffSkill);
        m_dic_SkillCategory.Add(SKILL_OPTION.STUN, SKILL_CATEGORY.DebuffSkill);
        m_dic_SkillCategory.Add(SKILL_OPTION.DONTMOVE, SKILL_CATEGORY.DebuffSkill);
        m_dic_SkillCategory.Add(SKILL_OPTION.SLEEP, SKILL_CATEGORY.DebuffSkill);
        m_dic_SkillCategory.Add(SKILL_OPTION.FREEZE, SKILL_CATEGORY.DebuffSkill);
        m_dic_SkillCategory.Add(SKILL_OPTION.SLOWLY, SKILL_CATEGORY.DebuffSkill);
        m_dic_SkillCategory.Add(SKILL_OPTION.KNOCKBACK, SKILL_CATEGORY.DebuffSkill);
        m_dic_SkillCategory.Add(SKILL_OPTION.BLIND, SKILL_CATEGORY.DebuffSkill);
        m_dic_SkillCategory.Add(SKILL_OPTION.HARDEN, SKILL_CATEGORY.DebuffSkill);
        m_dic_SkillCategory.Add(SKILL_OPTION.FEAR, SKILL_CATEGORY.DebuffSkill);
        m_dic_SkillCategory.Add(SKILL_OPTION.TEMPTATION, SKILL_CATEGORY.DebuffSkill);
        m_dic_SkillCategory.Add(SKILL_OPTION.PROVOKE, SKILL_CATEGORY.DebuffSkill);
        m_dic_SkillCategory.Add(SKILL_OPTION.ELECTRIC_SHOCK, SKILL_CATEGORY.DebuffSkill);
        m_dic_SkillCategory.Add(SKILL_OPTION.ATTSPEED_DOWN, SKILL_CATEGORY.DebuffSkill);
        m_dic_SkillCategory.Add(SKILL_OPTION.KNOCK_DOWN, SKILL_CATEGORY.DebuffSkill);
        m_dic_SkillCategory.Add(SKILL_OPTION.PLUCK, SKILL_CATEGORY.DebuffSkill);
        m_dic_SkillCategory.Add(SKILL_OPTION.ATTDOWN, SKILL_CATEGORY.DebuffSkill);
        m_dic_SkillCategory.Add(SKILL_OPTION.SILENCE, SKILL_CATEGORY.DebuffSkill);
        m_dic_SkillCategory.Add(SKILL_OPTION.INSTANT_DEATH, SKILL_CATEGORY.DebuffSkill);
        m_dic_SkillCategory.Add(SKILL_OPTION.CRIDOWN, SKILL_CATEGORY.DebuffSkill);
        m_dic_SkillCategory.Add(SKILL_OPTION.DEFDOWN, SKILL_CATEGORY.DebuffSkill);

        m_dic_SkillCategory.Add(SKILL_OPTION.HPDAMAGE, SKILL_CATEGORY.HPDamageSkill);
        m_dic_SkillCategory.Add(SKILL_OPTION.CHARGE, SKILL_CATEGORY.HPDamageSkill);
        m_dic_SkillCategory.Add(SKILL_OPTION.NANTA, SKILL_CATEGORY.HPDamageSkill);
        m_dic_SkillCategory.Add(SKILL_OPTION.FATAL_INJURY, SKILL_CATEGORY.HPDamageSkill);

        m_dic_SkillCategory.Add(SKILL_OPTION.MPD_DAMAGE, SKILL_CATEGORY.MPDamageSkill);
        m_dic_SkillCategory.Add(SKILL_OPTION.MPDAMAGE, SKILL_CATEGORY.MPDamageSkill);
       
    }

    Dictionary<BATTLE_POSITION, string> m_dic_WayName;

    /// <summary>
    /// Maps the four battle positions to the strings "1" to "4". In this class the map only has to
    /// be non-null for waypointSave to run.
    /// </summary>
    void initWayName()
    {
        m_dic_WayName = new Dictionary<BATTLE_POSITION, string>();
        m_dic_WayName.Add(BATTLE_POSITION.FIRST, "1");
        m_dic_WayName.Add(BATTLE_POSITION.SECOND, "2");
        m_dic_WayName.Add(BATTLE_POSITION.THIRD, "3");
        m_dic_WayName.Add(BATTLE_POSITION.FOURTH, "4");
    }

    /// <summary>
    /// Returns NONE when the table is missing or the option is not in it.
    /// </summary>
    public SKILL_CATEGORY getSkillCategory(SKILL_OPTION in_option)
    {
        SKILL_CATEGORY rest = SKILL_CATEGORY.NONE;

        if (m_dic_SkillCategory == null)
        {
            return rest;
        }

        if (!m_dic_SkillCategory.ContainsKey(in_option))
        {
            return rest;
        }

        rest = m_dic_SkillCategory[in_option];
        return rest;
    }

    /// <summary>
    /// Builds the character's totals from level, job table index and strengthen value through
    /// Formula.SetAbilitySetting, then copies each total into DungeonInCharacter for the battle.
    /// </summary>
    void playerTableDataSet()
    {

        CharJobData jd = Singleton<WorldData>.Instance.m_playerData.m_charData.GetCurJobData();
        JobData jobTblData = Singleton<XMLSingleton>.Instance.FindJobData(jd.JobIndex, jd.Grade);

        if (jd == null)
        {
            return;
        }

        GameAbility gAbil = Formula.SetAbilitySetting(TargetType.CharacterType, jd.Level, jobTblData.index, jd.Strengthen);

        DungeonInCharacter.Total_HP = gAbil.Total_HP;
        DungeonInCharacter.Total_MP = gAbil.Total_MP;
        DungeonInCharacter.Total_minATK = gAbil.Total_minAtk;
        DungeonInCharacter.Total_maxATK = gAbil.Total_maxAtk;
        DungeonInCharacter.Total_DEF = gAbil.Total_Def;
        DungeonInCharacter.Total_CRI = gAbil.Total_Cri;
        DungeonInCharacter.Total_AGI = gAbil.Total_Agi;
        DungeonInCharacter.Total_ACC = gAbil.Total_Acc;
    }

    /// <summary>
    /// Turns each pet entry into a PetItem with its stats and stores it in the static pet
    /// dictionary. The key comes from the returned item's DBIndex rather than from info.batPos.
    /// Null entries and failed builds are skipped. Needs m_list_PetData, which makeTempData sets.
    /// </summary>
    void petTableDataSet()
    {
        foreach (PetTempInfo info in m_list_PetData)
        {
            if (info == null)
            {
                continue;
            }

            PetItem pItem = InGameFunc.makePetItem_abillity((short)info.petID, (int)info.batPos, (short)info.petLV, (short)info.petSTR);
            if (pItem != null)
            {
                BATTLE_POSITION pos = (BATTLE_POSITION)pItem.DBIndex;
                setPetItem(pos, pItem);
            }
        }
    }

    /// <summary>
    /// Copies the current deck into the static pet dictionary, using each deck slot number as the
    /// battle position, and copies the character's position, level, job and skill strengths into
    /// DungeonInCharacter. Nothing waits before the final yield break, so all the work happens on
    /// the first step of the coroutine.
    /// </summary>
    public static IEnumerator SetDungeonInPetData()
    {

        PlayerData playerData = Singleton<WorldData>.Instance.m_playerData;
        CharJobData jobData = playerData.m_charData.GetCurJobData();

        Dictionary<int, DeckInfo> deckDic = playerData.m_deckData.GetCurDeck();


        var enu_dic = deckDic.GetEnumerator();
        while (enu_dic.MoveNext())
        {
            DeckInfo info = enu_dic.Current.Value;
            int idx = enu_dic.Current.Key;

            PetItem pItem = Singleton<WorldData>.Instance.m_playerData.GetPetByDataIndex(info.RobbyCreatureDataIndex);

            // A slot with no matching pet stores null, which getPetItem then reports as empty.
            setPetItem((BATTLE_POSITION)idx, pItem);
        }
        DungeonInCharacter.Pos = playerData.m_charData.DECKPOS;
        DungeonInCharacter.Level = jobData.Level;
        DungeonInCharacter.Job = jobData.JobIndex;
        DungeonInCharacter.SK1_Stren = jobData.GetSkill(WORLD_DEFINE.SKILL_TYPE.SKILL1).Strengthen;
        DungeonInCharacter.SK2_Stren = jobData.GetSkill(WORLD_DEFINE.SKILL_TYPE.SKILL2).Strengthen;
        DungeonInCharacter.SK_P_Stren = jobData.GetSkill(WORLD_DEFINE.SKILL_TYPE.PASSIVE).Strengthen;

        yield break;
    }

    void testDugeon_Init()
    {
        StartCoroutine(cor_testDugeon_Init());
    }

    /// <summary>
    /// Finishes a test launch in dependency order. Locale data comes first, then stats from the
    /// data makeTempData stored, then map load and play log, then the camera. Registered init
    /// callbacks run next, then each creature builds its skill UI, and only after that does
    /// DungeonStart begin the run.
    /// </summary>
    IEnumerator cor_testDugeon_Init()
    {
        yield return StartCoroutine(Singleton<XMLSingleton>.Instance.ReplaceLocaleData());
        playerTableDataSet();

        petTableDataSet();

        int dunIndex = Global.DungeonIndex;

        Singleton<DungeonPlayLog>.Instance.StartLog(Global.DungeonIndex);
        dungeonDataInit(dunIndex);

        if (FocusCamera != null)
        {
            // Alliance war maps start the camera in a different mode.
            bool isAW = m_gDunType == Define.DungeonType.ALLIANCE_WAR ? true : false;
            FocusCamera.startDo(isAW);
        }
        if (m_list_FuncInitFunc != null)
        {
            foreach (var func in m_list_FuncInitFunc)
            {
                if (func == null)
                {
                    continue;
                }
                func();
            }
        }

        if (P_CTR != null)
        {
            P_CTR.initSkillUI();
        }
        if (Pets != null)
        {
            foreach (GameObject g in Pets)
            {
                if (g == null)
                {
                    continue;
                }
                PETCTR pctr = g.GetComponent<PETCTR>();
                // Assumes every live pet object carries a PETCTR component.
                pctr.initSkillUI();
            }
        }

        Singleton<WorldData>.Instance.m_playerData.m_addStatGuageData.SetXMLData();
        checkSocialBtn();
        DungeonStart(Global.DungeonIndex);
    }

    void setMapName(string in_name)
    {
        if (label_mapName != null)
        {
            label_mapName.text = in_name;
        }
    }

    void setRemainTime(string in_time)
    {
        if (label_RemainTime != null)
        {
            label_RemainTime.text = in_time;
        }
    }

    /// <summary>
    /// Alliance war maps come from a separate table, and every other type uses the world map table.
    /// Background music is then picked by type. Types not listed in the switch keep whatever music
    /// is already playing.
    /// </summary>
    void dungeonDataInit(int in_dunIndex)
    {
        if (m_gDunType != Define.DungeonType.ALLIANCE_WAR)
        {
            normal_dungeonDataInit(in_dunIndex);
        }
        else
        {
            aw_DunDataInit(in_dunIndex);
        }

        switch (m_gDunType)
        {
            case Define.DungeonType.NORMAL:
            case Define.DungeonType.SECRET:
                Singleton<SoundManager>.Instance.PlayBGM(SOUND_DEFINE.Dungeon);
                break;
            case Define.DungeonType.ALLIANCE_WAR:
                Singleton<SoundManager>.Instance.PlayBGM(SOUND_DEFINE.AllianceBattle);
                break;
            case Define.DungeonType.BOSS:
                Singleton<SoundManager>.Instance.PlayBGM(SOUND_DEFINE.BossDungeonBGM);
                break;
            case Define.DungeonType.DAILY:
                Singleton<SoundManager>.Instance.PlayBGM(SOUND_DEFINE.DayDungeonBGM);
                break;
            case Define.DungeonType.PVP:
                Singleton<SoundManager>.Instance.PlayBGM(SOUND_DEFINE.ArenaBGM);
                break;
        }
    }

    /// <summary>
    /// Loads a normal, secret, boss or daily map from the world map table. MLT_Kind 1 loads the
    /// monster regen list on first use. MLT_Kind 2 loads the boss regen list and hands the Blind
    /// object to the boss room controller. If the world map row is missing, nothing is loaded and
    /// LoadPlayer stays unset.
    /// </summary>
    void normal_dungeonDataInit(int in_dunIndex)
    {
        gRoamingData = Singleton<XMLSingleton>.Instance.FindRoamingList(in_dunIndex);

        if (gRoamingData == null)
        {
            GameDebug.Log("gRoamingData is null: normal_dungeonDataInit in_dunIndex: " + in_dunIndex);
        }


        WorldMapData wmTemp = Singleton<XMLSingleton>.Instance.FindWorldMapData(in_dunIndex);
        if (wmTemp != null)
        {
            setMapName(wmTemp.MLT_Name);
            setRemainTime(string.Empty);

            switch (wmTemp.MLT_Kind)
            {
                case 1:
                    // The regen list is only loaded when empty, so it is loaded once per session.
                    if (Singleton<XMLSingleton>.Instance.MRT_List.Count == 0)
                        Singleton<XMLSingleton>.Instance.LoadMonRegenList();
                    break;
                case 2:
                    if (Singleton<XMLSingleton>.Instance.BRT_List.Count == 0)
                        Singleton<XMLSingleton>.Instance.LoadBossRegenList();

                    if (bossRoomControl != null)
                    {
                        bossRoomControl.init(Blind);
                    }

                    break;
            }

            // MapLoad sets MapTemp and WAYPOINTS, which trapInit and the way point helpers rely on
            // later.
            MapLoad(wmTemp.MLT_File, wmTemp.LightMapName);
            Mapname = wmTemp.MLT_File;

            // The tutorial map starts with every battle button disabled; tutorial steps re-enable
            // them through controlTutorialButton.
            if (in_dunIndex == CTutorialDungeonDefine.MAP_ID)
            {//튜토리얼 던전 인덱스
                controlTutorialButton(TT_StartCallType.DisableAllBtn);
                RetentionManager.firstTimeExperience(RetentionManager.FTE_CLEAR_TUTORIAL_DUN);
            }
            if (m_gDunType == Define.DungeonType.BOSS || m_gDunType == Define.DungeonType.SECRET)
            {
            }
            else if (m_gDunType == Define.DungeonType.DAILY)
            {
            }
            GameDebug.Log("m_gDunType:" + m_gDunType);
            initDunMap();
        }
    }

    /// <summary>
    /// Loads an alliance war map. A missing row returns before anything is loaded. The alliance war
    /// controller receives this class's map name and time callbacks, so it drives the title and
    /// remaining-time labels.
    /// </summary>
    void aw_DunDataInit(int in_index)
    {
        AllianceMapData amTemp = Singleton<XMLSingleton>.Instance.FindAllianceMapIndex(in_index);
        if (amTemp == null)
        {
            return;
        }

        AW_MapLoad(amTemp.AMIT_MapFile, amTemp.lightMapName);
        Mapname = amTemp.AMIT_MapFile;

        GameObject awMonLoadObj = GameObject.Find(Define.Define.AW_MAP_MON_LOAD);

        if (awMonLoadObj != null && AllianceWarControl != null)
        {
            AllianceWarControl.init(awMonLoadObj, in_index, setMapName, aw_timeChange, Blind, EventAssociation.AsMapLevel);
        }
        initDunMap();
    }

    /// <summary>
    /// The alliance war timer sends the remaining time as text. An empty string means time ran out
    /// and ends the run as a loss. Because the parameter defaults to empty, calling it with no
    /// argument also loses.
    /// </summary>
    void aw_timeChange(string in_time = "")
    {
        if (in_time == string.Empty)
        {
            loose();
        }
        else if (label_RemainTime != null)
        {
            label_RemainTime.text = in_time;
        }
    }

    /// <summary>
    /// Runs when one alliance war group is cleared. The party is moved back to the LoadPlayer
    /// anchor before the controller spawns the next group.
    /// </summary>
    void aw_GroupMonAllDie()
    {
        if (LoadPlayer != null)
        {
            setPlayerPos(LoadPlayer.transform);
        }
        if (AllianceWarControl != null)
        {
            StartCoroutine(AllianceWarControl.loadMon());
        }
    }

    public bool is_aw_stageWaitTime()
    {
        if (m_gDunType == Define.DungeonType.ALLIANCE_WAR && AllianceWarControl != null && AllianceWarControl.isStageWait())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Resets the per-run statics that may hold values from an earlier run, starts the one-second
    /// PlayTime loop, and applies the carried-over auto and speed settings. trapInit needs MapTemp,
    /// which Awake has already loaded.
    /// </summary>
    void Start()
    {
        Singleton<DungeonPlayLog>.Instance.StartLog(Global.DungeonIndex);

        if (DungeonBoxCollider)
        {
            DungeonBoxCollider.SetActive(false);
        }

        // Gives Blind a 1280 by 720 BoxCollider sized to the UI area.
        Blind.AddComponent<BoxCollider>().size = new Vector3(1280, 720, 0);
        IsDeath = false;
        updateTest();
        list_rewardItem = new List<GameObject>();
        list_rewardItem.Clear();
        b_clearMode = true;
        onShowBuffIcon();
        RewardCount = 0;
        BOSS_EXIT_POPUP.SetActive(false);
        S_START = false;
        COOLTIME = true;
        InTimer = new StopwatchTimer();

        Playtime = 0;

        StartCoroutine(PlayTime());
        D_Player = false;
        GameOver = false;
        BOSSAPPEAR = false;
        trapInit();

        // Runs on every Start, so each dungeon load uses up one continuous-mode count.
        counti_ModeProc();
        checkSocialBtn();

        // Continuous mode forces full auto. Setting both flags true and toggling once moves to
        // DUNGEONAUTO true with Half_Auto false.
        if (Global.isContinuousMode())
        {
            DUNGEONAUTO = true;
            Half_Auto = true;
            GameDebug.Log("DungeonAuto = " + DUNGEONAUTO);
            GameDebug.Log("Half_Auto = " + Half_Auto);
            DungeonAutoOnOff();
        }
        else if (DUNGEONAUTO)
        {
            StartCoroutine(StartAutoSetting());
        }

        // With the max speed unlocked, the run starts on the third speed step.
        if (b_SpeedMaxEnable)
        {
            DUNGEON_SPEED = 3;
            SpeedController();
        }

        // In test mode the camera is started by cor_testDugeon_Init instead.
        if (!m_bIs_TestMode && FocusCamera != null)
        {
            bool isAW = m_gDunType == Define.DungeonType.ALLIANCE_WAR ? true : false;
            FocusCamera.startDo(isAW);
        }
        DungeonStart(Global.DungeonIndex);
    }

    /// <summary>
    /// Shows one icon per active event buff and packs them from the left. Gold keeps its editor
    /// position. Exp moves to x 0 when gold is off. Speed goes to x 0 when it is alone, to x 70
    /// when exactly one other icon shows, and keeps its editor position when both others show.
    /// </summary>
    void onShowBuffIcon()
    {
        IC_BUFF_EXP.SetActive(false);
        IC_BUFF_GOLD.SetActive(false);
        IC_BUFF_SPEED.SetActive(false);

        if (EventDungeon.gold_div == 1)
        {
            IC_BUFF_GOLD.SetActive(true);
            IC_BUFF_GOLD.GetComponent<UISprite>().MakePixelPerfect();
        }

        if (EventDungeon.exp_div == 1)
        {
            if (EventDungeon.gold_div == 0)
            {
                IC_BUFF_EXP.transform.localPosition = new Vector3(0f, 0f, 0f);
            }

            IC_BUFF_EXP.SetActive(true);
            IC_BUFF_EXP.GetComponent<UISprite>().MakePixelPerfect();
        }

        if (EventDungeon.speed_div == 1)
        {
            if (EventDungeon.gold_div == 0 && EventDungeon.exp_div == 0)
            {
                IC_BUFF_SPEED.transform.localPosition = new Vector3(0f, 0f, 0f);
            }
            else if (EventDungeon.gold_div == 0 && EventDungeon.exp_div == 1)
            {
                IC_BUFF_SPEED.transform.localPosition = new Vector3(70f, 0f, 0f);
            }
            else if (EventDungeon.gold_div == 1 && EventDungeon.exp_div == 0)
            {
                IC_BUFF_SPEED.transform.localPosition = new Vector3(70f, 0f, 0f);
            }

            IC_BUFF_SPEED.SetActive(true);
            IC_BUFF_SPEED.GetComponent<UISprite>().MakePixelPerfect();
        }
    }

    /// <summary>
    /// Clears the static scene references so later code does not reach destroyed objects. The pet
    /// dictionary, the auto flags and the speed step are not reset here and carry into the next
    /// run.
    /// </summary>
    void OnDestroy()
    {
        Pets.Clear();
        Monsters.Clear();
        UsingSkill = null;
        D_GLOBAL = null;
        MainCamera = null;
        mainShakeCam = null;
        GuiCamera = null;
        FocusCamera = null;
        P_CTR = null;
        Player = null;
        DungeonUI = null;
        BOSS = null;
        LoadPlayer = null;
        MapTemp = null;
        WAYPOINTS = null;
        BossUIHP = null;
        DeadCountLabel = null;
        MAINUI = null;
        EXIT = null;
        m_gRoamingData = null;
        L_Skillname = null;
        Cool = null;
        Linker = null;
    }

    /// <summary>
    /// Hides the social skill button in continuous mode and in alliance war and daily dungeons.
    /// </summary>
    void checkSocialBtn()
    {
        if (Global.isContinuousMode() || m_gDunType == Define.DungeonType.ALLIANCE_WAR || m_gDunType == Define.DungeonType.DAILY)
        {
            if (SocialSkill)
            {
                SocialSkill.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Spawns up to three traps described by one DungeonTrapData row. A skill kind of 0 leaves that
    /// slot empty. Each trap is loaded from Resources under "Traps/", parented to MapTemp, and
    /// placed from a slash-separated integer string: "10/0/-5" becomes local position (10, 0, -5).
    /// int.Parse throws on non-integer parts.
    /// </summary>
    void trapInit()
    {
        if (MapTemp == null)
        {
            GameDebug.Log("MapTemp == null");
            return;
        }
        DungeonTrapData dtTemp = Singleton<XMLSingleton>.Instance.FindDungeonTrapList();

        if (dtTemp != null && dtTemp.DTT_SkillKind_01 != 0)
        {
            GameObject sk1 = (GameObject)Instantiate(Resources.Load("Traps/" + dtTemp.DTT_Model_01));
            sk1.transform.parent = MapTemp.transform;

            string[] pos = dtTemp.DTT_Mag_Coordinate_01.Split('/');
            sk1.transform.localPosition = new Vector3(int.Parse(pos[0]), int.Parse(pos[1]), int.Parse(pos[2]));
            sk1.GetComponent<DungeonTrapCTR>().SkillD = Singleton<XMLSingleton>.Instance.FindSkillList(dtTemp.DTT_SkillKind_01);
        }

        if (dtTemp != null && dtTemp.DTT_SkillKind_02 != 0)
        {
            GameObject sk1 = (GameObject)Instantiate(Resources.Load("Traps/" + dtTemp.DTT_Model_02));
            sk1.transform.parent = MapTemp.transform;

            string[] pos = dtTemp.DTT_Mag_Coordinate_02.Split('/');
            sk1.transform.localPosition = new Vector3(int.Parse(pos[0]), int.Parse(pos[1]), int.Parse(pos[2]));
            sk1.GetComponent<DungeonTrapCTR>().SkillD = Singleton<XMLSingleton>.Instance.FindSkillList(dtTemp.DTT_SkillKind_02);
        }

        if (dtTemp != null && dtTemp.DTT_SkillKind_03 != 0)
        {
            GameObject sk1 = (GameObject)Instantiate(Resources.Load("Traps/" + dtTemp.DTT_Model_03));
            sk1.transform.parent = MapTemp.transform;

            string[] pos = dtTemp.DTT_Mag_Coordinate_03.Split('/');
            sk1.transform.localPosition = new Vector3(int.Parse(pos[0]), int.Parse(pos[1]), int.Parse(pos[2]));
            sk1.GetComponent<DungeonTrapCTR>().SkillD = Singleton<XMLSingleton>.Instance.FindSkillList(dtTemp.DTT_SkillKind_03);
        }
    }

    void testCall()
    {
        StartCoroutine(ResultUI_Test());
    }

    /// <summary>
    /// Shows a sample result without a server. It forces the type to alliance war, so only the
    /// alliance war branch below runs.
    /// </summary>
    IEnumerator ResultUI_Test()
    {
        m_gDunType = Define.DungeonType.ALLIANCE_WAR;
        Blind.SetActive(true);
        END_Display.SetActive(true);
        ResultUIShow(true);

        if (m_gDunType == Define.DungeonType.DAILY)
        {
            test_SetDailyReward();
        }
        else if (m_gDunType == Define.DungeonType.ALLIANCE_WAR)
        {
            setAWResGoldLabel(10);
            setAWResScoreLabel(100);
        }
        else
        {
            crtSet(Define.PATH.RES_EXP + "1", "test1", "CHARJOB_06", 1, 10, 100, 0, true, 1, true);//usr
            crtSet(Define.PATH.RES_EXP + "2", "test1", "IC_P070", 2, 20, 100, 1, false, 2, false);      //f1
            crtSet(Define.PATH.RES_EXP + "3", "test1", "IC_P071", 3, 30, 100, 2, false, 5, false);     //f2
            crtSet(Define.PATH.RES_EXP + "4", "test1", "IC_P072", 4, 40, 100, 3, true, 6, false);      //f3

            setResExpLabel(10);
            setResGoldLabel(100);

            GameObject rewardObj = RewardUI.transform.FindChild(REWARD_FORM).gameObject;
            set_rewardData(rewardObj, null, null, 1);
        }

        yield return new WaitForSeconds(2);
        MoveBtn.SetActive(true);
    }

    /// <summary>
    /// Shows the result panel, fills it from the server reply, and after m_resWaitTime seconds
    /// shows the touch popup that leads to the reward screen.
    /// </summary>
    IEnumerator resultStart(JSONNode in_jsonData)
    {
        Blind.SetActive(true);
        END_Display.SetActive(true);
        ResultUIShow(true);

        set_dunOutData(in_jsonData);
        yield return new WaitForSeconds(m_resWaitTime);
        TouchPopup.SetActive(true);
    }

    /// <summary>
    /// Applies a normal or boss clear reply. It reads the experience, reward, quest and daily quest
    /// sub-nodes, updates the player, job, pets, gold, dungeon progress and event potions, then
    /// fills the four result rows and the reward panel. Each sub-node is re-parsed from its string
    /// form before use.
    /// </summary>
    void set_dunOutData(JSONNode in_jsonData)
    {
        DelegateFunc_get_nowData d_getData = getInData;

        PlayerData pData = Singleton<WorldData>.Instance.m_playerData;
        CharJobData jobData = pData.m_charData.GetCurJobData();

        JSONNode allDataArray = JSONNode.Parse(in_jsonData["response_message"].ToString());
        JSONNode exp_info = JSONNode.Parse(allDataArray["exp_info"].ToString());
        JSONNode dunReard = JSONNode.Parse(allDataArray["dungeon_reward"].ToString());
        JSONNode quest_clear = JSONNode.Parse(allDataArray["quest_clear"].ToString());
        JSONNode daily_quest = JSONNode.Parse(allDataArray["daily_quest"].ToString());

        if (allDataArray == null)
        {
            return;
        }

        // "null" text and a null string both count as 0. Other non-numeric text makes int.Parse
        // throw.
        DelegateFunc_strParseInt d_parseInt = (in_str) =>
        {
            if (in_str != null && in_str != "null")
            {
                return int.Parse(in_str);
            }
            return 0;
        };
        string UserNickName = Singleton<WorldData>.Instance.m_playerData.NickName;

        int JobLevel = 1;
        // The displayed job level comes from the reported experience through the level table and
        // is capped at the grade's maximum. If the grade cap is 30 and the experience maps to 32,
        // the row shows 30. Missing values fall back to the local job data.
        if (string.IsNullOrEmpty(exp_info["JobLevel"]) || exp_info["JobLevel"] == "null")
        {
            Debug.LogError("캐릭터 직업 오류");
            JobLevel = jobData.Level;
        }
        else
        {
            int JobExp = int.Parse(exp_info["JobExp"]);
            JobLevel = Singleton<XMLSingleton>.Instance.FindLevelExp(JobExp).lv;

            if (JobLevel >= UIManager.ValueOfLevel(jobData.Grade))
            {
                JobLevel = UIManager.ValueOfLevel(jobData.Grade);
            }
        }

        int JobExp2 = 0;
        if (string.IsNullOrEmpty(exp_info["JobExp"]) || exp_info["JobExp"] == "null")
        {
            Debug.LogError("캐릭터 경험치 오류");
            JobExp2 = jobData.EXP;
        }
        else
        {
            JobExp2 = int.Parse(exp_info["JobExp"]);
        }

        int JobLevelMaxExp = 0;
        if (string.IsNullOrEmpty(exp_info["JobLevelMaxExp"]) || exp_info["JobLevelMaxExp"] == "null")
        {
            Debug.LogError("캐릭터 맥스경험치 오류");
            JobLevelMaxExp = (int)Singleton<XMLSingleton>.Instance.FindExpList(JobLevel).NextExp;
        }
        else
        {
            JobLevelMaxExp = int.Parse(exp_info["JobLevelMaxExp"]);
        }

        //펫  데이터 설정
        List<int> levelUpPetIndex = new List<int>();
        // Only positions 1 to 3 are checked here. A pet whose max flag is set and that is not yet
        // recorded at max level is marked once and listed for the toast.
        for (int i = 1; i < 4; i++)
        {
            int maxLevel = exp_info["pos" + i + "_max"].AsInt;
            int posPetXmlIndex = exp_info["pos" + i + "_index"].AsInt;
            if (maxLevel != 0 && !pData.m_petCollectData.IsCollectPetMaxLevel(posPetXmlIndex) && !levelUpPetIndex.Contains(posPetXmlIndex))
            {
                levelUpPetIndex.Add(posPetXmlIndex);
                pData.m_petCollectData.SetCollectData(posPetXmlIndex, true);
            }
        }

        if (levelUpPetIndex.Count != 0)
        {
            ToastManager.SetData(TOAST_TYPE.PET_MAX_LEVEL, levelUpPetIndex.ToArray());
        }
        
        pData.VillageLevel = exp_info["Level"].AsInt;
        pData.Exp = exp_info["Exp"].AsInt;
        // Stores the reported raw level, not the capped JobLevel used for display.
        jobData.Level = exp_info["JobLevel"].AsInt;
        jobData.EXP = exp_info["JobExp"].AsInt;
        pData.Gold += dunReard["DRT_RewMoney"].AsInt;

        // Progress is ordered by group, then by index. A cleared group 3 dungeon beats a last
        // clear in group 2 whatever the indexes. Within group 2, index 15 beats 12 and index 10
        // does not.
        if (m_gDunType == Define.DungeonType.NORMAL)
        {
            pData.NowDunIndex = Global.DungeonIndex;

            GameDebug.Log("클리어 던전 인덱스 : " + Global.DungeonIndex);

            WorldMapData nowDungoen = Singleton<XMLSingleton>.Instance.FindWorldMapData(Global.DungeonIndex);
            WorldMapData lastClearDungoen = Singleton<XMLSingleton>.Instance.FindWorldMapData(pData.LastClearDunIndex);
            if (nowDungoen.MLT_Group > lastClearDungoen.MLT_Group)
            {
                pData.LastClearDunIndex = nowDungoen.MLT_Index;
            }
            else if (nowDungoen.MLT_Group == lastClearDungoen.MLT_Group && nowDungoen.MLT_Index > lastClearDungoen.MLT_Index)
            {
                pData.LastClearDunIndex = nowDungoen.MLT_Index;
            }
        }

        //이벤트 던전 버프 차감
        if (EventDungeon.exp_div == 1)
        {
            pData.ExpPotion--;
        }
        if (EventDungeon.gold_div == 1)
        {
            pData.GoldPotion--;
        }
        if (EventDungeon.speed_div == 1)
        {
            pData.SpeedPotion--;
        }

        // Builds one result row. The position that holds the character shows the job values
        // computed above instead of the per-position values. getInData supplies the name, icon,
        // rank and level-up flag.
        DelegateFunc_creSet d_crtSet = (in_path, in_userName, in_level, in_nowExp, in_maxExp, i) =>
        {
            string strOut_name = string.Empty;
            bool isOut_lv_up = false;
            string strOut_icon = string.Empty;
            int out_rank = 0;
            bool is_player = false;
            int out_capa = 2;
            int currLevel = in_level;
            int currExp = in_nowExp;
            int currMaxExp = in_maxExp;

            #region 던전이 계산된 경험치로 출력되는 예외 처리.
            // Result rows are 0-based while battle positions start at 1, so row 0 is position 1.
            int petIndex = i + 1;
            bool isSelfPos = DungeonInCharacter.Pos == petIndex ? true : false;
            if (isSelfPos)
            {//직업이면
                currLevel = JobLevel;
                currExp = JobExp2;
                currMaxExp = JobLevelMaxExp;
            }

            #endregion


            d_getData(i, in_userName, currLevel, ref strOut_name, ref isOut_lv_up, ref strOut_icon, ref out_rank, ref is_player, ref out_capa);
            crtSet(in_path, strOut_name, strOut_icon, currLevel, currExp, currMaxExp, i, isOut_lv_up, out_rank, is_player);
        };

        // Four positions. Missing values read as 0. Each position's pet in the current deck also
        // gets the reported level and experience written back.
        for (int currPetIndex = 1; currPetIndex <= 4; currPetIndex++)
        {
            string level = "pos" + currPetIndex + "Level";
            string exp = "pos" + currPetIndex + "Exp";
            string maxExp = "pos" + currPetIndex + "LevelMaxExp";

            int posTempLevel = d_parseInt(exp_info[level]);
            int posTempExp = d_parseInt(exp_info[exp]);
            int posTempMaxExp = d_parseInt(exp_info[maxExp]);
            d_crtSet(Define.PATH.RES_EXP + currPetIndex, UserNickName, posTempLevel, posTempExp, posTempMaxExp, currPetIndex - 1);

            //설정
            DeckInfo tDeck = pData.m_deckData.GetCurDeckInfo(currPetIndex);
            if (tDeck.RobbyCreatureDataIndex > 0)
            {
                PetItem tPIteam = pData.m_petInvenData.GetPetByDataIndex(tDeck.RobbyCreatureDataIndex);

                if (tPIteam != null)
                {
                    tPIteam.Level = (short)posTempLevel;
                    tPIteam.EXP = posTempExp;
                }
            }
        }
        if (dunReard == null)
        {
            return;
        }

        // Unlike d_parseInt this never throws; anything TryParse rejects becomes 0.
        DF_parseInt d_parseInt2 = (in_val) =>
        {
            int tempVal = 0;
            if (!int.TryParse(in_val, out tempVal))
            {
                return 0;
            }
            return tempVal;
        };
        int expAmount = d_parseInt2(dunReard["DRT_RewCExp"]);
        int moneyAmount = d_parseInt2(dunReard["DRT_RewMoney"]);
        int itemXmlIndex = d_parseInt2(dunReard["DRT_RewItem"]);
        int itemDataIndex = d_parseInt2(dunReard["Item_DataIndex"]);

        int petXmlIndex = d_parseInt2(dunReard["DRT_RewCard"]);
        int petDataIndex = d_parseInt2(dunReard["Pet_DataIndex"]);

        setResExpLabel(expAmount);
        setResGoldLabel(moneyAmount);
        set_reward(itemXmlIndex, itemDataIndex, petXmlIndex, petDataIndex);

        if (quest_clear == null)
        {
            return;
        }
        // Calls the set function when the node's isClear is 1 and the not-clear function
        // otherwise. A missing node is only logged.
        DelegateFunc_DunOut d_dunOutData = (in_setFunc, in_notClearFunc, in_node, in_dataType) =>
        {
            if (in_node == null)
            {
                Debug.LogError("set_dunoutData " + in_dataType + " is null");
                return;
            }

            int isClear = int.Parse(in_node["isClear"]);

            if (isClear == 1)
            {
                in_setFunc(in_node);
            }
            else
            {
                in_notClearFunc();
            }
        };

        d_dunOutData(QuestClearInfo.setData, QuestClearInfo.notClear, quest_clear, "quest_clearInfo");
        d_dunOutData(DailyQuestInfo.setData, DailyQuestInfo.notClear, daily_quest, "daily_questInfo");
    }

    /// <summary>
    /// Picks the result layout by dungeon type: effect layout for daily, alliance war layout for
    /// alliance war, and the standard layout for every other type. false hides all three.
    /// </summary>
    void ResultUIShow(bool in_visi)
    {
        if (in_visi)
        {
            switch (m_gDunType)
            {
                case Define.DungeonType.DAILY:
                    ResultUI_Eff.SetActive(true);
                    ResultUI.SetActive(false);
                    ResultUI_AW.SetActive(false);
                    break;
                case Define.DungeonType.ALLIANCE_WAR:
                    ResultUI_Eff.SetActive(false);
                    ResultUI.SetActive(false);
                    ResultUI_AW.SetActive(true);
                    break;
                default:
                    ResultUI_Eff.SetActive(false);
                    ResultUI.SetActive(true);
                    ResultUI_AW.SetActive(false);
                    break;
            }
        }
        else
        {
            ResultUI_Eff.SetActive(false);
            ResultUI.SetActive(false);
            ResultUI_AW.SetActive(false);
        }
    }

    void RewardUIShow(bool in_visi)
    {
        if (in_visi)
        {
            RewardUI.SetActive(true);
        }
        else
        {
            RewardUI.SetActive(false);
        }
    }

    /// <summary>
    /// Moves from the result panel to the reward panel. b_isFinish is set first because
    /// update_MoveBtnVisi and DungeonResult read it. After one second the exit is unlocked.
    /// Continuous mode then chains into the next run, and normal play shows the move buttons.
    /// </summary>
    IEnumerator getReward()
    {
        TouchPopup.SetActive(false);
        ResultUIShow(false);
        MoveBtn.SetActive(false);
        LoseUI.SetActive(false);
        RewardUIShow(true);

        b_isFinish = true;

        update_MoveBtnVisi(true, false);

        yield return new WaitForSeconds(1f);
        DUN_EXIT.NotEscape = false;
        DUN_EXIT.b_GoVillage = true;

        if (Global.isContinuousMode())
        {
            conti_endProc();
        }
        else
        {
            MoveBtn.SetActive(true);
        }
    }

    void loose()
    {
        Blind.SetActive(true);
        StartCoroutine(loseGame());
    }

    /// <summary>
    /// Chooses the end buttons. An error or onlyVillageMode shows only the centred village button.
    /// Boss, daily, secret and alliance war runs show village on the left and restart on the right.
    /// For a normal dungeon, a clear with no next dungeon or a loss on dungeon index 1 or lower
    /// also gets the two-button layout. Otherwise the next-dungeon label gets the win or loss text,
    /// and the other buttons keep their current state.
    /// </summary>
    void update_MoveBtnVisi(bool in_bIsFinish, bool in_bIsError = false)
    {
        bool flag = false;

        // Hides the three standard buttons before a special layout is shown.
        DF_visi d_visiOff_three = () =>
        {
            GameObject defaultObj;

            defaultObj = MoveBtn.transform.FindChild("Restart").gameObject;
            defaultObj.SetActive(false);

            defaultObj = MoveBtn.transform.FindChild("GoVillage").gameObject;
            defaultObj.SetActive(false);

            defaultObj = MoveBtn.transform.FindChild("NextDungeon").gameObject;
            defaultObj.SetActive(false);
        };

        DF_visi d_center = () =>
        {
            d_visiOff_three();
            GameObject child0 = MoveBtn.transform.FindChild("GoVillageCenter").gameObject;
            child0.SetActive(true);
        };

        DF_visi d_sides = () =>
        {
            d_visiOff_three();
            GameObject child0 = MoveBtn.transform.FindChild("GoVillageLeft").gameObject;
            child0.SetActive(true);

            GameObject child1 = MoveBtn.transform.FindChild("RestartRight").gameObject;
            child1.SetActive(true);
        };

        int in_dunIndex = Global.DungeonIndex;
        string nextStr = string.Empty;

        if (in_bIsError || onlyVillageMode)
        {
            d_center();
            // Consumed here, so the flag affects only one result screen.
            onlyVillageMode = false;
            return;
        }
        if (m_gDunType == Define.DungeonType.BOSS ||
            m_gDunType == Define.DungeonType.DAILY ||
            m_gDunType == Define.DungeonType.SECRET ||
            m_gDunType == Define.DungeonType.ALLIANCE_WAR)
        {
            d_sides();
            return;
        }

        if (in_bIsFinish)
        {
            nextStr = SmartLocalization.LanguageManager.Instance.GetTextValue("code.382");
            //마지막 스테이지 체크
            int nextDun = Singleton<XMLSingleton>.Instance.GetNextDunIndex(in_dunIndex);

            if (nextDun.Equals(0))
            {
                flag = true;
            }
        }
        else
        {
            nextStr = SmartLocalization.LanguageManager.Instance.GetTextValue("code.383");
            if (in_dunIndex <= 1)
            {
                flag = true;
            }
        }

        if (!flag)
        {
            UILabel child0_label = MoveBtn.transform.FindChild("NextDungeon/Child").gameObject.GetComponent<UILabel>();
            child0_label.text = nextStr;
        }
        else
        {
            d_sides();
        }
    }

    /// <summary>
    /// Handles a loss once per run. It sets the player's HP to 0 and marks it dead, restores normal
    /// time, shows the lose panel and the end buttons, and after one second unlocks the exit. It
    /// then reports the failure with a code chosen by dungeon type. Alliance war and daily have
    /// their own reporting methods; normal, secret and boss go through DungeonOutAPI.
    /// </summary>
    IEnumerator loseGame()
    {
        if (isShowReward)
        {
            Debug.Log("한번 떴음");
            yield break;
        }
        isShowReward = true;
        P_CTR.NOW_HP = 0;
        P_CTR.DEAD = true;
        DUN_EXIT.NotEscape = true;

        // The lose panel is shown at normal speed even if the run was sped up.
        Time.timeScale = default_TimeScale;
        END_Display.SetActive(true);

        ResultUIShow(false);
        RewardUIShow(false);
        MoveBtn.SetActive(false);
        LoseUI.SetActive(true);

        b_isFinish = false;

        update_MoveBtnVisi(false, false);
        Singleton<ComboSkillManager>.Instance.OnTimeOut();
        yield return new WaitForSeconds(1f);
        DUN_EXIT.NotEscape = false;
        DUN_EXIT.b_GoVillage = true;
        MoveBtn.SetActive(true);
        // The loss-help button only appears once the tutorial check allows leaving, judged by the
        // last cleared dungeon.
        if (looseMoveBtn != null)
        {
            if (!NewTutorialManger.checkExitableDungeon(uint.Parse(Singleton<WorldData>.Instance.m_playerData.LastClearDunIndex.ToString())))
            {
                looseMoveBtn.SetActive(false);
            }
            else
            {
                looseMoveBtn.SetActive(true);
            }
        }

        //네트워크
        Define.DUNGEON_MODE dungeonMode = Define.DUNGEON_MODE.NORMAL;
        int clearMode = (int)Define.DUNGEON_CLEAR_CODE.FAILED;

        if (m_gDunType == Define.DungeonType.SECRET)
        {
            dungeonMode = Define.DUNGEON_MODE.SECRET;
            clearMode = (int)Define.DUNGEON_CLEAR_CODE.SECRET_FAILED;
        }
        else if (m_gDunType == Define.DungeonType.BOSS)
        {
            clearMode = (int)Define.DUNGEON_BOSS_CLEAR_CODE.FAILED;
        }
        else if (m_gDunType == Define.DungeonType.NORMAL)
        {
            // A normal dungeon loss also sets the death flags.
            IsDeath = true;
            b_clearMode = false;
        }

        switch (m_gDunType)
        {
            case Define.DungeonType.ALLIANCE_WAR:
                StartCoroutine(GroupOutAPI(Define.AW_DUNGEON_CLEAR_CODE.FAILED));
                break;
            case Define.DungeonType.DAILY:
                StartCoroutine(DailyOutAPI(Define.DAILY_DUNGEON_CLEAR_CODE.FAILED));
                break;
            default:
                StartCoroutine(DungeonOutAPI(Global.DungeonIndex, clearMode, dungeonMode));
                break;
        }
    }

    void setResExpLabel(int in_val)
    {
        setData(Define.PATH.RES_EXP_VAL, in_val);
    }

    void setResGoldLabel(int in_val)
    {
        setData(Define.PATH.RES_GOLD_VAL, in_val);
    }

    void setAWResScoreLabel(int in_val)
    {
        setData(Define.PATH.RES_SCORE_VAL_AW, in_val);
    }

    void setAWResGoldLabel(int in_val)
    {
        setData(Define.PATH.RES_GOLD_VAL_AW, in_val);
    }

    /// <summary>
    /// Looks up a label under the end display by path and writes the number as text. The path must
    /// exist, or FindChild returns null and the next call throws.
    /// </summary>
    void setData(string in_target, int in_val)
    {
        UILabel Res_Label = END_Display.transform.FindChild(in_target).gameObject.GetComponent<UILabel>();
        Res_Label.text = in_val.ToString();
    }

    #region levelUP LOCAL
    /// <summary>
    /// Spawns the level-up prefab from Resources under the slider at the given path and scales it
    /// by UI_TEST_SCALE.
    /// </summary>
    void levelUP(string in_target)
    {
        UISlider Res_Slider = END_Display.transform.FindChild(in_target).gameObject.GetComponent<UISlider>();
        GameObject LevelUP = (GameObject)Instantiate(Resources.Load("test_LevelUP"));
        LevelUP.transform.parent = Res_Slider.transform;
        LevelUP.transform.localPosition = new Vector3(0, 0, 0);
        LevelUP.transform.localScale = new Vector3(UI_TEST_SCALE, UI_TEST_SCALE, UI_TEST_SCALE);
    }
    #endregion

    /// <summary>
    /// Fills one result row. An empty name hides the row: this is how positions with no creature
    /// disappear. At the rank's maximum level, the slider is animated by that row's SliderTimer
    /// over 1 second and labelled MAX. Otherwise it is set to the Util.ExpSliderValue percentage
    /// divided by 100: 45 becomes 0.45 with the label "45%".
    /// </summary>
    void crtSet(string in_target, string in_name, string in_iconName, int in_level, int in_nowExp, int in_maxExp, int in_timerIndex, bool in_is_LV_up, int in_rank, bool in_isPlayer)
    {
        UISlider crtSlider = END_Display.transform.FindChild(in_target).gameObject.GetComponent<UISlider>();

        if (in_name == string.Empty)
        {
            crtSlider.gameObject.SetActive(false);
            return;
        }
        crtSlider.value = 0f;

        UILabel LVLabel = crtSlider.transform.FindChild("Lv").gameObject.GetComponent<UILabel>();
        LVLabel.text = string.Format("Lv{0}", in_level);

        int max_lvValue = UIManager.ValueOfLevel(in_rank);

        if (max_lvValue == in_level)
        {
            m_arrSliderTimer[in_timerIndex].StartTime(crtSlider, 1.0f);
            UILabel ExpValue = crtSlider.transform.FindChild("ExpValue").gameObject.GetComponent<UILabel>();
            ExpValue.text = "MAX";
        }
        else
        {
            float Percentage = Util.ExpSliderValue(in_level, in_nowExp);
            crtSlider.value = Percentage / 100;

            UILabel ExpValue = crtSlider.transform.FindChild("ExpValue").gameObject.GetComponent<UILabel>();
            ExpValue.text = Percentage + "%";
        }

        UISprite crtIcon = crtSlider.transform.FindChild("Icon").gameObject.GetComponent<UISprite>();
        crtIcon.spriteName = in_iconName;

        UISprite crtRank = crtSlider.transform.FindChild("Rank").gameObject.GetComponent<UISprite>();
        string rankImgName = UIManager.CreatureRank(in_rank);
        crtRank.spriteName = rankImgName;
        crtRank.MakePixelPerfect();

        if (in_is_LV_up)
        {
            GameObject LevelUP = crtSlider.transform.FindChild("LevelUPShow/test_LevelUP").gameObject;
            if (LevelUP != null)
            {
                LevelUP.SetActive(true);
            }
        }
        else
        {
            crtSlider.transform.FindChild("LevelUPShow/test_LevelUP").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Adds the reward item and the reward pet to the inventory. Each is added only when both its
    /// table index and its data index are non-zero. The reward panel shows the item when the item
    /// lookup returns a row, otherwise the pet, and hides the panel when neither exists.
    /// </summary>
    void set_reward(int itemXmlIndex, int itemDataIndex, int petXmlIndex, int petDataIndex)
    {
        InvenData invenData = null;
        PetItem petData = null;
    
        if (itemXmlIndex != 0 && itemDataIndex != 0)
        {
            invenData = new InvenData(itemDataIndex, itemXmlIndex, 1);
            Singleton<WorldData>.Instance.m_playerData.AddInvenItem(itemDataIndex, itemXmlIndex, 1);
        } 
        if (petXmlIndex != 0 && petDataIndex != 0)
        {
            petData = new PetItem(petDataIndex, petXmlIndex);
            Singleton<WorldData>.Instance.m_playerData.m_petInvenData.AddNewPetItem(petDataIndex, petXmlIndex);
            Singleton<WorldData>.Instance.m_playerData.m_petCollectData.SetCollectData(petXmlIndex, false);
        }

        GameObject rewardObj = RewardUI.transform.FindChild(REWARD_FORM).gameObject;
        set_rewardData(rewardObj, petData, Singleton<XMLSingleton>.Instance.FindItemList(itemXmlIndex), 1);
    }

    /// <summary>
    /// Reports a daily dungeon result. Test mode returns at once. The form sends the result, the
    /// difficulty and the weekday number (System.DayOfWeek, Sunday 0 to Saturday 6). A successful
    /// clear updates feathers, tickets, the daily count and the inventory, then shows two rewards.
    /// A successful failure updates the death counters. Any other response code shows the error
    /// buttons.
    /// </summary>
    IEnumerator DailyOutAPI(Define.DAILY_DUNGEON_CLEAR_CODE in_clear)
    {
        if (m_bIs_TestMode)
        {
            if (in_clear == Define.DAILY_DUNGEON_CLEAR_CODE.CLEAR)
            {
            }
            yield break;
        }
        // Waits one frame if the cache is not ready yet, without checking again.
        if (!Caching.ready)
            yield return null;

        WWWForm form = new WWWForm();

        form.AddField("result", (int)in_clear);
        form.AddField("difficulty", EventDayDungeonWindow.currentGrade);
        form.AddField("week", (int)DateTime.Now.DayOfWeek);
        ResponseData r = new ResponseData();

        yield return StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.DAILY_GETDAILYOUT, r, form));

        JSONNode node = r.node;
        int err = r.responseCode;

        if (r.isOK)
        {
            if (err == 100)
            {
                if (in_clear == Define.DAILY_DUNGEON_CLEAR_CODE.CLEAR)
                {
                    if (node["quest_info"] != null && node["quest_info"]["isClear"].AsShort == (ushort)Define.QUEST_CLEAR_CODE.Success)
                    {
                        CompleteQuestData tempData;
                        tempData.QM_Index = node["quest_info"]["QM_Index"].AsShort;
                        tempData.QM_RewardKind = node["quest_info"]["QM_RewardKind"].AsInt;
                        tempData.QM_RewardCount = node["quest_info"]["QM_RewardCount"].AsInt;

                        EventQuest._CompleteQuestData = tempData;
                    }

                    int getFeather = node["feather_info"]["GetFeather"].AsInt;
                    int totalFeather = node["feather_info"]["TotalFeather"].AsInt;

                    Singleton<WorldData>.Instance.m_playerData.Feather = totalFeather;

                    if (EventDayDungeonWindow._dailyEnter)
                    {
                        // Ticket cost by grade: 1 to 3 costs 1, 4 to 6 costs 2, 7 to 9 costs 3,
                        // and 10 costs 4. Grade 5 costs 2. Grades below 4 also cost 1, and grades
                        // above 10 cost 0.
                        int NeedTicketCount = 0;

                        if (EventDayDungeonWindow.currentGrade < 4)
                        {
                            NeedTicketCount = 1;
                        }
                        else if (EventDayDungeonWindow.currentGrade > 3 && EventDayDungeonWindow.currentGrade < 7)
                        {
                            NeedTicketCount = 2;
                        }
                        else if (EventDayDungeonWindow.currentGrade > 6 && EventDayDungeonWindow.currentGrade < 10)
                        {
                            NeedTicketCount = 3;
                        }
                        else if (EventDayDungeonWindow.currentGrade == 10)
                        {
                            NeedTicketCount = 4;
                        }

                        InvenData itemData = Singleton<WorldData>.Instance.m_playerData.GetInvenItemByXmlIndex(Define.Define.DayDungeonTicket);

                        if (itemData != null)
                        {
                            itemData.Amount -= NeedTicketCount;
                        }
                    }

                    // The remaining daily count stops at 0.
                    if (Singleton<WorldData>.Instance.m_playerData.DailyDungeon > 0)
                    {
                        Singleton<WorldData>.Instance.m_playerData.DailyDungeon--;
                    }

                    // Placeholder labels. They are replaced only when both reward items are found
                    // in the item table.
                    string item0_spriteName = "IC_IT_JAKET01";
                    string item0_name = "TEST1";
                    string item0_tooltip = "tempTooltip1";

                    string item1_spriteName = "IC_IT_TWIG01";
                    string item1_name = "TEST2";
                    string item1_tooltip = "tempTooltip2";

                    int item0_itemID = node["out_info"]["reward_item1index"].AsInt;
                    int item1_itemID = node["out_info"]["reward_item2index"].AsInt;

                    int item0_dataIndex = node["out_info"]["reward1_DataIndex"].AsInt;
                    int item1_dataIndex = node["out_info"]["reward2_DataIndex"].AsInt;

                    int item0_Count = node["out_info"]["reward_item1amount"].AsInt;
                    int item1_Count = node["out_info"]["reward_item2amount"].AsInt;


                    ItemData item0_Data = Singleton<XMLSingleton>.Instance.FindItemList(item0_itemID);
                    ItemData item1_Data = Singleton<XMLSingleton>.Instance.FindItemList(item1_itemID);

                    // An item is added only when the server sent a positive data index for it.
                    if (item0_dataIndex > 0)
                    {
                        Singleton<WorldData>.Instance.m_playerData.AddInvenItem(item0_dataIndex, item0_itemID, item0_Count);
                    }
                    if (item1_dataIndex > 0)
                    {
                        Singleton<WorldData>.Instance.m_playerData.AddInvenItem(item1_dataIndex, item1_itemID, item1_Count);
                    }

                    if (item0_Data != null && item1_Data != null)
                    {
                        item0_name = string.Format(item0_Data.name + " X " + item0_Count.ToString());
                        item1_name = string.Format(item1_Data.name + " X " + item1_Count.ToString());
                        item0_spriteName = item0_Data.icon;
                        item1_spriteName = item1_Data.icon;
                        item0_tooltip = item0_Data.tipMsg;
                        item1_tooltip = item1_Data.tipMsg;
                    }

                    // Both entries share one reward object, so updateRewardPos spreads their
                    // prefabs side by side.
                    RewardData[] arrRewardData = new RewardData[DAILY_REWARD_COUNT];


                    arrRewardData[0] = new RewardData();
                    GameObject rewardObj = RewardUI.transform.FindChild(REWARD_FORM).gameObject;
                    arrRewardData[0].rewardObj = rewardObj;
                    arrRewardData[0].rewardItemData = item0_Data;
                    arrRewardData[0].rewardItemCount = item0_Count;
                    arrRewardData[0].rewardPetItem = null;

                    arrRewardData[1] = new RewardData();
                    arrRewardData[1].rewardObj = rewardObj;
                    arrRewardData[1].rewardItemData = item1_Data;
                    arrRewardData[1].rewardItemCount = item1_Count;
                    arrRewardData[1].rewardPetItem = null;

                    StartCoroutine(daily_resultStart(arrRewardData));
                }
                else
                {
                    IsDeath = true;
                    Singleton<WorldData>.Instance.m_playerData.DeathCnt++;
                    Singleton<WorldData>.Instance.m_playerData.DeathAccept = false;
                }
            }
            else
            {
                errorBtnSet();
            }
        }
    }

    /// <summary>
    /// Builds a sample two-entry daily reward without a server and displays it.
    /// </summary>
    void test_SetDailyReward()
    {
        RewardData[] arrRewardData = new RewardData[DAILY_REWARD_COUNT];

        GameObject rewardObj = RewardUI.transform.FindChild(REWARD_FORM).gameObject;
        arrRewardData[0] = new RewardData();
        arrRewardData[0].rewardObj = rewardObj;
        arrRewardData[0].rewardItemData = Singleton<XMLSingleton>.Instance.FindItemList(5203);
        arrRewardData[0].rewardItemCount = 10;
        arrRewardData[0].rewardPetItem = null;

        rewardObj = RewardUI.transform.FindChild(REWARD_FORM).gameObject;
        arrRewardData[1] = new RewardData();
        arrRewardData[1].rewardObj = rewardObj;
        arrRewardData[1].rewardItemData = Singleton<XMLSingleton>.Instance.FindItemList(5201);
        arrRewardData[1].rewardItemCount = 10;
        arrRewardData[1].rewardPetItem = null;

        set_DailyReward(arrRewardData);
    }
    /// <summary>
    /// Needs at least DAILY_REWARD_COUNT entries. Only the first two are shown.
    /// </summary>
    void set_DailyReward(RewardData[] in_arrRewardData)
    {
        if (in_arrRewardData == null)
        {
            return;
        }
        if (in_arrRewardData.Length < DAILY_REWARD_COUNT)
        {
            return;
        }

        set_rewardData(in_arrRewardData[0].rewardObj, in_arrRewardData[0].rewardPetItem, in_arrRewardData[0].rewardItemData, in_arrRewardData[0].rewardItemCount);
        set_rewardData(in_arrRewardData[1].rewardObj, in_arrRewardData[1].rewardPetItem, in_arrRewardData[1].rewardItemData, in_arrRewardData[1].rewardItemCount);
    }

    /// <summary>
    /// Spawns one reward prefab under the reward object. The item branch hides the creature part
    /// and fills the slot and name. The pet branch hides the item part and fills icon, rank and
    /// name. An item wins over a pet. With neither, the reward object is hidden and nothing is
    /// added.
    /// </summary>
    void set_rewardData(GameObject in_rewardObj, PetItem in_petItem = null, ItemData in_itemData = null, int in_rewardCount = 1)
    {
        if (in_rewardObj == null)
        {
            return;
        }
        if (in_itemData != null)
        {
            GameObject prefab = Instantiate(prefab_RewadITEM) as GameObject;
            prefab.transform.parent = in_rewardObj.transform;
            prefab.transform.localPosition = Vector3.zero;
            prefab.transform.localScale = Vector3.one;

            prefab.transform.FindChild("CreatureReward").gameObject.SetActive(false);

            EventSlot slot = prefab.transform.FindChild("ItemReward/Slot").GetComponent<EventSlot>();
            slot.setSlotData(in_itemData, in_rewardCount, 0, 1f, true);

            UILabel nameLbel = prefab.transform.FindChild("NameBox/value").GetComponent<UILabel>();
            nameLbel.text = in_itemData.name;
            list_rewardItem.Add(prefab);
        }
        else if (in_petItem != null)
        {
            GameObject prefab = Instantiate(prefab_RewadITEM) as GameObject;
            prefab.transform.parent = in_rewardObj.transform;
            prefab.transform.localPosition = Vector3.zero;
            prefab.transform.localScale = Vector3.one;

            prefab.transform.FindChild("ItemReward").gameObject.SetActive(false);

            UISprite rIcon = prefab.transform.FindChild("CreatureReward/Icon").GetComponent<UISprite>();
            rIcon.spriteName = in_petItem.petData.Cre_Icon;
            UISprite rRank = prefab.transform.FindChild("CreatureReward/Icon/Rank").GetComponent<UISprite>();
            rRank.spriteName = UIManager.CreatureRank(in_petItem.petData.Cre_Value);
            rRank.MakePixelPerfect();

            UILabel nameLbel = prefab.transform.FindChild("NameBox/value").GetComponent<UILabel>();
            nameLbel.text = in_petItem.petData.Cre_Name;
            list_rewardItem.Add(prefab);
        }
        else
        {
            Debug.LogError("보상 아이템 오류");
            in_rewardObj.SetActive(false);
            return;
        }

        updateRewardPos();
        in_rewardObj.SetActive(true);
    }

    /// <summary>
    /// Centres the rewards 200 units apart: x = (count − 1) × −100 + i × 200. Two rewards sit at
    /// −100 and 100; three sit at −200, 0 and 200.
    /// </summary>
    void updateRewardPos()
    {
        for (int i = 0; i < list_rewardItem.Count; i++)
        {
            int xPos = (list_rewardItem.Count - 1) * -100 + i * 200;
            list_rewardItem[i].transform.localPosition = new Vector3(xPos, 0, 0);
        }
    }

    /// <summary>
    /// Builds the boss camera direction from the map's boss regen prefab name on first use and
    /// stores it. Later calls return the stored object directly. Returns null when there is no boss
    /// regen row or the direction could not be created.
    /// </summary>
    private BossCamDirection getBossCamDir(int in_mapID)
    {
        if (m_BossCam != null)
        {
            return m_BossCam;
        }
        BossStageData bsdTemp = Singleton<XMLSingleton>.Instance.FindBossRegenList(in_mapID);
        if (bsdTemp == null)
        {
            return null;
        }

        m_BossCam = new BossCamDirection(bsdTemp.BRT_PrefabName);

        if (!m_BossCam.isCreated)
        {
            return null;
        }
        return m_BossCam;
    }

    /// <summary>
    /// Plays the boss start animation at normal time scale, waits for it to finish, then restores
    /// the chosen speed through updateTimeScale.
    /// </summary>
    public IEnumerator PlayBossStartCameraWork()
    {
        BossCamDirection bd = getBossCamDir(Global.DungeonIndex);
        if (bd != null)
        {
            if (bd.startAni != null && bd.startAni.animation != null)
            {
                Time.timeScale = default_TimeScale;
                bd.startAni.SetActive(true);
                bd.startAni.animation.Play();
                yield return StartCoroutine(Util.WaitForAnimation(bd.startAni.animation));
                bd.startAni.SetActive(false);
                updateTimeScale();
            }
        }
    }



    /// <summary>
    /// Boss dungeons wait until both the camera and the boss monster report ready; this call
    /// supplies the camera part. All other types go through normalDungeonStart.
    /// </summary>
    void DungeonStart(int in_dunIndex)
    {
        if (m_gDunType == Define.DungeonType.BOSS)
        {
            setBossReadyStart(BOSS_ANI_TYPE.CAM_READY);
        }
        else
        {
            StartCoroutine(normalDungeonStart(in_dunIndex));
        }
    }

    /// <summary>
    /// Outside test mode, waits for the camera rotation and then runs the tutorial check (normal
    /// dungeons only) before applying the speed step.
    /// </summary>
    IEnumerator normalDungeonStart(int in_dunIndex)
    {
        if (!m_bIs_TestMode)
        {
            yield return new WaitForSeconds(FocusCamera.CAMERA_ROTATION_TIME);

            //오직 일반 던전에만 동작한다.
            if (m_gDunType == Define.DungeonType.NORMAL)
            {
                StartCoroutine(NewTutorialManger.co_checkTutorial((uint)in_dunIndex, TutorialType.intoDungeon));
            }
        }
        SpeedController();
    }

    /// <summary>
    /// Boss intro. Camera following, the sky and player navigation are turned off while the start
    /// animation plays and the boss regen effect spawns at BOSS. When the animation ends, pet and
    /// player agents are turned back on and the player is sent toward the boss. Returning early
    /// leaves camera following and player navigation turned off.
    /// </summary>
    public IEnumerator bossDunStart(int in_dunIndex)
    {
        GameDebug.Log("Boss Cam start");
        FocusCamera.enabled = false;
        FocusCamera.setSkyActive(false);
        Player.GetComponent<NavMeshAgent>().enabled = false;

        BossCamDirection bossCamDir = getBossCamDir(in_dunIndex);
        if (bossCamDir == null)
        {
            yield break;
        }

        GameObject o = bossCamDir.startAni;
        if (o == null)
        {
            yield break;
        }
        if (bossCamDir.startAniCamera == null)
        {
            yield break;
        }

        GameDebug.Log(o.name);
        o.SetActive(true);

        Animation ani = o.transform.animation;
        GameDebug.Log("cam ani play Time.time" + Time.time);
        ani.Play();

        BossStageData bossStageData = Singleton<XMLSingleton>.Instance.FindBossRegenList(in_dunIndex);
        MonsterData monsterData = Singleton<XMLSingleton>.Instance.FindMonList(bossStageData.BRT_BOSS1);
        // The effect name is the boss model name plus "_Regeon". It is taken from the CDN loader
        // or from Resources under Effects/Boss/.
        string BossRegenName = monsterData.MT_Model + "_Regeon";
        GameObject BossRegenEffect = null;
        if (DunCallSample._VerCDN)
        {
            GameObject Regen = CDNLoadManager.CreateEffect(BossRegenName);
            BossRegenEffect = (GameObject)Instantiate(Regen);
        }
        else
        {
            UnityEngine.Object Regen = Resources.Load("Effects/Boss/" + BossRegenName);
            if (Regen != null)
            {
                BossRegenEffect = Instantiate(Regen) as GameObject;
            }
        }
        if (null != BossRegenEffect)
        {
            BossRegenEffect.transform.position = BOSS.transform.position;
            BossRegenEffect.transform.rotation = BOSS.transform.rotation;
            BossRegenEffect.transform.localScale = Vector3.one;
        }
        yield return StartCoroutine(Util.WaitForAnimation(ani));

        // Assumes every entry in Pets is a live object with a PETCTR.
        foreach (GameObject go in Pets)
        {
            go.GetComponent<PETCTR>().agent.enabled = true;
        }
        Player.GetComponent<NavMeshAgent>().enabled = true;
        Player.GetComponent<NavMeshAgent>().SetDestination(BOSS.transform.position);
        FocusCamera.enabled = true;
        o.SetActive(false);

        if (BOSS != null)
        {
            MonScript bossMon = BOSS.GetComponent<MonScript>();
            if (bossMon != null)
            {
                bossMon.setPlayerLookAt();
            }
        }

        FocusCamera.setStartPosRot();
        SpeedController();
    }

    /// <summary>
    /// Set once each. bossDunStart begins on whichever ready call arrives second.
    /// </summary>
    bool m_bIsBossMonAniReady = false;
    bool m_bIsBossCamAniReady = false;

    /// <summary>
    /// The boss camera sequence needs two readiness signals, in either order. If MON_READY arrives
    /// first, the CAM_READY from DungeonStart starts the intro, and the reverse works the same way.
    /// </summary>
    public void setBossReadyStart(BOSS_ANI_TYPE in_type)
    {
        switch (in_type)
        {
            case BOSS_ANI_TYPE.CAM_READY:
                m_bIsBossCamAniReady = true;
                break;
            case BOSS_ANI_TYPE.MON_READY:
                m_bIsBossMonAniReady = true;
                break;
        }
        if (m_bIsBossMonAniReady && m_bIsBossCamAniReady)
        {

            if (BOSS != null)
            {
                MonScript bossMon = BOSS.GetComponent<MonScript>();
                if (bossMon != null)
                {
                    bossMon.bossAniShow();
                }
            }

            StartCoroutine(bossDunStart(Global.DungeonIndex));
        }
    }

    /// <summary>
    /// Decrements Global.Continuous_Count on every Start, whether or not continuous mode is on. In
    /// continuous mode it then hides pause, shows the exit button, stops the auto button from
    /// taking touches and shows the remaining count.
    /// </summary>
    void counti_ModeProc()
    {
        Global.Continuous_Count--;

        if (!Global.isContinuousMode())
        {
            return;
        }

        if (Pause_Btn)
        {
            Pause_Btn.SetActive(false);
        }

        if (Conti_mode_exit_Btn)
        {
            Conti_mode_exit_Btn.SetActive(true);
        }

        if (AUTOBTN)
        {
            AUTOBTN.collider.enabled = false;
        }

        if (Conti_remainText)
        {
            Transform getvalName = Conti_remainText.transform.FindChild("Name");

            if (getvalName)
            {
                string str = string.Format("{0}: {1}", SmartLocalization.LanguageManager.Instance.GetTextValue("code.394"), Global.Continuous_Count);
                getvalName.GetComponent<UILabel>().text = str;
            }
        }
    }

    /// <summary>
    /// Does nothing outside continuous mode.
    /// </summary>
    public void set_Conti_remainTextActive(bool in_isActive)
    {
        if (!Global.isContinuousMode())
        {
            return;
        }

        if (Conti_remainText)
        {
            Conti_remainText.SetActive(in_isActive);
        }
    }

    /// <summary>
    /// Continuous-mode replay. GameOver is set so PlayTime stops treating the player as dead while
    /// the server re-entry is pending.
    /// </summary>
    void reStartCall()
    {
        GameDebug.Log("ResponseLogin.garmun_energy restart");
        conti_Restart();
        Global.Dungeon_Start = false;
        GameOver = true;
    }

    /// <summary>
    /// Each end button stops the music, restores normal time and hands a move type to
    /// DungeonResult. Hiding the button first keeps it from being pressed twice.
    /// </summary>
    public void GoVillage()
    {
        MoveBtn.SetActive(false);
        Singleton<SoundManager>.Instance.StopBGM();
        DUN_EXIT.b_GoVillage = false;

        Time.timeScale = default_TimeScale;
        DungeonResult(DUNGEON_MOVE_TYPE.GO_TO_VIL);
    }

    void SelectDungeon()
    {
        MoveBtn.SetActive(false);

        Singleton<SoundManager>.Instance.StopBGM();
        Time.timeScale = default_TimeScale;
        DungeonResult(DUNGEON_MOVE_TYPE.OTHER_DUN);
    }

    void Restart()
    {
        MoveBtn.SetActive(false);
        Singleton<SoundManager>.Instance.StopBGM();
        Time.timeScale = default_TimeScale;
        DungeonResult(DUNGEON_MOVE_TYPE.RESTART);
    }

    void conti_Restart()
    {
        Singleton<SoundManager>.Instance.StopBGM();
        Time.timeScale = default_TimeScale;
        DungeonResult(DUNGEON_MOVE_TYPE.CONTI_RESTART);
    }

    /// <summary>
    /// The three help buttons on the loss screen hide that panel before leaving.
    /// </summary>
    void TeamSTR()
    {
        looseMoveBtn.SetActive(false);
        Singleton<SoundManager>.Instance.StopBGM();
        Time.timeScale = default_TimeScale;
        DungeonResult(DUNGEON_MOVE_TYPE.TEAM_STR);
    }

    void EquipSTR()
    {
        looseMoveBtn.SetActive(false);
        Singleton<SoundManager>.Instance.StopBGM();
        Time.timeScale = default_TimeScale;
        DungeonResult(DUNGEON_MOVE_TYPE.EQUIP_STR);
    }

    void SkillSTR()
    {
        looseMoveBtn.SetActive(false);
        Singleton<SoundManager>.Instance.StopBGM();
        Time.timeScale = default_TimeScale;
        DungeonResult(DUNGEON_MOVE_TYPE.SKILL_STR);
    }

    /// <summary>
    /// Leaves the dungeon scene. It blocks touches with the box collider, saves the angry point,
    /// records the choice in gLastStart and loads the Loading scene, from an asset bundle in CDN
    /// mode or with LoadLevelAsync otherwise. Continuous restart is the exception: it sets no
    /// village target and lets ContiRestart load the scene after the server accepts re-entry.
    /// </summary>
    void DungeonResult(DUNGEON_MOVE_TYPE nResultMode)
    {
        bool Check = false;

        if (DungeonBoxCollider)
        {
            DungeonBoxCollider.SetActive(true);
        }

        ConfigManager.writeConfigFile(GainAngryPoint.ToString(), ConfigManager.CONFIG_LINE_DEFINE.ANGRY_POINT);
        gLastStart = Define.DUNGEON_START.NONE;

        //공용 함수
        DF_vilSet d_vilSet = () =>
        {
            EnterLoadPage.Loading_Number = Define.Loading_Scene.Loading_POPOVillage_Scene;
            WayPoint = 0;
            DunBuTime.setTimeScale(default_TimeScale);
            Check = true;
        };

        switch (nResultMode)
        {
            case DUNGEON_MOVE_TYPE.GO_TO_VIL:
            {
                d_vilSet();
                break;
            }
            case DUNGEON_MOVE_TYPE.OTHER_DUN:
            {
                d_vilSet();
                // Moving to another dungeon after a clear means the next dungeon; after a loss,
                // the previous one.
                gLastStart =
                    (b_isFinish == true) ? Define.DUNGEON_START.NEXT : Define.DUNGEON_START.BEFORE;
                break;
            }
            case DUNGEON_MOVE_TYPE.RESTART:
            {
                d_vilSet();
                gLastStart = Define.DUNGEON_START.RESTART;
                break;
            }
            case DUNGEON_MOVE_TYPE.CONTI_RESTART:
            {
                Time.timeScale = default_TimeScale;
                StartCoroutine(ContiRestart());
                break;
            }
            case DUNGEON_MOVE_TYPE.TEAM_STR:
            {
                d_vilSet();
                gLastStart = Define.DUNGEON_START.TEAM_STR;
                break;
            }
            case DUNGEON_MOVE_TYPE.EQUIP_STR:
            {
                d_vilSet();
                gLastStart = Define.DUNGEON_START.EQUIP_STR;
                break;
            }
            case DUNGEON_MOVE_TYPE.SKILL_STR:
            {
                d_vilSet();
                gLastStart = Define.DUNGEON_START.SKILL_STR;
                break;
            }
        }

        if (Check == true)
        {
            if (DunCallSample._VerCDN)
            {
                string url = string.Format("{0}/{1}", ServerInfoManager.Instance.PatchMapURL, "loading.asset");

                StartCoroutine(AssetbundleManager.downloadAssetBundle(url, "Loading"));
            }
            else
            {
                Application.LoadLevelAsync("Loading");
            }
            SocialFriendInit();
        }
    }

    /// <summary>
    /// Asks the server to re-enter the same dungeon with the current deck, friend and event buffs.
    /// On code 100 it subtracts the map's energy cost locally, updates feathers and quest state,
    /// and loads the dungeon scene again. Other codes show the bug message box, and a failed
    /// request does nothing.
    /// </summary>
    IEnumerator ContiRestart()
    {
        WWWForm form = new WWWForm();
        int mainDeck = Singleton<WorldData>.Instance.m_playerData.m_deckData.CurDeckNum;

        form.AddField("deck", mainDeck);
        form.AddField("friend", SocialFriendData.UserCode);
        form.AddField("dungeon_index", Global.DungeonIndex);
        form.AddField("gold_div", EventDungeon.gold_div);
        form.AddField("exp_div", EventDungeon.exp_div);
        form.AddField("speed_div", EventDungeon.speed_div);

        ResponseData r = new ResponseData();

        yield return StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.DUNGEON_DUNGEONIN, r, form));

        JSONNode node = r.node;
        int err = r.responseCode;

        if (r.isOK)
        {
            if (err == 100)
            {
                short useEnergy = Singleton<XMLSingleton>.Instance.FindWorldMapData(Global.DungeonIndex).MLT_UseEng;

                //퀘스트 수락한 경우
                if (node["quest_info"]["isClear"].AsShort == (ushort)Define.QUEST_CLEAR_CODE.Success)
                {
                    CompleteQuestData tempData;
                    tempData.QM_Index = node["quest_info"]["QM_Index"].AsShort;
                    tempData.QM_RewardKind = node["quest_info"]["QM_RewardKind"].AsInt;
                    tempData.QM_RewardCount = node["quest_info"]["QM_RewardCount"].AsInt;

                    EventQuest._CompleteQuestData = tempData;
                }

                int getFeather = node["feather_info"]["GetFeather"].AsInt;
                int totalFeather = node["feather_info"]["TotalFeather"].AsInt;

                Singleton<WorldData>.Instance.m_playerData.Feather = totalFeather;

                Singleton<WorldData>.Instance.m_playerData.Energy -= useEnergy;

                Debug.Log("ResponseLogin.garmun_energy : " + Singleton<WorldData>.Instance.m_playerData.Energy);

                EnterLoadPage.Loading_Number = Define.Loading_Scene.Loading_Dungeon_Scene;
                WayPoint = 0;
                Global.Dungeon_Reward = false;

                if (DunCallSample._VerCDN)
                {
                    string url = string.Format("{0}/{1}", ServerInfoManager.Instance.PatchMapURL, "loading.asset");

                    StartCoroutine(AssetbundleManager.downloadAssetBundle(url, "Loading"));
                }
                else
                {
                    Application.LoadLevelAsync("Loading");
                }
                SocialFriendInit();
            }
            else
            {
                MsgBox.showBugMsg(r.url, r.responseCode);
            }
        }
    }

    /// <summary>
    /// An empty config value gives 0. A non-numeric value makes int.Parse throw.
    /// </summary>
    void ReadAngryPoint()
    {
        string data = ConfigManager.get_ConfigFile(ConfigManager.CONFIG_LINE_DEFINE.ANGRY_POINT);
        GainAngryPoint = 0;
        if (!string.IsNullOrEmpty(data))
        {
            GainAngryPoint = int.Parse(data);
        }
    }
    #region 소셜스킬

    public void SocialFriendInit()
    {
        SocialFriendData.initData();
    }

    #endregion
    #region 길튜토리얼 LOCAL

    /// <summary>
    /// Restores a carried-over auto mode after 0.25 s. A saved half state (Half_Auto true) is reset
    /// to manual and toggled once, ending as half. A saved full state (Half_Auto false) gets
    /// Half_Auto true and is toggled once, ending as full auto again.
    /// </summary>
    IEnumerator StartAutoSetting()
    {
        yield return new WaitForSeconds(0.25f);
        if (Half_Auto)
        {
            DUNGEONAUTO = false;
            Half_Auto = true;
        }
        else
        {
            Half_Auto = true;
        }
        DungeonAutoOnOff();

    }
    #endregion

    #region play time

    /// <summary>
    /// Once-a-second check. Before game over it counts time or, when the player side is dead,
    /// starts the loss path for the dungeon type. After game over with Global.Dungeon_Reward set,
    /// it clears every buff and reports the clear once. Each pass restarts itself at the end, so
    /// the yield breaks above that point end the loop for good.
    /// </summary>
    IEnumerator PlayTime()
    {
        yield return new WaitForSeconds(1f);
        if (!GameOver)
        {
            if (!D_Player)
            {
                Playtime++;
            }
            else
            {
                // In the tutorial a death advances the tutorial instead of showing a result, and
                // the loop stops.
                if (isForceIgnoreUIByTutorial)
                {
                    NewTutorialManger.instance.Next();
                    yield break;
                }
                if (!Global.isContinuousMode())
                {
                    switch (m_gDunType)
                    {
                        case Define.DungeonType.BOSS:
                            // Boss dungeons show the exit popup instead of the lose screen.
                            if (BOSS_EXIT_POPUP.activeInHierarchy == false)
                            {
                                BOSS_EXIT_POPUP.SetActive(true);
                            }
                            break;
                        default:
                            // loseGame is started only while the end display is hidden; loseGame
                            // also guards itself with isShowReward.
                            if (END_Display.activeInHierarchy == false)
                            {
                                StartCoroutine(loseGame());
                            }
                            break;
                    }
                }
                else
                {
                    StartCoroutine(conti_die());
                }

                // Blind is shown and the auto effect turned off so the battle UI stops taking
                // input.
                if (Blind.activeInHierarchy == false)
                {
                    Blind.SetActive(true);
                    
                    if (AUTOBTN != null)
                    {
                        AUTOBTN.setEffActive(false);
                    }
                }
            }
        }
        else if (Global.Dungeon_Reward)
        {
            if (isShowReward)
            {
                Debug.Log("한번 떴음");
                yield break;
            }
            isShowReward = true;
            DUN_EXIT.NotEscape = true;
            // The reward flag is consumed here, so the clear is reported once.
            Global.Dungeon_Reward = false;

            if (P_CTR != null)
            {
                P_CTR.del_allBuff();
            }

            DF_crtDo d_func = (in_crt) =>
            {
                if (in_crt != null)
                {
                    in_crt.del_allBuff();
                }
            };

            petsForEach(d_func);
            if (AUTOBTN != null)
            {
                AUTOBTN.setEffActive(false);
            }
            Define.DUNGEON_MODE dungeonMode = Define.DUNGEON_MODE.NORMAL;
            int clearMode = (int)Define.DUNGEON_CLEAR_CODE.CLEAR;

            if (m_gDunType == Define.DungeonType.SECRET)
            {
                dungeonMode = Define.DUNGEON_MODE.SECRET;
                clearMode = (int)Define.DUNGEON_CLEAR_CODE.SECRET_CLEAR;
            }
            else if (m_gDunType == Define.DungeonType.BOSS)
            {
                clearMode = (int)Define.DUNGEON_BOSS_CLEAR_CODE.CLEAR;
            }
            else if (m_gDunType == Define.DungeonType.NORMAL)
            {
                NewTutorialManger.instance.Next();
            }

            switch (m_gDunType)
            {
                case Define.DungeonType.ALLIANCE_WAR:
                    DUN_EXIT.NotEscape = false;
                    DUN_EXIT.b_GoVillage = true;
                    StartCoroutine(GroupOutAPI(Define.AW_DUNGEON_CLEAR_CODE.CLEAR));
                    break;
                case Define.DungeonType.DAILY:
                    StartCoroutine(DailyOutAPI(Define.DAILY_DUNGEON_CLEAR_CODE.CLEAR));
                    break;
                default:
                    // Normal, secret and boss clears pass dunClearProc so the reply fills the
                    // result screen.
                    StartCoroutine(DungeonOutAPI(Global.DungeonIndex, clearMode, dungeonMode, dunClearProc));
                    break;
            }
        }

        StartCoroutine("PlayTime");
    }

    /// <summary>
    /// Continuous-mode death. Shows a message with no buttons, restores normal time, and after one
    /// second moves to the next run or the final restart.
    /// </summary>
    IEnumerator conti_die()
    {
        string msg = LanguageManager.Instance.GetTextValue("code.384");
        
        //돌아감
        MsgBox.show(msg
        , BtnType.None
        , string.Empty
        , null
        , string.Empty
        , string.Empty
        , null
        , string.Empty
        , string.Empty
        );
        Time.timeScale = default_TimeScale;
        yield return new WaitForSeconds(1f);
        conti_endProc();
    }

    /// <summary>
    /// Replays through the server while runs remain. On the last run it restarts through the
    /// village instead.
    /// </summary>
    void conti_endProc()
    {
        if (!Global.isContinuousLast())
        {
            reStartCall();
        }
        else
        {
            Restart();
        }
    }

    public void RewardDelay()
    {
        StartCoroutine(getReward());
    }

    IEnumerator daily_resultStart(RewardData[] in_arrRewardData)
    {
        Blind.SetActive(true);
        END_Display.SetActive(true);
        ResultUIShow(true);

        set_DailyReward(in_arrRewardData);
        yield return new WaitForSeconds(m_resWaitTime);
        TouchPopup.SetActive(true);
    }

    /// <summary>
    /// Shows the alliance war result with its gold and score, then shows the move buttons after
    /// m_resWaitTime.
    /// </summary>
    IEnumerator aw_resultStart(AssociationReward in_reward)
    {
        Blind.SetActive(true);
        END_Display.SetActive(true);
        ResultUIShow(true);

        setAWResGoldLabel(in_reward.gold);
        setAWResScoreLabel(in_reward.score);
        update_MoveBtnVisi(true, false);
        yield return new WaitForSeconds(m_resWaitTime);
        MoveBtn.SetActive(true);
    }

    /// <summary>
    /// Reports an alliance war result. Test mode shows a zero reward for a clear. On code 100 with
    /// a clear, it reads exp, gold and score when present, submits total_score to the leaderboard
    /// for the player's group type, and adds gold and score locally. The exp value is only
    /// displayed and logged. Other codes show the error buttons.
    /// </summary>
    IEnumerator GroupOutAPI(Define.AW_DUNGEON_CLEAR_CODE in_clear)
    {
        if (m_bIs_TestMode)
        {
            if (in_clear == Define.AW_DUNGEON_CLEAR_CODE.CLEAR)
            {
                AssociationReward reward =
                    new AssociationReward(0, 0, 0);

                GameDebug.Log("연합대전 획득경험치 : " + reward.exp);
                GameDebug.Log("연합대전 획득골드 : " + reward.gold);
                GameDebug.Log("연합대전 획득스코어 : " + reward.score);
                StartCoroutine(aw_resultStart(reward));
            }
            yield break;
        }
        if (!Caching.ready)
            yield return null;

        WWWForm form = new WWWForm();
        int mainDeck = Singleton<WorldData>.Instance.m_playerData.m_deckData.CurDeckNum;

        form.AddField("deck_no", mainDeck);
        form.AddField("result", (int)in_clear);
        form.AddField("area_index", EventAssociation.AsMapIndex);
        form.AddField("difficulty", EventAssociation.AsMapLevel);

        ResponseData r = new ResponseData();
        yield return StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.GROUP_GROUPOUT, r, form));
        JSONNode node = r.node;
        int err = r.responseCode;

        if (r.isOK)
        {
            if (err == 100)
            {
                if (in_clear == Define.AW_DUNGEON_CLEAR_CODE.CLEAR)
                {
                    int exp = 0;
                    int gold = 0;
                    int score = 0;

                    if (node != null)
                    {
                        if (node[Define.PROTOCOL_AW_REWARD.Exp] != null)
                        {
                            exp = node[Define.PROTOCOL_AW_REWARD.Exp].AsInt;
                        }
                        if (node[Define.PROTOCOL_AW_REWARD.Gold] != null)
                        {
                            gold = node[Define.PROTOCOL_AW_REWARD.Gold].AsInt;
                        }
                        if (node[Define.PROTOCOL_AW_REWARD.score] != null)
                        {
                            score = node[Define.PROTOCOL_AW_REWARD.score].AsInt;
                        }
                        switch (Singleton<WorldData>.Instance.m_playerData.GroupType)
                        {
                            case Define.Association_TYPE.Kingdom:
                                Singleton<GooglePlayServiceManager>.Instance.SubmitScore(GooglePlayServiceManager.LeaderBoardType.AL_ROYAL, node[Define.PROTOCOL_AW_REWARD.total_score].AsInt);
                                break;
                            case Define.Association_TYPE.Hunter:
                                Singleton<GooglePlayServiceManager>.Instance.SubmitScore(GooglePlayServiceManager.LeaderBoardType.AL_HUNTER, node[Define.PROTOCOL_AW_REWARD.total_score].AsInt);
                                break;
                            case Define.Association_TYPE.Devil:
                                Singleton<GooglePlayServiceManager>.Instance.SubmitScore(GooglePlayServiceManager.LeaderBoardType.AL_DAMON, node[Define.PROTOCOL_AW_REWARD.total_score].AsInt);
                                break;
                        }
                    }

                    AssociationReward reward =
                        new AssociationReward(exp, gold, score);

                    GameDebug.Log("연합대전 획득경험치 : " + reward.exp);
                    GameDebug.Log("연합대전 획득골드 : " + reward.gold);
                    GameDebug.Log("연합대전 획득스코어 : " + reward.score);

                    Singleton<WorldData>.Instance.m_playerData.Gold += reward.gold;
                    Singleton<WorldData>.Instance.m_playerData.GroupPoint += reward.score;

                    StartCoroutine(aw_resultStart(reward));
                }
            }
            else
            {
                errorBtnSet();
            }
        }
    }

    /// <summary>
    /// Shows the error layout only if the move buttons are not already showing, so a late error
    /// does not replace a finished result screen.
    /// </summary>
    void errorBtnSet()
    {
        if (!MoveBtn.activeInHierarchy)
        {
            update_MoveBtnVisi(false, true);
            END_Display.SetActive(true);
            MoveBtn.SetActive(true);
        }
    }

    /// <summary>
    /// Reports a normal, secret or boss result. Combo skill data is sent first. The tutorial map
    /// and test mode skip the server and finish locally. Boss runs post "result" to the boss URL;
    /// others post "clear_code" and the mode, and secret runs add the friend code and use the
    /// secret URL. After a successful request it updates tutorial gating and achievements and hands
    /// the parsed reply to in_func. A failed request shows the error buttons.
    /// </summary>
    IEnumerator DungeonOutAPI(int in_dunIndex, int in_clearCode, Define.DUNGEON_MODE in_mode, DelegateFunc_JSONNode in_func = null)
    {
        Singleton<WorldData>.Instance.m_playerData.m_comboSkillData.SendServer();

        if (in_dunIndex == CTutorialDungeonDefine.MAP_ID || m_bIs_TestMode)
        {
            GameDebug.Log("is tutorial Dungeon");
            setFinish();
            yield break;
        }

        GameDebug.Log("!@##" + in_clearCode);

        WWWForm form = new WWWForm();
        string strURL = string.Empty;
        int mainDeck = Singleton<WorldData>.Instance.m_playerData.m_deckData.CurDeckNum;

        if (m_gDunType == Define.DungeonType.BOSS)
        {
            strURL = netURL.DUNGEON_BOSS_DUNGEONOUT;

            form.AddField("result", in_clearCode);
            form.AddField("dungeon_index", in_dunIndex);
            form.AddField("deck", mainDeck);
            form.AddField("gold_div", EventDungeon.gold_div);
            form.AddField("exp_div", EventDungeon.exp_div);
            form.AddField("speed_div", EventDungeon.speed_div);
        }
        else
        {
            strURL = netURL.DUNGEON_DUNGEONOUT;

            form.AddField("clear_code", in_clearCode);
            form.AddField("dungeon_index", in_dunIndex);
            form.AddField("deck", mainDeck);
            form.AddField("dungeon_mode", (int)in_mode);
            form.AddField("gold_div", EventDungeon.gold_div);
            form.AddField("exp_div", EventDungeon.exp_div);
            form.AddField("speed_div", EventDungeon.speed_div);

            GameDebug.Log(in_clearCode);
            GameDebug.Log(in_dunIndex);
            GameDebug.Log(mainDeck);
            GameDebug.Log(in_mode);

            if (in_mode == Define.DUNGEON_MODE.SECRET)
            {
                form.AddField("friend_code", currentSecretDungeonUserCode);
                strURL = netURL.SECRETDUN_SECRETOUT;
            }
        }

        Singleton<SoundManager>.Instance.StopBGM();

        // Only the two clear codes count as a win here. Every other code plays the lose sound and
        // raises the death counters.
        if (in_clearCode == (int)Define.DUNGEON_CLEAR_CODE.SECRET_CLEAR || in_clearCode == (int)Define.DUNGEON_CLEAR_CODE.CLEAR)
        {
            Singleton<SoundManager>.Instance.PlayEffect(SOUND_DEFINE.Dungeon_end);
        }
        else
        {
            Singleton<WorldData>.Instance.m_playerData.DeathCnt++;
            Singleton<WorldData>.Instance.m_playerData.DeathAccept = false;

            Singleton<SoundManager>.Instance.PlayEffect(SOUND_DEFINE.Dungeon_Lose);
        }

        if (strURL == string.Empty)
        {
            Debug.LogError("strURL is null ");
            yield break;
        }

        Define.DUNGEON_CLEAR_CODE clearCode = (Define.DUNGEON_CLEAR_CODE)in_clearCode;

        // Boss codes are cast to this enum, so they reach the play log only where their numbers
        // match these cases.
        switch (clearCode)
        {
            case Define.DUNGEON_CLEAR_CODE.CLEAR:
            case Define.DUNGEON_CLEAR_CODE.SECRET_CLEAR:
                Singleton<DungeonPlayLog>.Instance.FinishLog(true);
                break;
            case Define.DUNGEON_CLEAR_CODE.FAILED:
            case Define.DUNGEON_CLEAR_CODE.SECRET_FAILED:
                Singleton<DungeonPlayLog>.Instance.FinishLog(false);
                break;
        }

        ResponseData r = new ResponseData();

        yield return StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(strURL, r, form));

        JSONNode node = r.node;

        if (r.isOK)
        {
            if (!NewTutorialManger.checkExitableDungeon(uint.Parse(Singleton<WorldData>.Instance.m_playerData.LastClearDunIndex.ToString())))
            {
                onlyVillageMode = true;
            }
            // Normal clears report the dungeon index; boss clears at or above the hard-mode index
            // add one to the hard-boss achievement.
            if ((int)in_mode == (int)Define.DUNGEON_MODE.NORMAL && in_clearCode == (int)Define.DUNGEON_CLEAR_CODE.CLEAR)
            {
                Singleton<GooglePlayServiceManager>.Instance.ClearDungeon(in_dunIndex);
            }
            else if (m_gDunType == Define.DungeonType.BOSS && in_clearCode == (int)Define.DUNGEON_CLEAR_CODE.CLEAR && in_dunIndex >= CTutorialDungeonDefine.BOSS_HARD_DONGEON_IDX)
            {
                //스테이지의 단위는 ... 10006부터는 보스하드 모드임
                Singleton<GooglePlayServiceManager>.Instance.IncrementAchievement(GooglePlayServiceManager.AchievementType.CLEAR_BOSS_HARD, 0);
            }
            if (in_func != null)
            {
                JSONNode data = JSONNode.Parse(r.wwwText);
                if (data != null)
                {
                    //퀘스트 수락한 경우
                    if (node["quest_info"] != null && node["quest_info"]["isClear"].AsShort == (ushort)Define.QUEST_CLEAR_CODE.Success)
                    {
                        CompleteQuestData com_data;
                        com_data.QM_Index = node["quest_info"]["QM_Index"].AsShort;
                        com_data.QM_RewardKind = node["quest_info"]["QM_RewardKind"].AsInt;
                        com_data.QM_RewardCount = node["quest_info"]["QM_RewardCount"].AsInt;

                        EventQuest._CompleteQuestData = com_data;
                    }

                    //리텐션 분석 
                    if (in_clearCode == (int)Define.DUNGEON_CLEAR_CODE.CLEAR)
                    {
                        RetentionManager.retention(RetentionManager.DUNOUT_NORMALDUNGEON, in_dunIndex.ToString());
                    }

                    in_func(data);
                }
                else
                {
                    Debug.LogError("함수는 있는데 파싱한 JSONNode에 문제가 있음");
                }
            }
        }
        else
        {
            errorBtnSet();
            yield break;
        }
    }
    /// <summary>
    /// Shows the result from the clear reply. In the tutorial dungeon it also finishes locally and
    /// sets the village as the loading target.
    /// </summary>
    void dunClearProc(JSONNode in_node)
    {
        StartCoroutine(resultStart(in_node));

        if (NewTutorialManger.IS_TUTORIAL_DUNGEON)
        {
            GameDebug.Log("is TutorialMode");
            setFinish();
        }
    }


    /// <summary>
    /// Local finish used when no server reply is processed. It advances clear progress by group and
    /// index (as in set_dunOutData) and makes the village the next loading target.
    /// </summary>
    void setFinish()
    {
        if (DungeonBoxCollider)
        {
            DungeonBoxCollider.SetActive(true);
        }

        if (m_gDunType == Define.DungeonType.NORMAL && m_gDunType == Define.DungeonType.NORMAL)
        {
            Singleton<WorldData>.Instance.m_playerData.NowDunIndex = Global.DungeonIndex;

            GameDebug.Log("클리어 던전 인덱스 : " + Global.DungeonIndex);

            WorldMapData nowDungoen = Singleton<XMLSingleton>.Instance.FindWorldMapData(Global.DungeonIndex);
            WorldMapData lastClearDungoen = Singleton<XMLSingleton>.Instance.FindWorldMapData(Singleton<WorldData>.Instance.m_playerData.LastClearDunIndex);
            if (nowDungoen.MLT_Group > lastClearDungoen.MLT_Group)
            {
                Singleton<WorldData>.Instance.m_playerData.LastClearDunIndex = nowDungoen.MLT_Index;
            }
            else if (nowDungoen.MLT_Group == lastClearDungoen.MLT_Group && nowDungoen.MLT_Index > lastClearDungoen.MLT_Index)
            {
                Singleton<WorldData>.Instance.m_playerData.LastClearDunIndex = nowDungoen.MLT_Index;
            }
        }
        EnterLoadPage.Loading_Number = Define.Loading_Scene.Loading_POPOVillage_Scene;        
    }

    IEnumerator GetRewardItem(int Num)
    {
        Debug.LogError("THIS FUNCTION IS OBSOLETED");
        yield break;
    }

    /// <summary>
    /// Appends one localized line per recognised option code: the text, the value and a newline.
    /// Code 17 adds only its text, and unlisted codes add nothing.
    /// </summary>
    void OptionLabelSetting(UILabel label, int option, float value)
    {
        switch (option)
        {
            case 5: label.text += SmartLocalization.LanguageManager.Instance.GetTextValue("code.296") + value + "\n"; break;
            case 6: label.text += SmartLocalization.LanguageManager.Instance.GetTextValue("code.297") + value + "\n"; break;
            case 8: label.text += SmartLocalization.LanguageManager.Instance.GetTextValue("code.295") + value + "\n"; break;
            case 10: label.text += SmartLocalization.LanguageManager.Instance.GetTextValue("code.301") + value + "\n"; break;
            case 11: label.text += SmartLocalization.LanguageManager.Instance.GetTextValue("code.299") + value + "\n"; break;
            case 12: label.text += SmartLocalization.LanguageManager.Instance.GetTextValue("code.298") + value + "\n"; break;
            case 17: label.text += SmartLocalization.LanguageManager.Instance.GetTextValue("code.293") + "\n"; break;
            case 18: label.text += SmartLocalization.LanguageManager.Instance.GetTextValue("code.294") + value + "\n"; break;
        }
    }


    /// <summary>
    /// Loads the map, then its way points, then its lightmaps. waypointSave needs the MapTemp that
    /// mapDataLoad sets.
    /// </summary>
    void MapLoad(string MapName, string lightmapName)
    {
        GameDebug.Log("MapName : " + MapName);
        mapDataLoad(MapName, lightmapName);
        waypointSave();
        lightMapLoad(lightmapName);

    }

    /// <summary>
    /// In the non-CDN path the first prefab becomes MapTemp. The second is loaded under the name
    /// passed as in_MapData, which both callers give as the lightmap name. A missing map prefab is
    /// logged and leaves MapTemp unchanged.
    /// </summary>
    void mapDataLoad(string in_MapName, string in_MapData)
    {
        if (DunCallSample._VerCDN)
        {
            MapTemp = CDNLoadManager.LoadFromMapPoint(in_MapName);
            GameObject Map = CDNLoadManager.LoadFromMap(in_MapData);
        }
        else
        {
            GameObject Map = Resources.Load(Define.PATH.MAP_DATA + in_MapName) as GameObject;
            if (Map != null)
            {
                GameObject em = (GameObject)Instantiate(Map, Map.transform.position, Map.transform.rotation);
                MapTemp = em;
            }
            else
            {
                Debug.LogError("Resources.Load failed in_MapName: " + in_MapName);
            }

            GameObject MapData = Resources.Load(Define.PATH.MAP_DATA + in_MapData) as GameObject;
            if (MapData != null)
            {
                GameObject mD = Instantiate(MapData, MapData.transform.position, MapData.transform.rotation) as GameObject;
            }
        }
    }

    /// <summary>
    /// Replaces the first i_LightMapTextureCnt entries of the current lightmap array and assigns
    /// the array back to LightmapSettings.lightmaps. In the Resources path the texture for index i
    /// is at LIGHT_MAP/name/name_COLORi, and the first missing texture ends the loop, leaving later
    /// entries as they were.
    /// </summary>
    void lightMapLoad(string in_lightMapName)
    {
        if (DunCallSample._VerCDN)
        {
            LightmapData[] _lightmaps = LightmapSettings.lightmaps;

            for (int i = 0, iLen = Define.Define.i_LightMapTextureCnt; i < iLen; i++)
            {
                LightmapData l_ligttmap = new LightmapData();
                l_ligttmap.lightmapFar = CDNLoadManager.LoadLightMapData(in_lightMapName, i);

                _lightmaps[i] = l_ligttmap;
            }

            LightmapSettings.lightmaps = _lightmaps;
        }
        else
        {
            LightmapData[] _lightmaps = LightmapSettings.lightmaps;

            for (int i = 0, iLen = Define.Define.i_LightMapTextureCnt; i < iLen; i++)
            {
                string strTxTName = string.Format("{0}/{1}/{1}_{2}{3}", Define.PATH.LIGHT_MAP, in_lightMapName, Define.PATH.LIGHT_MAP_COLOR, i);

                GameDebug.Log(strTxTName);
                UnityEngine.Object objTxt = Resources.Load(strTxTName);

                if (objTxt == null)
                {
                    GameDebug.Log(strTxTName + " data is can't load!!");
                    break;
                }
                LightmapData l_ligttmap = new LightmapData();
                l_ligttmap.lightmapFar = objTxt as Texture2D;

                _lightmaps[i] = l_ligttmap;
            }

            LightmapSettings.lightmaps = _lightmaps;
        }
    }

    /// <summary>
    /// Collects way point groups named WayPoint_Group1, WayPoint_Group2 and so on, stopping at the
    /// first missing number. Groups 1, 2 and 4 yield only 1 and 2. Without MapTemp, the name map or
    /// a WayPoint child, WAYPOINTS keeps its previous value.
    /// </summary>
    void waypointSave()
    {
        if (MapTemp == null)
        {
            Debug.LogError("MapTemp == null");
            return;
        }

        if (m_dic_WayName == null)
        {
            GameDebug.Log("m_dic_WayName == null");
            return;
        }
        Transform waypoint = MapTemp.transform.FindChild("WayPoint");

        if (waypoint == null)
        {
            GameDebug.Log("WayPoint is not exist in " + MapTemp.name);
            return;
        }

        List<Transform> wayList = new List<Transform>();

        int iTmpNum = 1;

        while (true)
        {
            Transform ways = waypoint.FindChild("WayPoint_Group" + iTmpNum);

            if (ways == null)
            {
                break;
            }

            wayList.Add(ways);

            iTmpNum++;
        }

        WAYPOINTS = wayList.ToArray();

    }

    //next position
    public static Transform findWayPointTrans()
    {
        // Returns the current group's child named after the character's battle position, so
        // position 2 looks up child "2". An index past the end is clamped to the last group.
        if (WAYPOINTS == null)
        {
            return null;
        }
        if (WAYPOINTS.Length == 0)
        {
            return null;
        }

        int arrPos = WayPoint;
        if (WayPoint >= WAYPOINTS.Length)
        {
            arrPos = Mathf.Max(0, WAYPOINTS.Length - 1);
        }

        Transform next = WAYPOINTS[arrPos].FindChild(DungeonInCharacter.Pos + string.Empty);

        return next;
    }

    public static Transform findWayPointGroupTrans()
    {
        // Returns the current group itself, with the same clamping as findWayPointTrans.
        if (WAYPOINTS == null)
        {
            return null;
        }
        if (WAYPOINTS.Length == 0)
        {
            return null;
        }

        int arrPos = WayPoint;

        if (arrPos >= WAYPOINTS.Length)
        {
            arrPos = Mathf.Max(0, WAYPOINTS.Length - 1);
        }

        return WAYPOINTS[arrPos];
    }

    public static Vector3 findWayPointPos()
    {
        // Vector3.zero stands for no way point, so callers cannot tell it apart from a real point
        // at the origin.
        Transform trans = findWayPointTrans();
        if (trans == null)
        {
            return Vector3.zero;
        }
        return trans.position;
    }

    /// <summary>
    /// No range check here; the lookup methods clamp out-of-range values.
    /// </summary>
    public static void setWayPoint(int in_val)
    {
        WayPoint = in_val;
    }

    /// <summary>
    /// Moves to the next group when one exists. With three groups: 0 → 1 returns true, 1 → 2
    /// returns true, and at 2 it stays and returns false. It always returns false in alliance war
    /// maps.
    /// </summary>
    public static bool updateWayPoint()
    {
        if (WAYPOINTS == null || m_gDunType == Define.DungeonType.ALLIANCE_WAR)
        {
            return false;
        }
        if ((WayPoint + 1) < WAYPOINTS.Length)
        {
            WayPoint++;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Turns the direction arrow toward the current way point group. The height difference is
    /// zeroed so the arrow only turns around the vertical axis. false hides the arrow.
    /// </summary>
    public void updateDir_Sig(bool in_isVisi = true)
    {
        if (DIR_SIGNAL == null)
        {
            return;
        }

        if (!in_isVisi)
        {
            if (DIR_SIGNAL.activeInHierarchy == true)
            {
                DIR_SIGNAL.SetActive(false);
            }
            return;
        }

        Transform next = findWayPointGroupTrans();
        if (next == null)
        {
            return;
        }

        Vector3 destPos = next.position - DIR_SIGNAL.transform.position;

        destPos.y = 0;

        Quaternion goalRotation = Quaternion.LookRotation(destPos);

        DIR_SIGNAL.transform.rotation = goalRotation;

        if (DIR_SIGNAL.activeInHierarchy == false)
        {
            DIR_SIGNAL.SetActive(true);
        }
    }

    void AW_MapLoad(string MapName, string lightMapName)
    {
        mapDataLoad(MapName, lightMapName);
        waypointSave();
        lightMapLoad(lightMapName);
    }

    /// <summary>
    /// Steps through the three auto states. Manual becomes half (sprite only; creature AUTO flags
    /// are left as they are). Half becomes full auto, setting every creature's AUTO and the camera
    /// auto view. Full auto becomes manual, clearing AUTO and stopping the player where it stands.
    /// </summary>
    void DungeonAutoOnOff()
    {
        bool flag = true;

        DF_crtDo in_AI_setFunc = null;

        bool enabled = DUNGEONAUTO;

        if (!enabled)
        {
            Half_Auto = true;
            DUNGEONAUTO = true;
            tuto_Btn_Auto.GetComponent<UISprite>().spriteName = "IC_Half_Auto";
        }
        else if (enabled == flag)
        {
            bool flag2 = Half_Auto;

            if (!flag2)
            {
                DUNGEONAUTO = false;
                Half_Auto = true;

                if (AUTOBTN != null)
                {
                    AUTOBTN.setEffActive(false);
                    tuto_Btn_Auto.GetComponent<UISprite>().spriteName = "IC_Non_Auto";
                }

                in_AI_setFunc = (in_crt) =>
                {
                    if (in_crt != null)
                    {
                        CreatureDun crtDun = in_crt.GetComponent<CreatureDun>();
                        if (crtDun != null)
                        {
                            crtDun.AUTO = false;
                        }
                    }
                };

                petsForEach(in_AI_setFunc);
                P_CTR.AUTO = false;
                // The current position becomes the destination so the player stops instead of
                // walking to an old target.
                P_CTR.pos = P_CTR.agent.transform.position;
                if (P_CTR.agent.enabled)
                {
                    P_CTR.setDestination(P_CTR.pos);
                }
            }
            else if (flag2 == flag)
            {
                DUNGEONAUTO = true;
                Half_Auto = false;

                if (AUTOBTN != null)
                {
                    // The auto effect only appears while the main UI is fully visible.
                    if(MAINUI.alpha == 1f)
                    {
                        AUTOBTN.setEffActive(true);
                    }
                    tuto_Btn_Auto.GetComponent<UISprite>().spriteName = "IC_Auto";
                }

                FocusCamera.currentView = MainCamera.fieldOfView * SetCameraView.m_fieldOfView;

                in_AI_setFunc = (in_crt) =>
                {
                    if (in_crt != null)
                    {
                        CreatureDun crtDun = in_crt.GetComponent<CreatureDun>();
                        if (crtDun != null)
                        {
                            crtDun.AUTO = true;
                        }
                    }
                };
                petsForEach(in_AI_setFunc);
                P_CTR.AUTO = true;
            }
        }
    }

    /// <summary>
    /// Flips Half_Auto and the half-mode button sprite. If auto was off, it also turns it on with
    /// the auto camera view and sets AUTO on the player and every pet.
    /// </summary>
    void DungeonHalfOnOff()
    {
        bool flag = true;
        DF_crtDo in_setFunc = null;
        bool inHalfMOde = Half_Auto;

        if (!inHalfMOde)
        {
            Half_Auto = true;
            Btn_HalfMode.GetComponent<UISprite>().spriteName = "Btn_SkillOn";
        }
        else if (inHalfMOde == flag)
        {
            Half_Auto = false;
            Btn_HalfMode.GetComponent<UISprite>().spriteName = "Btn_SkillOff";
        }

        if (DUNGEONAUTO != true)
        {
            DUNGEONAUTO = true;
            FocusCamera.currentView = MainCamera.fieldOfView * SetCameraView.m_fieldOfView;
            StartCoroutine(FocusCamera.AUTOMODE_VIEW_SETTING(Time.time));

            in_setFunc = (in_crt) =>
                {
                    if (in_crt != null)
                    {
                        CreatureDun crtDun = in_crt.GetComponent<CreatureDun>();
                        if (crtDun != null)
                        {
                            crtDun.AUTO = true;
                        }
                    }
                };

            petsForEach(in_setFunc);
            P_CTR.AUTO = true;
        }
    }

    /// <summary>
    /// Moves to the next speed step; SpeedController wraps it back to 1 past the limit.
    /// </summary>
    void DungeonSpeed()
    {
        DUNGEON_SPEED++;
        SpeedController();
    }

    public static int getDunSpeed()
    {
        return DUNGEON_SPEED;
    }

    /// <summary>
    /// Time scale for the current step: 1.2, 1.7 or 2.1. Any other step value gives 1.0.
    /// </summary>
    private float getTimeScale()
    {
        float rest = 1.0f;

        switch (DUNGEON_SPEED)
        {
            case 1:
                {
                    rest = FIRST_DungeonSpeed;
                    break;
                }
            case 2:
                {
                    rest = SECOND_DungeonSpeed;
                    break;
                }
            case 3:
                {
                    rest = THIRD_DungeonSpeed;
                    break;
                }
        }

        return rest;
    }

    /// <summary>
    /// Re-applies the chosen speed, for example after a cutscene ran at normal time.
    /// </summary>
    public static void updateTimeScale()
    {
        if (D_GLOBAL == null)
        {
            return;
        }
        float rtScale = D_GLOBAL.getTimeScale();
        DunBuTime.setTimeScale(rtScale);
    }


    /// <summary>
    /// Wraps the step first: without max speed, 3 goes back to 1; with it, 4 does. The scale and
    /// button look are then set per step. Without max speed, pressing repeatedly gives 1, 2, 1, 2
    /// and so on.
    /// </summary>
    public void SpeedController()
    {
        if (DUNGEON_SPEED >= (b_SpeedMaxEnable == true ? 4 : 3))
        {
            DUNGEON_SPEED = 1;
        }
        float rtScale = 1.0f;

        switch (DUNGEON_SPEED)
        {
            case 1:
                {
                    rtScale = FIRST_DungeonSpeed;
                    DungeonSpeedBTN.spriteName = FIRST_SPEED_SPRITE;
                    DungeonSpeedBTN.color = new Color(0.5f, 0.5f, 0.5f);
                    break;
                }
            case 2:
                {
                    rtScale = SECOND_DungeonSpeed;
                    DungeonSpeedBTN.spriteName = SECOND_SPEED_SPRITE;
                    DungeonSpeedBTN.color = new Color(1f, 1f, 1f);
                    break;
                }
            case 3:
                {
                    rtScale = THIRD_DungeonSpeed;
                    DungeonSpeedBTN.spriteName = THIRD_SPEED_SPRITE;
                    DungeonSpeedBTN.color = new Color(1f, 1f, 1f);
                    break;
                }
        }

        DunBuTime.setTimeScale(rtScale);
    }

    /// <summary>
    /// Shows the pressed-state sprite and text for false and the yellow sprite and other text for
    /// true.
    /// </summary>
    void AutoBtnValue(GameObject BTN ,bool value)
    {
        bool flag = true;

        bool Check = value;

        if (!Check)
        {
            BTN.GetComponent<UISprite>().spriteName = "Btn_Select";
            BTN.transform.FindChild("Auto_Value").GetComponent<UILabel>().text = SmartLocalization.LanguageManager.Instance.GetTextValue("code.386");

        }
        else if (Check == flag)
        {
            BTN.GetComponent<UISprite>().spriteName = "Btn_Yellow_Basic";
            BTN.transform.FindChild("Auto_Value").GetComponent<UILabel>().text = SmartLocalization.LanguageManager.Instance.GetTextValue("code.385");
        }
    }

    /// <summary>
    /// Animates the player's experience bar. It recurses about every 0.01 s until InTimer times
    /// out. The first call starts the timer. Later calls raise the bar toward the timer's progress
    /// while it is below expvalue, and at timeout set it to expvalue and reset the flags.
    /// </summary>
    IEnumerator ExpSlider(float expvalue)
    {

        UISlider expbar = P_CTR.transform.FindChild("ExpBar(Clone)").GetComponent<UISlider>();

        if (COOLTIME)
        {
            COOLTIME = false;
            S_START = true;

            InTimer.Begin(expvalue);
        }
        else if (S_START)
        {
            if (expbar.value < expvalue)
                expbar.value = InTimer.GetTimeProgressRate();

            if (InTimer.IsStarted() && InTimer.IsTimedOut())
            {
                S_START = false;
                COOLTIME = true;
                expbar.value = expvalue;
                InTimer.Stop();
            }
        }

        yield return new WaitForSeconds(0.01f);

        if (InTimer.IsTimedOut() != true)
        {
            yield return StartCoroutine(ExpSlider(expvalue));
        }
    }

    /// <summary>
    /// Same animation for any slider. Unlike ExpSlider it does not set COOLTIME back to true when
    /// it finishes.
    /// </summary>
    IEnumerator CreExpSlider(UISlider slider, float expvalue)
    {

        if (COOLTIME)
        {
            COOLTIME = false;
            S_START = true;

            InTimer.Begin(expvalue);
        }
        else if (S_START)
        {
            if (slider.value < expvalue)
                slider.value = InTimer.GetTimeProgressRate();

            if (InTimer.IsStarted() && InTimer.IsTimedOut())
            {
                S_START = false;
                slider.value = expvalue;
                InTimer.Stop();
            }
        }

        yield return new WaitForSeconds(0.01f);

        if (InTimer.IsTimedOut() != true)
        {
            yield return StartCoroutine(CreExpSlider(slider, expvalue));
        }
    }
    #endregion
    #region 던전 카메라

    /// <summary>
    /// State 1 zooms the main camera by the auto or manual amount from the current mode's base
    /// field of view. State 0 does nothing.
    /// </summary>
    public void DungeonDirect(int state)
    {
        if (state == 0)
        {
        }
        else if (state == 1)
        {
            float goalFOV = DUNGEONAUTO ? m_fAutoZoomAddVal : m_fNonAutoZoomAddVal;
            float originalFOV = getNowFOV();
            Util.camera_ZoomInOut(m_fZoomInOutTime, Time.time, this, MainCamera, goalFOV, originalFOV);
        }
    }

    /// <summary>
    /// Base field of view for the current mode, before the user's camera view setting is applied.
    /// </summary>
    public float getNowFOV()
    {
        float fNowFov = DUNGEONAUTO ? Define.CAMERA_FOV_VALUE.DUNGEON_AUTO : Define.CAMERA_FOV_VALUE.DUNGEON_NORMAL;

        return fNowFov;
    }

    /// <summary>
    /// Applies the mode's base field of view times the user's view multiplier.
    /// </summary>
    public void mainCam_updateFOV()
    {
        if (MainCamera != null)
        {
            float fNowFov = getNowFOV();
            MainCamera.fieldOfView = fNowFov * SetCameraView.m_fieldOfView;
        }
    }

    /// <summary>
    /// Scales the chosen speed by a factor. On step 2 (1.7) a rate of 0.5 gives 0.85.
    /// </summary>
    public static void setTimeScaleRate(float in_rate)
    {
        if (D_GLOBAL == null)
        {
            return;
        }
        float rtScale = D_GLOBAL.getTimeScale();
        rtScale *= in_rate;
        DunBuTime.setTimeScale(rtScale);
    }
    #endregion

    #region 몬스터 펫 관리

    /// <summary>
    /// Reuses the first null or destroyed slot before appending, so a pet's list index can change
    /// across runs.
    /// </summary>
    public static void add_pet(GameObject in_obj)
    {
        for (int i = 0; i < Pets.Count; i++)
        {
            GameObject targetObj = Pets[i];

            if (targetObj == null)
            {
                Pets[i] = in_obj;
                return;
            }
        }
        Pets.Add(in_obj);
    }

    /// <summary>
    /// Matches by instance ID and removes the first match. Null entries are skipped.
    /// </summary>
    public static void del_pet(GameObject in_obj)
    {
        GameObject delObj = Pets.Find(x => (x != null ? x.GetInstanceID() == in_obj.GetInstanceID() : false));

        if (delObj != null)
        {
            Pets.Remove(delObj);
        }
    }

    /// <summary>
    /// Clears targets that point at in_target on the other side. For a player or pet, monsters drop
    /// it. For a monster, pets and the player drop it. Other tags change nothing.
    /// </summary>
    public static void targetNull(GameObject in_target, string in_tag)
    {
        DelegateFunc_obj d_func_nullSet = (in_obj) =>
        {
            if (in_obj == null)
            {
                return;
            }
            CreatureBase crt = in_obj.GetComponent<CreatureBase>();

            if (crt.isTARGET_Same(in_target))
            {
                crt.setTARGET(null);
            }
        };

        DelegateFunc_list_Obj d_func_targetNull = (in_list) =>
        {
            foreach (GameObject o in in_list)
            {
                if (o == null)
                {
                    continue;
                }
                d_func_nullSet(o);
            }
        };


        switch (in_tag)
        {
            case "Player":
            case "Pet":
            {
                d_func_targetNull(Monsters);
                break;
            }
            case "Monster":
            {
                d_func_targetNull(Pets);
                d_func_nullSet(Player);
                break;
            }
        }
    }
    //던전의 끝

    public static void DungeonEnd()
    {
        // Starts the end sequence on the live instance.
        D_GLOBAL.dEnd();
    }

    public bool aw_isLastMon()
    {
        if (AllianceWarControl == null)
        {
            return false;
        }
        return AllianceWarControl.isLastMon();
    }

    /// <summary>
    /// Called as a monster fades out. In alliance war the last monster ends the dungeon. Elsewhere
    /// the boss ends it, except in boss dungeons, where nothing happens here. Any other monster
    /// only has targets on it cleared.
    /// </summary>
    public void monsterFadeOut(GameObject in_target)
    {
        if (m_gDunType == Define.DungeonType.ALLIANCE_WAR)
        {
            if (aw_isLastMon())
            {
                DungeonEnd();
            }
        }
        else if (in_target == BOSS)
        {
            if (m_gDunType != Define.DungeonType.BOSS)
            {
                DungeonEnd();
            }
        }
        else
        {
            TargettingInlt(in_target);
        }
    }

    /// <summary>
    /// The player also loses its lock-on when its target is the faded monster.
    /// </summary>
    void TargettingInlt(GameObject in_target)
    {
        if (P_CTR != null && P_CTR.isTARGET_Same(in_target))
        {
            P_CTR.setTARGET(null);
            P_CTR.LOCKON = false;
        }

        foreach (GameObject g in Pets)
        {
            if (g == null)
                continue;
            CreatureBase crt = g.GetComponent<CreatureBase>();

            if (crt.isTARGET_Same(in_target))
            {
                crt.setTARGET(null);
            }
        }
    }

    public static int getMonsgersCount()
    {
        if (Monsters == null)
        {
            return 0;
        }
        return Monsters.Count;
    }

    public static void clearMonsgers()
    {
        if (Monsters == null)
        {
            return;
        }
        Monsters.Clear();
    }

    /// <summary>
    /// Only the upper bound is checked; a negative index still reaches the list indexer.
    /// </summary>
    public static GameObject getMonster(int in_index)
    {
        if (Monsters == null)
        {
            return null;
        }
        if (in_index >= Monsters.Count)
        {
            return null;
        }

        return Monsters[in_index];

    }

    public static CreatureBase getMonCRT(int in_index)
    {
        GameObject selectMon = getMonster(in_index);

        if (selectMon == null)
        {
            return null;
        }

        CreatureBase selectMonCRT = selectMon.GetComponent<CreatureBase>();
        return selectMonCRT;
    }

    /// <summary>
    /// Null slots are skipped, but the callback can still get null when an object has no
    /// CreatureBase; the callbacks in this class check for that.
    /// </summary>
    public static void monstersForEach(DF_crtDo in_func)
    {
        if (Monsters == null || in_func == null)
        {
            return;
        }
        foreach (GameObject g in Monsters)
        {
            if (g == null)
                continue;
            CreatureBase crt = g.GetComponent<CreatureBase>();

            in_func(crt);
        }
    }

    public static void petsForEach(DF_crtDo in_func)
    {
        if (Pets == null || in_func == null)
        {
            return;
        }
        foreach (GameObject g in Pets)
        {
            if (g == null)
                continue;
            CreatureBase crt = g.GetComponent<CreatureBase>();

            in_func(crt);
        }
    }

    public static void addMonsters(GameObject in_obj)
    {
        if (Monsters == null)
        {
            return;
        }
        Monsters.Add(in_obj);
    }

    /// <summary>
    /// Removes the dead monster from the player's and every pet's target lists. Nothing happens
    /// without a CreatureBase on it or without a player and pet list.
    /// </summary>
    public void delTargetMon(GameObject in_target)
    {
        if (in_target == null)
        {
            return;
        }
        CreatureBase targetCRT = in_target.GetComponent<CreatureBase>();

        if (targetCRT == null)
        {
            return;
        }

        if (P_CTR == null || Pets == null)
        {
            return;
        }

        P_CTR.delTarget(targetCRT);

        DF_crtDo delFunc = (in_crt) =>
        {
            if (in_crt != null)
            {
                in_crt.delTarget(targetCRT);
            }
        };
        petsForEach(delFunc);
    }

    /// <summary>
    /// Handles a monster death. It adds angry points, drops the monster from the list and every
    /// target list, then checks for the end. In alliance war the controller decides whether it was
    /// one kill, a stage clear (next group) or a full clear (game over and end zoom). Elsewhere
    /// only the boss sets GameOver, and non-boss dungeons play the end zoom unless the player side
    /// is dead.
    /// </summary>
    public void MonsterDie(GameObject in_dieObj, float in_dieAniLen)
    {
        if (GainAngryPoint < ANG_MAX_POINT)
        {
            GainAngryPoint += ANG_POINT;
        }

        Monsters.Remove(in_dieObj);
        delTargetMon(in_dieObj);


        switch (m_gDunType)
        {
            case Define.DungeonType.ALLIANCE_WAR:
                {
                    if (AllianceWarControl != null)
                    {
                        MonScript mon = in_dieObj.GetComponent<MonScript>();

                        Define.AW_DIE_MON_TYPE dieType = AllianceWarControl.die_Mon(mon.bIs_Summoned);

                        switch (dieType)
                        {
                            case Define.AW_DIE_MON_TYPE.SINGLE_MON_DIE:
                                return;
                            case Define.AW_DIE_MON_TYPE.ALL_CLEAR:
                                GameOver = true;

                                StartCoroutine(GameEndPlay(in_dieAniLen));
                                break;
                            case Define.AW_DIE_MON_TYPE.STAGE_CLEAR:
                                aw_GroupMonAllDie();
                                break;
                        }
                    }
                    break;
                }
            default:
                {
                    if (in_dieObj == BOSS)
                    {
                        GameOver = true;
                        if (m_gDunType != Define.DungeonType.BOSS)
                        {
                            if (D_Player == false)
                            {
                                StartCoroutine(GameEndPlay(in_dieAniLen));
                            }
                        }
                    }
                    break;
                }
        }
    }

    /// <summary>
    /// Places the player and every pet at the given transform in idle, then turns each toward its
    /// way point.
    /// </summary>
    public void setPlayerPos(Transform in_trans)
    {
        if (in_trans == null)
        {
            return;
        }
        DF_SetPosRot d_setPosRot = (in_targetObj) =>
        {
            if (in_targetObj == null)
            {
                return;
            }

            CreatureBase crt = in_targetObj.GetComponent<CreatureBase>();
            if (crt != null)
            {
                crt.setPos_Idle(in_trans);
            }
            CreatureDun crt_d = in_targetObj.GetComponent<CreatureDun>();
            if (crt_d != null)
            {
                crt_d.updateRot_Way();
            }
        };

        d_setPosRot(Player);

        foreach (GameObject g in Pets)
        {
            d_setPosRot(g);
        }
    }
    /// <summary>
    /// End-of-battle effect. The camera targets the boss, the auto and speed buttons are disabled,
    /// time slows and the camera zooms in. After the death animation length, normal time is
    /// restored.
    /// </summary>
    IEnumerator GameEndPlay(float in_dieAniLen)
    {
        if (BOSS != null)
        {
            FocusCamera.setTarget(BOSS.transform);
        }

        if (AUTOBTN != null)
        {
            AUTOBTN.setBtnMessageEnable(false);
        }

        Transform trans_speedUI = LV_POS.transform.FindChild(Define.PATH.UI_SPEED);
        if (trans_speedUI != null)
        {
            trans_speedUI.GetComponent<UIButtonMessage>().enabled = false;
        }
        DunBuTime.setTimeScale(Define.TIME_SCALE_VAL.END_GAME_ZoomIn_timeScale);
        FocusCamera.ZoomSetting(Define.CAMERA_FOV_VALUE.DUNGEON_END_GAME_ZOOM_IN, END_GAME_ZoomIn_delayTime, null);
        yield return new WaitForSeconds(in_dieAniLen);
        DunBuTime.setTimeScale(default_TimeScale);
    }
    #endregion

    /// <summary>
    /// Starts the end sequence for the current dungeon.
    /// </summary>
    public void dEnd(int aniIdx = 0)
    {
        StartCoroutine(co_DungeonEnd(Global.DungeonIndex));
    }
    

    /// <summary>
    /// Boss dungeons first play the end camera animation with camera following off; without a
    /// camera direction the sequence stops there. Then all battle UI is hidden, the map collider is
    /// turned off, and the camera takes over the ending display from its current position.
    /// </summary>
    IEnumerator co_DungeonEnd(int in_dunIndex)
    {
        DunBuTime.setTimeScale(default_TimeScale);
        GameDebug.Log("dungeon start :" + Global.DungeonIndex);

        if (m_gDunType == Define.DungeonType.BOSS)
        {
            GameDebug.Log("wait");

            FocusCamera.enabled = false;

            BossCamDirection bossCamDir = getBossCamDir(in_dunIndex);

            if (bossCamDir == null)
            {
                yield break;
            }

            GameObject o = bossCamDir.endAni;
            GameDebug.Log(o.name);
            o.SetActive(true);

            Animation ani = o.transform.animation;
            GameDebug.Log("start");
            ani.Play();
            yield return StartCoroutine(Util.WaitForAnimation(ani));
            GameDebug.Log("finish");
            o.SetActive(false);

            FocusCamera.enabled = true;

            GameDebug.Log("end");

        }

        BossUIHP.SetActive(false);
        D_GLOBAL.Targeting_EFF.SetActive(false);
        P_CTR.set_UI_BAR_active(false);

        foreach (GameObject pet in Pets)
        {
            if (pet == null)
                continue;
            pet.GetComponent<PETCTR>().set_UI_BAR_active(false);
        }

        P_CTR.RunEFF.SetActive(false);

        if (MapTemp != null)
        {
            MapTemp.transform.collider.enabled = false;
        }
        MAINUI.gameObject.SetActive(false);
        if (DUNGEONAUTO)
        {
            if (AUTOBTN != null)
            {
                AUTOBTN.setEffActive(false);
            }
        }


        FocusCamera.NowPos = MainCamera.transform.localPosition;

        FocusCamera.EndingDisplayStart();
    }

    #region 튜토리얼 ----------------------------
    /// <summary>
    /// Tutorial switches for battle buttons. The three Force cases set the auto flags and then
    /// toggle once. ForceSetHalfAuto goes from off to half. ForceSetFullAuto goes from half to full
    /// auto. ForceSetNormalAttack goes from full auto to manual.
    /// </summary>
    public void controlTutorialButton(TT_StartCallType t)
    {
        switch (t)
        {
            case (TT_StartCallType.DisableAllBtn):
            {
                tuto_Btn_Auto.SetActive(false);
                tuto_Btn_GameSpeed.SetActive(false);
                tuto_Btn_Skill1.enabled = false;
                tuto_Btn_Skill2.enabled = false;
                tuto_Btn_SocialSkill.SetActive(false);
                if (Singleton <ComboSkillManager>.Instance.btn)
                {
                    Singleton<ComboSkillManager>.Instance.btn.GetComponent<UIButtonMessage>().enabled = false;
                }
                ConcentratedFireManager.instance.effToggleBtn.gameObject.SetActive(false);

                for (int i = 0; i < tuto_Btn_Skill.Length; i++)
                {
                    if (tuto_Btn_Skill[i] != null)
                    {
                        tuto_Btn_Skill[i].enabled = false;
                    }
                }
                break;
            }
            case (TT_StartCallType.EnableSkill1Btn):
            {
                tuto_Btn_Skill1.enabled = true;
                break;
            }
            case (TT_StartCallType.EnableSkill2Btn):
            {
                tuto_Btn_Skill2.enabled = true;
                break;
            }
            case (TT_StartCallType.EnableAllSkillBtn):
            {

                for (int i = 0; i < tuto_Btn_Skill.Length; i++)
                {
                    if (tuto_Btn_Skill[i] != null)
                    {
                        tuto_Btn_Skill[i].enabled = true;
                    }
                }
                break;
            }
            case (TT_StartCallType.DisableFriendCallBtn):
            {
                tuto_Btn_SocialSkill.SetActive(false);
                break;
            }
            case (TT_StartCallType.EnableAutoFightBtn):
            {
                tuto_Btn_Auto.SetActive(true);
                break;
            }
            case (TT_StartCallType.Enable2XBtn):
            {
                tuto_Btn_GameSpeed.SetActive(true);
                break;
            }
            case (TT_StartCallType.EnableFriendCallBtn):
            {
                tuto_Btn_SocialSkill.SetActive(true);
                break;
            }
            case (TT_StartCallType.DisableConcentratedFireButton):
            {
                ConcentratedFireManager.instance.effToggleBtn.gameObject.SetActive(false);
                break;
            }
            case (TT_StartCallType.EnableConcentratedFireButton):
            {
                ConcentratedFireManager.instance.effToggleBtn.gameObject.SetActive(true);
                break;
            }
            case (TT_StartCallType.DisableAutoBtn):
            {
                tuto_Btn_Auto.GetComponent<BoxCollider>().enabled = false;
                break;
            }
            case (TT_StartCallType.EnableAutoBtn):
            {
                tuto_Btn_Auto.SetActive(true);
                tuto_Btn_Auto.GetComponent<BoxCollider>().enabled = true;
                break;
            }
            case (TT_StartCallType.ForceSetHalfAuto):
            {
                DUNGEONAUTO = false;
                DungeonAutoOnOff();
                break;
            }
            case (TT_StartCallType.ForceSetFullAuto):
            {
                DUNGEONAUTO = true;
                Half_Auto = true;
                DungeonAutoOnOff();
                break;
            }
            case (TT_StartCallType.ForceSetNormalAttack):
            {
                DUNGEONAUTO = true;
                Half_Auto = false;
                DungeonAutoOnOff();
                break;
            }
        }
    }

    /// <summary>
    /// Forces the village-only result layout and hides the menu exit button.
    /// </summary>
    public void controlTutorialMode()
    {
        GameDebug.Log("controlTutorialMode");
        onlyVillageMode = true;
        tuto_Btn_Menu_exit.SetActive(false);
    }


    #endregion

    #region 공용
    /// <summary>
    /// True when the player or any pet is below the HP threshold. Without a player it returns
    /// false, even if pets qualify.
    /// </summary>
    public bool isSmallHP_MyTeam(float in_val)
    {
        if (P_CTR == null)
        {
            return false;
        }
        if (P_CTR.isSmall_HP_thanVal(in_val))
        {
            return true;
        }
        if (isSmallHP_Pets(in_val))
        {
            return true;
        }
        return false;
    }

    public bool isSmallHP_Pets(float in_val)
    {
        if (Pets == null)
        {
            return false;
        }

        int pLen = Pets.Count;
        for (int i = 0; i < pLen; i++)
        {
            GameObject obj = Pets[i];

            if (obj == null)
            {
                continue;
            }

            CreatureBase crt = obj.GetComponent<CreatureBase>();

            if (crt == null)
            {
                continue;
            }
            if (crt.isSmall_HP_thanVal(in_val))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// True when the player or any pet is below the MP threshold. Without a player it returns
    /// false.
    /// </summary>
    public bool isSmallMP_MyTeam(float in_val)
    {
        if (P_CTR == null)
        {
            return false;
        }
        if (P_CTR.isSmall_MP_thanVal(in_val))
        {
            return true;
        }
        if (isSmallMP_Pets(in_val))
        {
            return true;
        }
        return false;
    }

    public bool isSmallMP_Pets(float in_val)
    {
        if (Pets == null)
        {
            return false;
        }

        int pLen = Pets.Count;
        for (int i = 0; i < pLen; i++)
        {
            GameObject obj = Pets[i];

            if (obj == null)
            {
                continue;
            }

            CreatureBase crt = obj.GetComponent<CreatureBase>();

            if (crt == null)
            {
                continue;
            }
            if (crt.isSmall_MP_thanVal(in_val))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// True when the player or any pet is in a debuff state. Without a player it returns false.
    /// </summary>
    public bool isDebuffState_MyTeam()
    {
        if (P_CTR == null)
        {
            return false;
        }
        if (P_CTR.DEBUFF_STATE)
        {
            return true;
        }
        if (isDebuffState_Pets())
        {
            return true;
        }
        return false;
    }

    public bool isDebuffState_Pets()
    {
        if (Pets == null)
        {
            return false;
        }

        int pLen = Pets.Count;
        for (int i = 0; i < pLen; i++)
        {
            GameObject obj = Pets[i];

            if (obj == null)
            {
                continue;
            }

            CreatureBase crt = obj.GetComponent<CreatureBase>();

            if (crt == null)
            {
                continue;
            }
            if (crt.DEBUFF_STATE)
            {
                return true;
            }
        }

        return false;
    }
    #endregion

    public static int getBossNavRadius()
    {
        if (BOSS == null)
        {
            return 0;
        }

        // The radius is truncated, so 1.8 gives 1.
        int rtVal = (int)BOSS.GetComponent<NavMeshAgent>().radius;
        return rtVal;
    }

    public string getMapName()
    {
        string rtVal = "none map name";

        if (MapTemp == null)
        {
            return rtVal;
        }

        rtVal = MapTemp.name;

        return rtVal;
    }

    /// <summary>
    /// Going to the background opens the dungeon exit popup when one is available.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            UnityEngine.Debug.Log("go to Background");
            if (DUN_EXIT.Main != null)
            {
                DUN_EXIT.Main.POPUPVIEW();
            }
        }
        else
        {
            UnityEngine.Debug.Log("go to Foreground");
        }
    }

    /// <summary>
    /// Fills labels for result row in_val, which is battle position in_val + 1. It returns true for
    /// the character's position and false for pets. A level above the stored one flags a level-up
    /// and raises the stored level by one only: 10 reported as 12 becomes 11. An empty position
    /// leaves the outputs untouched, so the empty name makes crtSet hide the row.
    /// </summary>
    static bool getInData(int in_val, string in_userName, int in_LV, ref string out_name, ref bool out_is_LV_UP, ref string out_strIcon, ref int out_rank, ref bool out_isPlayer, ref int out_capa)
    {
        int petIndex = in_val + 1;
        if (DungeonInCharacter.Pos == petIndex)
        {//직업이면
            JobData jd = Singleton<WorldData>.Instance.m_playerData.m_charData.GetCurJobData().GetXmlData();

            out_name = in_userName;
            out_is_LV_UP = in_LV > DungeonInCharacter.Level ? true : false;
            if (out_is_LV_UP)
            {
                DungeonInCharacter.Level++;
            }

            if (jd != null)
            {
                out_strIcon = jd.icon;
                out_capa = jd.JT_Capa;
                out_rank = jd.JT_Value;
            }

            out_isPlayer = true;
            return true;
        }

        //펫이면
        out_isPlayer = false;
        BATTLE_POSITION now_pos = (BATTLE_POSITION)petIndex;
        PetItem pit = getPetItem(now_pos);

        if (pit != null)
        {
            PetData petd = Singleton<XMLSingleton>.Instance.FindPetList(pit.TableIndex);

            if (petd != null)
            {
                out_name = petd.Cre_Name;
                out_is_LV_UP = in_LV > pit.Level ? true : false;
                if (out_is_LV_UP)
                {
                    pit.Level++;
                }
                out_strIcon = petd.Cre_Icon;
                out_rank = petd.Cre_Value;
                out_capa = petd.Cre_Capa;
            }
        }
        return false;
    }

    private delegate void DF_vilSet();

    private delegate void DF_visi();

    private delegate void DF_SetPosRot(GameObject in_targetObj);

    private delegate int DF_parseInt(string in_val);

    private delegate void Delegate_func_int(int in_val);
    
    /// <summary>
    /// The end-screen choices handled by DungeonResult. Only CONTI_RESTART loads the scene through
    /// the server rather than through the village target.
    /// </summary>
    enum DUNGEON_MOVE_TYPE
    {
        GO_TO_VIL,
        OTHER_DUN,
        RESTART,
        CONTI_RESTART,
        TEAM_STR,
        EQUIP_STR,
        SKILL_STR
    }
}
