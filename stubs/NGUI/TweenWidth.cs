// Stand-in for NGUI's TweenWidth: moves the width of the widget on its object.
using UnityEngine;

public class TweenWidth : UITweener
{
	public int from = 100;
	public int to = 100;

	protected override void OnUpdate(float factor)
	{
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null) widget.width = Mathf.RoundToInt(Mathf.Lerp(from, to, factor));
	}
}
