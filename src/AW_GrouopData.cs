/*
 * Holds the creatures of one group so they can be handled together. The loader adds each created
 * creature and records how many loaded, then later activates the whole group at once; callers can
 * also run a delegate over every member.
 */
using UnityEngine;
using System.Collections.Generic;

// 동맹전 그룹 데이터
public class AW_GrouopData
{
	private List<CreatureBase> m_listCRT;
	
	public AW_GrouopData ()
	{
		m_listCRT = new List<CreatureBase> ();
	}

	private int m_iLoadCount;
	public int LoadCount
	{
		get { return m_iLoadCount; }
		set { m_iLoadCount = value; }
	}
	
	// 정해진 func을 돌림
	public void groupMonForEach(DF_crtDo in_func)
	{
		if (m_listCRT == null)
		{
			return;
		}
		
		// Null entries accepted by addCRT are skipped here and in acitiveAll.
		foreach (CreatureBase crtData in m_listCRT )
		{
			if (crtData == null)
			{
				continue;
			}
			
			in_func(crtData);
		}
	}
	
	public void addCRT(CreatureBase in_crt)
	{
		if (m_listCRT == null)
		{
			return;
		}
		
		m_listCRT.Add(in_crt);
	}
	
	public void acitiveAll()
	{
		if (m_listCRT == null)
		{
			return;
		}
		
		int iSize = m_listCRT.Count;
		for(int i = 0; i < iSize; i++)
		{
			CreatureBase crt = m_listCRT[i];
			if (crt == null)
			{
				continue;
			}
			
			crt.gameObject.SetActive(true);
		}
	}
}
