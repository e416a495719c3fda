/*
 * Builds the production list for one item category in the grid of EventMakeItem's scroll view.
 * MakeFilter is driven by a tab button whose name picks the category, while MakeInfoSetting is
 * driven by the current popup list selection. Both clear the grid with RemoveMakeItem, then
 * instantiate one Prefab_MakeItem for each matching ProductionData. Default_Obj keeps the last
 * tab, so OnEnable rebuilds that same category each time the object is enabled.
 */
using UnityEngine;

public class UIEventLabel : MonoBehaviour {
	
	#region Coponent
	public GameObject Default_Obj;
	#endregion

	/// <summary>
	/// Set on each MakeFilter run and cleared by the first entry created, so only that entry is
	/// auto-selected.
	/// </summary>
	private bool _able = true;

	#region -- OnEnable
	void OnEnable ()
	{
		// Resets the needed-item index before the default tab's list is rebuilt.
		EventMakeItem._EventMakeItem.Make_NeedIndex = 0;
		
		MakeFilter(Default_Obj);
	}
	#endregion

	#region -- RemoveMakeItem
	public void RemoveMakeItem()
	{
		// Destroy is deferred to the end of the frame, so each child is detached first and the grid
		// only holds the new entries when it repositions.
		Transform tGrid = EventMakeItem._EventMakeItem.MakeScrollView.transform.FindChild("UIGrid");
		// Runs from the last child down, since detaching a child shifts the indices of those after
		// it.
		for(int i = tGrid.childCount - 1; i >= 0; i--)
		{
			Transform tChild = tGrid.GetChild(i);
			tChild.parent = null;
			Destroy(tChild.gameObject);
		}
	}
	#endregion

	#region -- MakeFilter
	public void MakeFilter( GameObject obj)
	{
		RemoveMakeItem();
		
		EventMakeItem._EventMakeItem.MakeScrollView.transform.FindChild("UIGrid").GetComponent<UIGrid>().enabled = true;
		
		Transform tPopUpFg = FunctionInventory._FunctionInventory.ItemMakeUI.transform.FindChild("BG_POPUP");
		UISprite btnWeaponSprite 	= tPopUpFg.FindChild("Btn_Weapon").GetComponent<UISprite>();
		UISprite btnArmorSprite 	= tPopUpFg.FindChild("Btn_Armor").GetComponent<UISprite>();
		UISprite btnGemSprite 		= tPopUpFg.FindChild("Btn_Gem").GetComponent<UISprite>();
		UILabel  btnWeaponLable 	= tPopUpFg.FindChild("Btn_Weapon/Label").GetComponent<UILabel>();
		UILabel  btnArmorLable  	= tPopUpFg.FindChild("Btn_Armor/Label").GetComponent<UILabel>();
		UILabel  btnGemLable  		= tPopUpFg.FindChild("Btn_Gem/Label").GetComponent<UILabel>();
		
		Default_Obj = obj;
		_able = true;
		
		// Btn_Weapon, Btn_Armor and Btn_Gem list RMT_Kind 1, 2 and 3. Any other name leaves the
		// grid empty and the button colours unchanged.
		switch(obj.name)
		{
			case "Btn_Weapon":
			{
				// Exactly one of the three tab buttons is drawn as selected.
				UIManager.ChangeBtnColor(btnWeaponSprite, btnWeaponLable, true);
				UIManager.ChangeBtnColor(btnArmorSprite, btnArmorLable, false);
				UIManager.ChangeBtnColor(btnGemSprite, btnGemLable, false);
				
				foreach(ProductionData pd in Singleton<XMLSingleton>.Instance.ProductionList)
				{
					if(pd.RMT_Kind == 1)
						SetMakeFilterInfo(pd);
				}
			}
			break;
			case "Btn_Armor":
			{
				UIManager.ChangeBtnColor(btnWeaponSprite, btnWeaponLable, false);
				UIManager.ChangeBtnColor(btnArmorSprite, btnArmorLable, true);
				UIManager.ChangeBtnColor(btnGemSprite, btnGemLable, false);
				
				foreach(ProductionData pd in Singleton<XMLSingleton>.Instance.ProductionList)
				{
					if(pd.RMT_Kind == 2)
						SetMakeFilterInfo(pd);
				}
			}
			break;
			case "Btn_Gem":
			{
				UIManager.ChangeBtnColor(btnWeaponSprite, btnWeaponLable, false);
				UIManager.ChangeBtnColor(btnArmorSprite, btnArmorLable, false);
				UIManager.ChangeBtnColor(btnGemSprite, btnGemLable, true);
				
				foreach(ProductionData pd in Singleton<XMLSingleton>.Instance.ProductionList)
				{
					if(pd.RMT_Kind == 3)
						SetMakeFilterInfo(pd);
				}
			}
			break;
		}
		
		// Scrolls the view back to its start after the list changes.
		if(EventMakeItem._EventMakeItem.MakeScrollView != null)
			EventMakeItem._EventMakeItem.MakeScrollView.ResetPosition();
	}

