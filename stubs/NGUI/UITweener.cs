// Stand-in for NGUI's UITweener: the base of tweens; moves a factor from 0 to 1 (or back) over duration on the frame loop, in real time (a paused game still animates its UI).
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;

	/// <summary>Where the tween stands, 0 at the start value and 1 at the end value.</summary>
	protected float mFactor;

	/// <summary>1 while playing forward, -1 while playing in reverse.</summary>
	int mDirection = 1;

	/// <summary>Sets the tweened property for factor (0 is from, 1 is to).</summary>
	protected abstract void OnUpdate(float factor);

	void Update()
	{
		float step = (duration > 0f) ? Time.unscaledDeltaTime / duration : 1f;
		mFactor = Mathf.Clamp01(mFactor + step * mDirection);
		OnUpdate(mFactor);
		if ((mDirection > 0 && mFactor >= 1f) || (mDirection < 0 && mFactor <= 0f)) enabled = false;
	}

	/// <summary>Plays on from where it stands, toward the end (forward) or the start.</summary>
	public void Play(bool forward)
	{
		mDirection = forward ? 1 : -1;
		enabled = true;
	}

	public void Play()
	{
		Play(true);
	}

	public void PlayForward()
	{
		Play(true);
	}

	public void PlayReverse()
	{
		Play(false);
	}

	/// <summary>Goes back to where the current direction starts: from for forward, to for reverse.</summary>
	public void ResetToBeginning()
	{
		mFactor = (mDirection > 0) ? 0f : 1f;
		OnUpdate(mFactor);
	}
}
