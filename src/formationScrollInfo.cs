using UnityEngine;
using SimpleJSON;

/// <summary>
/// One scroll stack: buff type, amount and server UID.
/// </summary>
public class formationScrollInfo
{
	public FORMATION_BUFF_TYPE type;
	public int count;
	public int UID;
}
