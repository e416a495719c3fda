/*
 * Glides this camera rig with iTween toward a target, clamping x and z to set bounds and turning
 * it to look at the target. The isTransitionning flag blocks new transitions from the start of a
 * move until Looktime seconds after iTween reports completion.
 */
using UnityEngine;
using System.Collections;

public class FlyingCam : MonoBehaviour {
	
	public iTween.EaseType DefaultEasing = iTween.EaseType.easeInOutQuart;
	public float MoveTime = 0.5f ;
	public float Looktime = 1.5f ;
	
	
	//x,z 축의 최대 최소 치
	public float minX ;
	public float maxX ;
	public float minZ ;
	public float maxZ ;
	
	public bool isChangeTarget  = true ;
	
	public GameObject Target;
	private Camera ChildCamera;
	
	private bool isTransitionning;

	public bool START = false;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	/// <summary>
	/// Run with StartCoroutine; it exits at once if a move is in progress or the target is already
	/// the current Target.
	/// </summary>
	public IEnumerator smoothTransition(GameObject transitionTarget , iTween.EaseType easeType = iTween.EaseType.easeInOutQuart){ 
		if (isTransitionning) yield break;
		if (transitionTarget == Target) yield break ;
		Vector3 v = transitionTarget.transform.position;
		Vector3 t = v;
		// Example: a target at x 12 with minX 0 and maxX 10 sends the rig to x 10; y is never
		// passed to iTween, so the height stays the same.
		t.x = Mathf.Clamp(v.x,minX,maxX);
		t.z = Mathf.Clamp(v.z,minZ,maxZ);
		isTransitionning = true;
		iTween.MoveTo( gameObject , iTween.Hash ( 
		                                         "x" , t.x ,
		                                         "z" , t.z ,
		                                         "time" , MoveTime ,
		                                         "easetype" , easeType , 
		                                         "looktarget" , transitionTarget , 
		                                         "looktime" ,   Looktime , 
		                                         "oncomplete" , "onTransitionComplete" , 
		                                         "oncompletetarget" , gameObject ,
		                                         "oncompleteparams" , transitionTarget) );
		yield return null ;
	}
	
	/// <summary>
	/// Called by name through oncomplete with transitionTarget as its argument; the lock stays on
	/// for a further Looktime seconds.
	/// </summary>
	IEnumerator onTransitionComplete(GameObject obj){
		//지정된 목표가 바뀜
		if (isChangeTarget) Target = obj ;
		yield return new WaitForSeconds (Looktime);
		isTransitionning = false;
	}
}
