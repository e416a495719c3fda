/*
 * Animates a UISlider from a StopwatchTimer's progress until the timer times out, then snaps it to
 * the target value.
 */
using UnityEngine;
using System.Collections;

public class SliderTimer : MonoBehaviour
{
	StopwatchTimer m_InTimer;
	UISlider m_slider;
	float m_fExpVal;
	
	// Use this for initialization
	void Awake () 
	{
		m_InTimer = new StopwatchTimer();
	}
	
	public void StartTime(UISlider in_slider, float in_expVal)
	{
		m_slider = in_slider;
		m_fExpVal = in_expVal;
		
		// The target value is also passed to Begin.
		m_InTimer.Begin ((float)in_expVal);
		StartCoroutine (CreExpSlider ());	
	}
	
	IEnumerator CreExpSlider () 
	{
		if (m_slider.value < m_fExpVal)
		{
			m_slider.value = m_InTimer.GetTimeProgressRate ();
		}
			
		if (true == m_InTimer.IsStarted () && true == m_InTimer.IsTimedOut ())
		{
			m_slider.value = m_fExpVal;
			m_InTimer.Stop ();
		}
		
		yield return new WaitForSeconds (0.01f);
		
		if (false == m_InTimer.IsTimedOut ())
		{
			// Each step nests a new coroutine and waits for it, so polling repeats every 0.01 s
			// until the timer times out.
			yield return StartCoroutine (CreExpSlider ());
		}
	}
}
