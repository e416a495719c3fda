/*
 * Spawns the player's dungeon character at a spawn point chosen by the party slot. Awake builds
 * the slot-to-child-name table and then calls makePlayer. makePlayer reads the current job from
 * WorldData, and createChar looks that job up again, gets a spawn transform from getLoadPos, and
 * instantiates the model through either the CDN loader or Resources. The spawned object is
 * renamed, its Player script is enabled, and it is published through the DungeonGlobal statics.
 * LoadTutorialCharacter overrides both makePlayer and getLoadPos.
 */
using System.Collections.Generic;
using UnityEngine;

public class LoadCharacter : MonoBehaviour
{
	// has BATTLE_POSITION can't change order

	Dictionary<BATTLE_POSITION, string> m_dic_LoadPosName;

	/// <summary>
	/// The table must exist before makePlayer runs, because getLoadPos returns null while the
	/// dictionary is null.
	/// </summary>
	void Awake()
	{
		initLoadPosName();

		makePlayer();
	}

	void initLoadPosName()
	{
		m_dic_LoadPosName = new Dictionary<BATTLE_POSITION, string>();

		m_dic_LoadPosName.Add(BATTLE_POSITION.FIRST, "LoadPlayer_1");
		m_dic_LoadPosName.Add(BATTLE_POSITION.SECOND, "LoadPlayer_2");
		m_dic_LoadPosName.Add(BATTLE_POSITION.THIRD, "LoadPlayer_3");
		m_dic_LoadPosName.Add(BATTLE_POSITION.FOURTH, "LoadPlayer_4");
	}

	public virtual void makePlayer()
	{
		CharJobData charJobData = Singleton<WorldData>.Instance.m_playerData.m_charData.GetCurJobData();
		JobData jobData = charJobData.GetXmlData();

		// voc and JT_Value go to createChar as the job and grade keys, and createChar uses them to
		// look the job row up in XMLSingleton.
		GameObject playerObject = createChar(jobData.voc, jobData.JT_Value);

		if (playerObject == null)
		{
			return;
		}

		playerObject.name = "Player";

		Player pleyerScript = playerObject.GetComponent<Player>();
		pleyerScript.enabled = true;

		DungeonGlobal.Player = playerObject;
		DungeonGlobal.P_CTR = pleyerScript;
		// Caches the agent's original speed as it stands at spawn time.
		DungeonGlobal.PlayerSpeed = DungeonGlobal.P_CTR.get_agentOrgSpeed();
	}

	protected virtual Transform getLoadPos()
	{
		if (m_dic_LoadPosName == null)
		{
			GameUtils.GameDebug.Log("m_dic_LoadPosName == null");
			return null;
		}
		// Pos is cast straight to the enum. A value outside the four keys is logged and gives
		// null.
		BATTLE_POSITION posIdx = (BATTLE_POSITION)DungeonInCharacter.Pos;
		if (false == m_dic_LoadPosName.ContainsKey(posIdx))
		{
			GameUtils.GameDebug.Log("m_dic_LoadPosName not exist key : " + posIdx);
			return null;
		}
		string loadPosName = m_dic_LoadPosName[posIdx];

		// If the child is missing, this object's own transform is the fallback, so the character
		// spawns at the spawner's pose.
		Transform loadPosTrans = transform.FindChild(loadPosName);
		if (loadPosTrans == null)
		{
			GameUtils.GameDebug.Log(loadPosName + " is not exist in " + name);
			loadPosTrans = transform;
		}
		return loadPosTrans;
	}

	protected GameObject createChar(int job, int in_jobGrade = 0)
	{
		if (Singleton<XMLSingleton>.Instance == null)
		{
			return (null);
		}

		JobData jd = Singleton<XMLSingleton>.Instance.FindJobData(job, in_jobGrade);
		if (jd == null)
		{
			return (null);
		}

		// The "Character/<Model>" path is used only by the Resources branch. The CDN branch takes
		// the bare model name.
		string name = Util.CombineString("Character/", jd.Model);
		string strJobModel = jd.Model;
		getLoadPos();
		
		Transform loadPosTrans = getLoadPos();
		
		if (DunCallSample._VerCDN)
		{
			GameObject player = CDNLoadManager.CreateModel(strJobModel, loadPosTrans.position, loadPosTrans.rotation);
			
			// Both branches strip PVPPlayer and pass the attack range, so the result is set up the
			// same way whichever loader is used.
			Destroy(player.GetComponent<PVPPlayer>());
			player.GetComponent<Player>().set_attRan(jd.JT_AttRan);
			return player;
		}
		else
		{
			Object chrRes = Resources.Load(name);
			
			if (chrRes == null)
				return null;

			GameObject player = (GameObject)Instantiate(chrRes, loadPosTrans.position, loadPosTrans.rotation);
			
			Destroy(player.GetComponent<PVPPlayer>());
			player.GetComponent<Player>().set_attRan(jd.JT_AttRan);
			return player;
		}
	}
}
