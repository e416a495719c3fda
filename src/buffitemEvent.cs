using UnityEngine;

/// <summary>
/// A buff potion button of the dungeon entry window (gold, exp, speed): whether the potion goes
/// into the next run, which the dungeon start sends to the server.
/// </summary>
public class buffitemEvent : MonoBehaviour
{
	public GameObject useMark;
	public bool b_use;

	public void SetUsable(bool use)
	{
		b_use = use;
		useMark.SetActive(use);
	}
}
