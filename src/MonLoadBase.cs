/*
 * Base for objects that spawn groups of monsters at given points and track them in a list.
 * initData must run before makeMonster, which parents each monster under Main and adds it to
 * GroupMonster. groupMonForEach applies a callback to each non-null monster in that list.
 * makeMonster loads the model from the CDN or Resources, removes its pet and PVP components,
 * applies the level and AI table values, and gives each monster the group callback.
 */
using System.Collections.Generic;
using UnityEngine;

public class MonLoadBase : EffectMaker
{
	public GameObject[] Point;

    protected GameObject Main;
    protected List<MonScript> GroupMonster;

    protected void initData()
    {
        Main = gameObject;
        GroupMonster = new List<MonScript>();
    }

	public void groupMonForEach( DF_crtDo in_func )
	{
		// Before initData runs, the list is null and nothing is called.
		if ( GroupMonster == null )
			return;

		foreach ( CreatureBase mon in GroupMonster )
		{
			// Unity objects that have been destroyed compare equal to null, so dead monsters are
			// skipped even though they stay in the list.
			if( mon != null )
				in_func( mon );
		}
	}

	/// <summary>
	/// 몬스터 생성
	/// </summary>
	public MonScript makeMonster(int index, int level, GameObject point, bool in_isActive, DF_GM_ForEach in_func, MapLoadData in_mapLoadData)
	{
		if (point == null)
		{
			Debug.LogError("makeMonster error : can't point : " + index);
			return null;
		}


		MonsterData md = Singleton<XMLSingleton>.Instance.FindMonList(index);
		if (md == null)
		{
			Debug.LogError("makeMonster error : can't find Monster : " + index);
			return null;
		}

		MonScript monster;
		GameObject GO;

        if( DunCallSample._VerCDN )
        {
            GO = CDNLoadManager.CreateModel( md.MT_Model, point.transform.position, point.transform.rotation );

            if( GO == null )
            {
                Debug.LogError( string.Format( "Load FAILED : {0}\n", md.MT_Model ) );
                return null;
            }

            monster = GO.GetComponent<MonScript>();
        }
        else
        {
            Object preObject = (GameObject)Resources.Load("Monster/" + md.MT_Model, typeof(GameObject));

            if (preObject == null)
            {
                GameUtils.GameDebug.Log(string.Format("LOAD FAILED : {0}\n", "Monster/" + md.MT_Model));
                return null;
            }

            GO = (GameObject)Instantiate(preObject, point.transform.position, point.transform.rotation);
            monster = GO.GetComponent<MonScript>();
        }

		monster.enabled = true;
		
		monster.setCRTData(md);
		

		monster.m_ctrLevel = level;
		
		Destroy(GO.GetComponent<PVPControl>());
		Destroy(GO.GetComponent<PETCTR>());

		// Assigning transform.parent keeps the world position, so the monster stays on its spawn
		// point after it is parented under Main.
		GO.transform.position = point.transform.position;
		GO.transform.parent = Main.transform;

		// AI 셋팅 테이블값을 셋팅
		monster.MON_AbilityLV = in_mapLoadData.MON_AbilityLV;
		monster.MON_AbilityType = in_mapLoadData.MON_AbilityType;
		monster.MON_SkillLV = in_mapLoadData.MON_SkillLV;

		// The active state is applied only after setup, so even an inactive monster is fully
		// configured and listed.
		GO.SetActive(in_isActive);

		GroupMonster.Add(monster);

		// Each monster gets the group callback, so it can act on its whole group.
		monster.m_func_GroupMonForEach = in_func;

		return monster;
	}

}
