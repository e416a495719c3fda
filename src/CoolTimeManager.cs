/*
 * Per-team global cooldown. Components register through add_G_CoolTime into a my-team or an enemy
 * list. startGlobalCoolTime runs a coroutine that sets that team's static flag, calls
 * startCoolTime on each non-null registered entry, waits G_COOL_TIME_LEN seconds and clears the
 * flag. is_G_CoolTime reads the flag statically, and Awake resets both flags and lists.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// 글로벌 쿨타임 관리매니저.
public class CoolTimeManager : MonoBehaviour 
{
	// 유닛별 글로벌 쿨타임 초기화. ( 쿨타임 초기화, 쿨타임 종료 체크. ) CreatureUnit

	// G_COOL_TIME_LEN
	public float		_G_COOL_TIME_LEN = 0.5f ;				// 글로벌 쿨타임 길이. ( 마지막 공격후 추가 쿨타임 )
	
	// G_COOL_UPDATE_TIME
	public float		_G_COOL_UPDATE_TIME = 0.05f ;			// 쿨타임 갱신 딜레이 시간.
		
	// DUNGEON_SKILL_ZOOM_IN
	public float		_DUNGEON_SKILL_ZOOM_IN = 20.0f ;		// 스킬 발동시 줌인 딜레이,

	/// <summary>
	/// Static, so every CoolTimeManager shares these flags and each Awake resets them.
	/// </summary>
	static bool		m_bIsEnemyTeam_G_CoolTime = false ;		// 적팀 글로벌 쿨타임 사용 유무

	static bool		m_bIsMyTeam_G_CoolTime = false ;		// 아군팀 글로벌 쿨타임 사용 유무

	List<CoolTimeInterface>	m_list_myTeamG_CoolTime ;	// 아군팀 전부.

	List<CoolTimeInterface>	m_list_EnemyTeamG_CoolTime ;// 적팀 전부.

	public float	G_COOL_TIME_LEN
	{
		get { return _G_COOL_TIME_LEN ; }
	}

	public float	G_COOL_UPDATE_TIME
	{
		get { return _G_COOL_UPDATE_TIME ; }
	}

	public float	DUNGEON_SKILL_ZOOM_IN
	{
		get { return _DUNGEON_SKILL_ZOOM_IN ; }
	}

	void	Awake()
	{
		initData();
	}
	
	void	initData()
	{
		m_bIsMyTeam_G_CoolTime = false ;
		m_bIsEnemyTeam_G_CoolTime = false ;
		
		m_list_myTeamG_CoolTime = new List<CoolTimeInterface>();
		m_list_EnemyTeamG_CoolTime = new List<CoolTimeInterface>();
	}

	public void		add_G_CoolTime(Define.G_COOL_TIME_TYPE	in_type , CoolTimeInterface	in_coolTime )
	{
		// Any type other than MY_TEAM goes to the enemy list. Duplicates are not checked, so an
		// entry added twice gets startCoolTime twice.
		if ( in_type == Define.G_COOL_TIME_TYPE.MY_TEAM )
		{
			if ( m_list_myTeamG_CoolTime == null )
			{
				return ;
			}
			
			m_list_myTeamG_CoolTime.Add(in_coolTime);
		}
		else
		{
			if ( m_list_EnemyTeamG_CoolTime == null )
			{
				return ;
			}
			
			m_list_EnemyTeamG_CoolTime.Add(in_coolTime);
		}
	}
	
	public static bool	is_G_CoolTime( Define.G_COOL_TIME_TYPE	in_type)
	{
		bool	retBool = (in_type == Define.G_COOL_TIME_TYPE.MY_TEAM) ? m_bIsMyTeam_G_CoolTime : m_bIsEnemyTeam_G_CoolTime ;
		return	retBool ;
	}
	
	public void		startGlobalCoolTime( Define.G_COOL_TIME_TYPE	in_type )
	{
		// Calls can overlap, and each coroutine clears the flag after its own wait. With 0.5 s,
		// calls at t=0 and t=0.3 leave the flag false from t=0.5, not t=0.8.
		StartCoroutine(globalCoolTimePlay(in_type));
	}

	void			myTeamGlobalCoolStart()
	{
		if ( m_list_myTeamG_CoolTime == null )
		{
			return ;
		}	
		
		foreach( CoolTimeInterface findObj in m_list_myTeamG_CoolTime )
		{
			if ( findObj == null )
			{
				continue;
			}
			
			findObj.startCoolTime();
		}
	}
	
	void			enemyTeamGlobalCoolStart()
	{
		if ( m_list_EnemyTeamG_CoolTime == null )
		{
			return ;
		}	
		
		foreach( CoolTimeInterface findObj in m_list_EnemyTeamG_CoolTime )
		{
			if ( findObj == null )
			{
				continue;
			}
			
			findObj.startCoolTime();
		}
	}
	
	IEnumerator globalCoolTimePlay( Define.G_COOL_TIME_TYPE	in_type )
	{
		// 쿨타임 초기화.
		if ( in_type == Define.G_COOL_TIME_TYPE.MY_TEAM )
		{
			m_bIsMyTeam_G_CoolTime = true;
			myTeamGlobalCoolStart();
		}
		else
		{
			m_bIsEnemyTeam_G_CoolTime = true;
			enemyTeamGlobalCoolStart();
		}
		
		// WaitForSeconds counts scaled time, so a changed time scale stretches or shortens this
		// wait.
		yield return new WaitForSeconds(G_COOL_TIME_LEN);
		
		if ( in_type == Define.G_COOL_TIME_TYPE.MY_TEAM )
		{
			m_bIsMyTeam_G_CoolTime = false;
		}
		else
		{
			m_bIsEnemyTeam_G_CoolTime = false;
		}		
	}
}
