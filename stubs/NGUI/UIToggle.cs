// Stand-in for NGUI's UIToggle: an on/off check box; among enabled toggles of one group (not 0) only one is on.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	static List<UIToggle> mList = new List<UIToggle>();

	/// <summary>Toggles sharing a group number other than 0 act as radio buttons.</summary>
	public int group;

	bool mValue;

	/// <summary>Whether it is on; turning on a grouped toggle turns off the others of its group.</summary>
	public bool value
	{
		get { return mValue; }
		set
		{
			mValue = value;
			if (!value || group == 0) return;
			foreach (UIToggle other in mList.ToArray())
			{
				if (other != this && other.group == group) other.mValue = false;
			}
		}
	}

	/// <summary>The toggle that is on in the group, or null.</summary>
	static public UIToggle GetActiveToggle(int group)
	{
		foreach (UIToggle toggle in mList)
		{
			if (toggle != null && toggle.group == group && toggle.mValue) return toggle;
		}
		return null;
	}

	void OnEnable()
	{
		mList.Add(this);
	}

	void OnDisable()
	{
		mList.Remove(this);
	}

	/// <summary>A click flips it; a grouped toggle that is on stays on.</summary>
	void OnClick()
	{
		if (!enabled) return;
		if (group != 0 && mValue) return;
		value = !mValue;
	}
}
