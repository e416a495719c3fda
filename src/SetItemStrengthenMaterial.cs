/*
 * Lists inventory items that can serve as strengthening material for the item at
 * FunctionInventory.StrengthenIndex. A candidate must be the same kind, not the item itself, and
 * not equipped. Awake builds rows of six slots from a prefab. Each OnEnable rebuilds the candidate
 * list and fills the slots. StrItemSetting sorts that list and writes it into the slots, and
 * ReverseOfSort re-sorts it when the sort popup changes. Slots are found by the path
 * ItemSlot{row}/OneInven_{1..6}, where a list index n maps to row n / 6 and child n % 6 + 1.
 */
using UnityEngine;
using SmartLocalization;

public class SetItemStrengthenMaterial : MonoBehaviour
{

    /// <summary>
    /// Set in Start and cleared in OnDestroy, so it is null before Start runs.
    /// </summary>
    public static SetItemStrengthenMaterial _SetItem;
    /// <summary>
    /// Stays false until a candidate list has been built; ReverseOfSort ignores popup changes until
    /// then.
    /// </summary>
    private bool b_Ready;
    /// <summary>
    /// True means descending by value: the list is sorted ascending and then reversed.
    /// </summary>
    private bool b_Reverse = true;

    public UILabel ItemNum;
    public GameObject C_Line;
    public GameObject Extend_StrengthenItem;
    public System.Collections.Generic.List<InvenData> list_str = new System.Collections.Generic.List<InvenData>();
    public System.Collections.Generic.List<GameObject> list_Slot = new System.Collections.Generic.List<GameObject>();
    /// <summary>
    /// Keeps the rows from being created twice if CreateItemSlot is called again.
    /// </summary>
    private bool isCreateSlot;
    void Start()
    {
        _SetItem = this;
    }


    /// <summary>
    /// Awake runs before OnEnable, so the rows exist when OnEnable first fills them.
    /// </summary>
    private void Awake()
    {
        CreateItemSlot(Singleton<WorldData>.Instance.m_playerData.m_itemInvenData.SlotCount);
    }

    void OnDestroy()
    {
        _SetItem = null;
    }

