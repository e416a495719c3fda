// Stands in for the screen fader asset's Fader: runs its queued fades and pauses on the frame loop and keeps the cover colour; nothing is drawn here.
using System.Collections.Generic;
using ScreenFaderComponents.Actions;
using ScreenFaderComponents.Enumerators;
using UnityEngine;

/// <summary>
/// FadeIn covers the screen with the colour (alpha 0 to 1), FadeOut uncovers it (1 to 0), Pause
/// waits; each call queues one step and returns the fader, so steps chain and run in order.
/// </summary>
public class Fader : MonoBehaviour
{
	static Fader instance;

	public Color color = Color.black;
	public float alpha = 0.0f;
	public FadeState state = FadeState.Stop;

	readonly Queue<IAction> steps = new Queue<IAction>();

	public static Fader Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject go = new GameObject("Fader");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<Fader>();
			}
			return instance;
		}
	}

	public Fader SetColor(Color newColor)
	{
		color = newColor;
		return this;
	}

	public Fader FadeIn(float time)
	{
		steps.Enqueue(new Step(this, FadeDirection.In, time));
		return this;
	}

	public Fader FadeOut(float time)
	{
		steps.Enqueue(new Step(this, FadeDirection.Out, time));
		return this;
	}

	public Fader Pause(float time)
	{
		steps.Enqueue(new Step(this, null, time));
		return this;
	}

	void Update()
	{
		if (steps.Count == 0)
			return;
		IAction step = steps.Peek();
		step.Execute();
		if (step.Completed)
			steps.Dequeue();
	}

	class Step : IAction
	{
		readonly Fader fader;
		readonly FadeDirection? direction;
		readonly float time;
		float elapsed;

		public bool Completed { get; set; }

		public Step(Fader fader, FadeDirection? direction, float time)
		{
			this.fader = fader;
			this.direction = direction;
			this.time = time;
		}

		public void Execute()
		{
			elapsed += Time.unscaledDeltaTime;
			float t = time <= 0.0f ? 1.0f : Mathf.Clamp01(elapsed / time);
			Completed = t >= 1.0f;
			if (direction == null)
				return;
			bool fadeIn = direction == FadeDirection.In;
			fader.alpha = fadeIn ? t : 1.0f - t;
			fader.state = Completed ? (fadeIn ? FadeState.InEnd : FadeState.OutEnd) : (fadeIn ? FadeState.In : FadeState.Out);
		}
	}
}
