/// <summary>
/// What a lobby toast announces.
/// </summary>
public enum TOAST_TYPE
{
	COMBO_SKILL_UNLOCK = 0,
	PET_MAX_LEVEL,
}
