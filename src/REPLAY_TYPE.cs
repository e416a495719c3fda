/// <summary>
/// Dungeon replay buttons: none, a single normal run, five or ten runs in a row.
/// </summary>
public enum REPLAY_TYPE
{
	None,
	Normal,
	Five_Replay,
	Ten_Replay,
}
