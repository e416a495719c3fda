using UnityEngine;
using System.Collections;

/// <summary>
/// The test bots' connection: the game's own request with the bot's header, and no retry panel,
/// so a failure reaches the bot's check.
/// </summary>
public class SimpleNetConnect : Singleton<SimpleNetConnect>
{
	public IEnumerator nExecute(string url, ResponseData r, WWWForm form, Hashtable header)
	{
		return NetworkConnect.Request(url, r, form, header);
	}
}
