/*
 * At start, sets orthographic size to height*1280/720/width, e.g. 1280x720 gives 1.
 */
using UnityEngine;

public class AutoResize : MonoBehaviour
{
	void Start ()
	{
		gameObject.camera.orthographicSize = Screen.height * 1280f / 720f / Screen.width;
	}
}
