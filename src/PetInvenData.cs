/*
 * Holds the player's pet list, rebuilt from a server response or changed by single adds and
 * removals. Each pet is keyed by DBIndex, and lookups are linear scans. Init must be called first
 * since the list is null until then, and only GetPetByDataIndex guards against that.
 */
using System.Collections.Generic;
using SimpleJSON;
using GameUtils;

public class PetInvenData
{
    private List<PetItem> m_petList;
    private int m_slotCount;

    public int SlotCount
    {
        get { return m_slotCount; }
        set { m_slotCount = value; }
    }

    public void Init()
    {
        m_petList = new List<PetItem>();
    }

    /// <summary>
    /// Returns the live list, so Reverse and the add and remove calls are visible to whoever holds
    /// it.
    /// </summary>
    public List<PetItem> GetPetList()
    {
        return m_petList;
    }

    public PetItem GetPetByDataIndex(int petDataIndex)
    {
        if (m_petList == null)
            return null;

        for (int i = 0; i < m_petList.Count; i++)
        {
            if (m_petList[i].DBIndex.Equals(petDataIndex))
            {
                return m_petList[i];
            }
        }
        return null;
    }

    public int GetPetCount()
    {
        return m_petList.Count;
    }

    public bool IsFull()
    {
        // Counts every pet against SlotCount, with no split between equipped and unequipped as in
        // the item inventory.
        return m_petList.Count >= SlotCount;
    }

    public void SetCreatureData(ResponseData r)
    {
        JSONNode retJson = r.node;
        int retval = r.responseCode;
        // Only code 100 on a successful response does anything; the list is cleared and rebuilt
        // from the JSON array.
        if (r.isOK)
        {
            switch (retval)
            {
                case 100:
                    {
                        m_petList.Clear();

                        for (int i = 0; i < retJson.Count; i++)
                        {
                            PetItem petItem = new PetItem(retJson[i]["id"].AsInt, retJson[i]["PetIndex"].AsShort);
                            petItem.Level = retJson[i]["PetLevel"].AsShort;
                            petItem.EXP = retJson[i]["PetExp"].AsInt;
                            petItem.Strengthen = retJson[i]["Strengthen"].AsByte;
                            petItem.StrengthenPoint = retJson[i]["StrengthenPoint"].AsFloat;

                            // Strengthen levels for both active skills and the passive come
                            // straight from the response.
                            petItem.GetSkill(WORLD_DEFINE.SKILL_TYPE.SKILL1).Strengthen = retJson[i]["skill1_strengthen"].AsByte;
                            petItem.GetSkill(WORLD_DEFINE.SKILL_TYPE.SKILL2).Strengthen = retJson[i]["skill2_strengthen"].AsByte;
                            petItem.GetSkill(WORLD_DEFINE.SKILL_TYPE.PASSIVE).Strengthen = retJson[i]["passive_strengthen"].AsByte;

                            // The DB index of the item in each equip slot is attached to the pet.
                            petItem.AddItemDBIndex(WORLD_DEFINE.ITEM_EQUIP_TYPE.WEAPON, retJson[i]["slot_weapon1"].AsInt);
                            petItem.AddItemDBIndex(WORLD_DEFINE.ITEM_EQUIP_TYPE.ARMOR, retJson[i]["slot_armor1"].AsInt);
                            petItem.AddItemDBIndex(WORLD_DEFINE.ITEM_EQUIP_TYPE.GEM, retJson[i]["slot_ability1"].AsInt);

                            // A pet whose petData is null is logged and left out of the list.
                            if (petItem.petData == null)
                            {
                                UnityEngine.Debug.LogError(petItem.DBIndex + ": 정상처리 되지 않음. 해당 펫 찾을 수 없음 : " + petItem.TableIndex);
                            }
                            else
                            {
                                m_petList.Add(petItem);
                            }
                        }
                    }
                    break;
            }
        }
    }

    public void AddNewPetItem(int dataIndex, int xmlIndex)
    {
        // Zero or negative indices are logged and ignored.
        if (dataIndex <= 0 || xmlIndex <= 0)
        {
            GameDebug.Log("Is invalid pet info! (dataIndex : " + dataIndex + ", xmlIndex : " + xmlIndex + ")");
            return;
        }

        bool isExist = false;

        // A DBIndex already in the list makes the call a no-op, so no duplicates are added.
        for (int i = 0; i < m_petList.Count; i++)
        {
            if (m_petList[i].DBIndex.Equals(dataIndex))
            {
                isExist = true;
            }
        }

        if (!isExist)
        {
            // New pets carry only the two indices, with the table index cast to short; level,
            // experience and strengthen keep whatever the constructor sets.
            PetItem petItem = new PetItem(dataIndex, (short)xmlIndex);
            m_petList.Add(petItem);
        }
    }

    public void RemovePetItem(int idx)
    {
        for (int i = 0; i < m_petList.Count; i++)
        {
            PetItem petInfo = m_petList[i];
            if (petInfo.DBIndex.Equals(idx))
            {
                m_petList.Remove(petInfo);
            }
        }
    }

    /// <summary>
    /// Reverses the order in place.
    /// </summary>
    public void Reverse()
    {
        m_petList.Reverse();
    }
}
