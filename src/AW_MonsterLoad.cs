/*
 * Builds one creature group per stage of the map data when the component starts and queues the
 * groups in stage order. startGroup hands them out one at a time, activating each group and
 * reporting its size. AW_MonsterLoad_init has to run before Start, because Start loads from the
 * map data and level that it stores.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// 동맹전 몬스터 클래스
public class AW_MonsterLoad : MonLoadBase
{
	public DF_Callback_Start m_func_StartCallBack ;
	public delegate void DF_Callback_Start();
	
	private AllianceMapData m_mapData = null;
	
	private Queue<AW_GrouopData> m_queueGrouop;
	
	private int m_iLevel;
	
	// Use this for initialization
	void Start () 
	{
		m_queueGrouop = new Queue<AW_GrouopData>();
		
		initData();
		
		StartCoroutine(StartFirstLoad());
	}
	
	private IEnumerator StartFirstLoad()
	{
		loadAllMonster();
		// The start callback runs only after the end of the frame in which all groups were built.
		yield return new WaitForEndOfFrame();

		// 시작 콜백 
		if (m_func_StartCallBack != null)
		{
			m_func_StartCallBack();
		}
	}
	
	public void AW_MonsterLoad_init(AllianceMapData in_mapData, DF_Callback_Start in_func, int in_level)
	{
		m_mapData = in_mapData;
		m_func_StartCallBack = in_func;
		m_iLevel = in_level;
	}
	
	
	/// <summary>
	/// Returns without loading when no map data was set. The queue then stays empty, so startGroup
	/// returns 0.
	/// </summary>
	public void loadAllMonster()
	{
		if (m_mapData == null)
		{
			return;
		}
		int iStageSize = m_mapData.AMIT_Stage;
		for (int i = 0; i < iStageSize; i++)
		{
			loadStart(i, m_iLevel);
		}
	}
	
	//stage몬스터가 다 끝나면 다음떼 몬스터가 시작된다.
	public int startGroup( int in_stage )
	{
		// Groups come out one per call in the order loadStart queued them. A return of 0 means no
		// group was left.
		int iReturn = 0;
		
		if (m_queueGrouop == null)
		{
			return iReturn;
		}
		
		if (m_queueGrouop.Count == 0)
		{
			return iReturn;
		}
		
		// 이번에 시작하는 몬스터
		AW_GrouopData group = m_queueGrouop.Dequeue();
		if (group == null)
		{
			return iReturn;
		}

		// 해당 스테이지의 몬스터를 강제 시작
		group.acitiveAll();
 
		iReturn = group.LoadCount;
		
		// 총 몬스터 수를 리턴
		return iReturn;
	}
	
	//load , 난이도에 따른 몬스터 생성.
	public void loadStart(int in_nowStage, int in_level)
	{
		AW_GrouopData group = new AW_GrouopData();
		
		int monsterCount = 0;
		
		// Slot i uses spawn point Point[i], and a monster index of 0 marks an empty slot. Example:
		// three nonzero indexes with one failed makeMonster give a LoadCount of 2.
		for(int i = 0 ; i < Define.Define.AMGroup_MonCount; i++)
		{
			int idx 		= m_mapData.getMonIndex(in_nowStage, i);
			int playerLevel = in_level;
			
			if(idx != 0)
			{			
				// Passing the group's groupMonForEach lets the monster run a delegate over its
				// group's members.
				MonScript mon = makeMonster(idx, playerLevel, Point[i], false, group.groupMonForEach, m_mapData);
				
				if(mon != null)
				{
					group.addCRT(mon);
					monsterCount++;
				}
				else if (m_mapData != null)
				{
					GameUtils.GameDebug.Log("loadStart error m_mapData " + m_mapData.AMIT_Index +
						" stage: " + in_nowStage + " i: " + i);
				}

			}
		}
		
		group.LoadCount = monsterCount;
		
		m_queueGrouop.Enqueue(group);
	}
}
