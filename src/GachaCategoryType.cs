/// <summary>
/// Gacha table categories (GT_Category) as the shop sets them: 1 and 2 draw creatures (items 9000
/// to 9002), 3 and 4 draw equipment (items 9100 to 9102).
/// </summary>
public enum GachaCategoryType
{
	CREATURE1 = 1,
	CREATURE2 = 2,
	ITEM1 = 3,
	ITEM2 = 4,
}
