namespace Define {
	/// <summary>
	/// The "result" a boss dungeon's out request sends.
	/// </summary>
	public enum DUNGEON_BOSS_CLEAR_CODE
	{
		FAILED = 0,
		CLEAR,
	}
}
