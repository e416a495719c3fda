/*
 * Builds and filters the equipment inventory grid. Awake creates one row prefab for every four
 * slots, and each enable reruns the filter with the last kind chosen, kept in a static.
 * ItemInFilter gathers unequipped items of kinds 2, 3 and 4, sorts them, hides unused slots, fills
 * the rest and selects the first slot. OnClickInvenIcon turns the clicked slot's data index into
 * details, highlight lines and button states, and writes statics shared with FunctionInventory.
 * The sort handlers do nothing until a filter run has finished and set b_filter.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UpdateItemInven : MonoBehaviour {

    public GameObject ItemInven;
    public GameObject ClickLine;
	public GameObject EquipLine;
    public GameObject Btn_Equip;
    public GameObject Btn_Strengthen;
    /// <summary>
    /// Set from the kind of the clicked unequipped item; cleared to 0 on disable and whenever the
    /// details panel is reset.
    /// </summary>
    public static int EquipKindType;

    /// <summary>
    /// Data index of the last clicked slot; 0 means the slot held no item.
    /// </summary>
    public static int EquipClickIndex = 0;
    public static int _ItemKindIndex;
    /// <summary>
    /// Static, so the chosen filter carries over between enables and is shared by every instance.
    /// </summary>
    public static Define.ItemKindIndex _FILBUTTON;

    public GameObject Equip_PopupList;
    public GameObject Equip_ItemGrid;
    public GameObject Extend_EquipItem;
	
	private List<GameObject> list_Slot = new List<GameObject>();
	/// <summary>
	/// Keeps ItemInFilter from running before the row prefabs have been created.
	/// </summary>
	private bool b_Ready;
    private bool b_filter;
    /// <summary>
    /// Starts true, so items are listed from highest value down until the popup picks the other
    /// order.
    /// </summary>
    private bool b_Reverse = true;

    void Awake()
    {
		// The number of rows is fixed by the slot count read here, once, when the component wakes.
		CreateItemSlot(Singleton<WorldData>.Instance.m_playerData.m_itemInvenData.SlotCount);
    }

	void OnEnable()
    {
        b_filter = false;
        EquipLine.SetActive( false );
    	// b_filter is false while ItemInFilter sets the popup value, so any sort handler called
    	// during the run returns early.
    	SetEquipItemList();
    }

	public void CreateItemSlot( int SlotNum )
	{
        // The click line can sit under a slot, so it is moved out of the grid first; otherwise
        // destroying that slot would destroy the line with it.
        ClickLine.transform.parent = this.transform.parent.transform;

        for( int i=0; i<Equip_ItemGrid.transform.childCount; i++ )
            Destroy( Equip_ItemGrid.transform.GetChild(i).gameObject );

        // Rows hold four slots each, rounded up: 10 slots gives 10/4 = 2 with remainder 2, so 3
        // rows.
        int needCount = SlotNum /4;     // 슬롯 생성 갯수
        if( SlotNum % 4 != 0 )          // 슬롯 4개당 한 묶음
            ++needCount;

		b_Ready = false;
        for( int ListIndex=0; ListIndex<needCount; ++ListIndex )
		{
			GameObject EquipItemPrefable = Instantiate(Extend_EquipItem) as GameObject;
			EquipItemPrefable.transform.parent = Equip_ItemGrid.transform;
			// ItemInFilter finds rows by this exact name, ItemSlot0 upward, so the names must stay
			// in this form.
			EquipItemPrefable.name = string.Format( "ItemSlot{0}", ListIndex );
			EquipItemPrefable.transform.localPosition = Vector3.zero;
			EquipItemPrefable.transform.localScale = Vector3.one;
			EquipItemPrefable.SetActive(true);
		}
		b_Ready = true;
    }

    public void SetEquipItemList()
    {
        ItemInFilter((int)_FILBUTTON);
    }

	void OnDisable()
	{
		EquipKindType = 0;
	}

    void InitBtnReset()
    {
        EquipKindType = 0;
        ItemInven.transform.FindChild( "DetailItem/ItemInfo/Slot" ).GetComponent<EventSlot>().ResetUI();
        ItemInven.transform.FindChild( "DetailItem/Name" ).GetComponent<UILabel>().text = string.Empty;
        ItemInven.transform.FindChild( "DetailItem/ItemOptionInfo" ).GetComponent<UILabel>().text = string.Empty;
    }

    public void EquipItemOfSort()
    {
        if ( b_filter )
        {
            // The popup's position picks the kind: 0 All, 1 Weapon, 2 Armor, 3 Gem; any other
            // index, including -1 when the value is not in the list, does nothing.
            int CheckFilterIndex = UIPopupList.current.items.IndexOf( UIPopupList.current.value );
            switch( CheckFilterIndex )
            {
                case 0 :
                    _FILBUTTON = Define.ItemKindIndex.All;
                    UIManager.UI.UI_ItemEquipView.set_FilterType(_FILBUTTON);
                    ItemInFilter( (int)_FILBUTTON );
                    break;
                case 1 :
                    _FILBUTTON = Define.ItemKindIndex.Weapon;
                    UIManager.UI.UI_ItemEquipView.set_FilterType(_FILBUTTON);
                    ItemInFilter( (int)_FILBUTTON );
                    break;
                case 2 :
                    _FILBUTTON = Define.ItemKindIndex.Armor;
                    UIManager.UI.UI_ItemEquipView.set_FilterType(_FILBUTTON);
                    ItemInFilter( (int)_FILBUTTON );
                    break;
                case 3 :
                    _FILBUTTON = Define.ItemKindIndex.Gem;
                    UIManager.UI.UI_ItemEquipView.set_FilterType(_FILBUTTON);
                    ItemInFilter( (int)_FILBUTTON );
                    break;
            }
        }
    }

    public void ReverseOfSort()
    {
        if( b_filter )
        {
            // Position 0 selects descending order and 1 ascending; either way the list is
            // refiltered with the current kind, but only when that kind is one of the four listed.
            int CheckFilterIndex = UIPopupList.current.items.IndexOf( UIPopupList.current.value );
            switch ( CheckFilterIndex )
            {
                case 0 :
                    b_Reverse = true;
                    if (_FILBUTTON == Define.ItemKindIndex.All)
                        ItemInFilter((int)_FILBUTTON);
                    else if (_FILBUTTON == Define.ItemKindIndex.Weapon)
                        ItemInFilter((int)_FILBUTTON);
                    else if (_FILBUTTON == Define.ItemKindIndex.Armor)
                        ItemInFilter((int)_FILBUTTON);
                    else if (_FILBUTTON == Define.ItemKindIndex.Gem)
                        ItemInFilter((int)_FILBUTTON);
                    break;
                case 1 :
                    b_Reverse = false;
                    if (_FILBUTTON == Define.ItemKindIndex.All)
                        ItemInFilter((int)_FILBUTTON);
                    else if (_FILBUTTON == Define.ItemKindIndex.Weapon)
                        ItemInFilter((int)_FILBUTTON);
                    else if (_FILBUTTON == Define.ItemKindIndex.Armor)
                        ItemInFilter((int)_FILBUTTON);
                    else if (_FILBUTTON == Define.ItemKindIndex.Gem)
                        ItemInFilter((int)_FILBUTTON);
                    break;
            }
        }
    }

    /// <summary>
    /// 필터링 기능 함수
    /// 버튼을 누른 종류에 맞게 스크롤 내의 아이템을 정렬함
    /// filterKind : 전체일 경우 모든 아이템, 그 외에는 아이템 종류가 같은 것만 표시 (위 변수는 _ItemKindIndex에 저장됨)
    /// </summary>
    /// <param name="filterKind">필터 조건이 될 인덱스</param>
    public void ItemInFilter(int filterKind)
    {
		if( !b_Ready )
		{
			return;
		}

        // Puts the localized name of the kind on the popup; a kind outside the four leaves the
        // label unchanged.
        switch (filterKind)
        {
            //필터 기능 버튼 텍스트 초기화
            case (int)Define.ItemKindIndex.All    : Equip_PopupList.transform.FindChild("PopupList").GetComponent<UIPopupList>().value = SmartLocalization.LanguageManager.Instance.GetTextValue("code.50"); break;
            case (int)Define.ItemKindIndex.Weapon : Equip_PopupList.transform.FindChild("PopupList").GetComponent<UIPopupList>().value = SmartLocalization.LanguageManager.Instance.GetTextValue("code.51"); break;
            case (int)Define.ItemKindIndex.Armor  : Equip_PopupList.transform.FindChild("PopupList").GetComponent<UIPopupList>().value = SmartLocalization.LanguageManager.Instance.GetTextValue("code.52"); break;
            case (int)Define.ItemKindIndex.Gem    : Equip_PopupList.transform.FindChild("PopupList").GetComponent<UIPopupList>().value = SmartLocalization.LanguageManager.Instance.GetTextValue("code.53"); break;
        }

		ItemInven.transform.FindChild("List").GetComponent<UIScrollView>().ResetPosition();

        // The kind is stored in a static before the details panel is cleared for the new list.
        _ItemKindIndex = filterKind;
        InitBtnReset();

        List<InvenData> _List = new List<InvenData>();      //필터링 된 아이템 저장용 리스트
        _List.Clear();                                      //초기화

        List<InvenData> list = Singleton<WorldData>.Instance.m_playerData.GetItemList();
        for (int i = 0; i < list.Count; ++i)        //보유 아이템 리스트 처음부터 검색 시작
        {
            InvenData _data = list[i];              //보유 아이템을 한개씩 가져옴
            // Only unequipped items of kinds 2, 3 and 4 are listed, and the kind is compared as a
            // number, so for non-All filters the ItemKindIndex values must equal the item kind
            // numbers.
            if (_data.ItemPos.Equals(WORLD_DEFINE.ITEM_EQUIP_POS.NONE))
            {
                if(_data.itemData.kind == 3 || _data.itemData.kind == 4 || _data.itemData.kind == 2)
                {
                    if (filterKind == (int)Define.ItemKindIndex.All || filterKind.Equals(_data.itemData.kind))
                        _List.Add(_data);                   //필터링 종류와 아이템의 종류가 동일하면 보여질 리스트에 추가
                }
            }
        }

        // Sorts by value, then by index when values tie: values 3, 5, 3 with indexes 10, 2, 7 give
        // (3,7), (3,10), (5,2), and the default reverse shows (5,2), (3,10), (3,7).
        _List.Sort((d1, d2) =>
        {
            if (d1.itemData.value == d2.itemData.value)
                return d1.itemData.index.CompareTo(d2.itemData.index);
            else
                return d1.itemData.value.CompareTo(d2.itemData.value);
        });

        if (b_Reverse)
            _List.Reverse();

        int itemCount = _List.Count;                        //필터링된 아이템 개수
        // When more items match than there are slots, the method returns here without touching any
        // slot and without setting b_filter.
        int SlotCount = Singleton<WorldData>.Instance.m_playerData.m_itemInvenData.SlotCount;     //인벤토리 아이템 최대 수

        //보여질 리스트가 인벤토리 아이템 최대 슬롯보다 많을 경우 return
        if (itemCount > SlotCount)
            return;

        // Rebuilt on every run, so getSlot only searches the slots filled by the latest complete
        // run.
        list_Slot = new List<GameObject>();                     //아이템 리스트에서 보일 수 있는 리스트가 무엇인지

        // With no matches, every row from ItemSlot0 up to the count derived from SlotCount is
        // hidden, and its first child's index is set to 0 so the first-slot check at the end sees
        // an empty slot.
        if (itemCount == 0)                                 //표시될 아이템 개수가 0일 경우 슬롯 끔
        {
            int CreateSlotCount = 0;
            if (SlotCount % 4 == 0)
            {
                CreateSlotCount = SlotCount / 4;
            }
            else
            {
                CreateSlotCount = SlotCount / 4 + 1;
            }
            

            for (int i = 0; i < CreateSlotCount; i++ )
            {
                Equip_ItemGrid.transform.FindChild("ItemSlot" + (i)).gameObject.SetActive( false );
                Equip_ItemGrid.transform.FindChild("ItemSlot" + (i) + "/" + "InvenItem_" + (1)).GetComponent<InvenItemData>().ItemIndex = 0;

            }
        }
        else
        {
            Equip_ItemGrid.GetComponent<UIGrid>().enabled = true;

                int SlotNum = 0;
                int ChildNum = 0;
                GameObject FindSlot = null;
                // Hides each slot past the last item: with 5 items and 12 slots, i = 5 hides
                // ItemSlot1/InvenItem_2. The row of each hidden slot is hidden too, with row 0
                // moved to row 1; the next loop shows again any row that still holds items.
                for (int i = itemCount; i < SlotCount; ++i)
                {
            SlotNum = i / 4;
            ChildNum = (i % 4) + 1;

                    FindSlot = Equip_ItemGrid.transform.FindChild("ItemSlot" + SlotNum + "/" + "InvenItem_" + ChildNum).gameObject;
                    FindSlot.SetActive(false);
                    if (SlotNum == 0)
                        SlotNum = 1;
                    Transform SlotRow = Equip_ItemGrid.transform.FindChild("ItemSlot" + SlotNum);
                    if (SlotRow != null)
                        SlotRow.gameObject.SetActive(false);
                }

            // 리스트가 꽉차여 있을때는 슬롯수와 리스트 수가 일치하니까 필터링 할때
            // 아이템 정보값 초기화 시켜야됨
            int SlotGridCount = 0;
            // Rows that hold items, rounded up: 5 items need 2 rows, ItemSlot0 and ItemSlot1.
            if( _List.Count % 4 == 0 )
            {
                SlotGridCount = _List.Count / 4;
            }
            else
            {
                SlotGridCount = (_List.Count / 4) + 1;
            }

            for( int i=0; i<SlotGridCount; i++ )
                Equip_ItemGrid.transform.FindChild( "ItemSlot" + i ).gameObject.SetActive( true );

            // Item i goes to row i/4, child (i%4)+1, since children are numbered from 1: i = 6
            // fills ItemSlot1/InvenItem_3.
            for (int i = 0; i < itemCount; ++i)
            {
                //리스트에 있는 필터링된 새로운 아이템 정보값을 슬롯에 넣기
                SlotNum = i / 4;
                ChildNum = (i % 4) + 1;

                Transform ItemSlot = Equip_ItemGrid.transform.FindChild("ItemSlot" + SlotNum + "/" + "InvenItem_" + ChildNum);

                //해당 슬롯에서 자식 오브젝트에서 아이템 정보가 있는 부분을 찾아서 값을 변경
                //해당 자식 오브젝트 활성화
                ItemSlot.gameObject.SetActive(true);
                // The stored DataIndex is what OnClickInvenIcon and getSlot later resolve through
                // GetInvenItemByDataIndex.
                ItemSlot.gameObject.GetComponent<InvenItemData>().ItemIndex = _List[i].DataIndex;
                ItemSlot.FindChild("Slot").GetComponent<EventSlot>().setSlotData(_List[i], 1, true);
                
                list_Slot.Add(ItemSlot.gameObject);
            }

        }
		// Reads the first child of the first row and selects it when it holds an item; otherwise
		// the click highlight is hidden.
		if( Equip_ItemGrid.transform.GetChild(0).transform.GetChild(0).transform.GetComponent<InvenItemData>()._ItemIndex != 0 )
			OnClickInvenIcon(Equip_ItemGrid.transform.GetChild(0).transform.GetChild(0).gameObject);
		else
			ClickLine.SetActive(false);

        // From here on the popup sort handlers may rerun the filter.
        b_filter = true;
    }

    /// <summary>
    /// 인벤토리에 아이템 클릭 함수
    /// </summary>
    /// <param name="obj">슬롯</param>
    void OnClickInvenIcon(GameObject obj)
    {
        // Both statics are written before the zero check, so a click on an empty slot leaves them
        // at 0.
        EquipClickIndex = obj.GetComponent<InvenItemData>().ItemIndex;
        FunctionInventory.StrengthenIndex = obj.GetComponent<InvenItemData>().ItemIndex; // 강화 함수 부분에서 검사함

        if (EquipClickIndex == 0)
            return;

        InvenData _data = Singleton<WorldData>.Instance.m_playerData.GetInvenItemByDataIndex( EquipClickIndex ); // 해당 아이템 정보
        {
            FunctionInventory.EVPosition = 5;

			List<InvenData> list = Singleton<WorldData>.Instance.m_playerData.GetItemList();
			// Walks the owned items to find the one with the clicked data index and stops at the
			// first match.
			for(int i = 0 ; i < list.Count ; ++i)
			{
				InvenData _data1 = list[i];

				if (_data1.DataIndex == _data.DataIndex)        //해당 아이템과 순서대로 검색하면서 확인
				{
					// An unequipped item gets the click line and the equip button; strengthen is
					// hidden only when value is 7 and Strengthen is 5, and shown in every other
					// case.
					if (_data1.ItemPos.Equals(WORLD_DEFINE.ITEM_EQUIP_POS.NONE))         // 장착중이지 않으면
					{
						if (EquipLine.activeSelf)
							EquipLine.SetActive(false);

						ClickLine.transform.parent = obj.transform;

						ClickLine.transform.localPosition = Vector3.zero;
						ClickLine.SetActive(true);
                        Btn_Equip.SetActive(true);
						if( _data1.itemData.value == 7 && _data1.Strengthen == 5 )
		                        Btn_Strengthen.SetActive(false);
						else
						    Btn_Strengthen.SetActive(true);

						if(_data1.itemData.kind == (int)Define.ItemType.Weapon)
							EquipKindType = (int)Define.EquipKindType.Weapon;
						else if(_data1.itemData.kind == (int)Define.ItemType.Armor)
							EquipKindType = (int)Define.EquipKindType.Armor;
						else if(_data1.itemData.kind == (int)Define.ItemType.Gem)
							EquipKindType = (int)Define.EquipKindType.Gem;
					}
					else		// 장착중이면
					{
                        // An equipped item gets the equip line instead, and both action buttons
                        // are hidden.
                        if(ClickLine.activeSelf)
                            ClickLine.SetActive(false);

						EquipLine.transform.parent = obj.transform;
						EquipLine.transform.localPosition = Vector3.zero;
						EquipLine.SetActive(true);
						Btn_Equip.SetActive(false);
						Btn_Strengthen.SetActive(false);
					}

					ItemInven.transform.FindChild("DetailItem/ItemInfo/Slot").GetComponent<EventSlot>().setSlotData(_data1, 1, true);

					// A strengthened item shows its level after the name, so Strengthen 3 gives
					// "name +3", coloured by the item's value.
					if (_data.Strengthen != 0)
					{
						UIManager.SetItemValueColor(_data1.itemData.value, ItemInven.transform.FindChild("DetailItem/Name").GetComponent<UILabel>(), string.Format("{0} +{1}", _data1.itemData.name, _data1.Strengthen));
					}
					else
					{
						UIManager.SetItemValueColor(_data1.itemData.value, ItemInven.transform.FindChild("DetailItem/Name").GetComponent<UILabel>(), _data1.itemData.name);
					}

					// The option text is cleared first because the lines below append with +=;
					// three option lines come from the table row and strengthen level, then the
					// tip.
					ItemInven.transform.FindChild("DetailItem/ItemOptionInfo").GetComponent<UILabel>().text = string.Empty;

				    ItemData filteringData = Singleton<XMLSingleton>.Instance.FindItemList(_data1.TableIndex);



				    GameItemOption Ioption = Formula.SetGameItemOption( filteringData, _data1.Strengthen);

				    ItemInven.transform.FindChild("DetailItem/ItemOptionInfo").GetComponent<UILabel>().text += string.Format("{0}\n", Ioption.ItemOption_1);
				    ItemInven.transform.FindChild("DetailItem/ItemOptionInfo").GetComponent<UILabel>().text += string.Format("{0}\n", Ioption.ItemOption_2);
				    ItemInven.transform.FindChild("DetailItem/ItemOptionInfo").GetComponent<UILabel>().text += string.Format("{0}", Ioption.ItemOption_3);

					ItemInven.transform.FindChild("DetailItem/ItemOptionInfo").GetComponent<UILabel>().text += string.Format("\n{0}", _data1.itemData.tipMsg);

					// At Strengthen 5 the button is relabeled and its UIButtonMessage sends
					// OnStartItemEvolution; at any other level it sends ItemStrengthenFunction.
					if (_data.Strengthen == 5)
					{
                        Btn_Strengthen.transform.FindChild("Label").GetComponent<UILabel>().text = string.Format("{0}", SmartLocalization.LanguageManager.Instance.GetTextValue("code.7"));
						Btn_Strengthen.GetComponent<UIButtonMessage>().functionName = "OnStartItemEvolution";
					}
					else
					{
						Btn_Strengthen.transform.FindChild("Label").GetComponent<UILabel>().text = string.Format("{0}", SmartLocalization.LanguageManager.Instance.GetTextValue("code.8"));
						Btn_Strengthen.GetComponent<UIButtonMessage>().functionName = "ItemStrengthenFunction";
					}

					break;
				}
			}
		}
	}

	/// <summary>
	/// Maps a table index, not a data index, to a slot filled by the last filter run by resolving
	/// each slot's data index; returns the first match, or null after logging counts, and rejects 0
	/// at once with an error.
	/// </summary>
	public GameObject getSlot(int itemIdx)
	{
		if(itemIdx == 0)
		{
			Debug.LogError("TT_ForceActValue is 0");
			return null;
		}

		foreach(GameObject obj in list_Slot)
		{
			int dataIdx = obj.GetComponent<InvenItemData>().ItemIndex;
			InvenData data = Singleton<WorldData>.Instance.m_playerData.GetInvenItemByDataIndex(dataIdx);
			if(data.TableIndex == itemIdx)
				return obj;
		}
        GameUtils.GameDebug.Log(list_Slot.Count + ":" + Singleton<WorldData>.Instance.m_playerData.GetInvenItemCount());
		return null;
	}
}
