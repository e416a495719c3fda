/// <summary>
/// Keys of the options the game keeps in PlayerPrefs, by name.
/// </summary>
public enum OPTION_DEFINE
{
	SHOP_ONEDAY_BANNER_DATETIME,
}
