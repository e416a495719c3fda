/*
 * Runs the lobby carousel. Slot 0 holds the player character, and slots 1 to 3 hold creatures
 * taken from the current deck, all placed on a circle of radius 35 around this object. Init must
 * run first to find the UI parts and slots. LoadAll fills the slots, resets the rotation and front
 * index, realigns the rig with the UI anchor and refreshes the name box. The left and right
 * buttons tween this transform's Y rotation one step of 360/(count+1) at a time; m_isRotating
 * blocks input until EndRotation, and m_curIndex tracks which slot faces front.
 */
using System.Collections;
using System.Collections.Generic;
using SmartLocalization;
using UnityEngine;

public class LobbyCreatureManager : MonoBehaviour {
	/// <summary>
	/// Radius of the circle; the character sits at (0, 0, -35) and creatures are spread around the
	/// same circle.
	/// </summary>
	private const float DISTANCE_BY_CENTER = 35.0f;
	private const float ROTATION_TIME = 1.0f;

	private Transform m_transform;
	private List<LobbyCreature> m_charList;
	
	private List<PetItem> m_creatureList;
	private int m_creatureCnt;
	private int m_curIndex;
	
	private UIButton m_btnLeft;
	private UIButton m_btnRight;
	private UISprite m_sprRank;
	private UILabel m_labelName;
	private bool m_isRotating;
	
	private Camera m_3dCam;
	private Camera m_uiCam;

	private Transform m_mainCharPos;

	public void Init() {
		m_transform = transform;
				
		Transform anchorUi = GameObject.Find("UI Root (2D)/Camera_2/Anchor/MainIconUI/NameBox").transform;
		m_btnLeft = anchorUi.FindChild("BtnLeft").GetComponent<UIButton>();
		m_btnRight = anchorUi.FindChild("BtnRight").GetComponent<UIButton>();
		m_sprRank = anchorUi.FindChild("CharacterRank").GetComponent<UISprite>();
		m_labelName = anchorUi.FindChild("Nickname").GetComponent<UILabel>();

		m_3dCam = GameObject.Find("UI Root (2D)/Camera_1").camera;
		m_uiCam = GameObject.Find("UI Root (2D)/Camera_2").camera;

		m_mainCharPos = GameObject.Find("UI Root (2D)/Camera_0/Main/MainBackGround/MainCharPos").transform;

		m_charList = new List<LobbyCreature>();
		// Order matters: index 0 is the character, and creature position n lives at index n+1
		// everywhere else in this class.
		m_charList.Add(m_transform.FindChild("CharacterModel").GetComponent<LobbyCreature>());
		m_charList.Add(m_transform.FindChild("CreatureModel0").GetComponent<LobbyCreature>());
		m_charList.Add(m_transform.FindChild("CreatureModel1").GetComponent<LobbyCreature>());
		m_charList.Add(m_transform.FindChild("CreatureModel2").GetComponent<LobbyCreature>());
		
		m_creatureList = new List<PetItem>();
		
		m_charList[0].Init(this, CREATURE_ANI_TYPE.Char);
		m_charList[1].Init(this, CREATURE_ANI_TYPE.Monster);
		m_charList[2].Init(this, CREATURE_ANI_TYPE.Monster);
		m_charList[3].Init(this, CREATURE_ANI_TYPE.Monster);
		
		m_creatureCnt = 0;
		m_curIndex = 0;

		m_isRotating = false;
	}

	public void LoadAll(int jobIdx, int jobGradeIdx) {
		LoadCharacter(jobIdx, jobGradeIdx);

		Dictionary<int, DeckInfo> deckInfos = Singleton<WorldData>.Instance.m_playerData.m_deckData.GetCurDeck();

		m_creatureList.Clear();
		foreach(KeyValuePair<int, DeckInfo> item in deckInfos) {
			int petDBIndex = item.Value.RobbyCreatureDataIndex;
			// Deck entries with an index of 0 or less are skipped, so creatures fill the slots in
			// the order the dictionary enumerates them, with no gaps.
			if( 0 < petDBIndex) {
				PetItem petInfo = Singleton<WorldData>.Instance.m_playerData.m_petInvenData.GetPetByDataIndex(petDBIndex);
				m_creatureList.Add(petInfo);				
			}
		}

		m_creatureCnt = m_creatureList.Count;
		m_btnLeft.gameObject.SetActive(m_creatureCnt > 0);
		m_btnRight.gameObject.SetActive(m_creatureCnt > 0);

		// There are exactly three creature holders; those without a creature have their models
		// cleared.
		for(int i=0;i<3;++i) {
			if(i < m_creatureList.Count) {
				LoadCreature(i, m_creatureList[i]);
			} else {
				RemoveCreature(i);
			}
		}

		// Stopping the tween prevents its oncomplete from ever calling EndRotation, so the
		// rotating flag is cleared here instead.
		iTween.Stop(m_transform.gameObject);
		m_transform.localRotation = Quaternion.Euler(Vector3.zero);
		m_curIndex = 0;
		m_isRotating = false;
		SetCreaturesPosition();
		UpdateNameBox();
	}

