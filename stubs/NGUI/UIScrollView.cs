// Stand-in for NGUI's UIScrollView: a scrolled area; keeps its drag amount (0 at the start, 1 at the end) and its bars.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public enum Movement
	{
		Horizontal,
		Vertical,
		Unrestricted,
		Custom,
	}

	public Movement movement = Movement.Horizontal;
	public bool disableDragIfFits;
	public UIProgressBar horizontalScrollBar;
	public UIProgressBar verticalScrollBar;

	Vector2 mDragAmount = Vector2.zero;

	/// <summary>Scrolls to x and y (each 0 to 1); updateScrollbars moves the bars to match.</summary>
	public void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		mDragAmount = new Vector2(Mathf.Clamp01(x), Mathf.Clamp01(y));
		if (updateScrollbars) UpdateScrollbars();
	}

	/// <summary>Scrolls back to the start.</summary>
	public void ResetPosition()
	{
		SetDragAmount(0f, 0f, true);
	}

	public void UpdateScrollbars()
	{
		if (horizontalScrollBar != null) horizontalScrollBar.value = mDragAmount.x;
		if (verticalScrollBar != null) verticalScrollBar.value = mDragAmount.y;
	}
}
