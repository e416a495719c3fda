/// <summary>
/// Auto-battle groups of skill options, tried in this order by the creatures' auto functions.
/// </summary>
public enum SKILL_CATEGORY
{
	NONE,
	HealSkill,
	StateCure,
	MPHealSkill,
	StateUP,
	DebuffSkill,
	HPDamageSkill,
	MPDamageSkill,
}
