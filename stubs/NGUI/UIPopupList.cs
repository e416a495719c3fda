// Stand-in for NGUI's UIPopupList: a drop-down of items; choosing one calls onChange with current set to the list (the start's `type` chooses one by its text).
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
	/// <summary>The list whose choice is being handled, while its onChange delegates run; else null.</summary>
	static public UIPopupList current;

	public List<string> items = new List<string>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	string mSelected;
	bool mExecuting;

	// each choice calls onChange, a choice made by the same value too; one made while onChange runs
	// is kept without calling it again
	public string value
	{
		get { return mSelected; }
		set
		{
			mSelected = value;
			if (mExecuting) return;
			mExecuting = true;
			UIPopupList before = current;
			current = this;
			try { EventDelegate.Execute(onChange); }
			finally { current = before; mExecuting = false; }
		}
	}
}
