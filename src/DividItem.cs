/// <summary>
/// The creature the dividing popup was opened for (its server data index).
/// </summary>
public class DividItem
{
	public static int DividIndex;
}
