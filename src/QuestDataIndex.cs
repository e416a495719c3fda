/*
 * Keeps a long data index on a GameObject, exposed through DataIndex.
 */
using UnityEngine;
public class QuestDataIndex : MonoBehaviour
{
	private long _DataIndex;
	
	public long DataIndex
	{
		set{ _DataIndex = value;}
		get{ return _DataIndex;}
	}
}
