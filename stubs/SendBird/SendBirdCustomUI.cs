// Stand-in for the SendBird chat window: shows the connected channel's messages in its text list; the system list holds notices; what is typed into its input field is sent on the channel.
using System.Collections.Generic;
using UnityEngine;

public class SendBirdCustomUI : MonoBehaviour
{
	public MessageList textList;
	public MessageList systemList;
	public UIInput inputField;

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

	/// <summary>Sends what is typed as a message on the connected channel and empties the field.</summary>
	public void OnClickSend()
	{
		if (inputField == null || string.IsNullOrEmpty(inputField.value)) return;
		SendBird.SendMessage(inputField.value);
		inputField.value = string.Empty;
	}

	/// <summary>Lines of text shown in order, one a line on the list's label when it has one.</summary>
	public class MessageList : MonoBehaviour
	{
		public List<string> lines = new List<string>();

		public void Add(string text)
		{
			lines.Add(text);
			UILabel label = GetComponent<UILabel>();
			if (label != null) label.text = string.Join("\n", lines);
		}
	}
}
