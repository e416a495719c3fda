using System;
using UnityEngine;

/// <summary>
/// Counts down to a time: the time given plus limitHour hours (a present expires 72 hours after it
/// was sent). The label under it shows hh:mm:ss left. While isMineAndWaitOpen is set (the player's
/// own secret dungeon, not open yet) its button stays disabled until the time comes.
/// </summary>
public class DungeonTimer : MonoBehaviour
{
	public int limitHour = 0;
	public bool isMineAndWaitOpen = false;

	DateTime m_endTime;
	bool m_isSet = false;

	public void setTime(DateTime in_time)
	{
		m_endTime = in_time.AddHours(limitHour);
		m_isSet = true;
		updateTimer();
	}

	void Update()
	{
		if (m_isSet)
		{
			updateTimer();
		}
	}

	void updateTimer()
	{
		TimeSpan left = m_endTime - DateTime.Now;
		if (left < TimeSpan.Zero)
		{
			left = TimeSpan.Zero;
		}

		UILabel label = GetComponentInChildren<UILabel>();
		if (label != null)
		{
			label.text = string.Format("{0:00}:{1:00}:{2:00}", (int)left.TotalHours, left.Minutes, left.Seconds);
		}

		UIButton button = GetComponent<UIButton>();
		if (button != null)
		{
			button.isEnabled = (isMineAndWaitOpen == false || left == TimeSpan.Zero);
		}
	}
}
