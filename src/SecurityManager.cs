/// <summary>
/// The asset bundle list's encryption: Util's, with the key first.
/// </summary>
public static class SecurityManager
{
	public static string Encrypt(string key, string text)
	{
		return Util.Encrypt(text, key);
	}

	public static string Decrypt(string key, string text)
	{
		return Util.Decrypt(text, key);
	}
}
