using UnityEngine;
using System.Collections;

public class ComboDelayTime : MonoBehaviour {

	public GameObject	obj_active;
	public float		f_time = 1f;

	// Use this for initialization
	void Start () {
		// Hides obj_active at start and shows it after f_time seconds, 1 by default.
		obj_active.SetActive( false );
		StartCoroutine( DelayTime( f_time) );
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	IEnumerator DelayTime( float time ){
		yield return new WaitForSeconds( time );
		obj_active.SetActive( true );
	}
}
