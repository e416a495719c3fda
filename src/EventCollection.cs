/*
 * Drives the pet collection book. On start it builds a fixed grid of pet slots and asks the server
 * which pets the player has collected and which reached max level, storing both in the player's
 * m_petCollectData. Choosing a capability tab fills the grid with every pet of that capability
 * from the XML pet list, sorted by value. It dims the pets not collected, counts the collected
 * ones and selects the first slot. Each slot carries its PetData in a CollectionIndex component.
 * Selecting a slot reads that data, moves the highlight line onto the slot, and fills the detail
 * panel with rank, level, computed stats, three skill slots and a model.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameUtils;
using SmartLocalization;

using SimpleJSON;

public class EventCollection : Singleton<EventCollection>
{
	// UIS
	public GameObject GO_Collect;				// 도감
	/// <summary>
	/// Grid container that the Group_Col copies are parented to; its parent holds the UIScrollView.
	/// </summary>
	public Transform CollectionChild;			// 부모
	/// <summary>
	/// Flat list of every slot, four per Group_Col copy in row order, so index i sits in row i / 4,
	/// column i % 4 (index 6 is row 1, column 2).
	/// </summary>
	public List<GameObject> ChildGameObject;	// pet UI slot
	/// <summary>
	/// Template row; each copy contributes its first four children as slots.
	/// </summary>
	public GameObject Group_Col;				// pet UI slot
	
	// BTNS
	public GameObject Btn_OFF;					// btn
	public GameObject Btn_DEF;					// btn
	public GameObject Btn_REC;					// btn
	public GameObject Btn_TIG;					// btn
	public GameObject Btn_WEA;					// btn
	public UILabel CollectCount;				// 도감 카운트
	
	/// <summary>
	/// Selection highlight, reparented under whichever slot is picked.
	/// </summary>
	public GameObject ColLine;
	public GameObject Prefab_CollectionReward;	// 보상 아이템


	public GameObject AniButton;						// 도감 열고 숨기는 버튼
	
	// 스테이터스 능력치 
	public UILabel atk_value;					// ATK 수치
	public UILabel hp_value;					// HP 수치
	public UILabel mp_value;					// MP 수치
	public UILabel dex_value;					// DEX 수치
	public UILabel agi_value;					// AGI 수치
	public UILabel def_value;					// DEF 수치
	public UILabel atkspeed_value;				// AtkSpeed 수치
	public UILabel cri_value;					// Critical 수치
	
	
	private UIInfo m_uiinfo = new UIInfo(); 	// UIInfo 
	
	/// <summary>
	/// Rows to create; at four slots each, 25 rows give the grid room for 100 pets per tab.
	/// </summary>
	private int CollectionSlotCount = 25;			// 슬롯개수
	
	/// <summary>
	/// Fills and returns the one shared m_uiinfo instance; functionName is a method name string, as
	/// "Close" is in SetCollectionCreature.
	/// </summary>
	public UIInfo setData(GameObject go, string layer, string title, GameObject target, string functionName, bool showType)
	{           
		m_uiinfo.m_UIObject = go;           
		m_uiinfo.m_UILayername = layer;     
		m_uiinfo.m_UITitle = title;         
		m_uiinfo.m_Target = target;         
		m_uiinfo.m_functionName = functionName;
		m_uiinfo.b_showBackground = showType;

		return m_uiinfo;    
	}
	
	/// <summary>
	/// Slots must exist before any tab is filled. The server fetch runs as a coroutine and fills
	/// the collection data that SetCollectionCreature reads.
	/// </summary>
	void Start()
	{
		CreateCollectionSlot();
		StartCoroutine(researchPetCollectionAPI());
	}
	
	private void OnDestroy()
	{
		ReleaseInstance();
	}

	private void CreateCollectionSlot()
	{
		ChildGameObject = new List<GameObject>();
		ChildGameObject.Clear();
		
		// Moves the highlight line up to the container's parent before rows are added, so the grid
		// container holds only the Group_Col copies.
		ColLine.transform.parent = CollectionChild.parent.transform;
		
		for (int i = 0; i < CollectionSlotCount; i++)
		{
			GameObject obj = Instantiate(Group_Col) as GameObject;
			obj.transform.parent = CollectionChild;
			obj.name = "Group_Col";
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localScale = Vector3.one;
			
			// Takes the first four children of each row as slots, in child order.
			for (int j = 0; j < 4; j++)
			{
				ChildGameObject.Add(obj.transform.GetChild(j).gameObject);
			}
			
			obj.SetActive(true);
		}
	}
	
	/// <summary>
	/// Highlights exactly the tab named by capa and clears the other four; any other string changes
	/// nothing.
	/// </summary>
	private void OnClickCapaTab(string capa)
	{
		switch (capa)
		{
			case "OFF" : 
				UIManager.ChangeBtnColor(Btn_OFF.GetComponent<UISprite>(), Btn_OFF.transform.FindChild("Label").GetComponent<UILabel>(), true);
				UIManager.ChangeBtnColor(Btn_DEF.GetComponent<UISprite>(), Btn_DEF.transform.FindChild("Label").GetComponent<UILabel>(), false);
				UIManager.ChangeBtnColor(Btn_REC.GetComponent<UISprite>(), Btn_REC.transform.FindChild("Label").GetComponent<UILabel>(), false);
				UIManager.ChangeBtnColor(Btn_TIG.GetComponent<UISprite>(), Btn_TIG.transform.FindChild("Label").GetComponent<UILabel>(), false);
				UIManager.ChangeBtnColor(Btn_WEA.GetComponent<UISprite>(), Btn_WEA.transform.FindChild("Label").GetComponent<UILabel>(), false);
				break;
			case "DEF" : 
				UIManager.ChangeBtnColor(Btn_OFF.GetComponent<UISprite>(), Btn_OFF.transform.FindChild("Label").GetComponent<UILabel>(), false);
				UIManager.ChangeBtnColor(Btn_DEF.GetComponent<UISprite>(), Btn_DEF.transform.FindChild("Label").GetComponent<UILabel>(), true);
				UIManager.ChangeBtnColor(Btn_REC.GetComponent<UISprite>(), Btn_REC.transform.FindChild("Label").GetComponent<UILabel>(), false);
				UIManager.ChangeBtnColor(Btn_TIG.GetComponent<UISprite>(), Btn_TIG.transform.FindChild("Label").GetComponent<UILabel>(), false);
				UIManager.ChangeBtnColor(Btn_WEA.GetComponent<UISprite>(), Btn_WEA.transform.FindChild("Label").GetComponent<UILabel>(), false);
				break;
			case "REC" : 
				UIManager.ChangeBtnColor(Btn_OFF.GetComponent<UISprite>(), Btn_OFF.transform.FindChild("Label").GetComponent<UILabel>(), false);
				UIManager.ChangeBtnColor(Btn_DEF.GetComponent<UISprite>(), Btn_DEF.transform.FindChild("Label").GetComponent<UILabel>(), false);
				UIManager.ChangeBtnColor(Btn_REC.GetComponent<UISprite>(), Btn_REC.transform.FindChild("Label").GetComponent<UILabel>(), true);
				UIManager.ChangeBtnColor(Btn_TIG.GetComponent<UISprite>(), Btn_TIG.transform.FindChild("Label").GetComponent<UILabel>(), false);
				UIManager.ChangeBtnColor(Btn_WEA.GetComponent<UISprite>(), Btn_WEA.transform.FindChild("Label").GetComponent<UILabel>(), false);
				break;
			case "TIG" : 
				UIManager.ChangeBtnColor(Btn_OFF.GetComponent<UISprite>(), Btn_OFF.transform.FindChild("Label").GetComponent<UILabel>(), false);
				UIManager.ChangeBtnColor(Btn_DEF.GetComponent<UISprite>(), Btn_DEF.transform.FindChild("Label").GetComponent<UILabel>(), false);
				UIManager.ChangeBtnColor(Btn_REC.GetComponent<UISprite>(), Btn_REC.transform.FindChild("Label").GetComponent<UILabel>(), false);
				UIManager.ChangeBtnColor(Btn_TIG.GetComponent<UISprite>(), Btn_TIG.transform.FindChild("Label").GetComponent<UILabel>(), true);
				UIManager.ChangeBtnColor(Btn_WEA.GetComponent<UISprite>(), Btn_WEA.transform.FindChild("Label").GetComponent<UILabel>(), false);
				break;
			case "WEA" : 
				UIManager.ChangeBtnColor(Btn_OFF.GetComponent<UISprite>(), Btn_OFF.transform.FindChild("Label").GetComponent<UILabel>(), false);
				UIManager.ChangeBtnColor(Btn_DEF.GetComponent<UISprite>(), Btn_DEF.transform.FindChild("Label").GetComponent<UILabel>(), false);
				UIManager.ChangeBtnColor(Btn_REC.GetComponent<UISprite>(), Btn_REC.transform.FindChild("Label").GetComponent<UILabel>(), false);
				UIManager.ChangeBtnColor(Btn_TIG.GetComponent<UISprite>(), Btn_TIG.transform.FindChild("Label").GetComponent<UILabel>(), false);
				UIManager.ChangeBtnColor(Btn_WEA.GetComponent<UISprite>(), Btn_WEA.transform.FindChild("Label").GetComponent<UILabel>(), true);
				break;	
		}
	}
	
	/// <summary>
	/// Default view: the OFF tab with capability 1 and the first slot selected.
	/// SetCollectionCreature already selects slot 0, and this call selects it again.
	/// </summary>
	public void OpenCollectionDATA()
	{
		OnClickCapaTab("OFF");
		SetCollectionCreature(1);
		OnClickCollectInfoUI(ChildGameObject[0].gameObject);
	}
	
	private void OnClickCapaBTN(GameObject obj)
	{
		switch (obj.name)
		{
			// Tab-to-capability codes do not follow button order: OFF 1, DEF 2, TIG 3, REC 4, WEA
			// 5.
			case "Btn_OFF" : OnClickCapaTab("OFF"); SetCollectionCreature(1); break;
			case "Btn_DEF" : OnClickCapaTab("DEF"); SetCollectionCreature(2); break;
			case "Btn_REC" : OnClickCapaTab("REC"); SetCollectionCreature(4); break;
			case "Btn_TIG" : OnClickCapaTab("TIG"); SetCollectionCreature(3); break;
			case "Btn_WEA" : OnClickCapaTab("WEA"); SetCollectionCreature(5); break;	
		}
	}
	
	private void OnClickCollectInfoUI(GameObject obj)
	{
		// Parents the highlight to the picked slot and places it 18 units below the slot's centre.
		ColLine.transform.parent = obj.transform;
		ColLine.transform.localPosition = new Vector3(0, -18, 0);
		ColLine.transform.localScale = Vector3.one;
		ColLine.SetActive(true);
		
		// Reads the pet that SetCollectionCreature stored on the slot.
		PetData data = obj.GetComponent<CollectionIndex>()._DataCollection;
		
		GO_Collect.transform.FindChild("CollectionInfo/Capa").GetComponent<UISprite>().spriteName = UIManager.MainCapa(data.Cre_Capa);
		GO_Collect.transform.FindChild("CollectionInfo/Capa").GetComponent<UISprite>().MakePixelPerfect();
		GO_Collect.transform.FindChild("CollectionInfo/CapaTitle").GetComponent<UILabel>().text = UIManager.CreatureCapaTitle(data.Cre_Capa);
		GO_Collect.transform.FindChild("CollectionInfo/Rank").GetComponent<UISprite>().spriteName = UIManager.CreatureRank(data.Cre_Value);
		GO_Collect.transform.FindChild("CollectionInfo/Rank").GetComponent<UISprite>().MakePixelPerfect();
		GO_Collect.transform.FindChild("CollectionInfo/Name").GetComponent<UILabel>().text = data.Cre_Name;
		// The level comes from Cre_Value through UIManager.ValueOfLevel, and the same level is fed
		// to Formula below.
		GO_Collect.transform.FindChild("CollectionInfo/Level/Value").GetComponent<UILabel>().text = string.Format("{0}", UIManager.ValueOfLevel(data.Cre_Value));
		
		// Stats are computed from the pet's index at that level, not read from any pet the player
		// owns.
		GameAbility m_GameAbility = Formula.SetAbilitySetting(TargetType.CreatureType, UIManager.ValueOfLevel(data.Cre_Value), (int)data.Cre_Index, 0);
			
		atk_value.text = string.Format("{0} ~ {1}", m_GameAbility.Total_minAtk, m_GameAbility.Total_maxAtk);
		hp_value.text = string.Format("{0}", m_GameAbility.Total_HP);
		mp_value.text = string.Format("{0}", m_GameAbility.Total_MP);
		dex_value.text = string.Format("{0}", m_GameAbility.Total_Acc);
		agi_value.text = string.Format("{0}", m_GameAbility.Total_Agi);
		def_value.text = string.Format("{0}", m_GameAbility.Total_Def);
		atkspeed_value.text = string.Format("{0}", m_GameAbility.Total_AtkSpeed);
		cri_value.text = string.Format("{0}", m_GameAbility.Total_Cri);

		// Publishes the selected pet's index to NavigatorManager.
		NavigatorManager.currentSelectCreatureID = data.Cre_Index;

		#region -- 펫도감 스킬 > 슬롯타입으로 데이터 넣어주기 --

		// The passive skill and both active skills go in with stren 0 and flag 2.
		SetSkillSlotData(GO_Collect.transform.FindChild("CollectionInfo/Skill/PassiveSkill"), data.Cre_PassSkill, 0, 2);
		SetSkillSlotData(GO_Collect.transform.FindChild("CollectionInfo/Skill/Skill1"), data.Cre_Skill, 0, 2);
		SetSkillSlotData(GO_Collect.transform.FindChild("CollectionInfo/Skill/Skill2"), data.Cre_Skill2, 0, 2);
		#endregion
		
		ModelGroup.MakeUIModel(data.Cre_Model, data.Cre_Capa, false, Define.Define.layer_MODEL_2);
	}
	
	private void SetSkillSlotData(Transform target, int skillIdx = 0, byte stren = 0, byte flag = 2)
	{
		// These defaults describe an empty slot.
		string spriteName = "Empty";
        int linkNum = 0;
			SkillData skillData = Singleton<XMLSingleton>.Instance.FindSkillList(skillIdx);
			// A zero index, or one missing from the XML skill list, leaves the slot invisible and
			// untappable, with sprite "Empty" and link number 0.
			if( skillIdx != 0 && skillData != null){        // 스킬이 있다면
			spriteName = skillData.icon;
			linkNum = skillData.ST_LinkSkillP;
			
			target.GetComponent<UISprite>().alpha = 1f;
            target.collider.enabled = true;
        }else{
			target.GetComponent<UISprite>().alpha = 0f;
            target.collider.enabled = false;
		}
		
		
		target.GetComponent<UISprite>().spriteName = spriteName;					// 스킬슬롯에 붙여놓을 스킬스프라이트
		
		// ChildIndex receives the index even when the slot is empty.
		target.GetComponent<ChildIndex>().SetData(skillIdx, stren, flag);
		// Only slots that have a Label child show the link number.
		if (target.FindChild("Label"))
			target.FindChild("Label").GetComponent<UILabel>().text = Util.IntToChar(linkNum);
	}
	
	
		
	#region -- PetCollection [도감정보] --_COLLECTION
	
	/// <summary>
	/// Researchs the pet collection API.
	/// </summary>
	/// <returns>The pet collection API.</returns>
	private IEnumerator researchPetCollectionAPI()
	{
		ResponseData r = new ResponseData();
		yield return StartCoroutine(NetworkConnect.Instance.nExecute(netURL.PET_RESEARCHPETCOLLECTION, r, null));

		JSONNode node = r.node;
		
		int err = r.responseCode;
	
		// Success needs both isOK and response code 100; otherwise the collection data is left as
		// it was.
		if (r.isOK && err == 100)
		{
			PlayerData pData = Singleton<WorldData>.Instance.m_playerData;
			if (node != null)
			{
				// Pets listed in my_pet are recorded with false, meaning collected but not at max
				// level.
				for (int i = 0; i < node["my_pet"].Count; i++)
					pData.m_petCollectData.SetCollectData(node["my_pet"][i]["PetIndex"].AsInt, false);
			}
			// The max_level pass runs after my_pet, so a pet in both lists gets true as its last
			// call.
			if (node != null)
			{
				for (int i = 0; i < node["max_level"].Count; i++)
					pData.m_petCollectData.SetCollectData(node["max_level"][i]["pet_index"].AsInt, true);
			}
		}
	}
	
	#endregion

	private void SetCollectionCreature(int capa)
	{	
		// Hides all 100 slots and their Max markers first, so pets from a previous tab do not
		// linger.
		for (int i = 0; i < ChildGameObject.Count; i++)
		{
			ChildGameObject[i].SetActive(false);
			ChildGameObject[i].transform.FindChild("Max").gameObject.SetActive(false);
		}
		int count = 0;
		
		var PetList = new List<PetData>();
		foreach (PetData pet in Singleton<XMLSingleton>.Instance.PetList)
		{
			if (pet.Cre_Capa == capa)
				PetList.Add(pet);
		}
		// Ascending by Cre_Value: values 30, 10 and 20 land in slots 0, 1 and 2 as 10, 20, 30.
		PetList.Sort((p1, p2) => p1.Cre_Value.CompareTo(p2.Cre_Value));
		// Keys are pet indexes of collected pets; each value says whether that pet reached max
		// level.
		var dic = Singleton<WorldData>.Instance.m_playerData.m_petCollectData.getDic();
		
		for (int i = 0; i < PetList.Count; i++)
		{
			GameObject go = ChildGameObject[i];
			go.SetActive(true);
			go.GetComponent<UISprite>().spriteName = PetList[i].Cre_Icon;
			go.transform.FindChild("NameBox/Name").GetComponent<UILabel>().text = PetList[i].Cre_Name;
			go.transform.FindChild("Rank").GetComponent<UISprite>().spriteName = UIManager.CreatureRank(PetList[i].Cre_Value);
			go.transform.FindChild("Rank").GetComponent<UISprite>().MakePixelPerfect();
			go.transform.FindChild("Level").GetComponent<UILabel>().text = string.Format("MaxLv.{0}", UIManager.ValueOfLevel(PetList[i].Cre_Value));
			
			go.GetComponent<CollectionIndex>()._DataCollection = PetList[i];

			bool maxLv = false;
			// A collected pet shows at full alpha and is counted. An uncollected one is dimmed to
			// 0.5, and TryGetValue leaves maxLv false, so its Max marker stays hidden.
			if (dic.TryGetValue((int)PetList[i].Cre_Index, out maxLv))
			{
				go.GetComponent<UISprite>().alpha = 1f;
				count++;
			}
			else
				go.GetComponent<UISprite>().alpha = 0.5f;
			
			if (go.GetComponent<UISprite>().alpha != 1f)
				go.GetComponent<UISprite>().alpha = 0.5f;
			
			go.transform.FindChild("Max").gameObject.SetActive(maxLv);
		}
		
		// Registers the window with BackgroundManager, titled by code.105, naming Close as the
		// close method on this object.
		m_uiinfo = setData(GO_Collect, Define.Define.layer_WINDOW, LanguageManager.Instance.GetTextValue("code.105"), this.gameObject, "Close", true);
		BackgroundManager.SetdicBS(m_uiinfo, true);
		// Resets the scroll view for the refilled grid.
		CollectionChild.transform.parent.GetComponent<UIScrollView>().ResetPosition();
		
		// Shows the details of the first, lowest-value pet.
		OnClickCollectInfoUI(ChildGameObject[0].gameObject);
		
		// For example, 3 collected out of 12 pets of this capability reads "3 / 12".
		CollectCount.text = string.Format("{0} / {1}", count, PetList.Count);
		
	}
    /// <summary>
    /// Hides the book and removes its BackgroundManager entry; SetCollectionCreature refers to it
    /// by the string "Close".
    /// </summary>
    private void Close()
    {
        GO_Collect.SetActive(false);
		BackgroundManager.RemoveDicBS();
    }
	
	private void OnClickAniButton()
	{
		// A local y of -65 plays the animation forward at speed 1; any other position plays it
		// backward at speed -1. Clicks during playback are ignored.
		if (AniButton.transform.localPosition.y == -65)
		{
			if (!AniButton.transform.GetComponent<Animation>().isPlaying)
			{
				AniButton.GetComponent<Animation>().animation["anibutton03"].speed = 1;
				AniButton.GetComponent<Animation>().Play("anibutton03");
				
			}
		}
		else
		{	
			if (!AniButton.transform.GetComponent<Animation>().isPlaying)
			{
				AniButton.GetComponent<Animation>().animation["anibutton03"].speed = -1;
				AniButton.GetComponent<Animation>().Play("anibutton03");
			}
		}
	}
	
	/// <summary>
	/// Opens the combo skill book through its manager.
	/// </summary>
	private void swtichSkillBook()
	{
		ComboSkillBookManager.Instance.Show();
	}
}
