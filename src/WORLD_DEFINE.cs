public static class WORLD_DEFINE
{
	public const int MAX_DECK_KIND = 3;
	public const int MAX_DECK_COUNT = 4;

	// Energy regen
	public const float ENERGY_REGEN_DELAY = 300.0f;

	// Groupkey regen
	public const float GROUPKEY_REGEN_DELAY = 1800.0f;
	public const int MAX_GROUPKEY_COUNT = 5;

	// GoldBox regen
	public const float GOLDBOX_REGEN_DELAY = 3600.0f;
	public const int MAX_GOLDBOX_COUNT = 5;

	// 아이템 장착부위 구분
	public enum ITEM_EQUIP_POS
	{
		NONE = 0,
		CHARACTER = 1,
		CREATURE = 2,

		// Unequip: the equipped_position sent to the server, the Clean_ values of Define.EquipKindType
		ITEM_CLEAN_WEAPON = 11,
		ITEM_CLEAN_ARMOR = 22,
		ITEM_CLEAN_GEM = 33,
	}

	// Item strengthen steps
	public enum ITEM_STRENGTHEN
	{
		MIN = 0,
		MAX = 5,
	}

	// Item stacking (ItemData.overLap): A is held one by one, B stacks
	public enum ITEM_TYPE
	{
		A = 0,
		B = 1,
	}

	// Item value grade (ItemData.value)
	public enum ITEM_VALUE
	{
		DIVINE = 7,
	}

	// 아이템 장착타입 구분
	public enum ITEM_EQUIP_TYPE
	{
		WEAPON = 0,
		ARMOR,
		GEM,

		MAX
	}

	// 스킬 타입
	public enum SKILL_TYPE
	{
		PASSIVE = 0,
		SKILL1,
		SKILL2,

		MAX
	}

	public enum STORE_TYPE
	{
		GACHA = 1,			// 가챠
		BUFFITEM = 2,		// 버프 아이템
		ENERGY_GOLD = 3,	// 에너지 / 골드
		DIAMOND = 4,		// 다이아 구입
		PACKAGE = 5,		// 패키지

		/// <summary>
		/// Aliases the last value rather than one past it: values start at 1, so MAXCOUNT is 5, the
		/// number of store types.
		/// </summary>
		MAXCOUNT = PACKAGE,
	}
}
