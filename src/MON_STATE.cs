/// <summary>
/// Monster state; setSTATE takes it as an int.
/// </summary>
public enum MON_STATE
{
	Idle,
	Attack,
	Run,
	Dead,
	Hit,
}
