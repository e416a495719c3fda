using UnityEngine;

/// <summary>
/// Plain data holder; Amount is the item count and DataIndex the item's DB number.
/// </summary>
public class trData {
	public uint uid;
	public int Type;
	public int idx;
	public int Amount; // 아이템의 개수
	public int DataIndex; // 아이템의 DB 번호
}
