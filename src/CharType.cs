/// <summary>
/// What a class row's button does; the values are the cases CharManagerWindow switches on.
/// </summary>
public enum CharType
{
	CREATE = 1,
	EVOLUTION = 2,
	STRENGHTEN = 3,
}
