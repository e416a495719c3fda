/// <summary>
/// Indexes the lobby animation lists: 0 the character clip, 1 the monster clip.
/// </summary>
public enum CREATURE_ANI_TYPE
{
	Char = 0,
	Monster = 1,
}