	private void UpdateNameBox() {
		// If the front slot has no model, the name box falls back to the character.
		Transform curModel = m_charList[m_curIndex].GetTargetModel();
		if(null == curModel) {
			m_curIndex = 0;
			curModel = m_charList[m_curIndex].GetTargetModel();
		}
		
		string name;
		int rank;
		if(m_curIndex.Equals(0)) {
			name = Singleton<WorldData>.Instance.m_playerData.NickName;
			rank = Singleton<WorldData>.Instance.m_playerData.m_charData.GetCurJobData().Grade;
		} else {
			// m_curIndex minus one because index 0 is the character and creature list entries
			// start at slot 1.
			int creKindIdx = m_creatureList[m_curIndex-1].petData.Cre_Index;
			PetData petData = Singleton<XMLSingleton>.Instance.FindPetList((short)creKindIdx);
			name = petData.Cre_Name;
			rank = petData.Cre_Value;
		}
		
		m_labelName.text = name;
		m_sprRank.spriteName = UIManager.CreatureRank(rank);
		m_sprRank.MakePixelPerfect();
	}

	public void UpdataCharacter () {
		CharJobData jobData = Singleton<WorldData>.Instance.m_playerData.m_charData.GetCurJobData();
		LoadCharacter(jobData.JobIndex, jobData.Grade);
	}
	public void LoadCharacter(int jobIdx, int jobGradeIdx) {
		JobData jobData = Singleton<XMLSingleton>.Instance.FindJobData(jobIdx, jobGradeIdx);
		string modelName = jobData.Model;
		m_charList[0].SetTargetModel(modelName, Vector3.one * Define.Define.LOBBY_CHARACTER_SIZE);
		m_charList[0].SetLocalPosition(new Vector3(0.0f, 0.0f, -DISTANCE_BY_CENTER));
		m_charList[0].SetPetInfo(null);

		EventMainUI.em.sp_profileImage.spriteName = UIManager.OnSettingProfileImage(jobIdx);

		UpdateNameBox();
	}

	public void LoadCreature(int creatureIdx, PetItem petItem) {

		PetData petData = Singleton<XMLSingleton>.Instance.FindPetList(petItem.petData.Cre_Index);
		LobbyCreature lobbyObj = m_charList[creatureIdx + 1];
		lobbyObj.SetTargetModel(petData.Cre_Model, Vector3.one * petData.Cre_ResultSize);
		lobbyObj.SetLocalPosition(GetCreaturePos(creatureIdx));
		lobbyObj.SetPetInfo(petItem);
	}

	private void RemoveCreature(int idx) {
		m_charList[idx+1].ClearTargetModel();
	}

	private Vector3 GetCreaturePos(int creatureIdx) {
		// Evenly spaces creatures using a step of 360/(m_creatureCnt+1), so m_creatureCnt must be
		// set before LoadCreature runs. For example, with 2 creatures the step is 120°: creature 0
		// goes to (-30.3, 0, 17.5), creature 1 to (30.3, 0, 17.5), and the character stays at
		// angle 0, (0, 0, -35).
		float angle = (360.0f / (float)(m_creatureCnt+1) * Mathf.Deg2Rad);
		float x = -DISTANCE_BY_CENTER * Mathf.Sin(angle * (float)(creatureIdx+1));
		float z = -DISTANCE_BY_CENTER * Mathf.Cos(angle * (float)(creatureIdx+1));
		return new Vector3(x, 0.0f, z);
	}

	public void OnClickTurnLeft () {
		// Ignored when there are no creatures or a tween is still running.
		if(m_creatureCnt <= 0 || m_isRotating)
			return;
		m_isRotating = true;
		float angle = 360.0f / ((float)m_creatureCnt+1);
		RotatePosition(angle);

		// Turning left adds one step to the rotation and moves the front index back, wrapping from
		// 0 to m_creatureCnt; with 2 creatures, 0 becomes 2.
		m_curIndex -= 1;
		if(m_curIndex<0) {
			m_curIndex = m_creatureCnt;
		}
	}
	
	public void OnClickTurnRIght () {
		if(m_creatureCnt <= 0 || m_isRotating)
			return;
		m_isRotating = true;
		float angle = 360.0f / ((float)m_creatureCnt+1);
		RotatePosition(-angle);

		m_curIndex += 1;
		// Turning right wraps from m_creatureCnt back to 0, the character.
		if(m_curIndex>m_creatureCnt) {
			m_curIndex = 0;
		}
	}

	private void RotatePosition(float angleY) {
		Hashtable ht = new Hashtable();

		Vector3 oldAngle = m_transform.localRotation.eulerAngles;
		// The target is the current Euler angles plus the step, applied in local space over one
		// second.
		Vector3 destAngle = m_transform.localRotation.eulerAngles + new Vector3(0.0f, angleY, 0.0f);

		ht.Add("rotation", destAngle);
		ht.Add("time", ROTATION_TIME);
		ht.Add("islocal", true);
		ht.Add("easetype", iTween.EaseType.easeOutQuad);
		// iTween calls EndRotation by name on the tweened object, which is this manager's own
		// GameObject.
		ht.Add("oncomplete", "EndRotation");
		iTween.RotateTo(m_transform.gameObject, ht);
	}

	private void EndRotation() {
		m_isRotating = false;
		UpdateNameBox();
	}

	private void SetCreaturesPosition() {
		// Projects the MainCharPos UI anchor to the screen with the UI camera, then back into the
		// world with the 3D camera at the character's depth. It then shifts this object's parent
		// by the difference, so the character lines up with the anchor; this object therefore
		// needs a parent.
		Vector3 main2dPos = m_uiCam.WorldToScreenPoint(m_mainCharPos.position);
		Vector3 main3dPos = m_3dCam.ScreenToWorldPoint(new Vector3(main2dPos.x, main2dPos.y, m_charList[0].transform.position.z));
		Vector3 moveVector = main3dPos - m_charList[0].transform.position;

		m_transform.parent.position += moveVector;
	}
}
