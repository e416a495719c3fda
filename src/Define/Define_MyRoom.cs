/*
 * Groups fixed strings and numbers into small classes in the Define namespace: tag names, shader
 * names, protocol key names, sound and state ids, camera and time-scale values, distances and
 * other tuning numbers. No class here holds changing state or runs code, and other code reads the
 * values by class and member name. Members declared const are copied into calling code when it is
 * compiled, so a changed const only reaches other assemblies once they are rebuilt. Members
 * declared static readonly are read from the class at run time, but unlike const members they
 * cannot be used as switch case labels.
 */
using UnityEngine;



namespace Define
{
    public class Range
    {
        public const string RangeTargetName = "RangeTarget";
    }

    /// <summary>
    /// WAYPOINT to WAYPOINT_4 hold the digit strings "1" to "4", while each LOAD_PLAYER_n holds a
    /// name ending in the same number n.
    /// </summary>
    public class MAP_PATH
    {
        public const string WAYPOINT = "1";
        public const string WAYPOINT_2 = "2";
        public const string WAYPOINT_3 = "3";
        public const string WAYPOINT_4 = "4";

		public const string LOAD_PLAYER_1 = "LoadPlayer_1";
		public const string LOAD_PLAYER_2 = "LoadPlayer_2";
		public const string LOAD_PLAYER_3 = "LoadPlayer_3";
		public const string LOAD_PLAYER_4 = "LoadPlayer_4";
    }

	public class WAYPOINT
	{
		public const float FAR_DIST_CHECK = 150.0f;
		public const float NEAR_DIST_CHECK = 2.0f;
	}

    /// <summary>
    /// Diffuse, Mobile/Diffuse and Transparent/Diffuse are names of Unity built-in shaders; HIDE
    /// differs from CDNDiffuse only by its _AlphaTest suffix.
    /// </summary>
    public class SHADER_PATH
    {
        public static readonly string HIDE = "Crazy Nitroxen/Mobile/LowCoast/MatCap_Diffuse_Rim(unlit)_AlphaTest";
        public static readonly string Diffuse = "Diffuse";
        public static readonly string AngShder = "Toony Colors Pro/Outline/OneDirLight/Bumped Rim";

		public static readonly string MobileDiffuse = "Mobile/Diffuse";
		public static readonly string LightMapAlpha = "LightMap/Alpha";
		public static readonly string TransparentDiffuse = "Transparent/Diffuse";

		public static readonly string CDNDiffuse = "Crazy Nitroxen/Mobile/LowCoast/MatCap_Diffuse_Rim(unlit)";
		public static readonly string CDNTwoSide = "Crazy Nitroxen/Mobile/LowCoast/MatCap_Diffuse_Rim_TwoSide(unlit)";
    }

    public class COLOR_PROPERTY
    {
        public const string TINT_COLOR = "_TintColor";
		
    }

    /// <summary>
    /// PVP_MY_TEAM has the same value as TAG_PET, and PVP_ENEMY_TEAM the same as TAG_MONSTER, so
    /// comparing a tag string cannot tell which of the paired constants was meant.
    /// </summary>
    public class TAG
    {
        public const string PVP_MY_TEAM		= "Pet";
        public const string PVP_ENEMY_TEAM	= "Monster";

        public const string TAG_PLAYER		= "Player";
        public const string TAG_MONSTER		= "Monster";
        public const string TAG_PET			= "Pet";
        public const string TAG_SOCIAL_PLAYER	= "Friend";

        public static readonly string BOSS = "BOSS";
        public static readonly string GUI = "GUI";
    }


    /// <summary>
    /// Each member holds its own name as the key string, except Gold, whose value is "money".
    /// </summary>
    public class PROTOCOL_AW_REWARD
    {
        public static readonly string Exp = "Exp";
        public static readonly string Gold = "money";
        public static readonly string score = "score";
        public static readonly string total_score = "total_score";
    }

    /// <summary>
    /// Member names count items from 0 while the key strings count from 1, for example ITEM0_COUNT
    /// is "reward_item1amount".
    /// </summary>
    public class PROTOCOL_DAILY_REWARD
    {
        public const string ITEM0_XMLIDX = "reward_item1index";
        public const string ITEM1_XMLIDX = "reward_item2index";
        public const string ITEM0_DATAIDX = "reward1_DataIndex";
        public const string ITEM1_DATAIDX = "reward2_DataIndex";
        public const string ITEM0_COUNT = "reward_item1amount";
        public const string ITEM1_COUNT = "reward_item2amount";
    }


