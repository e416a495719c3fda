/*
 * Holds one long data index on a GameObject, through a public field and a pass-through property.
 */
using UnityEngine;

public class PoPoMonDataIndex : MonoBehaviour {
	
	public long _keepdataIndex;
	
	public long keepdataIndex
	{
		get
		{
			return _keepdataIndex;
		}
		set
		{
			_keepdataIndex = value;
		}
	}
}
