/*
 * Keeps this trigger 5 units behind the player on Z at its own height. Four named wall objects
 * turn half transparent while they overlap it and return to full opacity when they leave.
 */
using UnityEngine;

public class Invisible : MonoBehaviour {

	private Player player;

	void  Start () 
	{
		if(DungeonGlobal.P_CTR != null)
		{
			player = DungeonGlobal.P_CTR;
		}
	}
	
	void Update ()
	{
		if(player == null)
		{
			// The player may not exist yet at Start, so it is looked up again each frame until it
			// is found.
			player = DungeonGlobal.P_CTR;
			if(player == null)
				return;
		}
		Vector3 posi = new Vector3(player.transform.position.x, transform.position.y, player.transform.position.z - 5);
		transform.position = posi;
	}

	void OnTriggerEnter(Collider coler)
	{
		if(coler.name == "CL_WD1" ||
		   coler.name == "CL_WD2" ||
		   coler.name == "MAP01_CL1" ||
		   coler.name == "MAP01_CL2")
		{ 
			Color clr = coler.gameObject.renderer.material.color;
			clr.a = 0.5f;
			coler.gameObject.renderer.material.SetColor("_Color", clr);
		}
	}
	void OnTriggerExit(Collider coler)
	{
		if(coler.name == "CL_WD1" ||
		   coler.name == "CL_WD2" ||
		   coler.name == "MAP01_CL1" ||
		   coler.name == "MAP01_CL2")
		{
			Color clr = coler.gameObject.renderer.material.color;
			clr.a = 1;
			coler.gameObject.renderer.material.SetColor("_Color", clr);
		}
	}
}
