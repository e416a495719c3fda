/*
 * Runs an item crafting panel built on NGUI. When a recipe entry is clicked, OnClickMakeItemList
 * looks up the product and its production recipe, fills the result slot and option labels, and
 * lists the player's unequipped inventory items that match each of the three required materials in
 * three scroll grids. The chosen materials live in the static MakeNeedItem_1..3 fields, which
 * OnClickMakeItemStart checks before opening a confirm box whose handler, Production, starts
 * ProductionAPI. That coroutine posts the request, plays the success effect, syncs gold and
 * inventory with the server reply and re-selects the crafted recipe. MakeInIt clears selections
 * both on each new recipe and after each request, and _EventMakeItem points at the live instance
 * between Awake and OnDestroy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using SmartLocalization;
public class EventMakeItem : MonoBehaviour {
	public GameObject CompleteObj;
	public UILabel CompleteName;
	public UILabel Text_Option1;
	public UILabel Text_Option2;
	public UILabel Text_Option3;
	public GameObject RecipeIcon1;
	public GameObject RecipeIcon2;
	public GameObject RecipeIcon3;
	/// <summary>
	/// Item table index of the selected recipe's product; it is sent as item_index and later used
	/// to find the recipe entry again after crafting.
	/// </summary>
	public int MakeResultItem;
	/// <summary>
	/// Production table index of the selected recipe; a second click on the same recipe is ignored
	/// by comparing against this value.
	/// </summary>
	public int Make_NeedIndex;
	
	/// <summary>
	/// Chosen material for each recipe slot, where 0 means nothing is chosen. These are static, so
	/// every instance shares them and MakeInIt resets all three.
	/// </summary>
	public static int MakeNeedItem_1;
	public static int MakeNeedItem_2;
	public static int MakeNeedItem_3;

	/// <summary>
	/// Chooses the confirm text in OnClickMakeItemStart: false shows code.140 and true shows
	/// code.141; MakeInIt sets it back to false.
	/// </summary>
	public static bool b_StrItem = false;
	
	public GameObject Btn_Make;
	public GameObject Prefab_MakeItem;
	public UIScrollView MakeScrollView;
	
	public GameObject DefaultMaterial;
	
	/// <summary>
	/// Unequipped inventory items that match each material slot. They are rebuilt on every recipe
	/// selection and sorted by Strengthen, lowest first.
	/// </summary>
	public List<InvenData> List_Material1 = new List<InvenData>();
	public List<InvenData> List_Material2 = new List<InvenData>();
	public List<InvenData> List_Material3 = new List<InvenData>();
	public GameObject AbleNextMake;
	
	/// <summary>
	/// Set after a successful craft so that the next OnClickMakeItemList call rebuilds the view
	/// even though the same recipe is clicked again; that call clears it.
	/// </summary>
	bool b_makeItemComplete = false;
	GameObject TempObj;
	
	UIInfo m_uiinfo = new UIInfo();
	
	public static EventMakeItem _EventMakeItem = null;
	

	/// <summary>
	/// Fills and returns the single m_uiinfo object, so every call overwrites the values seen by
	/// anyone who kept the result of an earlier call.
	/// </summary>
	public UIInfo setData(GameObject go, string layer, string title, GameObject target, string functionName, bool showType){
		
		m_uiinfo.m_UIObject = go;
		m_uiinfo.m_UILayername = layer;
		m_uiinfo.m_UITitle = title;
		m_uiinfo.m_Target = target;
		m_uiinfo.m_functionName = functionName;
		m_uiinfo.b_showBackground = showType;
		return m_uiinfo;
	}
	
	void Awake(){
		_EventMakeItem = this;
	}
	
	void OnDestroy(){
		_EventMakeItem = null;
	}
	
	/// <summary>
	/// Destroys every material entry in the three grids. Destroy takes effect at the end of the
	/// frame, so childCount does not shrink during the loop and every index is visited.
	/// </summary>
	void RemoveMaterial(){
		for(int i = 0; i <RecipeIcon1.transform.FindChild("Material_Scroll1/Grid").transform.childCount; ++i) {
			Destroy(RecipeIcon1.transform.FindChild("Material_Scroll1/Grid").transform.GetChild(i).gameObject);        
		}
		
		for(int i = 0; i <RecipeIcon2.transform.FindChild("Material_Scroll2/Grid").transform.childCount; ++i) {
			Destroy(RecipeIcon2.transform.FindChild("Material_Scroll2/Grid").transform.GetChild(i).gameObject);        
		}
		for(int i = 0; i <RecipeIcon3.transform.FindChild("Material_Scroll3/Grid").transform.childCount; ++i) {
			Destroy(RecipeIcon3.transform.FindChild("Material_Scroll3/Grid").transform.GetChild(i).gameObject);        
		}	
	}
	
	/// <summary>
	/// Expects a recipe entry object that carries MakeIndexData and UIToggle; it rebuilds the whole
	/// right-hand view for that recipe.
	/// </summary>
	public void OnClickMakeItemList(GameObject obj){
		List_Material1.Clear();
		List_Material2.Clear();
		List_Material3.Clear();
		// A click on the recipe already shown returns early, unless a craft has just finished, in
		// which case the flag is cleared and the view is rebuilt for the same recipe.
		if(!b_makeItemComplete){
			if(Make_NeedIndex == obj.GetComponent<MakeIndexData>().MakeIndex){
				return;
			}
		}
		else{
			b_makeItemComplete = false;
		}
		// Scrolls each material list back to its start before the grids are refilled.
		RecipeIcon1.transform.FindChild("Material_Scroll1").GetComponent<UIScrollView>().ResetPosition();
		RecipeIcon2.transform.FindChild("Material_Scroll2").GetComponent<UIScrollView>().ResetPosition();
		RecipeIcon3.transform.FindChild("Material_Scroll3").GetComponent<UIScrollView>().ResetPosition();
		
		
		// Clears the option text, the chosen materials and b_StrItem, so materials picked for the
		// previous recipe never carry over.
		MakeInIt();
		
		
		TempObj = obj;
		// Marks this entry as selected in its toggle group and stores its production and product
		// indexes for later steps.
		obj.GetComponent<UIToggle>().value = true;
		Make_NeedIndex = obj.GetComponent<MakeIndexData>().MakeIndex;
		MakeResultItem = obj.GetComponent<MakeIndexData>()._MakeGenIndex;
		ItemData _item = Singleton<XMLSingleton>.Instance.FindItemList(MakeResultItem);
		
		CompleteObj.transform.FindChild("ItemInfo/Slot").GetComponent<EventSlot>().setSlotData(_item, 1, 0, 1, true);
		UIManager.SetItemValueColor(_item.value, CompleteName, _item.name);
		
		GameItemOption ItemInfo = Formula.SetGameItemOption(_item,0);
		
		Text_Option1.text = ItemInfo.ItemOption_1;
		Text_Option2.text = ItemInfo.ItemOption_2;
		Text_Option3.text = ItemInfo.ItemOption_3;
		
		ProductionData NeedItemInfo = Singleton<XMLSingleton>.Instance.FindProductionData(Make_NeedIndex);
		if(NeedItemInfo == null) {
			GameUtils.GameDebug.Log ("OnClickMakeItemList data is null");
		}
		SetNeedIcon(RecipeIcon1.transform.FindChild("Slot").GetComponent<EventSlot>(), Singleton<XMLSingleton>.Instance.FindItemList(NeedItemInfo.RMT_NeedItem1));
		SetNeedIcon(RecipeIcon2.transform.FindChild("Slot").GetComponent<EventSlot>(), Singleton<XMLSingleton>.Instance.FindItemList(NeedItemInfo.RMT_NeedItem2));
		SetNeedIcon(RecipeIcon3.transform.FindChild("Slot").GetComponent<EventSlot>(), Singleton<XMLSingleton>.Instance.FindItemList(NeedItemInfo.RMT_NeedItem3));

		// Each recipe icon keeps its required item's table index in ChildIndex.
		RecipeIcon1.GetComponent<ChildIndex>().index = NeedItemInfo.RMT_NeedItem1;
		RecipeIcon2.GetComponent<ChildIndex>().index = NeedItemInfo.RMT_NeedItem2;
		RecipeIcon3.GetComponent<ChildIndex>().index = NeedItemInfo.RMT_NeedItem3;

		// Old entries are destroyed before new ones are created, and the grids are re-enabled
		// before filling.
		RemoveMaterial();
		RecipeIcon1.transform.FindChild("Material_Scroll1/Grid").GetComponent<UIGrid>().enabled = true;
		RecipeIcon2.transform.FindChild("Material_Scroll2/Grid").GetComponent<UIGrid>().enabled = true;
		RecipeIcon3.transform.FindChild("Material_Scroll3/Grid").GetComponent<UIGrid>().enabled = true;
		
		List<InvenData> StoreList = new List<InvenData>();
		// Scans the whole inventory once. An item joins a material list only when its TableIndex
		// equals that slot's required item and its ItemPos is NONE. Because the three checks are
		// not exclusive, one item can join several lists if two slots need the same table index.
		StoreList = Singleton<WorldData>.Instance.m_playerData.GetItemList();
		
		for(int i=0; i<StoreList.Count;i++){
			
			InvenData inven_item = StoreList[i];
			if(inven_item.TableIndex == NeedItemInfo.RMT_NeedItem1  && inven_item.ItemPos.Equals(WORLD_DEFINE.ITEM_EQUIP_POS.NONE)){
				List_Material1.Add(inven_item);
			}
			if(inven_item.TableIndex == NeedItemInfo.RMT_NeedItem2 && inven_item.ItemPos.Equals(WORLD_DEFINE.ITEM_EQUIP_POS.NONE)){
				List_Material2.Add(inven_item);
			}
			if(inven_item.TableIndex == NeedItemInfo.RMT_NeedItem3 && inven_item.ItemPos.Equals(WORLD_DEFINE.ITEM_EQUIP_POS.NONE)){
				List_Material3.Add(inven_item);
			}
		}
		
		// Sorts by Strengthen ascending; for example, values 3, 0, 1 become 0, 1, 3. List.Sort is
		// not stable, so entries with equal values may come out in any order.
		List_Material1.Sort((p1, p2) => p1.Strengthen.CompareTo(p2.Strengthen));
		
		// With more than three entries dragging stays enabled; with three or fewer,
		// disableDragIfFits lets the scroll view lock when the content fits.
		if(List_Material1.Count > 3){
			RecipeIcon1.transform.FindChild("Material_Scroll1").GetComponent<UIScrollView>().disableDragIfFits = false;
		}
		else{
			RecipeIcon1.transform.FindChild("Material_Scroll1").GetComponent<UIScrollView>().disableDragIfFits = true;
		}
		
		
		// Creates one entry per matching item, cloned from DefaultMaterial and scaled to the
		// grid's local space.
		for(int i =0; i < List_Material1.Count; i++){
			GameObject newObj = Instantiate(DefaultMaterial) as GameObject;
			newObj.transform.parent = RecipeIcon1.transform.FindChild("Material_Scroll1/Grid").transform;
			newObj.transform.localPosition = Vector3.zero;
			newObj.transform.localScale = Vector3.one;
			
			// Entries that share a nonzero NGUI toggle group act like radio buttons, so only one
			// material per slot can be toggled on. Grids 2 and 3 use groups 2 and 3.
			newObj.GetComponent<UIToggle>().group = 1;          
			
			// Gives the entry its slot number, inventory DataIndex and Strengthen, so a later
			// selection knows which item and slot it refers to.
			newObj.GetComponent<MakeItemMaterialInfo>().MaterialKindIndex = 1;
			newObj.GetComponent<MakeItemMaterialInfo>().MaterialDataIndex = List_Material1[i].DataIndex;
			newObj.GetComponent<MakeItemMaterialInfo>().MaterialStrengthen = List_Material1[i].Strengthen;
			
			newObj.transform.FindChild("Slot").GetComponent<EventSlot>().setSlotData(List_Material1[i], 0.6f, true);
			
			newObj.SetActive(true);
		}

		// Repeats the slot 1 steps for slot 2, with toggle group and kind index 2.
		List_Material2.Sort((p1, p2) => p1.Strengthen.CompareTo(p2.Strengthen));
		if(List_Material2.Count > 3){
			RecipeIcon2.transform.FindChild("Material_Scroll2").GetComponent<UIScrollView>().disableDragIfFits = false;
		}
		else{
			RecipeIcon2.transform.FindChild("Material_Scroll2").GetComponent<UIScrollView>().disableDragIfFits = true;
		}
		for(int i =0; i < List_Material2.Count; i++){
			GameObject newObj = Instantiate(DefaultMaterial) as GameObject;
			newObj.transform.parent = RecipeIcon2.transform.FindChild("Material_Scroll2/Grid").transform;
			newObj.transform.localPosition = Vector3.zero;
			newObj.transform.localScale = Vector3.one;
			
			newObj.GetComponent<UIToggle>().group = 2;
			
			newObj.GetComponent<MakeItemMaterialInfo>().MaterialKindIndex = 2;
			newObj.GetComponent<MakeItemMaterialInfo>().MaterialDataIndex = List_Material2[i].DataIndex;
			newObj.GetComponent<MakeItemMaterialInfo>().MaterialStrengthen = List_Material2[i].Strengthen;
			
			newObj.transform.FindChild("Slot").GetComponent<EventSlot>().setSlotData(List_Material2[i], 0.6f, true);
			
			newObj.SetActive(true);
		}
		
		// Repeats the same steps for slot 3, with toggle group and kind index 3.
		List_Material3.Sort((p1, p2) => p1.Strengthen.CompareTo(p2.Strengthen));
		if(List_Material3.Count > 3){
			RecipeIcon3.transform.FindChild("Material_Scroll3").GetComponent<UIScrollView>().disableDragIfFits = false;
		}
		else{
			RecipeIcon3.transform.FindChild("Material_Scroll3").GetComponent<UIScrollView>().disableDragIfFits = true;
		}
		for(int i =0; i < List_Material3.Count; i++){
			GameObject newObj = Instantiate(DefaultMaterial) as GameObject;
			newObj.transform.parent = RecipeIcon3.transform.FindChild("Material_Scroll3/Grid").transform;
			newObj.transform.localPosition = Vector3.zero;
			newObj.transform.localScale = Vector3.one;
			
			newObj.GetComponent<UIToggle>().group = 3;
			
			newObj.GetComponent<MakeItemMaterialInfo>().MaterialKindIndex = 3;
			newObj.GetComponent<MakeItemMaterialInfo>().MaterialDataIndex = List_Material3[i].DataIndex;
			newObj.GetComponent<MakeItemMaterialInfo>().MaterialStrengthen = List_Material3[i].Strengthen;
			
			newObj.transform.FindChild("Slot").GetComponent<EventSlot>().setSlotData(List_Material3[i], 0.6f, true);
			
			newObj.SetActive(true);
		}
		
		// Shows the recipe's RMT_NeedMoney cost, formatted by UtilLabel.GoodsLabel, on the make
		// button.
		Btn_Make.transform.FindChild("NeedGold").GetComponent<UILabel>().text = string.Format("{0}",UtilLabel.GoodsLabel(NeedItemInfo.RMT_NeedMoney));
		
		
		// Finds recipes that use this product as one of their materials and shows product and next
		// result in AbleNextMake. Each match overwrites both slots, so the last matching recipe in
		// ProductionList is the one shown.
		foreach(ProductionData _data in Singleton<XMLSingleton>.Instance.ProductionList){
			if(MakeResultItem == _data.RMT_NeedItem1 ||
				MakeResultItem == _data.RMT_NeedItem2 ||
				MakeResultItem == _data.RMT_NeedItem3
			){
				AbleNextMake.transform.FindChild("BeforeItem/Slot").GetComponent<EventSlot>().setSlotData(_item, 1, 0, 0.55f, true);
				AbleNextMake.transform.FindChild("AfterItem/Slot").GetComponent<EventSlot>().setSlotData(Singleton<XMLSingleton>.Instance.FindItemList(_data.RMT_GetItem), 1, 0, 0.55f, true);
			}
		}
		
		
	}
	
	/// <summary>
	/// Fills one required-item slot; the three recipe icons share the same setSlotData arguments
	/// through this wrapper.
	/// </summary>
	void SetNeedIcon(EventSlot _eventslot, ItemData _itemData){
		_eventslot.setSlotData(_itemData, 1, 0, 0.8f, true);
	}
	
	/// <summary>
	/// Posts the product index and the three chosen materials to ITEM_GETPRODUCTITEM, then waits
	/// inside the coroutine until the response arrives.
	/// </summary>
	IEnumerator ProductionAPI() {
		WWWForm form = new WWWForm();

		form.AddField("item_index", MakeResultItem);
		
		form.AddField("need_item1", MakeNeedItem_1);
		form.AddField("need_item2", MakeNeedItem_2);
		form.AddField("need_item3", MakeNeedItem_3);
		
		
		ResponseData r = new ResponseData();
		yield return StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.ITEM_GETPRODUCTITEM, r, form, false));
		JSONNode node = r.node;
		int err = r.responseCode;
		
		// A response code of 100 is the only one handled as success; any other code on an OK
		// response shows the bug message box.
		if(r.isOK) {
			if(err == 100){
				EventQuest.b_nearQuest = true;
				
				MsgBox.closePopup(); // 성공하였다는 팝업을 보여주기 위해 닫는다.
				
				// Shows the success effect and localized text, waits 2.5 seconds, then removes the
				// text and hides the effect holder before applying the result.
				UIManager.UI.ItemEvolutionDirct.SetActive(true);
				GameObject item_success = Instantiate(FunctionInventory._FunctionInventory.Effect_Suc) as GameObject;
				item_success.transform.parent = UIManager.UI.Effect_Position.transform;
				item_success.transform.localPosition = Vector3.zero;
				item_success.transform.localScale = Vector3.one;
				
				GameObject Text_Hatching = Instantiate(FunctionInventory._FunctionInventory.Effect_SucText) as GameObject;
				
				string LocalizationMsg = LanguageManager.Instance.GetTextValue("code.139");
				Text_Hatching.transform.FindChild("Text_Success").GetComponent<UILabel>().text = LocalizationMsg;
				
				
				Text_Hatching.transform.parent = UIManager.UI.ItemEvolutionDirct.transform;
				Text_Hatching.transform.localPosition = Vector3.zero;
				Text_Hatching.transform.localScale = Vector3.one;
				
				yield return new WaitForSeconds(2.5f);
				Destroy(Text_Hatching);
				UIManager.UI.ItemEvolutionDirct.SetActive(false);
				// Gold is set from the server's GarmunMoney value rather than reduced locally by
				// the recipe cost.
				Singleton<WorldData>.Instance.m_playerData.Gold = node["product_info"]["GarmunMoney"].AsInt;          
				
				BackgroundManager.CHANGE = true;
				
				ItemData _item = Singleton<XMLSingleton>.Instance.FindItemList(node["product_info"]["item_index"].AsInt);
				
				
				// Mirrors the server result locally: one of each chosen material is removed, then
				// the product is added under the DataIndex the server returned.
				Singleton<WorldData>.Instance.m_playerData.SetRemoveItem(MakeNeedItem_1, 1);
				Singleton<WorldData>.Instance.m_playerData.SetRemoveItem(MakeNeedItem_2, 1);
				Singleton<WorldData>.Instance.m_playerData.SetRemoveItem(MakeNeedItem_3, 1);
				
				int _Index = node["product_info"]["DataIndex"].AsInt;
				
				Singleton<WorldData>.Instance.m_playerData.AddInvenItem(_Index, node["product_info"]["item_index"].AsInt, 1);
				
				FunctionInventory._FunctionInventory.InventoryOfAll();
				
				// Hides the crafting UI and background while the result view is open;
				// Exit_ProductItem runs when that view calls back.
				FunctionInventory.Evolution_StoreUI = FunctionInventory._FunctionInventory.ItemMakeUI;
				UIManager.UI.UI_ItemGachaInfoView.ShowItemGacha(_item.index, 1, Exit_ProductItem, null);
				BackgroundManager.instance.BackUI.SetActive(false);
				FunctionInventory.Evolution_StoreUI.SetActive(false);
				// Must be set before the recipe is re-selected below, or OnClickMakeItemList would
				// return early for the same recipe instead of rebuilding the material lists from
				// the updated inventory.
				b_makeItemComplete = true;
				
				// Finds the entry of the crafted product in the recipe list, re-selects it and
				// scrolls the list so it is visible.
				GameObject curSlot = getMakeItemSlot(MakeResultItem);
				Transform grid = MakeScrollView.transform.FindChild("UIGrid");
				
				OnClickMakeItemList(curSlot);
				
				UtilScroll.fun_SetDragAmount(MakeScrollView, grid.GetComponent<UIGrid>(), curSlot, grid.childCount);
				
				// Only kinds 2, 3 and 4 report an achievement; any other kind falls through the
				// switch with nothing reported.
				if(_item.value == 7) // 7성일 때
				{
					switch(_item.kind)
					{
					case 2:
						Singleton<GooglePlayServiceManager>.Instance.IncrementAchievement(GooglePlayServiceManager.AchievementType.SEVENSTAR_GEM,0);
						break;
					case 3:
						Singleton<GooglePlayServiceManager>.Instance.IncrementAchievement(GooglePlayServiceManager.AchievementType.SEVENSTAR_WEAPON,0);
						break;
					case 4:
						Singleton<GooglePlayServiceManager>.Instance.IncrementAchievement(GooglePlayServiceManager.AchievementType.SEVENSTAR_ARMOR,0);
						break;
					}
				}
			}
			else{
				MsgBox.showBugMsg(r.url, r.responseCode);
			}
		}
		
		// Runs after every response, successful or not, so the chosen materials are always cleared
		// once a request finishes.
		MakeInIt();
	}
	
	/// <summary>
	/// Runs as the result view's callback, and sets b_nearQuest only while the BlockPannel panel is
	/// inactive.
	/// </summary>
	public void Exit_ProductItem(){
		if(!BlockPannel.instance.panel.gameObject.activeSelf){
			EventQuest.b_nearQuest = true;
		}
	}
	
	/// <summary>
	/// Resets the option labels, the three chosen materials and b_StrItem.
	/// </summary>
	void MakeInIt(){
		Text_Option1.text = string.Empty;
		Text_Option2.text = string.Empty;
		Text_Option3.text = string.Empty;
		MakeNeedItem_1 = 0;
		MakeNeedItem_2 = 0;
		MakeNeedItem_3 = 0;
		b_StrItem = false;
	}
	
	/// <summary>
	/// Checks in order: first any empty slot (code.571 when all three material lists have
	/// candidates, code.316 when any list is empty), then duplicate picks (code.315; for example 5,
	/// 5, 9 fails because slots 1 and 2 match), and only then a two-button confirm.
	/// </summary>
	public void OnClickMakeItemStart(){
		string MessageTxt = string.Empty;
		if(MakeNeedItem_1 == 0 || MakeNeedItem_2 == 0 || MakeNeedItem_3 == 0){
			if(List_Material1.Count > 0 && List_Material2.Count > 0 && List_Material3.Count > 0){
				string LocalizationMsg = LanguageManager.Instance.GetTextValue("code.571");
				MsgBox.show(LocalizationMsg, "null");
			}
			else{
				string LocalizationMsg = LanguageManager.Instance.GetTextValue("code.316");
				MsgBox.show(LocalizationMsg, "null");
			}
		}
		else if(MakeNeedItem_1 == MakeNeedItem_2 || MakeNeedItem_1 == MakeNeedItem_3 || MakeNeedItem_2 == MakeNeedItem_3){
			string LocalizationMsg = LanguageManager.Instance.GetTextValue("code.315");
			MsgBox.show(LocalizationMsg, "null");
		}
		else{
			if(!b_StrItem){
				MessageTxt = LanguageManager.Instance.GetTextValue("code.140");
			}
			else{
				MessageTxt = LanguageManager.Instance.GetTextValue("code.141");
			}
			string LocalizationMsg = LanguageManager.Instance.GetTextValue("code.314");
			// Names Production as the handler on this gameObject and uses code.314 and code.17 for
			// the extra labels.
			MsgBox.show(MessageTxt,BtnType.TwoBTN,LocalizationMsg,gameObject, "Production",MsgBox.LABEL,MsgBox.instance.gameObject, MsgBox.FUNC_NAME, LanguageManager.Instance.GetTextValue("code.17"));
				
		}
	}
	
	/// <summary>
	/// Handler for the confirm button; it runs ProductionAPI as a coroutine on this component.
	/// </summary>
	void Production(){
		StartCoroutine(ProductionAPI());
	}
	
	/// <summary>
	/// Linear search of the recipe grid's children by product index; it returns the first match, or
	/// null when nothing matches or the grid has no children.
	/// </summary>
	public GameObject getMakeItemSlot(int idx)
	{
		Transform grid = MakeScrollView.transform.FindChild("UIGrid");
		for(int i = 0; i < grid.childCount; i ++)
		{
			if(grid.GetChild(i).GetComponent<MakeIndexData>()._MakeGenIndex == idx)
			{
				return grid.GetChild(i).gameObject;	
			}
		}
		return null;
	}
	
	// 첫 튜토리얼 퀘스트 
	public GameObject getSlot(TT_ForceActType findType, int idx)
	{
		// Picks the material grid for one of the three tutorial find types and returns its first
		// entry; any other find type leaves the grid null and returns null.
		GameUtils.GameDebug.Log("getSlot:" + findType);
		
		Transform grid = null;
		switch(findType)
		{
		case TT_ForceActType.lobby_findMakeItemsource1:
			grid = RecipeIcon1.transform.FindChild("Material_Scroll1/Grid");
			break;
		case TT_ForceActType.lobby_findMakeItemsource2:
			grid = RecipeIcon2.transform.FindChild("Material_Scroll2/Grid");
			break;
		case TT_ForceActType.lobby_findMakeItemsource3:
			grid = RecipeIcon3.transform.FindChild("Material_Scroll3/Grid");
			break;
		}
		
		if(grid != null)
		{
			if(grid.GetChild(0) != null)
				return grid.GetChild(0).gameObject;
		}
		return null;
	}
	
	
}
