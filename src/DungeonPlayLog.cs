/*
 * Records per-battle-position stats for one dungeon run, shows them as an on-screen table and
 * writes them to CSV when the run ends, but only when the PlayerPrefs flag is 1. StartLog calls
 * Init, which reads the flag, resets all state and builds the header row. While the flag is on,
 * ChangeValue and addPets fill m_pets with DungeonPlayLogData rows keyed by position. OnGUI
 * rebuilds the text every frame while a run is in progress, and FinishLog freezes the text and
 * saves it. Nothing is recorded until Init or StartLog has read the flag, because isOn starts
 * false.
 */
using UnityEngine;
using System.Collections.Generic;

public class DungeonPlayLog : Singleton<DungeonPlayLog>
{
	public const int PAD_VALUE = 12;
	private const int posX = 150;
	private const int posY = 50;
	
	private const int DropAmount = 1; //추가 드롭 능력. ex 올스텟 5%..., 일단 1로 고정한다.
	
	private int m_DungeonIdx;
	private float m_StartTime;
	private float m_PlayTime;
	private bool m_isClear;
	
	public bool isOn;
	public bool isStart;
	
	public bool isShowLog = true;
	
	private GUIStyle logStyle;
	
	private string strHeader = string.Empty;
	public string logStr = string.Empty;
	
	private Dictionary<BATTLE_POSITION, DungeonPlayLogData> m_pets = new Dictionary<BATTLE_POSITION, DungeonPlayLogData>();

	public void Init(){
		// GetInt returns 0 when the key is absent, so logging stays off unless the key is set to
		// 1.
		int isOn_int = PlayerPrefs.GetInt("_COLECT_DUNGEON_LOG_");
		isOn = isOn_int == 1 ? true : false;
		if(!isOn)return;
		if(logStyle == null){
			logStyle = new GUIStyle();
			logStyle.fontSize = PAD_VALUE;
			logStyle.wordWrap = false;
		}
		
		isStart = false;
		m_pets.Clear();
		m_DungeonIdx = 0;

		m_StartTime = 0;
		m_PlayTime = 0;
		m_isClear = false;
		
		logStr = string.Empty;
		strHeader = string.Empty;
		// Each enum name is padded to PAD_VALUE characters and closed with "|".
		// DungeonPlayLogData.ToString pads its values the same way, so the values line up under
		// these columns.
		foreach(DUNGEON_PLAY_LOG_TYPE dplt in System.Enum.GetValues(typeof(DUNGEON_PLAY_LOG_TYPE))){
			strHeader += dplt.ToString().PadRight(PAD_VALUE) + "|";
		}
	}
	public void StartLog(int dungeonIdx)
	{
		Init();
		if(!isOn)return;
		isStart = true;
		// MakeLog subtracts this snapshot from the current time to get the elapsed seconds.
		m_StartTime = Time.time;
		m_DungeonIdx = dungeonIdx;
	}
	public void FinishLog(bool _isClear)
	{
		if(!isOn)return;
		isStart = false;
		m_isClear = _isClear;
		// This is the last MakeLog call for the run, so the shown play time stops here.
		logStr = MakeLog();
		Save();
		
		Debug.Log("FinishLog : " + _isClear);
	}
	
