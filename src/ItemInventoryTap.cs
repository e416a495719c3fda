/// <summary>
/// The tab the item inventory shows: every item, equipment only, or materials only.
/// </summary>
public enum ItemInventoryTap
{
	Tap_All = 0,
	Tap_Equip,
	Tap_Material,
}
