/*
 * Plays the clip named in ANI2. In continuous mode, one second later it calls
 * DungeonGlobal.RewardDelay directly instead of playing an opening clip.
 */
using UnityEngine;
using System.Collections;

public class BOXCTR_2D : MonoBehaviour {

	public string ANI1 = "Pbox01";
	public string ANI2 = "Pbox02";

	private void IdleAniPlay(){
		transform.animation.CrossFade(ANI2);

		if (Global.isContinuousMode()) {
			StartCoroutine( openCall() );
		}
	}
	IEnumerator openCall(){
		yield return new WaitForSeconds(1);
		BoxOpen();
	}
	private void BoxOpen(){
		Reward();
	}

	private void Reward(){
		DungeonGlobal.D_GLOBAL.RewardDelay();
	}
}
