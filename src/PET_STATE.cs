/// <summary>
/// Pet state; setSTATE takes it as an int.
/// </summary>
public enum PET_STATE
{
	Idle,
	Attack,
	Run,
	Dead,
	Hit,
}
