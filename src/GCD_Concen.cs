/*
 * Global cooldown for concentrated fire. On startInit it registers under MY_TEAM with the dungeon
 * manager. When the team cooldown fires, it starts only if a sibling CD_Concen exists and is
 * usable.
 */
using UnityEngine;

public class GCD_Concen : G_CoolTimeDun , CoolTimeInterface
{
	CD_Concen	coolTime;
	
	protected override void startInit()
	{
		base.startInit();

		coolTime = gameObject.GetComponent<CD_Concen>();
		
		if ( coolTimeManager != null )
		{
			coolTimeManager.add_G_CoolTime(Define.G_COOL_TIME_TYPE.MY_TEAM , this );
		}
	}

	public bool	is_Useable()
	{
		bool	retBool =	is_UseableDo();
		return retBool ;		
	}
	
	public void	startCoolTime()
	{
		if ( coolTime == null )
		{
			return ;
		}

		if ( coolTime.is_Useable() == false )
		{
			return ;
		}


		startCoolTimeDo() ;		
	}
}
