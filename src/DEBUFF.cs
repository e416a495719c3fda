/// <summary>
/// Debuffs a creature carries in m_listDebuff.
/// </summary>
public enum DEBUFF
{
	Poison,
	Bleed,
	ElectricShock,
	MPD_Damage,
	Stun,
	DontMove,
	Sleep,
	Freeze,
	Slowly,
	KnockBack,
	AttSpeedDown,
	Blind,
	Harden,
	Fear,
	Temp,
	NonHPHeal,
	NonMPHeal,
	AttDown,
	Silence,
	Instant_Dead,
	CriDown,
	DefDown,
}
