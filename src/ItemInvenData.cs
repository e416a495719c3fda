/*
 * Keeps the player's item inventory as a list of InvenData entries, filled from a server response
 * or changed by single adds and removals. Entries are found by linear search, either by DataIndex
 * or by the table index held in itemData. Stackable items (overLap equal to 1) merge into the
 * entry that shares their table index. SetItemCount, SetRemoveItem and SetSoulStoneCount all
 * change amounts through those lookups. Init must run first, since the list is null until then and
 * only the two lookups guard against that.
 */
using System.Collections.Generic;
using SimpleJSON;
using GameUtils;

public class ItemInvenData
{
    /// <summary>
    /// Null until Init runs; GetItemList hands out this same list, so changes made through it show
    /// up here.
    /// </summary>
    private List<InvenData> m_invenItemList;
    private int m_slotCount;

    public int SlotCount
    {
        get { return m_slotCount; }
        set { m_slotCount = value; }
    }

    public void Init()
    {
        m_invenItemList = new List<InvenData>();
    }

    public List<InvenData> GetItemList()
    {
        return m_invenItemList;
    }

    public void ClearItemList()
    {
        m_invenItemList.Clear();
    }

    /// <summary>
    /// Returns the first entry whose DataIndex matches, or null when none matches or Init has not
    /// run.
    /// </summary>
    public InvenData GetInvenItemByDataIndex(int itemDataIndex)
    {
        if (m_invenItemList == null)
            return null;

        for (int i = 0; i < m_invenItemList.Count; i++)
        {
            if (m_invenItemList[i].DataIndex.Equals(itemDataIndex))
            {
                return m_invenItemList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Matches on itemData.index, the table index, and returns the first hit; the argument is cast
    /// to short first, so values outside the short range wrap before comparing.
    /// </summary>
    public InvenData GetInvenItemByXmlIndex(int itemIndex)
    {
        if (m_invenItemList == null)
            return null;

        for (int i = 0; i < m_invenItemList.Count; i++)
        {
            if (m_invenItemList[i].itemData.index.Equals((short)itemIndex))
            {
                return m_invenItemList[i];
            }
        }
        return null;
    }

    public void SetSoulStoneCount(int jobIndex, int count)
    {
        SetSoulStoneCount((Define.JobClass)jobIndex, count);
    }

    public void SetSoulStoneCount(Define.JobClass jobClass, int count)
    {
        // The soul stone table index is 5200 plus the job class value, e.g. a job class of value 3
        // looks up 5203.
        int itemIndex = 5200 + (int)jobClass;
        InvenData invenData = GetInvenItemByXmlIndex(itemIndex);
        // Only an entry already in the list is updated; with none present the call does nothing,
        // so no soul stone entry is created here.
        if (invenData != null)
        {
            SetItemCount(invenData.DataIndex, invenData.TableIndex, count);
        }
    }

    public int GetSoulStoneCount(int jobIndex)
    {
        return GetSoulStoneCount((Define.JobClass)jobIndex);
    }

    public int GetSoulStoneCount(Define.JobClass jobClass)
    {
        int itemIndex = 5200 + (int)jobClass;
        InvenData invenData = GetInvenItemByXmlIndex(itemIndex);
        // A missing entry reads as zero.
        return (invenData == null ? 0 : invenData.Amount);
    }

    public bool FindExistItem(int idx)
    {
        if (GetInvenItemByXmlIndex(idx) != null)
        {
            return true;
        }

        return false;
    }

    public bool IsFull()
    {
        // Compares only unequipped items against SlotCount, so equipped items never count toward
        // fullness.
        return GetInvenItemCount() >= SlotCount;
    }

    public int GetInvenItemCount()
    {
        int itemCnt = 0;
        for (int i = 0; i < m_invenItemList.Count; i++)
        {
            // Only entries whose ItemPos is NONE are counted.
            if (m_invenItemList[i].ItemPos.Equals(WORLD_DEFINE.ITEM_EQUIP_POS.NONE))
            {
                ++itemCnt;
            }
        }

        return itemCnt;
    }

    public void SetInvenItemData(ResponseData r)
    {
        int retval = r.responseCode;
        // Nothing happens when isOK is false; when it is true, code 100 rebuilds the list and any
        // other code goes to MsgBox.showBugMsg.
        if (r.isOK)
        {
            switch (retval)
            {
                case 100:
                    {
                        JSONNode node = r.node;

                        // Cleared first so the response replaces the list entirely rather than
                        // adding to it.
                        m_invenItemList.Clear();

                        for (int i = 0; i < node.Count; ++i)
                        {
                            InvenData invenData = new InvenData();
                            invenData.DataIndex = node[i]["DataIndex"].AsInt;
                            invenData.TableIndex = node[i]["ItemIndex"].AsInt;
                            invenData.Amount = node[i]["Amount"].AsInt;
                            invenData.ItemPos = (WORLD_DEFINE.ITEM_EQUIP_POS)node[i]["EquippedPos"].AsInt;
                            invenData.Strengthen = node[i]["Strengthening"].AsByte;
                            invenData.Percentage = node[i]["percentage"].AsFloat;
                            // itemData comes from the XML table by TableIndex; a null result makes
                            // AddInvenItem drop the entry.
                            invenData.itemData = Singleton<XMLSingleton>.Instance.FindItemList(invenData.TableIndex);

                            AddInvenItem(invenData);
                        }
                    }
                    break;

                default:
                    MsgBox.showBugMsg(r.url, r.responseCode);
                    break;
            }
        }
    }

    public void AddInvenItem(InvenData data)
    {
        // Rejects entries with a DataIndex of zero or less or with no table data, logging and
        // returning without change.
        if (data.DataIndex <= 0 || data.itemData == null)
        {
            GameDebug.Log("Is invalid item info! (dataIndex : " + data.DataIndex + ")");
            return;
        }
        else if (data.itemData != null && data.itemData.index <= 0)
        {
            GameDebug.Log("Is invalid item info! (xmlIndex : " + data.itemData.index + ")");
            return;
        }

        InvenData invenData = GetInvenItemByXmlIndex(data.itemData.index);
        // A stackable entry with the same table index absorbs the new amount and the passed object
        // is discarded, e.g. 5 held plus 3 added leaves one entry of 8 that keeps the old
        // DataIndex.
        if (invenData != null && invenData.itemData.overLap.Equals(1))
        {
            invenData.Amount = invenData.Amount + data.Amount;
        }
        else
        {
            m_invenItemList.Add(data);
        }
    }

    public void AddInvenItem(int DataIndex, int ItemIndex, int Amount = 1)
    {
        // Goes through the same validation, so the add is rejected if the constructed entry has no
        // itemData.
        InvenData invenData = new InvenData(DataIndex, ItemIndex, Amount, 0);
        AddInvenItem(invenData);
    }

    /// <summary>
    /// Returns the amount left: 0 removes the entry, a positive value is stored, and a negative
    /// value is only logged while the amount stays as it was; -1 is returned when no entry has that
    /// DataIndex. E.g. 5 held minus 2 returns 3.
    /// </summary>
    public int SetRemoveItem(int DataIndex, int RemoveCount = 1)
    {
        for (int i = 0; i < m_invenItemList.Count; i++)
        {
            InvenData iteminfo = m_invenItemList[i];
            if (iteminfo.DataIndex.Equals(DataIndex))
            {
                int tCount = iteminfo.Amount - RemoveCount;

                if (tCount.Equals(0))
                {
                    m_invenItemList.Remove(iteminfo);
                }
                else if (tCount < 0)
                {
                    GameDebug.Log("ERROR Message : Item Count < 0");
                }
                else
                {
                    iteminfo.Amount = tCount;
                }

                return tCount;
            }
        }

        return -1;
    }

    /// <summary>
    /// Sets an absolute amount: a positive Count adds a new entry (using XmlIndex) or overwrites
    /// the old amount, while zero or less removes the entry by subtracting its whole amount, so the
    /// remainder is 0.
    /// </summary>
    public void SetItemCount(int DataIndex, int XmlIndex, int Count)
    {
        InvenData itemData = this.GetInvenItemByDataIndex(DataIndex);
        if (Count > 0)
        {
            if (itemData == null)
            {
                AddInvenItem(DataIndex, XmlIndex, Count);
            }
            else
            {
                itemData.Amount = Count;
            }
        }
        else
        {
            if (itemData != null)
                SetRemoveItem(DataIndex, itemData.Amount);
        }
    }
}
