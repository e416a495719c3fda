/*
 * Keeps two public methods whose only action is to log an error saying the function is obsoleted.
 */
using UnityEngine;
using System.Collections.Generic;

public class BackSpece : MonoBehaviour {

	public BackSpece()
	{
	
	}
	public void CheckPopup(List<GameObject> List){
		Debug.LogError("THIS FUNCTION IS OBSOLETED");
	}
	public void RemoveList(){
		Debug.LogError("THIS FUNCTION IS OBSOLETED");
	}


}
