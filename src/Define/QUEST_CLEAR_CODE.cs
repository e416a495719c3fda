namespace Define {
	/// <summary>
	/// quest_info.isClear in the dungeon-out answer.
	/// </summary>
	public enum QUEST_CLEAR_CODE
	{
		Fail = 0,
		Success = 1,
	}
}
