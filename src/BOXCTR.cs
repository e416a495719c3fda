/*
 * Crossfades the box animation to clip "02", then in continuous mode to clip "03" after one
 * second; Reward passes on to DungeonGlobal.RewardDelay.
 */
using UnityEngine;
using System.Collections;

public class BOXCTR : MonoBehaviour {

	private void IdleAniPlay(){
		transform.animation.CrossFade("02");
		if (Global.isContinuousMode()) {
			StartCoroutine( openCall() );
		}
	}
	IEnumerator openCall(){
		yield return new WaitForSeconds(1);
		BoxOpen();
	}
	private void BoxOpen(){
		transform.animation.CrossFade("03");
	}

	private void Reward(){
		DungeonGlobal.D_GLOBAL.RewardDelay();
	}

}
