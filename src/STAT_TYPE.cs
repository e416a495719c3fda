/// <summary>
/// Stat gauges. The number is the server's "part" and the "scroll" + number field, so the values
/// stay fixed; NONE and MAX are bounds, not gauges.
/// </summary>
public enum STAT_TYPE
{
	NONE = 0,
	HP,
	MP,
	ATK,
	DEF,
	CRI,
	AGI,
	ACC,
	MAX,
}
