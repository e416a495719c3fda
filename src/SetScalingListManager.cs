/*
 * On Start, calls SetScale(false) on each non-null entry of scaleList, which applies a scale only
 * to entries not yet scaled.
 */
using UnityEngine;

public class SetScalingListManager : MonoBehaviour {
	
	public SetScaling[] scaleList;
	
	// Use this for initialization
	void Start () {
	
		int max = scaleList.Length;
		for(int i = 0 ; i < max ; i++)
		{
			if(scaleList[i] != null)
				scaleList[i].SetScale(false);
		}
	}

}
