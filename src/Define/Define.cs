/*
 * Holds game-wide constants and a few writable static settings in two classes with no logic of
 * their own. Define gathers layer names, effect and UI object names, tuning numbers, item IDs,
 * server base addresses and the dungeon layout sizes. PATH gathers object, resource and UI
 * hierarchy path strings. Most members are const or static readonly. However, repeatTime,
 * MAXDUNINDEX, MAXGROUP, MAXNORTHGROUP and the MANUAL_RESOLUTION pair are plain statics, so any
 * code can overwrite them and the new values are shared by the whole process.
 */
using UnityEngine;

namespace Define {
	public class Define{
		public static readonly string layer_MODEL_1 = "Model_Layer_1";
		public static readonly string layer_MODEL_2 = "Model_Layer_2";
		public static readonly string layer_WINDOW = "Window";
		public static readonly string layer_SYSTEM = "System";

		/// <summary>
		/// Plain static, not readonly, so it starts at 1 second but can be reassigned at runtime.
		/// </summary>
		public static float repeatTime = 1f;

		/// <summary>
		/// These are slash-separated, so the HP and MP bar names sit one level under the node that
		/// str_BAR names, while the boss bar name has no parent prefix.
		/// </summary>
		public static readonly string str_HP_BAR = "Bar/HPBAR";
		public static readonly string str_MP_BAR = "Bar/MPBAR";
		public static readonly string str_BOSS_UI_HP_BAR = "HPBAR";

		public static readonly string str_BAR = "Bar";

		/// <summary>
		/// A const is copied into each caller at compile time, whereas static readonly values are
		/// read at runtime, so changing a const only takes effect in code that is rebuilt.
		/// </summary>
		public const string str_Shadow = "EFF_Shadow01";//또또 트리거가 선언된 모델

		public static readonly string str_EFF_RUN_SMOKE = "Eff@RunSmoke";//뜀뛸대 나오는 연기.
		public static readonly string str_EFF_CHOICE = "EFF_Choice01";//타겟팅 원 이펙트
		public static readonly string str_Invisible = "Invisible";
		public static readonly string str_Range = "Range";
		public static readonly string str_BOSS = "BOSS";

		public static readonly string str_HP_MY_TEAM= "MYHP_Bar";

		public static readonly float F_BOT_DISP_Y_VAL = 0.1f;

		public static readonly float PROVOKE_DESTROY_TIME = 1f;

		public static readonly int StageGroup_MonCount = 4;
		public static readonly int StageGroupCount = 25;

		public static readonly int AMGroup_MonCount = 6;
		public static readonly int AMGroupCount = 5;
		/// <summary>
		/// These start at zero and are writable, so they read 0 until some code assigns them.
		/// </summary>
		public static int MAXDUNINDEX = 0;
		public static int MAXGROUP = 0;
		public static int MAXNORTHGROUP = 0;

		/// <summary>
		/// Each base address ends with a slash, so a relative path appended to it should not start
		/// with one.
		/// </summary>
		public static readonly string BASE_URL = "http://balancer-a.example/";
		public static readonly string BASE_URL_A = "http://balancer-b.example/";
		public static readonly string HOTFIX_URL = "http://203.0.113.10/";
		public static readonly string DEV_SERVER_URL = "http://203.0.113.11/";
		public static readonly string TEST_SERVER_URL = "http://203.0.113.12/";

		public static readonly string str_IMMUNE_SPRITE = "DU_STX_IMMUN";

		//유혹 당할 때 신경써야 해
		public static readonly int TEMPTATION_STOP_DIST_PLAYER = 25;
		public static readonly int TEMPTATION_STOP_DIST_CONTROL = 20;

		///질주 함수는 캐릭터 스피드 기준 몇배의 이속을 얻을 것인지(질주 안할때 몇배의 이속인지) 현재 2.5
		public static readonly float f_Dash_MulVal = 2.5f;
		//질주 함수는 공격 범위 몇을 더할것인지. 현재 60
		public static readonly int i_Dash_AttRan = 60;
		public static readonly int i_player_speed = 75;

