/*
 * At start, keeps the full camera viewport when width divides by 16 and height by 9, e.g.
 * 1920x1080; otherwise it uses a band from 13.3% to 86.3% of the height.
 */
using UnityEngine;

public class AutoPerspective : MonoBehaviour
{
	void Start()
	{
		float width  = Screen.width % 16;
		float height = Screen.height % 9;
		
		if(width == 0 && height == 0)
		{
			Debug.Log ("Screen 16 : 9");
			this.gameObject.camera.rect = new Rect(0, 0, 1, 1);
		}
		else
		{
			Debug.Log ("Not Screen 16 : 9");
			this.gameObject.camera.rect = new Rect(0, 0.133f, 1, 0.73f);
		}
	}
}
