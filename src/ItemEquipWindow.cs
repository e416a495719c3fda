/*
 * Shows one character job's or pet's equipped weapon, armor and gem with its name, rank, level and
 * stats, and drives equipping or cleaning items through server requests. OpenWindow stores the
 * target and filter, syncs the inventory filter popup and calls UpdateUI, which redraws everything
 * from the target's equipped item indices. Equipping goes from OnItemEquip to a confirm box whose
 * OK button calls ItemEquip by name, then to ItemEquippedAPI, which updates local equip data and
 * redraws on success. Cleaning goes MsgBox_ItemClean, Play_ItemClean, ItemCleanAPI,
 * ItemCleanProcess, carrying the chosen item through two fields. Selection and target state is
 * shared through static fields of UpdateItemInven, UpdateDeckModel and FunctionInventory.
 */
using UnityEngine;
using System.Collections;
using SmartLocalization;

public class ItemEquipWindow : WindowBase{
	
	/// <summary>
	/// OnItemEquip refuses a gem only while LastClearDunIndex is below this value, so with 0 the
	/// block applies only to a negative index; the same value is also passed to FindWorldMapData to
	/// name the stage in the refusal message.
	/// </summary>
	public static readonly short LIMIT_STAGE_EQUIP_GEM = 0; //LIMIT ITEM EQUIP GEM	#3-0
	
	/// <summary>
	/// Exactly one of these two is expected to be set: a set m_charData with a null m_petData
	/// selects the character, and every other non-null combination is treated as the pet.
	/// </summary>
	CharJobData m_charData = null;
	PetItem m_petData =null;
	Define.ItemKindIndex m_filterType;
	/// <summary>
	/// Both are written by MsgBox_ItemClean and read later by ItemCleanAPI and ItemCleanProcess, so
	/// they must be filled before Play_ItemClean runs.
	/// </summary>
	int m_cleanItemDataIndex  =0;
	int m_cleanItemKindType = 0;
	
	//UI
	Transform m_detailView = null;
	UISprite m_crFace = null;
	UISprite m_crRank = null;
	UILabel m_crName = null;
	UILabel m_crLevel = null;
	UILabel m_crStr = null;
	UILabel m_crMinAtk= null;
	UILabel m_crMaxAtk= null;
	UILabel m_crDef= null;
	SetTargetStatus m_detailStatus;
	Transform m_msgboxClean = null;
	/// <summary>
	/// Index 0 is the weapon slot, 1 the armor slot and 2 the gem slot; UpdateUI casts the index
	/// straight to ITEM_EQUIP_TYPE, so this order must match that enum's order.
	/// </summary>
	Transform[] m_icon;
	EventSlot[] m_itemSolt;
	
	
    /// <summary>
    /// Caches every child by hierarchy path; if a path is missing, FindChild returns null and the
    /// chained GetComponent throws, so the prefab layout must match these names.
    /// </summary>
    public override void Init(string layerName = "Window", string titleName = "", bool showBackground = false, bool showModel = false, bool beforeUI = true){
        base.Init(layerName,titleName,showBackground,showModel,beforeUI);
		m_detailView = m_transform.FindChild("DetailView");
		m_crFace = m_transform.FindChild("BGINFO/Icon").GetComponent<UISprite>();
		m_crRank = m_transform.FindChild("BGINFO/Icon/Rank").GetComponent<UISprite>();
		m_crName = m_transform.FindChild("BGINFO/Icon/name").GetComponent<UILabel>();
		m_crLevel = m_transform.FindChild("BGINFO/Icon/Level").GetComponent<UILabel>();
		m_crStr = m_transform.FindChild("BGINFO/Icon/Str").GetComponent<UILabel>();
		m_crMinAtk = m_transform.FindChild("BGINFO/Icon/MinAtk/Value").GetComponent<UILabel>();
		m_crMaxAtk =m_transform.FindChild("BGINFO/Icon/MaxAtk/Value").GetComponent<UILabel>();
		m_crDef = m_transform.FindChild("BGINFO/Icon/Def/Value").GetComponent<UILabel>();
		m_detailStatus = m_transform.FindChild("BGINFO/DetailStatue").GetComponent<SetTargetStatus>();
		m_msgboxClean =  m_transform.FindChild("MsgBox_Clean");
		// Must come after m_msgboxClean is assigned, because it dereferences that field; the clean
		// panel starts hidden.
		SetActiveCleanMsgBox(false);
		
		m_icon = new Transform[3];
		m_itemSolt = new EventSlot[3];
		m_icon[0] = m_transform.FindChild("BGINFO/WeaponIcon");
		m_icon[1] = m_transform.FindChild("BGINFO/ArmorIcon");
		m_icon[2] = m_transform.FindChild("BGINFO/Gem");
		m_itemSolt[0] = m_icon[0].FindChild("Slot").GetComponent<EventSlot>();
        m_itemSolt[1] = m_icon[1].FindChild("Slot").GetComponent<EventSlot>();
		m_itemSolt[2] = m_icon[2].FindChild("Slot").GetComponent<EventSlot>();
    }
	
