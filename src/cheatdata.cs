using UnityEngine;

/// <summary>
/// Set on each button of the cheat panel: the item it grants and how many.
/// </summary>
public class cheatdata : MonoBehaviour
{
	public int cheatindex;
	public int cheatcount;
}