		public static readonly int i_DontMoveAddDamage_AttRan = 90;
		public static readonly float f_Dist_AttRan_rate = 0.6f;

		public static readonly float i_Dist_withPos = 5f;
		public static readonly float f_DefaultUpdateTime = 0.1f;
		public static readonly string AW_MAP_MON_LOAD = "AW_MAP_MON_LOAD";

		//라이트맵 20개
		public static readonly int i_LightMapTextureCnt = 20;
		/// <summary>
		/// Ends with a colon, so it serves as a prefix that a stage value is appended to.
		/// </summary>
		public static readonly string str_AW_STAGE = "Stage:";

		public static readonly int MAX_HEART = 1500;

		//현재 난이도별 Dungeon 구조
		public static readonly int MAX_DUNGEON_GROUP = 8;
		public static readonly int MAX_DUNGEON_LIST = 8;

		public static readonly int MAX_DUNGEON_DIFFICULT = 3;
		/// <summary>
		/// Static field initializers run in textual order, so the two factors must stay declared
		/// above this line. If they moved below, this would read them as 0. With the values shown,
		/// 8 groups × 3 difficulties = 24 tabs.
		/// </summary>
		public static readonly int MAX_DUNGEON_CATEGORY_TAB = MAX_DUNGEON_GROUP * MAX_DUNGEON_DIFFICULT;      // 게임에서 사용할 전체 (MAX_DUNGEON_GROUP * MAX_DUNGEON_DIFFICULT)개의 Tab
		/// <summary>
		/// 24 tabs × 8 entries per list = 192 dungeons in total. This depends on the line above
		/// being initialized first.
		/// </summary>
		public static readonly int MAX_DUNGEON_COUNT = MAX_DUNGEON_CATEGORY_TAB * MAX_DUNGEON_LIST;	// 24개의 던전그룹 * 8개의 층을 계산하여 생성된 전체 Dungeon카운트

		/// <summary>
		/// Writable defaults of 1280 × 720, a 16:9 frame, that code may replace at runtime.
		/// </summary>
		public static int MANUAL_RESOLUTION_X = 1280;
		public static int MANUAL_RESOLUTION_Y = 720;

		public static readonly string LANG_KO = "ko";
		public static readonly string LANG_EN = "en";

		public static readonly int TrencendStone = 5003;
		public static readonly float TrencendTime = 3f;

		/// <summary>
		/// Item IDs are grouped by range: scrolls use 5101–5107, class stones 5201–5206, and skill
		/// stones 5301–5305.
		/// </summary>
		public static readonly int WarriorStone = 5201;
		public static readonly int HunterStone = 5202;
		public static readonly int MageStone = 5203;
		public static readonly int SoulWarriorStone = 5204;
		public static readonly int ScoutStone = 5205;
		public static readonly int PriestStone = 5206;

		public static readonly int OffSkillStone = 5301;
		public static readonly int DefSkillStone = 5302;
		public static readonly int TigSkillStone = 5303;
		public static readonly int RecSkillStone = 5304;
		public static readonly int WeaSkillStone = 5305;

		public static readonly int AttackScroll = 5101;
		public static readonly int AccScroll = 5102;
		public static readonly int AgiScroll = 5103;
		public static readonly int HpScroll = 5104;
		public static readonly int DefenseScroll = 5105;
		public static readonly int MpScroll = 5106;
		public static readonly int CriScroll = 5107;

		public static readonly int DayDungeonTicket = 9036;

		public static readonly int SECRET_DUN_KEY_ITEM_ID = 7003;
		public static readonly int BattleCoin = 8001;
		public static readonly int HEART_INDEX = 8101;

		public static readonly string refund_url_ko = "http://community.example/refund/56";
		public static readonly string refund_url_en = "http://community.example/refund/56";

		public static readonly int MAX_FEATHERSHOP_SLOT = 8;

