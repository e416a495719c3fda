namespace Define {
	/// <summary>
	/// The hot time event kinds (EventID1/EventID2 of the login answer); 0 is no event.
	/// </summary>
	public enum eHotTimeType
	{
		NONE = 0,
		DUNGEON,
		ALLIANCEWAR,
	}
}
