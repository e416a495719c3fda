// Stand-in for NGUI's EventDelegate: a method of a target component, named as in the editor, or a
// callback of the code, called on an event.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();

	MonoBehaviour mTarget;
	string mMethodName;
	Callback mCallback;

	public EventDelegate(Callback call) { mCallback = call; }

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		mTarget = target;
		mMethodName = methodName;
	}

	/// <summary>Calls the callback, or the method on its target; a destroyed target or a missing method calls nothing.</summary>
	public void Execute()
	{
		if (mCallback != null) mCallback();
		if (mTarget == null) return;
		MethodInfo method = mTarget.GetType().GetMethod(mMethodName,
			BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
		if (method != null) method.Invoke(mTarget, null);
	}

	/// <summary>Adds the delegate to the list unless one for the same method or callback is there.</summary>
	static public void Add(List<EventDelegate> list, EventDelegate del)
	{
		if (!list.Exists(d => d.mTarget == del.mTarget && d.mMethodName == del.mMethodName && d.mCallback == del.mCallback)) list.Add(del);
	}

	static public void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate del in list.ToArray()) del.Execute();
	}
}
