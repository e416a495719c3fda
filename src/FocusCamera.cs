/*
 * Drives a dungeon camera rig: this transform follows a Target, and the main camera in
 * DungeonGlobal.MainCamera has its local pose set around it. startDo loads a start pose into
 * vec_StartPos and qt_StartRot, then plays an intro, either a 360-degree spin or a boss focus. The
 * intro ends by easing the camera back to that pose, restoring its rotation and zooming out. Most
 * animations are coroutines that do one step, wait 0.01 seconds and start a fresh copy of
 * themselves until a time limit passes. The same start pose is reused when look-at mode ends. An
 * ending sequence poses the characters, slows time and finally sets the reward flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameUtils;

/// <summary>
/// Pairs a sky name with a texture; loadSkyMap matches name against the map table's SKY_File value.
/// </summary>
[System.Serializable]
public class TextureData
{
    public string name = null;
    public Texture texture = null;
}

public class FocusCamera : MonoBehaviour {
	/// <summary>
	/// Length in seconds of the opening spin; StartRotationRolling reaches 360 degrees when this
	/// time has elapsed.
	/// </summary>
	public static readonly float CAMERA_ROTATION_TIME = 3f;
	/// <summary>
	/// Seconds that the boss focus and the slowed ending each last, counted by WaitForSeconds in
	/// scaled time.
	/// </summary>
	private const float EndSlowTime = 2.0f;
	public Transform Target{
		get { return m_Target; }
		set { m_Target = value; }
	}
	private Transform m_Target;
	/// <summary>
	/// Wait between steps of every self-restarting camera coroutine, and also the per-step increase
	/// in RadialBlurCtr.
	/// </summary>
	private const float ZoomIn_updateTime = 0.01f;
	public UILabel ZOOM_Label;
	public UISprite ZOOM_Btn;
	public int nTestValue = 1;
	public float currentView;
	public GameObject SocialPos;
	private Vector3 vec1;
	private Vector3 vec2;
	public Vector3 NowPos;
	public Quaternion NowQuaternion;
	/// <summary>
	/// Seconds taken to ease the main camera back to the start pose when look-at mode ends.
	/// </summary>
	private const float f_lerpTimeLen = 0.5f;
	public Player p;
	private string[] StartPos;
	private string[] StartRot;
	/// <summary>
	/// Start pose of the main camera in local space. It is set through SetCamPosData and
	/// SetCamRotData and read by Validate and by every return-to-start animation.
	/// </summary>
	private Vector3 vec_StartPos;
	Quaternion qt_StartRot;
	/// <summary>
	/// Set once the intro hands control back: at once in AW mode, in gotoStartPos, or at the end of
	/// the boss focus.
	/// </summary>
	public bool START = false;
    [SerializeField]
    public List<TextureData> list_SkyTexData;
	[SerializeField]
	public GameObject skyPlane;

	private bool m_bIsLoockAtTarget;

	public bool bIsLoockAtTarget{
		get { 
			return m_bIsLoockAtTarget;
		}
		set{ 
			// Only a change does anything. Switching off eases the main camera back to the start
			// pose, and that move then runs the queued monster-death callbacks.
			if (value != m_bIsLoockAtTarget) {
				m_bIsLoockAtTarget = value;
				if (!value)
				{
					setStartPosRot_Lerp();
				}
			}
		}
	}

	/// <summary>
	/// One-shot request to Update: snap the camera to the start pose and this rig onto Target, then
	/// clear the flag.
	/// </summary>
	public bool	isValidate = false;
	/// <summary>
	/// While true, Update leaves this transform where it is during play.
	/// </summary>
	public bool positionLock = false;
	/// <summary>
	/// Callbacks waiting for look-at mode to end; loockAtTargetEnd runs them and then clears the
	/// list.
	/// </summary>
	private List<DF_MON_DIE_proc> m_list_monDieCallBack;


	void Start () 
	{
		m_list_monDieCallBack = new List<DF_MON_DIE_proc>();
	}

	/// <summary>
	/// A null transform is ignored and the old Target stays. With in_isPosForced the rig jumps to
	/// the new target instead of easing over in Update.
	/// </summary>
	public void setTarget(Transform in_transform, bool in_isPosForced = false)
	{
		if (in_transform == null)
		{
			return;
		}

		Target = in_transform;
		if (in_isPosForced)
		{
			transform.position = Target.position;
		}
	}

	/// <summary>
	/// InitData has to run first so that the start pose exists before any intro step reads it. In
	/// AW mode there is no intro: the rig faces world forward and START is set at once.
	/// </summary>
	public void startDo(bool in_isAW)
	{
		InitData(in_isAW);
		if (in_isAW == false)
		{
			firstCamAct();
		}else
		{
			transform.rotation = Quaternion.Euler(0f, 0f, 0f);
			NowPos = DungeonGlobal.MainCamera.transform.localPosition; 
			START = true; 
		}
	}

	public void setSkyActive(bool in_isActive)
	{
		if (skyPlane == null)
		{
			GameDebug.Log("FocusCamera skyPlane == null");
			return;
		}
		skyPlane.SetActive(in_isActive);
	}

	private void loadSkyMap(string in_mapName)
	{
		// An empty name or "0" means this map has no sky, so the sky plane is hidden.
		if (in_mapName == string.Empty
			|| in_mapName == "0")
		{
			setSkyActive(false);
			return;
		}

		
		if (list_SkyTexData == null)
		{
			GameDebug.Log("FocusCamera list_SkyTexData == null");
			return;
		}

		// Takes the first entry whose name equals the map name. A missing entry or a missing
		// texture only logs and leaves the current texture in place.
		TextureData textureDataFind = list_SkyTexData.Find(x=>x.name == in_mapName);
		if (textureDataFind != null)
		{
			if (textureDataFind.texture != null)
			{
				skyPlane.renderer.material.mainTexture = textureDataFind.texture;
			}else
			{
				GameDebug.Log("FocusCamera " + in_mapName + " is null tex in list_SkyTexData");
			}
		}else
		{
			GameDebug.Log("FocusCamera " + in_mapName + " is out of list_SkyTexData");
		}

		// The list is emptied after one lookup, so a second call finds no entry and only logs.
		list_SkyTexData.Clear();
	}

	void InitData(bool in_isAW)
	{
		if (DungeonGlobal.Player != null)
		{
			p = DungeonGlobal.Player.GetComponent<Player>();
		}

		if (in_isAW == false)
		{
			WorldMapData worldMapData = Singleton<XMLSingleton>.Instance.FindWorldMapData(Global.DungeonIndex );
			if (worldMapData != null)
			{
				// Table strings hold three values split on '/'; for example "0/12/-15" gives (0,
				// 12, -15). The rotation string is read the same way, as Euler degrees.
				StartPos = worldMapData.PL_Camera_Position.Split('/');
				StartRot = worldMapData.PL_Camera_Rotation.Split('/');
				SetCamPosData(new Vector3(float.Parse(StartPos[0]), float.Parse(StartPos[1]), float.Parse(StartPos[2])));
				SetCamRotData(Quaternion.Euler(float.Parse(StartRot[0]), float.Parse(StartRot[1]), float.Parse(StartRot[2])));
				loadSkyMap(worldMapData.SKY_File);
			}else
			{
				// Without a table row the start pose keeps whatever it held before.
				GameDebug.Log("FocusCamera  index[" + Global.DungeonIndex.ToString() + "] is no tbl data");
			}
		}else
		{
			// In AW mode the camera's current local pose becomes the start pose, so a return to
			// start leaves the camera where it is.
			setSkyActive(false);
			SetCamPosData(DungeonGlobal.MainCamera.transform.localPosition );
			SetCamRotData(DungeonGlobal.MainCamera.transform.localRotation );
		}
	}
	public void SetCamPosData(Vector3 vec)
	{
		vec_StartPos = vec;
	}
	public void SetCamRotData(Quaternion q)
	{
		qt_StartRot = q;
	}
	void firstCamAct()
	{
		// Boss dungeons focus on the boss; all other dungeons spin the rig once around the target.
		if(DungeonGlobal.m_gDunType == Define.DungeonType.BOSS)
		{
			StartCoroutine(BossDungeonCameraSetting());
		}else
		{
            StartCoroutine(StartRotationRolling(Time.time));
		}
	}
	// Update is called once per frame
	void Update ()
	{
		// Nothing moves until a Target is set.
		if(Target == null)
			return;



		if(Global.Dungeon_Start)
		{
			if (positionLock)
			{
				return;
			}
			// Snaps in a single frame: the camera goes to the start pose and the rig onto Target.
			if(isValidate)
			{
				
				Validate();
				transform.position = Target.transform.position;
				isValidate = false;
			}else
			{
				// Moves a fraction of 2 × deltaTime of the remaining distance each frame, about
				// 3.3% at 60 FPS, so the rig trails the target and slows as it closes in.
				transform.position = Vector3.Lerp(transform.position, Target.transform.position, 2.0f * Time.deltaTime);
			}

			if (bIsLoockAtTarget)
			{
				// Turns the main camera toward the rig, which sits on the Target.
				DungeonGlobal.MainCamera.transform.LookAt(transform);
			}
		}
		else
		{
			// While Global.Dungeon_Start is false, the rig tracks the target's X and Z at height 0
			// with no easing.
			transform.position = new Vector3(Target.position.x, 0.0f, Target.transform.position.z);
		}
	}

	public void setMonDieCallBack(DF_MON_DIE_proc in_func)
	{
		// Before Start has created the list, the callback is dropped.
		if (m_list_monDieCallBack == null)
		{
			return;
		}
		m_list_monDieCallBack.Add(in_func);
	}

	IEnumerator BossDungeonCameraSetting()
	{
		// Without a boss, the rig falls back to the player and runs one follow step at once.
		if (DungeonGlobal.BOSS != null)
		{
			Target = DungeonGlobal.BOSS.transform;
		}else if (DungeonGlobal.Player != null)
		{
			Target = DungeonGlobal.Player.transform;
			Update ();
		}
		// The boss stays in focus for EndSlowTime seconds before the rig switches to the player.
		yield return new WaitForSeconds(EndSlowTime);
		if (DungeonGlobal.Player != null)
		{
			Target = DungeonGlobal.Player.transform;
		}
		if (DungeonGlobal.MainCamera != null)
		{	
			NowPos = DungeonGlobal.MainCamera.transform.localPosition; 
		}
		START = true;

	}

    IEnumerator StartRotationRolling(float S_Time)
    {
		// Yaw is the elapsed fraction of CAMERA_ROTATION_TIME times 360, so 1.5 s gives 180
		// degrees. Mathf.Lerp clamps, so any later step holds 360.
		transform.rotation = Quaternion.Euler(0f, Mathf.Lerp(0f, 360f, (Time.time - S_Time) / CAMERA_ROTATION_TIME), 0f);

        yield return new WaitForSeconds(ZoomIn_updateTime);
		// When the spin ends, the camera's current local position becomes the starting point of
		// the return move.
		if(Time.time - S_Time <= CAMERA_ROTATION_TIME)
        {
            StartCoroutine(StartRotationRolling(S_Time));
        }else
        {
			gotoStartPos(DungeonGlobal.MainCamera.transform.localPosition);
        }
    }

	public void gotoStartPos(Vector3 in_currPos)
	{
		// Clears the yaw left over from the spin and records the camera's current position as
		// NowPos for ReturnCameraSetting.
		transform.rotation = Quaternion.Euler(0f, 0f, 0f);
		NowPos = in_currPos; 
		START = true; 
		StartCoroutine(ReturnCameraSetting(Time.time));
	}

	public void setStartPosRot()
	{
		// CameraShake then stores the restored position, so its saved origin matches the start
		// pose.
		Validate();
		CameraShake camShake = DungeonGlobal.MainCamera.GetComponent<CameraShake> ();
		if (camShake != null)
		{
			camShake.saveORG_pos ();
		}
	}

	public void Validate()
	{
		DungeonGlobal.MainCamera.transform.localPosition = vec_StartPos;
		DungeonGlobal.MainCamera.transform.localRotation = qt_StartRot; 
	}

	public void loockAtTargetEnd()
	{
		setStartPosRot();
		// Each callback runs once, because the list is cleared after the pass; null entries are
		// skipped.
		if (m_list_monDieCallBack == null
		    || m_list_monDieCallBack.Count == 0)
		{
			return;
		}

		foreach (DF_MON_DIE_proc cb in m_list_monDieCallBack)
		{
			if (cb != null)
			{
				cb();
			}
		}
		m_list_monDieCallBack.Clear();
	}

	public void setStartPosRot_Lerp()
	{
		Vector3 fromPos = DungeonGlobal.MainCamera.transform.localPosition;
		Quaternion fromRot =  DungeonGlobal.MainCamera.transform.localRotation;
		// Captures the camera's current pose as a fixed start point, so every step lerps from the
		// same place.
		StartCoroutine(Default_CameraSetting(Time.time,	fromPos, fromRot, f_lerpTimeLen));
	}

	public IEnumerator Default_CameraSetting(float in_StartTime, 
											Vector3 in_firstPos, 
											Quaternion in_firstRot, 
											float in_timeLen)
	{
		if (DungeonGlobal.MainCamera == null)
		{
			yield break;
		}

		// The rate is elapsed time over duration; at 0.25 s of 0.5 s the camera has moved halfway.
		// Lerp clamps any rate above 1.
		float f_befDiffTime = Time.time - in_StartTime;
		float f_rate = f_befDiffTime / in_timeLen;
		
		DungeonGlobal.MainCamera.transform.localPosition = Vector3.Lerp(in_firstPos, vec_StartPos, f_rate);
		DungeonGlobal.MainCamera.transform.localRotation = Quaternion.Lerp(in_firstRot, qt_StartRot, f_rate);
		yield return new WaitForSeconds(ZoomIn_updateTime);
		
		float f_aftDiffTime = Time.time - in_StartTime;
		if (f_aftDiffTime < in_timeLen)
		{
			StartCoroutine(Default_CameraSetting(in_StartTime, 
													in_firstPos, 
													in_firstRot, 
													in_timeLen));
		}else
		{
			// The last step can stop short of rate 1, so loockAtTargetEnd first snaps to the exact
			// pose through Validate and only then runs the callbacks.
			loockAtTargetEnd();
		}
	}


	public IEnumerator ReturnCameraSetting(float S_Time)
	{
		// If the camera or the player controller is missing, the chain stops and firstCamSetting
		// never runs.
		if ( (DungeonGlobal.MainCamera == null)
		    || (DungeonGlobal.P_CTR == null))
		{
			yield break;
		}
	
		// The lerp factor is the raw number of elapsed seconds, so the camera reaches the start
		// position after one second whatever the distance.
		DungeonGlobal.MainCamera.transform.localPosition = new Vector3(Mathf.Lerp(NowPos.x, vec_StartPos.x, Time.time - S_Time),
                                                                       Mathf.Lerp(NowPos.y, vec_StartPos.y, Time.time - S_Time),
                                                                       Mathf.Lerp(NowPos.z, vec_StartPos.z, Time.time - S_Time));
		// The camera keeps facing the player during the move; firstCamSetting later restores the
		// stored rotation.
		DungeonGlobal.MainCamera.transform.LookAt(DungeonGlobal.P_CTR.transform);
		yield return new WaitForSeconds(ZoomIn_updateTime);
		// Unity's Vector3 comparison tolerates tiny differences, so the chain ends once a second
		// has passed.
		if(DungeonGlobal.MainCamera.transform.localPosition != vec_StartPos)
		{
			StartCoroutine(ReturnCameraSetting(S_Time));
		}else
		{
			firstCamSetting();
		}

	}
	// 이 함수가 캐릭터등장 연출 정지 연출 끝난후 플레이어 카메라 돌아오는 연출임!
	public void firstCamSetting()
	{
		// The zoom-out and its lock on the auto button apply only in manual play.
		if(!DungeonGlobal.DUNGEONAUTO)
		{
			if (DungeonGlobal.D_GLOBAL.AUTOBTN != null)
			{
				DungeonGlobal.D_GLOBAL.AUTOBTN.setBtnMessageEnable(false);
			}
			
			StartCoroutine(ZoomOutSetting(Time.time));
		}

		DungeonGlobal.MainCamera.transform.localRotation = qt_StartRot;
		// SmoothLookAt is switched on only here, after the return move's own LookAt calls have
		// finished.
		DungeonGlobal.MainCamera.GetComponent<SmoothLookAt>().enabled = true;
		CameraShake camEff = DungeonGlobal.MainCamera.GetComponent<CameraShake>();
		if (camEff != null)
		{
			camEff.saveORG_pos();
		}


		// When a social skill is available, a one-second shake follows the intro.
		if(DungeonGlobal.AbleSocialSkill)
		{
			StartCoroutine (ShakeCamera(Time.time)); 
		}

	}
	public IEnumerator ZoomOutSetting(float S_Time)
	{
		// Each step lerps from the current FOV with a factor equal to the elapsed seconds. At 0.5
		// s it moves half of the remaining gap toward 27.
		DungeonGlobal.MainCamera.fieldOfView = Mathf.Lerp(DungeonGlobal.MainCamera.fieldOfView, 27f, Time.time - S_Time);
		yield return new WaitForSeconds(ZoomIn_updateTime);
		if((Time.time - S_Time) < 1)
		{
			StartCoroutine(ZoomOutSetting(S_Time));
		}else
		{
			if (DungeonGlobal.D_GLOBAL.AUTOBTN != null)
			{
				DungeonGlobal.D_GLOBAL.AUTOBTN.setBtnMessageEnable(true);
			}
			// The final value is 27 scaled by SetCameraView.m_fieldOfView.
			DungeonGlobal.MainCamera.fieldOfView = 27f * SetCameraView.m_fieldOfView;
		}
	}

	public void ZoomSetting(float in_zoom_FOV, float in_remainTime, DF_callback in_func = null)
	{
		// WaitForSeconds counts scaled time, so scaling the step keeps it near 0.01 real seconds:
		// at time scale 0.5 it waits 0.005 scaled seconds, which is about 0.01 real seconds. The
		// scale is read only once, at this call.
		float time_updateTime = ZoomIn_updateTime * Time.timeScale;
		StartCoroutine(Zoom(Time.time, in_zoom_FOV, in_remainTime, in_func, time_updateTime));
	}

	public IEnumerator Zoom(float S_Time, float in_zoom_FOV, 
		float in_remainTime, DF_callback in_callback, float updateTime)
	{
		DungeonGlobal.MainCamera.fieldOfView = Mathf.Lerp(DungeonGlobal.MainCamera.fieldOfView, in_zoom_FOV, Time.time - S_Time);
		yield return new WaitForSeconds(updateTime);
		// in_remainTime is measured against Time.time, which is scaled as well.
		if((Time.time - S_Time) < in_remainTime)
		{
			StartCoroutine(Zoom(S_Time, in_zoom_FOV, in_remainTime, in_callback, updateTime));
		}else
		{
			// At the finish the FOV is set to the target times m_fieldOfView, and the optional
			// callback runs once.
			DungeonGlobal.MainCamera.fieldOfView = in_zoom_FOV * SetCameraView.m_fieldOfView;

			if (in_callback != null)
			{
				in_callback();
			}
		}
	}

	public IEnumerator AUTOMODE_VIEW_SETTING(float S_Time)
	{
		if (DungeonGlobal.P_CTR == null)
		{
			yield break;
		}

		float Value = 0f;
		if(!DungeonGlobal.P_CTR.isTARGET_null())
		{
			Value = 27f;
		}else
		{
			Value = 27f;
		}
		// A change in the target view restarts the lerp clock.
		if(currentView != Value)
		{
			S_Time = Time.time;
			currentView = Value;
		}
		yield return new WaitForSeconds(ZoomIn_updateTime);
		DungeonGlobal.MainCamera.fieldOfView = Mathf.Lerp(DungeonGlobal.MainCamera.fieldOfView, Value, Time.time - S_Time) * SetCameraView.m_fieldOfView; 
		// Loops while auto mode is on and the game is not over; turning either off stops it after
		// the current step.
		if(DungeonGlobal.DUNGEONAUTO && !DungeonGlobal.GameOver)
		{
			StartCoroutine(AUTOMODE_VIEW_SETTING(S_Time));
		}
	}
	IEnumerator RadialBlurCtr(CC_RadialBlur focus)
	{
		// Raises the blur by 0.01 per step until it reaches 0.17, which takes about 17 steps
		// starting from 0.
		focus.amount += ZoomIn_updateTime;
		yield return new WaitForSeconds(ZoomIn_updateTime);
		if(focus.amount < 0.17f)
		{
			StartCoroutine(RadialBlurCtr(focus));
		}
	}
	// CameraEffect 자리
	
	public IEnumerator ShakeCamera(float S_Time)
	{
		// Offsets are ints from -5 to 5, since Random.Range excludes the integer maximum. Each
		// offset is undone 0.01 s later, and the chain runs for about one second.
		int PosX = Random.Range(-5, 6);
		int PosY = Random.Range(-5, 6);
		int PosZ = Random.Range(-5, 6);
		DungeonGlobal.MainCamera.transform.position += new Vector3(PosX, PosY, PosZ);
		yield return new WaitForSeconds(ZoomIn_updateTime);
		DungeonGlobal.MainCamera.transform.position -= new Vector3(PosX,PosY,PosZ);
		if(Time.time - S_Time <= 1)
		{
			StartCoroutine(ShakeCamera(S_Time));
		}
	}

	delegate Quaternion DelegateFunc_getRot(Vector3 in_targetPos, Vector3 in_nowPos);
	private void EndingStartSetting()
	{
		DelegateFunc_getRot getRot = (in_targetPos, in_nowPos) => {
			Vector3 targetDir = in_targetPos - in_nowPos;
			targetDir.y = 0;
			Quaternion rot = Quaternion.LookRotation(targetDir); 
			return rot;
		};

		DunBuTime.setTimeScale	(1f, false);

		if (DungeonGlobal.D_GLOBAL.AUTOBTN != null)
		{
			DungeonGlobal.D_GLOBAL.AUTOBTN.setBtnMessageEnable(false);
		}


		DungeonGlobal.P_CTR.playAni(DungeonGlobal.P_CTR.str_POSE_ANI, false);
		// Agents are disabled so that navigation does not move the posed characters.
		DungeonGlobal.P_CTR.agent.enabled = false;
		for(int i = 0 ; i < DungeonGlobal.Pets.Count; ++i)
		{
			// Null pet entries are skipped, and pets without a CreatureBase are left untouched.
			if (DungeonGlobal.Pets[i] == null)
			{
				continue;
			}
			
			CreatureBase pet = DungeonGlobal.Pets[i].GetComponent<CreatureBase>();
			if (pet != null)
			{
				// Inactive pets are shown again so they appear in the ending pose.
				DungeonGlobal.Pets[i].SetActive(true);
				pet.enabled = false;
				pet.playAni(pet.str_POSE_ANI, false);
				DungeonGlobal.Pets[i].transform.GetComponent<NavMeshAgent>().enabled = false;
			}
		}
		// Parenting the camera point to the player and making it the Target places the rig at the
		// player's camera anchor for the ending.
		DungeonGlobal.P_CTR.cameraPos.parent = DungeonGlobal.P_CTR.transform;
		Target = DungeonGlobal.P_CTR.cameraPos;
	}

	private void EndingEndSetting()
	{
		// Clearing Dungeon_Start switches Update to flat X/Z tracking. The time scale goes back to
		// 1 and Dungeon_Reward is raised.
		Global.Dungeon_Start = false;
		DunBuTime.setTimeScale	(1f, false);
		DungeonGlobal.MAINUI.alpha = 0f;
		DungeonGlobal.MainCamera.orthographic = false;
		Singleton<ComboSkillManager>.Instance.OnTimeOut();
		Global.Dungeon_Reward = true;
	}

	public void EndingDisplayStart()
	{
		EndingStartSetting();
		// Time is slowed after the setup, which had reset it to 1. The EndSlowTime wait in
		// EndingCameraMove counts scaled time at this value.
		DunBuTime.setTimeScale(Define.TIME_SCALE_VAL.Focus_EndTimeScale, false);

		StartCoroutine(EndingCameraMove()); 
	}

	public IEnumerator EndingCameraMove()
	{
		yield return new WaitForSeconds(EndSlowTime);
		EndingEndSetting();
	}

	public float ContAngle(Vector3 fwd, Vector3 targetDir)
	{
		// Clamps the angle between the two vectors to the range 50 to 130 degrees: 30 gives 50,
		// 170 gives 130, and 90 stays 90.
		float angle = Vector3.Angle(fwd, targetDir);
		
		if(angle < 50.0f)
		{
			angle = 50f;
		}
		else if(angle > 130.0f)
		{
			angle = 130f;
		}
		
		return angle;
	}
}
