/*
 * Runs the dungeon selection screens: a type chooser with level gates, a page of five map-group
 * tabs, a stage list for the chosen group, and an enter step that sends the entry request.
 * Selection goes from OnClickNormalDungeonBtn or OnClickNorthLand to DungeonUILayout or
 * NorthLandUISetting, then to CategoryInfoSetting, which picks a row through OnClickDungeonIcon
 * and stores it in Global.DungeonIndex. Entering goes from OnNormalDungeonTeamManager to
 * OnDungeonFriend and c_replay_play, which registers MoveDungeon as the friend list's callback;
 * MoveDungeon then runs an inventory check and a server coroutine. The code reads
 * XMLSingleton.AllMapList right after calling FindWorldMapGroup for the group it needs, so a read
 * moved away from its call can see a different group.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using GameUtils;
using SimpleJSON;
using Define;
using SmartLocalization;
using CodeStage.AntiCheat.ObscuredTypes;

public class EventDungeon : MonoBehaviour {
	private const int MAX_GROUP_IN_PAGE = 5;

	/// <summary>
	/// One UIInfo instance is filled in place by setData for every window this class opens. It is
	/// never reallocated, so each window registration reuses the same object.
	/// </summary>
	private UIInfo m_uiinfo = new UIInfo();

	/// <summary>
	/// Signature of the local lambdas that fill one repeat-item row: given the row object and an
	/// item id, they set its Name and NeedGold labels.
	/// </summary>
	private delegate void DelegateFunc_replay_label		(GameObject in_obj, int in_val1);
	private delegate void Delegate_func_bool			( bool in_val);
    private delegate void Delegate_func_int		        ( int  in_val);
    private delegate int  Delegate_func_int_resInt      ( int  in_val);
	private delegate bool Delegate_func_obj2			( GameObject in_obj1, GameObject in_obj2);

	private enum DUNGEON_CLEAR_CODE
	{
		ENTER = 0,
		CLEAR,
		FAILED,
		BOSS_DUN_CLEAR
	}
	/// <summary>
	/// NORMAL is a single run. CONTI_A and CONTI_B are the repeat modes set by c_replay_play, and
	/// DungeonInCheckSlot makes them keep 4 and 9 extra free slots.
	/// </summary>
	public enum DUNGEON_MODE
	{
		NORMAL = 0, CONTI_A, CONTI_B
	}

	/// <summary>
	/// Static handle to the live instance. Awake sets it and OnDestroy clears it, so it is null
	/// whenever no instance exists.
	/// </summary>
	public static EventDungeon _EventDungeon;

	/// <summary>
	/// Map index whose group PreBtn and NextBtn page from. The click handlers and the paging
	/// buttons set it, but picking a row or a tab does not.
	/// </summary>
	private int selectedDunIndex;
	public GameObject DungeonInfoUI;
	public DungeonInfoWindow dungeonInfoWindow;
    string ICON;

	public GameObject G_Check;
	/// <summary>
	/// Stage rows for the shown group. CategoryInfoSetting fills one row per map in the group and
	/// hides the rest, so only the first nine maps of a group can appear.
	/// </summary>
	public GameObject[] DungeonList = new GameObject[9];
	public GameObject RewardItemUI;

	public GameObject DungeonEnterStep;
	public GameObject DungeonCategory;

	int _DataGroupIndex;
	/// <summary>
	/// One-shot flag that is set just before a programmatic OnClickDungeonIcon call. That method
	/// clears it and scrolls the list to the row, so a direct click by the player leaves the scroll
	/// where it is.
	/// </summary>
	bool _AutoScroll;

	public GameObject m_ReplayCheck;
	/// <summary>
	/// Replay button last chosen in OnClickReplayDungeon. c_replay_play reads it to set dunMode and
	/// Global.Continuous_Count.
	/// </summary>
	public REPLAY_TYPE m_replyType;
    public GameObject conti_normalItem = null;

    public bool changeOK_a = true;
    public bool changeOK_b = true;

    /// <summary>
    /// Each flag is 0 or 1, taken from the friend list's buff toggles just before a normal or boss
    /// entry request and sent as a form field. Start resets all three to 0.
    /// </summary>
    public static int gold_div,exp_div,speed_div;

    /// <summary>
    /// The level limits are compared with VillageLevel using &gt;=, so reaching exactly the limit
    /// unlocks the feature.
    /// </summary>
    public static readonly short LIMIT_LEVEL_BOSS			= 10;
    public static readonly int	LIMIT_LEVEL_AW				= 13;
    public static readonly short LIMIT_LEVEL_CONTINUOUS     = 15;
    /// <summary>
    /// Map index compared with the player's last cleared stage. Reaching it opens the north-land
    /// route, and the selection code uses it in place of the last cleared index when that index
    /// lies past Define.MAXGROUP.
    /// </summary>
    public static readonly int LIMIT_NORTHLAND_DUNGEONINDEX = 20012;

    /// <summary>
    /// Read by MoveDungeon for normal and north-land maps only. c_replay_play sets it, so it keeps
    /// the last repeat choice until the next friend-selection step.
    /// </summary>
    private DUNGEON_MODE dunMode = DUNGEON_MODE.NORMAL;       // 스테이지 진행 방식. NORMAL | Five_Repeat | Ten_Repeat;(Continuous)

	/// <summary>
	/// Overwrites every field of the shared m_uiinfo and returns that same reference. Callers
	/// assign the result back to m_uiinfo, which leaves the field unchanged.
	/// </summary>
	public UIInfo setData(GameObject go, string layer,string title, GameObject target, string functionName,bool showType) {
		m_uiinfo.m_UIObject = go;
		m_uiinfo.m_UILayername = layer;
		m_uiinfo.m_UITitle = title;
		m_uiinfo.m_Target = target;
		m_uiinfo.m_functionName = functionName;
		m_uiinfo.b_showBackground = showType;
		return m_uiinfo;
	}

    public GameObject UI_DungeonType = null;

	void Awake() { _EventDungeon = this; }

    /// <summary>
    /// Static fields keep their values across scene loads, so the speed flag and the three buff
    /// flags are cleared here each time the component starts. Draw_replay_label needs
    /// conti_normalItem to be assigned in the scene.
    /// </summary>
    void Start()
    {
        DungeonGlobal.b_SpeedMaxEnable = false;
        gold_div = 0;
        exp_div = 0;
        speed_div = 0;

        Draw_replay_label();
    }

	/// <summary>
	/// Shows IC_Navi when the player holds any battle, daily or group key, or when the secret
	/// dungeon is open; otherwise it hides it. IC_Navi must be a direct child, because the debug
	/// line and both branches look it up by name.
	/// </summary>
	public void SetNaviMotion(){
		PlayerData pd = Singleton<WorldData>.Instance.m_playerData;
		GameDebug.Log("BKC : "+pd.BattleKey);
		GameDebug.Log("DDC : "+pd.DailyDungeon);
		GameDebug.Log("GKC : "+pd.GroupKey);
        GameDebug.Log("IC_Navi : " + this.transform.FindChild("IC_Navi").gameObject.name);
        if(pd.BattleKey == 0 && pd.DailyDungeon == 0 && pd.GroupKey == 0 && !pd.OpenSecret)
			this.transform.FindChild("IC_Navi").gameObject.SetActive(false);
		else 
			this.transform.FindChild("IC_Navi").gameObject.SetActive(true);

	}

    void OnDestroy() { _EventDungeon = null; }

    /// <summary>
    /// Returns true when VillageLevel &gt;= Limit. For example, a player at level 13 passes a limit
    /// of 13 but fails a limit of 15.
    /// </summary>
    bool DungeonInLevelCheck(int Limit)
    {
        bool DungeonSelect = false;

        if (Singleton<WorldData>.Instance.m_playerData.VillageLevel >= Limit)
        {
            DungeonSelect = true;
        }

        return DungeonSelect;
    }

    /// <summary>
    /// Decides access to the north-land route. It returns true when the last cleared index equals
    /// LIMIT_NORTHLAND_DUNGEONINDEX or its group number is above 24. The map data is used without a
    /// null check, so LastClearDunIndex must resolve.
    /// </summary>
    bool DungeonInClearDungeonIndexCheck()
    {
        bool DungeonSelect = false;
        WorldMapData temp = Singleton<XMLSingleton>.Instance.FindWorldMapData(Singleton<WorldData>.Instance.m_playerData.LastClearDunIndex);

        if (Singleton<WorldData>.Instance.m_playerData.LastClearDunIndex == LIMIT_NORTHLAND_DUNGEONINDEX ||
            temp.MLT_Group > 24)
        {
            DungeonSelect = true;
        }

        return DungeonSelect;
    }

    /// <summary>
    /// Sets up each type panel of the chooser. Limit_Level is hidden when the gate is met;
    /// otherwise it shows a localized message filled with the required level. IC_Navi shows when
    /// the matching key or flag is set. The window is registered last, so the panels are filled
    /// before it appears.
    /// </summary>
    public void OnSelectDungeon()
    {
        if (DungeonInClearDungeonIndexCheck())
        {
            UI_DungeonType.transform.FindChild("Type_NorthLand/Limit_Level").gameObject.SetActive(false);
        }
        else
        {
            UI_DungeonType.transform.FindChild("Type_NorthLand/Limit_Level").gameObject.SetActive(true);
            UI_DungeonType.transform.FindChild("Type_NorthLand/Limit_Level").GetComponent<UILabel>().text = string.Format(LanguageManager.Instance.GetTextValue("code.291"), "24-9");
        }

        if (DungeonInLevelCheck(LIMIT_LEVEL_AW))
        {
            UI_DungeonType.transform.FindChild("Type_AllianceWar/Limit_Level").gameObject.SetActive(false);
        }
        else
        {
            UI_DungeonType.transform.FindChild("Type_AllianceWar/Limit_Level").gameObject.SetActive(true);
            UI_DungeonType.transform.FindChild("Type_AllianceWar/Limit_Level").GetComponent<UILabel>().text = string.Format(LanguageManager.Instance.GetTextValue("code.409"), LIMIT_LEVEL_AW);
        }

		if (Singleton<WorldData>.Instance.m_playerData.GroupKey != 0)
            UI_DungeonType.transform.FindChild("Type_AllianceWar/IC_Navi").gameObject.SetActive(true);
        else
            UI_DungeonType.transform.FindChild("Type_AllianceWar/IC_Navi").gameObject.SetActive(false);

        if (DungeonInLevelCheck(EventPetBattle.LIMIT_LEVEL_PVP))
        {
            UI_DungeonType.transform.FindChild("Type_Battle/Limit_Level").gameObject.SetActive(false);
        }
        else
        {
            UI_DungeonType.transform.FindChild("Type_Battle/Limit_Level").gameObject.SetActive(true);
            UI_DungeonType.transform.FindChild("Type_Battle/Limit_Level").GetComponent<UILabel>().text = string.Format(LanguageManager.Instance.GetTextValue("code.409"), EventPetBattle.LIMIT_LEVEL_PVP);
        }

        if (Singleton<WorldData>.Instance.m_playerData.BattleKey != 0)
            UI_DungeonType.transform.FindChild("Type_Battle/IC_Navi").gameObject.SetActive(true);
        else
            UI_DungeonType.transform.FindChild("Type_Battle/IC_Navi").gameObject.SetActive(false);

        if (DungeonInLevelCheck(EventDayDungeonWindow.LIMIT_LEVEL_Daily))
        {
            UI_DungeonType.transform.FindChild("Type_Daily/Limit_Level").gameObject.SetActive(false);
        }
        else
        {
            UI_DungeonType.transform.FindChild("Type_Daily/Limit_Level").gameObject.SetActive(true);
            UI_DungeonType.transform.FindChild("Type_Daily/Limit_Level").GetComponent<UILabel>().text = string.Format(LanguageManager.Instance.GetTextValue("code.409"), EventDayDungeonWindow.LIMIT_LEVEL_Daily);
        }

        if (Singleton<WorldData>.Instance.m_playerData.DailyDungeon != 0)
            UI_DungeonType.transform.FindChild("Type_Daily/IC_Navi").gameObject.SetActive(true);
        else
            UI_DungeonType.transform.FindChild("Type_Daily/IC_Navi").gameObject.SetActive(false);

        if (DungeonInLevelCheck(EventSecret.LIMIT_LEVEL_Secret))
        {
            UI_DungeonType.transform.FindChild("Type_Secret/Limit_Level").gameObject.SetActive(false);
        }
        else
        {
            UI_DungeonType.transform.FindChild("Type_Secret/Limit_Level").gameObject.SetActive(true);
            UI_DungeonType.transform.FindChild("Type_Secret/Limit_Level").GetComponent<UILabel>().text = string.Format(LanguageManager.Instance.GetTextValue("code.409"), EventSecret.LIMIT_LEVEL_Secret);
        }

        if (Singleton<WorldData>.Instance.m_playerData.OpenSecret)
            UI_DungeonType.transform.FindChild("Type_Secret/IC_Navi").gameObject.SetActive(true);
        else
            UI_DungeonType.transform.FindChild("Type_Secret/IC_Navi").gameObject.SetActive(false);

        if (DungeonInLevelCheck(LIMIT_LEVEL_BOSS))
        {
            UI_DungeonType.transform.FindChild("Type_Boss/Limit_Level").gameObject.SetActive(false);
        }
        else
        {
            UI_DungeonType.transform.FindChild("Type_Boss/Limit_Level").gameObject.SetActive(true);
            UI_DungeonType.transform.FindChild("Type_Boss/Limit_Level").GetComponent<UILabel>().text = string.Format(LanguageManager.Instance.GetTextValue("code.409"), LIMIT_LEVEL_BOSS);
        }

        // Registers the chooser with Close as its close handler; the background manager then keeps
        // track of it as an open window.
        m_uiinfo = setData(UI_DungeonType, Define.Define.layer_WINDOW, LanguageManager.Instance.GetTextValue("code.106"), this.gameObject, "Close", true);
        BackgroundManager.SetdicBS(m_uiinfo, false, true);
    }

    void Close()
    {
        UI_DungeonType.SetActive(false);
        BackgroundManager.RemoveDicBS();
    }

	/// <summary>
	/// Chooses the starting stage from DungeonGlobal.gLastStart and then builds the normal map UI.
	/// The window is registered before the stage is chosen. Index stays 0 if the reference stage is
	/// not in its group's list.
	/// </summary>
	void OnClickNormalDungeonBtn()
	{
		m_uiinfo = setData(DungeonInfoUI, Define.Define.layer_WINDOW, LanguageManager.Instance.GetTextValue("code.108"), this.gameObject, "CloseNormal", true);
		BackgroundManager.SetdicBS(m_uiinfo, false, true);

		int Index = 0;
		int ClearDungeon = Singleton<WorldData>.Instance.m_playerData.LastClearDunIndex;
		WorldMapData temp = Singleton<XMLSingleton>.Instance.FindWorldMapData(ClearDungeon);
		// A last cleared stage in a group past Define.MAXGROUP belongs to another route. The
		// normal screen then uses LIMIT_NORTHLAND_DUNGEONINDEX as its reference.
		if (temp.MLT_Group > Define.Define.MAXGROUP)
		{
			ClearDungeon = LIMIT_NORTHLAND_DUNGEONINDEX;
			temp = Singleton<XMLSingleton>.Instance.FindWorldMapData(ClearDungeon);
		}

		// NONE picks the stage after the last cleared one. Example: if the last clear is the 5th
		// of 8 maps in its group, the 6th map is chosen. If it is the 8th, the first map of the
		// next group is chosen, unless this is the last normal group; then the last cleared stage
		// is kept.
		if(DungeonGlobal.gLastStart == Define.DUNGEON_START.NONE)
		{
			Singleton<XMLSingleton>.Instance.FindWorldMapGroup(temp.MLT_Group);
			for(int i=0; i<XMLSingleton.AllMapList.Count; i++)
			{
				if(ClearDungeon == XMLSingleton.AllMapList[i].MLT_Index)
				{
					if(i == XMLSingleton.AllMapList.Count-1)
					{
						if(temp.MLT_Group == Singleton<XMLSingleton>.Instance.GetLastDunGroup(MAP_KIND.NORMAL)) {
							Singleton<XMLSingleton>.Instance.FindWorldMapGroup(temp.MLT_Group);
							Index = XMLSingleton.AllMapList[i].MLT_Index;
							selectedDunIndex = Index;
						}
						else {
							Singleton<XMLSingleton>.Instance.FindWorldMapGroup(temp.MLT_Group+1);
							Index = XMLSingleton.AllMapList[0].MLT_Index;
							selectedDunIndex = Index;
						}
					}
					else
					{
						Index = XMLSingleton.AllMapList[i+1].MLT_Index;
						selectedDunIndex = Index;
					}

					break;
				}
			}

			GameDebug.Log("Next Dungeon : "+Index);
            NormalDungeon(Index);
		}
		else if(DungeonGlobal.gLastStart == Define.DUNGEON_START.RESTART)
		{
			if(DungeonGlobal.b_clearMode)
			{
				temp = Singleton<XMLSingleton>.Instance.FindWorldMapData(Global.DungeonIndex);
				Index = temp.MLT_Index;
				selectedDunIndex = Index;
				
				GameDebug.Log("Next Dungeon : "+Index);
                NormalDungeon(Index);
			}
			else
			{
				temp = Singleton<XMLSingleton>.Instance.FindWorldMapData(Global.DungeonIndex);
				Index = temp.MLT_Index;
				selectedDunIndex = Index;

				GameDebug.Log("Next Dungeon : "+Index);
                NormalDungeon(Index);
			}
		}
		else if(DungeonGlobal.gLastStart == Define.DUNGEON_START.BEFORE)
		{
			temp = Singleton<XMLSingleton>.Instance.FindWorldMapData(Global.DungeonIndex);
			Singleton<XMLSingleton>.Instance.FindWorldMapGroup(temp.MLT_Group);
			for(int i=0; i<XMLSingleton.AllMapList.Count; i++)
			{
			    if(Global.DungeonIndex == XMLSingleton.AllMapList[i].MLT_Index)
			    {
			    	if(i == 0)
					{
						GameDebug.Log("이전그룹으로 돌아가야한다.");
						Singleton<XMLSingleton>.Instance.FindWorldMapGroup(temp.MLT_Group-1);
						Index = XMLSingleton.AllMapList[XMLSingleton.AllMapList.Count-1].MLT_Index;
						selectedDunIndex = Index;
					}
					else
					{
						Index = XMLSingleton.AllMapList[i-1].MLT_Index;
						selectedDunIndex = Index;
					}

					break;
				}
			}

			GameDebug.Log("Next Dungeon : "+Index);

			NormalDungeon(Index);
		}
		else if(DungeonGlobal.gLastStart == Define.DUNGEON_START.NEXT)
		{
			temp = Singleton<XMLSingleton>.Instance.FindWorldMapData(Global.DungeonIndex);
			Singleton<XMLSingleton>.Instance.FindWorldMapGroup(temp.MLT_Group);
			for(int i=0; i<XMLSingleton.AllMapList.Count; i++)
			{
				if(Global.DungeonIndex == XMLSingleton.AllMapList[i].MLT_Index)
				{
					if(i == XMLSingleton.AllMapList.Count-1)
					{
						if(temp.MLT_Group == Singleton<XMLSingleton>.Instance.GetLastDunGroup(MAP_KIND.NORMAL)) {
							Singleton<XMLSingleton>.Instance.FindWorldMapGroup(temp.MLT_Group);
							if (temp.MLT_Index == LIMIT_NORTHLAND_DUNGEONINDEX)
							{
								Index = XMLSingleton.AllMapList[XMLSingleton.AllMapList.Count - 1].MLT_Index;
								selectedDunIndex = Index;
							}
							else {
								Index = XMLSingleton.AllMapList[0].MLT_Index;
								selectedDunIndex = Index;
							}
						}
						else {
							Singleton<XMLSingleton>.Instance.FindWorldMapGroup(temp.MLT_Group+1);
							Index = XMLSingleton.AllMapList[0].MLT_Index;
							selectedDunIndex = Index;
						}
					}
					else
					{
						Index = XMLSingleton.AllMapList[i+1].MLT_Index;
						selectedDunIndex = Index;
					}
					
					break;
				}
			}

			GameDebug.Log("Next Dungeon : "+Index);
			
			NormalDungeon(Index);
		}
    }

	/// <summary>
	/// Opens the north-land stage list only when DungeonInClearDungeonIndexCheck passes; otherwise
	/// it shows the localized locked message. The starting stage depends on gLastStart, as on the
	/// normal screen.
	/// </summary>
	void OnClickNorthLand()
	{
        if (DungeonInClearDungeonIndexCheck())
        {
        	m_uiinfo = setData(DungeonInfoUI, Define.Define.layer_WINDOW, LanguageManager.Instance.GetTextValue("code.108"), this.gameObject, "CloseNormal", true);
			BackgroundManager.SetdicBS(m_uiinfo, false, true);

			int Index = 0;
			int MLTGROUP = 0;
			WorldMapData temp = Singleton<XMLSingleton>.Instance.FindWorldMapData(Singleton<WorldData>.Instance.m_playerData.LastClearDunIndex);
			// NONE: when the last clear is exactly LIMIT_NORTHLAND_DUNGEONINDEX, group 26 is
			// loaded and its first map is chosen. Otherwise GetNextDunIndex of the last clear is
			// chosen. An empty group list leaves Index at 0.
			if (DungeonGlobal.gLastStart == Define.DUNGEON_START.NONE)
			{
				temp = Singleton<XMLSingleton>.Instance.FindWorldMapData(Singleton<WorldData>.Instance.m_playerData.LastClearDunIndex);
				if (Singleton<WorldData>.Instance.m_playerData.LastClearDunIndex == LIMIT_NORTHLAND_DUNGEONINDEX)
				{
					MLTGROUP = 26;
				}
				else
				{
					MLTGROUP = temp.MLT_Group;
				}

				Singleton<XMLSingleton>.Instance.FindWorldMapGroup(MLTGROUP);
				for (int i = 0; i < XMLSingleton.AllMapList.Count; i++)
				{
					if (temp.MLT_Index == LIMIT_NORTHLAND_DUNGEONINDEX)
					{
						Index = XMLSingleton.AllMapList[0].MLT_Index;
						selectedDunIndex = Index;
						break;
					}
					else
					{
						Index = Singleton<XMLSingleton>.Instance.GetNextDunIndex(Singleton<WorldData>.Instance.m_playerData.LastClearDunIndex);
						selectedDunIndex = Index;
					}
				}

				GameDebug.Log("Next Dungeon : " + Index);
				NorthLandDungeon(Index);
			}
			else if (DungeonGlobal.gLastStart == Define.DUNGEON_START.RESTART)
			{
				if (Global.DungeonIndex < Singleton<WorldData>.Instance.m_playerData.LastClearDunIndex)
				{
					Index = Singleton<XMLSingleton>.Instance.GetNextDunIndex(Singleton<WorldData>.Instance.m_playerData.LastClearDunIndex);
				}
				else
				{
					Index = Global.DungeonIndex;
				}

				selectedDunIndex = Index;

				GameDebug.Log("Next Dungeon : " + Index);
				NorthLandDungeon(Index);
			}
			else if (DungeonGlobal.gLastStart == Define.DUNGEON_START.BEFORE)
			{
				if (Global.DungeonIndex > 193)
				{
					Global.DungeonIndex--;
				}

				if (Global.DungeonIndex < Singleton<WorldData>.Instance.m_playerData.LastClearDunIndex)
				{
					Index = Singleton<XMLSingleton>.Instance.GetNextDunIndex(Singleton<WorldData>.Instance.m_playerData.LastClearDunIndex);
				}
				else
				{
					Index = Global.DungeonIndex;
				}

				selectedDunIndex = Index;

				GameDebug.Log("Next Dungeon : " + Index);

				NorthLandDungeon(Index);
			}
			else if (DungeonGlobal.gLastStart == Define.DUNGEON_START.NEXT)
			{
				if (Global.DungeonIndex < 200)
				{
					Global.DungeonIndex++;
				}

				if (Global.DungeonIndex < Singleton<WorldData>.Instance.m_playerData.LastClearDunIndex)
				{
					Index = Singleton<XMLSingleton>.Instance.GetNextDunIndex(Singleton<WorldData>.Instance.m_playerData.LastClearDunIndex);
				}
				else
				{
					Index = Global.DungeonIndex;
				}

				selectedDunIndex = Index;

				GameDebug.Log("Next Dungeon : " + Index);

				NorthLandDungeon(Index);
			}
		}
		else
		{
			string Msg = string.Format(LanguageManager.Instance.GetTextValue("code.291"), "24-9");
			MsgBox.show(Msg, "null");
		}
    }

    void CloseNormal () {
		DungeonInfoUI.SetActive(false);
		BackgroundManager.RemoveDicBS();
	}

	void NorthLandDungeon(int MLT_Index)
	{
		NorthLandUISetting(MLT_Index);
	}

	/// <summary>
	/// Builds the five north-land group tabs around the group of MapIndex. All shown tabs are
	/// unlocked, and tabs past Define.MAXNORTHGROUP are hidden. Returns without changes when the
	/// map index does not resolve.
	/// </summary>
	void NorthLandUISetting(int MapIndex)
	{
		WorldMapData temp = Singleton<XMLSingleton>.Instance.FindWorldMapData(MapIndex);
		if (temp == null) return;
		int MLT_GROUP = temp.MLT_Group;

		int NextGroup = 0;
		// Works out the first group of the five-group page. Example: group 25 gives 25/5-1=4, then
		// 4*5+1=21; group 23 gives 23/5=4, then 21. Both branches equal (group-1)/5*5+1.
		if (MLT_GROUP % 5 == 0)
		{
			NextGroup = MLT_GROUP / 5 - 1;				//	현재 5의배수 수정 전 4
			NextGroup = NextGroup * 5 + 1;				//	현재 5의배수 수정 전 21
		}
		else
		{
			NextGroup = MLT_GROUP / 5;
			NextGroup = NextGroup * 5 + 1;
		}

		for (int i = 0; i < 5; i++)
		{
			if (NextGroup <= Define.Define.MAXNORTHGROUP)
			{
				Transform _category = DungeonCategory.transform.GetChild(i);
				_category.transform.FindChild("Lock").gameObject.SetActive(false);

				// The tab text is MLT_Title of entry i of that group's own list. A group shown in
				// tab i must therefore have at least i+1 maps.
				Singleton<XMLSingleton>.Instance.FindWorldMapGroup(NextGroup);
				_category.gameObject.SetActive(true);
				_category.GetComponent<WorldMapIndexData>()._MapIndex = NextGroup;
				_category.transform.FindChild("Label").GetComponent<UILabel>().text = XMLSingleton.AllMapList[i].MLT_Title;

				// The tab for the group being shown gets the selected button style and a light
				// label color. The others get the unselected style and an orange label.
				if (_category.GetComponent<WorldMapIndexData>().MapIndex == MLT_GROUP)
				{
					UIManager.ChangeBtnColor(_category.GetComponent<UISprite>(), _category.transform.FindChild("Label").GetComponent<UILabel>(), true);
					_category.transform.FindChild("Label").GetComponent<UILabel>().color = Util.SetColorRGB(255f, 237f, 183f, 255f);
				}
				else
				{
					UIManager.ChangeBtnColor(_category.GetComponent<UISprite>(), _category.transform.FindChild("Label").GetComponent<UILabel>(), false);
					_category.transform.FindChild("Label").GetComponent<UILabel>().color = Util.SetColorRGB(230f, 100f, 0f, 255f);
				}

				NextGroup++;
			}
			else
			{
				DungeonCategory.transform.GetChild(i).gameObject.SetActive(false);
			}
		}

		CategoryInfoSetting(MLT_GROUP, MapIndex);
	}

	void NormalDungeon(int MLT_Index) {
		DungeonUILayout(MLT_Index);
    }

    /// <summary>
    /// Builds the five normal-route group tabs around MapIndex and locks tabs beyond the furthest
    /// reachable group. It then fills the stage list. Returns before touching the tabs when
    /// MapIndex does not resolve.
    /// </summary>
    void DungeonUILayout(int MapIndex) {

        int EnableGroup = 0;
        int ClearDungeon = Singleton<WorldData>.Instance.m_playerData.LastClearDunIndex;
        WorldMapData temp = Singleton<XMLSingleton>.Instance.FindWorldMapData(ClearDungeon);
        if(temp.MLT_Group > Define.Define.MAXGROUP) {
            ClearDungeon = LIMIT_NORTHLAND_DUNGEONINDEX;
            temp = Singleton<XMLSingleton>.Instance.FindWorldMapData(ClearDungeon);
        }

        // The reachable group moves one past the last cleared group when the last clear finishes
        // its group and that group is below 24. Example: clearing the final map of group 7 makes
        // group 8 reachable.
        if (Singleton<XMLSingleton>.Instance.IsGroupLastDungeon(ClearDungeon) && temp.MLT_Group < 24)     //  마지막 클리어 던전인 경우
        {
            EnableGroup = temp.MLT_Group + 1;
        }
        else
        {
            EnableGroup = temp.MLT_Group;
        }

        WorldMapData Map = Singleton<XMLSingleton>.Instance.FindWorldMapData(MapIndex);
        if (Map == null) return;

        int MLT_GROUP = Map.MLT_Group;
        int NextGroup = 0;
        if(MLT_GROUP % 5 == 0)
        {
			NextGroup = MLT_GROUP/5 - 1;				//	현재 5의배수 수정 전 4
			NextGroup = NextGroup*5 + 1;				//	현재 5의배수 수정 전 21
		}
		else
		{
			NextGroup = MLT_GROUP/5;
			NextGroup = NextGroup*5 + 1;
        }

        // Tabs with a group number above EnableGroup show Lock. Example: with EnableGroup 8 on the
        // page for groups 6 to 10, groups 6, 7 and 8 are open and 9 and 10 are locked.
        for (int i = 0; i < 5; i++)
        {
            if (NextGroup <= Define.Define.MAXGROUP)
            {
                Transform _category = DungeonCategory.transform.GetChild(i);

                if (EnableGroup >= NextGroup) {
                    _category.transform.FindChild("Lock").gameObject.SetActive(false);
                } else {
                    _category.transform.FindChild("Lock").gameObject.SetActive(true);
                }

                Singleton<XMLSingleton>.Instance.FindWorldMapGroup(NextGroup);
                _category.gameObject.SetActive(true);
                _category.GetComponent<WorldMapIndexData>()._MapIndex = NextGroup;
                _category.transform.FindChild("Label").GetComponent<UILabel>().text = XMLSingleton.AllMapList[i].MLT_Title;

                if (_category.GetComponent<WorldMapIndexData>().MapIndex == MLT_GROUP)
                {
                    UIManager.ChangeBtnColor(_category.GetComponent<UISprite>(), _category.transform.FindChild("Label").GetComponent<UILabel>(), true);
                    _category.transform.FindChild("Label").GetComponent<UILabel>().color = Util.SetColorRGB(255f, 237f, 183f, 255f);
                }
                else {
                    UIManager.ChangeBtnColor(_category.GetComponent<UISprite>(), _category.transform.FindChild("Label").GetComponent<UILabel>(), false);
                    _category.transform.FindChild("Label").GetComponent<UILabel>().color = Util.SetColorRGB(230f, 100f, 0f, 255f);
                }

                NextGroup++;
            }
            else
            {
                DungeonCategory.transform.GetChild(i).gameObject.SetActive(false);
            }
        }

        CategoryInfoSetting(MLT_GROUP, MapIndex);
    }

    /// <summary>
    /// Fills the stage rows for group MLT_GROUP and marks each row as cleared or locked. It then
    /// selects a row according to gLastStart. MLT_INDEX is the stage used to decide which route
    /// applies and which row to select.
    /// </summary>
    void CategoryInfoSetting(int MLT_GROUP, int MLT_INDEX)
    {
        int EnableStage = 0;
        int ClearDungeon = Singleton<WorldData>.Instance.m_playerData.LastClearDunIndex;
        // When the last clear is a kind-3 map but the target is kind 1, progress on the normal
        // route is measured from LIMIT_NORTHLAND_DUNGEONINDEX.
        if (Singleton<XMLSingleton>.Instance.FindWorldMapData(ClearDungeon).MLT_Kind == 3 && Singleton<XMLSingleton>.Instance.FindWorldMapData(MLT_INDEX).MLT_Kind == 1)
        {
            ClearDungeon = LIMIT_NORTHLAND_DUNGEONINDEX;
        }

        // ClearNextDun is the furthest playable stage. It is LIMIT_NORTHLAND_DUNGEONINDEX itself
        // on the normal route after that point, the target stage for kind-3 maps, and otherwise
        // the stage after the last clear.
        int ClearNextDun = 0;
        if ((ClearDungeon == LIMIT_NORTHLAND_DUNGEONINDEX) && Singleton<XMLSingleton>.Instance.FindWorldMapData(MLT_INDEX).MLT_Kind == 1)
        {
            ClearNextDun = ClearDungeon;
        }
        else if (Singleton<XMLSingleton>.Instance.FindWorldMapData(MLT_INDEX).MLT_Kind == 3)
        {
            ClearNextDun = MLT_INDEX;
        }
        else
        {
            ClearNextDun = Singleton<XMLSingleton>.Instance.GetNextDunIndex(ClearDungeon);
        }

        WorldMapData temp = Singleton<XMLSingleton>.Instance.FindWorldMapData(ClearNextDun);
        // EnableStage is the furthest group whose rows may be opened. It is one past
        // ClearNextDun's group when ClearNextDun ends its group.
        if (Singleton<XMLSingleton>.Instance.IsGroupLastDungeon(ClearNextDun))     //  마지막 클리어 던전인 경우
        {
            EnableStage = temp.MLT_Group + 1;
        }
        else
        {
            EnableStage = temp.MLT_Group;
        }

        Singleton<XMLSingleton>.Instance.FindWorldMapGroup(MLT_GROUP);
        for (int i = 0; i < DungeonList.Length; i++)
        {
            if (i < XMLSingleton.AllMapList.Count)
            {
                // MLT_Appear holds monster ids separated by '/'. Each id that parses and resolves
                // sets icon Icon_0j. An entry that fails to parse or resolve leaves that icon as
                // it was from an earlier draw.
                string[] Monster = XMLSingleton.AllMapList[i].MLT_Appear.Split('/');
                for (int j = 0; j < Monster.Length; j++)
                {
                    int monsterIndex = 0;
                    if (int.TryParse(Monster[j], out monsterIndex))
                    {
                        MonsterData Mon = Singleton<XMLSingleton>.Instance.FindMonList(monsterIndex);
                        if (Mon != null)
                        {
                            DungeonList[i].transform.FindChild("appear/Icon_0" + j).GetComponent<UISprite>().spriteName = Mon.MT_Icon;
                            DungeonList[i].transform.FindChild("appear/Icon_0" + j + "/ap_rank").GetComponent<UISprite>().spriteName = UIManager.CreatureRank(Mon.MT_Value);
                            DungeonList[i].transform.FindChild("appear/Icon_0" + j + "/ap_rank").GetComponent<UISprite>().MakePixelPerfect();
                            // The rank badge is first sized to its sprite, then its scale is
                            // halved.
                            DungeonList[i].transform.FindChild("appear/Icon_0" + j + "/ap_rank").localScale /= 2;
                            DungeonList[i].transform.FindChild("appear/Icon_0" + j).gameObject.SetActive(true);
                        }
                        else
                        {
                            GameDebug.Log("Monster Data is NULL == " + monsterIndex);
                        }
                    }
                }

                // Icons from the number of entries up to index 5 are hidden. For example, "3/7"
                // shows Icon_00 and Icon_01 and hides Icon_02 through Icon_05.
                for (int j = Monster.Length; j < 6; j++)
                {
                    DungeonList[i].transform.FindChild("appear/Icon_0" + j).gameObject.SetActive(false);
                }

                DungeonList[i].GetComponent<WorldMapIndexData>()._MapIndex = XMLSingleton.AllMapList[i].MLT_Index;
				// Groups above 25 are labeled one lower. Example: row 3 of group 27 reads "26 -
				// 3", and row 3 of group 12 reads "12 - 3".
				if(MLT_GROUP > 25){
					DungeonList[i].transform.FindChild("Name_Value").GetComponent<UILabel>().text = string.Format("{0} - {1}", MLT_GROUP-1, i+1);
				}
				else{
					DungeonList[i].transform.FindChild("Name_Value").GetComponent<UILabel>().text = string.Format("{0} - {1}", MLT_GROUP, i+1);
				}

                // Groups before EnableStage show every row as cleared. A group past it shows every
                // row dark. Colliders stay enabled in all cases, so locked rows can still be
                // selected; OnClickDungeonIcon passes their lock state on.
                if (EnableStage > MLT_GROUP)
                {
                    DungeonList[i].GetComponent<Collider>().enabled = true;
                    DungeonList[i].transform.FindChild("Lock").GetComponent<UISprite>().spriteName = "IC_CLEAR";
                    DungeonList[i].transform.FindChild("Lock").GetComponent<UISprite>().MakePixelPerfect();
                    DungeonList[i].transform.FindChild("LockDark").gameObject.SetActive(false);
                }
                else if(EnableStage == MLT_GROUP)
                {
                    int BeforeIndex = 0;
                    for (int index = 0; index < XMLSingleton.AllMapList.Count; index++)
                    {
                        if (ClearNextDun == XMLSingleton.AllMapList[index].MLT_Index)
                        {
                            BeforeIndex = index;
                            break;
                        }
                    }

                    if (i > BeforeIndex) {
                        // The first row of group 1 is always shown open, even when the check above
                        // would lock it.
                        if(MLT_GROUP == 1 && i == 0)
                        {
                            DungeonList[i].GetComponent<Collider>().enabled = true;
                            DungeonList[i].transform.FindChild("Lock").GetComponent<UISprite>().spriteName = "IC_CLEAR";
                            DungeonList[i].transform.FindChild("Lock").GetComponent<UISprite>().MakePixelPerfect();
                            DungeonList[i].transform.FindChild("LockDark").gameObject.SetActive(false);
                        }
                        else
                        {
                            DungeonList[i].GetComponent<Collider>().enabled = true;
                            DungeonList[i].transform.FindChild("Lock").GetComponent<UISprite>().spriteName = "IC_Rock";
                            DungeonList[i].transform.FindChild("Lock").GetComponent<UISprite>().MakePixelPerfect();
                            DungeonList[i].transform.FindChild("LockDark").gameObject.SetActive(true);
                        }
                    } else {
                        DungeonList[i].GetComponent<Collider>().enabled = true;
                        DungeonList[i].transform.FindChild("Lock").GetComponent<UISprite>().spriteName = "IC_CLEAR";
                        DungeonList[i].transform.FindChild("Lock").GetComponent<UISprite>().MakePixelPerfect();
                        DungeonList[i].transform.FindChild("LockDark").gameObject.SetActive(false);
                    }
                }
                else
                {
                    DungeonList[i].GetComponent<Collider>().enabled = true;
                    DungeonList[i].transform.FindChild("Lock").GetComponent<UISprite>().spriteName = "IC_Rock";
                    DungeonList[i].transform.FindChild("Lock").GetComponent<UISprite>().MakePixelPerfect();
                    DungeonList[i].transform.FindChild("LockDark").gameObject.SetActive(true);
                }

                DungeonList[i].SetActive(true);
            }
            else
            {
                DungeonList[i].SetActive(false);
            }
        }

        // Selects one row with auto-scroll. If no row matches, nothing is selected and G_Check
        // stays where it was.
        switch (DungeonGlobal.gLastStart)
        {
            // NONE selects the row for ClearNextDun, using 1 when it is 0, or the row whose index
            // equals MLT_GROUP*8-7, whichever comes first in row order. Example: for group 3 that
            // index is 17.
            case Define.DUNGEON_START.NONE:
                int max = ClearNextDun;
                if (max == 0)
                    max = 1;

                for (int i = 0; i < DungeonList.Length; i++)
                {
                    if (DungeonList[i].GetComponent<WorldMapIndexData>()._MapIndex == max)
                    {
                        _AutoScroll = true;
                        OnClickDungeonIcon(DungeonList[i]);
                        break;
                    }
                    else if (DungeonList[i].GetComponent<WorldMapIndexData>()._MapIndex == (MLT_GROUP * 8) - 7)   //Group * 8 - 7
                    {
                        _AutoScroll = true;
                        OnClickDungeonIcon(DungeonList[i]);
                        break;
                    }
                }

                break;
            case Define.DUNGEON_START.RESTART:
                for (int i = 0; i < DungeonList.Length; i++)
                {
                    if (DungeonList[i].GetComponent<WorldMapIndexData>()._MapIndex == Global.DungeonIndex)
                    {
                        _AutoScroll = true;
                        OnClickDungeonIcon(DungeonList[i]);
                        break;
                    }
                }
                break;
            // NEXT selects the row for MLT_INDEX when it belongs to the group, or the row for
            // Global.DungeonIndex when that stage is kind 3. max_temp stays 0 when MLT_INDEX is
            // outside the group, and then no row matches.
            case Define.DUNGEON_START.NEXT:
                for (int i = 0; i < DungeonList.Length; i++)
                {
                    Singleton<XMLSingleton>.Instance.FindWorldMapGroup(MLT_GROUP);
                    int max_temp = 0;
                    for (int j = 0; j < XMLSingleton.AllMapList.Count; j++)
                    {
                        if (MLT_INDEX == XMLSingleton.AllMapList[j].MLT_Index)
                        {
                            max_temp = XMLSingleton.AllMapList[j].MLT_Index;
                            break;
                        }
                    }

                    if (Singleton<XMLSingleton>.Instance.FindWorldMapData(Global.DungeonIndex).MLT_Kind == 3)
                    {
                        if (DungeonList[i].GetComponent<WorldMapIndexData>()._MapIndex == Global.DungeonIndex)
                        {
                            _AutoScroll = true;
                            OnClickDungeonIcon(DungeonList[i]);
                            break;
                        }
                    }
                    else
                    {
                        if (DungeonList[i].GetComponent<WorldMapIndexData>()._MapIndex == max_temp)
                        {
                            _AutoScroll = true;
                            OnClickDungeonIcon(DungeonList[i]);
                            break;
                        }
                    }
                }

                break;
            case Define.DUNGEON_START.BEFORE:
                for (int i = 0; i < DungeonList.Length; i++)
                {
                    Singleton<XMLSingleton>.Instance.FindWorldMapGroup(MLT_GROUP);
                    int max_temp = 0;
                    for (int j = 0; j < XMLSingleton.AllMapList.Count; j++)
                    {
                        if (MLT_INDEX == XMLSingleton.AllMapList[j].MLT_Index)
                        {
                            // MLT_INDEX is already the stage chosen (OnClickNormalDungeonBtn
                            // stepped back to it), so it is selected as it is, as in NEXT.
                            max_temp = XMLSingleton.AllMapList[j].MLT_Index;
                            break;
                        }
                    }

                    if (Singleton<XMLSingleton>.Instance.FindWorldMapData(Global.DungeonIndex).MLT_Kind == 3)
                    {
                        if (DungeonList[i].GetComponent<WorldMapIndexData>()._MapIndex == Global.DungeonIndex)
                        {
                            _AutoScroll = true;
                            OnClickDungeonIcon(DungeonList[i]);
                            break;
                        }
                    }
                    else
                    {
                        if (DungeonList[i].GetComponent<WorldMapIndexData>()._MapIndex == max_temp)
                        {
                            _AutoScroll = true;
                            OnClickDungeonIcon(DungeonList[i]);
                            break;
                        }
                    }
                }

                break;
        }
    }

    /// <summary>
    /// Handles a click on a group tab. It highlights the tab, rebuilds the stage list for that
    /// group and finally selects the first row. The last step overrides any row that
    /// CategoryInfoSetting picked.
    /// </summary>
    void OnDungeonCategory(GameObject obj)
    {
        int CheckIndex = obj.GetComponent<WorldMapIndexData>()._MapIndex;
        for (int i = 0; i < DungeonCategory.transform.childCount; i++)
        {
            if (DungeonCategory.transform.GetChild(i).GetComponent<WorldMapIndexData>()._MapIndex == CheckIndex)
            {
                UIManager.ChangeBtnColor(obj.GetComponent<UISprite>(), obj.transform.FindChild("Label").GetComponent<UILabel>(), true);
            }
            else
            {
                UIManager.ChangeBtnColor(DungeonCategory.transform.GetChild(i).GetComponent<UISprite>(), DungeonCategory.transform.GetChild(i).transform.FindChild("Label").GetComponent<UILabel>(), false);
            }
        }

        int ClearDungeon = Singleton<WorldData>.Instance.m_playerData.LastClearDunIndex;
        // When the player is already past this tab's group, progress is measured from that group's
        // last map, so every row of the group counts as reachable.
        if (Singleton<XMLSingleton>.Instance.FindWorldMapData(ClearDungeon).MLT_Group > CheckIndex)
        {
            Singleton<XMLSingleton>.Instance.FindWorldMapGroup(CheckIndex);
            ClearDungeon = XMLSingleton.AllMapList[XMLSingleton.AllMapList.Count - 1].MLT_Index;
        }

        WorldMapData temp = Singleton<XMLSingleton>.Instance.FindWorldMapData(ClearDungeon);
        if (temp.MLT_Group == CheckIndex)
        {
            Singleton<XMLSingleton>.Instance.FindWorldMapGroup(temp.MLT_Group);
            for (int i = 0; i < XMLSingleton.AllMapList.Count; i++)
            {
                if (ClearDungeon == XMLSingleton.AllMapList[i].MLT_Index)
                {
                    // Inside the player's current group, the stage after the reference clear is
                    // used, or the last map when the reference is the group's final map.
                    if (i == (XMLSingleton.AllMapList.Count - 1)) {
                        CategoryInfoSetting(CheckIndex, XMLSingleton.AllMapList[XMLSingleton.AllMapList.Count - 1].MLT_Index);
                    } else {
                        CategoryInfoSetting(temp.MLT_Group, XMLSingleton.AllMapList[i + 1].MLT_Index);
                    }
                    break;
                }
            }
        }
        else
        {
            CategoryInfoSetting(CheckIndex, XMLSingleton.AllMapList[XMLSingleton.AllMapList.Count - 1].MLT_Index);
        }

        _AutoScroll = true;

        OnClickDungeonIcon(DungeonList[0]);
    }

    /// <summary>
    /// Records the chosen row as Global.DungeonIndex, moves the G_Check marker onto it and shows
    /// the stage details. The details receive true when the row's LockDark is inactive.
    /// </summary>
    void OnClickDungeonIcon(GameObject obj) {

        bool TempLock = !obj.transform.FindChild("LockDark").gameObject.activeInHierarchy;    // false == LockDark 있는 놈

        // The flag is cleared before scrolling, so the next direct click does not scroll the list.
        if (_AutoScroll)
        {
            _AutoScroll = false;

            UIScrollView tempScrollView = DungeonInfoUI.transform.FindChild("MapList").GetComponent<UIScrollView>();
            UIGrid tempGrid = DungeonInfoUI.transform.FindChild("MapList/UIGrid").GetComponent<UIGrid>();
            int childCnt = DungeonInfoUI.transform.FindChild("MapList/UIGrid").childCount;

            UtilScroll.fun_SetDragAmount(tempScrollView, tempGrid, obj, childCnt);
        }
        G_Check.SetActive(true);
        // Reparenting and then zeroing the local position places the marker exactly on the row.
        G_Check.transform.parent = obj.transform;
        G_Check.transform.localPosition = Vector3.zero;

        Global.DungeonIndex = obj.GetComponent<WorldMapIndexData>()._MapIndex;

        dungeonInfoWindow.setInfo(Global.DungeonIndex, TempLock);  // SELECTED DUNGEON INFO
    }

    /// <summary>
    /// Requires a selected stage, because Global.DungeonIndex 0 shows the localized warning
    /// instead. It resets the repeat choice to single play, opens the normal enter step and fills
    /// the entry button with the map name and the energy cost.
    /// </summary>
    public void OnNormalDungeonTeamManager()        // ENTERDUNGEONSTEP : NORMAL - btn action
	{
        if(Global.DungeonIndex != 0) {
			if(DungeonInfoUI.activeInHierarchy){
				DungeonInfoUI.SetActive(false);
			}
			// 1회 진행
			DungeonEnterStep.transform.FindChild("UI_Dungeon/CommandItem/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetTextValue("code.109");
			BackgroundManager.CHANGE = true;
			// The repeat panel is activated before its None child is selected, so the check mark
			// is moved onto an active object.
			conti_normalItem.SetActive(true);
            OnClickReplayDungeon(conti_normalItem.transform.FindChild("None").gameObject);
			ShowDungeonEnterStep(DungeonType.NORMAL);

			WorldMapData temp = Singleton<XMLSingleton>.Instance.FindWorldMapData(Global.DungeonIndex);
			DungeonEnterStep.transform.FindChild("UI_Dungeon/Btn_EnterDungeon/IC").GetComponent<UISprite>().spriteName = "IC_Energy";
			DungeonEnterStep.transform.FindChild("UI_Dungeon/Btn_EnterDungeon/MapTitle").GetComponent<UILabel>().text = temp.MLT_Name + LanguageManager.Instance.GetTextValue("code.110");
			// The energy cost is shown as a negative number; a map costing 6 energy shows "-6".
			DungeonEnterStep.transform.FindChild("UI_Dungeon/Btn_EnterDungeon/NeedEnergy").GetComponent<UILabel>().text = string.Format("-{0}", temp.MLT_UseEng);

			EventMainUI.em.DrawCharacterDeath(true);
		}
		else
		{
			string Msg = LanguageManager.Instance.GetTextValue("code.327");
			MsgBox.show(Msg, "null");
		}
    }

    void OnClickGetRewardView()
    {
        RewardItemUI.SetActive(true);
    }

    void CloseGetRewardView()
    {
        RewardItemUI.SetActive(false);
    }

    /// <summary>
    /// Each reward icon name selects a different fourth argument, from 3 to 6, for the tooltip
    /// request. Names other than Icon1 to Icon4 do nothing.
    /// </summary>
    void RewardItemToolView(GameObject obj)
    {
        if (obj.name == "Icon1")
        {
            ToolTipManager.instance.RequestPopupUI(Global.MAIN.ToolTipBox, obj.GetComponent<ChildIndex>().index, 1, 3, 0);
        }
        else if (obj.name == "Icon2")
        {
            ToolTipManager.instance.RequestPopupUI(Global.MAIN.ToolTipBox, obj.GetComponent<ChildIndex>().index, 1, 4, 0);
        }
        else if (obj.name == "Icon3")
        {
            ToolTipManager.instance.RequestPopupUI(Global.MAIN.ToolTipBox, obj.GetComponent<ChildIndex>().index, 1, 5, 0);
        }
        else if (obj.name == "Icon4")
        {
            ToolTipManager.instance.RequestPopupUI(Global.MAIN.ToolTipBox, obj.GetComponent<ChildIndex>().index, 1, 6, 0);
        }
    }

    void CloseDungeon()
    {
        DungeonInfoUI.SetActive(false);
    }

    /// <summary>
    /// Moves to the previous page of five groups and rebuilds the normal list. Kind-3 maps and the
    /// first page (groups 1 to 5) return without changes.
    /// </summary>
    void PreBtn()
    {
        WorldMapData temp = Singleton<XMLSingleton>.Instance.FindWorldMapData(selectedDunIndex);
		int FIRST_GROUP = temp.MLT_Group;

		if (temp.MLT_Kind == 3)
		{
			return;
		}

        int First_Group = 0;
        if ((First_Group = FIRST_GROUP - 1) < 5)
        {
            GameDebug.Log("First is Page");
            return;
        }
        else
        {
            // Gives the first group of the previous page. Example: group 13 gives 13-5-2=6, so the
            // page becomes groups 6 to 10.
            First_Group = FIRST_GROUP - 5 - ((FIRST_GROUP - 1) % 5);
        }

        List<WorldMapData> tempNextGroup = Singleton<XMLSingleton>.Instance.GetGroupListByGroup(First_Group);
        WorldMapData Clear = Singleton<XMLSingleton>.Instance.FindWorldMapData(Singleton<WorldData>.Instance.m_playerData.LastClearDunIndex);

        // A page group the player has reached opens on its last map, and an unreached one on its
        // first map. The group list must not be empty.
        if (First_Group <= Clear.MLT_Group)
        {
            selectedDunIndex = tempNextGroup[tempNextGroup.Count - 1].MLT_Index;
        }
        else
        {
            selectedDunIndex = tempNextGroup[0].MLT_Index;
        }

        NormalDungeon(selectedDunIndex);
    }

    /// <summary>
    /// Moves to the next page of five groups, using GetLastDunGroup(MAP_KIND.NORMAL) as the upper
    /// bound. It returns when fewer than five groups lie beyond the current one, and kind-3 maps
    /// never page.
    /// </summary>
    void NextBtn()
    {
        WorldMapData temp = Singleton<XMLSingleton>.Instance.FindWorldMapData(selectedDunIndex);
        int Last_Group = temp.MLT_Group;
		if (temp.MLT_Kind == 3)
		{
			return;
		}

		int Last_Dungeon = Singleton<XMLSingleton>.Instance.GetLastDunGroup(MAP_KIND.NORMAL);
        if(Last_Dungeon - Last_Group < 5) {
            GameDebug.Log("Finish is Page");
            return ;
        } else {
            // Gives the first group of the next page. Example: group 13 gives 13+5-2=16, so the
            // page becomes groups 16 to 20.
            Last_Group = Last_Group + 5 - ((Last_Group - 1) % 5);
        }

        List<WorldMapData> tempNextGroup = Singleton<XMLSingleton>.Instance.GetGroupListByGroup(Last_Group);
        WorldMapData Clear = Singleton<XMLSingleton>.Instance.FindWorldMapData(Singleton<WorldData>.Instance.m_playerData.LastClearDunIndex);

        if (Last_Group <= Clear.MLT_Group)
        {
            selectedDunIndex = tempNextGroup[tempNextGroup.Count - 1].MLT_Index;
        }
        else
        {
            selectedDunIndex = tempNextGroup[0].MLT_Index;
        }

        NormalDungeon(selectedDunIndex);
    }

    /// <summary>
    /// Starts the friend-selection step; c_replay_play sets the run mode and registers MoveDungeon
    /// as the callback.
    /// </summary>
    void OnDungeonFriend()
    {
		if(c_replay_play())
			return;
    }
		
	/// <summary>
	/// Checks free creature and item slots before entry. DAILY needs 1 spare slot, CONTI_A 4 and
	/// CONTI_B 9; other cases only need fewer than full. A full item inventory always gives
	/// Impossible_item, and Impossible_cre only results when items still have room.
	/// </summary>
	public static Define.DungeonInCheck DungeonInCheckSlot(Define.DungeonType type, DUNGEON_MODE inMode = DUNGEON_MODE.NORMAL) {
		Define.DungeonInCheck returnValue = Define.DungeonInCheck.Possible;
		int invenCount = Singleton<WorldData>.Instance.m_playerData.GetInvenItemCount();
		int invenSize = Singleton<WorldData>.Instance.m_playerData.m_itemInvenData.SlotCount;
		int petInvenSize = Singleton<WorldData>.Instance.m_playerData.m_petInvenData.SlotCount;
		// DAILY is tested first, so a daily entry uses its own margin whatever inMode is.
		if (type == Define.DungeonType.DAILY)
		{
			if ( Singleton<WorldData>.Instance.m_playerData.GetPetCount() < petInvenSize - 1 &&  invenCount < invenSize - 1 )
				returnValue = Define.DungeonInCheck.Possible;
			else if ( Singleton<WorldData>.Instance.m_playerData.GetPetCount() >= petInvenSize - 1 &&  invenCount < invenSize - 1 )
				returnValue = Define.DungeonInCheck.Impossible_cre;
			else
				returnValue = Define.DungeonInCheck.Impossible_item;

		}
		else if( inMode == DUNGEON_MODE.CONTI_A )
		{
			// Example: with 50 creature slots and 46 creatures, 46 < 46 fails, so CONTI_A gives
			// Impossible_cre while items still have room.
			if ( Singleton<WorldData>.Instance.m_playerData.GetPetCount() < petInvenSize - 4 &&  invenCount < invenSize - 4 )
				returnValue = Define.DungeonInCheck.Possible;
			else if ( Singleton<WorldData>.Instance.m_playerData.GetPetCount() >= petInvenSize - 4 &&  invenCount < invenSize - 4 )
				returnValue = Define.DungeonInCheck.Impossible_cre;
			else
				returnValue = Define.DungeonInCheck.Impossible_item;
		}
		else if( inMode == DUNGEON_MODE.CONTI_B )
		{
			if ( Singleton<WorldData>.Instance.m_playerData.GetPetCount() < petInvenSize - 9 &&  invenCount < invenSize - 9 )
				returnValue = Define.DungeonInCheck.Possible;
			else if ( Singleton<WorldData>.Instance.m_playerData.GetPetCount() >= petInvenSize - 9 &&  invenCount < invenSize - 9 )
				returnValue = Define.DungeonInCheck.Impossible_cre;
			else
				returnValue = Define.DungeonInCheck.Impossible_item;
		}
		else
		{
			if ( Singleton<WorldData>.Instance.m_playerData.GetPetCount() < petInvenSize &&  invenCount < invenSize )
				returnValue = Define.DungeonInCheck.Possible;
			else if ( Singleton<WorldData>.Instance.m_playerData.GetPetCount() >= petInvenSize &&  invenCount < invenSize )
				returnValue = Define.DungeonInCheck.Impossible_cre;
			else
				returnValue = Define.DungeonInCheck.Impossible_item;
		}

		GameDebug.Log("Dungeon Enter Statue : "+ returnValue);

		return returnValue;
	}

    /// <summary>
    /// Starts the normal entry request when slots allow it. Otherwise it shows the localized
    /// item-full or creature-full message; the final else covers Impossible_cre.
    /// </summary>
    public void moveDungeon_mode( DUNGEON_MODE in_mode )
    {
        if ( DungeonInCheckSlot( Define.DungeonType.NORMAL, in_mode ) == DungeonInCheck.Possible )	// 던전 리플/일반 진행 가능시 던전진행 API 호출.
            StartCoroutine(DungeonINAPI(in_mode));
        else if( DungeonInCheckSlot( Define.DungeonType.NORMAL, in_mode ) == DungeonInCheck.Impossible_item )
        {
            string msg = LanguageManager.Instance.GetTextValue("code.326");
            MsgBox.show(msg, "null");
        }
        else {
            string msg = LanguageManager.Instance.GetTextValue("code.325");
            MsgBox.show(msg, "null");
        }
    }

	/// <summary>
	/// Boss entry always uses NORMAL mode, so it only needs inventories below full and never
	/// reserves space for repeats.
	/// </summary>
	public void BossDungeon_mode()
	{
		if ( DungeonInCheckSlot( Define.DungeonType.BOSS, DUNGEON_MODE.NORMAL ) == DungeonInCheck.Possible )	// 던전 리플/일반 진행 가능시 던전진행 API 호출.
            StartCoroutine(BossDungeonINAPI());
        else if( DungeonInCheckSlot( Define.DungeonType.BOSS, DUNGEON_MODE.NORMAL ) == DungeonInCheck.Impossible_item )
        {
            string msg = LanguageManager.Instance.GetTextValue("code.326");
            MsgBox.show(msg, "null");
        }
        else {
            string msg = LanguageManager.Instance.GetTextValue("code.325");
            MsgBox.show(msg, "null");
        }
	}

	public void SecretDungeon_mode()
	{
        if (DungeonInCheckSlot(Define.DungeonType.SECRET, DUNGEON_MODE.NORMAL) == DungeonInCheck.Possible)	// 던전 리플/일반 진행 가능시 던전진행 API 호출.
            StartCoroutine(SecretDungeonINAPI());
        else if (DungeonInCheckSlot(Define.DungeonType.SECRET, DUNGEON_MODE.NORMAL) == DungeonInCheck.Impossible_item)
        {
            string msg = LanguageManager.Instance.GetTextValue("code.326");
            MsgBox.show(msg, "null");
        }
        else
        {
            string msg = LanguageManager.Instance.GetTextValue("code.325");
            MsgBox.show(msg, "null");
        }

    }

	/// <summary>
	/// The friend list calls this after a companion is chosen. It routes on MLT_Kind: kinds 1 and 3
	/// use the stored dunMode, 2 is a boss and 10 is a secret dungeon. DungeonGlobal.m_gDunType is
	/// set before the request starts.
	/// </summary>
	public void MoveDungeon()
	{
		WorldMapData wmap = Singleton<XMLSingleton>.Instance.FindWorldMapData(Global.DungeonIndex);
        if(wmap == null) {
            MsgBox.show("DungeonINAPI error : worldmap data is null: " + Global.DungeonIndex, "null");
            return ;
        }

        if ( wmap.MLT_Kind == 1 || wmap.MLT_Kind == 3 )      // MLT_Kind == 1 : Normal Dungeon
        {
            DungeonGlobal.m_gDunType = DungeonType.NORMAL;
            moveDungeon_mode(dunMode);
        }
		else if (wmap.MLT_Kind == 2)
        {
            DungeonGlobal.m_gDunType = DungeonType.BOSS;
            BossDungeon_mode();
        }
		else if (wmap.MLT_Kind == 10)
        {
            DungeonGlobal.m_gDunType = DungeonType.SECRET;
            SecretDungeon_mode();
        }
		else{
			Debug.LogError("DungeonINAPI error:kind is !(normal|boss|secret|northland) ");
		}
    }
		
	/// <summary>
	/// Sends the normal entry request with deck, companion, stage and buff flags. On response code
	/// 100 it applies the result locally. Other codes with an OK response show the error popup; a
	/// response that is not OK does nothing here.
	/// </summary>
	public IEnumerator DungeonINAPI(DUNGEON_MODE in_mode)
    {
		// The friend list is closed first, and its buff toggles are then read for the flags.
		Singleton<DungeonFriendListView>.Instance.onClose();

        WWWForm form = new WWWForm();
        PlayerData playerData = Singleton<WorldData>.Instance.m_playerData;

        if (Singleton<DungeonFriendListView>.Instance.buff_gold.GetComponent<buffitemEvent>().b_use)
            gold_div = 1;
        else
            gold_div = 0;
        if (Singleton<DungeonFriendListView>.Instance.buff_exp.GetComponent<buffitemEvent>().b_use)
            exp_div = 1;
        else
            exp_div = 0;
        if (Singleton<DungeonFriendListView>.Instance.buff_speed.GetComponent<buffitemEvent>().b_use)
            speed_div = 1;
        else
            speed_div = 0;

        form.AddField("deck", playerData.m_deckData.CurDeckNum);
        form.AddField("friend", SocialFriendData.UserCode);
        form.AddField("dungeon_index", Global.DungeonIndex);

        form.AddField("gold_div", gold_div);
        form.AddField("exp_div", exp_div);
        form.AddField("speed_div", speed_div);


		ResponseData r = new ResponseData();
		yield return StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.DUNGEON_DUNGEONIN, r, form, false));
		JSONNode node = r.node;
		int err = r.responseCode;

		if(r.isOK)
		{
			if (err == 100)
			{
                // Pet data for the dungeon is loaded and awaited before quests, energy and
                // feathers are updated.
                yield return StartCoroutine(DungeonGlobal.SetDungeonInPetData());

                EventQuest.instance.RegisterCompleteQuest(node, true);

                RetentionManager.retention(RetentionManager.PLAY_NORMALDUNGEON, Global.DungeonIndex.ToString());
				// The speed-max option is enabled when the server's enable.enable value is
				// nonzero.
				DungeonGlobal.b_SpeedMaxEnable = (node["enable"]["enable"].AsInt == 0) ? false : true;

				// Energy is reduced locally by one run's MLT_UseEng, even when a repeat mode was
				// chosen.
				Singleton<WorldData>.Instance.m_playerData.Energy -= Singleton<XMLSingleton>.Instance.FindWorldMapData(Global.DungeonIndex).MLT_UseEng;
                LocalPushShooter.ShootEnergy();

				int getFeather = node["feather_info"]["GetFeather"].AsInt;
				int totalFeather = node["feather_info"]["TotalFeather"].AsInt;
				Singleton<WorldData>.Instance.m_playerData.Feather = totalFeather;

				Singleton<WorldData>.Instance.m_playerData.NowDunIndex = Global.DungeonIndex;

				playerData.LastVillageLevel = playerData.VillageLevel;

                // BG Music Stop
                Singleton<SoundManager>.Instance.StopBGM();
                BackgroundManager.clearDic();

                // No scene load starts in this method; the tutorial check for this stage is its
                // last step.
                StartCoroutine(NewTutorialManger.co_checkTutorial((uint)Global.DungeonIndex, TutorialType.beforeDungeon));
            }
			else
			{
				MsgBox.showBugMsg(r.url, r.responseCode);
			}
		}
    }

	/// <summary>
	/// Same request and local updates as DungeonINAPI, but sent to the boss endpoint; feathers and
	/// NowDunIndex are not updated. On success it loads the Loading scene itself.
	/// </summary>
	public IEnumerator BossDungeonINAPI()
	{
		Singleton<DungeonFriendListView>.Instance.onClose();

		WWWForm form = new WWWForm();
		PlayerData playerData = Singleton<WorldData>.Instance.m_playerData;

		if (Singleton<DungeonFriendListView>.Instance.buff_gold.GetComponent<buffitemEvent>().b_use)
			gold_div = 1;
		else
			gold_div = 0;
		if (Singleton<DungeonFriendListView>.Instance.buff_exp.GetComponent<buffitemEvent>().b_use)
			exp_div = 1;
		else
			exp_div = 0;
		if (Singleton<DungeonFriendListView>.Instance.buff_speed.GetComponent<buffitemEvent>().b_use)
			speed_div = 1;
		else
			speed_div = 0;

		form.AddField("deck", playerData.m_deckData.CurDeckNum);
		form.AddField("friend", SocialFriendData.UserCode);
		form.AddField("dungeon_index", Global.DungeonIndex);

		form.AddField("gold_div", gold_div);
		form.AddField("exp_div", exp_div);
		form.AddField("speed_div", speed_div);


		ResponseData r = new ResponseData();
        yield return StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.DUNGEON_BOSSDUNIN, r, form, false));
        JSONNode node = r.node;
        int err = r.responseCode;

        if (r.isOK)
        {
            if (err == 100)
            {
                yield return StartCoroutine(DungeonGlobal.SetDungeonInPetData());

                EventQuest.instance.RegisterCompleteQuest(node, true);

                RetentionManager.retention(RetentionManager.PLAY_BOSSDUNGEON, Global.DungeonIndex.ToString());
                DungeonGlobal.b_SpeedMaxEnable = (node["enable"]["enable"].AsInt == 0) ? false : true;

				playerData.LastVillageLevel = playerData.VillageLevel;

				Singleton<WorldData>.Instance.m_playerData.Energy -= Singleton<XMLSingleton>.Instance.FindWorldMapData(Global.DungeonIndex).MLT_UseEng;

                // BG Music Stop
                Singleton<SoundManager>.Instance.StopBGM();
                BackgroundManager.clearDic();

                // Loading_Number is set before the load begins so the loading scene knows which
                // scene follows. The Loading scene comes from a downloaded asset bundle when
                // _VerCDN is set, and is otherwise loaded from the build.
                EnterLoadPage.Loading_Number = Define.Loading_Scene.Loading_Dungeon_Scene;
                if (DunCallSample._VerCDN) {
                string url = string.Format("{0}/{1}", ServerInfoManager.Instance.PatchMapURL, "loading.asset");
                StartCoroutine(AssetbundleManager.downloadAssetBundle(url, "Loading"));
                }
                else {
                Application.LoadLevelAsync("Loading");
                }
            }
            else
            {
                MsgBox.showBugMsg(r.url, r.responseCode);
            }
        }
    }

	/// <summary>
	/// The secret entry sends only the deck number and the chosen secret's db_idx, without a
	/// companion or buff flags. It does not close the friend list first.
	/// </summary>
	public IEnumerator SecretDungeonINAPI ( ) {
        WWWForm form = new WWWForm();
        PlayerData playerData = Singleton<WorldData>.Instance.m_playerData;

        form.AddField("deck_no", playerData.m_deckData.CurDeckNum);
        form.AddField("db_idx", DungeonGlobal.currentSecret_db_idx);

		ResponseData r = new ResponseData();
		yield return StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.DUNGEON_SECRETIN, r, form, false));
		JSONNode node = r.node;
		int err = r.responseCode;

		if(r.isOK)
		{
			if (err == 100)
			{
                yield return StartCoroutine(DungeonGlobal.SetDungeonInPetData());

                EventQuest.instance.RegisterCompleteQuest(node, true);

                RetentionManager.retention(RetentionManager.PLAY_SECRET, Global.DungeonIndex.ToString());
                DungeonGlobal.b_SpeedMaxEnable = (node["enable"]["enable"].AsInt == 0) ? false : true;

                // Continuous_Count is set to -1 for secret runs, which differs from the 0 used for
                // a single normal run.
                Global.Continuous_Count = -1;

				Singleton<WorldData>.Instance.m_playerData.Energy -= Singleton<XMLSingleton>.Instance.FindWorldMapData(Global.DungeonIndex).MLT_UseEng;
                LocalPushShooter.ShootEnergy();

				int getFeather = node["feather_info"]["GetFeather"].AsInt;
				int totalFeather = node["feather_info"]["TotalFeather"].AsInt;
				Singleton<WorldData>.Instance.m_playerData.Feather = totalFeather;

				playerData.LastVillageLevel = playerData.VillageLevel;

                // BG Music Stop
                Singleton<SoundManager>.Instance.StopBGM();
                BackgroundManager.clearDic();

                EnterLoadPage.Loading_Number = Define.Loading_Scene.Loading_Dungeon_Scene;
                if (DunCallSample._VerCDN) {
                string url = string.Format("{0}/{1}", ServerInfoManager.Instance.PatchMapURL, "loading.asset");
                StartCoroutine(AssetbundleManager.downloadAssetBundle(url, "Loading"));
                }
                else {
                Application.LoadLevelAsync("Loading");
                }
            }
			else
			{
				MsgBox.showBugMsg(r.url, r.responseCode);
			}
		}
    }

    IEnumerator OnClickEnterDungeon()
    {
		yield break;
    }

    IEnumerator LoadSocialFriendData()
    {
        yield break;
    }

    void TogetherSocialFriend(GameObject obj)
    {
    }

	IEnumerator SpendEnergy(short DunIndex)
	{
		UnityEngine.Debug.LogError("THIS FUNCTION IS OBSOLETED");
		yield break;
	}

	IEnumerator MoveBossDun(short item)
	{
		UnityEngine.Debug.LogError("THIS FUNCTION IS OBSOLETED");
		yield break;
	}
	
	public void DungeonQuest()
	{
		UnityEngine.Debug.LogError("THIS FUNCTION IS OBSOLETED");
	}

	IEnumerator DungeonReward()
	{
		UnityEngine.Debug.LogError("THIS FUNCTION IS OBSOLETED");
		yield break;
	}

	IEnumerator RewardListSetting(GameObject reward)
	{
		UnityEngine.Debug.LogError("THIS FUNCTION IS OBSOLETED");
		yield break;
	}

    /// <summary>
    /// Opens the map list popup and then the normal popup, in that order, through the coroutine.
    /// </summary>
    public void TutorialToDungeonUI()
    {
        StartCoroutine(DungeonSelectPopupOpen());
    }


	public IEnumerator DungeonSelectPopupOpen()
	{
        yield return StartCoroutine(ListPopup());
        NormalDungeon();
    }

	/// <summary>
	/// Waits one frame, then sends the list-open message. DontRequireReceiver means a target
	/// without that method is ignored silently.
	/// </summary>
	public IEnumerator ListPopup()
    {
		yield return null;
        //맵 리스트 팝업 오픈코드

        Global.MAIN.DungeonListPopupOpen.target.SendMessage(Global.MAIN.DungeonListPopupOpen.functionName, Global.MAIN.DungeonListPopupOpen.gameObject, SendMessageOptions.DontRequireReceiver);

    }

	/// <summary>
	/// Opens the normal dungeon popup. When the player came back with a pending start mode, it
	/// resets the mode to NONE and goes straight to the enter step. The popup is opened while
	/// gLastStart still holds its value.
	/// </summary>
	void NormalDungeon()	{
		Global.MAIN.NormalDungeonPopupOpen.target.SendMessage(Global.MAIN.NormalDungeonPopupOpen.functionName, base.gameObject, SendMessageOptions.DontRequireReceiver);
		if(DungeonGlobal.gLastStart != Define.DUNGEON_START.NONE)
		{
			DungeonGlobal.gLastStart = Define.DUNGEON_START.NONE;
			OnNormalDungeonTeamManager();
		}
    }

    public void NorthLandSelectPopupOpen()
    {
        NorthDungeon();
    }

    /// <summary>
    /// Same flow as NormalDungeon, but opens the north-land popup. The same normal enter step
    /// follows.
    /// </summary>
    void NorthDungeon()
    {
        Global.MAIN.NorthLandPopupOpen.target.SendMessage(Global.MAIN.NorthLandPopupOpen.functionName, base.gameObject, SendMessageOptions.DontRequireReceiver);

		if (DungeonGlobal.gLastStart != Define.DUNGEON_START.NONE)
		{
			DungeonGlobal.gLastStart = Define.DUNGEON_START.NONE;
			OnNormalDungeonTeamManager();
		}
    }

    void ExitSelectDungeon()
    {
        DungeonInfoUI.gameObject.SetActive(false);
    }

    void BtnCreatureChange()
    {
        EventPetInven.ep.Menu_Alaways.SetActive(true);
        EventPetInven.ep.Menu_CreInven.SetActive(true);
        EventPetInven.ep.Menu_TeamManager.SetActive(true);
    }

    void BtnCharacterChange()
    {
        
    }

    /// <summary>
    /// Fetches a map's name from the server and writes it into the given label on code 100. It
    /// waits only one frame when the cache is not ready, and does not loop until it is.
    /// </summary>
    public IEnumerator GetBossMapInfoAPI(short mapindex, UILabel _Label)
    {
        if (!Caching.ready)
            yield return null;

        WWWForm form = new WWWForm();
        form.AddField("map_index", mapindex);

        ResponseData r = new ResponseData();
		yield return StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.OTHER_GETMAPVALUE, r, form, false));
		JSONNode node = r.node;

		if(r.isOK && r.responseCode == 100)
		{
			_Label.text = Util.UnencodeJSONUnicode(node["MLT_Name"]);
		}
    }

    /// <summary>
    /// Builds the section list 8, 16, 24 and so on, one per category tab after the first. Example:
    /// MAX_DUNGEON_CATEGORY_TAB 4 gives 8, 16 and 24.
    /// </summary>
    void showBosskeyDungeonList() {
        GameDebug.Log("showBosskeyDungeonList");

        MsgBox.closePopup();

        List<int> sections2 = new List<int>();

        for (int i=1;i<Define.Define.MAX_DUNGEON_CATEGORY_TAB;i++) {
            sections2.Add (i * 8);
        }
        Singleton<NavigatorManager>.Instance.showDungeonList( sections2 );
    }


	#region // CONTI ITEM
	private bool c_batt_check( int in_count, int in_cost, int in_errMsg_id )
	{
        Delegate_func_int Check_Error = (int in_val) =>
        {
            string msg = string.Empty;

            if (in_val == WARN_MSG_ENERGY_NOT_ENOUGH_A)
            {
            	msg = LanguageManager.Instance.GetTextValue("code.387");
            }
            else if (in_val == WARN_MSG_MONEY_NOT_ENOUGH)
            {
            	msg=LanguageManager.Instance.GetTextValue("code.389");
            }
            else if (in_val == WARN_MSG_ENERGY_NOT_ENOUGH_B)
            {
            	msg=LanguageManager.Instance.GetTextValue("code.388");
            }

            Global.UnitKindNum = 3;
            MsgBox.show(msg, "null");
			return;
        };

		WorldMapData dun_data = Singleton<XMLSingleton>.Instance.FindWorldMapData(Global.DungeonIndex);
		if(dun_data == null)
		{
			GameDebug.Log(String.Format("FindWorldMapData failed at Index: {0}",Global.DungeonIndex));
			return false;
		}

		int energy_need = dun_data.MLT_UseEng * in_count;
		if(Singleton<WorldData>.Instance.m_playerData.Energy < energy_need)		// 에너지가 부족하면
		{
			Check_Error( in_errMsg_id );
			return false;
		}
		if(Singleton<WorldData>.Instance.m_playerData.Gold < in_cost)	// 골드가 부족하면
		{
        	Check_Error(WARN_MSG_MONEY_NOT_ENOUGH);
        	return false;        
		}
        
        return true;
	}
	/// <summary>
	/// Returns the item's buyMoney, or 0 when the id does not resolve; a missing item therefore
	/// costs nothing.
	/// </summary>
	private int getItem_Money( int in_id )
	{
		ItemData data = Singleton<XMLSingleton>.Instance.FindItemList( in_id );
		if(data != null)
			return data.buyMoney;
		return 0;
	}
	#endregion

    #region // DUNGEON STATUS

    /// <summary>
    /// Message ids that Check_Error maps to localized warnings. The two energy ids tell the
    /// five-run case from the ten-run case, and another id shows no text.
    /// </summary>
    private const int WARN_MSG_ENERGY_NOT_ENOUGH_A  = 1087;
    private const int WARN_MSG_ENERGY_NOT_ENOUGH_B  = 1089;
    private const int WARN_MSG_MONEY_NOT_ENOUGH     = 1088;
	private const int WARN_MSG_OK					= 25 ;

    // DUNGEON ENTER TYPE CHANGE
    public void ShowDungeonEnterStep(DungeonType type)
    {
        m_uiinfo = setData(DungeonEnterStep, Define.Define.layer_WINDOW, LanguageManager.Instance.GetTextValue("code.103"), this.gameObject, "CloseEnter", true);
        BackgroundManager.SetdicBS(m_uiinfo, true, true);

        DungeonEnterStep.transform.FindChild("UI_Dungeon").gameObject.SetActive(false);
        DungeonEnterStep.transform.FindChild("UI_Association").gameObject.SetActive(false);
        DungeonEnterStep.transform.FindChild("UI_DayDungeon").gameObject.SetActive(false);		// DAILY REPEAT

		DungeonEnterStep.transform.FindChild("UI_PVP").gameObject.SetActive(false);
        DungeonEnterStep.transform.FindChild("UI_Secret").gameObject.SetActive(false);
			

		// Fills a repeat row's name and gold cost from the item list. Both item ids must resolve,
		// because item_data is used without a null check when the Name child exists.
		DelegateFunc_replay_label draw_repeat_label = (GameObject in_obj,int in_val1 )=>
			{
				if(in_obj == null) return;
				ItemData item_data = null;

                UnityEngine.Transform temp = in_obj.transform.FindChild("Name");

                item_data = Singleton<XMLSingleton>.Instance.FindItemList(in_val1);
                if (temp)
                {
                    string temp_text = item_data.name;
                    temp.GetComponent<UILabel>().text = temp_text;
                }


				int need_gold = 0;
				string use_count = string.Empty;
				if(in_val1 == Global.ITEM_LIST_CONTI_A)
				{
					need_gold = item_data.buyMoney;
					use_count = string.Format(LanguageManager.Instance.GetTextValue("code.267"), Global.CONTINUOUS_BATT_A_COUNT);
				}
                else if (in_val1 == Global.ITEM_LIST_CONTI_B)
				{
					need_gold = item_data.buyMoney;
					use_count = string.Format(LanguageManager.Instance.GetTextValue("code.267"), Global.CONTINUOUS_BATT_B_COUNT);
				}

                temp = in_obj.transform.FindChild("NeedGold");
                if (temp)
                    temp.GetComponent<UILabel>().text = string.Format("{0}", need_gold);
            };
        switch (type)
        {
		    case Define.DungeonType.NORMAL:
				conti_normalItem.SetActive(true);

                // Below LIMIT_LEVEL_CONTINUOUS, the Impossible overlays cover the five- and
                // ten-run options.
                if (Singleton<WorldData>.Instance.m_playerData.AboveVillageLevel(LIMIT_LEVEL_CONTINUOUS)) {
                    conti_normalItem.transform.FindChild("Five/Impossible").gameObject.SetActive(false);
                    conti_normalItem.transform.FindChild("Ten/Impossible").gameObject.SetActive(false);
                } else {
                    conti_normalItem.transform.FindChild("Five/Impossible").gameObject.SetActive(true);
                    conti_normalItem.transform.FindChild("Ten/Impossible").gameObject.SetActive(true);
                }
			    DungeonEnterStep.transform.FindChild("UI_Dungeon").gameObject.SetActive(true);
        	break;
		    case Define.DungeonType.ALLIANCE_WAR:
        	{
				AllianceMapData temp_Map = Singleton<XMLSingleton>.Instance.FindAllianceMapIndex(EventAssociation.AsMapIndex);
				DungeonEnterStep.transform.FindChild("UI_Association/CommandItem/BG/Easy/Label").GetComponent<UILabel>().text = string.Format(LanguageManager.Instance.GetTextValue("code.322"), temp_Map.AMIT_Score1);
				DungeonEnterStep.transform.FindChild("UI_Association/CommandItem/BG/Normal/Label").GetComponent<UILabel>().text = string.Format(LanguageManager.Instance.GetTextValue("code.322"), temp_Map.AMIT_Score2);
				DungeonEnterStep.transform.FindChild("UI_Association/CommandItem/BG/Hard/Label").GetComponent<UILabel>().text = string.Format(LanguageManager.Instance.GetTextValue("code.322"), temp_Map.AMIT_Score3);

				DungeonEnterStep.transform.FindChild("UI_Association").gameObject.SetActive(true);		
				break;
			}
		    case Define.DungeonType.DAILY:
			{
				DungeonEnterStep.transform.FindChild("UI_DayDungeon").gameObject.SetActive(true);
				WorldMapData temp = Singleton<XMLSingleton>.Instance.FindWorldMapData(EventDayDungeonWindow.currentDayDungeonData.MLT_Index);
				DungeonEnterStep.transform.FindChild("UI_DayDungeon/Btn_EnterDayDungeon/MapTitle").GetComponent<UILabel>().text = temp.MLT_Name + LanguageManager.Instance.GetTextValue("code.423");

				// CONTI ITEM


				draw_repeat_label(DungeonEnterStep.transform.FindChild("UI_DayDungeon/CommandItem/BG/NormalRepeat/Five").gameObject,Global.ITEM_LIST_CONTI_A);
				draw_repeat_label(DungeonEnterStep.transform.FindChild("UI_DayDungeon/CommandItem/BG/NormalRepeat/Ten").gameObject,Global.ITEM_LIST_CONTI_B);

				break;
			}
		    case Define.DungeonType.PVP:
			{
				DungeonEnterStep.transform.FindChild("UI_PVP").gameObject.SetActive(true);
				break;
			}
		    case Define.DungeonType.SECRET:
			{
				DungeonEnterStep.transform.FindChild("UI_Secret").gameObject.SetActive(true);
				draw_repeat_label(DungeonEnterStep.transform.FindChild("UI_Secret/CommandItem/BG/NormalRepeat/Five").gameObject,Global.ITEM_LIST_CONTI_A);
				draw_repeat_label(DungeonEnterStep.transform.FindChild("UI_Secret/CommandItem/BG/NormalRepeat/Ten").gameObject,Global.ITEM_LIST_CONTI_B);
				
				break;
			}
            // The boss enter step reuses the normal panel but hides the repeat options.
            case Define.DungeonType.BOSS:
				DungeonEnterStep.transform.FindChild("UI_Dungeon").gameObject.SetActive(true);
				conti_normalItem.SetActive(false);
				break;

            default: Debug.LogError("타입 없으니까 추가하세요"); break;
        }
    }

    void CloseEnter()
    {
        DungeonEnterStep.SetActive(false);
        BackgroundManager.RemoveDicBS();
    }

	// ENTER STEP
	void DungeonStepMove()
	{
        if (DungeonInfoUI.activeInHierarchy)
        {
			DungeonInfoUI.SetActive(false);
        }
		m_uiinfo = setData(DungeonEnterStep, Define.Define.layer_WINDOW, LanguageManager.Instance.GetTextValue("code.107"), this.gameObject, "CloseEnter", true);
        BackgroundManager.SetdicBS(m_uiinfo, true, true);  
	}

	/// <summary>
	/// Moves the check mark onto the clicked repeat option, stores its type and checks energy and
	/// gold for it. Unknown types return before m_replyType changes.
	/// </summary>
	void OnClickReplayDungeon( GameObject obj )
	{
		m_ReplayCheck.transform.parent = obj.transform;
		m_ReplayCheck.transform.localPosition = Vector3.zero;
		m_ReplayCheck.transform.localScale = Vector3.one;

		REPLAY_TYPE btn_type = obj.GetComponent<ReplayData>().replayType;
        int count_need = 0, cost_need = 0, errMsgId = 0;
        switch (btn_type)
        {
            case REPLAY_TYPE.None:
                cost_need = 0;
                count_need = 0;
                errMsgId = 0;
                break;
            case REPLAY_TYPE.Five_Replay:
                cost_need = getItem_Money(Global.ITEM_LIST_CONTI_A);
                count_need = Global.CONTINUOUS_BATT_A_COUNT;
                errMsgId = WARN_MSG_ENERGY_NOT_ENOUGH_A;
                break;
            case REPLAY_TYPE.Ten_Replay:
                cost_need = getItem_Money(Global.ITEM_LIST_CONTI_B);
                count_need = Global.CONTINUOUS_BATT_B_COUNT;
                errMsgId = WARN_MSG_ENERGY_NOT_ENOUGH_B;
                break;
            default:
                return;
        }

		// The type is stored before the check; a failed check sets it back to None through
		// Check_Error.
		m_replyType = btn_type;
		c_replay_check( count_need, cost_need, errMsgId);
	}
	/// <summary>
	/// Returns true when the player has energy for in_count runs and gold for in_cost. Energy is
	/// checked first, so only one warning appears. On failure the selection falls back to None.
	/// </summary>
	private bool c_replay_check( int in_count, int in_cost, int in_errMsg_id )
	{
        Delegate_func_int Check_Error = (int in_val) =>
        {
            string msg = string.Empty;

            if (in_val == WARN_MSG_ENERGY_NOT_ENOUGH_A)
            {
            	msg = LanguageManager.Instance.GetTextValue("code.387");
            }
            else if (in_val == WARN_MSG_MONEY_NOT_ENOUGH)
            {
            	msg=LanguageManager.Instance.GetTextValue("code.389");
            }
            else if (in_val == WARN_MSG_ENERGY_NOT_ENOUGH_B)
            {
            	msg=LanguageManager.Instance.GetTextValue("code.388");
            }

            Global.UnitKindNum = 3;
            MsgBox.show(msg, "null");
			// Selecting None runs this check again with a count and cost of 0. That check passes
			// unless energy or gold is negative, so the fallback does not repeat.
			OnClickReplayDungeon(conti_normalItem.transform.FindChild("None").gameObject);

			return;
        };

		WorldMapData dun_data = Singleton<XMLSingleton>.Instance.FindWorldMapData(Global.DungeonIndex);
		if(dun_data == null)
		{
			GameDebug.Log(String.Format("FindWorldMapData failed at Index: {0}",Global.DungeonIndex));
			return false;
		}

		// Example: a stage costing 6 energy played 5 times needs 30 energy.
		int energy_need = dun_data.MLT_UseEng * in_count;
		if(Singleton<WorldData>.Instance.m_playerData.Energy < energy_need)		// 에너지가 부족하면
		{
			Check_Error( in_errMsg_id );
			return false;
		}
		if(Singleton<WorldData>.Instance.m_playerData.Gold < in_cost)	// 골드가 부족하면
		{
        	Check_Error(WARN_MSG_MONEY_NOT_ENOUGH);
        	return false;        
		}
        
        return true;
	}
	/// <summary>
	/// Sets dunMode, Global.Continuous_Count and the friend list's mode labels from m_replyType. It
	/// then makes MoveDungeon the friend list's callback, hides the deck model and starts loading
	/// friends. It always returns false.
	/// </summary>
	private bool c_replay_play()
	{
        int nFeather = 0;
        int value = 0;
		if(m_replyType == REPLAY_TYPE.Five_Replay)
		{
            nFeather = getItem_Money(Global.ITEM_LIST_CONTI_A);
			value = Global.CONTINUOUS_BATT_A_COUNT;
            dunMode = DUNGEON_MODE.CONTI_A;
			Global.Continuous_Count = value;
            DungeonGlobal.m_gDunType = DungeonType.NORMAL;

            Singleton<DungeonFriendListView>.Instance.UI_SelectBuffItem.transform.FindChild("UseCotiMode").GetComponent<UILabel>().text = LanguageManager.Instance.GetTextValue("Item_Name.6300");
            Singleton<DungeonFriendListView>.Instance.Window.transform.FindChild("FriendTip").GetComponent<UILabel>().text = LanguageManager.Instance.GetTextValue("Txt_Select_Friend_Tip1");

		}
		else if(m_replyType == REPLAY_TYPE.Ten_Replay)
		{
            nFeather = getItem_Money(Global.ITEM_LIST_CONTI_B);
			value = Global.CONTINUOUS_BATT_B_COUNT;
            dunMode = DUNGEON_MODE.CONTI_B;
			Global.Continuous_Count = value;
            DungeonGlobal.m_gDunType = DungeonType.NORMAL;
            Singleton<DungeonFriendListView>.Instance.UI_SelectBuffItem.transform.FindChild("UseCotiMode").GetComponent<UILabel>().text = LanguageManager.Instance.GetTextValue("Item_Name.6301");
            Singleton<DungeonFriendListView>.Instance.Window.transform.FindChild("FriendTip").GetComponent<UILabel>().text = LanguageManager.Instance.GetTextValue("Txt_Select_Friend_Tip1");
        }
        else
        {
            nFeather = 0;
            value = 0;
            dunMode = DUNGEON_MODE.NORMAL;
            Global.Continuous_Count = value;
            DungeonGlobal.m_gDunType = DungeonType.NORMAL;

            Singleton<DungeonFriendListView>.Instance.UI_SelectBuffItem.transform.FindChild("UseCotiMode").GetComponent<UILabel>().text = string.Empty;
            Singleton<DungeonFriendListView>.Instance.Window.transform.FindChild("FriendTip").GetComponent<UILabel>().text = LanguageManager.Instance.GetTextValue("Txt_Select_Friend_Tip");
        }

		// The friend list later calls MoveDungeon on this object by name, so renaming that method
		// would break entry.
		Singleton<DungeonFriendListView>.Instance.enterTarget = base.gameObject;
        Singleton<DungeonFriendListView>.Instance.enterFunctionName = "MoveDungeon";
        Singleton<ModelGroup>.Instance.Model_Deck.SetActive(false);
        StartCoroutine(Singleton<DungeonFriendListView>.Instance.LoadSocialFriendData());    	// 던전진행

		return false;
	}
	/// <summary>
	/// Fills the Name and NeedGold labels of the five- and ten-run options once at Start.
	/// </summary>
	private void Draw_replay_label()
	{
		DelegateFunc_replay_label draw_repeat_label = (GameObject in_obj,int in_val1 )=>
			{
				if(in_obj == null) return;
				ItemData item_data = null;

                UnityEngine.Transform temp = in_obj.transform.FindChild("Name");

                item_data = Singleton<XMLSingleton>.Instance.FindItemList(in_val1);
                if (temp)
                {
                    string temp_text = item_data.name;
                    temp.GetComponent<UILabel>().text = temp_text;
                }


				int need_gold = 0;
				string use_count = string.Empty;
				if(in_val1 == Global.ITEM_LIST_CONTI_A)
				{
					need_gold = item_data.buyMoney;
					use_count = string.Format(LanguageManager.Instance.GetTextValue("code.267"), Global.CONTINUOUS_BATT_A_COUNT);
				}
                else if (in_val1 == Global.ITEM_LIST_CONTI_B)
				{
					need_gold = item_data.buyMoney;
					use_count = string.Format(LanguageManager.Instance.GetTextValue("code.267"), Global.CONTINUOUS_BATT_B_COUNT);
				}

                temp = in_obj.transform.FindChild("NeedGold");
                if (temp)
                    temp.GetComponent<UILabel>().text = string.Format("{0}", need_gold);
            };


		draw_repeat_label(conti_normalItem.transform.FindChild("Five").gameObject,Global.ITEM_LIST_CONTI_A);
		draw_repeat_label(conti_normalItem.transform.FindChild("Ten").gameObject,Global.ITEM_LIST_CONTI_B);

	}

	/// <summary>
	/// Shows the required-level message when the player is below LIMIT_LEVEL_CONTINUOUS. At or
	/// above that level it does nothing.
	/// </summary>
	private void Limit_replay_Buy()
    {
        // 기능 제한 걸리면
        if (Singleton<WorldData>.Instance.m_playerData.AboveVillageLevel(LIMIT_LEVEL_CONTINUOUS) == false)
        {
            string msg = string.Format(LanguageManager.Instance.GetTextValue("code.292"), LIMIT_LEVEL_CONTINUOUS);
            MsgBox.show(msg,"null");
            return;
        }
	}
    #endregion

}
