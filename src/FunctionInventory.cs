/*
 * Runs the item inventory window. It builds a grid of six-slot rows, filters and sorts the
 * player's unequipped items into that grid, and sends slot clicks either to a detail panel or to a
 * batch-sell selection. From the detail panel the user can strengthen an item (pick a material,
 * watch a gauge preview, confirm, post to the server), evolve a maxed item, sell one stack or up
 * to six items at once, open crafting, or extend slots. Static fields such as StrengthenIndex,
 * MaterialIndex, MotherPosition, EVPosition and b_Batch carry the current selection from the
 * click, through the popup, to the server coroutine. That coroutine then writes the response into
 * the local player data and redraws the affected window. Each popup is registered with
 * BackgroundManager through setData, which names the method to call when the popup closes.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;

using SimpleJSON;
using GameUtils;
using SmartLocalization;

/// <summary>
/// One live instance is expected: Start stores it in _FunctionInventory and OnDestroy clears it.
/// Many methods here are reached only by name, through UIButtonMessage functionName strings and
/// setData close handlers, so renaming one silently breaks the button or popup that refers to it.
/// </summary>
public class FunctionInventory : MonoBehaviour {
    /// <summary>
    /// Static handle to the active component, assigned in Start and reset to null in OnDestroy;
    /// ItemEvolutionAPI reads InventoryUI through it to find out which window is open.
    /// </summary>
    public static FunctionInventory _FunctionInventory;
    /// <summary>
    /// Holds whichever window was open when an evolution succeeded (the inventory or the equip
    /// view), so ItemEvolutionAPI can hide it while the result view is shown; OnDestroy clears it.
    /// </summary>
    public static GameObject Evolution_StoreUI;

    /// <summary>
    /// A single shared descriptor: setData overwrites its fields and returns the same object, so
    /// every popup registered from this class reuses it and each registration replaces the previous
    /// values.
    /// </summary>
    private UIInfo m_uiinfo = new UIInfo();     //popupUI에서 쓸 popup_info


    //-----

    public bool _animationStrengthen;

    /// <summary>
    /// Filled by CreateItemSlot in row order, six entries per row, so entry n is child n % 6 of row
    /// n / 6; getSlot searches it linearly for a data index.
    /// </summary>
    public List<GameObject> ItemObjList; //인벤토리아이템을 기억해서 정보를 빼오기 위한 리스트

    public GameObject InventoryUI;      //아이템 인벤토리 UI

    public GameObject obj_ClickLine;    //아이템 인벤토리에서 선택하는 하이라이트

    public GameObject ItemToolUI;       //아이템 인벤토리 기능 Tool
    public GameObject SelectItemSellUI; //선택판매모드 Tool

    public GameObject ItemKindVersion;  //상점에서 판매하고 있는 아이템 정보

    public GameObject ItemStrengthenUI;     //아이템 강화 UI

    public GameObject ItemMakeUI;

    /// <summary>
    /// Data index of the item selected in normal (non-batch) mode, where 0 means no selection. The
    /// single-item sell popup, its amount buttons and ItemSellingAPI all act on this value.
    /// </summary>
    private int ClickInvenIndex;

    //-----

    //unique value
    //아이템 강화 - 바인딩될 TransForm List 포인트.
    public static string MotherPosition;            //서버 체크값 1 [0=내아이템/펫ID=펫 아이템]
    /// <summary>
    /// Set from the item kind (gem 2, weapon 0, armor 1) before an evolution; ItemEvolutionAPI
    /// sends it as "position" and uses it to pick the equip-view child to refresh.
    /// </summary>
    public static int EVPosition;                   //서버 체크값 2 [0 = weapon, 1 = armor, 2 = gem]
    /// <summary>
    /// Data index of the item being strengthened or evolved. A value of 0 means nothing is chosen:
    /// ItemStrengthenFunction answers it with a message instead of opening the panel.
    /// </summary>
    public static int StrengthenIndex;              //강화할 아이템 인덱스
    /// <summary>
    /// Data index of the chosen material, set in SetMaterialItem; StrInit and a successful
    /// strengthen reset it to 0, and OnStartItemStrengthen refuses to proceed while it is 0.
    /// </summary>
    public static int MaterialIndex;                //강화재료할 아이템 인덱스

    /// <summary>
    /// Gauge percent the chosen material would add, picked from the grade-difference table in
    /// SetItemStrengthenGage; values above 100 mean one or more full gauges.
    /// </summary>
    private float strengthenPoint;
    /// <summary>
    /// The mother item's Percentage on a 0 to 100 scale. It is captured when the strengthen panel
    /// opens and replaced by the server value after each success, and the preview animation starts
    /// from it.
    /// </summary>
    private float savePoint;
    /// <summary>
    /// Number of full gauge cycles the preview plays before its final partial fill; values above 1
    /// select the looping branch of Co_SliderAni.
    /// </summary>
    private int strengthenRepeat;
    /// <summary>
    /// Current gauge fraction carried between the recursive Co_SliderAni steps and read by their
    /// final branches.
    /// </summary>
    private float _value;

    //-----

    private int motherStrenthenValue;


    /// <summary>
    /// Confirmation window for evolution, showing the item icon and the gold cost from
    /// Formula.ItemValueNeedGold.
    /// </summary>
    public GameObject ItemValueCheckUI;

    //진화 시 이펙트
    public GameObject Effect_Suc;
    public GameObject Effect_SucText;
    public GameObject Effect_Ing;

    //---------- Item Filter ------------\\

    public ItemInventoryTap _ItemInventoryTap;
    /// <summary>
    /// Records where strengthening started, the inventory list (Basic) or the equip view
    /// (EquippedItem), so ItemStrengthenAPI knows which window to refresh or close afterwards.
    /// </summary>
    static public Define.ITEM_STRENGTHEN_SPACE b_Space;

    /// <summary>
    /// Rebuilt on every InventoryCommon call; after sorting, visible slot i shows
    /// FilterInvenList[i].
    /// </summary>
    private List<InvenData> FilterInvenList;
    
    public GameObject Inven_ListPopup;

    public GameObject Extend_ItemInven;
    public GameObject ItemInvenGrid;

    /// <summary>
    /// Compared with the player's LastClearDunIndex in RequestSlotExtend; the same value is looked
    /// up as a world-map entry to name the required stage in the message.
    /// </summary>
    public static readonly short LIMIT_STAGE_SLOT_EXTEND;
    /// <summary>
    /// True while batch-sell mode is on. In that mode InvenSlotClick toggles items in BatchList
    /// instead of selecting them, Init returns at once, and InventoryCommon ends with
    /// BatchIconSetting instead of auto-selecting.
    /// </summary>
    public static bool b_Batch;
    /// <summary>
    /// Boxed int data indices of the items picked for batch sale, kept at six or fewer; entry i is
    /// paired by position with SellingCheck[i] and SellingObj[i].
    /// </summary>
    public ArrayList BatchList;
    /// <summary>
    /// Preview slots in the batch-sell tool; BatchIconSetting clears the entries from
    /// BatchList.Count up to index 5, so at least six are expected.
    /// </summary>
    public GameObject[] SellingObj;
    /// <summary>
    /// Checkmark objects that get reparented under the inventory slots picked for batch sale; each
    /// SellingData.SellingIndex records which data index it marks, with 0 meaning unused.
    /// </summary>
    public GameObject[] SellingCheck;
    /// <summary>
    /// Sum of sellMoney over the batch items, recomputed by BatchIconSetting and shown again in the
    /// RequestItemSell confirmation.
    /// </summary>
    private int sellPrice;
    public GameObject RequestSellItemUI;
    /// <summary>
    /// Count chosen in the single-sell popup; it is reset to 1 on open and kept between 1 and the
    /// stack's Amount by the increase and decrease handlers.
    /// </summary>
    private int SELLAMOUNT = 1;
    /// <summary>
    /// True gives descending order: InventoryCommon sorts ascending, then reverses the list when
    /// this is set.
    /// </summary>
    private bool b_Reverse = true;
    /// <summary>
    /// Active list filter. FIL_NONE is the All tab, FIL_MATERIAL is the material tab, and the other
    /// values are the equipment sub-filters chosen from the popup list.
    /// </summary>
    private Define.BtnFil_Inven FILINVEN = Define.BtnFil_Inven.FIL_EQUIPALL;

    /// <summary>
    /// Village level needed by OnItemMake; the same number is formatted into the refusal message.
    /// </summary>
    public static readonly short LIMIT_LEVEL_MAKE_ITEM = 20;

    /// <summary>
    /// Opens the inventory in a fresh state: it leaves batch mode, clears the strengthen selection
    /// and equip type, redraws the All tab (which auto-selects the first slot), then registers the
    /// window with "Close" as its close handler.
    /// </summary>
    public void OnInventory() {
        b_Batch = false;
        StrengthenIndex = 0;
        MotherPosition = "0";
        UpdateDeckModel.EquipObjType = string.Empty;
        if (null != BatchList)
            BatchList.Clear();
        InventoryOfAll();
        m_uiinfo = setData(InventoryUI, Define.Define.layer_WINDOW, LanguageManager.Instance.GetTextValue("code.46"), gameObject, "Close", true);  //인벤토리
        BackgroundManager.SetdicBS(m_uiinfo, false, true);
    }

    /// <summary>
    /// Fills and returns the shared m_uiinfo. functionName is the method BackgroundManager should
    /// invoke on target when the popup is dismissed, so it has to name an existing method on that
    /// object.
    /// </summary>
    public UIInfo setData(GameObject go, string layer, string title, GameObject target, string functionName, bool showType) {
        m_uiinfo.m_UIObject = go;
        m_uiinfo.m_UILayername = layer;
        m_uiinfo.m_UITitle = title;
        m_uiinfo.m_Target = target;
        m_uiinfo.m_functionName = functionName;
        m_uiinfo.b_showBackground = showType;
        return m_uiinfo;
    }

    /// <summary>
    /// Close handler named by OnInventory: it hides the window and pops its background entry,
    /// mirroring the SetdicBS call made on open.
    /// </summary>
    private void Close()
    {
        InventoryUI.SetActive(false);
        BackgroundManager.RemoveDicBS();
    }

    /// <summary>
    /// Registers the instance and builds the grid once from the stored slot count; for example, 20
    /// slots give 4 rows and 24 slot objects, and InventoryCommon hides the 4 spare ones.
    /// </summary>
    void Start()
    {
        _FunctionInventory = this;
        CreateItemSlot(Singleton<WorldData>.Instance.m_playerData.m_itemInvenData.SlotCount);
    }

    /// <summary>
    /// Clears both statics so no other code reaches a destroyed component or a stale window through
    /// them.
    /// </summary>
    void OnDestroy()
    {
        _FunctionInventory = null;
        Evolution_StoreUI = null;
    }

    /// <summary>
    /// Resets the normal-mode toolbar: it shows the item tool, hides the batch-sell tool, blanks
    /// the option and tip labels, and unassigns and hides every checkmark. It does nothing in batch
    /// mode, so a redraw during selection keeps the sell tool and checkmarks in place.
    /// </summary>
    void Init()
    {
        if (b_Batch == true)   return;

        ItemToolUI.SetActive(true);
        SelectItemSellUI.SetActive(false);

        b_Batch = false;

        ItemKindVersion.transform.FindChild("ItemOptionInfo_1").GetComponent<UILabel>().text = string.Empty;
        ItemKindVersion.transform.FindChild("ItemOptionInfo_2").GetComponent<UILabel>().text = string.Empty;
        ItemKindVersion.transform.FindChild("ItemOptionInfo_3").GetComponent<UILabel>().text = string.Empty;
        ItemKindVersion.transform.FindChild("Value").GetComponent<UILabel>().text = string.Empty;

        // SellingIndex 0 marks a checkmark as free, which is what BatchIconSetting checks before
        // hiding it.
        for (int i = 0; i < SellingCheck.Length; i++)
        {
            SellingCheck[i].GetComponent<SellingData>().SellingIndex = 0;
            SellingCheck[i].SetActive(false);
        }
    }

    /// <summary>
    /// Switches to the batch-sell tool and empties it: every preview slot is reset, every checkmark
    /// is freed and hidden, and the totals show zero. The loop runs over SellingObj but also
    /// indexes SellingCheck, so both arrays need at least that many entries.
    /// </summary>
    void Init_Sell()
    {
        ItemToolUI.SetActive(false);
        SelectItemSellUI.SetActive(true);
        for (int i = 0; i < SellingObj.Length; i++)
        {
            SellingCheck[i].GetComponent<SellingData>().SellingIndex = 0;
            SellingCheck[i].SetActive(false);
            SellingObj[i].transform.FindChild("Slot").GetComponent<EventSlot>().ResetUI();
        }
        // The 6 in "0/6" is the same batch cap that InvenSlotClick enforces with BatchList.Count <
        // 6.
        SelectItemSellUI.transform.FindChild("TotalPrice/value").GetComponent<UILabel>().text = "0G";
        SelectItemSellUI.transform.FindChild("TotalPrice/count").GetComponent<UILabel>().text = "0/6";
    }

    /// <summary>
    /// Finds the grid slot currently showing a data index by scanning ItemObjList. It returns null
    /// when the index is 0 (with an error log) or when no slot holds the index, for example because
    /// the current filter hides the item.
    /// </summary>
    public GameObject getSlot(int itemIdx)
    {
        if (itemIdx == 0)
        {
            Debug.LogError("TT_ForceActValue is 0");
            return null;
        }

        foreach (GameObject obj in ItemObjList)
        {
            int _itemIdx = obj.GetComponent<InvenItemData>()._ItemIndex;
            if (itemIdx == _itemIdx)
            {
                return obj;
            }
        }
        return null;
    }

    /// <summary>
    /// Rebuilds the grid from scratch with ceil(SlotNum / 6) rows, each a copy of Extend_ItemInven,
    /// and refills ItemObjList. The row prefab needs at least six children, which InventoryCommon
    /// looks up as OneInven_1 to OneInven_6.
    /// </summary>
    public void CreateItemSlot(int SlotNum)
    {
        // The click highlight may sit inside an old row; moving it to the grid's parent first
        // keeps it from being destroyed along with that row.
        obj_ClickLine.transform.parent = ItemInvenGrid.transform.parent.transform;

        // Destroy only takes effect at the end of the frame, so childCount and GetChild(i) stay
        // stable while this loop runs.
        for (int i = 0; i < ItemInvenGrid.transform.childCount; i++)
            Destroy(ItemInvenGrid.transform.GetChild(i).gameObject);

        // Ceiling division: SlotNum 20 gives 20 / 6 = 3 with remainder 2, so row becomes 4;
        // SlotNum 18 gives exactly 3 rows.
        int row = SlotNum / 6;
        if (SlotNum % 6 != 0)
            ++row;

        ItemObjList = new List<GameObject>();
        ItemObjList.Clear();

        for (int i = 0; i < row; i++)
        {
            // Slot objects are appended in row-then-column order, which keeps ItemObjList aligned
            // with the i / 6 and i % 6 mapping used in InventoryCommon.
            GameObject Extend_Slot = Instantiate(Extend_ItemInven) as GameObject;

            for (int y = 0; y < 6; y++)
            {
                GameObject Obj = Extend_Slot.transform.GetChild(y).gameObject;
                ItemObjList.Add(Obj);
            }
            Extend_Slot.transform.parent = ItemInvenGrid.transform;
            // InventoryCommon and ItemStrengthenAPI find slots by the path
            // "ItemSlot{row}/OneInven_{n}", so this naming pattern must stay in step with those
            // lookups.
            Extend_Slot.name = string.Format("ItemSlot{0}", i);
            Extend_Slot.transform.localPosition = Vector3.zero;
            Extend_Slot.transform.localScale = Vector3.one;
            Extend_Slot.SetActive(true);
        }
    }

    /// <summary>
    /// All tab: FIL_NONE lets every unequipped item through. ButtonStateChange(true, false, false)
    /// highlights the All button and hides the equipment sub-filter list.
    /// </summary>
    public void InventoryOfAll()
    {
        FILINVEN = Define.BtnFil_Inven.FIL_NONE;
        _ItemInventoryTap = ItemInventoryTap.Tap_All;
        ButtonStateChange(true, false, false);
        InventoryCommon();
    }

    /// <summary>
    /// Equipment tab, reached from the tab button and also from ItemInvenOfSort after that method
    /// has set a sub-filter, which the check below then leaves in place.
    /// </summary>
    public void InventoryOfEquip()
    {
        // When coming from the material or all tab, the filter is reset to all equipment and the
        // popup list is forced back to its first entry. Otherwise the current equipment sub-filter
        // is kept.
        if (FILINVEN == Define.BtnFil_Inven.FIL_MATERIAL || FILINVEN == Define.BtnFil_Inven.FIL_NONE)
        {
            FILINVEN = Define.BtnFil_Inven.FIL_EQUIPALL;
            Inven_ListPopup.transform.FindChild("PopupList").GetComponent<UIPopupList>().value = Inven_ListPopup.transform.FindChild("PopupList").GetComponent<UIPopupList>().items[0];
        }
        // The remembered tab lets ReverseOfSort, the sell coroutines and BatchSellCancel redraw
        // the same view later.
        _ItemInventoryTap = ItemInventoryTap.Tap_Equip;
        ButtonStateChange(false, true, false);
        InventoryCommon();
    }

    /// <summary>
    /// Material tab; while FILINVEN is FIL_MATERIAL, ItemInvenOfSort ignores changes to the
    /// equipment popup.
    /// </summary>
    public void InventoryOfNormal()
    {
        FILINVEN = Define.BtnFil_Inven.FIL_MATERIAL;
        _ItemInventoryTap = ItemInventoryTap.Tap_Material;
        ButtonStateChange(false, false, true);
        InventoryCommon();
    }

    /// <summary>
    /// Central redraw. It filters unequipped items by FILINVEN, sorts them, fills the first slots
    /// and hides the rest, puts batch checkmarks back, then either auto-selects the first slot
    /// (normal mode) or refreshes the batch preview (batch mode). Init runs first, so the labels
    /// are blank before a new selection fills them.
    /// </summary>
    void InventoryCommon()
    {


        Init();
        // Scrolls the list back to the top and re-enabling the UIGrid makes it lay out its
        // children again.
        ItemInvenGrid.transform.parent.transform.GetComponent<UIScrollView>().ResetPosition(); // 그리드그룹 초기화, 자식배치 업데이트
        ItemInvenGrid.GetComponent<UIGrid>().enabled = true;

		FilterInvenList = new List<InvenData> ();
		FilterInvenList.Clear ();

        // The player's full item list, equipped items included; the ItemPos check below drops
        // those, so equipped items never appear in this grid.
        List<InvenData> TempInvenList =  Singleton<WorldData>.Instance.m_playerData.GetItemList();

		for(int i =0 ; i < TempInvenList.Count; i++)
		{
            InvenData item = TempInvenList[i];
            if (item.ItemPos.Equals(WORLD_DEFINE.ITEM_EQUIP_POS.NONE))
            {
                switch (FILINVEN)
                {
                case Define.BtnFil_Inven.FIL_NONE:
                    FilterInvenList.Add (item);
                    break;
                case Define.BtnFil_Inven.FIL_WEAPON:
                    if (item.itemData.kind == (byte)Define.ItemKindIndex.Weapon)
                        FilterInvenList.Add(item);
                    break;
                case Define.BtnFil_Inven.FIL_ARMOR:
                    if (item.itemData.kind == (byte)Define.ItemKindIndex.Armor)
                        FilterInvenList.Add(item);
                    break;
                case Define.BtnFil_Inven.FIL_GEM:
                    if (item.itemData.kind == (byte)Define.ItemKindIndex.Gem)
                        FilterInvenList.Add(item);
                    break;
                case Define.BtnFil_Inven.FIL_MATERIAL:
                    // The material filter is a negative test: any kind other than weapon, armor or
                    // gem counts, so new kinds fall under this tab.
                    if (item.itemData.kind != (byte)Define.ItemKindIndex.Weapon && item.itemData.kind != (byte)Define.ItemKindIndex.Armor && item.itemData.kind != (byte)Define.ItemKindIndex.Gem)
                        FilterInvenList.Add(item);
                    break;
                case Define.BtnFil_Inven.FIL_EQUIPALL:
                    if (item.itemData.kind == (byte)Define.ItemKindIndex.Weapon || item.itemData.kind == (byte)Define.ItemKindIndex.Armor || item.itemData.kind == (byte)Define.ItemKindIndex.Gem)
                        FilterInvenList.Add(item);
                    break;
                }                
            }
		}

        // Sorts ascending by value (grade), breaking ties by table index. Example: (value 3, index
        // 7), (1, 2), (3, 5) sort to (1, 2), (3, 5), (3, 7); with b_Reverse set this becomes (3,
        // 7), (3, 5), (1, 2).
        FilterInvenList.Sort(delegate (InvenData d1, InvenData d2) {
            if (d1.itemData.value == d2.itemData.value)         return d1.itemData.index.CompareTo(d2.itemData.index);
            else                                                return d1.itemData.value.CompareTo(d2.itemData.value);
        });

        if (b_Reverse) FilterInvenList.Reverse();

       
        // Caps the shown count at the slot count so slot lookups stay inside the grid; items past
        // the cap are not displayed.
        int maxitem = FilterInvenList.Count;
        int maxslot = Singleton<WorldData>.Instance.m_playerData.m_itemInvenData.SlotCount;
        if (maxitem > maxslot)
        {
            Debug.LogError("Over MaxSlot");
            maxitem = maxslot;
        }
        InventoryUI.transform.FindChild("ItemCheck/ItemNum").GetComponent<UILabel>().text = string.Format("{0} / {1}", maxitem, maxslot);

        // slot항상비우기
        if(maxitem == 0)
        {
            // When the list is empty, every slot is hidden and its ItemIndex zeroed; that 0 is
            // what the first-slot check further down reads to clear the detail panel.
            for (int i = maxitem; i < maxslot; i++)
            {
                // Slot i sits in row i / 6 at child i % 6 + 1; for example i = 13 resolves to
                // ItemSlot2/OneInven_2.
                int i_group = i / 6;
                int i_child = i % 6 + 1;
                GameObject Obj = ItemInvenGrid.transform.FindChild("ItemSlot" + i_group + "/OneInven_" + i_child).gameObject;
                Obj.GetComponent<InvenItemData>().ItemIndex = 0;
                Obj.SetActive(false);
            }
        }
        else
        {
            // Activates each used slot and its row, then stores the item's data index on the slot
            // so getSlot and InvenSlotClick can read it back.
            for (int i = 0; i < maxitem; i++)
            {
                int i_group = i / 6;
                int i_child = i % 6 + 1;
                Transform slot = ItemInvenGrid.transform.FindChild("ItemSlot" + i_group + "/OneInven_" + i_child);
                slot.gameObject.SetActive(true);
                slot.parent.gameObject.SetActive(true);
                slot.GetComponent<InvenItemData>().ItemIndex = FilterInvenList[i].DataIndex;
                slot.FindChild("Slot").GetComponent<EventSlot>().setSlotData( FilterInvenList[i], 1f, true );
            }

            // 아이템이 없는 나머지 슬롯은 숨긴다
            for (int i = maxitem; i < maxslot; i++)
            {
                // In this branch the hidden trailing slots are only deactivated and keep whatever
                // ItemIndex they held before.
                int i_group = i / 6;
                int i_child = i % 6 + 1;
				// Skips any index whose slot object is not present in the grid.
				if(ItemInvenGrid.transform.FindChild( "ItemSlot"+i_group + "/OneInven_" + i_child ) != null)
				{
	                GameObject Obj = ItemInvenGrid.transform.FindChild("ItemSlot" + i_group + "/OneInven_" + i_child).gameObject;
	                Obj.SetActive(false);
				}
            }
        }
        // Puts each batch checkmark back under the slot that now shows its item, since re-sorting
        // can move items. When getSlot returns null the item is filtered out of view, and its
        // checkmark is left where it was.
        if (BatchList != null)
        {
            for (int i = 0; i < BatchList.Count; i++)
            {
                GameObject sellSlot = getSlot((int)BatchList[i]);
                if (sellSlot != null)
                {
                    foreach (GameObject selling in SellingCheck)
                    {
                        if (selling.GetComponent<SellingData>().SellingIndex == (int)BatchList[i])
                        {
                            selling.SetActive(true);
                            selling.transform.parent = sellSlot.transform;
                            selling.transform.localPosition = new Vector3(0f, 0f, 0f);
                        }
                    }
                }
            }
        }


        // 아이템 강화 및 클릭선 바인딩
        if (b_Batch == false)
        {
            
            // Reads the first slot of the first row; a nonzero index means something is shown
            // there and it gets selected, otherwise the detail panel and selection are cleared and
            // the highlight is hidden.
            if(ItemInvenGrid.transform.GetChild(0).transform.GetChild(0).transform.GetComponent<InvenItemData>()._ItemIndex != 0)
            {
                InvenSlotClick(ItemInvenGrid.transform.GetChild(0).transform.GetChild(0).gameObject);
            }
            else
            {
                ItemInfoClean();
                InItIndex();
                obj_ClickLine.SetActive(false);
            }
        }
        else   BatchIconSetting();
    }


    /// <summary>
    /// The three flags highlight the All, Equip and Material buttons; the second also shows the
    /// equipment sub-filter popup. The batch-sell button is shown un-highlighted whenever the
    /// batch-sell tool is not active.
    /// </summary>
    void ButtonStateChange(bool b1, bool b2, bool b3)
    {
        if (null != InventoryUI.transform.FindChild("Btn_All").gameObject)
        {
            Inven_ListPopup.transform.FindChild("PopupList").gameObject.SetActive(b2);
            UIManager.ChangeBtnColor(InventoryUI.transform.FindChild("Btn_All/Sprite").GetComponent<UISprite>(), InventoryUI.transform.FindChild("Btn_All/Label").GetComponent<UILabel>(), b1);
            UIManager.ChangeBtnColor(InventoryUI.transform.FindChild("Btn_Equip/Sprite").GetComponent<UISprite>(), InventoryUI.transform.FindChild("Btn_Equip/Label").GetComponent<UILabel>(), b2);
            UIManager.ChangeBtnColor(InventoryUI.transform.FindChild("Btn_Normal/Sprite").GetComponent<UISprite>(), InventoryUI.transform.FindChild("Btn_Normal/Label").GetComponent<UILabel>(), b3);
            if (SelectItemSellUI.activeInHierarchy == false)    UIManager.ChangeBtnColor(InventoryUI.transform.FindChild("Btn_BatchSell/Sprite").GetComponent<UISprite>(), InventoryUI.transform.FindChild("Btn_BatchSell/Label").GetComponent<UILabel>(), false);
        }
    }

    /// <summary>
    /// Change callback of the equipment popup; it relies on UIPopupList.current, so it only works
    /// while NGUI is dispatching that event. Entries 0 to 3 set equip-all, weapon, armor or gem and
    /// redraw; any other index changes nothing.
    /// </summary>
    public void ItemInvenOfSort() 
    {
        int idx = UIPopupList.current.items.IndexOf(UIPopupList.current.value);

        if (FILINVEN == Define.BtnFil_Inven.FIL_MATERIAL) return;

        switch (idx)
        {
        case 0:
            FILINVEN = Define.BtnFil_Inven.FIL_EQUIPALL;
            InventoryOfEquip();
            break;
        case 1:
            FILINVEN = Define.BtnFil_Inven.FIL_WEAPON;
            InventoryOfEquip();
            break;
        case 2:
            FILINVEN = Define.BtnFil_Inven.FIL_ARMOR;
            InventoryOfEquip();
            break;
        case 3:
            FILINVEN = Define.BtnFil_Inven.FIL_GEM;
            InventoryOfEquip();
            break;
        }
    }

    /// <summary>
    /// Order popup callback: entry 0 sets descending and entry 1 ascending, then the current tab is
    /// redrawn with its filter unchanged.
    /// </summary>
    public void ReverseOfSort()
    {
        int idx = UIPopupList.current.items.IndexOf(UIPopupList.current.value);
        switch (idx)
        {
            case 0 :
                b_Reverse = true;
                if (_ItemInventoryTap == ItemInventoryTap.Tap_All) InventoryOfAll();
                else if (_ItemInventoryTap == ItemInventoryTap.Tap_Equip) InventoryOfEquip();
                else if (_ItemInventoryTap == ItemInventoryTap.Tap_Material) InventoryOfNormal();
                break;
            case 1 :
                b_Reverse = false;
                if (_ItemInventoryTap == ItemInventoryTap.Tap_All) InventoryOfAll();
                else if (_ItemInventoryTap == ItemInventoryTap.Tap_Equip) InventoryOfEquip();
                else if (_ItemInventoryTap == ItemInventoryTap.Tap_Material) InventoryOfNormal();
                break;
        }
    }

    /// <summary>
    /// Handles a click on an inventory slot. In batch mode it toggles the slot's item in BatchList
    /// (adding only while fewer than six are picked) and refreshes the checkmarks and totals.
    /// Otherwise it selects the item, moves the highlight onto the slot and fills the detail panel,
    /// or clears everything when the slot is empty.
    /// </summary>
    void InvenSlotClick(GameObject obj)
    {
        if (b_Batch == true)
        {
            int idx = obj.GetComponent<InvenItemData>().ItemIndex;

            // ArrayList.Contains and Remove compare boxed ints with Equals, so matching is by
            // value.
            if (!BatchList.Contains(idx))
            {
                if (BatchList.Count < 6)
                {
                    BatchList.Add(idx);
                    BatchIconSetting();
                }
            }
            else
            {
                // Removing shifts later entries down one position; BatchIconSetting then reassigns
                // the checkmarks by their new positions.
                BatchList.Remove(idx);
                // The checkmark parented under this slot is found by child name, freed and hidden
                // before the icons are rebuilt.
                Transform selling = obj.transform.FindChild("SellingCheck");
                if (null != selling)
                {
                    SellingData Sdata = selling.GetComponent<SellingData>();
                    if (null != Sdata)
                    {
                        Sdata.SellingIndex = 0;
                    }
                    selling.gameObject.SetActive(false);
                }
                BatchIconSetting();
            }
        }
        else
        {
            ClickInvenIndex = obj.GetComponent<InvenItemData>().ItemIndex;
            // StrengthenIndex follows the selection, so the strengthen or evolve button on the
            // tool acts on the item just clicked.
            StrengthenIndex = ClickInvenIndex;
			if (ClickInvenIndex != 0) // 선택한 슬롯에 아이템이 있을때
            {
				obj_ClickLine.SetActive(true); // 경계선 표시하고
				obj_ClickLine.transform.parent = obj.transform; // 선표시위치를 선택한 슬롯에 두고
				obj_ClickLine.transform.localPosition = Vector3.zero; //위치 정리.
				ItemMessage(ClickInvenIndex); //아이템 정보(이름, 옵션, 강화가능여부 등)
            }
            else{
				obj_ClickLine.SetActive(false); // 선택한 슬롯에 아이템이 없을경우 선표시를 숨기고 아이템 정보 초기화. 강화할 아이템 데이터 0으로.
				ItemInfoClean();
                InItIndex();
            }
        }
    }
	
    /// <summary>
    /// Blanks the three option lines and the tip label; ItemMessage calls it for material items,
    /// which have no options to show.
    /// </summary>
    void InitText()
    {
        ItemKindVersion.transform.FindChild("ItemOptionInfo_1").GetComponent<UILabel>().text = string.Empty;
        ItemKindVersion.transform.FindChild("ItemOptionInfo_2").GetComponent<UILabel>().text = string.Empty;
        ItemKindVersion.transform.FindChild("ItemOptionInfo_3").GetComponent<UILabel>().text = string.Empty;
        ItemKindVersion.transform.FindChild("Value").GetComponent<UILabel>().text = string.Empty;
    }
    /// <summary>
    /// Finds the item by data index in the full list and fills the tool panel: whether the
    /// strengthen button shows and what it does, the item icon, the coloured name with its level,
    /// and the option lines or the tip text. The search stops at the first match.
    /// </summary>
    void ItemMessage(int index) 
    {
        List<InvenData> InvenList = Singleton<WorldData>.Instance.m_playerData.GetItemList();
		
		for(int i =0 ; i < InvenList.Count; i++){
            InvenData item = InvenList[i];
            // A null entry ends the search with an error log, leaving the panel as it was.
            if (item == null)
            {
                Debug.LogError("Empty is InvenData null");
                break;
            }
			if (item.DataIndex == index) {
                // A divine item at maximum strength has no further step, so the button is hidden;
                // in every other case it is shown and may be relabelled below.
                if (item.itemData.value == (byte)WORLD_DEFINE.ITEM_VALUE.DIVINE && item.Strengthen == (byte)WORLD_DEFINE.ITEM_STRENGTHEN.MAX)
                {
                    ItemToolUI.transform.FindChild("Btn_Strength").gameObject.SetActive(false);
                }
                else
                {
                    ItemToolUI.transform.FindChild("Btn_Strength").gameObject.SetActive(true);
                }

				if(item.itemData.kind == (byte)Define.ItemKindIndex.Weapon || item.itemData.kind == (byte)Define.ItemKindIndex.Armor || item.itemData.kind == (byte)Define.ItemKindIndex.Gem) //무기/방어구/보석
				{
                    // At maximum strength the button switches to evolution. MotherPosition "0" and
                    // EVPosition 0 describe an inventory item, and StrengthenIndex is kept equal
                    // to the clicked index for OnStartItemEvolution.
                    if (item.Strengthen == (byte)WORLD_DEFINE.ITEM_STRENGTHEN.MAX)
					{
                        // 상실처리
                        MotherPosition = "0";
                        EVPosition = 0;

                        StrengthenIndex = ClickInvenIndex; // 강화아이템과 클릭 아이템은 동일.

                        ItemToolUI.transform.FindChild("Btn_Strength/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetTextValue("code.7");
                        // The button sends its message by method name, so this string and the one
                        // set below must match existing methods on the button's target.
                        ItemToolUI.transform.FindChild("Btn_Strength").GetComponent<UIButtonMessage>().functionName = "OnStartItemEvolution";
                    }
					else
					{
                        ItemToolUI.transform.FindChild("Btn_Strength/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetTextValue("code.8");
						ItemToolUI.transform.FindChild("Btn_Strength").GetComponent<UIButtonMessage>().functionName = "ItemStrengthenFunction";
					}
				}
				else
				{
					ItemToolUI.transform.FindChild("Btn_Strength").gameObject.SetActive(false);
				}

                //하드코딩
                ItemData idata = Singleton<XMLSingleton>.Instance.FindItemList(item.TableIndex);
                
                InvenData _data = Singleton<WorldData>.Instance.m_playerData.GetInvenItemByDataIndex(item.DataIndex);

                ItemToolUI.transform.FindChild("ItemInfo/Slot").GetComponent<EventSlot>().setSlotData(_data, 1f, true );    //아이템 아이콘을 받아 온다.

                UILabel Name = ItemToolUI.transform.FindChild("Name").GetComponent<UILabel>();
                // Level 0 shows the bare name; otherwise the level is appended, so an item named
                // "Sword" at level 3 reads "Sword +3".
                if (item.Strengthen == 0)
                    UIManager.SetItemValueColor(idata.value, Name, idata.name);
                else UIManager.SetItemValueColor(idata.value, Name, string.Format("{0} +{1}", idata.name, item.Strengthen));

                // Kinds at or above Material show only the tip text; lower kinds show option
                // lines. A tipMsg of "0" is treated as having no tip.
                if(item.itemData.kind >= (byte)Define.ItemKindIndex.Material)
                {
                    InitText();
                    if (idata.tipMsg != "0") ItemKindVersion.transform.FindChild("Value").GetComponent<UILabel>().text = idata.tipMsg;
                    else ItemKindVersion.transform.FindChild("Value").GetComponent<UILabel>().text = string.Empty;
                }
                else
                {
                    // Option text is computed for the current level, and each line shows only when
                    // the item data's matching option id is nonzero.
                    GameItemOption IOp = Formula.SetGameItemOption(idata, item.Strengthen);
                    if (item.itemData.option1 != 0)
                        ItemKindVersion.transform.FindChild("ItemOptionInfo_1").GetComponent<UILabel>().text = IOp.ItemOption_1;
                    else ItemKindVersion.transform.FindChild("ItemOptionInfo_1").GetComponent<UILabel>().text = string.Empty;
                    if (item.itemData.option2 != 0)
                        ItemKindVersion.transform.FindChild("ItemOptionInfo_2").GetComponent<UILabel>().text = IOp.ItemOption_2;
                    else ItemKindVersion.transform.FindChild("ItemOptionInfo_2").GetComponent<UILabel>().text = string.Empty;
                    if (item.itemData.option3 != 0)
                        ItemKindVersion.transform.FindChild("ItemOptionInfo_3").GetComponent<UILabel>().text = IOp.ItemOption_3;
                    else ItemKindVersion.transform.FindChild("ItemOptionInfo_3").GetComponent<UILabel>().text = string.Empty;
                    if (idata.tipMsg != "0") ItemKindVersion.transform.FindChild("Value").GetComponent<UILabel>().text = idata.tipMsg;
                    else ItemKindVersion.transform.FindChild("Value").GetComponent<UILabel>().text = string.Empty;
                }

                break;
            }
        }
    }

    /// <summary>
    /// Toggles the equip view's detail panel by the clicked object's name: a click on "DetailView"
    /// itself closes it, and a click on any other object opens it.
    /// </summary>
    public void DetailStatue(GameObject obj)
    {
        if (obj.name == "DetailView")
        {
            UIManager.UI.UI_ItemEquipView.transform.FindChild("DetailView").gameObject.SetActive(false);
        }
        else
        {
            UIManager.UI.UI_ItemEquipView.transform.FindChild("DetailView").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Clears the material side of the strengthen panel, and MaterialIndex with it, so a previously
    /// chosen material cannot carry over into a new strengthen.
    /// </summary>
    void StrInit() {

        MaterialIndex = 0;
        ItemStrengthenUI.transform.FindChild("Str_Material/ItemInfo/Slot").GetComponent<EventSlot>().ResetUI();
        ItemStrengthenUI.transform.FindChild("Str_Material/Name").GetComponent<UILabel>().text = string.Empty;
        ItemStrengthenUI.transform.FindChild("Str_Material/Value").GetComponent<UILabel>().text = string.Empty;
    }


    /// <summary>
    /// Opens the strengthen panel for an item equipped in the equip view. The item is identified
    /// through the GetItemInfo component on the button's parent, and b_Space is set to EquippedItem
    /// so ItemStrengthenAPI refreshes that view afterwards.
    /// </summary>
    void AlreadyEquippedItemStrengthen(GameObject obj) {

        UpdateItemInven.EquipClickIndex = 0;

        ItemInfo _ItemInfo = obj.GetComponentInParent<GetItemInfo>().ITEMINFO;
        //하드코딩
        ItemData idata = Singleton<XMLSingleton>.Instance.FindItemList(_ItemInfo.ITEM_INDEX);

		
		StrengthenIndex = _ItemInfo.ITEM_DB;


        StrInit();

        // Kinds other than gem, weapon and armor leave EVPosition at its previous value.
        if (idata.kind == (byte)Define.ItemKindIndex.Gem) EVPosition = 2;
        else if (idata.kind == (byte)Define.ItemKindIndex.Weapon) EVPosition = 0;
        else if (idata.kind == (byte)Define.ItemKindIndex.Armor) EVPosition = 1;

        InvenData _data = Singleton<WorldData>.Instance.m_playerData.GetInvenItemByDataIndex(_ItemInfo.ITEM_DB);
        ItemStrengthenUI.transform.FindChild("Str_Item/ItemInfo/Slot").GetComponent<EventSlot>().setSlotData( _data , 1f, true ); //아이템 아이콘을 받아 온다.


        UILabel Name = ItemStrengthenUI.transform.FindChild("Str_Item/Name").GetComponent<UILabel>();
        // This panel prefixes the level ("+3 Sword"), unlike the detail panel, which appends it.
        string _note = _ItemInfo.ITEM_STR == 0 ? _data.itemData.name : string.Format("+{0} {1}", _ItemInfo.ITEM_STR, _data.itemData.name);
        UIManager.SetItemValueColor(_data.itemData.value, Name, _note);
        ItemStrengthenUI.transform.FindChild("Str_Item/StrLabel/Value").GetComponent<UILabel>().text = string.Format("+{0}", _ItemInfo.ITEM_STR);

        GameItemOption IOp = Formula.SetGameItemOption(idata, (byte)_ItemInfo.ITEM_STR);

        ItemStrengthenUI.transform.FindChild("Str_Item/Value").GetComponent<UILabel>().text = string.Format("{0}\n{1}\n{2}", IOp.ItemOption_1, IOp.ItemOption_2, IOp.ItemOption_3);

        savePoint = Singleton<WorldData>.Instance.m_playerData.GetInvenItemByDataIndex(_ItemInfo.ITEM_DB).Percentage;
        // Percentage is on a 0 to 100 scale and the slider on 0 to 1, so a stored 45 becomes a
        // slider value of 0.45 next to a "45%" label.
        ItemStrengthenUI.transform.FindChild("Str_Item/Slider").GetComponent<UISlider>().value = Singleton<WorldData>.Instance.m_playerData.GetInvenItemByDataIndex(_ItemInfo.ITEM_DB).Percentage / 100;
        ItemStrengthenUI.transform.FindChild("Str_Item/Slider/Label").GetComponent<UILabel>().text = string.Format("{0}%", Singleton<WorldData>.Instance.m_playerData.GetInvenItemByDataIndex(_ItemInfo.ITEM_DB).Percentage);


        // The button shows the gold cost for the item's grade, for example 8000 for grade 4 (see
        // ItemStrengthenNeedGold).
        ItemStrengthenUI.transform.FindChild("Btn_Str/Label").GetComponent<UILabel>().text = string.Format("{0}", UtilLabel.GoodsLabel(ItemStrengthenNeedGold(idata.value)));

        b_Space = Define.ITEM_STRENGTHEN_SPACE.EquippedItem;

        ItemStrengthenUI.transform.FindChild("Btn_Str").GetComponent<UIButtonMessage>().functionName = "OnStartItemStrengthen";
        ItemStrengthenUI.transform.FindChild("Btn_Str/Title").GetComponent<UILabel>().text = LanguageManager.Instance.GetTextValue("code.8");
        ItemStrengthenUI.transform.FindChild("Btn_Str/Label").GetComponent<UILabel>().text = string.Format("{0}", UtilLabel.GoodsLabel(ItemStrengthenNeedGold(idata.value)));

        // Registered with closeStrengthenUI as its close handler, which hides the panel and pops
        // this background entry.
        m_uiinfo = setData(ItemStrengthenUI, Define.Define.layer_WINDOW, LanguageManager.Instance.GetTextValue("code.11"), gameObject, "closeStrengthenUI", true);
        BackgroundManager.SetdicBS(m_uiinfo, false, true);
    }

    /// <summary>
    /// Close handler named in setData when the strengthen panel opens; it hides the panel and
    /// removes its background entry.
    /// </summary>
    void closeStrengthenUI()
    {
        ItemStrengthenUI.SetActive(false);
        BackgroundManager.RemoveDicBS();
    }

    /// <summary>
    /// Strengthen button on the inventory tool. It opens the panel for StrengthenIndex, or shows a
    /// message when that is 0. It chooses b_Space by which window is active, fills the mother-item
    /// side from the matching list entry, and turns the main button into evolution when the item is
    /// already at maximum strength.
    /// </summary>
    void ItemStrengthenFunction() {
        obj_ClickLine.SetActive(false);
		
		if(StrengthenIndex == 0){//강화할 아이템 인덱스.
            string Mess = LanguageManager.Instance.GetTextValue("code.14");
            MsgBox.show(Mess);
		}else{
			StrInit();

            // When neither window is active, b_Space keeps the value from the previous strengthen.
            if (InventoryUI.activeSelf)         b_Space = Define.ITEM_STRENGTHEN_SPACE.Basic;
            else if (UIManager.UI.UI_ItemEquipView.IsActive())    b_Space = Define.ITEM_STRENGTHEN_SPACE.EquippedItem;

            m_uiinfo = setData(ItemStrengthenUI, Define.Define.layer_WINDOW, LanguageManager.Instance.GetTextValue("code.11"), gameObject, "closeStrengthenUI", true);
            BackgroundManager.SetdicBS(m_uiinfo, false, true);

            List<InvenData> InvenList = Singleton<WorldData>.Instance.m_playerData.GetItemList();
			
			for(int i =0 ; i < InvenList.Count; i++){
				
				InvenData item = InvenList[i];
				if(item.DataIndex == StrengthenIndex){

					ItemStrengthenUI.transform.FindChild("Str_Item/ItemInfo/Slot").GetComponent<EventSlot>().setSlotData( item, 1f, true ); //아이템 아이콘을 받아 온다.
					
					ItemStrengthenUI.transform.FindChild("Str_Item/StrLabel/Value").GetComponent<UILabel>().text = string.Format("+{0}", item.Strengthen);
					
                    UILabel Name = ItemStrengthenUI.transform.FindChild("Str_Item/Name").GetComponent<UILabel>();
                    string _note = item.Strengthen == 0 ? item.itemData.name : string.Format("+{0} {1}", item.Strengthen, item.itemData.name);
                    UIManager.SetItemValueColor(item.itemData.value, Name, _note);
					
                    ItemData idata = Singleton<XMLSingleton>.Instance.FindItemList(item.TableIndex); //xml index //하드코딩
                    GameItemOption IOp = Formula.SetGameItemOption(idata, item.Strengthen);
					
                    ItemStrengthenUI.transform.FindChild("Str_Item/Value").GetComponent<UILabel>().text = string.Format("{0}\n{1}\n{2}", IOp.ItemOption_1, IOp.ItemOption_2, IOp.ItemOption_3);

					savePoint = item.Percentage;
					ItemStrengthenUI.transform.FindChild("Str_Item/Slider").GetComponent<UISlider>().value = item.Percentage / 100;
					ItemStrengthenUI.transform.FindChild("Str_Item/Slider/Label").GetComponent<UILabel>().text = string.Format("{0}%", item.Percentage);

					
					// Below the maximum, the button strengthens at the grade cost; at the maximum
					// it routes to OnStartItemEvolution with the evolution cost from
					// Formula.ItemValueNeedGold.
					if(item.Strengthen != (byte)WORLD_DEFINE.ITEM_STRENGTHEN.MAX){
						ItemStrengthenUI.transform.FindChild("Btn_Str").GetComponent<UIButtonMessage>().functionName = "OnStartItemStrengthen";
						ItemStrengthenUI.transform.FindChild("Btn_Str/Title").GetComponent<UILabel>().text = LanguageManager.Instance.GetTextValue("code.10");
                        ItemStrengthenUI.transform.FindChild("Btn_Str/Label").GetComponent<UILabel>().text = string.Format("{0}", UtilLabel.GoodsLabel(ItemStrengthenNeedGold(item.itemData.value)));
					}else{
						ItemStrengthenUI.transform.FindChild("Btn_Str").GetComponent<UIButtonMessage>().functionName = "OnStartItemEvolution";
                        ItemStrengthenUI.transform.FindChild("Btn_Str/Title").GetComponent<UILabel>().text = LanguageManager.Instance.GetTextValue("code.12");
                        ItemStrengthenUI.transform.FindChild("Btn_Str/Label").GetComponent<UILabel>().text = string.Format("{0}", UtilLabel.GoodsLabel(Formula.ItemValueNeedGold(item.itemData.value)));
					}
					
					break;
				}
			}
		}
    }
	
	
    /// <summary>
    /// Click handler for a material slot in the strengthen panel, ignored while the gauge preview
    /// is running. It reloads the mother item's stored level, moves the material highlight onto the
    /// clicked slot, fills the material side, and starts a preview for the two grades.
    /// </summary>
    void SetMaterialItem(GameObject obj) 
    {
        if (!_animationStrengthen)
        {
            MaterialIndex = obj.GetComponent<InvenItemData>().ItemIndex;

            if (Singleton<WorldData>.Instance.m_playerData.GetInvenItemByDataIndex(MaterialIndex) == null)
                return;

            // The preview's level counter restarts from the stored level on every pick, so
            // choosing another material does not build on the previous preview.
            motherStrenthenValue = Singleton<WorldData>.Instance.m_playerData.GetInvenItemByDataIndex(StrengthenIndex).Strengthen;
            ItemStrengthenUI.transform.FindChild("Str_Item/StrLabel/Value").GetComponent<UILabel>().text = string.Format("+{0}", motherStrenthenValue);
            SetItemStrengthenMaterial._SetItem.C_Line.SetActive(true);
            SetItemStrengthenMaterial._SetItem.C_Line.transform.parent = obj.transform;
            SetItemStrengthenMaterial._SetItem.C_Line.transform.localPosition = Vector3.zero;
            InvenData idata = Singleton<WorldData>.Instance.m_playerData.GetInvenItemByDataIndex(MaterialIndex);

            //하드코딩
            ItemData item = Singleton<XMLSingleton>.Instance.FindItemList(idata.TableIndex);
            ItemStrengthenUI.transform.FindChild("Str_Material/ItemInfo/Slot").GetComponent<EventSlot>().setSlotData( idata, 1f, true ); //아이템 아이콘을 받아 온다.

            UILabel Name = ItemStrengthenUI.transform.FindChild("Str_Material/Name").GetComponent<UILabel>();
            string _note = idata.Strengthen == 0 ? item.name : string.Format("+{0} {1}", idata.Strengthen, item.name);
            UIManager.SetItemValueColor(item.value, Name, _note);

            GameItemOption IOp = Formula.SetGameItemOption(item, idata.Strengthen);
            ItemStrengthenUI.transform.FindChild("Str_Material/Value").GetComponent<UILabel>().text = string.Format("{0}\n{1}\n{2}", IOp.ItemOption_1, IOp.ItemOption_2, IOp.ItemOption_3);

            // The preview depends only on the two grades (itemData.value) and the current
            // savePoint.
            SetItemStrengthenGage(Singleton<WorldData>.Instance.m_playerData.GetInvenItemByDataIndex(StrengthenIndex).itemData.value, Singleton<WorldData>.Instance.m_playerData.GetInvenItemByDataIndex(MaterialIndex).itemData.value);
        }
    }

    /// <summary>
    /// Maps grade difference (mother minus material) to preview points and full cycles. For
    /// example, mother 3 and material 5 give -2, so 400 points and 4 cycles; mother 5 and material
    /// 3 give 2, so 25 points and no cycles. Differences outside -6 to 6 give 0 points, and
    /// strengthenRepeat keeps its earlier value.
    /// </summary>
    void SetItemStrengthenGage(int motherValue, int materialValue) 
    {
        int value = motherValue - materialValue;
        strengthenPoint = 0;
        switch (value)
        {
            case -6:
            case -5:
            case -4:
            case -3:
                strengthenPoint = 500;
                strengthenRepeat = 5;
                break;
            case -2:
                strengthenPoint = 400;
                strengthenRepeat = 4;
                break;
            case -1:
                strengthenPoint = 200;
                strengthenRepeat = 2;
                break;
            case 0:
                strengthenPoint = 100;
                strengthenRepeat = 1;
                break;
            case 1:
                strengthenPoint = 50;
                strengthenRepeat = 0;
                break;
            case 2:
                strengthenPoint = 25;
                strengthenRepeat = 0;
                break;
            case 3:
                strengthenPoint = 10;
                strengthenRepeat = 0;
                break;
            case 4:
                strengthenPoint = 4;
                strengthenRepeat = 0;
                break;
            case 5:
                strengthenPoint = 2;
                strengthenRepeat = 0;
                break;
            case 6:
                strengthenPoint = 1;
                strengthenRepeat = 0;
                break;
        }

        // The final partial fill is capped at one full gauge: 25 points give 0.25, while 400
        // points give 1.
        float remainP = strengthenPoint / 100;
        if (remainP > 1)
            remainP = 1;

        // The animation starts from the current gauge, for example savePoint 60 starts it at 0.6.
        StartCoroutine(Co_SliderAni(savePoint / 100, strengthenRepeat, remainP));
    }

    /// <summary>
    /// Recursive preview coroutine. Each step waits 10 ms, shows oriValue, then either starts a new
    /// instance 0.1 higher or finishes. With repeatValue of 1 or less it climbs toward remainValue,
    /// then sets the final value to remainValue plus savePoint / 100, raising the level when that
    /// reaches 1. With more repeats it climbs to full, raises the level, and restarts from 0 with
    /// one fewer repeat. _animationStrengthen blocks new material picks until a final branch resets
    /// it.
    /// </summary>
    IEnumerator Co_SliderAni(float oriValue, int repeatValue, float remainValue)
    {
        _animationStrengthen = true;
        yield return new WaitForSeconds(.01f);
        ItemStrengthenUI.transform.FindChild("Str_Item/Slider").GetComponent<UISlider>().value = oriValue;
        ItemStrengthenUI.transform.FindChild("Str_Item/Slider/Label").GetComponent<UILabel>().text = string.Format("{0}%", Mathf.Floor(oriValue * 100));
        if (repeatValue <= 1)
        {
            if (oriValue + 0.1f < remainValue)
            {
                _value = oriValue + 0.1f;
                ItemStrengthenUI.transform.FindChild("Str_Item/Slider/Label").GetComponent<UILabel>().text = string.Format("{0}%", Mathf.Floor(_value * 100));
                StartCoroutine(Co_SliderAni(_value, repeatValue, remainValue));
            }
            else
            {
                // Example: savePoint 60 and a material one grade below (50 points) give 0.5 + 0.6
                // = 1.1, which goes to the branch below: level +1, gauge about 0.1, label 10%.
                _value = remainValue + (savePoint / 100);
                // Landing exactly on 1 raises the level and empties the gauge, or pins it at MAX
                // when the new level is the maximum.
                if ((_value - 1) == 0)
                {
                    motherStrenthenValue += 1;
                    ItemStrengthenUI.transform.FindChild("Str_Item/StrLabel/Value").GetComponent<UILabel>().text = string.Format("+{0}", motherStrenthenValue);
                    
                    if (motherStrenthenValue == (int)WORLD_DEFINE.ITEM_STRENGTHEN.MAX)
                    {
                        ItemStrengthenUI.transform.FindChild("Str_Item/Slider").GetComponent<UISlider>().value = 1f;
                        ItemStrengthenUI.transform.FindChild("Str_Item/Slider/Label").GetComponent<UILabel>().text = "MAX";
                    }
                    else
                    {
                        ItemStrengthenUI.transform.FindChild("Str_Item/Slider").GetComponent<UISlider>().value = 0f;
                        ItemStrengthenUI.transform.FindChild("Str_Item/Slider/Label").GetComponent<UILabel>().text = string.Format("{0}%", 0);
                    }
                    _animationStrengthen = false;
                }
                else if ((_value - 1) > 0)
                {
                    
                    motherStrenthenValue += 1;
                    if (motherStrenthenValue >= (int)WORLD_DEFINE.ITEM_STRENGTHEN.MAX)
                    {
                        ItemStrengthenUI.transform.FindChild("Str_Item/StrLabel/Value").GetComponent<UILabel>().text = string.Format("+{0}", motherStrenthenValue);
                        ItemStrengthenUI.transform.FindChild("Str_Item/Slider").GetComponent<UISlider>().value = 1f;
                        ItemStrengthenUI.transform.FindChild("Str_Item/Slider/Label").GetComponent<UILabel>().text = string.Format("{0}", "MAX");
                    }
                    else
                    {
                        ItemStrengthenUI.transform.FindChild("Str_Item/StrLabel/Value").GetComponent<UILabel>().text = string.Format("+{0}", motherStrenthenValue);
                        ItemStrengthenUI.transform.FindChild("Str_Item/Slider").GetComponent<UISlider>().value = _value - 1;
                        ItemStrengthenUI.transform.FindChild("Str_Item/Slider/Label").GetComponent<UILabel>().text = string.Format("{0}%", Mathf.Floor((_value - 1) * 100));
                    }
                    _animationStrengthen = false;
                }
                else
                {
                    // Below 1 the level is unchanged and the gauge shows the summed fraction, for
                    // example 0.2 + 0.25 = 0.45.
                    ItemStrengthenUI.transform.FindChild("Str_Item/Slider").GetComponent<UISlider>().value = _value;
                    ItemStrengthenUI.transform.FindChild("Str_Item/Slider/Label").GetComponent<UILabel>().text = string.Format("{0}%", Mathf.Floor(_value * 100));
                    _animationStrengthen = false;
                }
            }
        }
        else
        {
            // Comparing against 1.1 instead of 1 lets the climb reach a full gauge before the
            // level-up branch fires.
            if (oriValue + 0.1f < 1.1f)
            {
                _value = oriValue + 0.1f;
                ItemStrengthenUI.transform.FindChild("Str_Item/Slider/Label").GetComponent<UILabel>().text = string.Format("{0}%", Mathf.Floor(_value * 100));
                StartCoroutine(Co_SliderAni(_value, repeatValue, remainValue));
            }
            else
            {
                
                motherStrenthenValue += 1;
                ItemStrengthenUI.transform.FindChild("Str_Item/StrLabel/Value").GetComponent<UILabel>().text = string.Format("+{0}", motherStrenthenValue);
                ItemStrengthenUI.transform.FindChild("Str_Item/Slider/Label").GetComponent<UILabel>().text = string.Format("{0}%", Mathf.Floor(_value * 100));
                
                // At the maximum level the gauge is pinned to 1 and labelled MAX. The other ending
                // counts the gauge up from 0 to savePoint in 1% steps, 10 ms apart, within this
                // same coroutine.
                if (motherStrenthenValue == (int)WORLD_DEFINE.ITEM_STRENGTHEN.MAX
                    || repeatValue - 1 == 0)
                {
                    repeatValue = 0;
                    float start = 0f;
                    if (motherStrenthenValue >= (int)WORLD_DEFINE.ITEM_STRENGTHEN.MAX)
                    {
                        ItemStrengthenUI.transform.FindChild("Str_Item/Slider").GetComponent<UISlider>().value = 1f;
                        ItemStrengthenUI.transform.FindChild("Str_Item/Slider/Label").GetComponent<UILabel>().text = string.Format("{0}", "MAX");
                    }
                    else
                    {
                        while (start <= savePoint)
                        {
                            ItemStrengthenUI.transform.FindChild("Str_Item/Slider").GetComponent<UISlider>().value = start / 100f;
                            ItemStrengthenUI.transform.FindChild("Str_Item/Slider/Label").GetComponent<UILabel>().text = string.Format("{0}%", start);
                            start++;
                            yield return new WaitForSeconds(.01f);
                        }
                    }
                    _animationStrengthen = false;
                }
                else
                {
                    // Starts the next full cycle from an empty gauge with one fewer repeat; once
                    // repeatValue reaches 1, the partial-fill branch finishes the preview.
                    repeatValue -= 1;
                    _value = 0;
                    StartCoroutine(Co_SliderAni(_value, repeatValue, remainValue));
                }
            }
        }
    }

    /// <summary>
    /// Strengthen cost doubles with each grade: 1000 × 2^(grade − 1), so grade 1 costs 1000, grade
    /// 4 costs 8000 and grade 7 costs 64000. Any grade outside 1 to 7 returns 0.
    /// </summary>
    float ItemStrengthenNeedGold(int itemGrade)
    {
        float NeedGold = 0;
        switch (itemGrade)
        {
            case 1:
                NeedGold = 1000f;
                break;
            case 2:
                NeedGold = 2000f;
                break;
            case 3:
                NeedGold = 4000f;
                break;
            case 4:
                NeedGold = 8000f;
                break;
            case 5:
                NeedGold = 16000f;
                break;
            case 6:
                NeedGold = 32000f;
                break;
            case 7:
                NeedGold = 64000f;
                break;
        }
        return NeedGold;
    }

    /// <summary>
    /// Confirm step for strengthening. Without a material it only shows a message; otherwise it
    /// opens a two-button box whose confirm calls ItemStrengthenGo. A different warning text is
    /// used when the material's grade is higher than the mother item's.
    /// </summary>
    void OnStartItemStrengthen() {
        //실제로 강화를 진행시키기 위한 강화인덱스와 재료인덱스

        string _strengthenMessage = string.Empty;

        if (MaterialIndex != 0)
        {
            if (Singleton<WorldData>.Instance.m_playerData.GetInvenItemByDataIndex(StrengthenIndex).itemData.value < Singleton<WorldData>.Instance.m_playerData.GetInvenItemByDataIndex(MaterialIndex).itemData.value)
            {
                _strengthenMessage = LanguageManager.Instance.GetTextValue("code.422");
            }
            else
            {
                _strengthenMessage = LanguageManager.Instance.GetTextValue("code.13");
            }
            MsgBox.show(_strengthenMessage, BtnType.TwoBTN, LanguageManager.Instance.GetTextValue("code.8"), gameObject,
                        "ItemStrengthenGo", MsgBox.LABEL, MsgBox.instance.gameObject, MsgBox.FUNC_NAME, LanguageManager.Instance.GetTextValue("code.11"));
        }
        else
        {
			_strengthenMessage = LanguageManager.Instance.GetTextValue("code.14");
			MsgBox.show(_strengthenMessage);
        }
    }

    /// <summary>
    /// Confirm target named in the message box; it starts the server request.
    /// </summary>
    void ItemStrengthenGo()
    {
        StartCoroutine(ItemStrengthenAPI());
    }

    /// <summary>
    /// Posts mother_item and material_index. On response code 100 it plays the effects, removes the
    /// material locally, takes gold from the server, shows a result popup if the level changed,
    /// writes the new level and percentage into the local item, and refreshes the panel. A level
    /// other than 5 keeps the panel open for another round; otherwise it closes the panel and
    /// redraws the window named by b_Space.
    /// </summary>
    IEnumerator ItemStrengthenAPI()
    {
        // Waits one frame when Caching is not ready.
        if (!Caching.ready) yield return null;

        WWWForm form = new WWWForm();
        GameDebug.Log("mother_item = " + StrengthenIndex + " @@@@  material_index = " + MaterialIndex);
        form.AddField("mother_item", StrengthenIndex);
        form.AddField("material_index", MaterialIndex);

        ResponseData responseData = new ResponseData();

        yield return StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.ITEM_STRENGTHEN, responseData, form, false));
        
		var temp = responseData.node;

        int err = responseData.responseCode;

        // When isOK is false nothing is shown here; any code other than 100 goes to the bug
        // message.
        if (responseData.isOK == true)
        {
            if (err == 100)
            {
                byte node_Str = temp["strengthen_info"]["strengthen"].AsByte;

                // The back button is enabled for the duration of the 2 s progress effect and 2 s
                // success text, and switched off again before the UI refresh.
                BackgroundManager.m_ableBackButton = true;
                MsgBox.closePopup();

                Singleton<SoundManager>.Instance.PlayEffect(SOUND_DEFINE.item_upgrade);
                UIManager.UI.ItemEvolutionDirct.SetActive(true);
                GameObject Effect1 = Instantiate(Effect_Ing) as GameObject;
                Effect1.transform.parent = UIManager.UI.Effect_Position.transform;
                Effect1.transform.localPosition = new Vector3(-45f, 45f, 0f);
                Effect1.transform.localScale = Vector3.one;
                yield return new WaitForSeconds(2f);
                GameObject Effect2 = Instantiate(Effect_Suc) as GameObject;
                Effect2.transform.parent = UIManager.UI.Effect_Position.transform;
                Effect2.transform.localPosition = Vector3.zero;
                Effect2.transform.localScale = Vector3.one;

                GameObject Effect3 = Instantiate(Effect_SucText) as GameObject;
                string _msg = LanguageManager.Instance.GetTextValue("code.25");
                
                Effect3.transform.FindChild("Text_Success").GetComponent<UILabel>().text = _msg;
                Effect3.transform.parent = UIManager.UI.ItemEvolutionDirct.transform;
                Effect3.transform.localPosition = Vector3.zero;
                Effect3.transform.localScale = Vector3.one;
                yield return new WaitForSeconds(2f);
                Destroy(Effect3);
                UIManager.UI.ItemEvolutionDirct.SetActive(false);

                // The material is removed from local data with a count of 1 only after the server
                // confirms, and gold is overwritten with the server's value rather than adjusted
                // locally.
                Singleton<WorldData>.Instance.m_playerData.SetRemoveItem(MaterialIndex,1);
                MaterialIndex = 0; //중요하지 않은 값이므로 바로 리셋.
                Singleton<WorldData>.Instance.m_playerData.Gold = temp["strengthen_info"]["GarmunMoney"].AsInt;
                BackgroundManager.CHANGE = true;
                StrInit();

				//하드코딩
                ItemData item = Singleton<XMLSingleton>.Instance.FindItemList(temp["strengthen_info"]["item_xml"].AsInt);
                GameItemOption IOp = Formula.SetGameItemOption(item, node_Str);
                // B_IOp uses the level still stored locally, which is overwritten only further
                // down, so the result popup can show old option text next to new values; moving
                // the local update above this line would erase the "before" side.
                GameItemOption B_IOp = Formula.SetGameItemOption(item, Singleton<WorldData>.Instance.m_playerData.GetInvenItemByDataIndex(StrengthenIndex).Strengthen);
               

                // The result popup appears only when the server's level differs from the stored
                // one; a strengthen that fills the gauge without leveling skips it.
                if (Singleton<WorldData>.Instance.m_playerData.GetInvenItemByDataIndex(StrengthenIndex).Strengthen != node_Str)
                {
                    UILabel Name1 = UIManager.UI.UI_ItemStrengthenResult.transform.FindChild("name").GetComponent<UILabel>();
                    UIManager.SetItemValueColor(item.value, Name1, string.Format("+{0} {1}", node_Str, item.name));

                    if (B_IOp.ValueOption_1 != 0)
                        UIManager.UI.UI_ItemStrengthenResult.transform.FindChild("option_1").GetComponent<UILabel>().text = string.Format("{0} -> [26E500]{1}[-]", B_IOp.ItemOption_1, IOp.ValueOption_1);
                    else UIManager.UI.UI_ItemStrengthenResult.transform.FindChild("option_1").GetComponent<UILabel>().text = string.Empty;
                    if (B_IOp.ValueOption_2 != 0)
                        UIManager.UI.UI_ItemStrengthenResult.transform.FindChild("option_2").GetComponent<UILabel>().text = string.Format("{0} -> [26E500]{1}[-]", B_IOp.ItemOption_2, IOp.ValueOption_2);
                    else UIManager.UI.UI_ItemStrengthenResult.transform.FindChild("option_2").GetComponent<UILabel>().text = string.Empty;
                    if (B_IOp.ValueOption_3 != 0)
                        UIManager.UI.UI_ItemStrengthenResult.transform.FindChild("option_3").GetComponent<UILabel>().text = string.Format("{0} -> [26E500]{1}[-]", B_IOp.ItemOption_3, IOp.ValueOption_3);
                    else UIManager.UI.UI_ItemStrengthenResult.transform.FindChild("option_3").GetComponent<UILabel>().text = string.Empty;
                    UIManager.UI.UI_ItemStrengthenResult.SetActive(true);
                }

                BackgroundManager.m_ableBackButton = false;

                // 강화할 아이템 데이터 판단으로 슬라이더 초기화
                int itemDataIdx = temp["strengthen_info"]["item_index"].AsInt;
                InvenData invenItem = Singleton<WorldData>.Instance.m_playerData.GetInvenItemByDataIndex(itemDataIdx);
                if (invenItem != null)
                {
                    invenItem.Strengthen = node_Str;
                    invenItem.Percentage = temp["strengthen_info"]["percentage"].AsFloat;
                }

                // savePoint takes the server percentage, so the next preview starts from the new
                // gauge.
                savePoint = temp["strengthen_info"]["percentage"].AsFloat;
                ItemStrengthenUI.transform.FindChild("Str_Item/Slider").GetComponent<UISlider>().value = temp["strengthen_info"]["percentage"].AsFloat / 100;
                ItemStrengthenUI.transform.FindChild("Str_Item/Slider/Label").GetComponent<UILabel>().text = string.Format("{0}%", temp["strengthen_info"]["percentage"].AsFloat);
                UILabel Name = ItemStrengthenUI.transform.FindChild("Str_Item/Name").GetComponent<UILabel>();
                string _note = node_Str == 0 ? item.name : string.Format("+{0} {1}", node_Str, item.name);
                UIManager.SetItemValueColor(item.value, Name, _note);

                ItemStrengthenUI.transform.FindChild("Str_Item/ItemInfo/Slot").GetComponent<EventSlot>().setSlotData( invenItem.itemData , 1, (int)node_Str, 1f, true); //아이템 아이콘을 받아 온다.
                ItemStrengthenUI.transform.FindChild("Str_Item/Value").GetComponent<UILabel>().text = string.Format("{0}\n{1}\n{2}", IOp.ItemOption_1, IOp.ItemOption_2, IOp.ItemOption_3);
                ItemStrengthenUI.transform.FindChild("Str_Item/StrLabel/Value").GetComponent<UILabel>().text = string.Format("+{0}", node_Str);

                // Any returned level other than 5 keeps the strengthen panel open: the equip-view
                // icon is refreshed when strengthening from there, the button is reset for another
                // round, and the material selector reloads. Level 5 closes the panel instead.
                if (node_Str != 0x05)
                {
                    ItemData _data = Singleton<XMLSingleton>.Instance.FindItemList(temp["strengthen_info"]["item_xml"].AsInt);
                    if (b_Space == Define.ITEM_STRENGTHEN_SPACE.EquippedItem)
                    {
                        // The equip-view slot to refresh is chosen by kind (weapon, armor, gem)
                        // and gets a fresh ItemInfo carrying the server's data index, table index
                        // and new level.
                        if (_data.kind == (byte)Define.ItemKindIndex.Weapon)
                        {
                            ItemInfo _ItemInfo = new ItemInfo();
                            _ItemInfo.ITEM_DB = temp["strengthen_info"]["item_index"].AsInt;
                            _ItemInfo.ITEM_INDEX = temp["strengthen_info"]["item_xml"].AsInt;
                            _ItemInfo.ITEM_STR = node_Str;
                            _ItemInfo.ITEM_Name = _data.name;
                            UIManager.UI.UI_ItemEquipView.transform.FindChild("BGINFO/WeaponIcon").GetComponent<GetItemInfo>().ITEMINFO = _ItemInfo;
                            UIManager.UI.UI_ItemEquipView.transform.FindChild("BGINFO/WeaponIcon/Slot").GetComponent<EventSlot>().setSlotData(_data, 1, _ItemInfo.ITEM_STR, .8f, true); //아이템 아이콘을 받아 온다.
                            UIManager.SetItemValueColor(_data.value, UIManager.UI.UI_ItemEquipView.transform.FindChild("BGINFO/WeaponIcon/Name").GetComponent<UILabel>(), string.Format("{0} +{1}", _data.name, _ItemInfo.ITEM_STR));
                        }
                        else if (_data.kind == (byte)Define.ItemKindIndex.Armor)
                        {
                            ItemInfo _ItemInfo = new ItemInfo();
                            _ItemInfo.ITEM_DB = temp["strengthen_info"]["item_index"].AsInt;
                            _ItemInfo.ITEM_INDEX = temp["strengthen_info"]["item_xml"].AsInt;
                            _ItemInfo.ITEM_STR = node_Str;
                            _ItemInfo.ITEM_Name = _data.name;
                            UIManager.UI.UI_ItemEquipView.transform.FindChild("BGINFO/ArmorIcon").GetComponent<GetItemInfo>().ITEMINFO = _ItemInfo;
                            UIManager.UI.UI_ItemEquipView.transform.FindChild("BGINFO/ArmorIcon/Slot").GetComponent<EventSlot>().setSlotData(_data, 1, _ItemInfo.ITEM_STR, .8f, true); //아이템 아이콘을 받아 온다.
                            UIManager.SetItemValueColor(_data.value, UIManager.UI.UI_ItemEquipView.transform.FindChild("BGINFO/ArmorIcon/Name").GetComponent<UILabel>(), string.Format("{0} +{1}", _data.name, _ItemInfo.ITEM_STR));
                        }
                        else if (_data.kind == (byte)Define.ItemKindIndex.Gem)
                        {
                            ItemInfo _ItemInfo = new ItemInfo();
                            _ItemInfo.ITEM_DB = temp["strengthen_info"]["item_index"].AsInt;
                            _ItemInfo.ITEM_INDEX = temp["strengthen_info"]["item_xml"].AsInt;
                            _ItemInfo.ITEM_STR = node_Str;
                            _ItemInfo.ITEM_Name = _data.name;
                            UIManager.UI.UI_ItemEquipView.transform.FindChild("BGINFO/Gem").GetComponent<GetItemInfo>().ITEMINFO = _ItemInfo;
                            UIManager.UI.UI_ItemEquipView.transform.FindChild("BGINFO/Gem/Slot").GetComponent<EventSlot>().setSlotData(_data, 1, _ItemInfo.ITEM_STR, .8f, true); //아이템 아이콘을 받아 온다.
                            UIManager.SetItemValueColor(_data.value, UIManager.UI.UI_ItemEquipView.transform.FindChild("BGINFO/Gem/Name").GetComponent<UILabel>(), string.Format("{0} +{1}", _data.name, _ItemInfo.ITEM_STR));
                        }
                    }
                    ItemStrengthenUI.transform.FindChild("Btn_Str").GetComponent<UIButtonMessage>().functionName = "OnStartItemStrengthen";
                    ItemStrengthenUI.transform.FindChild("Btn_Str/Title").GetComponent<UILabel>().text = string.Format("{0}", LanguageManager.Instance.GetTextValue("code.11"));
                    ItemStrengthenUI.transform.FindChild("Btn_Str/Label").GetComponent<UILabel>().text = string.Format("{0}", UtilLabel.GoodsLabel(ItemStrengthenNeedGold(item.value)));
                    // Reloads the material list through the shared SetItemStrengthenMaterial
                    // instance, since the consumed material is gone.
                    SetItemStrengthenMaterial._SetItem.SetItemStrengthenAPI();
                }
                else if(b_Space == Define.ITEM_STRENGTHEN_SPACE.Basic)
                {
                    // The panel closes and the inventory reopens through OnInventory, which resets
                    // the selection and redraws the All tab.
                    ItemStrengthenUI.SetActive(false);
                    BackgroundManager.RemoveDicBS();
                    OnInventory();
                    int MaxCount = Singleton<WorldData>.Instance.m_playerData.m_itemInvenData.SlotCount;
                    for(int i =0; i < MaxCount; i++){
				        int i_group = i / 6;
				        int i_child = i % 6 + 1;
                        GameObject Obj = ItemInvenGrid.transform.FindChild("ItemSlot" + i_group + "/OneInven_" + i_child).gameObject;
					    if(i <= MaxCount)
					    {
						    if (Obj.GetComponent<InvenItemData>().ItemIndex == StrengthenIndex) 
						    {
                                //각 슬롯을 순회, 강화된 아이템의 아이템인덱스와 대상슬롯의 아이템 인덱스가 같을 때
							    InvenSlotClick(Obj);
                                break;
						    }
					    }
                    }
                }
                else if (b_Space == Define.ITEM_STRENGTHEN_SPACE.EquippedItem)
                {
                    // For an equipped item the panel closes and the equip view redraws itself.
                    ItemStrengthenUI.SetActive(false);
                    BackgroundManager.RemoveDicBS();
                    UIManager.UI.UI_ItemEquipView.UpdateUI();
                }

                // 강화퀘스트
                EventQuest.instance.RegisterCompleteQuest(temp, true);
            }
            else
            {
                MsgBox.showBugMsg(responseData.url, responseData.responseCode);
            }
        }
    }

    /// <summary>
    /// Closes the strengthen result popup unless the block panel is up, and sets
    /// EventQuest.b_nearQuest.
    /// </summary>
    public void ItemStrengthenPopupExit()
    {
        if (!BlockPannel.instance.panel.gameObject.activeSelf)
        {
            EventQuest.b_nearQuest = true;
            UIManager.UI.UI_ItemStrengthenResult.SetActive(false);
        }
    }
    /// <summary>
    /// Evolution entry from the equip view. The item comes from the button parent's GetItemInfo.
    /// Divine items are refused with a message; otherwise EVPosition is set from the kind and the
    /// confirmation window opens with the item icon and the gold cost.
    /// </summary>
    void AlreadyItemEvolution(GameObject obj)
    {
        ItemInfo _ItemInfo = obj.GetComponentInParent<GetItemInfo>().ITEMINFO;
        StrengthenIndex = _ItemInfo.ITEM_DB;
        InvenData item = Singleton<WorldData>.Instance.m_playerData.GetInvenItemByDataIndex(StrengthenIndex);

        if (item.itemData.value == (int)WORLD_DEFINE.ITEM_VALUE.DIVINE)
        {
            string Mess = LanguageManager.Instance.GetTextValue("code.264");
            MsgBox.show(Mess);
            return;
        }

        if (item.itemData.kind == (byte)Define.ItemKindIndex.Gem) EVPosition = 2;
        else if (item.itemData.kind == (byte)Define.ItemKindIndex.Weapon) EVPosition = 0;
        else if (item.itemData.kind == (byte)Define.ItemKindIndex.Armor) EVPosition = 1;

        ItemValueCheckUI.transform.FindChild("ItemInfo/Slot").GetComponent<EventSlot>().setSlotData( item, 1f, true ); //아이템 아이콘을 받아 온다.
        ItemValueCheckUI.transform.FindChild("GoldValue").GetComponent<UILabel>().text = string.Format("{0}",UtilLabel.GoodsLabel(Formula.ItemValueNeedGold(item.itemData.value)));

        m_uiinfo = setData(ItemValueCheckUI, Define.Define.layer_WINDOW, string.Empty, gameObject, "ItemEvolutionExit", true);
        BackgroundManager.SetdicBS(m_uiinfo, false, false);
    }

    /// <summary>
    /// Evolution entry for the item already in StrengthenIndex (from the detail panel or the
    /// strengthen panel); it applies the same divine refusal and opens the same confirmation as
    /// AlreadyItemEvolution.
    /// </summary>
    void OnStartItemEvolution()
    {
        InvenData item = Singleton<WorldData>.Instance.m_playerData.GetInvenItemByDataIndex(StrengthenIndex);

        if (item.itemData.value == (int)WORLD_DEFINE.ITEM_VALUE.DIVINE)
        {
            string Mess = LanguageManager.Instance.GetTextValue("code.264");
            MsgBox.show(Mess);
            return;
        }
        ItemValueCheckUI.transform.FindChild("ItemInfo/Slot").GetComponent<EventSlot>().setSlotData(item, 1f, true); //아이템 아이콘을 받아 온다.
        ItemValueCheckUI.transform.FindChild("GoldValue").GetComponent<UILabel>().text = string.Format("{0}", UtilLabel.GoodsLabel(Formula.ItemValueNeedGold(item.itemData.value)));

        m_uiinfo = setData(ItemValueCheckUI, Define.Define.layer_WINDOW, string.Empty, gameObject, "ItemEvolutionExit", true);
        BackgroundManager.SetdicBS(m_uiinfo, false, false);
    }

    /// <summary>
    /// Closes the evolution confirmation unless the block panel is up; this is the close handler
    /// both evolution entries register.
    /// </summary>
    public void ItemEvolutionExit()
    {
        if (!BlockPannel.instance.panel.gameObject.activeSelf)
        {
            ItemValueCheckUI.SetActive(false);
            BackgroundManager.RemoveDicBS();
        }

    }

    /// <summary>
    /// Confirm step: it does nothing while the block panel is active, otherwise it closes the
    /// confirmation and starts ItemEvolutionAPI.
    /// </summary>
    void ItemEvolutionGo()
    {
        GameDebug.Log("ItemUpgrade Pos : " + MotherPosition + ", type : " + EVPosition + ", DataIndex : " + StrengthenIndex);
        if (!BlockPannel.instance.panel.gameObject.activeSelf)
        {
            ItemValueCheckUI.SetActive(false);
            BackgroundManager.RemoveDicBS();
            StartCoroutine(ItemEvolutionAPI());
        }
    }

    /// <summary>
    /// Posts the evolution request, then applies the result. The local item is turned into the new
    /// table entry at minimum level with an empty gauge, the window that was open is refreshed, the
    /// selection is cleared, and the new item is shown in the gacha result view while the old
    /// window is hidden.
    /// </summary>
    IEnumerator ItemEvolutionAPI()
    {
        if (!Caching.ready)
            yield return null;

        WWWForm form = new WWWForm();
        string m_position = MotherPosition;
        // An item without an equip position is always sent as position "0", whatever
        // MotherPosition holds, and the equip-view refresh below depends on this adjusted value.
        if (Singleton<WorldData>.Instance.m_playerData.GetInvenItemByDataIndex(StrengthenIndex).ItemPos == WORLD_DEFINE.ITEM_EQUIP_POS.NONE)
            m_position = "0";
        form.AddField("mother_position", m_position);
        form.AddField("position", EVPosition);
        form.AddField("mother_item", StrengthenIndex);

        ResponseData responseData = new ResponseData();

        yield return StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.ITEM_UPGRADEITEMVALUE, responseData, form, false));

        var temp = responseData.node;

        int err = responseData.responseCode;
        
        if (responseData.isOK == true)
        {
            if (err == 100)
            {
                RetentionManager.retention(RetentionManager.ITEM_UPGRADE, (string)temp["upgrade_info"]["ItemIndex"]);                
                BackgroundManager.m_ableBackButton = true;
                MsgBox.closePopup();

                UIManager.UI.ItemEvolutionDirct.SetActive(true);
                GameObject Effect2 = Instantiate(Effect_Suc) as GameObject;
                Effect2.transform.parent = UIManager.UI.Effect_Position.transform;
                Effect2.transform.localPosition = Vector3.zero;
                Effect2.transform.localScale = Vector3.one;

                GameObject Effect3 = Instantiate(Effect_SucText) as GameObject;
                string _msg = LanguageManager.Instance.GetTextValue("code.351");

                Effect3.transform.FindChild("Text_Success").GetComponent<UILabel>().text = _msg;
                Effect3.transform.parent = UIManager.UI.ItemEvolutionDirct.transform;
                Effect3.transform.localPosition = Vector3.zero;
                Effect3.transform.localScale = Vector3.one;
                yield return new WaitForSeconds(2.5f);
                Destroy(Effect3);
                UIManager.UI.ItemEvolutionDirct.SetActive(false);

                Singleton<WorldData>.Instance.m_playerData.Gold = temp["upgrade_info"]["GarmunMoney"].AsInt;
                BackgroundManager.CHANGE = true;
                
                // ItemIndex is the new table index and DataIndex is the inventory record that now
                // holds it.
                int ItemIndex = temp["upgrade_info"]["ItemIndex"].AsInt; //하드코딩
                int itemDBIndex = temp["upgrade_info"]["DataIndex"].AsInt;
                ItemData resultItem = Singleton<XMLSingleton>.Instance.FindItemList(ItemIndex);
                //결과로 나온 아이템 정보를 이펙트애니메이션후 결과창에 보여주도록 등록
                InvenData invenItem = Singleton<WorldData>.Instance.m_playerData.GetInvenItemByDataIndex(itemDBIndex);
                if (invenItem != null)
                {
                    invenItem.TableIndex = ItemIndex;
                    invenItem.Percentage = 0.0f;
                    invenItem.Strengthen = (byte)WORLD_DEFINE.ITEM_STRENGTHEN.MIN;
                    invenItem.itemData = resultItem;
                }

                // The active window decides the refresh and is kept in Evolution_StoreUI, so it
                // can be hidden once the result view opens.
                if (FunctionInventory._FunctionInventory.InventoryUI.activeInHierarchy)
                {
                    Evolution_StoreUI = FunctionInventory._FunctionInventory.InventoryUI;
                    InventoryOfAll();
                }
                else if (UIManager.UI.UI_ItemEquipView.IsActive())
                {
                    Evolution_StoreUI = UIManager.UI.UI_ItemEquipView.gameObject;
                    // For an equipped item, "char" points the current job's equip slot at the data
                    // index; any other value is parsed as a pet data index, and int.Parse throws
                    // when it is not numeric.
                    if (m_position != "0")
                    {
                        CharJobData jobData = Singleton<WorldData>.Instance.m_playerData.m_charData.GetCurJobData();
                        ItemInfo _ItemInfo = new ItemInfo();
                        _ItemInfo.ITEM_DB = temp["upgrade_info"]["DataIndex"].AsInt;
                        _ItemInfo.ITEM_INDEX = resultItem.index;
                        _ItemInfo.ITEM_Name = resultItem.name;
                        _ItemInfo.ITEM_STR = 0;

                        string ChangeChildName = string.Empty;
                        WORLD_DEFINE.ITEM_EQUIP_TYPE equipType = WORLD_DEFINE.ITEM_EQUIP_TYPE.MAX;

                        // EVPosition 0, 1 and 2 choose the weapon, armor or gem child and equip
                        // type; any other value leaves the child name empty and the type at MAX.
                        switch (EVPosition)
                        {
                            case 0:
                                ChangeChildName = "WeaponIcon";
                                equipType = WORLD_DEFINE.ITEM_EQUIP_TYPE.WEAPON;
                                break;
                            case 1:
                                ChangeChildName = "ArmorIcon";
                                equipType = WORLD_DEFINE.ITEM_EQUIP_TYPE.ARMOR;
                                break;
                            case 2:
                                ChangeChildName = "Gem";
                                equipType = WORLD_DEFINE.ITEM_EQUIP_TYPE.GEM;
                                break;
                            default:
                                GameDebug.Log("인벤토리아이템 승급.");
                                break;
                        }

                        if (m_position == "char")
                        {
                            jobData.AddItemDBIndex(equipType, _ItemInfo.ITEM_DB);
                        }
                        else
                        {
                            PetItem pt = Singleton<WorldData>.Instance.m_playerData.GetPetByDataIndex(int.Parse(m_position));
                            pt.AddItemDBIndex(equipType, _ItemInfo.ITEM_DB);
                        }

                        // Refreshes that equip-view slot in place (icon at level 0, info, data
                        // index, name) and rewires its button to AlreadyEquippedItemStrengthen on
                        // the main inventory button, so the next press opens strengthening for the
                        // new item.
                        Transform refTransform = UIManager.UI.UI_ItemEquipView.transform.FindChild("BGINFO");
                        refTransform.FindChild(ChangeChildName).FindChild("Slot").GetComponent<EventSlot>().setSlotData(resultItem, 1 , 0, .75f, true); //아이템 아이콘을 받아 온다.
                        refTransform.FindChild(ChangeChildName).GetComponent<GetItemInfo>().ITEMINFO = _ItemInfo;
                        refTransform.FindChild(ChangeChildName).GetComponent<InvenItemData>().ItemIndex = _ItemInfo.ITEM_DB;
                        UIManager.SetItemValueColor(resultItem.value, refTransform.FindChild(ChangeChildName + "/Name").GetComponent<UILabel>(), resultItem.name);
                        refTransform.FindChild(ChangeChildName + "/Btn/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetTextValue("code.8");
                        refTransform.FindChild(ChangeChildName + "/Btn").GetComponent<UIButtonMessage>().target = UIManager.UI.Main_InvenButton.gameObject;
                        refTransform.FindChild(ChangeChildName + "/Btn").GetComponent<UIButtonMessage>().functionName = "AlreadyEquippedItemStrengthen";
                    }
                    else
                    {
                        // When the evolved item is not equipped, the equip view's item list is
                        // rebuilt instead.
                        UIManager.UI.UI_ItemEquipInven.SetEquipItemList();
                    }
                }

                StrengthenIndex = 0;
                BackgroundManager.m_ableBackButton = false;
                EventQuest.b_nearQuest = true;
                EventQuest.instance.RegisterCompleteQuest(temp, true);

                // Exit_EvolutionItem is passed as the result view's callback; the shared
                // background and the stored window are hidden while the result view is up.
                UIManager.UI.UI_ItemGachaInfoView.ShowItemGacha(resultItem.index,1, Exit_EvolutionItem, null);
                BackgroundManager.instance.BackUI.SetActive(false);
                Evolution_StoreUI.SetActive(false);
            }
            else
            {
                MsgBox.showBugMsg(responseData.url, responseData.responseCode);
            }
        }
    }

    /// <summary>
    /// Callback from the evolution result view; it sets EventQuest.b_nearQuest unless the block
    /// panel is active.
    /// </summary>
    public void Exit_EvolutionItem()
    {
        if (!BlockPannel.instance.panel.gameObject.activeSelf)
        {
            EventQuest.b_nearQuest = true;
        }
    }

    /// <summary>
    /// Opens the crafting window only when the village level reaches LIMIT_LEVEL_MAKE_ITEM;
    /// otherwise it shows a message with that level filled in. The list is scrolled back to the top
    /// on open.
    /// </summary>
    public void OnItemMake()         // 아이템생산
    {
        //제작공방레벨제한;
        if(!Singleton<WorldData>.Instance.m_playerData.AboveVillageLevel(LIMIT_LEVEL_MAKE_ITEM))
        {
            string mes = string.Format(LanguageManager.Instance.GetTextValue("code.292"), LIMIT_LEVEL_MAKE_ITEM);
            MsgBox.show(mes);
            return;
        }

        m_uiinfo = setData(ItemMakeUI, Define.Define.layer_WINDOW, LanguageManager.Instance.GetTextValue("code.17"), gameObject, "closeMakeUI", true);
        BackgroundManager.SetdicBS(m_uiinfo, false, true);
		ItemMakeUI.transform.FindChild("MakeList").GetComponent<UIScrollView>().ResetPosition();
    }

    /// <summary>
    /// Close handler registered with the crafting window.
    /// </summary>
    void closeMakeUI()
    {
        ItemMakeUI.SetActive(false);
        BackgroundManager.RemoveDicBS();
    }
	
	/// <summary>
	/// Opens the single-item sell popup for the selected item, or shows a message when nothing is
	/// selected. The popup is filled from the first list entry with the same table index. overLap
	/// type A shows the single view, type B shows the multi view with amount 1, and any other type
	/// returns without opening.
	/// </summary>
	void OnItemSell (){//아이템 판매 버튼 클릭

        if (ClickInvenIndex != 0)
        {
            InvenData item = Singleton<WorldData>.Instance.m_playerData.GetInvenItemByDataIndex(ClickInvenIndex);

            //하드코딩
            ItemData idata = Singleton<XMLSingleton>.Instance.FindItemList(item.TableIndex);
            List<InvenData> InvenList = Singleton<WorldData>.Instance.m_playerData.GetItemList();
			
			for(int i =0 ; i < InvenList.Count; i++)
			{
				InvenData InvenData = InvenList[i];
				if(InvenData.TableIndex == item.TableIndex)
				{
                    if(idata.overLap == (byte)WORLD_DEFINE.ITEM_TYPE.A)
                    {
                        UIManager.UI.UI_ItemSellView.transform.FindChild("BG_Solo").gameObject.SetActive(true);
                        UIManager.UI.UI_ItemSellView.transform.FindChild("BG_Muti").gameObject.SetActive(false);
                    }
                    else if(idata.overLap == (byte)WORLD_DEFINE.ITEM_TYPE.B)
                    {
                        UIManager.UI.UI_ItemSellView.transform.FindChild("BG_Solo").gameObject.SetActive(false);
                        UIManager.UI.UI_ItemSellView.transform.FindChild("BG_Muti").gameObject.SetActive(true);
                        UIManager.UI.UI_ItemSellView.transform.FindChild("BG_Muti/BG_Amount/Amount").GetComponent<UILabel>().text = "1";
                    }
                   else
                    {
                        return;
                    }
                    SELLAMOUNT = 1;
					UIManager.UI.UI_ItemSellView.transform.FindChild("ItemInfo/Slot").GetComponent<EventSlot>().setSlotData( InvenData, 1f, true );

                    UIManager.SetItemValueColor(InvenData.itemData.value, UIManager.UI.UI_ItemSellView.transform.FindChild("Name").GetComponent<UILabel>(), InvenData.itemData.name);
                    
					
					// The price shown on open is for one unit, matching SELLAMOUNT 1.
					UIManager.UI.UI_ItemSellView.transform.FindChild("SellPrice").GetComponent<UILabel>().text 
                        = string.Format(LanguageManager.Instance.GetTextValue("code.18"), UtilLabel.GoodsLabel(idata.sellMoney));

                    m_uiinfo = setData(UIManager.UI.UI_ItemSellView, Define.Define.layer_WINDOW, string.Empty, gameObject, "ExitSelling", true);
                    BackgroundManager.SetdicBS(m_uiinfo, false, false);
					break;
				}
			}
		}else{
            string Mess = LanguageManager.Instance.GetTextValue("code.352");
            MsgBox.show(Mess);
		}
    }

    /// <summary>
    /// Raises the amount by one up to the stack's Amount and shows sellMoney × amount, for example
    /// 150 × 3 = 450.
    /// </summary>
    public void IncreaseSellItem()
    {
        InvenData item = Singleton<WorldData>.Instance.m_playerData.GetInvenItemByDataIndex(ClickInvenIndex);
        if (SELLAMOUNT < item.Amount)
        {
            ItemData data = Singleton<XMLSingleton>.Instance.FindItemList(item.TableIndex);
            SELLAMOUNT++;
            UIManager.UI.UI_ItemSellView.transform.FindChild("BG_Muti/BG_Amount/Amount").GetComponent<UILabel>().text = string.Format("{0}", SELLAMOUNT);
            int sellGold = data.sellMoney * SELLAMOUNT;
            UIManager.UI.UI_ItemSellView.transform.FindChild("SellPrice").GetComponent<UILabel>().text = string.Format(LanguageManager.Instance.GetTextValue("code.18"), sellGold);
        }
    }

    /// <summary>
    /// Jumps straight to the whole stack, for example 12 units at 150 each gives 1800.
    /// </summary>
    public void IncreaseSellItemAll()
    {
        InvenData item = Singleton<WorldData>.Instance.m_playerData.GetInvenItemByDataIndex(ClickInvenIndex);
        if (SELLAMOUNT < item.Amount)
        {
            ItemData data = Singleton<XMLSingleton>.Instance.FindItemList(item.TableIndex);
            SELLAMOUNT = item.Amount;
            UIManager.UI.UI_ItemSellView.transform.FindChild("BG_Muti/BG_Amount/Amount").GetComponent<UILabel>().text = string.Format("{0}", SELLAMOUNT);
            int sellGold = data.sellMoney * SELLAMOUNT;
            UIManager.UI.UI_ItemSellView.transform.FindChild("SellPrice").GetComponent<UILabel>().text = string.Format(LanguageManager.Instance.GetTextValue("code.18"), sellGold);
        }
    }

    /// <summary>
    /// Lowers the amount by one, never below 1, and reprices.
    /// </summary>
    public void DecreaseSellItem()
    {
        InvenData item = Singleton<WorldData>.Instance.m_playerData.GetInvenItemByDataIndex(ClickInvenIndex);
        if (SELLAMOUNT > 1)
        {
            ItemData data = Singleton<XMLSingleton>.Instance.FindItemList(item.TableIndex);
            SELLAMOUNT--;
            UIManager.UI.UI_ItemSellView.transform.FindChild("BG_Muti/BG_Amount/Amount").GetComponent<UILabel>().text = string.Format("{0}", SELLAMOUNT);
            int sellGold = data.sellMoney * SELLAMOUNT;
            UIManager.UI.UI_ItemSellView.transform.FindChild("SellPrice").GetComponent<UILabel>().text = string.Format(LanguageManager.Instance.GetTextValue("code.18"), sellGold);
        }
    }

    /// <summary>
    /// Resets the amount to 1 and shows the single-unit price.
    /// </summary>
    public void DecreaseSellItemAll()
    {
        InvenData item = Singleton<WorldData>.Instance.m_playerData.GetInvenItemByDataIndex(ClickInvenIndex);
        if (SELLAMOUNT > 1)
        {
            ItemData data = Singleton<XMLSingleton>.Instance.FindItemList(item.TableIndex);
            SELLAMOUNT = 1;
            UIManager.UI.UI_ItemSellView.transform.FindChild("BG_Muti/BG_Amount/Amount").GetComponent<UILabel>().text = string.Format("{0}", SELLAMOUNT);
            int sellGold = data.sellMoney * SELLAMOUNT;
            UIManager.UI.UI_ItemSellView.transform.FindChild("SellPrice").GetComponent<UILabel>().text = string.Format(LanguageManager.Instance.GetTextValue("code.18"), sellGold);
        }
    }

    /// <summary>
    /// Confirm target of the sell popup; it starts the request for ClickInvenIndex and SELLAMOUNT.
    /// </summary>
    void ItemSelling()
    {
        StartCoroutine(ItemSellingAPI());
    }

    /// <summary>
    /// Closes the sell popup unless the block panel is up; this is the close handler registered
    /// when the popup opens.
    /// </summary>
    public void ExitSelling()
    {
        if (!BlockPannel.instance.panel.gameObject.activeSelf)
        {
            UIManager.UI.UI_ItemSellView.SetActive(false);
            BackgroundManager.RemoveDicBS();
        }
    }

    /// <summary>
    /// Posts data_index and amount. On code 100 it closes the popup, takes gold from the server,
    /// removes SELLAMOUNT units locally, clears the selection and redraws the current tab, which
    /// selects the first slot again. Other codes show a generic failure message, and nothing
    /// happens when isOK is false.
    /// </summary>
    IEnumerator ItemSellingAPI()
    {
        if (!Caching.ready)
            yield return null;

        WWWForm form = new WWWForm();
        form.AddField("data_index", ClickInvenIndex); 
        form.AddField("amount", SELLAMOUNT);
       
		ResponseData responseData = new ResponseData();
        yield return StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.ITEM_SELLING, responseData, form, false));
        int err = responseData.responseCode;
		
        if (responseData.isOK == true)
        {
            if (err == 100)
            {
                UIManager.UI.UI_ItemSellView.SetActive(false);
                BackgroundManager.RemoveDicBS();

                Singleton<WorldData>.Instance.m_playerData.Gold = responseData.node["extra_info"]["GarmunMoney"].AsInt;

                BackgroundManager.CHANGE = true;
                
                Singleton<WorldData>.Instance.m_playerData.SetRemoveItem(ClickInvenIndex,SELLAMOUNT);
                
                ClickInvenIndex = 0;
                switch (_ItemInventoryTap)
                {
                    case ItemInventoryTap.Tap_All:
                        InventoryOfAll();
                        break;
                    case ItemInventoryTap.Tap_Equip:
                        InventoryOfEquip();
                        break;
                    case ItemInventoryTap.Tap_Material:
                        InventoryOfNormal();
                        break;
                }
            }
            else
            {
                string Mess = LanguageManager.Instance.GetTextValue("code.19");
                MsgBox.show(Mess);
            }
        }
    }

    /// <summary>
    /// Enters batch-sell mode: the sell tool is reset and shown, the highlight hidden, and
    /// BatchList starts empty. b_Batch is set last, after Init_Sell has run.
    /// </summary>
    void BatchSell()
    {
        Init_Sell();
        obj_ClickLine.SetActive(false);
        UIManager.ChangeBtnColor(InventoryUI.transform.FindChild("Btn_BatchSell/Sprite").GetComponent<UISprite>(), InventoryUI.transform.FindChild("Btn_BatchSell/Label").GetComponent<UILabel>(), true);
        BatchList = new ArrayList();
        BatchList.Clear();
        b_Batch = true;
    }

    /// <summary>
    /// Leaves batch mode. b_Batch is cleared before Init because Init returns at once in batch
    /// mode; the redraw then auto-selects normally. It is also the close handler registered by
    /// RequestItemSell, so dismissing that confirmation leaves batch mode too.
    /// </summary>
    void BatchSellCancel()
    {
        b_Batch = false;
        Init();
        switch (_ItemInventoryTap)
        {
            case ItemInventoryTap.Tap_All:
                InventoryOfAll();
                break;
            case ItemInventoryTap.Tap_Equip:
                InventoryOfEquip();
                break;
            case ItemInventoryTap.Tap_Material:
                InventoryOfNormal();
                break;
        }
    }

    /// <summary>
    /// Rebuilds the batch view from BatchList. It hides free checkmarks, gives entry i to
    /// SellingCheck[i] under the slot that shows it, fills preview i and adds its sellMoney to
    /// sellPrice, then clears previews up to index 5 and writes the totals. For example, two items
    /// worth 100 and 250 show "2/6" and 350. If an entry is no longer in the player data, it
    /// returns before the totals are written.
    /// </summary>
    void BatchIconSetting()
    {

        sellPrice = 0;
        foreach (GameObject selling in SellingCheck)
        {
            if (selling.GetComponent<SellingData>().SellingIndex == 0)
            {
                selling.SetActive(false);
            }
        }

        if (BatchList != null)
        {
            for (int i = 0; i < BatchList.Count; i++)
            {
                SellingCheck[i].GetComponent<SellingData>().SellingIndex = (int)BatchList[i];
                if (getSlot((int)BatchList[i]) != null)
                {
                    SellingCheck[i].transform.parent = getSlot((int)BatchList[i]).transform;
                    SellingCheck[i].transform.localPosition = new Vector3(0f, 0f, 0f);
                    SellingCheck[i].SetActive(true);
                }
                else SellingCheck[i].SetActive(false);

                if (Singleton<WorldData>.Instance.m_playerData.GetInvenItemByDataIndex((int)BatchList[i]) == null)
                    return;

                InvenData temp = Singleton<WorldData>.Instance.m_playerData.GetInvenItemByDataIndex((int)BatchList[i]);
                SellingObj[i].transform.FindChild("Slot").GetComponent<EventSlot>().setSlotData(temp.itemData, 1, (int)temp.Strengthen, 1f, true ); //아이템 아이콘을 받아 온다.
                sellPrice += temp.itemData.sellMoney;
            }
            for (int i = BatchList.Count; i < 6; i++)
            {
                SellingObj[i].transform.FindChild("Slot").GetComponent<EventSlot>().ResetUI();
                SellingCheck[i].SetActive(false);
            }
            SelectItemSellUI.transform.FindChild("TotalPrice/count").GetComponent<UILabel>().text = string.Format("{0}/6", BatchList.Count);
            SelectItemSellUI.transform.FindChild("TotalPrice/value").GetComponent<UILabel>().text = string.Format("{0}G",UtilLabel.GoodsLabel(sellPrice));
        }
    }

    /// <summary>
    /// Opens the batch-sell confirmation only when something is picked, with its sell button wired
    /// to OnBatchSell on this object and the total from the last BatchIconSetting.
    /// </summary>
    void RequestItemSell()
    {
        if(BatchList.Count > 0)
        {
            RequestSellItemUI.transform.FindChild("Btn_Sell").GetComponent<UIButtonMessage>().target = this.gameObject;
            RequestSellItemUI.transform.FindChild("Btn_Sell").GetComponent<UIButtonMessage>().functionName = "OnBatchSell";
            RequestSellItemUI.transform.FindChild("BG3/value").GetComponent<UILabel>().text = string.Format(LanguageManager.Instance.GetTextValue("code.18"), UtilLabel.GoodsLabel(sellPrice));
            
            m_uiinfo = setData(RequestSellItemUI, Define.Define.layer_WINDOW, string.Empty, gameObject, "BatchSellCancel", true);
            BackgroundManager.SetdicBS(m_uiinfo, false, false);
        }
    }

    /// <summary>
    /// Closes the batch confirmation unless the block panel is up.
    /// </summary>
    public void RequestItemSellCancel()
    {
        if (!BlockPannel.instance.panel.gameObject.activeSelf)
        {
            RequestSellItemUI.SetActive(false);
            BackgroundManager.RemoveDicBS();
        }
    }

    /// <summary>
    /// StartCoroutine runs BatchItemSellingAPI up to its first yield, so the form is built from
    /// BatchList before Init_Sell resets the previews. BatchList itself is cleared only after the
    /// server accepts the sale.
    /// </summary>
    void OnBatchSell()
    {
        StartCoroutine(BatchItemSellingAPI(BatchList));
        RequestSellItemUI.SetActive(false);
        BackgroundManager.RemoveDicBS();
        Init_Sell();
    }
	
    /// <summary>
    /// Sends every picked data index as a repeated "data_index[]" field. On code 100 it removes
    /// each item locally with a count of 1, takes gold, diamonds and hearts from the server,
    /// empties BatchList and redraws the current tab; b_Batch stays set, so the redraw ends in
    /// BatchIconSetting.
    /// </summary>
    IEnumerator BatchItemSellingAPI(ArrayList arr)
    {
        if (!Caching.ready)
            yield return null;

        WWWForm form = new WWWForm();
        for(int i =0;i<BatchList.Count;i++)
            form.AddField("data_index[]", (int)BatchList[i]);

        ResponseData responseData = new ResponseData();
        yield return StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.ITEM_SELLINGARRAY, responseData, form, false));
		
        var temp = responseData.node;
        int err = responseData.responseCode;

        if (responseData.isOK == true)
        {
            if (err == 100)
            {
                UIManager.UI.UI_ItemSellView.SetActive(false);
				
                for(int i =0;i<BatchList.Count;i++)
                {
                    Singleton<WorldData>.Instance.m_playerData.SetRemoveItem((int)BatchList[i],1);
                }
				
                Singleton<WorldData>.Instance.m_playerData.Gold = temp["extra_info"]["GarmunMoney"].AsInt;
                Singleton<WorldData>.Instance.m_playerData.Diamond = temp["extra_info"]["Diamond"].AsInt;
                Singleton<WorldData>.Instance.m_playerData.Heart = temp["extra_info"]["Love"].AsInt;
                BackgroundManager.CHANGE = true;
                BatchList.Clear();
                switch (_ItemInventoryTap)
                {
                    case ItemInventoryTap.Tap_All:
                        InventoryOfAll();
                        break;
                    case ItemInventoryTap.Tap_Equip:
                        InventoryOfEquip();
                        break;
                    case ItemInventoryTap.Tap_Material:
                        InventoryOfNormal();
                        break;
                }
            }
            else
            {
                string Mess = LanguageManager.Instance.GetTextValue("code.19");
                MsgBox.show(Mess);
            }
        }
    }
	/// <summary>
	/// 빈 아이템 정보
	/// </summary>
	public void ItemInfoClean()
	{
		// Only the icon and the name are reset here; the option and tip labels are blanked by Init
		// or InitText.
		ItemToolUI.transform.FindChild("ItemInfo/Slot").GetComponent<EventSlot>().ResetUI();
		ItemToolUI.transform.FindChild("Name").GetComponent<UILabel>().text = string.Empty;
	}
	
	/// <summary>
	/// Clears both the detail selection and the strengthen target, so the tool buttons have no item
	/// to act on until the next click.
	/// </summary>
	public void InItIndex() {
		ClickInvenIndex = 0;
		StrengthenIndex = 0;
	}

    /// <summary>
    /// Slot extension requires clearing the stage indexed by LIMIT_STAGE_SLOT_EXTEND (the message
    /// names that stage's map) and stops at 150 slots. Otherwise it records the inventory as the
    /// slot type in Global.Slot_Division and opens the shared extension popup.
    /// </summary>
    void RequestSlotExtend()
    {
        if (Singleton<WorldData>.Instance.m_playerData.LastClearDunIndex < LIMIT_STAGE_SLOT_EXTEND)
        {
            string mes = string.Format(LanguageManager.Instance.GetTextValue("code.291"),Singleton<XMLSingleton>.Instance.FindWorldMapData(LIMIT_STAGE_SLOT_EXTEND).MLT_Name);
            MsgBox.show(mes);
            return;
        }
        if(Singleton<WorldData>.Instance.m_playerData.m_itemInvenData.SlotCount >= 150)
        {
            string mes = LanguageManager.Instance.GetTextValue("code.393");
            MsgBox.show(mes);
        }
        else
        {
            Global.Slot_Division = (int)UnlockSlotCheckPopup.INVENTORY;
            UIManager.ExtendSlotCheckPopup(Global.Slot_Division);
        }
    }
}
