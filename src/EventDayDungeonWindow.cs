/*
 * Runs the daily dungeon window. onShow checks the village level and shows the remaining entries.
 * It fills the reward icons and the grade rows from XML data for today's weekday, registers the
 * panel with BackgroundManager and selects the row for the static currentGrade. Selecting a row
 * stores its DayDungeonData and grade in static fields and redraws monsters, boss, names and
 * reward text. onEnterDayDungeon chooses between an energy-shop prompt, a ticket prompt and direct
 * entry. Entry posts deck and difficulty to the server, deducts energy and starts the Loading
 * scene. Because the selection fields are static, the last choice persists between openings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using GameUtils;
using SimpleJSON;
using SmartLocalization;
using UnityEngine;

public class EventDayDungeonWindow : Singleton<EventDayDungeonWindow>
{
	/// <summary>
	/// 1-based grade; init indexes scrollItemList with currentGrade-1, so it must stay between 1
	/// and the list length.
	/// </summary>
	public static int currentGrade = 1;

	/// <summary>
	/// First node of the entry response; cleared in OnDestroy.
	/// </summary>
	public static JSONNode testnode;
	public GameObject panel;
	public UILabel labelGetItemInfo;
	public UILabel labelRemainCount;
	public UILabel labelDungeonName;
	public GameObject[] getItemIconList;
	public UISprite[] spMonIconList;
	public UISprite spBossIcon;
	public UIScrollView scrollView;
	public GameObject[] scrollItemList;
	public UISprite itemSelectOutGlow;
	public UILabel labelEnterDungeonBtn;

	private int iToday;
	public static DayDungeonData currentDayDungeonData;
	private string mapName;
	public static bool _dailyEnter;
	private UIInfo m_uiinfo = new UIInfo();
	private int INTO_MAX_COUNT = 3;
	/// <summary>
	/// Energy threshold checked before entry; the amount deducted after entry is the map's
	/// MLT_UseEng, not this value.
	/// </summary>
	private static readonly int REQUIRE_ENERGY = 2;
	public static readonly short LIMIT_LEVEL_Daily = 7;

	/// <summary>
	/// Fills and returns the same reused m_uiinfo instance rather than a new one.
	/// </summary>
	public UIInfo setData(GameObject go, string layer, string title, GameObject target, string functionName, bool showType)
	{
		m_uiinfo.m_UIObject = go;
		m_uiinfo.m_UILayername = layer;
		m_uiinfo.m_UITitle = title;
		m_uiinfo.m_Target = target;
		m_uiinfo.m_functionName = functionName;

		m_uiinfo.b_showBackground = showType;

		return m_uiinfo;
	}

	void OnClickTestButton()
	{
		setDefaultInfo();
	}

	void OnDestroy()
	{
		testnode = null;
		ReleaseInstance ();
	}

	public void onShow()
	{
		// Below village level 7 only a message shows and the window stays closed.
		if (!Singleton<WorldData>.Instance.m_playerData.AboveVillageLevel (LIMIT_LEVEL_Daily))
	    {
	        string strMsg = string.Format (LanguageManager.Instance.GetTextValue ("code.292"), LIMIT_LEVEL_Daily);
	        MsgBox.show(strMsg, "null");
	        return;
	    }

		GameDebug.Log ("onShow");
		labelRemainCount.text = string.Format ("{0}/{1}",
										Singleton<WorldData>.Instance.m_playerData.DailyDungeon,
										INTO_MAX_COUNT);
		
		setDefaultInfo();
		m_uiinfo = setData(panel, Define.Define.layer_WINDOW, LanguageManager.Instance.GetTextValue("code.55"), gameObject, "onClose",true);
		BackgroundManager.SetdicBS(m_uiinfo, false, true);
		init();
	}
	
	public IEnumerator onClose()
	{
		panel.SetActive(false);

		BackgroundManager.RemoveDicBS();
		yield break;
	}

	/// <summary>
	/// Depends on setDefaultInfo having stored data and grade on each row; selecting the row and
	/// scrolling it into view both use index currentGrade-1.
	/// </summary>
	void init()
	{
		Debug.Log ("currentGrade : " + currentGrade);
		onClickListItem(scrollItemList[currentGrade-1]);

		UtilScroll.fun_SetDragAmount(scrollView, scrollView.transform.FindChild("UIGrid").GetComponent<UIGrid>(), scrollItemList[currentGrade-1], scrollView.transform.FindChild("UIGrid").childCount);
	}

	void setDefaultInfo()
	{
		// DayOfWeek as int runs from 0 for Sunday to 6 for Saturday and picks today's dungeon
		// group.
		iToday = (int)System.DateTime.Now.DayOfWeek;

		InvenData ticketData = Singleton<WorldData>.Instance.m_playerData.GetInvenItemByXmlIndex(Define.Define.DayDungeonTicket);
		if(ticketData != null)
		{
            panel.transform.FindChild("TicketAmount/Label").GetComponent<UILabel>().text = "X" + ticketData.Amount;
        }

		// Reward icon i reads the day dungeon entry keyed i * 10, e.g. the third icon uses key 20,
		// and shows its two reward items; a null icon stops the loop.
		for(int i = 0; i < getItemIconList.Length; i++)
		{
			GameObject go = getItemIconList[i];
			if (go == null)
			{
				GameDebug.Log("setDefaultInfo error : getItemIconList[" + i + "] is null");
				break;
			}

			DayDungeonData dayData = Singleton<XMLSingleton>.Instance.FindDayDungeonData(i * 10);
			
			ItemData item1 = Singleton<XMLSingleton>.Instance.FindItemList(dayData.DAY_REWINDEX1);
			if (item1 != null)
			{
				go.transform.FindChild("TopItemInfo/Slot").GetComponent<EventSlot>().setSlotData(item1, 1, 0, 0.63f, true);
				go.transform.FindChild("TopItemInfo/Slot").GetComponent<EventSlot>().SetActiveCountLabel(false);
				go.transform.FindChild("TopItemInfo").GetComponent<ChildIndex>().SetData(dayData.DAY_REWINDEX1, 0 , 0);
			}
			else
			{
				Debug.LogError("setDefaultInfo error : DAY_REWINDEX1 is not found " + dayData.DAY_REWINDEX1);
			}
			
			ItemData item2 = Singleton<XMLSingleton>.Instance.FindItemList(dayData.DAY_REWINDEX2);
			if (item2 != null)
			{
				go.transform.FindChild("DownItemInfo/Slot").GetComponent<EventSlot>().setSlotData(item2, 1, 0, 0.63f, true);
				go.transform.FindChild("DownItemInfo/Slot").GetComponent<EventSlot>().SetActiveCountLabel(false);
				go.transform.FindChild("DownItemInfo").GetComponent<ChildIndex>().SetData(dayData.DAY_REWINDEX2, 0 , 0);
			}
			else
			{
				Debug.LogError("setDefaultInfo error : DAY_REWINDEX2 is not found " + dayData.DAY_REWINDEX2);
			}
		}

		// Rows take today's group entries by position, so the group needs at least as many entries
		// as there are non-null rows; row i gets grade i + 1 and that grade's monster level range.
		List<DayDungeonData> dayDungeonDataList = Singleton<XMLSingleton>.Instance.FindDayDungeonDatasByDayGroup(iToday);
		for(int i = 0; i < scrollItemList.Length; i++)
		{
			GameObject go = scrollItemList[i];
			if (go == null)
			{
				GameDebug.Log("setDefaultInfo error : scrollItemList[" + i + "] is null");
				break;
			}

			DayDungeonInfoData dayInfo = Singleton<XMLSingleton>.Instance.FindDayDungeonInfoDataByGrade(i + 1);
			go.GetComponent<DayDungeonDataKeepPlace>().data = dayDungeonDataList[i];
			go.GetComponent<DayDungeonDataKeepPlace>().grade = i + 1;
			go.transform.FindChild("itemTitle").GetComponent<UILabel>().text = string.Format(LanguageManager.Instance.GetTextValue("code.56"), dayInfo.Grade);
			go.transform.FindChild("itemDesc").GetComponent<UILabel>().text = string.Format(LanguageManager.Instance.GetTextValue("code.57"), dayInfo.MonMinLevel, dayInfo.MonMaxLevel);
		}

		// Name labels start from the first entry of today's group; onClickListItem then replaces
		// them with the selected row's map.
		WorldMapData worldMapData = Singleton<XMLSingleton>.Instance.FindWorldMapData(dayDungeonDataList[0].MLT_Index);
		labelDungeonName.text = worldMapData.MLT_Name;
		labelEnterDungeonBtn.text = worldMapData.MLT_Name;
	}

	void onClickListItem(GameObject target)
	{
	    currentDayDungeonData = target.GetComponent<DayDungeonDataKeepPlace>().data;
	    currentGrade = target.GetComponent<DayDungeonDataKeepPlace>().grade;
	    setMonsterInfo();
		itemSelectOutGlow.transform.parent = target.transform;
		itemSelectOutGlow.transform.localPosition = Vector3.zero;

		WorldMapData worldMapData = Singleton<XMLSingleton>.Instance.FindWorldMapData(currentDayDungeonData.MLT_Index);
		labelDungeonName.text = worldMapData.MLT_Name;
		labelEnterDungeonBtn.text = worldMapData.MLT_Name;
		setGetItemAmoutLabel (currentDayDungeonData);
	}

	void setGetItemAmoutLabel(DayDungeonData data)
	{
	    string itemName1 = Singleton<XMLSingleton>.Instance.FindItemList(data.DAY_REWINDEX1).name;
	    string itemName2 = Singleton<XMLSingleton>.Instance.FindItemList(data.DAY_REWINDEX2).name;

		labelGetItemInfo.text = string.Format(LanguageManager.Instance.GetTextValue("code.58"),
												itemName1, data.DAY_Amount1,
												itemName2, data.DAY_Amount2);
	}

	void setMonsterInfo()
	{	
	    // Gathers every monster index from all groups of the stage, removes duplicates and the 0
	    // index, drops ids without monster data, then keeps the first monster per icon name. For
	    // example ids 5, 5, 0, 8 become 5 and 8, and if both share an icon only 5 remains.
	    StageData stageData = Singleton<XMLSingleton>.Instance.FindMonRegenList((short)currentDayDungeonData.MLT_Index);
	    if (null == stageData)
	    {
	        Debug.LogError("setMonsterInfo error. stageData is null : " + currentDayDungeonData.MLT_Index);
	        return;
	    }

        #region Monster
        List<int> monIDList = new List<int>();

        for (int i = 0; i < stageData.arrGroupData.Length; i++)
		{
			GroupData group = stageData.arrGroupData[i];

			for (int j = 0; j < group.arrMon.Length; j++)
			{
				GenData gen = group.arrMon[j];

				monIDList.Add(gen.monIndex);
			}
		}

		monIDList = monIDList.Distinct().ToList();
		monIDList.Remove(0);

		List<MonsterData> monDataList = new List<MonsterData>();
		int count = monIDList.Count;
		for (int i = 0; i < count; i++)
		{
			int monIdx = monIDList[i];
			MonsterData monData = Singleton<XMLSingleton>.Instance.FindMonList(monIdx);
		    if (null == monData)
		    {
		        GameDebug.Log("setMonsterInfo error : can't  find monsterData :" + monIdx);
		        continue;
		    }

			monDataList.Add(monData);
		}

		//ToList()는 아이콘이 같으면 같은 등급으로 정함
		monDataList = monDataList.GroupBy(p => p.MT_Icon).Select(g => g.First()).ToList();
		count = monDataList.Count;
		// At most spMonIconList.Length icons show; slots past count are hidden, stopping at the
		// first null slot.
		if (count > spMonIconList.Length)
			count = spMonIconList.Length;

        for (int i = 0; i < count; i++)
        {
				UISprite sp = spMonIconList[i];
				sp.spriteName = monDataList[i].MT_Icon;
				sp.transform.FindChild("Rank").GetComponent<UISprite>().spriteName = UIManager.CreatureRank(monDataList[i].MT_Value);
				sp.transform.FindChild("Rank").GetComponent<UISprite>().MakePixelPerfect();
				sp.gameObject.SetActive(true);
        }

		for(int i = count; i < spMonIconList.Length; i++)
		{
			UISprite sp = spMonIconList[i];
			if (sp == null)
			{
				GameDebug.Log(gameObject.name + "의 어사인 좀 확인해주세요 :spMonIconList");
				break;
			}
			sp.gameObject.SetActive(false);
		}
        #endregion
        #region Boss
        MonsterData bossMonsterData = Singleton<XMLSingleton>.Instance.FindMonList(stageData.MRT_BOSS);
		spBossIcon.spriteName = bossMonsterData.MT_Icon;
		spBossIcon.transform.FindChild("Rank").GetComponent<UISprite>().spriteName = UIManager.CreatureRank(bossMonsterData.MT_Value);
		spBossIcon.transform.FindChild("Rank").GetComponent<UISprite>().MakePixelPerfect();
        #endregion
	}

	/// <summary>
	/// Hides this panel and hands over to EventDungeon's deck step for the daily type.
	/// </summary>
	IEnumerator onClickDayDungeonDeckSetting()
	{
		panel.SetActive(false);
		EventDungeon._EventDungeon.ShowDungeonEnterStep(Define.DungeonType.DAILY);
		EventDungeon._EventDungeon.DungeonEnterStep.SetActive(true);

		yield break;
	}

	#region 맵 진입
	IEnumerator onEnterDayDungeon()
	{
		string msg = string.Empty;
		string funcName = string.Empty;
		string labelName = string.Empty;
		string title = LanguageManager.Instance.GetTextValue("code.59");
		// Energy is checked first; with enough energy and at least one free daily entry the
		// dungeon is entered at once, otherwise tickets are needed.
		if (Singleton<WorldData>.Instance.m_playerData.Energy < REQUIRE_ENERGY)
		{	
			msg = LanguageManager.Instance.GetTextValue("code.60");
			funcName = "gotoEnergyShop";
			labelName = LanguageManager.Instance.GetTextValue("code.61");

			showPopup(msg, funcName, labelName, title);
		}
		else if (Singleton<WorldData>.Instance.m_playerData.DailyDungeon < 1)
		{
			// Without free entries the ticket cost depends on grade; enough tickets offer
			// DayTicketEnter, otherwise, including when the ticket item is absent, the popup
			// points to the item shop.
			int _NeedTicket = InDayDungeonNeedTicket(currentGrade);
			_dailyEnter = false;

			InvenData itemData = Singleton<WorldData>.Instance.m_playerData.GetInvenItemByXmlIndex(Define.Define.DayDungeonTicket);
		if (itemData != null)
				{
					if (itemData.Amount >= _NeedTicket)
					{
					_dailyEnter = true;
					msg = string.Format (LanguageManager.Instance.GetTextValue ("code.230"), _NeedTicket);
					funcName = "DayTicketEnter";
					labelName = LanguageManager.Instance.GetTextValue("code.79");
					}
					else
					{
					_dailyEnter = false;
					msg = LanguageManager.Instance.GetTextValue("code.229");
					funcName = "gotoItemShop";
					labelName = LanguageManager.Instance.GetTextValue("code.61");
					}
				}

			if (!_dailyEnter)
			{
				msg = LanguageManager.Instance.GetTextValue("code.229");
				funcName = "gotoItemShop";
				labelName = LanguageManager.Instance.GetTextValue("code.61");
			}

			showPopup(msg, funcName, labelName, title);
		}
		else
		{
			StartCoroutine(clearyEnterDungeon());
		}

		yield break;
	}

	/// <summary>
	/// Below 4 needs 1 ticket, 4 to 6 need 2, 7 to 9 need 3, exactly 10 needs 4, and anything above
	/// 10 gives 0; e.g. grade 5 needs 2.
	/// </summary>
	int InDayDungeonNeedTicket(int dayDungeonLevel)
	{
		int _needTicket = 0;
		if (dayDungeonLevel < 4)
		{
			_needTicket = 1;
		}
		else if (dayDungeonLevel > 3 && dayDungeonLevel < 7)
		{
			_needTicket = 2;
		}
		else if (dayDungeonLevel > 6 && dayDungeonLevel < 10)
		{
			_needTicket = 3;
		}
		else if (dayDungeonLevel == 10)
		{
			_needTicket = 4;
		}

		return _needTicket;
	}

	void gotoEnergyShop()
	{
		MsgBox.closePopup();
		
		Global.MAIN.showShop(Global.SHOP_TAB_NAME_ENERGY);
	}

	void gotoDiaShop()
	{
		MsgBox.closePopup();

		Global.MAIN.showShop(Global.SHOP_TAB_NAME_DIA);
	}

	void gotoItemShop()
	{
		MsgBox.closePopup();

		Global.MAIN.showShop(Global.SHOP_TAB_NAME_BUFFITEM);
	}

	void DayTicketEnter()
	{
		StartCoroutine(clearyEnterDungeon());
	}

	/// <summary>
	/// Two-button popup: the first button calls funcName on this object, the other uses MsgBox's
	/// own label and handler.
	/// </summary>
	void showPopup(string msg, string funcName, string buttonLabel, string title)
	{
		MsgBox.show(msg,
					BtnType.TwoBTN,
					buttonLabel,
					gameObject,
					funcName,
					MsgBox.LABEL,
					MsgBox.instance.gameObject,
					MsgBox.FUNC_NAME,
					title
		            );
	}

	/// <summary>
	/// Sends the current deck number and currentGrade as difficulty. On code 100 it stores the
	/// first response node, registers completed quests, records retention, subtracts the map's
	/// energy cost locally, sets Continuous_Count to -1 and waits for pet data before closing the
	/// popup and loading. Any other code shows the bug message and stays here.
	/// </summary>
	IEnumerator clearyEnterDungeon()
	{
		WWWForm form = new WWWForm();
		int mainDeck = Singleton<WorldData>.Instance.m_playerData.m_deckData.CurDeckNum;
		form.AddField("deck_no", mainDeck);
		form.AddField("difficulty", currentGrade);

		ResponseData r = new ResponseData();
		yield return StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.DAILY_GETDAILYIN, r, form, false));
		
		if (r.responseCode == 100)
		{
			testnode = r.node[0];

			EventQuest.instance.RegisterCompleteQuest (r.node, true);
			RetentionManager.retention(RetentionManager.PLAY_DAILYDUNGEON, currentDayDungeonData.MLT_Index.ToString());

			Singleton<WorldData>.Instance.m_playerData.Energy -= Singleton<XMLSingleton>.Instance.FindWorldMapData (currentDayDungeonData.MLT_Index).MLT_UseEng;
			LocalPushShooter.ShootEnergy();

			Global.Continuous_Count = -1;

			yield return StartCoroutine(DungeonGlobal.SetDungeonInPetData());

			MsgBox.closePopup();
			EnterDungeonFunc();
		}
		else
		{
			MsgBox.showBugMsg(r.url, r.responseCode);
		}
	}

	void EnterDungeonFunc()
	{
		Global.DungeonIndex = (short)currentDayDungeonData.MLT_Index;
		DungeonGlobal.m_gDunType = Define.DungeonType.DAILY;

		Singleton<SoundManager>.Instance.StopBGM();

		EnterLoadPage.Loading_Number = Define.Loading_Scene.Loading_Dungeon_Scene;
		// With _VerCDN the loading scene comes as an asset bundle from the patch map URL;
		// otherwise the Loading level loads asynchronously.
		if (DunCallSample._VerCDN)
		{
			string url = string.Format("{0}/{1}", ServerInfoManager.Instance.PatchMapURL, "loading.asset");

			StartCoroutine(AssetbundleManager.downloadAssetBundle(url, "Loading"));
		}
		else
		{
			Application.LoadLevelAsync("Loading");
		}
	}
	#endregion

	#region 도감
	/// <summary>
	/// Only logs the clicked object's item index.
	/// </summary>
	void gotoColection(GameObject target)
	{
		GameDebug.Log(target.GetComponent<InvenItemData>().ItemIndex);
	}
	#endregion
}
