/// <summary>
/// The text shown for a response code the screen has no message of its own for.
/// </summary>
public static class ResponseCode
{
	public static string getMessage(int code)
	{
		return string.Format("Error : {0}", code);
	}
}
