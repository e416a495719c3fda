/// <summary>
/// Quest groups (QM_Group) that count toward the near-complete marker.
/// </summary>
public enum QuestClass : byte
{
	normal = 1,
	special,
}
