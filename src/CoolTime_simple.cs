/*
 * Standalone cooldown. startCoolTime marks the cooldown busy and begins a StopwatchTimer with
 * Delay. A coroutine polls it every 0.1 s until the timeout clears the flag.
 */
using System.Collections;
using UnityEngine;

public class CoolTime_simple : MonoBehaviour , CoolTimeInterface
{
	StopwatchTimer C_Timer;
	int Delay;
	bool C_START = false;

	void Start()
	{
		C_Timer = new StopwatchTimer();	
	}

	public void setDelay(int in_delay)
	{
		Delay = in_delay;
	}
	
	public bool	is_Useable()
	{
		return ( C_START == false ) ? ( true ) : ( false ) ;
	}
	
	public void startCoolTime()
	{
		C_START = true;
		C_Timer.Begin(Delay);	
		StartCoroutine(skillCoolTime());
	}

    IEnumerator skillCoolTime()
	{
		// Each pass checks once and restarts itself while still busy, so the flag clears up to
		// about 0.1 s after the timeout.
		if (C_Timer.IsStarted() && C_Timer.IsTimedOut())
		{
			C_Timer.Stop();
			C_START = false;
		}

		yield return new WaitForSeconds(0.1f) ;

		if ( C_START == true )
		{
			StartCoroutine(skillCoolTime());
		}
    }
}
