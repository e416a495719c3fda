/*
 * Cooldown for the concentrated-fire skill. On init it takes its length from CONCEN_COOL_TIME_LEN
 * and looks for an optional CoolTimeText child label, which it clears. Each update and the end of
 * the cooldown write getTimeStr into that label. A start that the base accepts also calls
 * changeBackColor.
 */
using UnityEngine;

public class CD_Concen : SpriteCoolTime , CoolTimeInterface
{
	UILabel	label_coolTime ;
	public float	CONCEN_COOL_TIME_LEN = 15.0f ;
	protected override void initData() 
	{
		base.initData();
		
		m_coolTimeLen = CONCEN_COOL_TIME_LEN;

		Transform findObj = transform.FindChild("CoolTimeText");
		if ( findObj  != null )
		{
			label_coolTime = findObj.GetComponent<UILabel>();
			label_coolTime.text = string.Empty ;
		}		
	}

	public bool	is_Useable()
	{
		bool	retBool =	is_UseableDo();
		return retBool ;		
	}
	
	public void	startCoolTime()
	{
		startCoolTimeDo() ;
	}

	void	updateCoolTimeText()
	{
		// The CoolTimeText child is optional, so without it the cooldown runs with no text.
		if ( label_coolTime == null )
		{
			return ;
		}
		
		string retStr = getTimeStr();
		
		label_coolTime.text = retStr;
	}

	public override void	updateCoolTime()
	{
		base.updateCoolTime();
		
		updateCoolTimeText();
	}

	public override void	endCoolTime()
	{
		base.endCoolTime();
		
		updateCoolTimeText();
	}

	public override bool startCoolTimeDo ()
	{
		bool retStart = base.startCoolTimeDo ();
		if ( retStart )
		{
			changeBackColor(0.3f);
		}

		return retStart ;
	}
}
