/*
 * Loads and displays one lobby model (the player character or a deck creature) under this holder,
 * and handles touches on it. A second press within half a second opens the pet inventory and
 * status. A short tap plays a pose clip that fades back to idle, and a drag that starts on the
 * model spins it about Y. LobbyCreatureManager calls Init first, then SetTargetModel, SetPetInfo
 * and SetLocalPosition. Update, the press and release handlers and UpdateDrag share the
 * press-position fields, where (9999, 9999, 9999) means no press is in progress.
 */
using UnityEngine;

public class LobbyCreature : MonoBehaviour {
	private const float DOUBLE_CLICK_TIME = 0.5f;
	private const float TOUCH_CHECK_DISTANCE = 10.0f;
	private const int MAINLOBBY_LAYER_COUNT = 6;
	
	private LobbyCreatureManager m_manager;

	private Transform m_transform;
	private Transform m_targetModel;
	private Camera m_3dCam;
	private Camera m_2dCam;
	/// <summary>
	/// Both clip arrays are indexed by (int)m_creatureType, so the type's integer value must be 0
	/// or 1; each type gets its own pose clip and its own idle clip.
	/// </summary>
	private string[] m_pressAniList = new string[2] {"POSE","11"};
	private string[] m_delayAniList = new string[2] {"BA","01"};
	private CREATURE_ANI_TYPE m_creatureType;
	
	private int m_clickCount;
	private PetItem m_curPetInfo;
	public GameObject Main_CharacterManager;

	private Vector3 m_firstPressPos;
	private Vector3 m_lastPressPos;
	private float m_lastTouchTime;

	public UITweener tweener;

	public void Init(LobbyCreatureManager manager, CREATURE_ANI_TYPE aniType) {
		m_lastTouchTime = 0.0f;
		
		m_manager = manager;
		m_transform = transform;
		m_creatureType = aniType;

		m_targetModel = null;
		m_clickCount = 0;
		// (9999, 9999, 9999) is the "no press" marker that UpdateDrag compares against; Update
		// writes the same value on release and whenever the button is up.
		m_lastPressPos = new Vector3(9999.0f, 9999.0f, 9999.0f);
		m_firstPressPos = new Vector3(9999.0f, 9999.0f, 9999.0f);

		// Camera_1 is used to hit-test the 3D model and Camera_2 to hit-test UI in OnOverdModel.
		m_3dCam = GameObject.Find("UI Root (2D)/Camera_1").camera; 
		m_2dCam = GameObject.Find("UI Root (2D)/Camera_2").camera;

		// Only the character slot is visible after Init; creature holders stay hidden until
		// SetTargetModel activates them.
		if(m_creatureType.Equals(CREATURE_ANI_TYPE.Char)) {
			m_transform.gameObject.SetActive(true);
		} else {
			m_transform.gameObject.SetActive(false);
		}
	}

	public void SetActive(bool b) {
		m_transform.gameObject.SetActive(b);
	}

	public void SetLocalPosition(Vector3 pos) {
		m_transform.localPosition = pos;
	}

	void LateUpdate() {
		UpdateCharRotation();
	}

	private void UpdateCharRotation() {
		if(m_transform) {
			// Runs in LateUpdate and sets world rotation, so the holder keeps facing 180° about Y
			// even while LobbyCreatureManager tweens the parent ring; drag rotation is applied to
			// the child model, so it is kept.
			m_transform.rotation = Quaternion.Euler(0.0f, 180.0f, 0.0f);
		}
	}

	public void SetPetInfo(PetItem petInfo) {
		m_curPetInfo = petInfo;
	}

