/// <summary>
/// How a build signs in: with ID and password, or with the Google Play account.
/// </summary>
public enum LoginType
{
	Normal = 0,
	GoogleLogin,
}
