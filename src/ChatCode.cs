using System.Collections;
using UnityEngine;

/// <summary>
/// Asks the server which chat channel the player belongs in and moves the chat there.
/// </summary>
public class ChatCode
{
	/// <summary>
	/// Sends the channel the chat is in; when the answer names another one, the chat joins that
	/// one instead. Any other answer leaves the chat where it is.
	/// </summary>
	public static IEnumerator GetUserChannel()
	{
		WWWForm form = new WWWForm();
		form.AddField("channel", ChatChannelInput.channelUrl);

		ResponseData r = new ResponseData();
		yield return Singleton<NetworkConnect>.Instance.StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.CHAT_GETUESRCHANNEL, r, form, false));

		if (r.isOK && r.responseCode == 100 && r.node["channel"] != null)
		{
			string channel = (string)r.node["channel"];
			if (channel != string.Empty && channel != ChatChannelInput.channelUrl)
			{
				ChatChannelInput.channelUrl = channel;
				SendBird.Join(channel);
				SendBird.Connect(50);
			}
		}
	}
}