	/// <summary>
	/// Entry point from outside: the target and filter are stored first because the parameterless
	/// OpenWindow and UpdateUI read them from the fields.
	/// </summary>
	public void OpenWindow(CharJobData charData, PetItem petData, Define.ItemKindIndex type){
		m_charData= charData;
		m_petData = petData;
		m_filterType = type;
		OpenWindow();
	}
	public override void OpenWindow(){
		// The filter is published to the static _FILBUTTON before the base window opens and before
		// UpdateUI calls SetEquipItemList.
		UpdateItemInven._FILBUTTON = m_filterType;
		// Puts the localized label for the filter into the shared popup list; a filter value
		// outside these four cases leaves the popup's text as it was.
		switch(m_filterType){
		case Define.ItemKindIndex.All:
			UIManager.UI.UI_ItemEquipInven.Equip_PopupList.transform.FindChild("PopupList").GetComponent<UIPopupList>().value = LanguageManager.Instance.GetTextValue("code.50");
			break;
		case Define.ItemKindIndex.Weapon:
			UIManager.UI.UI_ItemEquipInven.Equip_PopupList.transform.FindChild("PopupList").GetComponent<UIPopupList>().value = LanguageManager.Instance.GetTextValue("code.51");
			break;
		case Define.ItemKindIndex.Armor:
			UIManager.UI.UI_ItemEquipInven.Equip_PopupList.transform.FindChild("PopupList").GetComponent<UIPopupList>().value = LanguageManager.Instance.GetTextValue("code.52");
			break;
		case Define.ItemKindIndex.Gem:
			UIManager.UI.UI_ItemEquipInven.Equip_PopupList.transform.FindChild("PopupList").GetComponent<UIPopupList>().value = LanguageManager.Instance.GetTextValue("code.53");
			break;
		}
		base.OpenWindow();
		UpdateUI();
	}
	
