using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// The game server connection. Every request posts its form to baseUrl + path with the session
/// header; the answer is {"response_code": code, "response_message": data}, and data becomes
/// ResponseData.node. A request that fails shows BlockPannel's message and waits there until the
/// player retries (the same request is sent again) or gives up (the game ends).
/// </summary>
public class NetworkConnect : Singleton<NetworkConnect>
{
	/// <summary>
	/// The number is the one saved in the config and shown as "Txt_ServerN".
	/// </summary>
	public enum SERVER_NAME
	{
		NONE = 0,
		Master,
		Challenger,
	}

	private enum RETRY_STATE
	{
		WAIT,
		RETRY,
		CRASH,
	}

	public static string baseUrl = Define.Define.BASE_URL;
	public static SERVER_NAME ServerIdx = SERVER_NAME.NONE;

	public static string connectUrl
	{
		get { return baseUrl; }
	}

	/// <summary>
	/// UserCode and Token, set at login and sent with every later request.
	/// </summary>
	public Hashtable _Header = new Hashtable();

	private RETRY_STATE m_retryState = RETRY_STATE.WAIT;

	/// <summary>
	/// Keeps the choice under the config key that Login reads at the next start.
	/// </summary>
	public static void SetServer(int idx)
	{
		ServerIdx = (SERVER_NAME)idx;
		PlayerPrefs.SetInt(ConfigManager.CONFIG_LINE_DEFINE.ServerIndex.ToString(), idx);
	}

	public IEnumerator nExecute(string url, ResponseData r, WWWForm form = null, bool isShowBlock = true)
	{
		do
		{
			if (isShowBlock)
			{
				BlockPannel.ShowBlock(true);
			}
			yield return StartCoroutine(Request(url, r, form, _Header));
			if (isShowBlock)
			{
				BlockPannel.ShowBlock(false);
			}

			// Without a panel to answer there is no one to ask, so the failure goes to the caller.
			if (r.isOK || BlockPannel.instance == null)
			{
				yield break;
			}

			m_retryState = RETRY_STATE.WAIT;
			BlockPannel.showMessage(r.wwwText);
			while (m_retryState == RETRY_STATE.WAIT)
			{
				yield return null;
			}
		} while (m_retryState == RETRY_STATE.RETRY);
	}

	public void Retry()
	{
		m_retryState = RETRY_STATE.RETRY;
	}

	public void Crash()
	{
		m_retryState = RETRY_STATE.CRASH;
		Application.Quit();
	}

	/// <summary>
	/// One request, shared with the bots' SimpleNetConnect. On a failed request isOK stays false
	/// and wwwText holds the error.
	/// </summary>
	public static IEnumerator Request(string url, ResponseData r, WWWForm form, Hashtable header)
	{
		r.url = baseUrl + url;
		r.isOK = false;
		if (form == null)
		{
			form = new WWWForm();
		}

		Dictionary<string, string> headers = new Dictionary<string, string>();
		if (header != null)
		{
			foreach (DictionaryEntry h in header)
			{
				headers[h.Key.ToString()] = h.Value.ToString();
			}
		}

		WWW www = new WWW(r.url, form.data, headers);
		yield return www;

		if (!string.IsNullOrEmpty(www.error))
		{
			GameUtils.GameDebug.Log(r.url + " error : " + www.error);
			r.wwwText = www.error;
			yield break;
		}

		r.wwwText = www.text;
		JSONNode root = JSON.Parse(www.text);
		r.responseCode = root["response_code"].AsInt;
		r.node = root["response_message"];
		r.isOK = true;
	}
}
