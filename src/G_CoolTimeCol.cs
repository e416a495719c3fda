/*
 * Colosseum global cooldown that gets its manager from ColGlobal. startCoolTime asks the delegate
 * given to initFunc and does nothing if no delegate is set or it returns true.
 */
using UnityEngine;

// 콜로세움용 글로벌 쿨타임.
public class G_CoolTimeCol : GlobalCoolTime , CoolTimeInterface
{
	DF_isStartCoolTime m_func_isCoolStart ;	
	
	
	public void	initFunc( DF_isStartCoolTime	in_func )
	{
		m_func_isCoolStart = in_func ;
	}
	
	public bool	is_Useable()
	{
		bool	retBool =	is_UseableDo();
		return retBool ;
	}
	
	public void	startCoolTime()
	{
		if ( m_func_isCoolStart == null )
		{
			return ;
		}
		
		if ( m_func_isCoolStart() )
		{
			return ;
		}
		
		startCoolTimeDo() ;		
	}

	public override CoolTimeManager getCoolTimeManager ()
	{
		if ( ColGlobal.Col_Global == null )
		{
			return null ;
		}

		return ColGlobal.Col_Global.coolTimeManager;
	}
}
