/// <summary>
/// A creature's worked-out stats: the bonuses of its equipped items and the totals.
/// </summary>
public class GameAbility
{
	public float Item_HP;
	public float Item_MP;
	public float Item_minAtk;
	public float Item_maxAtk;
	public float Item_Def;
	public float Item_Cri;
	public float Item_Acc;
	public float Item_Agi;

	public float Total_HP;
	public float Total_MP;
	public float Total_minAtk;
	public float Total_maxAtk;
	public float Total_Def;
	public float Total_Cri;
	public float Total_Acc;
	public float Total_Agi;
	public float Total_AtkSpeed;
}
