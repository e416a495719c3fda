/// <summary>
/// The game server's response codes.
/// </summary>
public enum HTTP_CLIENT_STATE
{
	OK_100 = 100,
}
