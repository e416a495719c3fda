/// <summary>
/// Plain data holders with no logic: RankData is one ranking row, and BattleUserData keeps one
/// user's look, identity, combat stats and equipment indexes in static fields.
/// </summary>
public class RankData {
	
	public string Name;
	public int Level;
	public int Score;
	public int Rank;
	public int UserCode;
}

/// <summary>
/// Every member is static, so a single copy is shared process-wide and any code may overwrite it.
/// </summary>
public class BattleUserData {
	// 캐릭터 정보
	public static int CharSex;
	public static int CharFace;
	public static int CharHair;
	
	// 유저 정보
	public static string CharName;
	public static string JOB;
	public static int Level;
	public static int PVP_Position;

	// 유저의 기본 정보
	public static int HP;
	public static int MP;
	public static int ATK;
	public static float DEF;
	public static float CRI;
	public static float DOD;
	public static float ACC;

	public static uint RHandWepIndex;
	public static uint ArmorIndex;
	public static uint CustomIndex;
	public static uint StrengthenWeapon;
	public static uint StrengthenArmor;

}
