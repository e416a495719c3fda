// Stand-in for NGUI's UIButtonColor: a button's visual state (normal, hover, pressed, disabled).
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	public enum State
	{
		Normal,
		Hover,
		Pressed,
		Disabled,
	}

	protected State mState = State.Normal;

	/// <summary>Changes the state; immediate skips the colour fade, which is not drawn here.</summary>
	public void SetState(State state, bool immediate)
	{
		mState = state;
	}
}
