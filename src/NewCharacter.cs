/*
 * Holds one lobby character model under a holder transform and lets the player tap or drag it.
 * SetTargetModel loads the model once per name and parents it to the holder, and LateUpdate pins
 * the holder's world rotation. Update turns mouse input into either a tap, which plays a press
 * animation, or a horizontal drag, which spins the model. Press positions of (9999, 9999, 9999)
 * mean no press is in progress.
 */
using UnityEngine;
using SmartLocalization;

public class NewCharacter : MonoBehaviour {
	
	private const float DOUBLE_CLICK_TIME = 0.5f;
	private const float TOUCH_CHECK_DISTANCE = 10f;
	private const int MAINLOBBY_LAYER_COUNT = 6;
	
	private Transform m_transform;
	private Transform m_targetModel;

	private Camera m_3dCam;
	private int m_clickCount;
	private PetItem m_curPetInfo;

	private Vector3 m_firstPressPos;
	private Vector3 m_lastPressPos;

	private float m_lastTouchTime;
	
	private string m_pressAniName = "SK3";
	private string m_delayAniName = "BA";
	
	public void Init()
	{
		m_lastTouchTime = 0;

		m_transform = transform;
		
		m_targetModel = null;
		
		m_clickCount = 0;
		// The 9999 vector marks "no press"; UpdateDrag and the tap distance test both rely on it.
		m_lastPressPos = new Vector3(9999, 9999, 9999);
		m_firstPressPos = new Vector3(9999, 9999, 9999);
		m_3dCam = GameObject.Find("Main Camera").camera;
		
		m_transform.gameObject.SetActive(true);
	}

	public void SetActive(bool b)
	{
		m_transform.gameObject.SetActive(b);
	}

	public void SetLocalPosition(Vector3 pos)
	{
		m_transform.localPosition = pos;
	}

	void LateUpdate()
	{
		UpdateCharRotation();
	}

	private void UpdateCharRotation()
	{
		if(m_transform)
		{
			// Keeps the holder facing one world direction while a parent rotates, so only its
			// position moves. The drag spins the child model, so that rotation is not undone here.
			m_transform.rotation = Quaternion.Euler(0, 180, 0);
		}
	}
	
	public void SetTargetModel(string modelName, Vector3 size)
	{
		
		// The model is reloaded only when none exists or the name differs. The instance is renamed
		// below because Instantiate appends a clone suffix that would otherwise break this
		// comparison.
		if( null == m_targetModel || !m_targetModel.name.Equals(modelName) )
		{
			ClearTargetModel();

			GameObject model = null;
			if( DunCallSample._VerCDN )
			{
				model = CDNLoadManager.CreateModel(modelName, Vector3.zero, Quaternion.Euler(Vector3.zero));
			}
			else
			{
				model = Instantiate(Resources.Load("Character/" + modelName)) as GameObject;
			}

			LayerManager.ChangeLayers(model, "Model_Layer_1");

			m_targetModel = model.transform;
			m_targetModel.animation.Play(m_delayAniName);
			m_targetModel.name = modelName;
			m_targetModel.parent = m_transform;
			m_targetModel.localPosition = Vector3.zero;
			m_targetModel.localRotation = Quaternion.Euler(Vector3.zero);
			m_targetModel.localScale = size;

            // 그림자
            Singleton<ShadowManager>.Instance.AttachChildShadow(m_targetModel, new Vector3(-0.3f, 1f, -0.3f));

			m_targetModel.gameObject.AddComponent<CharacterFace>().Init();

			ModelGroup.RemoveComponent(model, true);

			m_targetModel.gameObject.AddComponent<IgnoreAnimationEvent>();

			WeaponEffManager weaponEff = m_targetModel.GetComponent<WeaponEffManager>();
			if(null != weaponEff)
				weaponEff.VillageEffSize();
		}

		SetActive(true);
	}

	public Transform GetTargetModel()
	{
		return m_targetModel;
	}

	public void ClearTargetModel()
	{
		SetActive(false);

		if ( null != m_targetModel )
		{
			Destroy(m_targetModel.gameObject);

			m_targetModel = null;

			// Anything else parented to the holder is removed as well.
			foreach(Transform child in m_transform)
			{
				Destroy(child.gameObject);
			}
		}
	}

	void Update ()
	{
		if (Input.GetMouseButtonDown(0))
		{
			if (OnOverdModel())
			{
				OnPressModel();
			}
		}
		else if ( Input.GetMouseButtonUp (0))
		{
			if (OnOverdModel())
			{
				OnReleaseModel();
			}
			
			// Cleared after the release test has read them, so the next tap or drag starts fresh.
			m_firstPressPos = new Vector3(9999, 9999, 9999);
			m_lastPressPos = new Vector3(9999, 9999, 9999);
		}
		
		if (Input.GetMouseButton (0))
		{
			UpdateDrag();
		}
		else
		{
			m_firstPressPos = new Vector3(9999, 9999, 9999);
			m_lastPressPos = new Vector3(9999, 9999, 9999);
		}
	}

	private bool OnOverdModel ()
	{
		if(null == m_targetModel )
			return false;

		RaycastHit hit;
		if (Physics.Raycast(m_3dCam.ScreenPointToRay(Input.mousePosition), out hit))
		{
			GameObject obj = hit.collider.gameObject;
			
			// Only a collider on the model's root object counts, and the nearest hit decides.
			if( obj.Equals(m_targetModel.gameObject) )
				return true;
		}
		return false;
	}

	private void OnPressModel()
	{
		if (m_targetModel != null)
		{
			float currentTime = Time.realtimeSinceStartup;
			
			m_firstPressPos = Input.mousePosition;
			m_lastPressPos = Input.mousePosition;
			m_lastTouchTime = Time.realtimeSinceStartup;
		}
	}
	
	private void OnReleaseModel()
	{
		string pressAniName = m_pressAniName;
		string delayAniName = m_delayAniName;

		// A tap is a release within 10 pixels of the press while the idle clip is playing. A press
		// that began off the model leaves the 9999 start point, so the distance test fails.
		if (Vector3.Distance (m_firstPressPos, Input.mousePosition) < TOUCH_CHECK_DISTANCE && m_targetModel.animation.IsPlaying(delayAniName) == true)
		{

			// Idle returns 0.3 s before the press clip ends; for example, a 2.0 s clip crossfades
			// back at 1.7 s, and the angry face lasts just as long.
			float aniLength = m_targetModel.animation[pressAniName].length - 0.3f;
			m_targetModel.animation.CrossFade(pressAniName);
			Invoke("PlayIdleAnimation", aniLength);
			m_targetModel.GetComponent<CharacterFace>().SetFaceType(CharacterFace.FACE_TYPE.ANGRY, aniLength);

		}
		
	}

	public void PlayIdleAnimation()
	{
		m_targetModel.animation.CrossFade(m_delayAniName);
	}
	
	private void UpdateDrag()
	{
		if (null != m_targetModel && m_lastPressPos != new Vector3(9999, 9999, 9999))
		{
			Vector3 touchCur = Input.mousePosition;
			float dx = touchCur.x - m_lastPressPos.x;
			// Only horizontal movement counts, at half a degree per pixel: dragging 40 pixels
			// right turns the model -20 degrees about Y.
			m_targetModel.Rotate(new Vector3(0f, dx * -0.5f, 0f));
			
			m_lastPressPos = touchCur;
		}
	}
}
