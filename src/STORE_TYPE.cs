/// <summary>
/// The market a build is made for; the number goes to the server as "Market".
/// </summary>
public enum STORE_TYPE
{
	NONE = 0,
	GOOGLE_PLAY,
	NAVER_NSTORE,
	MAX,
}
