/*
 * Holds one PetData on a game object, exposed through DATACOLLECTION.
 */
using UnityEngine;

public class CollectionIndex : MonoBehaviour {
	
	public PetData _DataCollection;

	public PetData DATACOLLECTION{
		get{ return  _DataCollection; }
		set{ _DataCollection = value; }
	}
}
