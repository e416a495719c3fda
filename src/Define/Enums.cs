/*
 * Collects the game's shared enums for dungeons, items, creatures, skills, UI buttons, tutorials
 * and social features in one namespace. Most members take implicit values that count up from the
 * member before them, so inserting or reordering members shifts every later value. Members with
 * explicit numbers keep those numbers wherever they sit.
 */
namespace Define
{
	public enum ADVICE_TYPE
	{
		FORMATIONINFO = 0,		// 진형 효과
		FORMATIONSTR = 1,		// 진형 전투준비
		SERCETINFO = 2,			// 미개방던전
		DAYDUNGEON = 3,			// 데일리던전
		ASSOCIATION = 4,		// 길드필드 (레이드, 길드정보)
	}

	public enum ANGRY_TYPE
	{
		RED,
		BLUE,
	}

	public enum ATLAS_TYPE
	{
		CREATURE_ICON = 1,
		ITEM_ICON = 2,
	}

	public enum AW_DIE_MON_TYPE
	{
		SINGLE_MON_DIE = 0,
		STAGE_CLEAR,
		ALL_CLEAR,
	}

	public enum AW_DUNGEON_CLEAR_CODE
	{
		FAILED	= 0,
		CLEAR,
	}

	public enum AW_LEVEL
	{
		EASY = 0,
		NORMAL,
		HARD,
	}

	/// <summary>
	/// Counting starts at 1, so Compose is 2 and HighClassItem_Ten is 8; no member is 0, so
	/// default(Action_Type) has no name.
	/// </summary>
	public enum Action_Type
	{
		Adventure = 1,
		Compose,
		HighClassCreature,
		HighClassCreature_Ten,
		Evolution,
		Making,
		HighClassItem,
		HighClassItem_Ten,
	}

	public enum Association_TYPE
	{
		None = 0,
		Kingdom,
		Hunter,
		Devil,
	}

	public enum BOSS_DUN_CLEAR_CODE
	{
		BOSS_DUN_FAILED = 0,
		BOSS_DUN_CLEAR
	}

	/// <summary>
	/// Blank lines only group members for reading; values run on from None, so CreStrengthen is 1,
	/// ItemStrengthen 5 and SkillStrengthen 8.
	/// </summary>
	public enum BUTTONHELP_TYPE
	{
		None = 0,

		CreStrengthen,
		Evolution,
		Over,
		CreDisassemble,

		ItemStrengthen,
		ItemMake,
		ItemDisassemble,

		SkillStrengthen,
	}

	public enum BroadcastMessageType
	{
		NoticeMessage = 0,
		SystemMessage,
	}

	public enum BtnFil_Inven
	{
		FIL_NONE = 0,		// NONE 탭
		FIL_WEAPON,			// WEAPON 탭
		FIL_ARMOR,			// ARMOR 탭
		FIL_GEM,			// GEM 탭
		FIL_MATERIAL,		// MATERIAL 탭
		FIL_EQUIPALL		// 갖고있는 장비 탭
	}

	public enum BtnStatus
	{
		None = 0,
		Dungeon = 1,
		PVP = 2,
		Dungeon_Character = 3,
		PVP_Character = 4,
	}

	public enum ButtonEventType
	{
		RelaxButton = 0,		// press 되었다가 떼어졌을 때 발생
	}

	public enum CHAR_TYPE
	{
		hero = 0,
		pet = 1
	}

	public enum ChatType
	{
		ChatUserRoom = 0,
		ChatGroupRoom = 1,
	}

	public enum CreFilterKind
	{
		get = 0,
		Grade = 1,
		Level = 2,
		Strengthen = 3,
	}

	public enum Cre_Capa
	{
		None = 0,
		OFF,		// 오펜스
		DEF,		// 디펜스
		TIG,		// 테이크
		REC,		// 리커버
		WEA,		// 위크니스
	}

	public enum Cre_Status
	{
		None = 0,
		Dun_Character,
		Creature,
	}

	public enum DAILY_DUNGEON_CLEAR_CODE
	{
		FAILED = 0,
		CLEAR

	}

