/*
 * Runs the creature inventory grid: Start builds slot rows, and every refresh sorts the player's
 * pet list by FilterKind, reverses it when b_Reverse is set, and writes the first CreatureNum pets
 * into the slots in that order. Each slot stores its pet's DBIndex in InvenItemData.ItemIndex, and
 * lookups, clicks and selling all key on that value. A slot click does one of two things: in sell
 * mode (static b_CreSell) it toggles the pet in BatchList, which holds up to six pets; otherwise
 * it fills the shared detail card. The divide and batch-sell coroutines post to the server, and on
 * response code 100 they update local player data and re-run the current sort. The static
 * ClickCreatureIndex, b_CreSell and BatchList tie the click, sell and refresh paths together.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using SmartLocalization;
using SimpleJSON;
using Define;

/// <summary>
/// Only one live instance is reachable through the static field, which Start sets and OnDestroy
/// clears.
/// </summary>
public class UpdateCreatureInven : MonoBehaviour {
	/// <summary>
	/// Other scripts reach this component through this field; it is null before Start runs and
	/// after OnDestroy.
	/// </summary>
	public static UpdateCreatureInven _UpdateCreatureInven = null;
	/// <summary>
	/// A single UIInfo object that every setData call overwrites and returns, so each popup
	/// registration replaces the previous contents.
	/// </summary>
	private UIInfo m_uiinfo = new UIInfo();
    /// <summary>
    /// A flat list of slots, three per row object, in child order. Entry i shows the i-th pet of
    /// the sorted list after a refresh.
    /// </summary>
    public List<CreatureInfo> CreatureInfoList;
    /// <summary>
    /// Holds the row objects named IC_Creature that CreateItemSlot found under this transform.
    /// </summary>
    public List<GameObject> Index = new List<GameObject>();
	/// <summary>
	/// Chooses which comparer CreatureCommon sorts with. The sort buttons, the refreshes after a
	/// network call and UpdateCreatureInvenUI all dispatch on it.
	/// </summary>
	public CreFilterKind FilterKind;

	/// <summary>
	/// The selection highlight. OnClickCreatureIcon moves it under the clicked slot and
	/// CreatureCommon hides it.
	/// </summary>
	public GameObject ClickLine;
	/// <summary>
	/// DBIndex of the selected pet, where 0 means no selection. It is static, so it survives this
	/// object being disabled, and OnEnable uses it to reselect the pet.
	/// </summary>
	public static int ClickCreatureIndex;
	public static int CreStrengthenIndex;
	public static int CreEvolutionIndex;
    /// <summary>
    /// False while CreateItemSlot rebuilds the slot lists. The four sort entry points return at
    /// once until it is true.
    /// </summary>
    private bool b_Ready;
    /// <summary>
    /// Every comparer below sorts ascending, so with this flag on by default the grid shows the
    /// reversed order after each sort.
    /// </summary>
    private bool b_Reverse = true;
	private int deckNum = 0;
	private int deckPos = 0;
	
	public GameObject Extend_CreItem;

	public static float CreStrengthenPrice = 0f;
	private int testSelJob = 1;

	/// <summary>
	/// Compared against LastClearDunIndex in RequestSlotExtend. Slot extension is refused while the
	/// last cleared dungeon index is below it.
	/// </summary>
	public static readonly short LIMIT_STAGE_SLOT_EXTEND;

	/// <summary>
	/// Sell-selection mode flag. While it is true, slot clicks toggle batch membership and Init
	/// keeps the selection markers.
	/// </summary>
	public static bool b_CreSell = false;
	public GameObject SelectCreSellUI;
	/// <summary>
	/// SellingObj and SellingCheck are parallel arrays: entry j shows the j-th pet in BatchList.
	/// BatchIconSetting indexes both up to 6, so each array needs at least six entries.
	/// </summary>
	public GameObject[] SellingObj;
	public GameObject[] SellingCheck;
	/// <summary>
	/// Holds boxed int DBIndex values of the pets chosen for sale, at most six (OnClickCreatureIcon
	/// enforces this).
	/// </summary>
	public ArrayList BatchList = new ArrayList();
	/// <summary>
	/// BatchIconSetting recomputes this total from scratch on every call, and RequestBatchCreSell
	/// shows it in the confirmation text.
	/// </summary>
	private int sellPrice = 0;

    /// <summary>
    /// Fills the shared m_uiinfo and returns that same object. Callers assign it back to m_uiinfo
    /// and hand it to BackgroundManager.SetdicBS, which closes the popup through functionName on
    /// target.
    /// </summary>
    public UIInfo setData(GameObject go, string layer, string title, GameObject target, string functionName, bool showType)
	{
		m_uiinfo.m_UIObject 	= go;
		m_uiinfo.m_UILayername 	= layer;
		m_uiinfo.m_UITitle 		= title;
		m_uiinfo.m_Target 		= target;
		m_uiinfo.m_functionName = functionName;
        m_uiinfo.b_showBackground = showType;

        return m_uiinfo;
	}

	/// <summary>
	/// Registers the instance, sets the default acquisition order and builds the slot rows for the
	/// current SlotCount. Building the rows does not fill them; a later refresh does.
	/// </summary>
	private void Start () { 
		_UpdateCreatureInven = this;
		FilterKind = CreFilterKind.get;
		CreateItemSlot(Singleton<WorldData>.Instance.m_playerData.m_petInvenData.SlotCount);
	}
	
	/// <summary>
	/// Unity calls OnEnable before Start on the first activation. At that point b_Ready is still
	/// false, so the refresh below does nothing.
	/// </summary>
	private void OnEnable()
	{
        // Reselects the previously chosen pet. The lookup runs before the refresh, so it matches
        // against slot contents from the last refresh.
        if (ClickCreatureIndex != 0) 
		{
			GameObject obj = getIDSlot(ClickCreatureIndex);
			if (obj != null) 
			{
				OnClickCreatureIcon(obj);
			}
        }

        UpdateCreatureInvenUI();
		// Drops any pending sell selection each time the inventory is shown again.
		BatchList.Clear();
		Init();
    }

	private void OnDestroy()
    {
        _UpdateCreatureInven = null;
    }

    // -----------------------------------------------------------------------
    // 크리처 판매 선택 init UI

	public void Init()
	{
		// CreatureCommon calls Init before every sort. Returning while sell mode is on keeps the
		// check markers, which the end of CreatureCommon re-attaches to their pets' new slots.
		if (b_CreSell == true)
			return;
		
		b_CreSell = false;
		SelectCreSellUI.SetActive(false);
		// Resets each check marker to "no pet" (SellingIndex 0) and hides it. BatchIconSetting
		// treats a SellingIndex of 0 as free.
		for (int i = 0; i < SellingCheck.Length; i++) 
		{
			SellingCheck[i].GetComponent<SellingData>().SellingIndex = 0;
			SellingCheck[i].SetActive(false);
		}
	}
   
	/// <summary>
	/// Finds the slot showing the pet with DBIndex creIndex. For each slot it looks up the pet from
	/// the ItemIndex stored in the slot and compares DBIndex, returning the first match. It returns
	/// null for 0, for no match, and skips slots whose stored index no longer resolves to a pet.
	/// </summary>
	public GameObject getIDSlot ( int creIndex)
	{
		if(creIndex == 0) {
			Debug.LogError("TT_ForceActValue is 0");
			return null;
		}
		foreach (CreatureInfo info in CreatureInfoList) {

			PetItem item = Singleton<WorldData>.Instance.m_playerData.GetPetByDataIndex(info.Obj.GetComponent<InvenItemData>().ItemIndex);
			if(item == null) 
				continue;
			
			if (creIndex == item.DBIndex)
            	return info.Obj;
        }
		return null;
	}

	///////////////////////////////////////////////////////////////////////////
	////////////////////////////////Button////////////////////////////////////
	///////////////////////////////////////////////////////////////////////////

	private void Init_Sell()
	{
		EventPetInven.ep.ExpendCard.transform.FindChild("StatueInfo").gameObject.SetActive(false);
		SelectCreSellUI.SetActive(true);
		for(int i = 0; i < SellingObj.Length; i++)
		{
			SellingCheck[i].GetComponent<SellingData>().SellingIndex = 0;
			SellingCheck[i].SetActive(false);
			SellingObj[i].transform.FindChild("IC_Sell").GetComponent<UISprite>().spriteName = string.Empty;
			// A fixed sprite name for an empty rank icon. BatchIconSetting uses the same literal
			// for unused rows.
			SellingObj[i].transform.FindChild("Rank").GetComponent<UISprite>().spriteName = "노별";
			SellingObj[i].transform.FindChild("BG_Name/value").GetComponent<UILabel>().text = string.Empty;
		}
		SelectCreSellUI.transform.FindChild("SellPrice/value").GetComponent<UILabel>().text = "0G";
		SelectCreSellUI.transform.FindChild("SellPrice/count").GetComponent<UILabel>().text = "0/6";
	}

    /// <summary>
    /// Each instantiated row holds three slots, so SlotNum / 3 rows are created with integer
    /// division and at least one row. For example, 50 slots give 16 rows (48 slots) and 2 slots
    /// give 1 row. The lists are then rebuilt from every child named IC_Creature, including rows
    /// that already existed.
    /// </summary>
    public void CreateItemSlot(int SlotNum)
    { 		
		// Moves the highlight from any slot back to this grid's parent before the rows are created
		// and scanned.
		ClickLine.transform.parent = transform.parent.transform;
		int BoardNum = SlotNum / 3;
		if(BoardNum == 0)
		{
			BoardNum += 1;
		}
		for (int i = 0 ; i < BoardNum; i++) 
        {
			GameObject obj = Instantiate(Extend_CreItem) as GameObject;	
			obj.transform.parent =  transform;
			obj.name = "IC_Creature";
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localScale = Vector3.one;
			obj.SetActive(true);
		}	
		CreatureInfoList = new List<CreatureInfo>();
		CreatureInfoList.Clear();
		Index = new List<GameObject>();
		Index.Clear();
        // Blocks the sort entry points while the lists are being replaced, so a refresh never
        // reads half-built lists.
        b_Ready = false;

		foreach (Transform child in transform)
		{
			if (child.name == "IC_Creature") 
			{
				Index.Add(child.gameObject);
				// Expects the first three children of each row to be slots, each with the child
				// paths looked up below. A missing path makes FindChild return null, and the
				// GetComponent call on it then throws.
				for (int i = 0; i < 3; i++)
				{
					CreatureInfo info = new CreatureInfo();
					info.Obj 	 = child.GetChild(i).gameObject;
					info.Lv		 = info.Obj.transform.FindChild("Level").GetComponent<UILabel>();
					info.Icon 	 = info.Obj.transform.FindChild("Icon").GetComponent<UISprite>();
					info.Rank    = info.Obj.transform.FindChild("Icon/Rank").GetComponent<UISprite>();
					info.Ribon 	 = info.Obj.transform.FindChild("Enter").GetComponent<UISprite>();
					info.Strengthen = info.Obj.transform.FindChild("Str").GetComponent<UILabel>();
					info.Name 	 = info.Obj.transform.FindChild("NameBox/Name").GetComponent<UILabel>();
					info.Max 	 = info.Obj.transform.FindChild("Max").GetComponent<UISprite>();
					CreatureInfoList.Add(info);
				}
			}
		}
        b_Ready = true;
    }

    // -----------------------------------------------------------------------
    // 크리처 정렬 방법

    public void CreatureOfGet()			// 획득
    {
        // Sort by acquisition order (DBIndex). It does nothing until the slots are built.
        if (b_Ready == false) return;
		FilterKind = CreFilterKind.get;
		CreatureCommon();
    }

    public void CreatureOfLevel()		// 레벨
    {
        if (b_Ready == false) return;
		FilterKind = CreFilterKind.Level;
		CreatureCommon();
    }

    public void CreatureOfGrade()		// 등급
    {
        if (b_Ready == false) return;
		FilterKind = CreFilterKind.Grade;
		CreatureCommon();
    }

    public void CreatureOfStrengthen()	// 강화
    {
        if (b_Ready == false) return;
		FilterKind = CreFilterKind.Strengthen;
		CreatureCommon();
    }

	/// <summary>
	/// The main refresh. It resets the scroll view and grid, sorts the pet list ascending by
	/// FilterKind, reverses it when b_Reverse is set, and copies the first CreatureNum pets into
	/// the slots. In sell mode it also moves the check markers to wherever the batched pets ended
	/// up.
	/// </summary>
	public void CreatureCommon()
	{
		// Clears the sell markers only outside sell mode, because Init returns early while
		// b_CreSell is true.
		Init();
		transform.parent.GetComponent<UIScrollView>().ResetPosition();
		transform.GetComponent<UIGrid>().Reposition();
		ClickLine.SetActive(false);
		switch(FilterKind)
		{
			case CreFilterKind.get:
            		// DBIndex ascending. The pets' data indices give the acquisition order, and
            		// the reverse step below turns it into newest first.
            		Singleton<WorldData>.Instance.m_playerData.GetPetList().Sort(delegate(PetItem p1, PetItem p2) {
                    	return p1.DBIndex.CompareTo(p2.DBIndex);
                	});
				break;
			case CreFilterKind.Grade:
	            	// Sorts by Cre_Value, then Level, then Cre_Index, all ascending. For example,
	            	// two pets with the same Cre_Value at levels 5 and 3 sort 3 before 5, and the
	            	// default reverse then shows 5 first.
	            	Singleton<WorldData>.Instance.m_playerData.GetPetList().Sort(delegate(PetItem p1, PetItem p2) {
							if (p1.petData.Cre_Value == p2.petData.Cre_Value)	
							{
								if (p1.Level == p2.Level)
									return p1.petData.Cre_Index.CompareTo(p2.petData.Cre_Index);
								else
									return p1.Level.CompareTo(p2.Level);
							}
							else
								return p1.petData.Cre_Value.CompareTo(p2.petData.Cre_Value);			
                	});
				break;
			case CreFilterKind.Strengthen:
	            	// Sorts by Strengthen, then Cre_Value, then Cre_Index, all ascending.
	            	Singleton<WorldData>.Instance.m_playerData.GetPetList().Sort(delegate(PetItem p1, PetItem p2) {
						if(p1.Strengthen == p2.Strengthen) 
						{
							if (p1.petData.Cre_Value == p2.petData.Cre_Value)	
							{
									return p1.petData.Cre_Index.CompareTo(p2.petData.Cre_Index);
							}
							else
							 	return p1.petData.Cre_Value.CompareTo(p2.petData.Cre_Value);
						}
							return p1.Strengthen.CompareTo(p2.Strengthen);
                	});
				break;
			case CreFilterKind.Level:
            		// Sorts by Level, then Cre_Value, then Cre_Index, all ascending.
            		Singleton<WorldData>.Instance.m_playerData.GetPetList().Sort(delegate(PetItem p1, PetItem p2) {
						if (p1.Level == p2.Level)	
						{
							if (p1.petData.Cre_Value == p2.petData.Cre_Value)	
							{
								return p1.petData.Cre_Index.CompareTo(p2.petData.Cre_Index);
							}
							else
							 	return p1.petData.Cre_Value.CompareTo(p2.petData.Cre_Value);
						} 
						else
							return p1.Level.CompareTo(p2.Level);
                	});
				break;
		}
        if (b_Reverse == true) 
        {
            // Reverse is applied through m_petInvenData, and the slot loop below reads
            // GetPetList()[i] in whatever order results.
            Singleton<WorldData>.Instance.m_playerData.m_petInvenData.Reverse();
        }

		// The number of pets to show is limited by SlotCount. For example, 40 pets with SlotCount
		// 30 show 30.
		int CreatureNum = Singleton<WorldData>.Instance.m_playerData.GetPetCount();
		int SlotCount = Singleton<WorldData>.Instance.m_playerData.m_petInvenData.SlotCount;
		if(CreatureNum > SlotCount)
			CreatureNum = SlotCount;

		// A further cap when the built slot list is shorter than the wanted count. The count is
		// then set to one less than the number of built slots.
		if(CreatureInfoList.Count < CreatureNum)
			CreatureNum = CreatureInfoList.Count - 1;

		
		// The counter label shows the number actually displayed, not the total owned, over
		// SlotCount.
		UIManager.UI.UI_CreInvenCountView.transform.FindChild("Count").GetComponent<UILabel>().text = string.Format("{0} / {1}", CreatureNum, SlotCount);
		
        if (CreatureNum == 0) 
        {
			GameUtils.GameDebug.Log("보유한 크리처가 존재하지않으므로 아이콘이 없다.");
			
			// With no pets to show, hides the slots and sets their ItemIndex to 0, so getIDSlot
			// and getObjSlot can no longer match them to a pet.
			for (int i = CreatureNum; i < SlotCount && i < CreatureInfoList.Count; i++) 
            {
                CreatureInfoList[i].Obj.SetActive(false);
            	CreatureInfoList[i].Obj.GetComponent<InvenItemData>().ItemIndex = 0;

            }
        }
        else 
        {
            // A map from Cre_Index to a bool; the bool decides whether the slot's Max marker is
            // shown.
            var Collection = Singleton<WorldData>.Instance.m_playerData.m_petCollectData.getDic();

            for (int i = 0; i < CreatureNum; i++) 
            {
                PetItem pet = Singleton<WorldData>.Instance.m_playerData.GetPetList()[i];
                // The DBIndex stored here is the key that clicks, getIDSlot, getObjSlot and
                // selling read back from the slot.
                CreatureInfoList[i].Obj.GetComponent<InvenItemData>().ItemIndex = pet.DBIndex;
                CreatureInfoList[i].Name.text = pet.petData.Cre_Name;
                CreatureInfoList[i].Icon.spriteName = pet.petData.Cre_Icon;
                CreatureInfoList[i].Rank.spriteName = UIManager.CreatureRank(pet.petData.Cre_Value);
                CreatureInfoList[i].Rank.MakePixelPerfect();
                CreatureInfoList[i].Lv.text = string.Format("Lv {0}", pet.Level);

                // 강화 수치
                byte Strengthen = pet.Strengthen;
                // A strengthen value of 0 shows no label; otherwise it is shown with a plus sign,
                // for example 3 becomes "+3".
                if (Strengthen == 0) 
                {
                    CreatureInfoList[i].Strengthen.text = string.Empty;
                } 
                else 
                {
                    CreatureInfoList[i].Strengthen.text = string.Format("+{0}", Strengthen);
                }
                
                // The Max marker shows only when the pet's Cre_Index is in the collection and its
                // value is true. A missing key hides it.
                if (Collection.ContainsKey((int)pet.petData.Cre_Index))
                {
                    CreatureInfoList[i].Max.gameObject.SetActive(Collection[(int)pet.petData.Cre_Index]);
                }
                else
                {
                    CreatureInfoList[i].Max.gameObject.SetActive(false);
                }

                // The ribbon marks pets that are in a deck. Such pets cannot be picked for
                // selling.
                bool flag = Singleton<WorldData>.Instance.m_playerData.m_deckData.IsInDeck(pet.DBIndex);
                CreatureInfoList[i].Ribon.gameObject.SetActive(flag);
                CreatureInfoList[i].Obj.SetActive(true);
            }
            // Hides the slots past the displayed count up to SlotCount. In this branch their
            // stored ItemIndex is left unchanged.
            for (int i = CreatureNum; i < SlotCount && i < CreatureInfoList.Count; i++) 
            {
                CreatureInfoList[i].Obj.SetActive(false);
            }

			// After a re-sort the batched pets can sit in different slots. For each batched
			// DBIndex, this finds its new slot and moves the check marker carrying that index
			// under it, centred.
			if(BatchList != null)
			{
				for(int i = 0; i < BatchList.Count; i++)
				{
					GameObject obj = getIDSlot((int)BatchList[i]);
					if ( obj != null)
					{
						foreach (GameObject obj2 in SellingCheck) 
						{
							if (obj2.GetComponent<SellingData>().SellingIndex == (int)BatchList[i]) 
							{
								obj2.SetActive(true);
								obj2.transform.parent = obj.transform;
								obj2.transform.localPosition = Vector3.zero;
							}
						}
					}
				}
			}
        }
    }

    /// <summary>
    /// Maps the sort popup's selected position to a sort: 0 acquisition, 1 grade, 2 level, 3
    /// strengthen. Any other position, including -1 when the value is not in the item list, does
    /// nothing.
    /// </summary>
    public void CreatureOfSort() 
    {
        int result = UIPopupList.current.items.IndexOf(UIPopupList.current.value);
        switch (result) 
        {
            case 0:		// 획득순
                CreatureOfGet();
                break;

            case 1:		// 등급순
                CreatureOfGrade();
                break;

            case 2:		// 레벨순
                CreatureOfLevel();
                break;

            case 3:		// 강화수치순
                CreatureOfStrengthen();
                break;
        }
    }

    /// <summary>
    /// Position 0 of the order popup turns the reverse on and position 1 turns it off. The current
    /// sort is then re-run, and because every refresh sorts ascending before reversing, setting the
    /// flag is enough to flip the order.
    /// </summary>
    public void ReverseOfSort() 
    {
        int result = UIPopupList.current.items.IndexOf(UIPopupList.current.value);
        switch (result) 
        {
            case 0:
            {
                b_Reverse = true;
                if (FilterKind == CreFilterKind.get )
                {
                    CreatureOfGet();
                } 
                else if (FilterKind == CreFilterKind.Grade)
                {
                    CreatureOfGrade();
                }
				else if (FilterKind == CreFilterKind.Level)
				{
					CreatureOfLevel();
				}
				else if (FilterKind == CreFilterKind.Strengthen)
				{
					CreatureOfStrengthen();
				}
                break;
            }
                
            case 1:
            {
                b_Reverse = false;
                if (FilterKind == CreFilterKind.get) 
                {
                    CreatureOfGet();
                } 
                else if (FilterKind == CreFilterKind.Grade)
                {
                    CreatureOfGrade();
                }
				else if (FilterKind == CreFilterKind.Level)
				{
					CreatureOfLevel();
				}
				else if (FilterKind == CreFilterKind.Strengthen)
				{
					CreatureOfStrengthen();
				}
                break;
            }
                
        }
    }

	
	/// <summary>
	/// Finds the slot whose InvenItemData._ItemIndex equals creIdx, comparing that stored value
	/// directly with no pet lookup. It returns null for 0 or no match. BatchIconSetting uses it to
	/// place the sell markers.
	/// </summary>
	public GameObject getObjSlot ( int creIdx)
	{
		if(creIdx == 0) {
			Debug.LogError("TT_ForceActValue is 0");
			return null;
		}
		
		foreach (CreatureInfo info in CreatureInfoList) {
			int Index = info.Obj.GetComponent<InvenItemData>()._ItemIndex;	
				
            if (creIdx == Index)
            	return info.Obj;
        }
		return null;
	}

	/// <summary>
	/// Sets up the shared sell popup for dividing the selected pet. It relabels the title and
	/// button with localized text, rewires the button to OnDivid, hides the gold icon and clears
	/// the price, then registers the popup with ExitSelling as its close handler. It needs a
	/// selected pet: the lookup result for ClickCreatureIndex is used without a null check.
	/// </summary>
	private void OnDividRequest()
	{
		DividItem.DividIndex = ClickCreatureIndex;

		PetItem item = Singleton<WorldData>.Instance.m_playerData.GetPetByDataIndex(ClickCreatureIndex);
		PetData pItem = Singleton<XMLSingleton>.Instance.FindPetList(item.TableIndex);

		string Str2 = LanguageManager.Instance.GetTextValue("code.40");
		string Str = LanguageManager.Instance.GetTextValue("code.41");

		UIManager.UI.UI_CreSellView.transform.FindChild("bg_title/Title").GetComponent<UILabel>().text = string.Format("{0}", Str2);
		UIManager.UI.UI_CreSellView.transform.FindChild("Btn_Sell/Label").GetComponent<UILabel>().text = string.Format("{0}", Str2);
		UIManager.UI.UI_CreSellView.transform.FindChild("Btn_Sell").GetComponent<UIButtonMessage>().functionName = "OnDivid";
		UIManager.UI.UI_CreSellView.transform.FindChild("SellingCheck").GetComponent<UILabel>().text = string.Format("{0}", Str);
		UIManager.UI.UI_CreSellView.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = pItem.Cre_Icon;
		UIManager.UI.UI_CreSellView.transform.FindChild("Icon/Rank").GetComponent<UISprite>().spriteName = UIManager.CreatureRank(pItem.Cre_Value);
		UIManager.UI.UI_CreSellView.transform.FindChild("Icon/Rank").GetComponent<UISprite>().MakePixelPerfect();

		UIManager.UI.UI_CreSellView.transform.FindChild("Name").GetComponent<UILabel>().text = string.Format("{0}", pItem.Cre_Name);
		UIManager.UI.UI_CreSellView.transform.FindChild("Level").GetComponent<UILabel>().text = string.Format("Lv.{0}", item.Level);

		UIManager.UI.UI_CreSellView.transform.FindChild("IC_Gold").gameObject.SetActive(false);
		UIManager.UI.UI_CreSellView.transform.FindChild("SellPrice").GetComponent<UILabel>().text = string.Empty;

		// The close handler is ExitSelling on this object, the same one the plain sell popup uses.
		m_uiinfo = setData(UIManager.UI.UI_CreSellView, Define.Define.layer_WINDOW, string.Empty, gameObject, "ExitSelling", true);
		BackgroundManager.SetdicBS(m_uiinfo

        , true, false);
	}

	/// <summary>
	/// Closes the confirmation popup and its background entry before the request starts.
	/// </summary>
	private void OnDivid()
	{
		UIManager.UI.UI_CreSellView.SetActive(false);
		BackgroundManager.RemoveDicBS();
		StartCoroutine(DividingPetAPI());
	}

	/// <summary>
	/// Posts the selected pet's index to the divide endpoint. On response code 100 it credits the
	/// result, shows the result popup, removes the pet locally, reloads the deck model and
	/// refreshes the grid. Other codes on an OK response show a bug message; a response that is not
	/// OK is not reported here.
	/// </summary>
	private IEnumerator DividingPetAPI()
    {
		// Waits a single frame if Caching is not ready, then continues whether or not it has
		// become ready.
		if(Caching.ready == false)
			yield return null;
		
		WWWForm form = new WWWForm();
		form.AddField("pet_index", ClickCreatureIndex);
		GameUtils.GameDebug.Log("Divid Index : " + ClickCreatureIndex);
		ResponseData r = new ResponseData();
		// Waits for the network coroutine to finish filling r before any of its fields are read.
		yield return StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.PET_DIVIDINGPET, r, form, false));
		JSONNode node = r.node;
		int err = r.responseCode;
		
		if (r.isOK)
        {    
			if(err == 100)
			{
				EventQuest.instance.RegisterCompleteQuest(node);
				
				int ResultIndex = node["dividing_info"]["item_index"].AsInt;
				int ResultAmount = node["dividing_info"]["Amount"].AsInt;

				// Result index 9013 replaces Gold with the server's GarmunMoney total rather than
				// adding to it, sets BackgroundManager.CHANGE, and shows the item with an amount
				// of 1.
				if (ResultIndex == 9013)
				{
					Singleton<WorldData>.Instance.m_playerData.Gold = node["dividing_info"]["GarmunMoney"].AsInt;
					BackgroundManager.CHANGE = true;
					UIManager.UI.UI_DividView.transform.FindChild("ItemInfo/Slot").GetComponent<EventSlot>().setSlotData(Singleton<XMLSingleton>.Instance.FindItemList(ResultIndex),1);
				}
				else if(ResultIndex == 8100)
				{
					// Result index 8100 adds the returned amount to Feather locally.
					Singleton<WorldData>.Instance.m_playerData.Feather += ResultAmount;
					UIManager.UI.UI_DividView.transform.FindChild("ItemInfo/Slot").GetComponent<EventSlot>().setSlotData(Singleton<XMLSingleton>.Instance.FindItemList(ResultIndex), ResultAmount);
				}
				else
				{
					// Any other result is added to the inventory under the returned DataIndex,
					// then read back so the slot shows the stored item data.
					int DataIndex = node["dividing_info"]["DataIndex"].AsInt;
					Singleton<WorldData>.Instance.m_playerData.AddInvenItem(DataIndex, ResultIndex, ResultAmount);
					InvenData _InvenData = Singleton<WorldData>.Instance.m_playerData.GetInvenItemByDataIndex(node["dividing_info"]["DataIndex"].AsInt);
					UIManager.UI.UI_DividView.transform.FindChild("ItemInfo/Slot").GetComponent<EventSlot>().setSlotData(_InvenData.itemData, ResultAmount);
				}
				
				// Label reads the item name, then " X" and the amount; for example, an amount of 3
				// ends in " X3".
				UIManager.UI.UI_DividView.transform.FindChild("Name").GetComponent<UILabel>().text = string.Format ("{0} X{1}", Singleton<XMLSingleton>.Instance.FindItemList(ResultIndex).name, ResultAmount);
				
				m_uiinfo = setData(UIManager.UI.UI_DividView, Define.Define.layer_WINDOW, string.Empty, UIManager.UI.gameObject, "ExitDivid", true);
				BackgroundManager.SetdicBS(m_uiinfo, true, false);
	
				// The pet is removed locally only after the server confirms, and the selection is
				// cleared so the refresh and OnEnable do not try to reselect a pet that is gone.
				Singleton<WorldData>.Instance.m_playerData.RemovePetItem(ClickCreatureIndex);
				ClickCreatureIndex = 0;
				
				// The deck model reload is awaited before the grid refresh, so the deck view no
				// longer shows the removed pet when the grid is redrawn.
				yield return StartCoroutine(UpdateDeckModel._UpdateDeckModel.LoadDeckModel(UpdateDeckModel.Temp));
				
				if (FilterKind == CreFilterKind.get )
				{
					CreatureOfGet();
				} 
				else if (FilterKind == CreFilterKind.Grade)
				{
					CreatureOfGrade();
				}
				else if (FilterKind == CreFilterKind.Level)
				{
					CreatureOfLevel();
				}
				else if (FilterKind == CreFilterKind.Strengthen)
				{
					CreatureOfStrengthen();
				}
			}
			else
			{
				MsgBox.showBugMsg(r.url, r.responseCode);
			}
		}
	}

	
	/// <summary>
	/// Requests the deck pet info and redraws the grid with the current sort only on an OK response
	/// with code 100. The returned node is not read here.
	/// </summary>
	public IEnumerator UsingDeckCreature()
	{
		ResponseData r = new ResponseData();
		yield return StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.PET_GETDECKPETINFO, r, null, false));
		JSONNode node = r.node;
		if (r.isOK)
        {
			if(r.responseCode == 100)
			{
				UpdateCreatureInvenUI();
			}
		}
	}

	/// <summary>
	/// Re-runs whichever sort FilterKind names. Each sort entry point checks b_Ready, so this does
	/// nothing before the slots exist.
	/// </summary>
	private void UpdateCreatureInvenUI()
	{
		if (FilterKind == CreFilterKind.get )
		{
			CreatureOfGet();
		} 
		else if (FilterKind == CreFilterKind.Grade)
		{
			CreatureOfGrade();
		}
		else if (FilterKind == CreFilterKind.Level)
		{
			CreatureOfLevel();
		}
		else if (FilterKind == CreFilterKind.Strengthen)
		{
			CreatureOfStrengthen();
		}
	}

	/// <summary>
	/// Handles a slot click in one of two modes. In sell mode it toggles the slot's pet in
	/// BatchList and redraws the sell panel. Otherwise it selects the pet, moves the highlight, and
	/// fills the detail card with model, equipment, exp, skills and abilities.
	/// </summary>
	private void OnClickCreatureIcon(GameObject obj)
	{
		if(b_CreSell == true)
		{
			int DataIndex = obj.GetComponent<InvenItemData>().ItemIndex;
			// Deck members cannot be sold: this shows the localized refusal message and leaves
			// BatchList unchanged.
			if(Singleton<WorldData>.Instance.m_playerData.m_deckData.IsInDeck(DataIndex) == true)	
			{
				string Str = LanguageManager.Instance.GetTextValue("code.254");
				MsgBox.show(Str, "null");
			}
			else if(!BatchList.Contains(DataIndex))
			{
				// At most six pets can be batched. A seventh click is only logged, and no message
				// is shown.
				if(BatchList.Count < 6)
				{
					BatchList.Add(DataIndex);
					BatchIconSetting();
				}
				else 
				{
					GameUtils.GameDebug.Log("더이상판매불가.");
					return;
				}
			}
			else 
			{
				// Deselecting relies on the slot's "SellingCheck" child, which BatchIconSetting
				// placed under this slot. After removal, BatchIconSetting hands out the markers
				// again, so later entries move down by one index.
				BatchList.Remove(DataIndex);
				obj.transform.FindChild("SellingCheck").GetComponent<SellingData>().SellingIndex = 0;
				obj.transform.FindChild("SellingCheck").transform.gameObject.SetActive(false);
				BatchIconSetting();
			}
		}
		else 
		{

			// The pet must exist for the slot's stored index; the result is dereferenced without a
			// check.
			PetItem pItem = Singleton<WorldData>.Instance.m_playerData.GetPetByDataIndex(obj.GetComponent<InvenItemData>().ItemIndex);
			PetData petData = Singleton<XMLSingleton>.Instance.FindPetList(pItem.TableIndex);;
			UpdateDeckModel._UpdateDeckModel.TeamLine.SetActive(false);
			ClickLine.transform.parent = obj.transform;
			ClickLine.transform.localPosition = Vector3.zero;
			ClickLine.SetActive(true);

			UpdateDeckModel.DeckAble = false;
			EventPetInven.ep.DunArrow.SetActive(false);
			// Records the selection here; later actions such as dividing and deck cleaning read
			// it. EquipObjType receives the same DBIndex as a string.
			ClickCreatureIndex = obj.GetComponent<InvenItemData>().ItemIndex;
			UpdateDeckModel.EquipObjType = obj.GetComponent<InvenItemData>().ItemIndex.ToString();


			// Enables the three basic buttons once a pet is selected. DeckRegister disables them
			// again.
			EventPetInven.ep.BasicUI.transform.FindChild("Btn_CleanDeck").collider.enabled = true;
			EventPetInven.ep.BasicUI.transform.FindChild("Btn_Info").collider.enabled = true;
			EventPetInven.ep.BasicUI.transform.FindChild("Btn_MoveDeck").collider.enabled = true;

			EventPetInven.ep.BasicUI.transform.FindChild("Btn_Info/IC_Navi").gameObject.SetActive(false);
			EventPetInven.ep.DetailUI.transform.FindChild ("Btn_SkillUp/IC_Navi").gameObject.SetActive (false);
		

			// Each skill the pet has (a nonzero id) with a strengthen below 5 triggers a skill-up
			// navigation check, given its strengthen and the skill-stone index for the pet's
			// Cre_Capa.
			if (pItem.petData.Cre_Skill != 0 && pItem.GetSkill(WORLD_DEFINE.SKILL_TYPE.SKILL1).Strengthen < 5) {
				Singleton<NaviCheckManager>.Instance.Navi_SkillUp (pItem.petData.Cre_Value, pItem.GetSkill (WORLD_DEFINE.SKILL_TYPE.SKILL1).Strengthen, GameUtils.Functions.GetSkillStoneIndex(pItem.petData.Cre_Capa));
			}
			if (pItem.petData.Cre_Skill2 != 0 && pItem.GetSkill(WORLD_DEFINE.SKILL_TYPE.SKILL2).Strengthen < 5) {
				Singleton<NaviCheckManager>.Instance.Navi_SkillUp (pItem.petData.Cre_Value,  pItem.GetSkill (WORLD_DEFINE.SKILL_TYPE.SKILL2).Strengthen, GameUtils.Functions.GetSkillStoneIndex(pItem.petData.Cre_Capa));
			}
			if (pItem.petData.Cre_PassSkill != 0 && pItem.GetSkill(WORLD_DEFINE.SKILL_TYPE.PASSIVE).Strengthen < 5) {
				Singleton<NaviCheckManager>.Instance.Navi_SkillUp (pItem.petData.Cre_Value,  pItem.GetSkill (WORLD_DEFINE.SKILL_TYPE.PASSIVE).Strengthen, GameUtils.Functions.GetSkillStoneIndex(pItem.petData.Cre_Capa));
			}


			ModelGroup.MakeUIModel(petData.Cre_Model, petData.Cre_Capa, false, Define.Define.layer_MODEL_2, false);
			EventPetInven.ep.DetailUI.transform.FindChild("Btn_Register").gameObject.SetActive(true);
			// Clears the deck target fields for the newly selected pet.
			deckNum = 0; deckPos = 0;			
			
			int curDeckNum = Singleton<WorldData>.Instance.m_playerData.m_deckData.CurDeckNum;
			EventPetInven.ep.DetailUI.transform.FindChild("Btn_Register/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetTextValue("code.29");
			EventPetInven.ep.DetailUI.transform.FindChild("Btn_Register").GetComponent<UIButtonMessage>().functionName = "DeckRegister";

			
			GameObject obj2 = EventPetInven.ep.ExpendCard;
			obj2.transform.FindChild("CardInfo/Capa").GetComponent<UISprite>().spriteName = UIManager.MainCapa(petData.Cre_Capa);
			obj2.transform.FindChild("CardInfo/Capa").GetComponent<UISprite>().MakePixelPerfect();
			obj2.transform.FindChild("CardInfo/Capa").transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
			obj2.transform.FindChild("CardInfo/JobName").GetComponent<UILabel>().text = UIManager.CreatureCapaTitle(petData.Cre_Capa);
			obj2.transform.FindChild("CardInfo/Name").GetComponent<UILabel>().text = petData.Cre_Name;
			obj2.transform.FindChild("CardInfo/Rank").GetComponent<UISprite>().spriteName = UIManager.CreatureRank(petData.Cre_Value);
			obj2.transform.FindChild("CardInfo/Rank").GetComponent<UISprite>().MakePixelPerfect();

			

			// For each equipment type, a DBIndex that resolves to an inventory item with a nonzero
			// TableIndex fills the slot. A DBIndex that does not resolve sets the slot's
			// ChildIndex to 0 and empties the slot.
			if(Singleton<WorldData>.Instance.m_playerData.GetInvenItemByDataIndex(pItem.GetItemDBIndex(WORLD_DEFINE.ITEM_EQUIP_TYPE.WEAPON)) != null)
			{
				InvenData _InvenData = Singleton<WorldData>.Instance.m_playerData.GetInvenItemByDataIndex(pItem.GetItemDBIndex(WORLD_DEFINE.ITEM_EQUIP_TYPE.WEAPON));
				if(_InvenData.TableIndex != 0)
				{
					obj2.transform.FindChild("ItemInfo/Weapon").GetComponent<ChildIndex>().SetData(_InvenData.TableIndex, _InvenData.Strengthen);
					obj2.transform.FindChild("ItemInfo/Weapon/Slot").GetComponent<EventSlot>().setSlotData(_InvenData, 0.63f);
				}
			}
			else {
				obj2.transform.FindChild("ItemInfo/Weapon").GetComponent<ChildIndex>().SetData(0,0);				
				obj2.transform.FindChild("ItemInfo/Weapon/Slot").GetComponent<EventSlot>().setSlotData(null, 0.63f);
			}

			if(Singleton<WorldData>.Instance.m_playerData.GetInvenItemByDataIndex(pItem.GetItemDBIndex(WORLD_DEFINE.ITEM_EQUIP_TYPE.ARMOR)) != null)
			{
				InvenData _InvenData = Singleton<WorldData>.Instance.m_playerData.GetInvenItemByDataIndex(pItem.GetItemDBIndex(WORLD_DEFINE.ITEM_EQUIP_TYPE.ARMOR));
				if(_InvenData.TableIndex != 0)
				{
					obj2.transform.FindChild("ItemInfo/Armor").GetComponent<ChildIndex>().SetData(_InvenData.TableIndex, _InvenData.Strengthen);
					obj2.transform.FindChild("ItemInfo/Armor").GetComponent<ChildIndex>().strengthen = _InvenData.Strengthen;
					// The armor slot also sets its ChildIndex strengthen and a flag of 0 directly
					// after SetData.
					obj2.transform.FindChild("ItemInfo/Armor").GetComponent<ChildIndex>().flag = 0;
					obj2.transform.FindChild("ItemInfo/Armor/Slot").GetComponent<EventSlot>().setSlotData(_InvenData, 0.63f);
				}
			}
			else{
				obj2.transform.FindChild("ItemInfo/Armor").GetComponent<ChildIndex>().SetData(0, 0);
				obj2.transform.FindChild("ItemInfo/Armor/Slot").GetComponent<EventSlot>().setSlotData(null, 0.63f);
			}

			if(Singleton<WorldData>.Instance.m_playerData.GetInvenItemByDataIndex(pItem.GetItemDBIndex(WORLD_DEFINE.ITEM_EQUIP_TYPE.GEM)) != null)
			{
				InvenData _InvenData = Singleton<WorldData>.Instance.m_playerData.GetInvenItemByDataIndex(pItem.GetItemDBIndex(WORLD_DEFINE.ITEM_EQUIP_TYPE.GEM));
				if(_InvenData.TableIndex != 0)
				{
					obj2.transform.FindChild("ItemInfo/Gem").GetComponent<ChildIndex>().SetData(_InvenData.TableIndex, _InvenData.Strengthen);
					obj2.transform.FindChild("ItemInfo/Gem/Slot").GetComponent<EventSlot>().setSlotData(_InvenData, 0.63f);
				}
			}
			else{
				obj2.transform.FindChild("ItemInfo/Gem").GetComponent<ChildIndex>().SetData(0, 0);
				obj2.transform.FindChild("ItemInfo/Gem/Slot").GetComponent<EventSlot>().setSlotData(null, 0.63f);
			}

			// The level cap comes from the creature's Cre_Value. At the cap the bar is forced full
			// and labelled MAX in the colours below; otherwise the percentage is shown, for
			// example 45 shows "45%" and sets the slider to 0.45.
			int _MaxExp = UIManager.ValueOfLevel(petData.Cre_Value);			
			float exp = Util.ExpSliderValue(pItem.Level, pItem.EXP);
			if(pItem.Level == _MaxExp)	{
				exp = 100;
				obj2.transform.FindChild("StatueInfo/Exp/Slider/value").GetComponent<UILabel>().text = "MAX";
				obj2.transform.FindChild("StatueInfo/Exp/Slider/value").GetComponent<UILabel>().color = Util.SetColorRGB(248, 16, 16, 255);
				obj2.transform.FindChild("StatueInfo/Level/Value").GetComponent<UILabel>().color = Util.SetColorRGB(0, 223, 255, 255);
			}else
			{
				obj2.transform.FindChild("StatueInfo/Exp/Slider/value").GetComponent<UILabel>().text = string.Format("{0}%", exp);
				obj2.transform.FindChild("StatueInfo/Exp/Slider/value").GetComponent<UILabel>().color = Color.white;
				obj2.transform.FindChild("StatueInfo/Level/Value").GetComponent<UILabel>().color = Color.white;
			}
			EventPetInven.ep.ExpendCard.transform.FindChild("StatueInfo").gameObject.SetActive(true);
			obj2.transform.FindChild("StatueInfo/Exp/Slider").GetComponent<UISlider>().value = exp / 100;
			obj2.transform.FindChild("StatueInfo/Exp/Slider/value").gameObject.SetActive(true);
			// Shows the level over the cap, for example "12 / 30".
			obj2.transform.FindChild("StatueInfo/Level/Value").GetComponent<UILabel>().text = string.Format("{0} / {1}", pItem.Level, _MaxExp);
			SetSkillSlotData(obj2.transform.FindChild("StatueInfo/Skill/Skill1"), petData.Cre_Skill, pItem.GetSkill(WORLD_DEFINE.SKILL_TYPE.SKILL1).Strengthen, 2);
			SetSkillSlotData(obj2.transform.FindChild("StatueInfo/Skill/Skill2"), petData.Cre_Skill2, pItem.GetSkill(WORLD_DEFINE.SKILL_TYPE.SKILL2).Strengthen, 2);
			SetSkillSlotData(obj2.transform.FindChild("StatueInfo/Skill/PassiveSkill"), petData.Cre_PassSkill, pItem.GetSkill(WORLD_DEFINE.SKILL_TYPE.PASSIVE).Strengthen, 2);
			
			// Stat values are computed from level, Cre_Index, strengthen and the pet item, then
			// handed to HideBoxAniEvent for display.
			var _GameAbility = Formula.SetAbilitySetting(TargetType.CreatureType, pItem.Level, (int)petData.Cre_Index, (short)pItem.Strengthen, pItem);
			Singleton<HideBoxAniEvent>.Instance.SetData(_GameAbility);

			Singleton<NavigatorManager>.Instance.ShowEquiupableIcon(CHAR_TYPE.pet);
			// Passing false selects the creature button set (register, divide, evolve and so on)
			// and hides the Info panel.
			BtnStateCheck(false);
		}
	}


	/// <summary>
	/// Fills one skill slot. An id of 0 shows the "Empty" sprite with a chain count of 0; otherwise
	/// the skill's icon and ST_LinkSkillP come from the XML skill table. The Label child is
	/// optional, and when present it shows the chain count through Util.IntToChar.
	/// </summary>
	private void SetSkillSlotData(Transform target, int skillIdx, byte stren = 0, byte flag = 2)
    {
        string iconStr = "Empty";
        int chainCount = 0;
        if (skillIdx != 0)
        {
            SkillData _SkillData = Singleton<XMLSingleton>.Instance.FindSkillList(skillIdx);
            iconStr = _SkillData.icon;
            chainCount = _SkillData.ST_LinkSkillP;
        }
        target.GetComponent<UISprite>().spriteName = iconStr;
        target.GetComponent<ChildIndex>().SetData(skillIdx, stren, flag);
        if (target.FindChild("Label"))
        {
            target.FindChild("Label").GetComponent<UILabel>().text = Util.IntToChar(chainCount);
        }
    }

	/// <summary>
	/// Shows the same detail card as a slot click, but for the pet in UpdateDeckModel.Temp, and
	/// without moving the highlight or changing ClickCreatureIndex. Each equipment slot is emptied
	/// when the pet has no item of that type or when its item is missing from the inventory; a
	/// missing item is also logged.
	/// </summary>
	private void OnDetailView()
	{
		EventPetInven.ep.DunArrow.SetActive(false);
		// Turns off UpdateDeckModel.DeckSwitch before the card is built.
		UpdateDeckModel.DeckSwitch = false;
		PetItem pItem = Singleton<WorldData>.Instance.m_playerData.GetPetByDataIndex(UpdateDeckModel.Temp.GetComponent<InvenItemData>().ItemIndex);
		PetData petData = Singleton<XMLSingleton>.Instance.FindPetList(pItem.TableIndex);

		ModelGroup.MakeUIModel(petData.Cre_Model, petData.Cre_Capa, false, Define.Define.layer_MODEL_2, false);
		deckNum = 0; deckPos = 0;

		int curDeckNum = Singleton<WorldData>.Instance.m_playerData.m_deckData.CurDeckNum;

		EventPetInven.ep.DetailUI.transform.FindChild("Btn_Register/Label").GetComponent<UILabel>().text =LanguageManager.Instance.GetTextValue("code.29");
		EventPetInven.ep.DetailUI.transform.FindChild("Btn_Register").GetComponent<UIButtonMessage>().functionName = "DeckRegister";
		EventPetInven.ep.DetailUI.transform.FindChild("Btn_Register").gameObject.SetActive(true);

		GameObject obj2 = EventPetInven.ep.ExpendCard;
		obj2.transform.FindChild("CardInfo/Capa").GetComponent<UISprite>().spriteName = UIManager.MainCapa(petData.Cre_Capa);
		obj2.transform.FindChild("CardInfo/Capa").GetComponent<UISprite>().MakePixelPerfect();
		obj2.transform.FindChild("CardInfo/Capa").transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
		obj2.transform.FindChild("CardInfo/JobName").GetComponent<UILabel>().text = UIManager.CreatureCapaTitle(petData.Cre_Capa);
		obj2.transform.FindChild("CardInfo/Name").GetComponent<UILabel>().text = petData.Cre_Name;
		obj2.transform.FindChild("CardInfo/Rank").GetComponent<UISprite>().spriteName = UIManager.CreatureRank(petData.Cre_Value);
		obj2.transform.FindChild("CardInfo/Rank").GetComponent<UISprite>().MakePixelPerfect();
		
		if(pItem.GetItemDBIndex(WORLD_DEFINE.ITEM_EQUIP_TYPE.WEAPON) != 0){
			if(Singleton<WorldData>.Instance.m_playerData.GetInvenItemByDataIndex(pItem.GetItemDBIndex(WORLD_DEFINE.ITEM_EQUIP_TYPE.WEAPON)) == null) {
				obj2.transform.FindChild("ItemInfo/Weapon/Slot").GetComponent<EventSlot>().setSlotData(null, 0.63f);
				GameUtils.GameDebug.Log("Not Found is Cre WeaponID : " + pItem.GetItemDBIndex(WORLD_DEFINE.ITEM_EQUIP_TYPE.WEAPON));
			}
			else
			{	
				InvenData _InvenData = Singleton<WorldData>.Instance.m_playerData.GetInvenItemByDataIndex(pItem.GetItemDBIndex(WORLD_DEFINE.ITEM_EQUIP_TYPE.WEAPON));
				obj2.transform.FindChild("ItemInfo/Weapon/Slot").GetComponent<EventSlot>().setSlotData(_InvenData, 0.63f);
			}
		}
		else{
			obj2.transform.FindChild("ItemInfo/Weapon/Slot").GetComponent<EventSlot>().setSlotData(null, 0.63f);
		}
		
		if(pItem.GetItemDBIndex(WORLD_DEFINE.ITEM_EQUIP_TYPE.ARMOR) != 0){
			if(Singleton<WorldData>.Instance.m_playerData.GetInvenItemByDataIndex(pItem.GetItemDBIndex(WORLD_DEFINE.ITEM_EQUIP_TYPE.ARMOR)) == null) {
				obj2.transform.FindChild("ItemInfo/Armor/Slot").GetComponent<EventSlot>().setSlotData(null, 0.63f);
				GameUtils.GameDebug.Log("Not Found is Cre ArmorID : " + pItem.GetItemDBIndex(WORLD_DEFINE.ITEM_EQUIP_TYPE.ARMOR));
			}
			else
			{	
				InvenData _InvenData = Singleton<WorldData>.Instance.m_playerData.GetInvenItemByDataIndex(pItem.GetItemDBIndex(WORLD_DEFINE.ITEM_EQUIP_TYPE.ARMOR));
				obj2.transform.FindChild("ItemInfo/Armor/Slot").GetComponent<EventSlot>().setSlotData(_InvenData, 0.63f);
			}
		}
		else{
			obj2.transform.FindChild("ItemInfo/Armor/Slot").GetComponent<EventSlot>().setSlotData(null, 0.63f);
		}

		if(pItem.GetItemDBIndex(WORLD_DEFINE.ITEM_EQUIP_TYPE.GEM) != 0){
			if(Singleton<WorldData>.Instance.m_playerData.GetInvenItemByDataIndex(pItem.GetItemDBIndex(WORLD_DEFINE.ITEM_EQUIP_TYPE.GEM)) == null) {
				obj2.transform.FindChild("ItemInfo/Gem/Slot").GetComponent<EventSlot>().setSlotData(null, 0.63f);
				GameUtils.GameDebug.Log("Not Found is Cre GemID : " + pItem.GetItemDBIndex(WORLD_DEFINE.ITEM_EQUIP_TYPE.GEM));
			}
			else
			{	
				InvenData _InvenData = Singleton<WorldData>.Instance.m_playerData.GetInvenItemByDataIndex(pItem.GetItemDBIndex(WORLD_DEFINE.ITEM_EQUIP_TYPE.GEM));
				obj2.transform.FindChild("ItemInfo/Gem/Slot").GetComponent<EventSlot>().setSlotData(_InvenData, 0.63f);
			}
		}
		else{
			obj2.transform.FindChild("ItemInfo/Gem/Slot").GetComponent<EventSlot>().setSlotData(null, 0.63f);
		}
		
		int _MaxExp = UIManager.ValueOfLevel(petData.Cre_Value);			
		float exp = Util.ExpSliderValue(pItem.Level, pItem.EXP);
		if(pItem.Level == _MaxExp)	{
			exp = 100;
			obj2.transform.FindChild("StatueInfo/Exp/Slider/value").GetComponent<UILabel>().text = "MAX";
			obj2.transform.FindChild("StatueInfo/Exp/Slider/value").GetComponent<UILabel>().color = Util.SetColorRGB(248, 16, 16, 255);
			obj2.transform.FindChild("StatueInfo/Level/Value").GetComponent<UILabel>().color = Util.SetColorRGB(0, 223, 255, 255);
		}else
		{
			obj2.transform.FindChild("StatueInfo/Exp/Slider/value").GetComponent<UILabel>().text = string.Format("{0}%", exp);
			obj2.transform.FindChild("StatueInfo/Exp/Slider/value").GetComponent<UILabel>().color = Color.white;
			obj2.transform.FindChild("StatueInfo/Level/Value").GetComponent<UILabel>().color = Color.white;
		}
		EventPetInven.ep.ExpendCard.transform.FindChild("StatueInfo").gameObject.SetActive(true);
		obj2.transform.FindChild("StatueInfo/Exp/Slider").GetComponent<UISlider>().value = exp / 100;
		obj2.transform.FindChild("StatueInfo/Exp/Slider/value").gameObject.SetActive(true);
		obj2.transform.FindChild("StatueInfo/Level/Value").GetComponent<UILabel>().text = string.Format("{0} / {1}", pItem.Level, _MaxExp);
		SetSkillSlotData(obj2.transform.FindChild("StatueInfo/Skill/Skill1"), petData.Cre_Skill, pItem.GetSkill(WORLD_DEFINE.SKILL_TYPE.SKILL1).Strengthen, 2);
		SetSkillSlotData(obj2.transform.FindChild("StatueInfo/Skill/Skill2"), petData.Cre_Skill2, pItem.GetSkill(WORLD_DEFINE.SKILL_TYPE.SKILL2).Strengthen, 2);
		SetSkillSlotData(obj2.transform.FindChild("StatueInfo/Skill/PassiveSkill"), petData.Cre_PassSkill, pItem.GetSkill(WORLD_DEFINE.SKILL_TYPE.PASSIVE).Strengthen, 2);
		
		var _GameAbility = Formula.SetAbilitySetting(TargetType.CreatureType, pItem.Level, (int)petData.Cre_Index, (short)pItem.Strengthen, pItem);
		Singleton<HideBoxAniEvent>.Instance.SetData(_GameAbility);
		
		Singleton<NavigatorManager>.Instance.ShowEquiupableIcon(CHAR_TYPE.pet);
		
		BtnStateCheck(false);		
		
	}

	/// <summary>
	/// Fills the detail card for the hero's current job instead of a creature. It hides the
	/// register button, fills the Info text with the localized prefix, the job name and its
	/// message, and selects the hero button set.
	/// </summary>
	public void OnCharDetailView()
	{
		CharJobData pItem = Singleton<WorldData>.Instance.m_playerData.m_charData.GetCurJobData();
		JobData jobData = pItem.GetXmlData();

		EventPetInven.ep.DunArrow.SetActive(false);
		UpdateDeckModel.DeckSwitch = false;
		ModelGroup.MakeUIModel(jobData.Model, jobData.JT_Capa, true, Define.Define.layer_MODEL_2, true);
		EventPetInven.ep.DetailUI.transform.FindChild("Btn_Register").gameObject.SetActive(false);
		EventPetInven.ep.DetailUI.transform.FindChild("Info/BG_Text/Label").GetComponent<UILabel>().text = string.Format(LanguageManager.Instance.GetTextValue("code.30")+" : {0}\n{1}", jobData.name, jobData.msg);
		GameObject obj2 = EventPetInven.ep.ExpendCard;

		obj2.transform.FindChild("CardInfo/Capa").GetComponent<UISprite>().spriteName = UIManager.MainCapa(jobData.JT_Capa);
		obj2.transform.FindChild("CardInfo/Capa").GetComponent<UISprite>().MakePixelPerfect();
		obj2.transform.FindChild("CardInfo/Capa").transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
		obj2.transform.FindChild("CardInfo/JobName").GetComponent<UILabel>().text = UIManager.CreatureCapaTitle(jobData.JT_Capa);
		obj2.transform.FindChild("CardInfo/Name").GetComponent<UILabel>().text = jobData.name;
		obj2.transform.FindChild("CardInfo/Rank").GetComponent<UISprite>().spriteName = UIManager.CreatureRank(pItem.Grade);
		obj2.transform.FindChild("CardInfo/Rank").GetComponent<UISprite>().MakePixelPerfect();

		// All three equipment slots are cleared first, so a slot the job has nothing equipped in
		// never keeps a previously shown creature's item.
		obj2.transform.FindChild("ItemInfo/Weapon/Slot").GetComponent<EventSlot>().setSlotData(null, 0.63f);
		obj2.transform.FindChild("ItemInfo/Armor/Slot").GetComponent<EventSlot>().setSlotData(null, 0.63f);
		obj2.transform.FindChild("ItemInfo/Gem/Slot").GetComponent<EventSlot>().setSlotData(null, 0.63f);
		
		var _pData = Singleton<WorldData>.Instance.m_playerData;
		var _iData = _pData.GetInvenItemByDataIndex(pItem.GetItemDBIndex(WORLD_DEFINE.ITEM_EQUIP_TYPE.WEAPON));
		if(_iData != null) {
			obj2.transform.FindChild("ItemInfo/Weapon/Slot").GetComponent<EventSlot>().setSlotData(_iData, 0.63f);
		}

		_iData = _pData.GetInvenItemByDataIndex(pItem.GetItemDBIndex(WORLD_DEFINE.ITEM_EQUIP_TYPE.ARMOR));
		if(_iData != null) {
			obj2.transform.FindChild("ItemInfo/Armor/Slot").GetComponent<EventSlot>().setSlotData(_iData, 0.63f);
		}

		_iData = _pData.GetInvenItemByDataIndex(pItem.GetItemDBIndex(WORLD_DEFINE.ITEM_EQUIP_TYPE.GEM));
		if(_iData != null) {
			obj2.transform.FindChild("ItemInfo/Gem/Slot").GetComponent<EventSlot>().setSlotData(_iData, 0.63f);
		}

		// Here the level cap comes from the job's Grade rather than a creature value; the MAX and
		// percentage display works as in the creature view.
		int _MaxExp = UIManager.ValueOfLevel(pItem.Grade);			
		float exp = Util.ExpSliderValue(pItem.Level, pItem.EXP);
		if(pItem.Level == _MaxExp)	{
			exp = 100;
			obj2.transform.FindChild("StatueInfo/Exp/Slider/value").GetComponent<UILabel>().text = "MAX";
			obj2.transform.FindChild("StatueInfo/Exp/Slider/value").GetComponent<UILabel>().color = Util.SetColorRGB(248, 16, 16, 255);
			obj2.transform.FindChild("StatueInfo/Level/Value").GetComponent<UILabel>().color = Util.SetColorRGB(0, 223, 255, 255);
		}else
		{
			obj2.transform.FindChild("StatueInfo/Exp/Slider/value").GetComponent<UILabel>().text = string.Format("{0}%", exp);
			obj2.transform.FindChild("StatueInfo/Exp/Slider/value").GetComponent<UILabel>().color = Color.white;
			obj2.transform.FindChild("StatueInfo/Level/Value").GetComponent<UILabel>().color = Color.white;
		}
		EventPetInven.ep.ExpendCard.transform.FindChild("StatueInfo").gameObject.SetActive(true);
		obj2.transform.FindChild("StatueInfo/Exp/Slider").GetComponent<UISlider>().value = exp / 100;
		obj2.transform.FindChild("StatueInfo/Exp/Slider/value").gameObject.SetActive(true);
		obj2.transform.FindChild("StatueInfo/Level/Value").GetComponent<UILabel>().text = string.Format("{0} / {1}", pItem.Level, _MaxExp);
		
		SetSkillSlotData(obj2.transform.FindChild("StatueInfo/Skill/Skill1"), jobData.acSkill1, pItem.GetSkill(WORLD_DEFINE.SKILL_TYPE.SKILL1).Strengthen, 2);
		SetSkillSlotData(obj2.transform.FindChild("StatueInfo/Skill/Skill2"), jobData.acSkill2, pItem.GetSkill(WORLD_DEFINE.SKILL_TYPE.SKILL2).Strengthen, 2);
		SetSkillSlotData(obj2.transform.FindChild("StatueInfo/Skill/PassiveSkill"), jobData.paSkill, pItem.GetSkill(WORLD_DEFINE.SKILL_TYPE.PASSIVE).Strengthen, 2);
		
		// The character type passes a null pet item, and the job index replaces Cre_Index.
		var _GameAbility = Formula.SetAbilitySetting(TargetType.CharacterType, pItem.Level, jobData.index, (short)pItem.Strengthen, null);
		Singleton<HideBoxAniEvent>.Instance.SetData(_GameAbility);

		Singleton<NavigatorManager>.Instance.ShowEquiupableIcon(CHAR_TYPE.hero);
		BtnStateCheck(true);
	}

	/// <summary>
	/// Both modes hide BasicUI and show DetailUI with the equip and skill-up buttons. true (hero)
	/// hides the creature-only buttons and shows Info; false (creature) does the opposite.
	/// </summary>
	private void BtnStateCheck(bool flag)
	{
		EventPetInven.ep.DetailUI.transform.FindChild("Btn_ItemEquip").gameObject.SetActive(true);
		
		EventPetInven.ep.DetailUI.transform.FindChild("Btn_SkillUp").gameObject.SetActive (true);
		
		
		if(flag == true)
		{
			EventPetInven.ep.BasicUI.SetActive(false);
			EventPetInven.ep.DetailUI.transform.FindChild("Btn_Register").gameObject.SetActive(false);
			EventPetInven.ep.DetailUI.transform.FindChild("Btn_Disassemble").gameObject.SetActive(false);
			EventPetInven.ep.DetailUI.transform.FindChild("Btn_Evolution").gameObject.SetActive(false);
			EventPetInven.ep.DetailUI.transform.FindChild("Btn_Over").gameObject.SetActive(false);
			EventPetInven.ep.DetailUI.transform.FindChild("Btn_Sell").gameObject.SetActive(false);
			EventPetInven.ep.DetailUI.transform.FindChild("Btn_Strengthen").gameObject.SetActive(false);
			EventPetInven.ep.DetailUI.transform.FindChild("Info").gameObject.SetActive(true);
			EventPetInven.ep.DetailUI.SetActive(true);
		}
		else
		{
			EventPetInven.ep.BasicUI.SetActive(false);
			EventPetInven.ep.DetailUI.transform.FindChild("Btn_Register").gameObject.SetActive(true);
			EventPetInven.ep.DetailUI.transform.FindChild("Btn_Disassemble").gameObject.SetActive(true);
			EventPetInven.ep.DetailUI.transform.FindChild("Btn_Evolution").gameObject.SetActive(true);
			EventPetInven.ep.DetailUI.transform.FindChild("Btn_Over").gameObject.SetActive(true);
			EventPetInven.ep.DetailUI.transform.FindChild("Btn_Sell").gameObject.SetActive(true);
			EventPetInven.ep.DetailUI.transform.FindChild("Btn_Strengthen").gameObject.SetActive(true);
			EventPetInven.ep.DetailUI.transform.FindChild("Info").gameObject.SetActive(false);
			EventPetInven.ep.DetailUI.SetActive(true);
		}
	}

	/// <summary>
	/// Hides the register, equip and skill-up buttons, the Info panel, and the creature inventory
	/// menu.
	/// </summary>
	private void OnLoadJobChangeUI()
	{
		EventPetInven.ep.DetailUI.transform.FindChild("Btn_Register").gameObject.SetActive(false);
		EventPetInven.ep.DetailUI.transform.FindChild("Btn_ItemEquip").gameObject.SetActive(false);
		EventPetInven.ep.DetailUI.transform.FindChild("Btn_SkillUp").gameObject.SetActive(false);
		EventPetInven.ep.DetailUI.transform.FindChild("Info").gameObject.SetActive(false);
		EventPetInven.ep.Menu_CreInven.SetActive(false);
	}

	/// <summary>
	/// Shows the deck model group again when the detail view is left.
	/// </summary>
	private void ExitDetailCreInfo()
	{
		Singleton<ModelGroup>.Instance.Model_Deck.SetActive(true);
	}

    /// <summary>
    /// Unlike getIDSlot, this matches creIndex against the pet's TableIndex, not its DBIndex. It
    /// returns the first slot holding a pet of that table entry.
    /// </summary>
    public GameObject getSlot ( int creIndex)
    {
		if(creIndex == 0) {
			GameUtils.GameDebug.Log("TT_ForceActValue is 0");
			return null;
		}
		if(CreatureInfoList == null) {
			GameUtils.GameDebug.Log("CreatureInfoList is null");
			return null;
		}
		
		foreach (CreatureInfo info in CreatureInfoList) {
			// Broken entries are logged and skipped so the search goes on through the remaining
			// slots.
			if (info == null) {
				GameUtils.GameDebug.Log("info is null");
			}else if (info.Obj == null){
				GameUtils.GameDebug.Log("info.Obj is null");
			}else if (info.Obj.GetComponent<InvenItemData>() == null) {
				GameUtils.GameDebug.Log("info.Obj.GetComponent<InvenItemData>() is null");
			}else {
				PetItem item = Singleton<WorldData>.Instance.m_playerData.GetPetByDataIndex(info.Obj.GetComponent<InvenItemData>().ItemIndex);
				if (item == null) {
					GameUtils.GameDebug.Log("PetUI.GetPetByDataIndex is null" + info.Obj.GetComponent<InvenItemData>().ItemIndex);
				}

				if(item != null && creIndex == item.TableIndex)
	            	return info.Obj;
			}
        }
        return null;
    }

	/// <summary>
	/// Enters sell mode: blanks the sell panel, hides the highlight and starts a fresh BatchList.
	/// The flag is set last, after Init_Sell has cleared the markers.
	/// </summary>
	private void OnClickSellBtn()
	{
		Init_Sell();
		ClickLine.SetActive(false);
		BatchList = new ArrayList();
		BatchList.Clear();
		b_CreSell = true;
	}

	/// <summary>
	/// Ignored while the BlockPannel panel is active; otherwise it closes the sell popup, removes
	/// its background entry and shows the deck model again.
	/// </summary>
	public void ExitSelling()
	{
		if(BlockPannel.instance.panel.gameObject.activeSelf == false)
		{
			UIManager.UI.UI_CreSellView.SetActive(false);
			BackgroundManager.RemoveDicBS();
			Singleton<ModelGroup>.Instance.Model_Deck.SetActive(true);
		}
	}
	
	/// <summary>
	/// Redraws the sell panel from BatchList. Entry j gets SellingCheck[j], moved onto its slot
	/// through getObjSlot, and SellingObj[j], and its price is added to the total. Rows from
	/// BatchList.Count up to 6 are blanked. For example, two pets priced 300 and 500 show "2/6" and
	/// a total of 800 formatted by GoodsLabel.
	/// </summary>
	private void BatchIconSetting()
	{
		sellPrice = 0;
		foreach (GameObject obj in SellingCheck)
		{
			// Markers not assigned to a pet are hidden before the list is laid out again.
			if (obj.GetComponent<SellingData>().SellingIndex == 0) 
			{
				obj.SetActive(false);
			}
		}
		if(BatchList != null)
		{
			for(int j = 0; j < BatchList.Count; j++)
			{
				SellingCheck[j].GetComponent<SellingData>().SellingIndex = (int)BatchList[j];
				// getObjSlot must find a slot for each batched pet; its result is used without a
				// null check.
				SellingCheck[j].transform.parent = getObjSlot((int)BatchList[j]).transform;
				SellingCheck[j].transform.localPosition = Vector3.zero;
				SellingCheck[j].SetActive(true);
					
				PetItem cPet = Singleton<WorldData>.Instance.m_playerData.GetPetByDataIndex((int)BatchList[j]);
				SellingObj[j].transform.FindChild("IC_Sell").GetComponent<UISprite>().spriteName = cPet.petData.Cre_Icon;
				SellingObj[j].transform.FindChild("Rank").GetComponent<UISprite>().spriteName = UIManager.CreatureRank(cPet.petData.Cre_Value);
				SellingObj[j].transform.FindChild("Rank").GetComponent<UISprite>().MakePixelPerfect();
				SellingObj[j].transform.FindChild("BG_Name/value").GetComponent<UILabel>().text = cPet.petData.Cre_Name;
				sellPrice += Formula.CreatureSellingPrice(cPet.Level, cPet.petData.Cre_Value);
			}
			for(int j = BatchList.Count; j < 6; j++)
			{
				SellingObj[j].transform.FindChild("IC_Sell").GetComponent<UISprite>().spriteName = string.Empty;
				SellingObj[j].transform.FindChild("Rank").GetComponent<UISprite>().spriteName = "노별";
				SellingObj[j].transform.FindChild("BG_Name/value").GetComponent<UILabel>().text = string.Empty;
				SellingCheck[j].SetActive(false);
			}
		}
		SelectCreSellUI.transform.FindChild("SellPrice/count").GetComponent<UILabel>().text = string.Format("{0}/6", BatchList.Count);
		SelectCreSellUI.transform.FindChild("SellPrice/value").GetComponent<UILabel>().text = string.Format("{0}G", UtilLabel.GoodsLabel(sellPrice));
	}

	/// <summary>
	/// Does nothing with an empty batch. Otherwise it points the shared sell-confirm popup's button
	/// at OnBatchSell on this object and shows the total in the localized text.
	/// </summary>
	private void RequestBatchCreSell()
	{
		if(BatchList.Count > 0)
		{
			FunctionInventory._FunctionInventory.RequestSellItemUI.transform.FindChild("Btn_Sell").GetComponent<UIButtonMessage>().target = gameObject;
			FunctionInventory._FunctionInventory.RequestSellItemUI.transform.FindChild("Btn_Sell").GetComponent<UIButtonMessage>().functionName = "OnBatchSell";
			FunctionInventory._FunctionInventory.RequestSellItemUI.transform.FindChild("BG3/value").GetComponent<UILabel>().text = string.Format(LanguageManager.Instance.GetTextValue("code.18"), UtilLabel.GoodsLabel(sellPrice));
			FunctionInventory._FunctionInventory.RequestSellItemUI.SetActive(true);
		}
	}

	/// <summary>
	/// Leaves sell mode before the request. The coroutine receives the BatchList object itself, not
	/// a copy.
	/// </summary>
	private void OnBatchSell()
	{
		b_CreSell = false;
		StartCoroutine(PetSellingAPI(BatchList));
		FunctionInventory._FunctionInventory.RequestSellItemUI.SetActive(false);
	}

	/// <summary>
	/// Sends every batched index as a repeated "pet_index[]" field. On response code 100 it sets
	/// Gold to the server total, removes the sold pets locally, clears the selection and the batch,
	/// refreshes, and selects the first shown pet. The deck model is shown again for code 100 and
	/// for other codes on an OK response.
	/// </summary>
	private IEnumerator PetSellingAPI(ArrayList arr)
    {
		WWWForm form = new WWWForm();
		for(int i = 0; i < arr.Count; i++)
		{
			form.AddField("pet_index[]", (int)arr[i]);
		}
		ResponseData r = new ResponseData();
		yield return StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.PET_PETSELLING, r, form, false));
		JSONNode node = r.node;
		int err = r.responseCode;
		
		if (r.isOK)
        {
			if(err == 100)
			{
				Singleton<WorldData>.Instance.m_playerData.Gold = node["GarmunMoney"].AsInt;
				BackgroundManager.CHANGE = true;
				// When called from OnBatchSell, arr and BatchList are the same object, so the pets
				// must be removed before BatchList.Clear below empties it.
				for(int i = 0; i < arr.Count; i++)
				{
					Singleton<WorldData>.Instance.m_playerData.RemovePetItem((int)arr[i]);
				}
				ClickCreatureIndex = 0;
				BatchList.Clear();
				switch(FilterKind)
				{
					case CreFilterKind.get : 			CreatureOfGet(); break;
					case CreFilterKind.Level :			CreatureOfLevel();	break;
					case CreFilterKind.Grade : 			CreatureOfGrade();	break;
					case CreFilterKind.Strengthen : 	CreatureOfStrengthen();	break;
				}
				
				// ClickCreatureIndex was just set to 0, so the first slot is selected whenever it
				// holds a pet (a nonzero stored index).
				if(ClickCreatureIndex == 0 && CreatureInfoList[0].Obj.GetComponent<InvenItemData>().ItemIndex != 0) {
					
					OnClickCreatureIcon(CreatureInfoList[0].Obj);
				}

				Singleton<ModelGroup>.Instance.Model_Deck.SetActive(true);
			}
			else 
            {
				MsgBox.showBugMsg(r.url, r.responseCode);
				Singleton<ModelGroup>.Instance.Model_Deck.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Returns to the basic view with deck placement enabled (DeckAble and the arrow shown) and
	/// disables the three basic buttons until another pet is clicked.
	/// </summary>
	private void DeckRegister()
	{
		EventPetInven.ep.BasicUI.SetActive(true);
		EventPetInven.ep.DetailUI.SetActive(false);
		EventPetInven.ep.Menu_CreInven.SetActive(true);
		UpdateDeckModel.DeckAble = true;
		EventPetInven.ep.DunArrow.SetActive(true);
				
		EventPetInven.ep.BasicUI.transform.FindChild("Btn_CleanDeck").collider.enabled = false;
		EventPetInven.ep.BasicUI.transform.FindChild("Btn_Info").collider.enabled = false;
		EventPetInven.ep.BasicUI.transform.FindChild("Btn_MoveDeck").collider.enabled = false;
	}

	private void RequestSlotExtend()
	{
		// Slot extension unlocks only after a dungeon index of LIMIT_STAGE_SLOT_EXTEND is cleared.
		// The message names that stage's world map entry.
		if(Singleton<WorldData>.Instance.m_playerData.LastClearDunIndex < LIMIT_STAGE_SLOT_EXTEND)
		{
			string Str = string.Format(LanguageManager.Instance.GetTextValue("code.291"),Singleton<XMLSingleton>.Instance.FindWorldMapData(LIMIT_STAGE_SLOT_EXTEND).MLT_Name);
			MsgBox.show(Str, "null");
			return;
		}
		// 150 slots is the cap. At or above it a localized message is shown instead of the
		// extension popup.
		if(Singleton<WorldData>.Instance.m_playerData.m_petInvenData.SlotCount >= 150)
		{
			string Str = LanguageManager.Instance.GetTextValue("code.393");	
			MsgBox.show(Str, "null");
		}
		else
		{
			// Division 1 is passed to the shared extension popup.
			Global.Slot_Division = 1;
			UIManager.ExtendSlotCheckPopup(Global.Slot_Division);
		}
	}

	private void RequestMsgDeckClean()
	{
		string Str = LanguageManager.Instance.GetTextValue("code.47");			
		// Opens a two-button confirmation whose confirm button calls OnDeckClean on this object.
		MsgBox.show(Str, BtnType.TwoBTN, LanguageManager.Instance.GetTextValue("code.357"), this.gameObject, "OnDeckClean", MsgBox.LABEL, MsgBox.instance.gameObject, MsgBox.FUNC_NAME, LanguageManager.Instance.GetTextValue("code.48"));
	}

	/// <summary>
	/// Removes the selected pet from its deck only if FindDeckPosNum reports one, passing the found
	/// deck number and position. The coroutine runs on the CoroutineTarget object, so it keeps
	/// running when this component's object is deactivated.
	/// </summary>
	private void OnDeckClean()
	{
		MsgBox.closePopup();
		int curNum = 0;
		int curPos = 0;
		if(Singleton<WorldData>.Instance.m_playerData.m_deckData.FindDeckPosNum(ClickCreatureIndex, ref curNum, ref curPos) == true)
		{
			CoroutineTarget.get().GetComponent<MonoBehaviour>().StartCoroutine(UpdateDeckModel._UpdateDeckModel.DeckCleanAPI(curNum, curPos));
		}

	
	}

}