		public static readonly float LOBBY_CHARACTER_SIZE = 1.6f;

		public const string _COLLECT_DUNGEON_LOG_ = "_COLECT_DUNGEON_LOG_";
	}


	/// <summary>
	/// Mixes const and static readonly strings. Both are accessed through the type name, never
	/// through an instance.
	/// </summary>
	public class PATH{

		public const string BOSS_ENCOUNT_PLAY_TEXT 		= "Text_Boss";
		public const string BOSS_ENCOUNT_PLAY_ROUND 	= "HightLine02";

		public const string AW_Ctrl						= "AllianceWarCtrl";
		public const string BR_Ctrl						= "BossRoomCtrl";

		public const string CoolTime_Manager			= "CoolTimeManager";
		public const string ConcentratedFire_Manager= "ConcentratedFireManger";
		public const string SkillRoutineManager		= "SkillRoutineManager";
		public const string SkillReservationManager	= "SkillReservationManager";

		public const string UI_BUFF = "BUFF";

		//Obj
		public const string OBJ_SUMMON_POS = "SUMMON_POS";

		public const string UI_EX_POSITION = "EX_POSITION";
		public static readonly string UI_SPEED = "MainUI/Speed";
		//전장 표시
		public static readonly string ANG_PLAY = "Ang_Start/Text_Ang";
		//스테이지 표시
		public static readonly string STAGE_PLAY = "Stage_Start/Text_Stage";
		/// <summary>
		/// Ends with a slash, so it is a folder prefix that a file name is appended to, as is
		/// MONS_PREFAB_PATH.
		/// </summary>
		public static readonly string MAP_DATA = "MAPS/";
		public static readonly string AW_MAP_NAME = "ALMAP";

		public static readonly string RES_EXP = "ResultUI/ExpBar";
		public static readonly string RES_EXP_VAL = "ResultUI/Exp/ExpValue";
		public static readonly string RES_GOLD_VAL = "ResultUI/Gold/GoldValue";
		public static readonly string RES_GOLD_VAL_AW = "ResultUI_AW/Gold/GoldValue";
		public static readonly string RES_SCORE_VAL_AW = "ResultUI_AW/Score/ScoreValue";

		public static readonly string LIGHT_MAP = "LightMap";
		/// <summary>
		/// Ends with a hyphen, so it is a prefix that needs a suffix appended before use.
		/// </summary>
		public static readonly string LIGHT_MAP_COLOR = "LightmapColor-";
		public const string MOVE_RESTART       = "Restart";
		public const string MOVE_NEXT_DUN      = "NextDungeon";
		public const string MOVE_GOTO_VIL      = "GoVillage";
		public const string MOVE_GOTO_VIL_CEN  ="GoVillageCenter";
		public const string MOVE_GOTO_VIL_LEFT = "GoVillageLeft";
		public const string MOVE_RESTART_RIGHT = "RestartRight";
		public const string LABEL_NEXT_DUN     = "NextDungeon/Child";

		public const string PATH_COOL_TIME_TEXT = "CoolTimeText";
		/// <summary>
		/// Starts with a slash, so it is a suffix to append to a parent path rather than a name on
		/// its own.
		/// </summary>
		public const string UI_COOL_TIME_BACK   = "/Back";
		public const string UI_MANA_SHORT       = "ManaShort";
		public const string MONS_PREFAB_PATH = "Monster/";

		public const string UI_BAR = "UI/Bar";

		//몹 밑에 hpbar
		public const string STATE_HP_BAR = "BG_ICON/HP_bar";

		public const string MONSTER_TARGET_RING = "EFF_Choice02";
		// 예약 순서
		public const string RESERVE_ORDER       = "ReserveText"; 
		public const string MOVE_SPRITE         = "MoveSprite";
		public const string RESERVE_IMAGE       = "ReserveImage";

		/// <summary>
		/// Every member is static, so an instance created through this constructor carries no data.
		/// </summary>
		public PATH(){}
	}
}