	/// <summary>
	/// ENTER, CLEAR and FAILED are 0 to 2; the two SECRET_ members have explicit values that do not
	/// continue that run.
	/// </summary>
	public enum DUNGEON_CLEAR_CODE
	{
		ENTER = 0,
		CLEAR,
		FAILED,
		SECRET_CLEAR = 6,
		SECRET_FAILED = 61,
	}

	public enum DUNGEON_MODE
	{
		NORMAL = 0,
		SECRET,
	}

	public enum DUNGEON_START
	{
		NONE		= 0,
		RESTART		= 1,
		NEXT		= 2,	// 다음 스테이지를 위한 뛰우기
		BEFORE		= 3,	// 이전 스테이지를 위한 뛰우기
		TEAM_STR	= 4,	// 팀정비에서 뛰우기(enterstate)
		EQUIP_STR	= 5,	// 장비정비에서 뛰우기
		SKILL_STR	= 6,	// 스킬정비에서 뛰우기(영혼석장착)
		PVP		= 7,
	}

	/// <summary>
	/// Starts at 1, so THIRD is 3, the same number as WORLD_DEFINE.MAX_DECK_KIND.
	/// </summary>
	public enum DeckKind
	{
		FIRST = 1,
		SECOND,
		THIRD
	}

	public enum DungeonInCheck
	{
		Possible = 0,
		Impossible_item,
		Impossible_cre,
	}

	public enum DungeonType
	{
		NORMAL = 0,
		BOSS = 1,
		SECRET,
		ALLIANCE_WAR,
		DAILY,
		PVP,
	}

	public enum EffPos
	{
		NONE,
		UI_BAR,
		HIT_DUMMY,
		BOTTOM,
		FIRE_POS,
	}

	public enum EmptyKind
	{
		None = 0,
		GoldEmpty,
		ItemEmpty,
		StrengthenAble,
	}

	public enum EquipKindType
	{
		None = 0,
		Weapon = 1,
		Armor = 2,
		Gem = 3,
		/// <summary>
		/// The Clean_ values equal WORLD_DEFINE.ITEM_EQUIP_POS ITEM_CLEAN_WEAPON, ITEM_CLEAN_ARMOR
		/// and ITEM_CLEAN_GEM, so a cast through int turns one into the other.
		/// </summary>
		Clean_Weapon = 11,
		Clean_Armor = 22,
		Clean_Gem = 33,
	}

	public enum FriendVisitType
	{
		None = 0,
		FriendUI = 1,
		ColosseunUI = 2,
	}

	public enum G_COOL_TIME_TYPE
	{
		MY_TEAM = 1,
		ENEMY_TEAM = 2,
	}

	public enum ITEM_STRENGTHEN_SPACE
	{
		Basic = 0,
		EquippedItem,
	}

	public enum ItemKindIndex
	{
		None = 0,
		All = 1,
		Gem = 2,
		Weapon = 3,
		Armor = 4,
		Material = 5,
		FormationUpgrade = 6,
		CharacterSoulStone = 7,
		SkillStone = 8,
		BuffPortion = 9,
		BattleItem = 10,
		BossKey = 11,
		SecretKey = 12,
		Gold = 13,
		GachaCreature = 14,
		GachaItem = 15,
		PurchaseGold = 16,
		PurchaseEnergy = 17,
		GoldBox = 18,
		rewardItem = 19,
		DiamondPakage = 20,			//Diamond package
		GachaGold = 21,				//gold
	}

	public enum ItemValue
	{
		Normal = 0,
		Unique,
		Ancient,
		Legend,
		Event,
	}

	public enum JobClass
	{
		None = 0,
		Warr,
		Hunt,
		Mage,
		SoulNight,
		Scout,
		Priest,
	}

	/// <summary>
	/// The value is the count of O letters minus one, so O is 0 and OOOOOOO is 6.
	/// </summary>
	public enum JobGrade
	{
		O = 0,
		OO,
		OOO,
		OOOO,
		OOOOO,
		OOOOOO,
		OOOOOOO,
	}

