// Stand-in for the Android Native plug-in's native popups and toasts: each prints its text to standard output; a message popup answers on the next frame as if its first button were pressed.
using System;
using UnityEngine;

public class AndroidMessage : MonoBehaviour
{
	public Action OnComplete = delegate { };

	public static AndroidMessage Create(string title, string message, string ok = "Ok")
	{
		Console.WriteLine("Popup: " + title + ": " + message + " [" + ok + "]");
		return new GameObject("AndroidMessage").AddComponent<AndroidMessage>();
	}

	void Start()
	{
		OnComplete();
		Destroy(gameObject);
	}
}

public static class AndroidToast
{
	public static void ShowToastNotification(string text)
	{
		Console.WriteLine("Toast: " + text);
	}
}

public static class AN_PoupsProxy
{
	public static void showMessage(string title, string message)
	{
		Console.WriteLine("Popup: " + title + ": " + message);
	}
}