	/// <summary>
	/// Rebuilds the whole view from the stored target; with neither a character nor a pet it only
	/// shows an error box and leaves the UI untouched.
	/// </summary>
	public void UpdateUI(){
		if(m_charData== null && m_petData == null){
			MsgBox.show("data setting error","null");
			return;
		}
		UIManager.UI.UI_ItemEquipInven.SetEquipItemList();
		Singleton<ModelGroup>.Instance.Model_Deck.SetActive(false);
		NGUITools.SetActive(m_detailView.gameObject,false);
		
		
		TargetType type;
		CreatureData target;
		string cr_icon;
		string cr_name;
		
		// MotherPosition gets "char" or the pet's DBIndex as text, the same "char"-or-number form
		// ItemCleanProcess parses from UpdateDeckModel.EquipObjType.
		if(m_charData!=null && m_petData == null){
			type = TargetType.CharacterType;
			target = m_charData;
			FunctionInventory.MotherPosition = "char";
			JobData job = m_charData.GetXmlData();
			cr_icon = job.icon;
			cr_name = job.name;
			m_crRank.spriteName = UIManager.CreatureRank(m_charData.Grade);
		}
		else{
			type = TargetType.CreatureType;
			target = m_petData;
			FunctionInventory.MotherPosition = m_petData.DBIndex.ToString();
			cr_icon = m_petData.petData.Cre_Icon;
			cr_name = m_petData.petData.Cre_Name;
			m_crRank.spriteName = UIManager.CreatureRank(m_petData.petData.Cre_Value);
		}
		
		m_crFace.spriteName = cr_icon;
		m_crName.text = cr_name;
		m_crLevel.text = string.Format("Lv. {0}", target.Level);
		// A strengthen of 0 shows nothing rather than "+0"; a strengthen of 3 shows "+3".
		if(target.Strengthen == 0)
			m_crStr.text = string.Empty;
		else
			m_crStr.text  = "+"+ target.Strengthen;
		m_crRank.MakePixelPerfect();
		
		// The ability is computed from the target and the player's data, and each label shows the
		// item part next to the total through MakeUpStatFormat.
		GameAbility ability = Formula.SetAbilitySetting(type, target, Singleton<WorldData>.Instance.m_playerData);
		m_detailStatus.SetAbility(ability);
		m_crMinAtk.text = Formula.MakeUpStatFormat( ability.Item_minAtk, ability.Total_minAtk);
		m_crMaxAtk.text = Formula.MakeUpStatFormat( ability.Item_maxAtk, ability.Total_maxAtk);
		m_crDef.text = Formula.MakeUpStatFormat( ability.Item_Def, ability.Total_Def);
		
		for(int i=0; i< 3; i++){
			// Looks up the item index stored on the target for slot i and resolves it against the
			// player's inventory; a null result means the slot is empty.
			int dataIndex = target.GetItemDBIndex((WORLD_DEFINE.ITEM_EQUIP_TYPE)i);
	        InvenData item = Singleton<WorldData>.Instance.m_playerData.GetInvenItemByDataIndex(dataIndex);
			
			Transform equipSlot = m_icon[i];
			
			// The slot is reset first so an item unequipped since the last redraw does not stay
			// visible.
			m_itemSolt[i].ResetUI();
			if(item == null){
				equipSlot.FindChild("Btn").gameObject.SetActive(false);
				equipSlot.FindChild("Btn_Clean").gameObject.SetActive(false);
				// An empty slot hides both buttons and clears the stored index and name, so
				// leftover data cannot be acted on.
				equipSlot.GetComponent<InvenItemData>()._ItemIndex = 0;
				equipSlot.FindChild("Name").GetComponent<UILabel>().text = string.Empty;
			}
			else{
            
        		equipSlot.GetComponent<InvenItemData>().ItemIndex = item.DataIndex; //경우에따라 다를수있음.
				if(item.Strengthen==0)
					UIManager.SetItemValueColor(item.itemData.value, equipSlot.FindChild("Name").GetComponent<UILabel>(), item.itemData.name);
				else
					UIManager.SetItemValueColor(item.itemData.value, equipSlot.FindChild("Name").GetComponent<UILabel>(), string.Format("{0} +{1}", item.itemData.name, item.Strengthen));
				// UIButtonMessage sends the message named by functionName to the main inventory
				// button's object when clicked, so the function names set below choose what the
				// click does.
				equipSlot.FindChild("Btn").GetComponent<UIButtonMessage>().target = UIManager.UI.Main_InvenButton.gameObject;
				
				// At strengthen 5 the button switches to evolution: an item of value 7 shows
				// "MAX", other values show the localized evolve text, and both route to
				// AlreadyItemEvolution; lower levels route to AlreadyEquippedItemStrengthen.
				if(item.Strengthen ==5){ //For evolution #5-5
					if(item.itemData.value == 7){
						equipSlot.FindChild("Btn/Label").GetComponent<UILabel>().text = "MAX";
					}else{
						equipSlot.FindChild("Btn/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetTextValue("code.7"); //진화로 수정
					}
					equipSlot.FindChild("Btn").GetComponent<UIButtonMessage>().functionName = "AlreadyItemEvolution";
				}
				else{
					equipSlot.FindChild("Btn/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetTextValue("code.8");
					equipSlot.FindChild("Btn").GetComponent<UIButtonMessage>().functionName = "AlreadyEquippedItemStrengthen";
				}
				// This ItemInfo is what MsgBox_ItemClean later reads back through
				// GetComponentInParent when the slot's clean button is pressed.
				ItemInfo info = new ItemInfo();
				info.ITEM_DB = item.DataIndex;
				info.ITEM_INDEX = item.TableIndex;
				info.ITEM_Name = item.itemData.name;
				info.ITEM_STR = item.Strengthen;
				equipSlot.GetComponent<GetItemInfo>().ITEMINFO = info;
				equipSlot.FindChild("Btn").gameObject.SetActive(true);
				equipSlot.FindChild("Btn_Clean").gameObject.SetActive(true);
				m_itemSolt[i].setSlotData(item,0.8f);
 			}
		}
	}
	
	/// <summary>
	/// Reads the selection from statics: EquipKindType is 1 weapon, 2 armor or 3 gem, with 0
	/// meaning no kind, and EquipClickIndex 0 means no item picked.
	/// </summary>
	void OnItemEquip(){
		string getErrMsg = string.Empty;
		
		if(UpdateItemInven.EquipKindType == 3  &&  Singleton<WorldData>.Instance.m_playerData.LastClearDunIndex < LIMIT_STAGE_EQUIP_GEM  ){
			getErrMsg = string.Format(LanguageManager.Instance.GetTextValue("code.291"), Singleton<XMLSingleton>.Instance.FindWorldMapData(LIMIT_STAGE_EQUIP_GEM).MLT_Name );
			MsgBox.show(getErrMsg,"null");
			return;
			
		}
		// Starts from the clicked pet and is replaced below by the current job data when the equip
		// target is "char".
		CreatureData cr = Singleton<WorldData>.Instance.m_playerData.GetPetByDataIndex(UpdateCreatureInven.ClickCreatureIndex);
		if(UpdateItemInven.EquipClickIndex == 0){
			
			getErrMsg = LanguageManager.Instance.GetTextValue("code.2");
			MsgBox.show(getErrMsg,"null");
		}
		else{
			if(UpdateDeckModel.EquipObjType == "char")
				cr = Singleton<WorldData>.Instance.m_playerData.m_charData.GetCurJobData();
			
			// Kind 1, 2 or 3 maps to its slot type; kind 0 gives the same message as having no
			// item selected.
			WORLD_DEFINE.ITEM_EQUIP_TYPE equipType = WORLD_DEFINE.ITEM_EQUIP_TYPE.MAX;
			switch(UpdateItemInven.EquipKindType){
			case 0:
				getErrMsg = LanguageManager.Instance.GetTextValue("code.2");
				MsgBox.show(getErrMsg,"null");
				break;
			case 1:
				equipType = WORLD_DEFINE.ITEM_EQUIP_TYPE.WEAPON;
				break;
			case 2:
				equipType = WORLD_DEFINE.ITEM_EQUIP_TYPE.ARMOR;
				break;
			case 3:
				equipType = WORLD_DEFINE.ITEM_EQUIP_TYPE.GEM;
				break;
			}
			
			// Whether the target's slot already holds an inventory item decides between the change
			// prompt and the equip prompt.
			int dataIndex = cr.GetItemDBIndex(equipType);
			string okText = LanguageManager.Instance.GetTextValue("code.5");
			string cancelText = LanguageManager.Instance.GetTextValue("code.6");
			if(Singleton<WorldData>.Instance.m_playerData.GetInvenItemByDataIndex(dataIndex)!=null){
				getErrMsg = LanguageManager.Instance.GetTextValue("code.4");
				//아이템 변경 "변경하시겠습니까?"
			}
			else{
				getErrMsg = LanguageManager.Instance.GetTextValue("code.3");
				//아이템 장착 "장착하시겠습니까?"
			}
			// Two-button box: OK sends "ItemEquip" to this window's object, cancel calls the
			// message box's own close function.
			MsgBox.show(getErrMsg, BtnType.TwoBTN, okText, gameObject, "ItemEquip", MsgBox.LABEL, MsgBox.instance.gameObject, MsgBox.FUNC_NAME, cancelText);
		}
	}
	
	/// <summary>
	/// The confirm box is closed before the request starts, so it cannot be pressed twice while
	/// waiting.
	/// </summary>
	void ItemEquip(){
		MsgBox.closePopup();
		StartCoroutine(ItemEquippedAPI());
	}
	
	/// <summary>
	/// Posts the picked item index, the target ("char" or a pet index) and the kind to the equip
	/// endpoint and waits; only a reply with code OK_100 changes local state, any other result
	/// leaves it untouched.
	/// </summary>
	IEnumerator ItemEquippedAPI(){
		
		WWWForm form = new WWWForm();
    	form.AddField("item_index", UpdateItemInven.EquipClickIndex);
    	form.AddField("equipped", UpdateDeckModel.EquipObjType);
		form.AddField("equipped_position", UpdateItemInven.EquipKindType);
    	ResponseData r = new ResponseData();
    	yield return StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.ITEM_EQUIPPED, r, form));
    	if (r.isOK == true){
        	int err = r.responseCode;
        	if (err == (int)HTTP_CLIENT_STATE.OK_100){
				CreatureData cr ;
				WORLD_DEFINE.ITEM_EQUIP_POS equipPos;
				if(m_charData!=null && m_petData == null){
					cr = m_charData;
					equipPos = WORLD_DEFINE.ITEM_EQUIP_POS.CHARACTER;
				}
				else{
					cr = m_petData;
					equipPos = WORLD_DEFINE.ITEM_EQUIP_POS.CREATURE;
				}
				
				InvenData itemData = Singleton<WorldData>.Instance.m_playerData.GetInvenItemByDataIndex(UpdateItemInven.EquipClickIndex);
				// The slot comes from the item's own kind rather than from EquipKindType.
				WORLD_DEFINE.ITEM_EQUIP_TYPE equipType = GetEquipType(itemData.itemData.kind);
				InvenData oldItem = Singleton<WorldData>.Instance.m_playerData.GetInvenItemByDataIndex(cr.GetItemDBIndex(equipType));
				// The item that held the slot before is marked unequipped unless it is the same
				// item, so re-equipping one item keeps its position.
				if(oldItem != null && oldItem != itemData)
					oldItem.ItemPos = WORLD_DEFINE.ITEM_EQUIP_POS.NONE;
				cr.AddItemDBIndex(equipType, UpdateItemInven.EquipClickIndex);
				itemData.ItemPos = equipPos;
			
				// The selection is cleared before the redraw, so the next equip needs a fresh
				// pick.
				ReleaseSelect();
				UpdateUI();
        	}
    	}	
 	}
	
