/*
 * On press, picks the last active child as the target. A click cross-fades it to POSE, disables
 * the collider for half that clip's length, then fades to BA.
 */
using UnityEngine;
using System.Collections;

public class AniControl : MonoBehaviour {

	Transform target;
	GameObject target_gameobject;
	
	void OnPress(bool value)
	{
		if(this.transform.childCount == 0)
			return;

		target = null;

		// 선택적으로 SD 유닛 보여주기
		if(target == null)
		{
			// Each active child overwrites the previous one, so the last active child wins.
			for(int i = 0; i < this.transform.childCount; i ++)
			{
				if(this.transform.GetChild(i).gameObject.activeSelf)
				{
					target = this.transform.GetChild(i);
				}
			}

			if(target != null)
				target_gameobject = target.gameObject;
		}

	}
	
	void OnClick()
	{
		target_gameobject.animation.CrossFade("POSE");

		StartCoroutine(ClickDelay(target.animation.GetClip("POSE").length));
	}
	
	IEnumerator ClickDelay(float delayTime)
	{
		transform.collider.enabled = false;
		// For example, a 2-second POSE clip keeps clicks blocked for 1 second.
		yield return new WaitForSeconds(delayTime/2);
		transform.collider.enabled = true;
		target_gameobject.animation.CrossFade("BA");
	}
}
