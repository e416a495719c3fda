/*
 * Keeps one GuageData per stat type, keyed by STAT_TYPE. Init must run first, because the
 * constructor leaves the dictionary null. After Init, SetXMLData, SetCurGuageData, SetData and
 * IncreaseData all update the same shared entries, and GetGuageList hands out the live dictionary
 * itself.
 */
using System.Collections.Generic;
using SimpleJSON;


public class AddStatGuageData
{
    Dictionary<STAT_TYPE, GuageData> m_GuageDic;

    public AddStatGuageData()
    {
    }

    public void Init()
    {
        m_GuageDic = new Dictionary<STAT_TYPE, GuageData>();
        int MAXNUM = (int)STAT_TYPE.MAX;

        // Covers each integer from 0 up to MAX minus one; NONE gets no entry, so lookups for it
        // find nothing.
        for (int i = 0; i < MAXNUM; i++)
        {
            GuageData data = new GuageData();
            STAT_TYPE type = (STAT_TYPE)i;

            switch(type)
            {
            case STAT_TYPE.NONE: break;
            case STAT_TYPE.MAX: break;
            default:
                m_GuageDic.Add( (STAT_TYPE)i, data);
                break;
            }
        }
    }

    public void SetXMLData()
    {
        foreach (KeyValuePair <STAT_TYPE, GuageData> value in m_GuageDic)
        {
	        value.Value.SetXMLData();
        }
    }

    public Dictionary<STAT_TYPE, GuageData> GetGuageList()
    {
        return m_GuageDic;
    }
        
    public GuageData GetData(STAT_TYPE _type)
    {
        // Indexes directly, so an absent type such as NONE throws instead of returning null,
        // unlike SetData and IncreaseData.
        return m_GuageDic[_type];
    }

    public void SetCurGuageData(JSONNode node)
    {
        if (node == null)
            return;

        JSONNode charData = node["char_info"];


        foreach (KeyValuePair<STAT_TYPE, GuageData> value in m_GuageDic)
        {
            int key = (int)value.Key;

            GuageData Guage = value.Value;
            // Field names use the stat's integer value, so a stat numbered 3 reads "scroll3"; an
            // empty or missing field leaves that count unchanged.
            string scrollKey = "scroll" + key;

            if (string.IsNullOrEmpty(charData[scrollKey]) == false)
            {
                Guage.SetCnt(charData[scrollKey].AsInt);
            }
        }
    }

    public GuageData SetData(STAT_TYPE _type, int _cnt)
    {
        GuageData output;

        m_GuageDic.TryGetValue(_type, out output);

        if( output != null )
        {
            output.SetCnt(_cnt); 
            return output;
        }

        return null;
    }

    public GuageData IncreaseData(STAT_TYPE _type, int _Amount)
    {
        GuageData output;

        m_GuageDic.TryGetValue(_type, out output);

        if (output != null)
        {
            output.Increase(_Amount);
            return output;
        }

        return null;
    }



}