	void ReleaseSelect(){
		UpdateItemInven.EquipClickIndex = 0;
		FunctionInventory.StrengthenIndex = 0;
	}

	/// <summary>
	/// Maps an item kind to its equip slot; any other kind logs a message and returns MAX.
	/// </summary>
	WORLD_DEFINE.ITEM_EQUIP_TYPE GetEquipType(int kind){
		WORLD_DEFINE.ITEM_EQUIP_TYPE returnType = WORLD_DEFINE.ITEM_EQUIP_TYPE.MAX;
		
		switch(kind){
		case (int)Define.ItemKindIndex.Weapon:
			returnType = WORLD_DEFINE.ITEM_EQUIP_TYPE.WEAPON;
			break;
		case (int)Define.ItemKindIndex.Armor:
			returnType = WORLD_DEFINE.ITEM_EQUIP_TYPE.ARMOR;
			break;
		case (int)Define.ItemKindIndex.Gem:
			returnType = WORLD_DEFINE.ITEM_EQUIP_TYPE.GEM;
			break;
		default:
            Debug.Log("허용되지 않은 처리");
			break;
		}
		return returnType;
	}
	
	/// <summary>
	/// Gives the child name under BGINFO for a slot, the same names Init uses; any other type logs
	/// and returns an empty name.
	/// </summary>
	string GetIconName(WORLD_DEFINE.ITEM_EQUIP_TYPE type){
		string returnType = string.Empty;
		switch(type){
		case WORLD_DEFINE.ITEM_EQUIP_TYPE.WEAPON:
			returnType = "WeaponIcon";
			break;
		case WORLD_DEFINE.ITEM_EQUIP_TYPE.ARMOR:
			returnType = "ArmorIcon";
			break;
		case WORLD_DEFINE.ITEM_EQUIP_TYPE.GEM:
			returnType = "Gem";
			break;
		default:
            Debug.Log("허용되지 않은 처리");
			break;
		}
		return returnType;
	}

