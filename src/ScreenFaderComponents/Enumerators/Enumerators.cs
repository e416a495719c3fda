namespace ScreenFaderComponents.Enumerators
{
/// <summary>
/// Denotes the fade-in/out step
/// </summary>
	public enum FadeDirection
	{
		In,
		Out
	}
	/// <summary>
	/// Shares In and Out with FadeDirection at values 0 and 1; Stop is 2.
	/// </summary>
	public enum FadeState
	{
		In,
		Out,
		Stop,
		InEnd,
		OutEnd
	}
}
