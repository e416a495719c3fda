/*
 * Drives the colosseum (PvP) panel. Opening it checks the village level, then fetches the ranking
 * board and the player's battle-key and record data in turn. It fills the labels and registers the
 * panel with BackgroundManager, naming a close handler. Rank rows double as visit buttons whose
 * BattleFriendData feeds VisitFriendAPI, which builds a FriendVillageData from the server reply.
 * GetRival spends a battle key on a search, fills ColGlobal with the player's deck and the rival's
 * team through setMyPVPData and setPVPData, then PVP4by4Start moves to the loading scene.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.Collections;
using System;
using System.Collections.Generic;
using GameUtils;


public class EventPetBattle : MonoBehaviour
{
	/// <summary>
	/// Set in Start and cleared in OnDestory, so it refers to the last started instance.
	/// </summary>
	public static EventPetBattle instance;

    /// <summary>
    /// Parent whose children are the rank rows. RankUpdate indexes them directly, so it needs at
    /// least as many children as RankList has entries, each with Btn_Visit, Name, Score/Value and
    /// Rank descendants.
    /// </summary>
    public GameObject UIGrid;

    public GameObject panelColosseum;

    public GameObject PVP_Info;

    /// <summary>
    /// Village level the player must pass through AboveVillageLevel before the panel opens; also
    /// formatted into the refusal message.
    /// </summary>
    public static readonly int LIMIT_LEVEL_PVP = 9;




    /// <summary>
    /// Every label in this array gets the same rank text in GetBattleKey.
    /// </summary>
    public UILabel[] lbMyRank;

    public UILabel lbRemainTime;

   public UILabel lbMyPer;

    public UILabel lbWeekAgainWin;

    public UILabel lbNowAgainWein;

    public UILabel lbBattlepoint;

    public UILabel lbBattleCoin;

    public UILabel lbRemainBattleKey;

    public GameObject Rank_Reward;

    
    // 랭킹관련 수치
	public System.Collections.Generic.List<RankData> RankList = new System.Collections.Generic.List<RankData>();
	/// <summary>
	/// Cap on board rows: the server list is cut to this size, and the player's own entry replaces
	/// the last row when it is missing.
	/// </summary>
	private const int MAX_RANK_ITEMLIST_COUNT = 20;

	private delegate void DF_SetPVPData(SimpleJSON.JSONNode piInfo ,int idx);
	/// <summary>
	/// One shared UIInfo: setData overwrites and returns this same object, so each panel
	/// registration reuses it.
	/// </summary>
	private UIInfo	m_uiinfo = new UIInfo();

	/// <summary>
	/// Fills the shared m_uiinfo with the panel object, layer, title, target and close handler
	/// name, then returns it. Callers pass the name of a method on this component, such as onClose.
	/// </summary>
	public UIInfo setData(GameObject go, string layer, string title, GameObject target, string functionName, bool showType  ){
		m_uiinfo.m_UIObject = go;
		m_uiinfo.m_UILayername = layer;
		m_uiinfo.m_UITitle = title;
		m_uiinfo.m_Target = target;
		m_uiinfo.m_functionName = functionName;
		m_uiinfo.b_showBackground = showType;
		return m_uiinfo;
	}
	
	// Use this for initialization
	void Start () 
	{
		instance = this;
		RankList.Clear();
		
		// The component's own collider, if any, is switched off at start.
		if (GetComponent<BoxCollider>() != null) {
			GetComponent<BoxCollider>().enabled = false;
		}
	}
	
	void OnDestory()
	{
		instance = null;
	}
	
	public IEnumerator OnClickPetBattle()
	{
		// Below the level gate the player sees a message formatted with LIMIT_LEVEL_PVP, and the
		// coroutine ends before any network call or panel change.
		if(Singleton<WorldData>.Instance.m_playerData.AboveVillageLevel(LIMIT_LEVEL_PVP) == false)
		{
			string msg =string.Format(SmartLocalization.LanguageManager.Instance.GetTextValue("code.292"), LIMIT_LEVEL_PVP);
			MsgBox.show(msg,"null");
			yield break;
		}
		
		// Each request is awaited in turn, so the board is built before the key, rank and record
		// labels are filled.
		yield return StartCoroutine(RankUpdate());
		yield return StartCoroutine(GetBattleKey());

		
	    // Today's date at midnight. The countdown runs from this point, not from the current time,
	    // to the next Monday returned by Util.GetNextWeekday.
	    var nowBut2AM = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day,0,0,0);
        var nextWeek = Util.GetNextWeekday(nowBut2AM, DayOfWeek.Monday);

        var ts = nextWeek - nowBut2AM;

        // Picks the unit by size: under an hour shows minutes (45 minutes gives code.71 with 45),
        // under a day shows hours, otherwise days (3 days 5 hours gives code.73 with 3).
        if (ts.Hours == 0&&ts.Days == 0)
        {
        	lbRemainTime.text = string.Format(SmartLocalization.LanguageManager.Instance.GetTextValue("code.71"), ts.Minutes);
        }
        else if (ts.Hours > 0 && ts.Days == 0)
        {
       		lbRemainTime.text = string.Format(SmartLocalization.LanguageManager.Instance.GetTextValue("code.72"), ts.Hours);
        }
        else
        {
        	lbRemainTime.text = string.Format(SmartLocalization.LanguageManager.Instance.GetTextValue("code.73"), ts.Days);
        }

		lbBattleCoin.text = Singleton<WorldData>.Instance.m_playerData.BattleCoin + "";
		

		// Shows the info section and hides the reward popup and the creature inventory menu, so
		// the panel opens in its default state.
		PVP_Info.SetActive(true);

		Rank_Reward.SetActive(false);
		
		EventPetInven.ep.Menu_CreInven.SetActive(false);
		
		// Registers the panel with onClose as its close handler by name, with the background
		// shown.
		m_uiinfo = setData(panelColosseum,Define.Define.layer_WINDOW,"",gameObject,"onClose", true);	
		BackgroundManager.SetdicBS(m_uiinfo, false, true);
	}
	
	/// <summary>
	/// Close handler named in OnClickPetBattle; hides the panel and removes the entry from
	/// BackgroundManager.
	/// </summary>
	void onClose(){
		panelColosseum.SetActive(false);
		BackgroundManager.RemoveDicBS();
	}
	
	
	void OnClickRankReward()
	{
		// The shared UIInfo is rewritten for the reward popup, with OnClickRankRewardClose as its
		// close handler.
		m_uiinfo = setData(Rank_Reward, Define.Define.layer_WINDOW,"",gameObject, "OnClickRankRewardClose",true);	
		BackgroundManager.SetdicBS(m_uiinfo, false, false);		
	}
	
	public void OnClickRankRewardClose()
	{
		// The close is ignored while the block panel is visible.
		if(!BlockPannel.instance.panel.gameObject.activeSelf)
		{
			Rank_Reward.SetActive(false);
			
			BackgroundManager.RemoveDicBS();
		}
	}
	
	IEnumerator DelayRank(GameObject obj)
	{
		// After five seconds, restores the yellow button sprite and re-enables the object's
		// UIButtonMessage.
		yield return new WaitForSeconds(5.0f);
		
		obj.GetComponent<UISprite>().spriteName = "Btn_Yellow_Basic";
		obj.GetComponent<UIButtonMessage>().enabled = true;
	}
	
	void RankRewardDataSetting()
	{
		Debug.LogError("THIS FUNCTION IS OBSOLETED");
	}

	void OnClickEntry()
	{
		Debug.LogError("THIS FUNCTION IS OBSOLETED");
	}

	void OnClickRank()
	{
		Debug.LogError("THIS FUNCTION IS OBSOLETED");
	}

	void OnClickBattleInfo(GameObject obj)
	{
		Debug.LogError("THIS FUNCTION IS OBSOLETED");
	}

	IEnumerator BattlePointUpdate()
	{
		Debug.LogError("THIS FUNCTION IS OBSOLETED");
		yield break;
	}
	
	public void showBattleShop()
	{
		// Closes the current message box before switching to the shop on the battle coin tab.
		MsgBox.closePopup();

		Global.MAIN.showShop(Global.SHOP_TAB_NAME_BATTLECOIN);
	}
	
	
	
	
	public void showTeamDeck()
	{
		EventDungeon._EventDungeon.ShowDungeonEnterStep(Define.DungeonType.PVP);
	}

	public void OnVisitFriendHome(GameObject obj)
	{
		// A rank row holding the player's own user code can't be visited; a message is shown
		// instead of sending the request.
		if (obj.GetComponent<BattleFriendData>()._UserCode == Login.UserCode)
		{
			MsgBox.show("본인덱은 방문할 수 없습니다.", "null");
			return;
		}

		StartCoroutine(VisitFriendAPI(obj));
	}

	IEnumerator VisitFriendAPI(GameObject obj)
	{
		WWWForm form = new WWWForm();
		// Sends the user code stored on the clicked row by RankUpdate.
		form.AddField("friend_code", obj.GetComponent<BattleFriendData>()._UserCode);
		ResponseData r = new ResponseData();
		yield return StartCoroutine(NetworkConnect.Instance.nExecute(netURL.VISIT_GETFRIENDGARMUN, r, form));
		SimpleJSON.JSONNode node = r.node;
		int err = r.responseCode;
		// A failed request ends silently. A completed request with any code other than 100 shows
		// the bug message with the URL and code.
		if (!r.isOK)
		{
			yield break;
		}
		if (err == 100)
		{
			FriendVillageData data = new FriendVillageData();
			data.FriendName = obj.GetComponent<BattleFriendData>()._BattleFrinedName;
			data.FriendVillage_Level = node["GarmunLevel"].AsInt;
			data.FriendVillage_Character_Voc = node["JobVoc"].AsInt;
			data.FriendVillage_Character_Value = node["JobValue"].AsInt;
			data.FriendVillage_Character_Level = node["JobLevel"].AsInt;
			data.FriendVillage_Colosseum_Rank = node["BattleRank"].AsInt;
			// Four creature slots are read from keys pos1 to pos4, each with Idx, grade and Level
			// suffixes. The type flag is true only when the slot value is the string char.
			data.CreatureList = new FriendVillageCreatureData[4];
			for (int i = 0; i < 4;i ++ )
			{
				int idx = i+1;
				string type = node["pos" + idx];

				GameUtils.GameDebug.Log("pos" + idx + " : " + type);

				data.CreatureList[i] = new FriendVillageCreatureData();
				data.CreatureList[i].type = type == "char";
				data.CreatureList[i].idx = node["pos" + idx + "Idx"].AsShort;
				data.CreatureList[i].val = node["pos" + idx + "grade"].AsInt;
				data.CreatureList[i].level = node["pos" + idx + "Level"].AsInt;
			}
			FriendVillageManager.Instance.setData(data);
		}
		else
		{
			MsgBox.showBugMsg(r.url, r.responseCode);
		}
	}

	IEnumerator RankUpdate()
	{
		// If the cache isn't ready, the coroutine waits one frame and then continues regardless.
		if (Caching.ready == false)
		{
			yield return null;
		}
		WWWForm form = new WWWForm();
		form.AddField("limit_index", 0);
		ResponseData r = new ResponseData();
		yield return StartCoroutine(NetworkConnect.Instance.nExecute(netURL.GARMUN_GETRANK, r, form));
		SimpleJSON.JSONNode node = r.node;
		int err = r.responseCode;
		if (!r.isOK)
		{
			yield break;
		}
		if (err == 100)
		{
			RankList.Clear();
			
			// The reply is read as an array, and at most its first 20 entries are used. Rank comes
			// from array position, so entry 0 is rank 1.
			int count = node.Count;

			if (count > MAX_RANK_ITEMLIST_COUNT)
			{
				count = MAX_RANK_ITEMLIST_COUNT;
			}
			
			bool isContainMyOnList = false;
			
			for (int nRankCnt = 0; nRankCnt < count; nRankCnt++)
			{
				RankData rData = new RankData();
				rData.Name = node[nRankCnt]["CharID"];
				// 그냥 CharID 를 읽어옴
				rData.Level = 0;
				rData.Score = node[nRankCnt]["BattlePoint"].AsInt;
				rData.Rank = nRankCnt+1;
				rData.UserCode = node[nRankCnt]["Usercode"].AsInt;

				// Tracks whether the player already appears among the rows, so the separate
				// my-rank entry is added only when missing.
				if (rData.UserCode == Login.UserCode)
				{
					isContainMyOnList = true;
				}
				RankList.Add(rData);
			}
			
			// A second request fetches the player's own rank. The grid is redrawn only when this
			// one also returns 100; otherwise RankList holds the new board but the rows keep their
			// previous contents.
			r = new ResponseData();
			yield return StartCoroutine(NetworkConnect.Instance.nExecute(netURL.GARMUN_GETMYRANK, r));
			node = r.node;
			err = r.responseCode;
			if (r.isOK)
			{
				if (err == 100)
				{
					if (!isContainMyOnList)
					{
						RankData rData = new RankData();
						rData.Name = Singleton<WorldData>.Instance.m_playerData.NickName;
						rData.Level = 0;
						rData.Score = node["BattlePoint"].AsInt;
						rData.Rank = node["rank"].AsInt;
						rData.UserCode = Login.UserCode;
						
						//내랭킹이 랭킹보드에 없는경우 강제 추가
						if (RankList.Count >= MAX_RANK_ITEMLIST_COUNT)
						{
							// Example: with 20 rows and the player ranked 57, row 20 is removed
							// and the player's entry with rank 57 is appended in its place,
							// keeping the board at 20 rows.
							RankList.RemoveAt(MAX_RANK_ITEMLIST_COUNT-1);
						}
						RankList.Add(rData);
					}
					
					// Hides every row first, so rows past the new list length don't keep stale
					// entries.
					for (int i = 0; i < UIGrid.transform.childCount; ++i)
					{
						UIGrid.transform.GetChild(i).gameObject.SetActive(false);
					}
					
					for (int i = 0; i < RankList.Count; ++i)
					{
						// Stops at 20 rows even if the list were longer.
						if (i == MAX_RANK_ITEMLIST_COUNT)
						{
							break;
						}
						UIGrid.transform.GetChild(i).gameObject.SetActive(true);
						// Writes the user code and name onto the row's visit button for
						// OnVisitFriendHome and VisitFriendAPI.
						UIGrid.transform.GetChild(i).transform.FindChild("Btn_Visit").GetComponent<BattleFriendData>()._UserCode = RankList[i].UserCode;
						UIGrid.transform.GetChild(i).transform.FindChild("Btn_Visit").GetComponent<BattleFriendData>()._BattleFrinedName = RankList[i].Name;
						UIGrid.transform.GetChild(i).transform.FindChild("Name").GetComponent<UILabel>().text = RankList[i].Name;
						UIGrid.transform.GetChild(i).transform.FindChild("Score/Value").GetComponent<UILabel>().text = RankList[i].Score.ToString();
						UIGrid.transform.GetChild(i).transform.FindChild("Rank").GetComponent<UILabel>().text = RankList[i].Rank.ToString();
					}
				}
			}
		}
		else
		{
			// Reached only when the board request itself returned a code other than 100.
			MsgBox.showBugMsg(r.url, r.responseCode);
		}
	}

	IEnumerator MyRankUpdate()
	{
		Debug.LogError("THIS FUNCTION IS OBSOLETED");
		yield break;
	}

	/// <summary>
	/// Fills the rank, battle points, key count, streak and win-rate labels from one request.
	/// Nothing changes when the request fails or the code isn't 100.
	/// </summary>
	IEnumerator GetBattleKey()
	{
		ResponseData r = new ResponseData();
		yield return StartCoroutine(NetworkConnect.Instance.nExecute
			(netURL.BATTLE_GETMYBATTLEKEY, r));
		SimpleJSON.JSONNode node = r.node;
		int err = r.responseCode;
		if (r.isOK && err == 100)
		{
			
			SimpleJSON.JSONNode info = node["rank_info"];
			// 등수 정보
			for (int i = 0; i < lbMyRank.Length; i++ )
			{
				lbMyRank[i].text = (string)info["rank"];
			}

			info = node["char_info"];

			lbBattlepoint.text = info["BattlePoint"].AsInt+"";
			
			// Shows keys as current/max, for example 3/5, with the max taken from the local player
			// data.
			string keyInfo = Util.CombineString(info["battle_key"].AsInt.ToString(), "/",Singleton<WorldData>.Instance.m_playerData.BattleMaxKey.ToString());
			
			lbRemainBattleKey.text = keyInfo;

			lbNowAgainWein.text = info["nowVictory"].AsInt+"";

			lbWeekAgainWin.text = info["weekVictory"].AsInt+"";

			// Only the first record entry is used; if it is missing, wins and losses stay 0.
			info = node["battle_record"][0];

			float fWin = 0;
			float fLose = 0;
			if(info != null)
			{
				fWin = info["win"].AsFloat;
				fLose =  info["lose"].AsFloat;
			}

			// Example: 3 wins and 1 loss give 3/4*100 = 75, shown as 75%. With no games the
			// division is 0/0, so the result is forced to 0 on the next lines.
			int result = (int)(fWin/(fWin + fLose) * 100);
			if (fWin == 0 && fLose == 0)
				result = 0;

			lbMyPer.text = result + "%";
		}
	}

	/// <summary>
	/// Searches for a rival after spending a battle key. It takes no parameters and is also passed
	/// by name, with this gameObject, in its own message box call.
	/// </summary>
	IEnumerator GetRival()
	{
		ResponseData r = new ResponseData();
		yield return StartCoroutine(NetworkConnect.Instance.nExecute(netURL.BATTLE_SEARCHBATTLE, r));
		SimpleJSON.JSONNode node = r.node;
		int err = r.responseCode;
		if (!r.isOK)
		{
			yield break;
		}
		if (err == 100)
		{
			PlayerData playerData = Singleton<WorldData>.Instance.m_playerData;
			EventQuest.instance.RegisterCompleteQuest(node, true);
			RetentionManager.retention(RetentionManager.PLAY_COLOSSEUM);
			// The key is spent locally and PVP info is cleared before the rival check, so the
			// no-rival path below has to restore the key.
			playerData.BattleKey--;
			ColGlobal.clearPVP_Info();

			SimpleJSON.JSONNode enemyInfo = node["rival_info"];
			if (enemyInfo == null)
			{
				// Sends the recover request reusing the same ResponseData, puts the key back
				// locally, and shows a two-button box naming GetRival on this object.
				yield return StartCoroutine(NetworkConnect.Instance.nExecute(netURL.BATTLE_RECOVERBATTLEKEY, r));
				playerData.BattleKey++;
				string msg = SmartLocalization.LanguageManager.Instance.GetTextValue("code.144");
				MsgBox.show(msg, BtnType.TwoBTN, SmartLocalization.LanguageManager.Instance.GetTextValue("code.63"), gameObject, "GetRival", MsgBox.LABEL, MsgBox.instance.gameObject, MsgBox.FUNC_NAME, "null");
				yield break;
			}

			// The feather total is replaced by the server value, and BattleCoin is raised by one
			// locally.
			int totalFeather = node["feather_info"]["TotalFeather"].AsInt;
			playerData.Feather = totalFeather;
			playerData.BattleCoin++;

			// Fills the player's side first, then the rival's. PVP4by4Start is called only after
			// both sides and the rival data are set.
			setMyPVPData(ColGlobal.addMyTeamInfo);

			setPVPData(enemyInfo, ColGlobal.addEnemyTeamInfo);
			SimpleJSON.JSONNode enemyUserInfo = enemyInfo["user_info"];
			if (enemyUserInfo != null && ColGlobal.rivalData != null)
			{
				ColGlobal.rivalData.setData(enemyUserInfo["UserCode"].AsInt, (string)enemyUserInfo["CharID"]);
			}

			PVP4by4Start();
		}
		else
		{
			string msg;
			// Error 7979 has its own localized text; any other code shows err: followed by the
			// number.
			if (err == 7979)
			{
				msg = SmartLocalization.LanguageManager.Instance.GetTextValue("code.146");
			}
			else
			{
				msg = "err:" + err;
			}
			MsgBox.show(msg, "null");
		}
	}

	/// <summary>
	/// Turns a rival JSON node into up to four PVP_InfoData entries for slots 1 to 4, handing each
	/// to in_addFunc, and rebuilds the enemy item inventory from their gear. A null callback
	/// returns before the enemy inventory is cleared.
	/// </summary>
	public void setPVPData(SimpleJSON.JSONNode info, DF_Add_PVP_Info in_addFunc)
	{
		if (in_addFunc == null)
		{
			return;
		}

		PlayerData enemyData = Singleton<WorldData>.Instance.m_enemyData;
		// Cleared once per call; each filled slot then adds three items.
		enemyData.m_itemInvenData.ClearItemList();

		for (int pos = 1; pos < 5; pos++)
		{
			string key = "pos" + pos + "_info";
			SimpleJSON.JSONNode posInfo = info[key];
			PVP_InfoData pvpInfo = new PVP_InfoData();
			PVP_InfoData.TYPE type = PVP_InfoData.TYPE.MAX;

			// A slot value of "0" means the slot is empty, and it is skipped.
			if (posInfo.Value == "0")
			{
				continue;
			}

			// A char slot takes its data from char_info rather than from the slot node, so the
			// item lines below also read from char_info. Only this branch sets Grade.
			if (posInfo.Value == "char")
			{
				posInfo = info["char_info"];
				type = PVP_InfoData.TYPE.CHAR;
				pvpInfo.TableIndex = posInfo["job_index"].AsShort;
				pvpInfo.Level = posInfo["job_level"].AsShort;
				pvpInfo.Strengthen = posInfo["job_strengthen"].AsByte;
				pvpInfo.AddSkill(WORLD_DEFINE.SKILL_TYPE.SKILL1, new SkillStruct() { Strengthen = posInfo["skill1_strengthen"].AsByte });
				pvpInfo.AddSkill(WORLD_DEFINE.SKILL_TYPE.SKILL2, new SkillStruct() { Strengthen = posInfo["skill2_strengthen"].AsByte });
				pvpInfo.AddSkill(WORLD_DEFINE.SKILL_TYPE.PASSIVE, new SkillStruct() { Strengthen = posInfo["pass_strengthen"].AsByte });
				pvpInfo.AddItemDBIndex(WORLD_DEFINE.ITEM_EQUIP_TYPE.WEAPON, posInfo["weapon_DataIndex"].AsInt);
				pvpInfo.AddItemDBIndex(WORLD_DEFINE.ITEM_EQUIP_TYPE.ARMOR, posInfo["armor_DataIndex"].AsInt);
				pvpInfo.AddItemDBIndex(WORLD_DEFINE.ITEM_EQUIP_TYPE.GEM, posInfo["ability_DataIndex"].AsInt);
				pvpInfo.Grade = posInfo["job_value"].AsShort;
			}
			else
			{
				// Any other value is treated as a pet whose fields live in the slot node itself.
				// Its passive key is passive_strengthen, unlike pass_strengthen for the character.
				type = PVP_InfoData.TYPE.MONSTER;
				pvpInfo.TableIndex = posInfo["pet_xml"].AsShort;
				pvpInfo.Level = posInfo["pet_level"].AsShort;
				pvpInfo.Strengthen = posInfo["pet_strengthen"].AsByte;
				pvpInfo.AddSkill(WORLD_DEFINE.SKILL_TYPE.SKILL1, new SkillStruct() { Strengthen = posInfo["skill1_strengthen"].AsByte });
				pvpInfo.AddSkill(WORLD_DEFINE.SKILL_TYPE.SKILL2, new SkillStruct() { Strengthen = posInfo["skill2_strengthen"].AsByte });
				pvpInfo.AddSkill(WORLD_DEFINE.SKILL_TYPE.PASSIVE, new SkillStruct() { Strengthen = posInfo["passive_strengthen"].AsByte });
				pvpInfo.AddItemDBIndex(WORLD_DEFINE.ITEM_EQUIP_TYPE.WEAPON, posInfo["weapon_DataIndex"].AsInt);
				pvpInfo.AddItemDBIndex(WORLD_DEFINE.ITEM_EQUIP_TYPE.ARMOR, posInfo["armor_DataIndex"].AsInt);
				pvpInfo.AddItemDBIndex(WORLD_DEFINE.ITEM_EQUIP_TYPE.GEM, posInfo["ability_DataIndex"].AsInt);
			}

			// Weapon, armor and ability each become one inventory item with count 1, built from
			// their DataIndex, id and strengthen values.
			InvenData item = new InvenData(posInfo["weapon_DataIndex"].AsInt, posInfo["weapon_id"].AsInt, 1, posInfo["weapon_strengthen"].AsByte);
			enemyData.m_itemInvenData.AddInvenItem(item);
			item = new InvenData(posInfo["armor_DataIndex"].AsInt, posInfo["armor_id"].AsInt, 1, posInfo["armor_strengthen"].AsByte);
			enemyData.m_itemInvenData.AddInvenItem(item);
			item = new InvenData(posInfo["ability_DataIndex"].AsInt, posInfo["ability_id"].AsInt, 1, posInfo["ability_strengthen"].AsByte);
			enemyData.m_itemInvenData.AddInvenItem(item);

			// pos keeps the server slot number, 1 to 4, including gaps left by skipped empty
			// slots.
			pvpInfo.Type = (byte)type;
			pvpInfo.pos = pos;
			in_addFunc(pvpInfo);
		}

		// Stat gauge data is read from the whole rival node once all slots are done.
		Singleton<WorldData>.Instance.m_enemyData.m_addStatGuageData.SetCurGuageData(info);
	}

	/// <summary>
	/// Builds the player's side from the current deck, using each deck key as the slot position.
	/// </summary>
	public void setMyPVPData(DF_Add_PVP_Info in_addFunc)
	{
		PlayerData playerData = Singleton<WorldData>.Instance.m_playerData;
		CharacterData charData = playerData.m_charData;
		CharJobData jobData = charData.GetCurJobData();
		DeckData deckData = playerData.m_deckData;
		Dictionary<int, DeckInfo> curDeck = deckData.GetCurDeck();

		foreach (KeyValuePair<int, DeckInfo> pair in curDeck)
		{
			PVP_InfoData pvpInfo = new PVP_InfoData();
			PVP_InfoData.TYPE type = PVP_InfoData.TYPE.MAX;
			int pos = pair.Key;

			// The deck slot matching the character's DECKPOS becomes the character entry from the
			// current job data, whatever creature index that slot holds.
			if (charData.DECKPOS.Equals(pos))
			{
				type = PVP_InfoData.TYPE.CHAR;
				pvpInfo.TableIndex = jobData.TableIndex;
				pvpInfo.Level = jobData.Level;
				pvpInfo.Strengthen = jobData.Strengthen;
				pvpInfo.AddSkill(WORLD_DEFINE.SKILL_TYPE.SKILL1, jobData.GetSkill(WORLD_DEFINE.SKILL_TYPE.SKILL1));
				pvpInfo.AddSkill(WORLD_DEFINE.SKILL_TYPE.SKILL2, jobData.GetSkill(WORLD_DEFINE.SKILL_TYPE.SKILL2));
				pvpInfo.AddSkill(WORLD_DEFINE.SKILL_TYPE.PASSIVE, jobData.GetSkill(WORLD_DEFINE.SKILL_TYPE.PASSIVE));
				pvpInfo.AddItemDBIndex(WORLD_DEFINE.ITEM_EQUIP_TYPE.WEAPON, jobData.GetItemDBIndex(WORLD_DEFINE.ITEM_EQUIP_TYPE.WEAPON));
				pvpInfo.AddItemDBIndex(WORLD_DEFINE.ITEM_EQUIP_TYPE.ARMOR, jobData.GetItemDBIndex(WORLD_DEFINE.ITEM_EQUIP_TYPE.ARMOR));
				pvpInfo.AddItemDBIndex(WORLD_DEFINE.ITEM_EQUIP_TYPE.GEM, jobData.GetItemDBIndex(WORLD_DEFINE.ITEM_EQUIP_TYPE.GEM));
				pvpInfo.Grade = jobData.Grade;
			}
			else
			{
				DeckInfo deckInfo = pair.Value;
				// Other slots with creature index 0 are empty and skipped; the rest look up the
				// pet by that index in the pet inventory.
				if (deckInfo.RobbyCreatureDataIndex == 0)
				{
					continue;
				}

				PetItem pet = playerData.m_petInvenData.GetPetByDataIndex(deckInfo.RobbyCreatureDataIndex);
				type = PVP_InfoData.TYPE.MONSTER;
				pvpInfo.TableIndex = pet.TableIndex;
				pvpInfo.Level = pet.Level;
				pvpInfo.Strengthen = pet.Strengthen;
				pvpInfo.AddSkill(WORLD_DEFINE.SKILL_TYPE.SKILL1, pet.GetSkill(WORLD_DEFINE.SKILL_TYPE.SKILL1));
				pvpInfo.AddSkill(WORLD_DEFINE.SKILL_TYPE.SKILL2, pet.GetSkill(WORLD_DEFINE.SKILL_TYPE.SKILL2));
				pvpInfo.AddSkill(WORLD_DEFINE.SKILL_TYPE.PASSIVE, pet.GetSkill(WORLD_DEFINE.SKILL_TYPE.PASSIVE));
				pvpInfo.AddItemDBIndex(WORLD_DEFINE.ITEM_EQUIP_TYPE.WEAPON, pet.GetItemDBIndex(WORLD_DEFINE.ITEM_EQUIP_TYPE.WEAPON));
				pvpInfo.AddItemDBIndex(WORLD_DEFINE.ITEM_EQUIP_TYPE.ARMOR, pet.GetItemDBIndex(WORLD_DEFINE.ITEM_EQUIP_TYPE.ARMOR));
				pvpInfo.AddItemDBIndex(WORLD_DEFINE.ITEM_EQUIP_TYPE.GEM, pet.GetItemDBIndex(WORLD_DEFINE.ITEM_EQUIP_TYPE.GEM));
			}

			pvpInfo.Type = (byte)type;
			pvpInfo.pos = pos;
			in_addFunc(pvpInfo);
		}
	}

	public void PVP4by4Start()
	{
		// Sets which loading scene is meant before either path below starts loading.
		EnterLoadPage.Loading_Number = Define.Loading_Scene.Loading_Colosseum_Scene;

		// With the CDN flag set, the loading scene is downloaded as loading.asset under the patch
		// map URL; otherwise the built-in Loading scene is loaded asynchronously.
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
	
	public IEnumerator LoadPVPEntryData(int decknum)
	{
		Debug.LogError("THIS FUNCTION IS OBSOLETED");
		yield break;
	}
	
	IEnumerator MovePVPEntertUI()
	{
		Debug.LogError("THIS FUNCTION IS OBSOLETED");
		yield break;
	}
	
	IEnumerator OnClickDeckChange(GameObject obj)
	{
		Debug.LogError("THIS FUNCTION IS OBSOLETED");
		yield break;
	}

	IEnumerator PVP_RandomStart()
	{
		Debug.LogError("THIS FUNCTION IS OBSOLETED");
		yield break;
	}

	IEnumerator PVP_ChoiceStart()
	{
		Debug.LogError("THIS FUNCTION IS OBSOLETED");
		yield break;
	}
	
	IEnumerator OnStartBattle()
	{
		Debug.LogError("THIS FUNCTION IS OBSOLETED");
		yield break;
	}

	public static void CharacterIconSetting()
	{
		Debug.LogError("THIS FUNCTION IS OBSOLETED");
	}
	
	private void PetBattleInIt()
	{
		Debug.LogError("THIS FUNCTION IS OBSOLETED");
	}

	public void PetEntrySetting(PetItem DATA,int i)
	{
		Debug.LogError("THIS FUNCTION IS OBSOLETED");
	}

	private void PVPCharacterSetting()
	{
		Debug.LogError("THIS FUNCTION IS OBSOLETED");
	}

	
	void OnClickPVPEntryChangeBtn()
	{
		Debug.LogError("THIS FUNCTION IS OBSOLETED");
	}
	
	private void ExitEnemyInfo()
	{
		Debug.LogError("THIS FUNCTION IS OBSOLETED");
	}

	IEnumerator WatchPVPTime(int remaintime)
	{
		Debug.LogError("THIS FUNCTION IS OBSOLETED");
		yield break;
	}
}
