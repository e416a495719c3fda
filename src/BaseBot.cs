/*
 * Base for scripted server bots: each bot's coroutines run on one shared BotTester singleton, Init
 * arranges units at construction, and PlayAct runs a unit's Act with the bot's header.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BaseBot : IBot
{
	protected static MonoBehaviour target;
	protected Hashtable header;
	public bool isFinish = false;
	public BaseBot()
	{
		if (target == null)
		{
			target = Singleton<BotTester>.Instance;
		}

		Init();
	}
	//	override 해서 부른다
	public virtual void Init()
	{
		throw new exc(GetType().Name + " has not emplement Init()");
	}

	//	Coroutine 시작지점
	public virtual void Call()
	{
		target.StartCoroutine(coCall());
	}

	public virtual IEnumerator coCall()
	{
		throw new exc(GetType().Name + " has not emplement coCall()");
	}

	public virtual void OnFinish()
	{
		Debug.Log("OnFinish!");
	}

	public virtual void OnFailed()
	{
		Debug.Log("OnFailed!");
	}

	public IEnumerator PlayAct(BaseUnit unit)
	{
		// Each unit waits one second first, so a script of n units takes at least n seconds.
		yield return new WaitForSeconds(1);
		unit.header = header;
		yield return target.StartCoroutine(unit.Act());
	}
}
