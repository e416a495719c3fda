// Stand-in for the security bridge plug-in the logo screen starts: there is no device protection service here, so starting it does nothing.
using UnityEngine;

public static class SecureProxyBridge
{
	public static void Initialize(MonoBehaviour owner)
	{
	}
}