    private void OnEnable()
    {
        // Each enable rebuilds the list, so inventory changes made while the panel was hidden show
        // up.
        FunctionInventory.MaterialIndex = 0;
        SetItemStrengthenAPI();
    }
    public void CreateItemSlot(int SlotNum)
    {
        if (isCreateSlot == true)
        {
            return;
        }
        // Reparents C_Line out of this object so it is no longer one of the children here.
        C_Line.transform.parent = transform.parent.transform;
        // Rows are SlotNum / 6 rounded up: 20 slots gives 3 rows with a remainder of 2, so 4 rows
        // named ItemSlot0 to ItemSlot3.
        int nIndex = SlotNum / 6;
        if (SlotNum % 6 != 0)
        {
            nIndex++;
        }
        for (int nCnt = 0; nCnt < nIndex; nCnt++)
        {
            // Later lookups expect each row to have children OneInven_1 to OneInven_6, each with
            // InvenItemData and a Slot child holding an EventSlot.
            GameObject Extend_Item = Instantiate(Extend_StrengthenItem) as GameObject;
            Extend_Item.transform.parent = transform;
            Extend_Item.name = string.Format("ItemSlot{0}", nCnt);
            Extend_Item.transform.localPosition = Vector3.zero;
            Extend_Item.transform.localScale = Vector3.one;
            Extend_Item.SetActive(true);
        }

        isCreateSlot = true;

    }
    public void SetItemStrengthenAPI()
    {
        InvenData StrItem = Singleton<WorldData>.Instance.m_playerData.GetInvenItemByDataIndex(FunctionInventory.StrengthenIndex);
        // Without a target item it returns early and leaves the previous list and slots as they
        // were.
        if (StrItem == null)
        {
            return;
        }
        list_str.Clear();
        list_Slot.Clear();

        int Idx = StrItem.itemData.kind;
        System.Collections.Generic.List<InvenData> invenList = Singleton<WorldData>.Instance.m_playerData.GetItemList();

        for (int nINum = 0; nINum < invenList.Count; nINum++)
        {
            InvenData invendata = invenList[nINum];
            if (invendata.itemData.kind == Idx)//같은종류만
            {
                if (StrItem.DataIndex != invendata.DataIndex)//자기자신제외
                {
                    if (invendata.ItemPos.Equals(WORLD_DEFINE.ITEM_EQUIP_POS.NONE))//인벤에있는아이템
                    {
                        list_str.Add(invendata);//추가
                    }
                }
            }
        }//end 강화 아이템 확인

        // Enabling the UIGrid lets it lay the rows out again after slots change.
        transform.GetComponent<UIGrid>().enabled = true;
        C_Line.SetActive(false);

        int MaxInvenNum = list_str.Count;
        int SlotNum = Singleton<WorldData>.Instance.m_playerData.m_itemInvenData.SlotCount;
        // Only the first SlotCount candidates get slots, but the counter below uses the uncapped
        // count, so 25 candidates with 20 slots reads 25 / 20.
        if (MaxInvenNum > SlotNum)
        {
            Debug.LogError("Over MaxSlot");
            MaxInvenNum = SlotNum;
        }


        // With no candidates, every slot is hidden and its ItemIndex is cleared; rows that do not
        // exist are skipped.
        if (MaxInvenNum == 0)
        {
            //강화 아이템이 없습니다
            for (int nCnt = MaxInvenNum; nCnt < SlotNum; nCnt++)
            {
                // Index 7 maps to row 1, child OneInven_2.
                int nIndex = nCnt / 6;
                int nIndex2 = (nCnt % 6) + 1;
                Transform SlotTrans = transform.FindChild("ItemSlot" + nIndex + "/OneInven_" + nIndex2);
                if (SlotTrans == null)
                {
                    continue;
                }
                GameObject ItemSlot3 = SlotTrans.gameObject;
                ItemSlot3.GetComponent<InvenItemData>().ItemIndex = 0;
                ItemSlot3.SetActive(false);
            }
        }
        else
        {

            for (int nCnt = 0; nCnt < MaxInvenNum; nCnt++)
            {
                int nIndex = nCnt / 6;
                int nIndex2 = (nCnt % 6) + 1;
                // This lookup has no null check, so the rows made in CreateItemSlot must cover
                // every index below MaxInvenNum.
                Transform ItemSlot3 = transform.FindChild("ItemSlot" + nIndex + "/OneInven_" + nIndex2);
                ItemSlot3.gameObject.SetActive(true);
                ItemSlot3.GetComponent<InvenItemData>().ItemIndex = list_str[nCnt].DataIndex;
                ItemSlot3.FindChild("Slot").GetComponent<EventSlot>().setSlotData(list_str[nCnt], 1, true);
            }

            //slot확장에서 강화 아이템 수행시 갯수존재에 반해 생성해야 할 슬롯이 없어 에러발생.
            for (int nCnt = MaxInvenNum; nCnt < SlotNum; nCnt++)
            {
                int nIndex = nCnt / 6;
                int nIndex2 = (nCnt % 6) + 1;
                if (transform.FindChild("ItemSlot" + nIndex + "/OneInven_" + nIndex2) != null)
                {
                    GameObject ItemSlot3 = transform.FindChild("ItemSlot" + nIndex + "/OneInven_" + nIndex2).gameObject;
                    ItemSlot3.SetActive(false);
                }
            }
        }

        // Sorting here rewrites the slots just filled, so the final order is the sorted one.
        StrItemSetting(b_Reverse);

        ItemNum.text = string.Format("{0} / {1}", list_str.Count, SlotNum);

        b_Ready = true;

    }

    /// <summary>
    /// Returns the first slot in list_Slot whose item has a matching TableIndex, not DataIndex. A
    /// zero index logs an error and returns null.
    /// </summary>
    public GameObject getSlot(int itemIdx)
    {
        if (itemIdx == 0)
        {
            Debug.LogError("TT_ForceActValue is 0");
            return null;
        }

        foreach (GameObject obj in list_Slot)
        {
            int idx = obj.GetComponent<InvenItemData>().ItemIndex;
            InvenData data = Singleton<WorldData>.Instance.m_playerData.GetInvenItemByDataIndex(idx);
            if (data.TableIndex == itemIdx)
                return obj;
        }
        GameUtils.GameDebug.Log(list_Slot.Count + ":" + Singleton<WorldData>.Instance.m_playerData.GetInvenItemCount());
        return null;
    }
    public void ReverseOfSort()
    {
        if (b_Ready)
        {
            // Uses the position of the chosen entry in the popup's items: 0 sorts descending and 1
            // ascending, and other positions change nothing.
            int rank = UIPopupList.current.items.IndexOf(UIPopupList.current.value);
            switch (rank)
            {
                case 0:
                    b_Reverse = true;
                    StrItemSetting(b_Reverse);
                    break;
                case 1:
                    b_Reverse = false;
                    StrItemSetting(b_Reverse);
                    break;
            }
        }
    }

