// Stand-in for NGUI's UICamera: the touch dispatcher; Click delivers one tap to an object as a finger would.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	/// <summary>One finger (or the mouse): the object it went down on and the object under it.</summary>
	public class MouseOrTouch
	{
		public GameObject pressed;
		public GameObject current;
	}

	/// <summary>The touch being handled while events are sent, else null.</summary>
	static public MouseOrTouch currentTouch;

	/// <summary>The finger id of currentTouch (0 is the first finger); -100 when no touch is handled.</summary>
	static public int currentTouchID = -100;

	/// <summary>
	/// Taps go with the first finger: press, release and click, each sent to go without requiring a
	/// receiver. An object that is not active in the hierarchy, or whose collider is switched off,
	/// can't be touched and gets nothing.
	/// </summary>
	static public void Click(GameObject go)
	{
		if (go == null || !go.activeInHierarchy) return;
		if (go.collider != null && !go.collider.enabled) return;
		currentTouchID = 0;
		currentTouch = new MouseOrTouch { pressed = go, current = go };
		try
		{
			go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
			go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
			go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		}
		finally
		{
			currentTouch = null;
			currentTouchID = -100;
		}
	}
}