	/// <summary>
	/// Fills one slot of UI_ItemEquipView directly from the selected item, taking the database
	/// index from EquipClickIndex instead of the item.
	/// </summary>
	void SetEquipIconData(WORLD_DEFINE.ITEM_EQUIP_TYPE type, ItemData data, InvenData item){
		ItemInfo info = new ItemInfo();
		info.ITEM_DB = UpdateItemInven.EquipClickIndex;
		info.ITEM_INDEX = data.index;
		info.ITEM_STR = item.Strengthen;
		info.ITEM_Name = data.name;			
		string iconName = GetIconName(type);
		
		string valueStr = string.Empty;
		string infoSTR = string.Empty;
		string funcName = string.Empty;
		
		// Strengthen 0 shows the plain name, 5 offers evolution, and any other level shows "name
		// +n" with the strengthen action.
		if(item.Strengthen ==0){
			valueStr = data.name;
			infoSTR = LanguageManager.Instance.GetTextValue("code.8");
			funcName = "AlreadyEquippedItemStrengthen"; 			
		}else{
			valueStr = string.Format("{0} +{1}", data.name, item.Strengthen);
			if(item.Strengthen ==5){ //For evolution #5-5
				funcName = "AlreadyItemEvolution";
				infoSTR = LanguageManager.Instance.GetTextValue("code.7");
			}else{
				funcName = "AlreadyEquippedItemStrengthen";
				infoSTR = LanguageManager.Instance.GetTextValue("code.8");
			}
		}
		
		// For example GEM resolves to the path "BGINFO/Gem".
		Transform equipSlot = UIManager.UI.UI_ItemEquipView.transform.FindChild("BGINFO/"+iconName);
        equipSlot.GetComponent<InvenItemData>().ItemIndex = UpdateItemInven.EquipClickIndex;
		equipSlot.GetComponent<GetItemInfo>().ITEMINFO = info;
		equipSlot.FindChild("Slot").GetComponent<EventSlot>().setSlotData(item,1);
		equipSlot.FindChild("Btn").gameObject.SetActive(true);
		equipSlot.FindChild("Btn").GetComponent<UIButtonMessage>().target = UIManager.UI.Main_InvenButton.gameObject;
		equipSlot.FindChild("Btn").GetComponent<UIButtonMessage>().functionName = funcName;
		equipSlot.FindChild("Btn_Clean").gameObject.SetActive(true);
		equipSlot.FindChild("Btn/Label").GetComponent<UILabel>().text = infoSTR;
		UIManager.SetItemValueColor(data.value, equipSlot.FindChild("Name").GetComponent<UILabel>(), valueStr);
	}
	
