using UnityEngine;

/// <summary>
/// Sits on a colosseum ranking row's visit button and keeps whose village the button visits.
/// </summary>
public class BattleFriendData : MonoBehaviour
{
	public int _UserCode;
	public string _BattleFrinedName;
}
