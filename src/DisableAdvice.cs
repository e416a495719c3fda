/*
 * Hides its own GameObject when it receives an OnClick message.
 */
using UnityEngine;

public class DisableAdvice : MonoBehaviour {

	void OnClick(){
		this.gameObject.SetActive(false);
	}
}
