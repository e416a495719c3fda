/*
 * Runs the character creation screen. Start builds three NewCharacter holders on a ring under
 * ModelParent, one per job, then selects job 1. Picking a job turns the ring 120 degrees toward it
 * with iTween and fills the stat labels from that job's data. Submitting validates the typed name,
 * posts it with the job to the server, and on success records the new character and loads the
 * loading scene. m_isRotating blocks selections during a turn, and isClick blocks repeated
 * submissions.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using SmartLocalization;

public class NewCharacterCreate : MonoBehaviour {

	private const float DISTANCE_BY_CENTER = 30;
	private const float ROTATION_TIME = 1f;
	
	/// <summary>
	/// Starts at 1, so the OnClickWarr call in Start selects without rotating.
	/// </summary>
	private int JobIndex = 1; // 1 : Warrior, 2 : Hunter, 3 : Wizard
	private const int TOTAL_CHAR_COUNT = 3;
	
	public GameObject ModelParent;

	GameObject Model;
	string ModelName;

	GameObject Model_Warr;
	GameObject Model_Hunt;
	GameObject Model_Mage;	

	public GameObject ErrBox;
	public GameObject go_click;

	Transform m_Transform;

	UISprite sp_capa;

	UILabel lb_level;
	UILabel lb_min_attack;
	UILabel lb_max_attack;
	UILabel lb_vital;
	UILabel lb_mana;

	UILabel lb_defense;
	UILabel lb_acc;
	UILabel lb_agi;
	UILabel lb_cri;

	UIInput InputName;

	CharNameFilter filter;

	private bool m_isRotating;

	private Dictionary<int,NewCharacter> m_charList;

	private bool isClick;
	void Start ()
	{
		filter = new CharNameFilter();
		RetentionManager.firstTimeExperience(RetentionManager.FTE_CREATE_CHAR);

		// Turns IME composition on so the name field can take composed input such as Hangul.
		Input.imeCompositionMode = IMECompositionMode.On;

		init ();
		
		OnClickWarr(m_Transform.FindChild("UI_JOB1").gameObject);

	}

	private void OnClickWarr(GameObject obj)
	{
		SelectJob(obj,1);
	}

	private void OnClickHunt(GameObject obj)
	{
		SelectJob(obj,2);
	}

	private void OnClickMage(GameObject obj)
	{
		SelectJob(obj,3);
	}

	private void SelectJob(GameObject obj, int jobClass)
	{
		if(m_isRotating)
			return;
		
		go_click.transform.parent = obj.transform;
		go_click.transform.localPosition = Vector3.zero;

		go_click.SetActive(true);

		if(!JobIndex.Equals(jobClass))
		{
			// One step forward in the cycle 1, 2, 3, 1 turns right (for example 1 to 2, or 3 to
			// 1); a step back turns left.
			if(JobIndex + 1== jobClass || JobIndex - 2 == jobClass)
			{
				OnTurnRight();
			}
			else
			{
				OnTurnLeft();
			}
		}

		// The index and labels update at once, while the ring is still turning.
		JobIndex = jobClass;
		
		SetData(jobClass);
	}

	void init ()
	{
		m_Transform = transform;

		sp_capa = transform.FindChild ("UI_Statue/sp_capa").GetComponent <UISprite>();

		lb_level = transform.FindChild ("UI_Statue/lb_level").GetComponent <UILabel>();
		lb_min_attack = transform.FindChild ("UI_Statue/lb_min_attack").GetComponent <UILabel>();
		lb_max_attack = transform.FindChild ("UI_Statue/lb_max_attack").GetComponent <UILabel>();
		lb_vital = transform.FindChild ("UI_Statue/lb_vital").GetComponent <UILabel>();
		lb_mana = transform.FindChild ("UI_Statue/lb_mana").GetComponent <UILabel>();

		lb_defense = transform.FindChild ("UI_Statue/lb_defense").GetComponent <UILabel>();
		lb_acc = transform.FindChild ("UI_Statue/lb_acc").GetComponent <UILabel>();
		lb_agi = transform.FindChild ("UI_Statue/lb_agi").GetComponent <UILabel>();
		lb_cri = transform.FindChild ("UI_Statue/lb_cri").GetComponent <UILabel>();

		InputName = transform.FindChild ("UI_Inputfield").GetComponent <UIInput>();
		
		m_isRotating = false;
		
		LoadCharacters();
	}
	
	private void LoadCharacters()
	{
		m_charList = new Dictionary<int, NewCharacter>();

		for(int i=1; i<=TOTAL_CHAR_COUNT; i++)
		{
			string modelName = Singleton<XMLSingleton>.Instance.FindJobData(i,0).Model;
			
			// Each holder must already exist in the scene, from Main Camera/Model_Parent/Char1 to
			// Char3.
			string path = Util.CombineString("Main Camera/Model_Parent/Char",i.ToString());
			
			NewCharacter newChar = GameObject.Find(path).AddComponent<NewCharacter>();
			newChar.Init();
			newChar.SetTargetModel(modelName, Vector3.one * Define.Define.LOBBY_CHARACTER_SIZE);
			newChar.SetLocalPosition(GetCharacterPos(i));

			m_charList.Add(i,newChar);
		}
	}

	private Vector3 GetCharacterPos(int jobIndex)
	{
		// Job 1 sits straight in front of the center at z = -30, the same point the formula below
		// gives for index 1.
		if(jobIndex.Equals(1))
		{
			return new Vector3(0,0,-DISTANCE_BY_CENTER);
		}

		// Seats are 120 degrees apart on a radius of 30, so job 2 lands near (-25.98, 0, 15) and
		// job 3 near (25.98, 0, 15).
		float angle = (360f / TOTAL_CHAR_COUNT) * Mathf.Deg2Rad;

		float x = -DISTANCE_BY_CENTER * Mathf.Sin(angle * (jobIndex-1));
		float z = -DISTANCE_BY_CENTER * Mathf.Cos(angle * (jobIndex-1));

		return new Vector3(x,0,z);
	}

	void SetData (int JobVoc)
	{
 		JobData D = Singleton<XMLSingleton>.Instance.FindJobData (JobVoc, 0);

		string MainCapa = UIManager.MainCapa (D.JT_Capa);

		sp_capa.spriteName = MainCapa;

		// Labels use NGUI color tags, and the level shown is always 1.
		lb_level.text = string.Format("[cc9670]{0} {1}[-]", LanguageManager.Instance.GetTextValue("code.163"), 1);

		lb_vital.text = string.Format("[cc9670]{0} : [-] [e5deb8]{1}[-]", LanguageManager.Instance.GetTextValue("code.296"), D.maxhp);
		lb_mana.text = string.Format("[cc9670]{0} : [-] [e5deb8]{1}[-]", LanguageManager.Instance.GetTextValue("code.297"), D.maxmp);

		lb_min_attack.text = string.Format("[cc9670]{0} : [-] [e5deb8]{1}[-]", LanguageManager.Instance.GetTextValue("code.293"), D.JT_MINATK);
		lb_max_attack.text = string.Format("[cc9670]{0} : [-] [e5deb8]{1}[-]", LanguageManager.Instance.GetTextValue("code.294"), D.JT_MAXATK);
		
		lb_defense.text = string.Format("[cc9670]{0} : [-] [e5deb8]{1}[-]", LanguageManager.Instance.GetTextValue("code.295"), D.def);

		lb_acc.text = string.Format("[cc9670]{0} : [-] [e5deb8]{1}[-]", LanguageManager.Instance.GetTextValue("code.298"), D.acc);
		lb_agi.text = string.Format("[cc9670]{0} : [-] [e5deb8]{1}[-]", LanguageManager.Instance.GetTextValue("code.299"), D.agi);
		lb_cri.text = string.Format("[cc9670]{0} : [-] [e5deb8]{1}[-]", LanguageManager.Instance.GetTextValue("code.301"), D.cri);
	}

	public void ErrPopExit()
	{
		// Reverses the error display: the models were hidden while the box was up, and clearing
		// isClick lets the player submit again.
		ErrBox.SetActive(false);
		ModelParent.gameObject.SetActive(true);
		isClick = false;
	}

	public void SendToServerNewCharacterInfo()
	{
		StartCoroutine(CharacterCreateAPI());
	}

	IEnumerator CharacterCreateAPI()
	{
		// isClick is set before validation and cleared at the end, or by ErrPopExit on the paths
		// that stop early with the error box.
		if(isClick)
			yield break;
		
		isClick= true;
			
		if (JobIndex == 0)
		{
			yield break;
		}

		string charName = InputName.value;
		
		// Names must be 2 to 8 characters made only of Hangul syllables, Latin letters or digits,
		// so spaces and symbols fail.
		if (!System.Text.RegularExpressions.Regex.IsMatch(charName, "^[가-힣a-zA-Z0-9]+$") || charName.Length < 2 || charName.Length > 8)
		{
			string s = SmartLocalization.LanguageManager.Instance.GetTextValue("code.74");

			ErrBox.transform.FindChild("label").GetComponent<UILabel>().text = s;

			ModelParent.gameObject.SetActive(false);

			ErrBox.SetActive(true);
			
			yield break;
		}
		
		// Both the local name filter and ProfanityFilter have to accept the name.
		if (!filter.validate(charName) || !ProfanityFilter.validate(charName))
		{
			string s = SmartLocalization.LanguageManager.Instance.GetTextValue("code.358");
			
			ErrBox.transform.FindChild("label").GetComponent<UILabel>().text = s;

			ModelParent.gameObject.SetActive(false);
			
			ErrBox.SetActive(true);
			
			yield break;
		}

		WWWForm form = new WWWForm();
		
		form.AddField( "job",JobIndex);
		form.AddField( "CharID", charName, System.Text.Encoding.UTF8 );

		ResponseData r = new ResponseData();
		// Waits for the request to finish; r carries back isOK and responseCode.
		yield return StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.CHAR_CREATECHAR,r, form, false));

		int err =r.responseCode;
		
		if (r.isOK)
		{
			
			// Code 100 is the only success. Other codes show their message in the error box, and a
			// response that is not OK shows nothing and just unlocks submission.
			if (err == 100)
			{
				
				// The new job becomes the current character locally, marked as owned at grade 1,
				// before the scene changes.
				Singleton<WorldData>.Instance.m_playerData.m_charData.SetCurChar((Define.JobClass)JobIndex);
				
				CharJobData jobdata = Singleton<WorldData>.Instance.m_playerData.m_charData.GetCurJobData();
				jobdata.JobIndex = JobIndex;
				jobdata.Grade = 1;
				
				jobdata.SetTableIndex();
				
				jobdata.isHaved = true;

				filter = null;

				// Either skip flag sends the player straight to the village; otherwise the
				// tutorial is reset and the dungeon scene loads next.
				if (NewTutorialManger.FORCED_SKIP_TUTORIAL || NewTutorialManger.FORCED_SKIP_TUTODUNGEON) {
					EnterLoadPage.Loading_Number = Define.Loading_Scene.Loading_POPOVillage_Scene;
				}
				else {
					NewTutorialManger.initForFirstTutorial();
					EnterLoadPage.Loading_Number = Define.Loading_Scene.Loading_Dungeon_Scene;
				}
				// With CDN assets, the loading scene comes from an asset bundle at the patch map
				// URL; otherwise it is loaded from the build.
				if(DunCallSample._VerCDN) {
					string sUrl = string.Format("{0}/{1}",ServerInfoManager.Instance.PatchMapURL,"loading.asset");
					yield return StartCoroutine (AssetbundleManager.downloadAssetBundle(sUrl, "Loading"));
				}
				else {
					Application.LoadLevelAsync("Loading");
				}
			}
			else
			{
				ErrBox.transform.FindChild("label").GetComponent<UILabel>().text = ResponseCode.getMessage(r.responseCode);

				ModelParent.gameObject.SetActive(false);
				
				ErrBox.SetActive(true);
			}
			
		}
		
		// Reached after a failed response and after a successful load starts, so submission
		// unlocks again.
		isClick = false;
	}

	public void OnTurnLeft()
	{
		if(m_isRotating)
			return;

		m_isRotating = true;

		// A third of a turn, matching the seat spacing; left is positive Y and right is negative.
		float rotateAngle = 120f;
		
		RotatePosition(rotateAngle);
	}

	public void OnTurnRight()
	{
		if(m_isRotating)
			return;

		m_isRotating = true;

		float rotateAngle = 120f;
		
		RotatePosition(-rotateAngle);
	}


	private void RotatePosition(float angleY)
	{
		var aniObjectHash = new Hashtable();	

		var from = ModelParent.transform.localRotation.eulerAngles;
 		// The target is the current angle plus the step. Since turns are refused while one is
 		// running, each turn starts from where the last one ended.
 		var to = ModelParent.transform.localRotation.eulerAngles + new Vector3(0,angleY,0);

		aniObjectHash.Add("rotation", to ); 
		aniObjectHash.Add("time", ROTATION_TIME);
		aniObjectHash.Add("islocal", true);
		aniObjectHash.Add("easetype", iTween.EaseType.easeOutQuad);
		// iTween calls EndRotation on this object when the tween finishes, which releases
		// m_isRotating.
		aniObjectHash.Add("oncompletetarget", gameObject );
		aniObjectHash.Add("oncomplete","EndRotation");
			
		iTween.RotateTo(ModelParent.transform.gameObject, aniObjectHash);
	}

	private void EndRotation()
	{
		m_isRotating = false;
	}

}
