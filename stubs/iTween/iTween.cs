// Stands in for the iTween tweening script: moves and turns a GameObject over time on the engine's frame loop.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// One running tween, kept as a component on the object it moves. Arguments come as name/value
/// pairs: "position" / "rotation" / "amount" or "x", "y", "z"; "time" (seconds, 0 applies at
/// once); "islocal"; "easetype"; "looktarget" with "looktime"; "oncomplete" with
/// "oncompletetarget" and "oncompleteparams", sent as a message when the tween ends.
/// </summary>
public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear,
		easeOutQuad,
		easeOutQuart,
		easeInOutQuart,
		easeOutExpo
	}

	enum Kind { Move, Rotate }

	Kind kind;
	bool isLocal;
	Vector3 from;
	Vector3 to;
	float time;
	float elapsed;
	EaseType ease = EaseType.easeOutExpo;
	object lookTarget;
	float lookTime;
	string onComplete;
	GameObject onCompleteTarget;
	object onCompleteParams;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable(args.Length / 2);
		for (int i = 0; i + 1 < args.Length; i += 2)
			table[args[i]] = args[i + 1];
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		iTween tween = Launch(target, args, Kind.Move);
		Vector3 dest = args.Contains("position") ? (Vector3)args["position"] : tween.from;
		tween.to = Axes(args, dest);
		tween.Begin();
	}

	public static void RotateTo(GameObject target, Hashtable args)
	{
		iTween tween = Launch(target, args, Kind.Rotate);
		Vector3 dest = Axes(args, args.Contains("rotation") ? (Vector3)args["rotation"] : tween.from);
		// Each angle turns the short way round.
		tween.to = tween.from + new Vector3(Turn(tween.from.x, dest.x), Turn(tween.from.y, dest.y), Turn(tween.from.z, dest.z));
		tween.Begin();
	}

	public static void RotateAdd(GameObject target, Hashtable args)
	{
		iTween tween = Launch(target, args, Kind.Rotate);
		tween.to = tween.from + Axes(args, args.Contains("amount") ? (Vector3)args["amount"] : Vector3.zero);
		tween.Begin();
	}

	/// <summary>Ends every tween on the object where it stands, with no completion message.</summary>
	public static void Stop(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>())
		{
			tween.enabled = false;
			Destroy(tween);
		}
	}

	static iTween Launch(GameObject target, Hashtable args, Kind kind)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.isLocal = args.Contains("islocal") && (bool)args["islocal"];
		tween.time = args.Contains("time") ? Convert.ToSingle(args["time"]) : 1f;
		if (args.Contains("easetype"))
			tween.ease = (EaseType)args["easetype"];
		tween.lookTarget = args["looktarget"];
		tween.lookTime = args.Contains("looktime") ? Convert.ToSingle(args["looktime"]) : 0f;
		tween.onComplete = args["oncomplete"] as string;
		tween.onCompleteTarget = args.Contains("oncompletetarget") ? (GameObject)args["oncompletetarget"] : target;
		tween.onCompleteParams = args["oncompleteparams"];
		tween.from = tween.Current();
		return tween;
	}

	static float Turn(float from, float to)
	{
		return ((to - from) % 360f + 540f) % 360f - 180f;
	}

	/// <summary>"x", "y" and "z" given one by one take the place of that axis of v.</summary>
	static Vector3 Axes(Hashtable args, Vector3 v)
	{
		if (args.Contains("x")) v.x = Convert.ToSingle(args["x"]);
		if (args.Contains("y")) v.y = Convert.ToSingle(args["y"]);
		if (args.Contains("z")) v.z = Convert.ToSingle(args["z"]);
		return v;
	}

	Vector3 Current()
	{
		if (kind == Kind.Move)
			return isLocal ? transform.localPosition : transform.position;
		return isLocal ? transform.localEulerAngles : transform.eulerAngles;
	}

	void Apply(Vector3 v)
	{
		if (kind == Kind.Move && isLocal)
			transform.localPosition = v;
		else if (kind == Kind.Move)
			transform.position = v;
		else if (isLocal)
			transform.localRotation = Quaternion.Euler(v);
		else
			transform.rotation = Quaternion.Euler(v);
	}

	void Begin()
	{
		if (time <= 0f)
			Finish();
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		float t = Mathf.Clamp01(elapsed / time);
		Apply(Vector3.Lerp(from, to, Ease(ease, t)));
		Look();
		if (t >= 1f)
			Finish();
	}

	void Look()
	{
		if (lookTarget == null)
			return;
		Vector3 point = lookTarget is GameObject ? ((GameObject)lookTarget).transform.position
			: lookTarget is Transform ? ((Transform)lookTarget).position : (Vector3)lookTarget;
		if (point == transform.position)
			return;
		float t = lookTime <= 0f ? 1f : Mathf.Clamp01(elapsed / lookTime);
		transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(point - transform.position), t);
	}

	void Finish()
	{
		Apply(to);
		enabled = false;
		Destroy(this);
		if (!string.IsNullOrEmpty(onComplete) && onCompleteTarget != null)
			onCompleteTarget.SendMessage(onComplete, onCompleteParams, SendMessageOptions.DontRequireReceiver);
	}

	static float Ease(EaseType type, float t)
	{
		switch (type)
		{
		case EaseType.easeOutQuad: return 1f - (1f - t) * (1f - t);
		case EaseType.easeOutQuart: return 1f - Mathf.Pow(1f - t, 4f);
		case EaseType.easeInOutQuart: return t < 0.5f ? 8f * Mathf.Pow(t, 4f) : 1f - Mathf.Pow(2f - 2f * t, 4f) / 2f;
		case EaseType.easeOutExpo: return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
		default: return t;
		}
	}
}
