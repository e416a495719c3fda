/// <summary>
/// Side of the screen a tutorial character is loaded on.
/// </summary>
public enum LoadCharPosition
{
	left,
	right,
}