    public class SKILL
    {
        public const float f_Handler_UnderVal = 0.7f;
        
        public const string SKILL_1 = "SK1";
        public const string SKILL_2 = "SK2";
        public const string SKILL_COMBO = "SK_COMBO";

        public const float f_add_att_default = 1.0f;
        public const float f_dec_att_default = 1.0f;

    }

    public class FILE_LOAD
    {
        public const string NO_DATA_NAME = "0";
    }

    /// <summary>
    /// Ids are not contiguous: ID_NONE is 0, and 1 and 13 are not defined.
    /// </summary>
    public class SOUND
    {
        public static readonly int ID_NONE = 0;
        public static readonly int ID_RN = 2;
        public static readonly int ID_AK1 = 3;
        public static readonly int ID_AK2 = 4;
        public static readonly int ID_SK1 = 5;
        public static readonly int ID_SK2 = 6;
        public static readonly int ID_SK3 = 7;
        public static readonly int ID_HT = 8;
        public static readonly int ID_DI = 9;
        public static readonly int ID_ST = 10;
        public static readonly int ID_POSE = 11;
        public static readonly int ID_CA = 12;
        public static readonly int ID_PASSIVE = 14;
    }

    public class LABEL_TYPE
    {
        public static readonly int HIT_BY_ENEMY = 0;
        public static readonly int HIT_BY_MY_TEAM = 1;
        public static readonly int HP_HEAL = 2;
        public static readonly int MP_HEAL = 3;
    }

    public class CoolTime
    {
        public const float f_GlobalBG = 0.6f;
        public const float f_normalBG = 0.3f;


        public const string BackName = "Back";
    }

    public static class CONST_VALUE
    {
        public static readonly int MaxJob = 4;
        public static readonly int MaxDungeonPlayers = 5;
    }

    /// <summary>
    /// DEFAULT_SPEED is 1 and the two higher steps are 3 and 4, so no constant here has the value
    /// 2.
    /// </summary>
    public class DungeonSpeed
    {
        public const int DEFAULT_SPEED = 1;
        public const int FIRST_OVER_VALUE = 3;
        public const int SECOND_OVER_VALUE = 4;
    }

    /// <summary>
    /// Has no access modifier, so it is internal and visible only inside its own assembly; the
    /// states run from 1 to 11, with no state 0.
    /// </summary>
    class CREATURE_STATE
    {
        public static readonly int IDLE = 1;
        public static readonly int RUN = 2;
        public static readonly int ATTACK1 = 3;
        public static readonly int ATTACK2 = 4;
        public static readonly int SKILL1 = 5;
        public static readonly int SKILL2 = 6;
        public static readonly int SPECIAL_ATTACK = 7;
        public static readonly int HIT = 8;
        public static readonly int DEAD = 9;
        public static readonly int STUN = 10;
        public static readonly int WIN = 11;
    }
    
    /// <summary>
    /// DUNGEON_NORMAL and DUNGEON_AUTO are both 27.0, so code reading either gets the same value
    /// until one of them is changed.
    /// </summary>
    public class CAMERA_FOV_VALUE
    {
        public const float DUNGEON_NORMAL           = 27.0f;
        public const float DUNGEON_AUTO             = 27.0f;
        public const float DUNGEON_END_GAME_ZOOM_IN = 15.0f;
        public const float PVP_NORMAL = 24.0f;
    }

    public class TIME_SCALE_VAL
    {
        public const float END_GAME_ZoomIn_timeScale = 0.6f;
        public const float Focus_EndTimeScale = 0.8f;
    }

    public class CREATURE_CONST
    {
        public const float PET_FOLLOW_DIST = 5.0f;
		public const float PET_PLAYER_DIST_MAX = 200.0f;
		public const float PET_FAR_FOLLOW_MUL_SPEED = 1.5f;
    }

    public class SK_RESERVE
    {
        public const int SK_COUNT = 5;
        public const float IconScale = 0.7f;
    }

	public class AGENT_VAL
	{
		public const float f_player_run_radius   = 0.1f;
		public const float f_mon_run_radius      = 0.1f;
		public const float f_mon_die_radius      = 0.1f;
		public const float f_default_att_radius  = 16.0f;
	}

    /// <summary>
    /// Holds two numbers separated by a slash in a single string rather than as two numeric values.
    /// </summary>
    public class UI_VAL
    {
        public const string str_default_Dungeon_UI_Pos = "30/0";
    }
}
