/// <summary>
/// A friend's village as the visit answer gives it: name, village level, the friend's character
/// and colosseum rank, and the four team slots.
/// </summary>
public struct FriendVillageData
{
	public string FriendName;
	public int FriendVillage_Level;
	public int FriendVillage_Character_Voc;
	public int FriendVillage_Character_Value;
	public int FriendVillage_Character_Level;
	public int FriendVillage_Colosseum_Rank;
	public FriendVillageCreatureData[] CreatureList;
}
