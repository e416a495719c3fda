using UnityEngine;

/// <summary>
/// Control of the boss room, handed the dungeon's blind when a boss stage is set up.
/// </summary>
public class BossRoom : MonoBehaviour
{
	GameObject m_blind;

	public void init(GameObject in_blind)
	{
		m_blind = in_blind;
	}
}