	//#8-5  Equipment item clean feature start
	void MsgBox_ItemClean(GameObject obj){
		// GetComponentInParent also checks the clicked object itself, so the button finds the
		// ItemInfo that UpdateUI put on its slot.
		m_cleanItemDataIndex  = obj.GetComponentInParent<GetItemInfo>().ITEMINFO.ITEM_DB;
		InvenData item = Singleton<WorldData>.Instance.m_playerData.GetInvenItemByDataIndex(m_cleanItemDataIndex);
		// An index that no longer resolves shows an error naming it and stops before the panel
		// opens.
		if(item == null){
			MsgBox.show("Item Data is Null : "+ m_cleanItemDataIndex, "null");
			return;
		}
		// Picks the clean variant of the equip position from the item kind; any other kind keeps
		// the value from the previous clean.
		if(item.itemData.kind == (int)Define.ItemKindIndex.Weapon){
			m_cleanItemKindType = (int)WORLD_DEFINE.ITEM_EQUIP_POS.ITEM_CLEAN_WEAPON;
		}
		else if(item.itemData.kind == (int)Define.ItemKindIndex.Armor){
			m_cleanItemKindType = (int)WORLD_DEFINE.ITEM_EQUIP_POS.ITEM_CLEAN_ARMOR;
		}
		else if(item.itemData.kind == (int)Define.ItemKindIndex.Gem){
			m_cleanItemKindType = (int)WORLD_DEFINE.ITEM_EQUIP_POS.ITEM_CLEAN_GEM;
		}
		m_msgboxClean.transform.FindChild("MsgBox_bg3/Slot").GetComponent<EventSlot>().setSlotData(item);
		UIManager.SetItemValueColor(item.itemData.value, m_msgboxClean.transform.FindChild("MsgBox_bg4/MsgBox_Name").GetComponent<UILabel>(),item.itemData.name);
		// The price comes from Formula.ItemCleanPrice applied to the item's value and is formatted
		// into the localized price text.
		m_msgboxClean.transform.FindChild("CleanPrice").GetComponent<UILabel>().text = string.Format(LanguageManager.Instance.GetTextValue("code.491"), Formula.ItemCleanPrice(item.itemData.value));
		SetActiveCleanMsgBox(true);
	}
	void SetActiveCleanMsgBox(bool b){
		NGUITools.SetActive(m_msgboxClean.gameObject, b);
	}
	
