/// <summary>
/// Feather shop tabs; the table's SHD_Index minus 1, in the order of the tab buttons.
/// </summary>
public enum FEATHERSHOP_TYPE
{
	CREATURE = 0,
	ITEM,
	GOLD,
	SOULSTONE,
}
