/*
 * Forwards an animation event's finish callback to the Login singleton.
 */
using UnityEngine;

public class BIAnimationEventHandler : MonoBehaviour {

	public void OnFinishBIAnimation(){
		Login.instance.OnFinishBIAnimation();
	}
}
