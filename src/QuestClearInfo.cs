/*
 * Static holder for one quest-clear result: setData parses six integer fields from a JSON node and
 * sets isClear, and notClear resets only the flag.
 */
using UnityEngine;
using SimpleJSON;

public class QuestClearInfo
{
	public static int QM_Index = 0;
	public static int QM_Kind;
    public static int QM_RewardKind;
    public static int QM_RewardCount;
    public static int QM_Count;
    public static int MY_Count;


    public static bool isClear;

    public static void setData(JSONNode in_node)
	{
		// isClear becomes true before any parsing, so if a parse throws the flag stays true and
		// only the fields parsed before it hold new values.
		isClear = true;
		
        QM_Index = int.Parse((string)in_node["QM_Index"]);
		QM_Kind = int.Parse((string)in_node["QM_Kind"]);
        QM_RewardKind = int.Parse((string)in_node["QM_RewardKind"]);
        QM_RewardCount = int.Parse((string)in_node["QM_RewardCount"]);
        QM_Count = int.Parse((string)in_node["QM_Count"]);        
        MY_Count = int.Parse((string)in_node["MY_Count"]);
                
	}

	public static void notClear()
	{
		isClear = false;
	}
}
