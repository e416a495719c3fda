/// <summary>
/// The hero taken into the dungeon: deck position, job, level, skill and equipment upgrades and
/// total stats, set before the dungeon scene loads and read by Player.
/// </summary>
public static class DungeonInCharacter
{
	public static int Pos;
	public static int Job;
	public static int Level;

	public static int SK1_Stren;
	public static int SK2_Stren;
	public static int SK_P_Stren;

	public static int EquipWeapon;
	public static int EquipArmor;
	public static int StrengthenWeapon;
	public static int StrengthenArmor;

	public static float Total_HP;
	public static float Total_MP;
	public static float Total_minATK;
	public static float Total_maxATK;
	public static float Total_DEF;
	public static float Total_CRI;
	public static float Total_AGI;
	public static float Total_ACC;
}