	public void SetTargetModel(string modelName, Vector3 size) {
		// A model is rebuilt only when none exists or the requested name differs; asking for the
		// same name keeps the current instance, including any drag rotation, and just reactivates
		// the holder.
		if(null == m_targetModel || !m_targetModel.name.Equals(modelName)) {
			ClearTargetModel();

			GameObject targetObj = null; 
			// The CDN path ignores the creature type; the Resources path picks the Character or
			// Monster folder by type.
			if( DunCallSample._VerCDN)
			{
				targetObj = CDNLoadManager.CreateModel(modelName,Vector3.zero,Quaternion.Euler(Vector3.zero));	
			}else{
				if(m_creatureType.Equals(CREATURE_ANI_TYPE.Char)) {
				targetObj = Instantiate(Resources.Load("Character/" + modelName)) as GameObject;
				} else {
				targetObj = Instantiate(Resources.Load("Monster/" + modelName)) as GameObject;
				}
			}
			
			LayerManager.ChangeLayers(targetObj, "Model_Layer_1");
			
			m_targetModel = targetObj.transform;
			// Starts the idle clip, which OnReleaseModel requires to be playing before it will
			// play the pose.
			m_targetModel.animation.Play(m_delayAniList[(int)m_creatureType]);
			
			// Renaming to modelName lets the name comparison at the top of this method match on
			// later calls.
			m_targetModel.name = modelName;
			m_targetModel.parent = m_transform;
			m_targetModel.localPosition = Vector3.zero;
			m_targetModel.localRotation = Quaternion.Euler(Vector3.zero);
			m_targetModel.localScale = size;

			Singleton<ShadowManager>.Instance.AttachChildShadow(m_targetModel, new Vector3(-0.3f, 1.0f, 0.3f));

			if(m_creatureType.Equals(CREATURE_ANI_TYPE.Char)) {
				m_targetModel.gameObject.AddComponent<CharacterFace>().Init();
			}
			ModelGroup.RemoveComponent (targetObj, m_creatureType.Equals(CREATURE_ANI_TYPE.Char));
			WeaponEffManager weapon = m_targetModel.GetComponent<WeaponEffManager>();
			if(null != weapon) {
				weapon.VillageEffSize();
			}

		}
		
		// Reached in both the reload and reuse cases, so a call always leaves the holder active.
		SetActive(true);
	}

	public Transform GetTargetModel() {
		return m_targetModel;
	}

	public void ClearTargetModel() {
		SetActive (false);
		if (null != m_targetModel) {
			Destroy (m_targetModel.gameObject);
			m_targetModel = null;
			// Besides the model, every other child of the holder is destroyed; this only happens
			// when a model exists.
			foreach (Transform t in m_transform) {
				Destroy (t.gameObject);
			}
		}
	}
	
	private void Update () {
		// Press and release are exclusive in one frame, but the held-button check below runs in
		// the same frame as a press, so dragging can begin immediately.
		if(Input.GetMouseButtonDown(0)) {
			if(OnOverdModel()) {
				OnPressModel();
			}
		} else if(Input.GetMouseButtonUp(0)) {
			if(OnOverdModel()) {
				OnReleaseModel();
			}
			// Clearing both positions on release stops UpdateDrag until a new press lands on the
			// model.
			m_firstPressPos = new Vector3(9999.0f, 9999.0f, 9999.0f);
			m_lastPressPos = new Vector3(9999.0f, 9999.0f, 9999.0f);
		}

		if(Input.GetMouseButton(0)) {
			UpdateDrag();
		} else {
			m_firstPressPos = new Vector3(9999.0f, 9999.0f, 9999.0f);
			m_lastPressPos = new Vector3(9999.0f, 9999.0f, 9999.0f);
		}
		
		return;
	}

	/// 모델 주위 클릭했는지 체크 
	private bool OnOverdModel() {
		///1. 모델 존재 부터, 없으면 리턴
		if(null == m_targetModel) {
			return false;
		}

		if( BackgroundManager.dicBS.Count > 0) 
			return false;	// 다른 이벤트가 존재하면 리턴 


		RaycastHit hit;
		/// 2. UI 검사 
		if (Physics.Raycast (m_2dCam.ScreenPointToRay(Input.mousePosition), out hit)) {
			return false;
		}
		/// 3. 3D 모델 검사
		if (Physics.Raycast(m_3dCam.ScreenPointToRay(Input.mousePosition), out hit, TOUCH_CHECK_DISTANCE)) {
			GameObject obj = hit.collider.gameObject;
			// 3.1. collier가 터치한게 아니라면 리턴 
			if(obj.Equals(m_targetModel.gameObject)) {
				return true;
			}
		}
		return false;
	}

