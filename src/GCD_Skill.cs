/*
 * Global cooldown for a normal skill. It registers under MY_TEAM on startInit. When the team
 * cooldown fires, it skips if there is no sibling CoolTime or if that cooldown has already
 * started.
 */
using UnityEngine;

public class GCD_Skill : G_CoolTimeDun , CoolTimeInterface
{
	CoolTime	normalCoolTime;
	
	protected override void startInit()
	{
		base.startInit();
		
		normalCoolTime = gameObject.GetComponent<CoolTime>() ;
		
		if ( coolTimeManager != null )
		{
			coolTimeManager.add_G_CoolTime(Define.G_COOL_TIME_TYPE.MY_TEAM , this ) ;
		}
	}
	
	public bool	is_Useable()
	{
		bool	retBool =	is_UseableDo();
		return retBool ;		
	}
	
	public void	startCoolTime()
	{
		if ( normalCoolTime == null )
		{
			return ;
		}
		
		if ( normalCoolTime.isStartCoolTime() )
		{
			return ;
		}
		
		startCoolTimeDo() ;		
	}
}
