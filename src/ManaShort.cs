/*
 * Toggles its GameObject, calling SetActive only on a state change.
 */
using UnityEngine;

public class ManaShort : MonoBehaviour {

	public void setActive(bool in_active)
	{
		if (gameObject.activeInHierarchy != in_active)
			gameObject.SetActive (in_active);
	}
}
