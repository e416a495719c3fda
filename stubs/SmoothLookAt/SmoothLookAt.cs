// Stands in for the standard assets' SmoothLookAt camera script: turns the object toward its target each frame.
using UnityEngine;

public class SmoothLookAt : MonoBehaviour
{
	public Transform target;
	public float damping = 6f;
	public bool smooth = true;

	void LateUpdate()
	{
		if (target == null || target.position == transform.position)
			return;
		Quaternion look = Quaternion.LookRotation(target.position - transform.position);
		transform.rotation = smooth ? Quaternion.Slerp(transform.rotation, look, Time.deltaTime * damping) : look;
	}
}
