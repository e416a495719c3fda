using System.Collections;
using UnityEngine;

/// <summary>
/// Cooldown of one skill button: the button's sprite fills from 0 back to 1 over Delay seconds and
/// its "Back" sprite stays dimmed meanwhile.
/// </summary>
public class CoolTime : MonoBehaviour, CoolTimeInterface
{
	/// <summary> Cooldown length in seconds. </summary>
	public int Delay;

	/// <summary> True while the cooldown runs. </summary>
	public bool C_Target;

	/// <summary> The pet whose skill this button casts; null for the hero's buttons. </summary>
	public PETCTR PET;

	UISprite m_sprite;
	UISprite m_backSprite;
	StopwatchTimer m_timer;

	const float COOL_UPDATE_TIME = 0.05f;

	public void initData()
	{
		m_sprite = GetComponent<UISprite>();
		Transform back = transform.FindChild(Define.CoolTime.BackName);
		if (back != null)
		{
			m_backSprite = back.GetComponent<UISprite>();
		}
		m_timer = new StopwatchTimer();

		// The length comes from the skill the button casts: the pet's, or the hero's through the
		// button's LinkSkill, which has read its table row by now.
		LinkSkill link = GetComponent<LinkSkill>();
		if (PET != null)
		{
			SkillData skData = (name == "SK2") ? PET.SK2 : PET.SK1;
			if (skData != null)
			{
				Delay = skData.coolTime;
			}
		}
		else if (link != null)
		{
			Delay = link.ST_CoolTime;
		}

		C_Target = false;
		setFill(1.0f);
		setBackColor(1.0f);
	}

	public bool isStartCoolTime()
	{
		return C_Target;
	}

	public bool is_Useable()
	{
		return !C_Target;
	}

	/// <summary>
	/// Callers may set Delay right after this call: the running cooldown reads it on each step.
	/// </summary>
	public void startCoolTime()
	{
		if (m_timer == null)
		{
			initData();
		}
		C_Target = true;
		m_timer.Begin(0);
		setFill(0.0f);
		setBackColor(Define.CoolTime.f_normalBG);

		StopCoroutine("coolTimeUpdate");
		StartCoroutine("coolTimeUpdate");
	}

	IEnumerator coolTimeUpdate()
	{
		while (C_Target)
		{
			yield return new WaitForSeconds(COOL_UPDATE_TIME);

			float elapsed = m_timer.GetElapsedTime();
			if (elapsed >= Delay)
			{
				endCoolTime();
				yield break;
			}
			setFill(elapsed / Delay);
		}
	}

	void endCoolTime()
	{
		C_Target = false;
		m_timer.Stop();
		setFill(1.0f);
		setBackColor(1.0f);
	}

	void setFill(float in_rate)
	{
		if (m_sprite != null)
		{
			m_sprite.fillAmount = in_rate;
		}
	}

	void setBackColor(float in_val)
	{
		if (m_backSprite != null)
		{
			m_backSprite.color = new Color(in_val, in_val, in_val);
		}
	}
}
