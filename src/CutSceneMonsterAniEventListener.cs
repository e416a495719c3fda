/*
 * Activates the EffList object at the index an animation event passes, skipping null slots.
 */
using UnityEngine;

public class CutSceneMonsterAniEventListener : MonoBehaviour {
	public GameObject[] EffList;

	public void OnShowEffect(int effIdx) {

		if (EffList[effIdx] != null) {
			EffList [effIdx].SetActive (true);
		}
	}

	void showEffect(int effIdx){

	}

}
