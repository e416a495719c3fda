/// <summary>
/// Build-time settings. These are the values the game runs under here: the Google Play market,
/// the ID and password login.
/// </summary>
public static class BuildDefine
{
	public static STORE_TYPE storeType = STORE_TYPE.GOOGLE_PLAY;
	public static LoginType BUILD_TYPE = LoginType.Normal;
	public static string BundleVersion = "1.0.0";
	public static string BuildTime = "local";
}
