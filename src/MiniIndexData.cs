/*
 * Keeps one integer index on a GameObject; NaviListItemRenderer stores its row's dungeon index in
 * it.
 */
using UnityEngine;

public class MiniIndexData : MonoBehaviour
{
	public int _MiniIndex;
	
	public int MiniIndex {
		get {
			return _MiniIndex;
		}
		set {
			_MiniIndex = value;
		}
	}

}
