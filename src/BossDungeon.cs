/*
 * Spawns the boss for the current dungeon when the scene starts. The boss regen entry for
 * Global.DungeonIndex names a monster, and that monster's model is created at this object's
 * position and rotation, either through CDNLoadManager or from Resources under Monster/. The
 * spawned object is then registered with DungeonGlobal, set up through its MonScript with the
 * monster data and the stage's boss level, and stored as DungeonGlobal.BOSS.
 */
using UnityEngine;

public class BossDungeon : EffectMaker 
{
	
	private delegate void DelegateFunc_int3(int in_val1, int in_val2, int in_val3);

	private GameObject[] Phase2;
	private GameObject[] SumMonsters;
	private BossStageData B_Stage;
	public Transform[] POSITION;
	
    void Start() 
	{
		
		B_Stage = Singleton<XMLSingleton>.Instance.FindBossRegenList(Global.DungeonIndex);
		if(B_Stage == null) return;
        MonsterData Monster1 = Singleton<XMLSingleton>.Instance.FindMonList(B_Stage.BRT_BOSS1);

        GameObject m1 = null;
        if (DunCallSample._VerCDN)
        {
            m1 = CDNLoadManager.CreateModel(Monster1.MT_Model, transform.position, transform.rotation);
        }
        else
        {
            m1 = (GameObject)Instantiate(Resources.Load("Monster/" + Monster1.MT_Model), transform.position, transform.rotation);
        }
		
		if(m1 == null)
		{
			Debug.LogError("BossData Load Failed");
			return;
		}

        m1.name = "BOSS";
        Destroy(m1.GetComponent<PVPControl>());
        Destroy(m1.GetComponent<PETCTR>());

        DungeonGlobal.addMonsters(m1);

        MonScript Mon1 = m1.GetComponent<MonScript>();
        Mon1.enabled = true;
        Mon1.setCRTData(Monster1);
        Mon1.m_ctrLevel = B_Stage.BRT_LV_BOSS1;
        DungeonGlobal.BOSS = m1;
    }
}
