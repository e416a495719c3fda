/*
 * Dungeon global cooldown base that gets its manager from DungeonGlobal.D_GLOBAL, or null. A start
 * that the base accepts calls changeBackColor.
 */
using UnityEngine;

public class G_CoolTimeDun : GlobalCoolTime 
{
	public override CoolTimeManager getCoolTimeManager ()
	{
		if ( DungeonGlobal.D_GLOBAL == null )
		{
			return null ;
		}
		
		return DungeonGlobal.D_GLOBAL.coolTimeManager;
	}

	public override bool startCoolTimeDo ()
	{
		bool retStart = base.startCoolTimeDo ();
		if ( retStart )
		{
			changeBackColor(0.6f);
		}
		
		return retStart ;
	}
}