    private void StrItemSetting(bool flag)
    {
        transform.GetComponent<UIGrid>().enabled = true;

        // Sorts ascending by itemData.value, with ties broken by itemData.index. Values 3, 5
        // (index 1), 5 (index 2) sort as 3, 5/1, 5/2, and reversing gives 5/2, 5/1, 3, so ties
        // also flip.
        list_str.Sort((InvenData d1, InvenData d2) =>
        {
            if (d1.itemData.value == d2.itemData.value)
                return d1.itemData.index.CompareTo(d2.itemData.index);

            return d1.itemData.value.CompareTo(d2.itemData.value);

        });
        if (flag == true)
        {
            // The popup label shows text code.307 for descending and code.308 for ascending.
            FunctionInventory._FunctionInventory.ItemStrengthenUI.transform.FindChild("ListPopup/PopupList/ListLabel").GetComponent<UILabel>().text = LanguageManager.Instance.GetTextValue("code.307");

            list_str.Reverse();
        }
        else
        {
            FunctionInventory._FunctionInventory.ItemStrengthenUI.transform.FindChild("ListPopup/PopupList/ListLabel").GetComponent<UILabel>().text = LanguageManager.Instance.GetTextValue("code.308");
        }

        // Like SetItemStrengthenAPI, this caps the count at SlotCount and skips rows that were
        // never created when hiding unused slots.
        int MaxInvenNum = list_str.Count;
        int SlotNum = Singleton<WorldData>.Instance.m_playerData.m_itemInvenData.SlotCount;
        if (MaxInvenNum > SlotNum)
        {
            MaxInvenNum = SlotNum;
        }
        if (MaxInvenNum == 0)
        {
            GameUtils.GameDebug.Log("강화재료 아이템이 없습니다.");
            // Unlike SetItemStrengthenAPI, this empty case only hides slots and leaves their
            // ItemIndex values as they were.
            for (int nCnt = MaxInvenNum; nCnt < SlotNum; nCnt++)
            {
                int nIndex = nCnt / 6;
                int nIndex2 = (nCnt % 6) + 1;
                Transform SlotTrans = transform.FindChild("ItemSlot" + nIndex + "/OneInven_" + nIndex2);
                if (SlotTrans == null)
                {
                    continue;
                }
                GameObject ItemSlot3 = SlotTrans.gameObject;
                ItemSlot3.SetActive(false);
            }
        }
        else
        {

            for (int nCnt = 0; nCnt < MaxInvenNum; nCnt++)
            {
                int nIndex = nCnt / 6;
                int nIndex2 = (nCnt % 6) + 1;
                Transform ItemSlot3 = transform.FindChild("ItemSlot" + nIndex + "/OneInven_" + nIndex2);
                ItemSlot3.gameObject.SetActive(true);
                ItemSlot3.GetComponent<InvenItemData>().ItemIndex = list_str[nCnt].DataIndex;
                ItemSlot3.FindChild("Slot").GetComponent<EventSlot>().setSlotData(list_str[nCnt], 1, true);
            }
            for (int nCnt = MaxInvenNum; nCnt < SlotNum; nCnt++)
            {
                int nIndex = nCnt / 6;
                int nIndex2 = (nCnt % 6) + 1;
                Transform SlotTrans = transform.FindChild("ItemSlot" + nIndex + "/OneInven_" + nIndex2);
                if (SlotTrans == null)
                {
                    continue;
                }
                GameObject ItemSlot3 = SlotTrans.gameObject;
                ItemSlot3.SetActive(false);
            }
        }

    }



}