	private void SetMakeFilterInfo(ProductionData pd)
	{
		// Each entry is parented to the grid; RemoveMakeItem has already detached the old entries,
		// so the grid holds only the new ones.
		GameObject _Tmp = GameObject.Instantiate(EventMakeItem._EventMakeItem.Prefab_MakeItem) as GameObject;
		
		_Tmp.transform.parent              = EventMakeItem._EventMakeItem.MakeScrollView.transform.FindChild("UIGrid");
		_Tmp.transform.localPosition       = Vector3.zero;
		_Tmp.transform.localScale          = Vector3.one;
		// The production index and produced item index are stored on the entry, and its button
		// messages go to EventMakeItem.
		_Tmp.GetComponent<MakeIndexData>()._MakeIndex    = pd.RMT_Index;
		_Tmp.GetComponent<MakeIndexData>()._MakeGenIndex = pd.RMT_GetItem;
		_Tmp.GetComponent<UIButtonMessage>().target = EventMakeItem._EventMakeItem.gameObject;
		
		// The produced item's data supplies the coloured name and the slot icon.
		ItemData itemdata = Singleton<XMLSingleton>.Instance.FindItemList(pd.RMT_GetItem);
		
		UIManager.SetItemValueColor(itemdata.value, _Tmp.transform.FindChild("Name").GetComponent<UILabel>(), itemdata.name);
		_Tmp.transform.FindChild("ItemInfo/Slot").GetComponent<EventSlot>().setSlotData(itemdata, 1, 0);
		
		_Tmp.SetActive(true);
		
		// The first entry of each build is passed to OnClickMakeItemList as if it were clicked.
		if(_able)
		{
			_able = false;
			EventMakeItem._EventMakeItem.OnClickMakeItemList(_Tmp);
		}
	}
	#endregion
	#region -- MakeInfoSetting
	public void MakeInfoSetting()
	{
		// Acts only while a popup list is firing its change event.
		if(UIPopupList.current == null)
			return;
		
		RemoveMakeItem();
		
		// The chosen item's position maps to kind position + 1, e.g. the third item (index 2)
		// lists RMT_Kind 3. A value not in items gives -1 and an empty list.
		int val = UIPopupList.current.items.IndexOf(UIPopupList.current.value);
		
		switch(val)
		{
			case 0:
			{
				foreach(ProductionData pd in Singleton<XMLSingleton>.Instance.ProductionList)
				{
					if(pd.RMT_Kind == 1)
						SetMakeInfo(pd);
				}
			}
			break;
			case 1:
			{
				foreach(ProductionData pd in Singleton<XMLSingleton>.Instance.ProductionList)
				{
					if(pd.RMT_Kind == 2)
						SetMakeInfo(pd);
				}
			}
			break;
			case 2:
			{
				foreach(ProductionData pd in Singleton<XMLSingleton>.Instance.ProductionList)
				{
					if(pd.RMT_Kind == 3)
						SetMakeInfo(pd);
				}
			}
			break;
		}
		// The grid is repositioned explicitly here, whereas MakeFilter enables the grid component
		// instead.
		EventMakeItem._EventMakeItem.MakeScrollView.transform.FindChild("UIGrid").GetComponent<UIGrid>().Reposition();
		EventMakeItem._EventMakeItem.MakeScrollView.ResetPosition();
	}

	/// <summary>
	/// Same as SetMakeFilterInfo, but without the slot icon and without auto-selecting the first
	/// entry.
	/// </summary>
	private void SetMakeInfo(ProductionData pd)
	{
		GameObject _Tmp = GameObject.Instantiate(EventMakeItem._EventMakeItem.Prefab_MakeItem) as GameObject;
		
		_Tmp.transform.parent              = EventMakeItem._EventMakeItem.MakeScrollView.transform.FindChild("UIGrid");
		_Tmp.transform.localPosition       = Vector3.zero;
		_Tmp.transform.localScale          = Vector3.one;
		_Tmp.GetComponent<MakeIndexData>()._MakeIndex    = pd.RMT_Index;
		_Tmp.GetComponent<MakeIndexData>()._MakeGenIndex = pd.RMT_GetItem;
		_Tmp.GetComponent<UIButtonMessage>().target = EventMakeItem._EventMakeItem.gameObject;
		
		ItemData itemdata = Singleton<XMLSingleton>.Instance.FindItemList(pd.RMT_GetItem);
		
		UIManager.SetItemValueColor(itemdata.value, _Tmp.transform.FindChild("Name").GetComponent<UILabel>(), itemdata.name);
		_Tmp.SetActive(true);
	}
	#endregion
	
	#region -- ScrollBarSize
	/// <summary>
	/// Recalculates the scroll view's scrollbars at once.
	/// </summary>
	private void ScrollBarSize ()
	{
		EventMakeItem._EventMakeItem.MakeScrollView.UpdateScrollbars(true);
	}
	#endregion
}
