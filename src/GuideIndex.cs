using System;
using UnityEngine;

public class GuideIndex : MonoBehaviour
{
	/// <summary>
	/// Position in GuideManager.GuideInfo of the page this button opens. It must lie inside that
	/// array.
	/// </summary>
	public int _Index;

	public GuideIndex()
	{
	}

	public int Index
	{
		get
		{
			return this._Index;
		}
		set
		{
			this._Index = value;
		}
	}
}
