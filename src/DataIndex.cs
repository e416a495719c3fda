/*
 * Stores an unsigned 64-bit index on a GameObject behind a pass-through property.
 */
using UnityEngine;

public class DataIndex : MonoBehaviour
{
	public ulong __dataIndex;
	public ulong _dataIndex
	{
		set{ __dataIndex = value; }
		get{ return __dataIndex; }
	}

}
