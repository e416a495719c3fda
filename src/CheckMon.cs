using UnityEngine;

/// <summary>
/// On a creature's Range trigger: creatures that enter join SearchOBJ's list of enemies in range or
/// of party members in range, and leave it again when they exit.
/// </summary>
public class CheckMon : MonoBehaviour
{
	public GameObject SearchOBJ;

	CreatureBase getOwner()
	{
		if (SearchOBJ == null)
		{
			return null;
		}
		return SearchOBJ.GetComponent<CreatureBase>();
	}

	void OnTriggerEnter(Collider other)
	{
		if (enabled == false || other == null)
		{
			return;
		}
		CreatureBase owner = getOwner();
		CreatureBase crt = other.gameObject.GetComponent<CreatureBase>();
		if (owner == null || crt == null || crt == owner || crt.DEAD)
		{
			return;
		}

		if (owner.isEnemyTeam(crt.tag))
		{
			owner.addTarget(crt);
		}
		else
		{
			owner.add_partyTarget(crt);
		}
	}

	void OnTriggerExit(Collider other)
	{
		if (enabled == false || other == null)
		{
			return;
		}
		CreatureBase owner = getOwner();
		CreatureBase crt = other.gameObject.GetComponent<CreatureBase>();
		if (owner == null || crt == null || crt == owner)
		{
			return;
		}

		if (owner.isEnemyTeam(crt.tag))
		{
			owner.delTarget(crt);
		}
		else
		{
			owner.del_partyTarget(crt);
		}
	}
}
