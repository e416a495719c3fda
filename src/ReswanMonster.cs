/*
 * Creates a stage's group monsters and its boss when the scene starts, keeps them inactive, and
 * reveals them when the player stays in this trigger. Start reads the stage spawn table and boss
 * data. MonsterSetting then builds the group monsters at the Point positions, builds the boss
 * inactive and assigns a roaming target. OnTriggerStay starts ShowMon, which activates everything
 * and calls BossApperDirect: it freezes the player, monsters and pets, points the camera at the
 * boss, plays an entrance clip and briefly shows up to four extra models. DelayTime releases
 * everything after the clip length. DunCallSample._VerCDN chooses between CDNLoadManager and
 * Resources for loading models.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using GameUtils;


public class ReswanMonster : MonLoadBase
{
	public GameObject BossPosition;
    
	StageData STAGE = null;
	
	GameObject StageBoss;
	
	GameObject BOSS;
	
	MonsterData BOSSData;
	string BOSSMODEL;
	int BossLevel;
	
	int STAGENUM;

    /// <summary>
    /// Seconds that DelayTime waits before play resumes, set from the boss entrance clip; static,
    /// so every instance shares one value.
    /// </summary>
    public static float aniTime;
	/// <summary>
	/// Extra models shown only during the boss entrance; BossChildCreate(false) destroys them.
	/// </summary>
	GameObject bossChildObj1;
	GameObject bossChildObj2;
	GameObject bossChildObj3;
	GameObject bossChildObj4;
	/// <summary>
	/// Optional wait before ShowMon activates monsters; zero skips the wait.
	/// </summary>
	public float waitSeconds;
	
	private delegate bool DF_RoamingTblCheck(string in_tblName, string in_objName, string in_pos);
	private delegate void DelegateFunc_int(int in_val);
	private delegate void DelegateSetMonster(int index, int level, GameObject point);
	
	void Start()
	{        
        initData();
        
        WorldMapData dunWorld = null;
        BOSS = null;
        BOSSData = null;
        // The spawn table is reached through the world map entry of the current dungeon; if either
        // lookup fails, STAGE stays null and MonsterSetting creates no group monsters.
        dunWorld = Singleton<XMLSingleton>.Instance.FindWorldMapData(Global.DungeonIndex);
        if(dunWorld != null)
        {
            StageData mons_data = Singleton<XMLSingleton>.Instance.FindMonRegenList(dunWorld.MLT_Index);
            if(mons_data != null)
            {
                STAGE = mons_data;
            }
        }
        
        if(BossPosition != null && STAGE != null)
        {
            if(STAGE.MRT_BOSS != 0)
            {
                MonsterData monsterdata = Singleton<XMLSingleton>.Instance.FindMonList(STAGE.MRT_BOSS);
                if(monsterdata != null)
                {
                    // In CDN mode only the model name and data are kept, and MonsterSetting builds
                    // the model; otherwise the prefab is loaded into BOSS now, and MonsterSetting
                    // instantiates it only when BOSS is non-null.
                    if(DunCallSample._VerCDN)
                    {
                        BOSSMODEL = monsterdata.MT_Model;
                        BOSSData = monsterdata;
                        BossLevel = STAGE.MRT_LV_Boss;
                    }
                    else
                    {
                        BOSSMODEL = monsterdata.MT_Model;
                        BOSS = Resources.Load("Monster/" + monsterdata.MT_Model) as GameObject;
                        BOSSData = monsterdata;
                        BossLevel = STAGE.MRT_LV_Boss;
                    }
                }
                else
                {
                    Debug.LogError("MonsterData is null : " + STAGE.MRT_BOSS);
                }
            }
        }
       
        // Runs even with no boss or stage; it can then still parse the map name and set up
        // roaming.
        MonsterSetting();
	}

	void OnTriggerStay(Collider other)
	{
		if ( other.CompareTag("Player") )
		{
			// Disabling the collider on the first stay frame starts ShowMon only once.
			transform.collider.enabled = false;
			StartCoroutine(ShowMon());
		}
	}
    
    IEnumerator ShowMon()
    {
        if(waitSeconds != 0)
        {
            yield return new WaitForSeconds(waitSeconds);
        }
        
        // 리젠된 몬스터들을 활성화한다.
        DF_crtDo d_func 
            = new DF_crtDo(
                in_crt => 
                {
                    // Group monsters are activated with their renderers hidden.
                    if(in_crt != null)
                    {
                        in_crt.set_rendererVisi(false);
                        in_crt.gameObject.SetActive(true);
                        DungeonGlobal.addMonsters(in_crt.gameObject);			// 던전 몬스터
                    }});
        
        groupMonForEach(d_func);
        
		// 보스 활성화
        if(BOSS != null)
        {
            // After MonsterSetting, BOSS is the built model in CDN mode and the loaded prefab
            // otherwise, and StageBoss is set whenever the boss was created.
            StageBoss.SetActive(true);
            CreatureBase bossCRT = StageBoss.GetComponent<CreatureBase>();
            if(bossCRT != null)
            {
                bossCRT.set_rendererVisi(false);
            }
            
			DungeonGlobal.addMonsters(StageBoss);			// 던전 몬스터

            // 보스 리젠 이펙트.
            if(DungeonGlobal.D_GLOBAL.isForceIgnoreUIByTutorial == false)
            {
                GameObject regen = null;
                if(makeEffect( ref regen, DungeonGlobal.D_GLOBAL.BOSS_REGEN, 
                    bossCRT.get_effPos(Define.EffPos.BOTTOM),
                    StageBoss.transform.rotation))
                {
                    // Parenting the regen effect keeps it attached to the boss.
                    regen.transform.parent = StageBoss.transform;
                }
            }

            BossApperDirect();
            
			Main.collider.enabled = false;
		}
    }
    
    void BossApperDirect()
    {
        // Clears the dungeon-running flag first; DelayTime sets it back to true.
        Global.Dungeon_Start = false;														// 일단 멈춰

        if(DungeonGlobal.D_GLOBAL.AUTOBTN != null)
        {
            DungeonGlobal.D_GLOBAL.AUTOBTN.setBtnMessageEnable(false);
        }
        if(StageBoss != null)
        {
            CreatureBase bossCRT = StageBoss.GetComponent<CreatureBase>();
            if(bossCRT != null)
            {
                bossCRT.setStop(true);
            }
        }
		if(DungeonGlobal.P_CTR != null)
			DungeonGlobal.P_CTR.setStop(true);
        
        // 잡몹들 멈추게 한다.
        DF_crtDo def = new DF_crtDo(in_crt => {if(in_crt != null && in_crt.CompareTag("Monster")){
            in_crt.setStop(true);}});
        DungeonGlobal.monstersForEach(def);
        
        // pet들 멈추게 한다.
        DF_crtDo def2 = new DF_crtDo(in_crt => {if(in_crt != null){ 
            in_crt.setStop(true);}});
        DungeonGlobal.petsForEach(def2);
        
        BossDirct bossDirct = StageBoss.GetComponent<BossDirct>();
        
        if(bossDirct != null 
          && bossDirct.hasCutScene == true)
        {
            // With a cut scene this returns before DelayTime is scheduled, so nothing in this
            // class releases the stops set above.
            return;
        }
        
        StartCoroutine(DungeonGlobal.FocusCamera.ZoomOutSetting(Time.time));
        
        if(DungeonGlobal.D_GLOBAL.isForceIgnoreUIByTutorial == false)
        {
            DungeonGlobal.D_GLOBAL.BossAppar.SetActive(true);
        }
        
        DungeonGlobal.FocusCamera.setTarget(DungeonGlobal.BOSS.transform, false);
        
        // Saves the current time scale and runs the entrance at 1.2x; DelayTime restores the saved
        // value only when a player exists.
        float ori_time = Time.timeScale;
        Time.timeScale = 1.2f;

        DungeonGlobal.BOSS.GetComponent<MonScript>().set_rendererVisi(true);
		BossChildCreate(true);
        
        // Prefers clip "13", then clip "11", and otherwise waits a fixed 3 s. Example: a 4 s clip
        // makes DelayTime wait 4 scaled seconds, about 3.33 real seconds at a time scale of 1.2.
        if(DungeonGlobal.BOSS.animation["13"] != null)
        {
			if(DunCallSample._VerCDN)
			{
				if(BOSSMODEL != string.Empty)
				{
					// The effect name is the boss model name plus "_Regeon"; an unparented
					// object's localPosition is its world position, so it spawns at BossPosition.
					string effModel = BOSSMODEL + "_Regeon";
					GameObject effectModel = CDNLoadManager.CreateEffect(effModel);
					if(effectModel != null)
					{
					    GameObject obj = Instantiate(effectModel) as GameObject;
					    obj.transform.localPosition = BossPosition.transform.position;
					    obj.transform.localScale = Vector3.one;
					}
				}
			}
			else
			{
	            if(BOSSMODEL != string.Empty)
	            {
	                string effModel = BOSSMODEL + "_Regeon";
                    GameDebug.Log("***** 리젠이펙트 생성 : " + effModel + "*****");
                    UnityEngine.Object effectModel = Resources.Load("Effects/Boss_Regeon/" + effModel);
                    if(effectModel != null)
                    {
                        GameObject obj = Instantiate(effectModel) as GameObject;
                        obj.transform.localPosition = BossPosition.transform.position;
                        obj.transform.localScale = Vector3.one;
                        GameDebug.Log("***** 리젠이펙트 위치 : " + obj.transform.localPosition + " *****");
                    }
                }
			}
            
            DungeonGlobal.BOSS.animation.CrossFade("13");
			aniTime = DungeonGlobal.BOSS.animation["13"].length;
        }
        else if(DungeonGlobal.BOSS.animation["11"] != null)
        {	
            DungeonGlobal.BOSS.animation.CrossFade("11");
			aniTime = DungeonGlobal.BOSS.animation["11"].length;
        }
        else
        {
            aniTime = 3.0f;
        }
		
        StartCoroutine(DelayTime(aniTime, ori_time));
    }
    
    /// <summary>
    /// With true, reads group 24, slots 0–3 of the current spawn table, builds each non-zero entry
    /// at Point[0..3] and enables its skinned and mesh renderers. With false, destroys the models
    /// that exist.
    /// </summary>
    void BossChildCreate(bool b_create)
	{
		if(b_create)
		{
			WorldMapData worldMap = Singleton<XMLSingleton>.Instance.FindWorldMapData(Global.DungeonIndex);
			StageData mons_data = Singleton<XMLSingleton>.Instance.FindMonRegenList(worldMap.MLT_Index);
			int bossChild1Index = mons_data.getMonIndex(24, 0);
			int bossChild2Index = mons_data.getMonIndex(24, 1);
			int bossChild3Index = mons_data.getMonIndex(24, 2);
			int bossChild4Index = mons_data.getMonIndex(24, 3);
			                                            
			bossChildObj1 = CheckBossChild(bossChild1Index, 0);
			if(bossChildObj1 != null)
			{
				for(int i = 0; i < bossChildObj1.GetComponent<MonScript>().SkinnedMesh.Length; i++)
				{
					bossChildObj1.GetComponent<MonScript>().SkinnedMesh[i].enabled = true;
				}
				for(int i = 0; i < bossChildObj1.GetComponent<MonScript>().MeshRen.Length; i++)
				{
					bossChildObj1.GetComponent<MonScript>().MeshRen[i].enabled = true;	
				}
			}
			
			bossChildObj2 = CheckBossChild(bossChild2Index, 1);
			if(bossChildObj2 != null)
			{
				for(int i = 0; i < bossChildObj2.GetComponent<MonScript>().SkinnedMesh.Length; i++)
				{
					bossChildObj2.GetComponent<MonScript>().SkinnedMesh[i].enabled = true;
				}
				for(int i = 0; i < bossChildObj2.GetComponent<MonScript>().MeshRen.Length; i++)
				{
					bossChildObj2.GetComponent<MonScript>().MeshRen[i].enabled = true;	
				}
			}
			
			bossChildObj3 = CheckBossChild(bossChild3Index, 2);
			if(bossChildObj3 != null)
			{
				for(int i = 0; i < bossChildObj3.GetComponent<MonScript>().SkinnedMesh.Length; i++)
				{
					bossChildObj3.GetComponent<MonScript>().SkinnedMesh[i].enabled = true;
				}
				for(int i = 0; i < bossChildObj3.GetComponent<MonScript>().MeshRen.Length; i++)
				{
					bossChildObj3.GetComponent<MonScript>().MeshRen[i].enabled = true;	
				}
			}
			
			bossChildObj4 = CheckBossChild(bossChild4Index, 3);
			if(bossChildObj4 != null)
			{
				for(int i = 0; i < bossChildObj4.GetComponent<MonScript>().SkinnedMesh.Length; i++)
				{
					bossChildObj4.GetComponent<MonScript>().SkinnedMesh[i].enabled = true;
				}
				for(int i = 0; i < bossChildObj4.GetComponent<MonScript>().MeshRen.Length; i++)
				{
					bossChildObj4.GetComponent<MonScript>().MeshRen[i].enabled = true;	
				}
			}
		}
		else
		{
			if(bossChildObj1 != null)
			{
				Destroy(bossChildObj1);
			}
			if(bossChildObj2 != null)
			{
				Destroy(bossChildObj2);
			}
			if(bossChildObj3 != null)
			{
				Destroy(bossChildObj3);
			}
			if(bossChildObj4 != null)
			{
				Destroy(bossChildObj4);
			}
		}
	}
	
    /// <summary>
    /// Looks up a monster table entry by index; the result can be null.
    /// </summary>
    MonsterData RequestMonsterData( int monIndex )
    {
        MonsterData monster				= null;
        monster	= Singleton<XMLSingleton>.Instance.FindMonList(monIndex);
        return monster;
    }
	
	/// <summary>
	/// Returns null when the index is 0; otherwise builds the model for that entry at Point[pos],
	/// using the same CDN or Resources choice as the boss.
	/// </summary>
	GameObject CheckBossChild(int bossChildIndex, int pos)
	{
		GameObject bossChild = null;
		if(bossChildIndex != 0)
		{		
			string modelName = string.Empty;
           	modelName = RequestMonsterData(bossChildIndex).MT_Model;
			if(DunCallSample._VerCDN)
			{
				bossChild = CDNLoadManager.CreateModel(modelName, Point[pos].transform.position, Point[pos].transform.rotation);
			}
			else
			{
            	bossChild = Instantiate(Resources.Load("Monster/" + modelName), Point[pos].transform.position, Point[pos].transform.rotation) as GameObject;
			}
		}
		return bossChild;
	}
	
    /// <summary>
    /// Waits for the entrance length, then hides the banner, destroys the extra models and releases
    /// the player, the boss, all monsters and all pets before marking the dungeon running again.
    /// </summary>
    IEnumerator DelayTime(float time, float oritime)
    {
        yield return new WaitForSeconds(time);
        

        DungeonGlobal.D_GLOBAL.BossAppar.SetActive(false);
		BossChildCreate(false);
		
		if(DungeonGlobal.P_CTR != null)
			DungeonGlobal.P_CTR.setStop(false);
        
        if(StageBoss != null)
        {
            CreatureBase bossCRT = StageBoss.GetComponent<CreatureBase>();
            if(bossCRT != null)
            {
                bossCRT.setStop(false);
            }
        }
        
        // In manual mode the camera zoom-out is replayed and the auto button message stays
        // disabled.
        if(DungeonGlobal.DUNGEONAUTO == false)
        {
            if(DungeonGlobal.D_GLOBAL.AUTOBTN != null)
                DungeonGlobal.D_GLOBAL.AUTOBTN.setBtnMessageEnable(false);
            StartCoroutine(DungeonGlobal.FocusCamera.ZoomOutSetting(Time.time));
        }
        
        
        // 잡몹들 풀게 한다.
        DF_crtDo def = new DF_crtDo(in_crt => { if(in_crt != null){ in_crt.setStop(false);}});
        DungeonGlobal.monstersForEach(def);
        
        // PET
        DungeonGlobal.petsForEach(def);
        
        
        Global.Dungeon_Start = true;

        if (DungeonGlobal.Player != null)
        {
            // The camera focus and the time scale are restored only when a player exists;
            // otherwise the 1.2x scale remains.
            DungeonGlobal.FocusCamera.setTarget(DungeonGlobal.Player.transform, false);

            Time.timeScale = oritime;
        }
    }
	
    void printParent(Transform in_trans)
    {
        // Logs the transform's name and then each ancestor's name up to the root, by recursion.
        if(in_trans == null){ return; }
        
        Debug.LogError("in_trans.name: " + in_trans.name);
        
        if(in_trans.parent == null){ return; }
        
        printParent(in_trans.parent);
    }
	// 몬스터 셋팅
	void MonsterSetting()
	{
        //지금 이 함수는 로딩 시에 한번만 하도록 되어 있으니. 다른 함수로 이 함수의 기능 로직을 사용하도록 편법을 쓰지 말자.
        // 	룰에 어긋난다: 쓸데없는 오해만 하게 된다.
        DelegateFunc_int monFunc = (int in_val)
            			=>{
                            // 스테이지 설정.
                            if(STAGE == null){ return; }    // 현재 스테이지의 레퍼런스가 여기 있는지 확인.
                            
                            // Creates every non-empty slot of one spawn group, all at the stage's
                            // single monster level.
                            int groupIndex = in_val;        // 각 그룹
                            int level = STAGE.getMonLevel();
                            
                            // Slot index i also selects the spawn point Point[i]; a table value of
                            // 0 marks an empty slot.
                            for(int index = 0; index < Define.Define.StageGroup_MonCount; ++index)
                            {
                                int monIndex = STAGE.getMonIndex(groupIndex, index);
                                if(monIndex == 0){ continue; }
                                
                                // 모든 그룹의 몬스터 생성.
                                if(makeMonster(monIndex, level, Point[index], false, groupMonForEach, STAGE) == null)
                                {
                                    GameDebug.Log("monsterSetting error index: " + Global.DungeonIndex 
                                      + " group: " + groupIndex + " i: " + index);
                                }
                            }
                        };
		
		// The first run of digits in Main's name picks the group: a name whose first digits are 3
		// gives group index 2. With no digits, Value is empty, TryParse fails, and the method logs
		// and returns before the boss and roaming setup.
		String mapname = System.Text.RegularExpressions.Regex.Match(Main.name, @"\d+").Value;
        int result = 0;
        if(Int32.TryParse(mapname, out result) == false)
        {
            Debug.LogError(String.Format("Global.DungeonIndex : {0}, Main.name: {1}", Global.DungeonIndex, Main.name));
            
            printParent(Main.transform);
            return;
        }

        monFunc(result-1);    // 몬스터 생성.
        
        // The CDN path builds the boss only when BossData was found; the other path needs the
        // loaded prefab in BOSS.
        if(DunCallSample._VerCDN)
		{
			if(BossPosition != null && BOSSData != null)
			{
				GameObject bossModel = CDNLoadManager.CreateModel(BOSSMODEL, BossPosition.transform.position, BossPosition.transform.rotation);
				BOSS = bossModel;
            	bossModel.name = "BOSS";	
            	// Scales the model by the table size factor; for example, MT_Size 1.5 on a
            	// unit-scale prefab gives 1.5.
            	bossModel.transform.localScale *= BOSSData.MT_Size;
                bossModel.GetComponent<NavMeshAgent>().enabled = false;
            	bossModel.transform.localRotation = BossPosition.transform.rotation;
            	bossModel.transform.localPosition = BossPosition.transform.position;

            	MonScript MON = bossModel.GetComponent<MonScript>();
            	MON.enabled = true;
            	MON.setCRTData(BOSSData);
				MON.m_ctrLevel = BossLevel;
	            
	            // Removes the PVP and pet controllers so the model acts only as a monster through
	            // MonScript.
	            Destroy(bossModel.GetComponent<PVPControl>());
	            Destroy(bossModel.GetComponent<PETCTR>());
	            
	            // Monster 제어를 위해 보스를 저장한다.
	            DungeonGlobal.BOSS	= bossModel;			// 보스 설정.
	            
	            StageBoss = bossModel;
	            // Kept inactive until ShowMon activates it.
	            bossModel.SetActive(false);
			}
		}
		else
		{
	        if(BossPosition != null && BOSS != null)
	        {
	            GameObject myBoss 
	                = GameObject.Instantiate(BOSS, 
	                                        BossPosition.transform.position, 
	                                        BossPosition.transform.rotation) as GameObject;
	            
	            myBoss.name = "BOSS";
	            
	            myBoss.transform.localScale *= BOSSData.MT_Size;
	            
	            MonScript MON = myBoss.GetComponent<MonScript>();
	            MON.enabled = true;
	            MON.setCRTData(BOSSData);
				MON.m_ctrLevel = BossLevel;
	            
	            Destroy(myBoss.GetComponent<PVPControl>());
	            Destroy(myBoss.GetComponent<PETCTR>());
	            
	            // Monster 제어를 위해 보스를 저장한다.
	            DungeonGlobal.BOSS	= myBoss;			// 보스 설정.
	            
	            GameDebug.Log("$$$ " + BOSS.name);
	            
	            StageBoss = myBoss;
	            myBoss.SetActive(false);
	        }
		}
        
        // 보스 따로 넣어줌.
        if(StageBoss != null)
        {
            // The boss is added to GroupMonster on its own because it comes from MRT_BOSS rather
            // than from the group table.
            GroupMonster.Add(StageBoss.GetComponent<MonScript>());
        }

        // 로밍 셋팅
        string[]			values 		= new string[3];
        // The roaming point is always created; the switch at the end destroys it unless a roaming
        // entry renamed it.
        GameObject TransPostion = new GameObject();
        RoamingData gRoamingData 				= DungeonGlobal.gRoamingData;
        // An entry applies only when its group name equals this object's name and its end position
        // is not null, empty or "0".
        DF_RoamingTblCheck roamingChk
            = (in_tblName, in_objName, in_pos) =>
            {
                if(in_tblName != in_objName)
                {
                    return false;
                }
                
                if(in_pos == null
                  || in_pos == "0"
                  || in_pos == String.Empty)
                {
                    return false;
                }
                
                return true;
            };
       
        if(gRoamingData != null)
        {
            for(int i = 0; i < gRoamingData.roaming_Group.Count; i++)
            {
                if(roamingChk(gRoamingData.roaming_Group[i], Main.name, gRoamingData.roaming_End[i]) == false)
                {
                    continue;
                }
                
                // The end position must read "x/y/z" with integer parts. For example, "10/0/-5"
                // becomes local position (10,0,-5) under MapTemp. Fewer than three parts throw
                // IndexOutOfRangeException, and non-integer parts make Int32.Parse throw.
                string[] splitValue = gRoamingData.roaming_End[i].Split('/');
                values[0] = splitValue[0];
                values[1] = splitValue[1];
                values[2] = splitValue[2];
                TransPostion.name = "Roaming" + (i+1);
                // The first matching entry wins, and its 1-based index names the point.
                break;
            }
        }
        
        // values[0] is non-null only when an entry matched.
        if(values[0] != null)
        {
			if(DungeonGlobal.MapTemp != null)
			{
            	TransPostion.transform.parent = DungeonGlobal.MapTemp.transform;	// 맵중심
			}
			
            TransPostion.transform.localPosition 
                = new Vector3(Int32.Parse(values[0]), Int32.Parse(values[1]), Int32.Parse(values[2]));
            
            DF_crtDo change 
                = new DF_crtDo(
                    (in_crt) => 
                    {
					    if(in_crt != null)
					    {
							MonScript script = in_crt.GetComponent<MonScript>();
							if(script != null)
							{
								// Each group monster, the boss included, gets this object and the
								// new point as its two roaming ends.
								script.RoamingSecter[0] = Main.transform;
								script.RoamingSecter[1] = TransPostion.transform;
							}
					    }
                    });
            
            groupMonForEach(change);
        }
        
        values = null;
        
        // Names "Roaming1" to "Roaming10" keep the point. Any other name destroys it, including
        // the default name from new GameObject() and a match at index 10 or later.
        switch (TransPostion.name)
        {
            case "Roaming1":
                break;
            case "Roaming2":
                break;
            case "Roaming3":
                break;
            case "Roaming4":
                break;
            case "Roaming5":
                break;
            case "Roaming6":
                break;
            case "Roaming7":
                break;
            case "Roaming8":
                break;
            case "Roaming9":
                break;
            case "Roaming10":
                break;
            default:
                Destroy(TransPostion);
                TransPostion = null;
                break;
        }
	}
}
