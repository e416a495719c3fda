/// <summary>
/// Shared state of the boss directing: test mode (direct with the main camera) and whether the
/// rolling shot has been reached.
/// </summary>
public class dirctGlobal : Singleton<dirctGlobal>
{
	public bool b_test = false;
	public static bool b_roll = false;
}
