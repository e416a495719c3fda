namespace Define {
	/// <summary>
	/// The world map table's MLT_Kind: 1 normal dungeon, 2 boss stage, 3 northland dungeon.
	/// </summary>
	public enum MAP_KIND
	{
		NORMAL = 1,
		DUNGEON = NORMAL,
		BOSS = 2,
		NORTH_DUNGEON = 3,
	}
}
