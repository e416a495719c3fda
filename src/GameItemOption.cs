/// <summary>
/// An item's three option slots as shown: the text of each, its value and the tip.
/// </summary>
public class GameItemOption
{
	public string ItemOption_1 = string.Empty;
	public string ItemOption_2 = string.Empty;
	public string ItemOption_3 = string.Empty;
	public float ValueOption_1;
	public float ValueOption_2;
	public float ValueOption_3;
	public string ItemOption_Tip = string.Empty;
}
