/// <summary>
/// One friend of the friend list as the server sends it; Time is the signed seconds from now to
/// the last login, which the time sort orders by.
/// </summary>
public class FriendData
{
	public string ID;
	public int FriendCode;
	public int Rank;
	public int Job;
	public double Time;
	public string loginTime;
	public string heartTime;
	public int enable;
}
