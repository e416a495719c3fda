// Stand-in for the SendBird chat service: channels and their messages are kept in memory, and a message sent on the joined channel comes back to that channel's listeners.
using System;
using System.Collections.Generic;

public static class SendBird
{
	private static readonly Dictionary<string, List<string>> channels = new Dictionary<string, List<string>>();
	private static string userName;
	private static string joined;
	private static bool connected;

	/// <summary>The listeners of the connected channel; each gets every message of it.</summary>
	public static event Action<string> MessageReceived = delegate { };

	public static void Init(string appId)
	{
	}

	public static void Login(string userId, string name)
	{
		userName = name;
	}

	public static void Join(string channelUrl)
	{
		joined = channelUrl;
		connected = false;
		if (!channels.ContainsKey(channelUrl)) channels[channelUrl] = new List<string>();
	}

	/// <summary>Connects to the joined channel and hands its last messages to the listeners.</summary>
	public static void Connect(int prevMessageLimit)
	{
		if (joined == null) return;
		connected = true;
		List<string> messages = channels[joined];
		for (int i = Math.Max(0, messages.Count - prevMessageLimit); i < messages.Count; i++)
			MessageReceived(messages[i]);
	}

	public static void Leave(string channelUrl)
	{
		if (joined != channelUrl) return;
		joined = null;
		connected = false;
	}

	/// <summary>Sends a message on the connected channel as the logged-in user.</summary>
	public static void SendMessage(string text)
	{
		if (!connected) return;
		string message = userName + " : " + text;
		channels[joined].Add(message);
		MessageReceived(message);
	}
}
