/*
 * Runs a one-off scripted dungeon event when an object tagged Player enters this trigger; the
 * inspector-set type picks the event. Events toggle tutorial flags, spawn an effect at a marker's
 * pose, teleport the player and pets behind a white fade and start the boss stage, reframe the
 * camera for a boss entrance, or switch combo skills on or off. The tutorial event sets NoDieFlag
 * and the boss cut scene clears it.
 */
using UnityEngine;
using System.Collections;

public class CutSceneTrigger : MonoBehaviour
{

	public enum TRIGGER_TYPE
	{
		none,
		TUTORIAL_DUNGEON_SETTING,
		CREATE_EFFECT,
		MOVE_POSITION,
		BOSS_APPEAR_CUT_SCENE,
		ABLE_COMBO_SKILL,
		UNABLE_COMBO_SKILL,
		MAX,
	}

	public TRIGGER_TYPE type;
	public GameObject effTarget;
	public GameObject refEffTarget;

	void OnTriggerEnter(Collider other)
	{
		if(other.CompareTag("Player"))
		{
			set(type);

			// Turning the collider off after the first player contact stops OnTriggerEnter from
			// firing again, so each event runs once.
			if(collider.enabled)
				collider.enabled = false;
		}
	}

	void set(TRIGGER_TYPE t)
	{
		switch (t)
		{
			// none and MAX leave the game state unchanged.
			case TRIGGER_TYPE.none:break;
			case TRIGGER_TYPE.TUTORIAL_DUNGEON_SETTING: SetTutorialSetting(); break;
			case TRIGGER_TYPE.CREATE_EFFECT: CreateEff(); break;
			case TRIGGER_TYPE.MOVE_POSITION: MovePos(); break;
			case TRIGGER_TYPE.BOSS_APPEAR_CUT_SCENE: ShowAppearCutScene (); break;
			case TRIGGER_TYPE.ABLE_COMBO_SKILL: ComboSkillManager.isSkip = false; break;
			case TRIGGER_TYPE.UNABLE_COMBO_SKILL: ComboSkillManager.isSkip = true; break;
            case TRIGGER_TYPE.MAX: break;

		}
	}

	void SetTutorialSetting()
	{
		DungeonGlobal.D_GLOBAL.isForceIgnoreUIByTutorial = true;
		DungeonGlobal.P_CTR.NoDieFlag = true;
	}

	void CreateEff()
	{
		// Spawns a copy of refEffTarget with effTarget's position and rotation; effTarget serves
		// only as a placement marker here.
		GameObject eff = Instantiate(refEffTarget, effTarget.transform.position, effTarget.transform.rotation) as GameObject;
	}

	void MovePos()
	{
		StartCoroutine(co_MovePos());
	}

	IEnumerator co_MovePos()
	{
		// Fades to white over 1 second and holds for 1, so the 2-second wait below ends with the
		// screen fully white, hiding the teleport.
		Fader.Instance.SetColor(Color.white).FadeIn(1).Pause(1);

		yield return new WaitForSeconds(2);
		Fader.Instance.FadeOut(0);
	
		Vector3 pos = effTarget.transform.position;

		// The agent is switched off while the transform is set directly, then switched back on
		// once the player is at the new position.
		DungeonGlobal.P_CTR.GetComponent<NavMeshAgent>().enabled = false;
		DungeonGlobal.P_CTR.transform.rotation = effTarget.transform.rotation;
		DungeonGlobal.P_CTR.transform.position = pos;

		DungeonGlobal.P_CTR.setStop(true);
		DungeonGlobal.P_CTR.setTARGET (null);
		DungeonGlobal.P_CTR.TargetMe_Null();
		DungeonGlobal.P_CTR.GetComponent<NavMeshAgent>().enabled = true;

		// Each pet gets the same marker pose and cleared stop and target state as the player.
		foreach(GameObject pet in DungeonGlobal.Pets)
		{
			PETCTR p = pet.GetComponent<PETCTR>();
			p.agent.enabled = false;

			pet.transform.rotation = effTarget.transform.rotation;
			pet.transform.position = pos;

			p.setStop(true);
			p.setTARGET(null);
			p.TargetMe_Null();
			
			p.agent.enabled = true;
		}

		if(DungeonGlobal.D_GLOBAL.AUTOBTN != null)
		{
			DungeonGlobal.D_GLOBAL.AUTOBTN.setBtnMessageEnable(false);
		}
		
		DungeonGlobal.P_CTR.moveEffOn(pos);

		DungeonGlobal.FocusCamera.setTarget(DungeonGlobal.P_CTR.transform , true);
        DungeonGlobal.FocusCamera.isValidate = true;
		StartCoroutine(DungeonGlobal.D_GLOBAL.bossDunStart(Global.DungeonIndex));
	}

	void ShowAppearCutScene()
	{
		DungeonGlobal.P_CTR.NoDieFlag = false;

		ChangeCameraTransform ();
	}

	void ChangeCameraTransform()
	{
		Hashtable hash = new Hashtable ();
		// With time 0, the -45 degree yaw is applied at once instead of animated.
		hash.Add ("y", -45);
		hash.Add ("time", 0);

		iTween.RotateAdd (DungeonGlobal.FocusCamera.gameObject , hash);
		DungeonGlobal.FocusCamera.SetCamPosData (new Vector3(-128 , 307 , 300));
		DungeonGlobal.FocusCamera.SetCamRotData (Quaternion.Euler (40 , 162 , -1));
	}
}