	private void Save() 
	{
        // Turning the "|" separators into commas makes the padded table a CSV, with the padding
        // spaces left inside the cells.
        string formatcsv = logStr.Replace("|", ",");
        
        // The fixed-name file is deleted first so that the append-mode writer starts empty and the
        // file holds only the latest run. If a write throws, the exception is caught and logged,
        // and the timestamped copy is still attempted.
        string savePath = Application.dataPath + "/DungeonLog/DungeonLog.csv";
        if(System.IO.File.Exists(savePath)){
		 	System.IO.File.Delete(savePath);
        }
        
        // 저장
        try
        {
            using (System.IO.StreamWriter outputFile = new System.IO.StreamWriter(savePath, true, System.Text.Encoding.UTF8))
            {
                outputFile.Write(formatcsv);
                outputFile.Close();
            }
        }
        catch (System.Exception e)
        {
            Debug.LogWarning("DungeonLog : Exception: " + e.Message);
        }
        finally
        {
            Debug.Log("DungeonLog() finish");
        }
        
        // The month, day and time in the name give each run its own file next to the fixed one.
        savePath = Application.dataPath + "/DungeonLog/DungeonLog_" + System.DateTime.Now.ToString("Mdd_HHmmss") + ".csv";
        
		
        // 저장
        try
        {
            using (System.IO.StreamWriter outputFile = new System.IO.StreamWriter(savePath, true, System.Text.Encoding.UTF8))
            {
                outputFile.Write(formatcsv);
                outputFile.Close();
            }
        }
        catch (System.Exception e)
        {
            Debug.LogWarning("DungeonLog2 : Exception: " + e.Message);
        }
        finally
        {	
            Debug.Log("DungeonLog2() finish:" + savePath);
        }
    }

	public void OnGUI(){
		if(!isOn)return;
		if(!isShowLog)return;
		// During a run the text is rebuilt each frame so the elapsed time keeps counting;
		// afterwards the frozen text from FinishLog is shown.
		if(isStart)logStr = MakeLog();
		
		GUI.skin.label.fontSize = PAD_VALUE;
		GUI.skin.label.wordWrap = false;
		// Black copies are drawn at four offsets up to one pixel up and left, then white is drawn
		// on top, which gives the text a dark edge.
		GUI.contentColor = Color.black;
		GUI.Label(new Rect(posX-1, posY-1, 2000, 1000), logStr);
		GUI.Label(new Rect(posX, posY-1, 2000, 1000), logStr);
		GUI.Label(new Rect(posX-1, posY, 2000, 1000), logStr);
		GUI.Label(new Rect(posX, posY, 2000, 1000), logStr);
		GUI.contentColor = Color.white;
		GUI.Label(new Rect(posX, posY, 2000, 1000), logStr);
	}


	private string MakeLog() {
		// Elapsed time is now minus start: a start at 10.0 and a call at 42.5 give 32.5.
		m_PlayTime = Time.time;
		System.Text.StringBuilder s = new System.Text.StringBuilder();
		
		s.AppendLine("던전번호|" + m_DungeonIdx);
		s.AppendLine("진행시간|" +  (m_PlayTime - m_StartTime));
		s.AppendLine("클리어 여부|" +  m_isClear);
		s.AppendLine(strHeader);
		// One row is written per battle position that has data.
		foreach (KeyValuePair<BATTLE_POSITION, DungeonPlayLogData> kv in m_pets) {
			s.AppendLine(kv.Value.ToString());
		}
		
		
		return s.ToString();
	}
	
	public void addPets(BATTLE_POSITION pos, int idx)
	{
		if(!isOn)return;
		DungeonPlayLogData petadddata = new DungeonPlayLogData();
		// setData ignores values of 0 or less, so a position or index of 0 stays 0 in the row.
		petadddata.setData(DUNGEON_PLAY_LOG_TYPE.POS, (int)pos);
		petadddata.setData(DUNGEON_PLAY_LOG_TYPE.IDX, idx);
		// Add throws if the position already has a row; ChangeValue checks ContainsKey before
		// calling here.
		m_pets.Add(pos, petadddata);
	}
	public void ChangeValue(BATTLE_POSITION pos, DUNGEON_PLAY_LOG_TYPE type, int value)
	{
		// The int is widened to float and then to the double that setData takes.
		ChangeValue(pos, type, (float)value);
	}
	public void ChangeValue(BATTLE_POSITION pos, DUNGEON_PLAY_LOG_TYPE type, float value)
	{
		if(!isOn)return;
		if(pos == BATTLE_POSITION.NONE)return;
		// A position seen for the first time gets a row with index 0, created on demand.
		if(!m_pets.ContainsKey(pos))addPets(pos, 0);
		
		m_pets[pos].setData(type, value);
	}
}
