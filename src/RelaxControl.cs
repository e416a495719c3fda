/*
 * Counts down from RELAX_TIME seconds as m:ss, then steps an Animator through the Wake, Move,
 * Move2, Return and Sleep triggers, each step resetting the previous trigger. Sleeping adds a rest
 * point up to MAX, updates EventRelax's label and starts the countdown again.
 */
using UnityEngine;
using System.Collections;

public class RelaxControl : MonoBehaviour
{
	public UILabel time_Label;
	int RelaxTime = EventRelax.RELAX_TIME;
	
	void OnEnable()
	{
		this.RelaxTime = EventRelax.RELAX_TIME;
		// 300 seconds is shown as 5:00.
		this.time_Label.text = "5:00";
		
		StartCoroutine(this.countdown());
	}
	
	IEnumerator countdown()
	{
		while(this.RelaxTime > 0)
		{
			yield return new WaitForSeconds(1.0f);
			
			// For example, 65 gives m 1 and s 5, shown as 1:05. The last value shown is 0:01
			// before the label clears.
			int m = this.RelaxTime/60;
			int s = this.RelaxTime%60;
			
			if(s > 9)	this.time_Label.text = string.Format("{0}:{1}", m, s);
			else this.time_Label.text = string.Format("{0}:0{1}", m, s);
			
			this.RelaxTime--;
		}

		this.time_Label.text = string.Empty;
		this.transform.GetComponent<Animator>().SetTrigger("Wake");
	}
	
	void RelaxPointMove()
	{
		this.transform.GetComponent<Animator>().ResetTrigger("Wake");
		this.transform.GetComponent<Animator>().SetTrigger("Move");
	}
	
	void ReturnPoint()
	{
		this.transform.GetComponent<Animator>().ResetTrigger("Move");
		this.transform.FindChild("reward").gameObject.SetActive(true);
		this.transform.GetComponent<Animator>().SetTrigger("Move2");
	}
	
	void GoSleeping()
	{
		this.transform.GetComponent<Animator>().ResetTrigger("Move2");
		this.transform.FindChild("reward").gameObject.SetActive(false);
		this.transform.GetComponent<Animator>().SetTrigger("Return");
	}
	
	void Sleeping()
	{
		this.transform.GetComponent<Animator>().ResetTrigger("Return");
		this.transform.GetComponent<Animator>().SetTrigger("Sleep");
		
		PlayerData pdata = Singleton<WorldData>.Instance.m_playerData;
		
		// At MAX the points stay at 100.
		if(pdata.RestPoint < EventRelax.MAX)
		{
			pdata.RestPoint++;
		}
		
		Singleton<EventRelax>.Instance.pointStore.text = pdata.RestPoint + " / " + EventRelax.MAX;
		
		this.RelaxTime = EventRelax.RELAX_TIME;
		StartCoroutine(this.countdown());
	}
}
