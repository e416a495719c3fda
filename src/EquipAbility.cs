/// <summary>
/// Stat bonuses of one equipped item at its upgrade level.
/// </summary>
public class EquipAbility
{
	public float Equip_HP;
	public float Equip_MP;
	public float Equip_minAtk;
	public float Equip_maxAtk;
	public float Equip_Def;
	public float Equip_Cri;
	public float Equip_Acc;
	public float Equip_Agi;
}
