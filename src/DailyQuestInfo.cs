/*
 * Static holder for one daily-quest reward: setData parses three integers from a JSON node and
 * only then sets isClear, while notClear clears the flag and leaves the numbers as they were.
 */
using UnityEngine;
using SimpleJSON;

public class DailyQuestInfo
{
	public static int item_index = 0;
	public static int item_amount;
    public static int quest_index;

    public static bool isClear;

    public static void setData(JSONNode in_node)
	{
        item_index = int.Parse((string)in_node["item_index"]);
        item_amount = int.Parse((string)in_node["item_amount"]);
        quest_index = int.Parse((string)in_node["quest_index"]);
		isClear = true;
	}

	public static void notClear()
	{
		isClear = false;
	}
}
