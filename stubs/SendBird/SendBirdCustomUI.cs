// Stand-in for the SendBird chat window: shows the connected channel's messages in its text list; the system list holds notices.
using System.Collections.Generic;
using UnityEngine;

public class SendBirdCustomUI : MonoBehaviour
{
	public MessageList textList;
	public MessageList systemList;

	void Awake()
	{
		if (textList == null) textList = NewList("TextList");
		if (systemList == null) systemList = NewList("SystemList");
	}

	MessageList NewList(string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = transform;
		return go.AddComponent<MessageList>();
	}

	void OnEnable() { SendBird.MessageReceived += textList.Add; }

	void OnDisable() { SendBird.MessageReceived -= textList.Add; }

	/// <summary>Lines of text shown in order.</summary>
	public class MessageList : MonoBehaviour
	{
		public List<string> lines = new List<string>();

		public void Add(string text) { lines.Add(text); }
	}
}
