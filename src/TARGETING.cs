/// <summary>
/// Skill effect targeting codes (SkillEffData.Target): 1 the caster, 3 the party in range, 7 the
/// party member with the lowest HP. These aim at the caster's own side.
/// </summary>
public enum TARGETING
{
	MINE = 1,
	PARTY = 3,
	HPLESS = 7,
}
