/// <summary>
/// Columns of the dungeon play log, written in this order.
/// </summary>
public enum DUNGEON_PLAY_LOG_TYPE
{
	POS,
	IDX,
	NOWHP,
	NOWMP,
	SUMATK,
	MINATK,
	MAXATK,
	SUMDAM,
	MINDAM,
	MAXDAM,
}
