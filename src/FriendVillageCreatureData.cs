/// <summary>
/// One village slot: type true shows the friend's character, false the pet numbered idx.
/// </summary>
public class FriendVillageCreatureData
{
	public bool type;

	public short idx;

	public int val;

	public int level;

	public FriendVillageCreatureData()
	{
	}
}
