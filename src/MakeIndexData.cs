/*
 * Keeps two integer indices on a GameObject as serialized fields, read and written unchanged
 * through properties.
 */
using UnityEngine;

public class MakeIndexData : MonoBehaviour
{
	public int _MakeIndex;
	public int _MakeGenIndex;

	public int MakeIndex {
		get {
			return _MakeIndex;
		}
		set {
			_MakeIndex = value;
		}
	}

	public int MakeGenIndex {
		get {
			return _MakeGenIndex;
		}
		set {
			_MakeGenIndex = value;
		}
	}
}