	public enum Loading_Scene
	{
		Loading_None = 0,
		Loading_CharacterCreate_Scene,
		Loading_POPOVillage_Scene,
		Loading_Dungeon_Scene,
		Loading_Colosseum_Scene,
	}

	public enum MON_ATTRI
	{
		NONE = 0,
		NORMAL_DUN_BOSS = 1,
		BOSS_DUN_BOSS = 2,
		EVENT = 3,
		WORLD_BOSS = 4,
		MAP_OBJ = 5,
		ELITE_MON = 6,
	}

	public enum ORDER_KIND
	{
		ORDER_KIND_Item = 0,
		ORDER_KIND_Job = 1,
		ORDER_KIND_Pet = 2,
	}

	/// <summary>
	/// Guardian slots take 1 to 6 and Showdown slots 7 to 10, and 0 means no position.
	/// </summary>
	public enum PET_POSITION
	{
		PET_POSITION_None = 0,
		PET_POSITION_Guardian1 = 1,
		PET_POSITION_Guardian2 = 2,
		PET_POSITION_Guardian3 = 3,
		PET_POSITION_Guardian4 = 4,
		PET_POSITION_Guardian5 = 5,
		PET_POSITION_Guardian6 = 6,
		PET_POSITION_Showdown1 = 7,
		PET_POSITION_Showdown2 = 8,
		PET_POSITION_Showdown3 = 9,
		PET_POSITION_Showdown4 = 10,
	}

	public enum SCENE_TYPE
	{
		 VILLAGE = 0,
		 DUNGEON,
	}

	public enum SKILL_HANDLE
	{
		 NONE		= 0,

		 MY_HP_UNDER_VAL = 1,
		 OUR_TEAM_HP_UNDER_VAL = 2,
		 OUR_TEAM_DEBUFF = 3,
		 MON_BUFF = 4,

		 OUR_HEALER_HP_UNDER_HALF_WITH_UNDER_ATT = 10,
	}

	public enum SKILL_TYPE
	{
		SK_1 = 0,
		SK_2,
		SK_3,
		SK_P,
		SK_COMBO,
		/// <summary>
		/// SK_MAX is 5, the count of the members before it, so it can size an array indexed by
		/// them.
		/// </summary>
		SK_MAX
	}

	public enum SetRankPosType
	{
		GetGacha =0,
		ActionCreature,
	}

	/// <summary>
	/// The members from 7000 to 7005 follow the same order as the JobClass members from Warr to
	/// Priest.
	/// </summary>
	public enum SocialSkill_Kind
	{
		None = 0,
		WarrSkill = 7000,
		HuntSkill = 7001,
		MageSkill = 7002,
		SoulNightSkill = 7003,
		ScoutSkill = 7004,
		PriestSkill = 7005,
	}

	public enum SystemMessageRewardType
	{
		Reward_Item = 0,
		Reward_Creature,
	}

	public enum TUTORIAL_INDEX
	{
		BEFORE_DUNGEON_BATTLE = 1000,
		INTO_DUNGEON_BATTLE,
		MEET_BOSS,
		/// <summary>
		/// Set explicitly to 1004 after MEET_BOSS at 1002, so no member has the value 1003.
		/// </summary>
		INTO_DUNGEON_BATTLE_2 = 1004,
	}

	public enum TUTORIAL_TYPE
	{
		NONE = 0,
		FLOW,
		DUNGEON_CLEAR,
		BUTTON_CLICKED
	}

	/// <summary>
	/// SUCCESS is 0, so a default or unset TrySuccess reads as SUCCESS.
	/// </summary>
	public enum TrySuccess
	{
		SUCCESS =0,
		FAILED,
	}

	public enum TryType
	{
		CreStrengthen =0,
		CreEvolution,
		CreOver,
	}

	public enum UIButtonFunction
	{
		None = 0,
		Strengthen,
		Evolution,
		Over,
		DungeonReset,
	}

	/// <summary>
	/// Starts at 1, so Gold is 2 and Energy is 3; no member is 0.
	/// </summary>
	public enum UnitKind
	{
		Diamond =1,
		Gold,
		Energy,
	}

	public enum myFriendSort
	{
		None = 0,
		Rank,
		Time,
	}
} // end of namespace
