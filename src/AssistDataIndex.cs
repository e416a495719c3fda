/*
 * Holds one PVP_InfoData on a game object, exposed through LoadPetItem.
 */
using UnityEngine;

public class AssistDataIndex : MonoBehaviour {
	
	public PVP_InfoData _PetItem;
	
	public PVP_InfoData LoadPetItem{
		get{ return  _PetItem; }
		set{ _PetItem = value; }
	}
}