	/// <summary>
	/// The panel is hidden before the request starts so it cannot be confirmed twice.
	/// </summary>
	void Play_ItemClean(){
		SetActiveCleanMsgBox(false);
		StartCoroutine(ItemCleanAPI());
	}
	void Close_ItemClean(){
		SetActiveCleanMsgBox(false);
	}
	
	/// <summary>
	/// Uses the same endpoint as equipping, but equipped_position carries the ITEM_CLEAN value
	/// chosen in MsgBox_ItemClean instead of a slot kind.
	/// </summary>
	IEnumerator ItemCleanAPI(){
		WWWForm form = new WWWForm();
    	form.AddField("item_index", m_cleanItemDataIndex);
    	form.AddField("equipped", UpdateDeckModel.EquipObjType);
		form.AddField("equipped_position", m_cleanItemKindType);
    	ResponseData r = new ResponseData();
    	yield return StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.ITEM_EQUIPPED, r, form));
    	if (r.isOK == true){
       		int err = r.responseCode;
        	// A reply other than OK_100 shows the request URL and code; a failed request (isOK
        	// false) shows nothing.
        	if (err != (int)HTTP_CLIENT_STATE.OK_100){
            	MsgBox.showBugMsg(r.url, r.responseCode);
        	}
        	else{
				// The reply's extra_info.GarmunMoney is read as an int and handed on as the
				// player's new gold.
				ItemCleanProcess(r.node["extra_info"]["GarmunMoney"].AsInt);
        	}
    	}	
	}
	//#8-5  Equipment item clean feature End
	
	void ItemCleanProcess(int garmunMoney){
		CharJobData charData = Singleton<WorldData>.Instance.m_playerData.m_charData.GetCurJobData();
		JobData xmlData = charData.GetXmlData();
		InvenData item = Singleton<WorldData>.Instance.m_playerData.GetInvenItemByDataIndex(m_cleanItemDataIndex);
		// Gold is replaced by the server's value, not adjusted by the price.
		Singleton<WorldData>.Instance.m_playerData.Gold = garmunMoney;
		BackgroundManager.CHANGE = true;
		WORLD_DEFINE.ITEM_EQUIP_TYPE equipType = GetEquipType(item.itemData.kind);
		
		
		CreatureData cr ;
		// EquipObjType holds either "char" or a pet index as decimal text; int.Parse throws a
		// FormatException on anything else.
		if(UpdateDeckModel.EquipObjType == "char"){
			cr = Singleton<WorldData>.Instance.m_playerData.m_charData.GetCurJobData();
		}
		else{
			int crIndex = int.Parse(UpdateDeckModel.EquipObjType );
			cr = Singleton<WorldData>.Instance.m_playerData.GetPetByDataIndex(crIndex);
		}
		// The slot is emptied on the target, the item is marked unequipped, and the view is
		// redrawn from that state.
		cr.ClearItemDBIndex(equipType);
		item.ItemPos = WORLD_DEFINE.ITEM_EQUIP_POS.NONE;
		UpdateUI();
	}
	
	/// <summary>
	/// Only stores the filter; it reaches _FILBUTTON and the popup at the next OpenWindow call.
	/// </summary>
	public void set_FilterType(Define.ItemKindIndex type){
		m_filterType = type;
	}
}
