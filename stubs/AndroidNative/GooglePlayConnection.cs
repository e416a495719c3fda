// Stand-in for the Android Native plug-in's Google Play sign-in: there is no account here, so it stays signed out and every connect fails.
using System;

public class GooglePlayConnection : SA_Singleton<GooglePlayConnection>
{
	public static event Action<GooglePlayConnectionResult> ActionConnectionResultReceived = delegate { };
	public static event Action ActionPlayerDisconnected = delegate { };

	public static GPConnectionState State { get { return GPConnectionState.STATE_DISCONNECTED; } }

	public static GPConnectionState CheckState()
	{
		return State;
	}

	public void Connect()
	{
		ActionConnectionResultReceived(new GooglePlayConnectionResult { code = "SIGN_IN_REQUIRED" });
	}
}

public enum GPConnectionState
{
	STATE_DISCONNECTED,
	STATE_CONNECTED,
}

public class GooglePlayConnectionResult
{
	public string code;

	public bool IsSuccess { get { return false; } }
}
