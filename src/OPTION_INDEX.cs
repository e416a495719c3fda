/// <summary>
/// Item option ids of the item table (ItemData.option1..3, bytes). Each id is its text code less
/// 292: code.293 min attack is 1, ..., code.301 critical is 9.
/// </summary>
public static class OPTION_INDEX
{
	public const byte VALUE_MINATK = 1;
	public const byte VALUE_MAXATK = 2;
	public const byte DEFENCE = 3;
	public const byte HP = 4;
	public const byte MP = 5;
	public const byte VALUE_RATE_HIT = 6;
	public const byte VALUE_EVATION = 7;
	public const byte VALUE_CRICTICAL = 9;
}
