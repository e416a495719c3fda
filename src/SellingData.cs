using UnityEngine;

/// <summary>
/// Holds a selling index on a GameObject for other scripts to read.
/// </summary>
public class SellingData : MonoBehaviour {
	
	public int SellingIndex;
	// Use this for initialization
	void Start () {	
	}
	
	// Update is called once per frame
	void Update ()
	{		
	}
}
