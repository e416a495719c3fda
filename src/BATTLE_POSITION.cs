/// <summary>
/// Deck slot of a creature in the dungeon party; the number is the deck position (DECKPOS, 1 to 4)
/// and the waypoint child name.
/// </summary>
public enum BATTLE_POSITION
{
	NONE = 0,
	FIRST = 1,
	SECOND = 2,
	THIRD = 3,
	FOURTH = 4,
}
