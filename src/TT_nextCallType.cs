/// <summary>
/// What moves a tutorial on to its next step (table column TT_nextCall).
/// </summary>
public enum TT_nextCallType
{
	empty = 0,
	Touch_Arrow,
	DeadMon,
	WaitForSec,
}
