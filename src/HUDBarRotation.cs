/*
 * Each LateUpdate, turns this object to face the same direction as the main camera.
 */
using UnityEngine;

public class HUDBarRotation : MonoBehaviour
{
	void LateUpdate()
	{
		if (enabled && Camera.main != null)
		{
			if (transform.forward != Camera.main.transform.forward)
			{
				transform.forward = Camera.main.transform.forward;
				transform.Rotate(Vector3.forward, 0f, Space.Self);
			}
		}
	}
}
