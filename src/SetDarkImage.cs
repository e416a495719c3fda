/*
 * At start, scales the object opposite to SetScaling.current_scale: a current scale of 1.2 gives 2
 * − 1.2 = 0.8 on every axis.
 */
using UnityEngine;

public class SetDarkImage : MonoBehaviour {

	void Start () {
		float scale = 2f - SetScaling.current_scale;
		this.transform.localScale = new Vector3(scale,scale,scale);
	}
}