	private void OnPressModel () {
		if(m_targetModel != null) {

			float curTime =  Time.realtimeSinceStartup;
			m_firstPressPos = Input.mousePosition;
			m_lastPressPos = Input.mousePosition;

			// A press counts as the second of a pair when it follows a recorded press by under 0.5
			// s of real time. For example, presses at 3.0 s and 3.4 s differ by 0.4 s, which opens
			// the inventory. Resetting to 0 makes a third press start a new pair, because 0 means
			// no pending first press.
			if(m_lastTouchTime > 0.0f && (curTime - m_lastTouchTime) < DOUBLE_CLICK_TIME) {
				// 더블 터치
				EventPetInven.ep.OnPetInvenOpen();

				// The character slot has no pet info, so it passes index 0 and the first argument
				// becomes true.
				int petDBIndex = ( m_curPetInfo == null)? 0 : m_curPetInfo.DBIndex;
				UpdateDeckModel._UpdateDeckModel.ShowStatus(petDBIndex.Equals(0), petDBIndex);
				m_lastTouchTime = 0.0f;
			} else {
				m_lastTouchTime = Time.realtimeSinceStartup;
			}
		} 
	}

	private void OnReleaseModel() {
		string pressAni = m_pressAniList[(int)m_creatureType];
		string delayAni = m_delayAniList[(int)m_creatureType];
		// TOUCH_CHECK_DISTANCE is reused here as a screen distance: a release within 10 pixels of
		// the first press is a tap, and anything farther counts as a drag.
		if(Vector3.Distance(m_firstPressPos, Input.mousePosition) < TOUCH_CHECK_DISTANCE) {
			// The pose plays only from idle, so taps made while the pose is running do not restart
			// it.
			if(m_targetModel.animation.IsPlaying(delayAni)) {
				// Idle is scheduled 0.3 s before the pose clip ends so the crossfade overlaps its
				// tail; the smile face lasts the same time.
				float playTime = m_targetModel.animation[pressAni].length - 0.3f;
				m_targetModel.animation.CrossFade(pressAni);
				Invoke("PlayIdleAnimation", playTime);
				if(m_creatureType.Equals(CREATURE_ANI_TYPE.Char)) {
					m_targetModel.GetComponent<CharacterFace>().SetFaceType(CharacterFace.FACE_TYPE.SMILE, playTime);
				}
			}
		}

	}

	public void PlayIdleAnimation() {
		m_targetModel.animation.CrossFade(m_delayAniList[(int)m_creatureType]);
	}

	public void finishAni()
	{

		// Re-enables the collider of the Txt_CharacterManager child under the tweener's transform
		// so that it receives clicks.
		tweener.transform.FindChild("Txt_CharacterManager").collider.enabled = true;
		
		
	}
	
	
	
	private void UpdateDrag() {
		// 모델 좌우로 드래그했을 떄 
		if(m_targetModel != null) {
			// Dragging only works after OnPressModel has recorded a press on the model; otherwise
			// the marker value is still in place.
			if(m_lastPressPos != new Vector3(9999.0f, 9999.0f, 9999.0f)) {
				Vector3 currentPos = Input.mousePosition;
				float touchDeltaPosX = currentPos.x - m_lastPressPos.x;

				// Each pixel of horizontal movement turns the model by -0.5° about its own Y axis.
				// For example, dragging 40 px to the right rotates it by -20°. Only movement since
				// the previous frame is applied, because the last position is updated below.
				m_targetModel.Rotate(new Vector3(0.0f, touchDeltaPosX * -0.5f, 0.0f));
                m_lastPressPos = currentPos;
			}
		}
	}
}
