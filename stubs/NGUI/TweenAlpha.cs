// Stand-in for NGUI's TweenAlpha: fades the alpha of the widget or panel on its object.
using UnityEngine;

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	/// <summary>The alpha of the widget, else the panel, on this object.</summary>
	float value
	{
		get
		{
			UIWidget widget = GetComponent<UIWidget>();
			if (widget != null) return widget.alpha;
			UIPanel panel = GetComponent<UIPanel>();
			return (panel != null) ? panel.alpha : 1f;
		}
		set
		{
			UIWidget widget = GetComponent<UIWidget>();
			if (widget != null) widget.alpha = value;
			UIPanel panel = GetComponent<UIPanel>();
			if (panel != null) panel.alpha = value;
		}
	}

	protected override void OnUpdate(float factor)
	{
		value = Mathf.Lerp(from, to, factor);
	}

	/// <summary>Fades go from its alpha now to alpha over duration seconds (at once when duration is 0).</summary>
	static public TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha tween = go.GetComponent<TweenAlpha>();
		if (tween == null) tween = go.AddComponent<TweenAlpha>();
		tween.from = tween.value;
		tween.to = alpha;
		tween.duration = duration;
		tween.mFactor = 0f;
		tween.Play(true);
		if (duration <= 0f)
		{
			tween.mFactor = 1f;
			tween.OnUpdate(1f);
			tween.enabled = false;
		}
		return tween;
	}
}
