/*
 * Holds one table row of stats, one double per DUNGEON_PLAY_LOG_TYPE, and every value starts at 0.
 * setData overwrites the position, index, current HP/MP and min/max columns and adds every other
 * type to a running total. SUMATK and SUMDAM also update their min and max columns on each call.
 * ToString prints every value padded to DungeonPlayLog.PAD_VALUE so it matches the header.
 */
using UnityEngine;
using System.Collections.Generic;




public class DungeonPlayLogData{
	Dictionary<DUNGEON_PLAY_LOG_TYPE, double> statDic;
	
	public DungeonPlayLogData()
	{
		statDic = new Dictionary<DUNGEON_PLAY_LOG_TYPE, double>();
		foreach(DUNGEON_PLAY_LOG_TYPE dplt in System.Enum.GetValues(typeof(DUNGEON_PLAY_LOG_TYPE))){
			statDic.Add(dplt, 0);
		}
	}
	public void setData(DUNGEON_PLAY_LOG_TYPE type, double value) 
	{
		// Values of zero or less are dropped, so 0 in a min column means that no hit has been seen
		// yet.
		if(value <= 0)return;
		switch( type )
		{
			case DUNGEON_PLAY_LOG_TYPE.POS	:
			case DUNGEON_PLAY_LOG_TYPE.IDX	:
			case DUNGEON_PLAY_LOG_TYPE.NOWHP:
			case DUNGEON_PLAY_LOG_TYPE.NOWMP:
			//------------------------
			case DUNGEON_PLAY_LOG_TYPE.MINATK:
			case DUNGEON_PLAY_LOG_TYPE.MAXATK:
			case DUNGEON_PLAY_LOG_TYPE.MINDAM:
			case DUNGEON_PLAY_LOG_TYPE.MAXDAM:
				statDic[type] = value;
				break;
			default:
				// Example: SUMATK calls with 30, 12 and 50 set MINATK and MAXATK to 30, lower
				// MINATK to 12, raise MAXATK to 50, and leave SUMATK at 92.
				if(type.Equals(DUNGEON_PLAY_LOG_TYPE.SUMATK)){
					double minatk = statDic[DUNGEON_PLAY_LOG_TYPE.MINATK];
					double maxatk = statDic[DUNGEON_PLAY_LOG_TYPE.MAXATK];
					if(minatk == 0 || minatk > value){
						setData(DUNGEON_PLAY_LOG_TYPE.MINATK, value);
					}
					if(maxatk == 0 || maxatk < value){
						setData(DUNGEON_PLAY_LOG_TYPE.MAXATK, value);
					}
				}
				if(type.Equals(DUNGEON_PLAY_LOG_TYPE.SUMDAM)){
					double mindam = statDic[DUNGEON_PLAY_LOG_TYPE.MINDAM];
					double maxdam = statDic[DUNGEON_PLAY_LOG_TYPE.MAXDAM];
					if(mindam == 0 || mindam > value){
						setData(DUNGEON_PLAY_LOG_TYPE.MINDAM, value);
					}
					if(maxdam == 0 || maxdam < value){
						setData(DUNGEON_PLAY_LOG_TYPE.MAXDAM, value);
					}
				}
				// Every type not listed above, SUMATK and SUMDAM included, adds up across calls.
				statDic[type] += value;
				break;
		}
	}
	
	
	//--------------------------------------
	public override string ToString()
	{
		System.Text.StringBuilder s = new System.Text.StringBuilder();
		
		foreach (KeyValuePair<DUNGEON_PLAY_LOG_TYPE, double> kv in statDic) {
			s.Append(kv.Value.ToString().PadRight(DungeonPlayLog.PAD_VALUE) + "|");
		}
		
		return s.ToString();
	}
}
