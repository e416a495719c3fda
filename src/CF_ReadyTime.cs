/*
 * Ready timer whose length is set from outside by setCoolTime and whose update interval comes from
 * cf_cool_updateTime at Start.
 */
using UnityEngine;

public class CF_ReadyTime : SpriteCoolTime
{
	public float	cf_cool_updateTime = 0.01f;
	void Start()
	{
		COOL_UPDATE_TIME = cf_cool_updateTime;
	}

	public void	setCoolTime( float in_time )
	{
		m_coolTimeLen =  in_time;
	}
}
