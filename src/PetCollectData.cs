/*
 * Records, per pet table index, whether the player has that pet at max level, as a bool in a
 * dictionary; a key that is present means the pet is collected. Entries come from a server
 * response or from two index lists, and a true flag is never turned back to false.
 */
using System.Collections.Generic;
using SimpleJSON;
using GameUtils;

public class PetCollectData
{
	/// <summary>
	/// Null until Init runs.
	/// </summary>
	private Dictionary<int, bool> m_PetColectDic;
	public PetCollectData ()
	{
        
	}

	public Dictionary<int, bool> getDic(){
		return m_PetColectDic;
	}

    public void Init()
    {
        m_PetColectDic = new Dictionary<int, bool>();
    }

    public void SetCollectData(ResponseData r)
    {
        JSONNode retJson = r.node;
        int retval = r.responseCode;
        // Only response code 100 is handled; other codes and failed responses leave the dictionary
        // unchanged. Owned pets are written as false before max_level pets are written as true.
        if (r.isOK)
        {
            switch (retval)
            {
                case 100:
                    {
						if(retJson != null)
						 {
	                        for(int i = 0; i < retJson["my_pet"].Count; i++)
	                        {
	                            SetCollectData(retJson["my_pet"][i]["PetIndex"].AsInt, false);
	                        }
	                        
	                    }
                        
						if(retJson != null)
						{
	                        for (int i = 0; i < retJson["max_level"].Count; i++)
	                        {
	                            SetCollectData(retJson["max_level"][i]["pet_index"].AsInt, true);
	                        }
                        }
                    }

                    break;

            }
        }
    }

    public void SetCollectList(List<int> lCollect, List<int> lMax)
    {
        foreach (int tableIdx in lCollect)
        {
            SetCollectData(tableIdx, false);
        }

        foreach (int tableIdx in lMax)
        {
            SetCollectData(tableIdx, true);
        }
    }

    /// <summary>
    /// An existing false flag takes the new value, but an existing true flag stays true, so call
    /// order cannot undo max level.
    /// </summary>
    public void SetCollectData(int tableIndex, bool isMax)
    {
        if (m_PetColectDic.ContainsKey(tableIndex))
        {
            if (!m_PetColectDic[tableIndex])
                m_PetColectDic[tableIndex] = isMax;
        }
        else
        {
            m_PetColectDic.Add(tableIndex, isMax);
        }
    }

    /// <summary>
    /// Unknown indices report false.
    /// </summary>
    public bool IsCollectPetMaxLevel(int tableIndex)
    {
        if (!m_PetColectDic.ContainsKey(tableIndex))
            return false;

        return m_PetColectDic[tableIndex];
    }
}
