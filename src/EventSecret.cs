/*
 * Runs a secret-dungeon list window. onClickBtn checks the player's village level, then
 * checkShowSecretDungeon fetches the list from the server. loadData turns the JSON into
 * SecretDunData entries in dungeonList and fills a fixed pool of itemList rows, and onShow then
 * registers the panel with BackgroundManager. Picking a row stores currentDunData, which
 * ShowDeckSetting and MoveDungeon read later, and fills the objReward slots from that dungeon's
 * world map data. The static _EventSecret is set in Start and cleared in OnDestroy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SmartLocalization;
using GameUtils;

public class EventSecret : MonoBehaviour
{
    public enum SORT_TYPE:int {
        TIME_UPPER = 0
    }
    /// <summary>
    /// Null before Start runs and again after OnDestroy, so any access through it must allow for
    /// null.
    /// </summary>
    public static EventSecret _EventSecret;

    /// <summary>
    /// One shared UIInfo that setData overwrites in place and onShow hands to
    /// BackgroundManager.SetdicBS.
    /// </summary>
    private UIInfo m_uiinfo = new UIInfo();
    /// <summary>
    /// Row count shown at once; itemList needs at least this many entries, because loadData indexes
    /// rows 0 to 19 directly.
    /// </summary>
    private int LIMIT_SHOW_LIST_LENGTH = 20;
    private int LIMIT_CLEAR_COUNT = 1;
	/// <summary>
	/// Compared through AboveVillageLevel in onClickBtn and also inserted into the refusal message.
	/// </summary>
	public readonly static short LIMIT_LEVEL_Secret = 11;
    public GameObject listPanel;
    public UISprite itemSelectOutGlow;
    public GameObject btnOpenDungeon;
    public GameObject btnEnterDungeon;
    public UILabel lbMyDunLevelRange;
    public UILabel        lbSelectDunName;
    public GameObject[]   objReward;
    
    /// <summary>
    /// Reused row objects: unused rows are deactivated rather than destroyed, so each row keeps its
    /// old contents until it is written again.
    /// </summary>
    public GameObject[] itemList;
    /// <summary>
    /// Rebuilt on each normal load, with the player's own dungeon at index 0 and friend dungeons
    /// after it sorted by open time.
    /// </summary>
    private List<SecretDunData> dungeonList = new List<SecretDunData>();
    /// <summary>
    /// Null until onSelectListItem runs; it is read by ShowDeckSetting and MoveDungeon.
    /// </summary>
    private SecretDunData       currentDunData;
    private SORT_TYPE sortType;
    /// <summary>
    /// Writes all six fields into the shared m_uiinfo and returns that same object, so every
    /// earlier returned reference sees the new values.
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

    void Start()
    {
        _EventSecret = this;
    }

    void OnDestroy()
    {
        _EventSecret = null;
    }

    //비밀 던전 데이터 요청
    public IEnumerator checkShowSecretDungeon()
    {

        ResponseData r = new ResponseData();
        // Yielding on the request coroutine makes the lines below run only after nExecute has
        // filled r.
        yield return StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.SECRETDUN_SEARCHSECRET, r));

		var node = r.node;
        int err = r.responseCode;

        // When isOK is false nothing happens here. Codes 100 and 845 both load and open the
        // window, and any other code shows a bug message with the URL and code.
        if (r.isOK)
        {
			if(err == 100 || err == 845)
			{
				GameDebug.Log("open");
				// onShow waits until loadData has finished; for 845, loadData hides every row and
				// the window opens with an empty list.
				yield return StartCoroutine(loadData(node, err));
				onShow();
			}
			else {
				MsgBox.showBugMsg(r.url, r.responseCode);
			}
        }
    }
	public void onClickBtn() { 		
		// When the level check fails, the localized text is formatted with LIMIT_LEVEL_Secret as
		// argument {0}; only a passing check starts the server request.
		if(Singleton<WorldData>.Instance.m_playerData.AboveVillageLevel(LIMIT_LEVEL_Secret) == false)
		{
			string message = string.Format(SmartLocalization.LanguageManager.Instance.GetTextValue("code.292"), LIMIT_LEVEL_Secret);
			MsgBox.show(message, "null");
		}
		else
		{
			StartCoroutine(checkShowSecretDungeon());
		}
	}
    IEnumerator loadData(SimpleJSON.JSONNode node, int responseCode)
    {
        GameDebug.Log("loadData");


		// This branch returns before dungeonList, the open button or the row handlers are touched,
		// so those keep the state left by an earlier load.
		if(responseCode == 845)
		{
			for(int k=0; k < LIMIT_SHOW_LIST_LENGTH; k++)
			{
				itemList[k].SetActive(false);	
			}
			yield break;
		}
        // When mydun_dun is null an empty node with Count 0 is used; otherwise only its first
        // element is read. friend_dun is taken as a whole array.
        SimpleJSON.JSONNode myDun = node["mydun_dun"] == null ? new SimpleJSON.JSONNode() : node["mydun_dun"][0];
        SimpleJSON.JSONNode friendDun = node["friend_dun"] == null ? new SimpleJSON.JSONNode() : node["friend_dun"];

        dungeonList.Clear();
        int size = 0;
        int i = 0;
        //친구 던전을 리스트 윗부분에 표시하고 나의 던전을 아랫 부분에 표시한다.
        if (friendDun.Count > 0)
        {
            size = friendDun.Count;
            // Friends are capped before parsing: with 25 friends, only the first 20 in server
            // order are parsed, and only those are sorted.
            if (size > LIMIT_SHOW_LIST_LENGTH) size = LIMIT_SHOW_LIST_LENGTH;
            for (i = 0; i < size; i++)
            {
                SimpleJSON.JSONNode datas = friendDun[i];
                SecretDunData dData = new SecretDunData();
                dData.OpenUserCode = datas["OpenUserCode"].AsInt;
                dData.CharName = (string)datas["CharID"];
                dData.db_idx = datas["id"].AsInt;
                dData.job_voc = datas["Job_voc"].AsInt;
                dData.SecretIndex = (short)datas["SecretIndex"].AsInt;
                // DateTime.Parse throws on an unreadable time string, which ends the coroutine
                // before any row is updated.
                dData.SecretOpenTime = System.DateTime.Parse((string)datas["SecretOpenTime"]);

                dungeonList.Add(dData);
            }
            // Sorting happens here, while only friend entries are in the list, so the own dungeon
            // inserted afterwards stays first whatever its time.
            sortList(SORT_TYPE.TIME_UPPER);
        }
        if (myDun.Count > 0)
        { //나의 비밀 던전이 서버에 등록되어 있는 경우
            // Name, user code and job of the own entry come from local player data; only index,
            // id, open time and clear flag are read from the JSON.
            PlayerData playerData = Singleton<WorldData>.Instance.m_playerData;
            var myData = new SecretDunData();
            myData.OpenUserCode = Login.UserCode;
            myData.CharName = playerData.NickName;
            myData.job_voc = playerData.m_charData.GetCurJobData().JobIndex;

            myData.SecretIndex = (short)myDun["SecretIndex"].AsInt;
            myData.db_idx = myDun["id"].AsInt;
            myData.SecretOpenTime = System.DateTime.Parse((string)myDun["SecretOpenTime"]);

            // A clear_flag of 1 gives true and any other value gives false; ShowDeckSetting
            // refuses entry when it is true.
            myData.clearFlag = myDun["clear_flag"].AsInt == 1 ? true : false;

            // The player's own dungeon is inserted at the top, after the friend list was capped.
            // With 20 friends this makes 21 entries, and the display loop below shows only the
            // first LIMIT_SHOW_LIST_LENGTH of them.
            dungeonList.Insert(0, myData);
            // Having an own dungeon disables the open button, and having none enables it; onShow's
            // initUI then enables it again right after the load.
            enableDungeonOpenButton(false);
        }
        else{ //나의 비밀 던전이 없을 경우
            enableDungeonOpenButton(true);
        }
        GameDebug.Log(myDun.Count);
        GameDebug.Log(friendDun.Count);
        GameDebug.Log(dungeonList.Count);
        // An empty list skips this whole block, so rows keep whatever they showed after an earlier
        // load.
        if (dungeonList.Count > 0)
        {
            size = dungeonList.Count;
            if (size > LIMIT_SHOW_LIST_LENGTH) size = LIMIT_SHOW_LIST_LENGTH;
            for (i = 0;i < size; i++)
            {
                SecretDunData data = dungeonList[i];
                Transform item = itemList[i].transform;
                // Drag scrolling is turned off for lists of 1 to 3 rows and on for 4 or more.
                if(size < 4)
                {
                    item.GetComponent<UIDragScrollView>().enabled = false;
                }else{
                    item.GetComponent<UIDragScrollView>().enabled = true;
                }
                item.gameObject.SetActive(true);
                item.FindChild("name").GetComponent<UILabel>().text = data.CharName + SmartLocalization.LanguageManager.Instance.GetTextValue("code.162");
                item.FindChild("IC").GetComponent<UISprite>().spriteName = Util.getIconName(data.job_voc);

                // Both branches set the flag because rows are reused: it is true only for this
                // user's own entry whose SecretIndex is 0.
                if (Login.UserCode == data.OpenUserCode && data.SecretIndex == 0){
                    item.FindChild("Btn_intoSecret").GetComponent<DungeonTimer>().isMineAndWaitOpen = true;
                }
                else{
                    item.FindChild("Btn_intoSecret").GetComponent<DungeonTimer>().isMineAndWaitOpen = false;
                }
                // getDungeonLevel gives an empty string when no world map data matches the index.
                item.FindChild("dungeonLevel").GetComponent<UILabel>().text = getDungeonLevel(data.SecretIndex);
                item.FindChild("Btn_intoSecret").GetComponent<DungeonTimer>().setTime(data.SecretOpenTime);

                // onSelectListItem reads this data back when the row is picked.
                item.GetComponent<SecretDungeonHandler>().data = data;
            }
            // Hides the rest of the pool: with 5 entries, rows 5 to 19 are deactivated.
            for(i = size; i < LIMIT_SHOW_LIST_LENGTH; i++)
            {
                itemList[i].SetActive(false);
            }
        }
    }
    /// <summary>
    /// Orders by SecretOpenTime, earliest first. List.Sort is not stable, so entries with equal
    /// times may come out in either order.
    /// </summary>
    private void sortList(SORT_TYPE type = SORT_TYPE.TIME_UPPER)
    {
        dungeonList.Sort(((SecretDunData p1, SecretDunData p2) => { return p1.SecretOpenTime.CompareTo(p2.SecretOpenTime); }));
    }
    private string getDungeonLevel(short dungeonIndex)
    {
        // Joins the map's MLT_SeDunLEV with a localized suffix, for example the level value
        // followed by that text.
        WorldMapData worldMapData = Singleton<XMLSingleton>.Instance.FindWorldMapData(dungeonIndex);
        if (worldMapData != null)
        {
            return worldMapData.MLT_SeDunLEV + SmartLocalization.LanguageManager.Instance.GetTextValue("code.163");
        }
        return string.Empty;
    }
    private void onSelectListItem(GameObject target)
    {
        // A null handler value is only logged; the later lookups still read currentDunData.
        currentDunData = target.GetComponent<SecretDungeonHandler>().data;
        if (currentDunData == null) Debug.LogError("onSelectListItem error data is null:" + target.name);

        if (!itemSelectOutGlow.gameObject.activeSelf)
            itemSelectOutGlow.gameObject.SetActive(true);
        // Parenting the glow to the row at local zero keeps it on that row while the scroll view
        // moves.
        itemSelectOutGlow.transform.parent = target.transform;
        itemSelectOutGlow.transform.localPosition = Vector3.zero;

        WorldMapData wData = Singleton<XMLSingleton>.Instance.FindWorldMapData(currentDunData.SecretIndex);

        // 에너지 설정
        if (wData != null)
            EventDungeon._EventDungeon.DungeonEnterStep.transform.FindChild("UI_Secret/Btn_EnterSecret/NeedEnergy").GetComponent<UILabel>().text = "x" + wData.MLT_UseEng.ToString();

        if (wData != null)
        {
            lbSelectDunName.text = wData.MLT_Name;
            // MLT_GetItem holds reward ids separated by '/'. Only the first 8 fill reward slots,
            // and objReward needs at least that many entries. An id of 0 hides its slot. Slots
            // past the id count are hidden.
            string[] splitGet = wData.MLT_GetItem.Split('/');

            int length = splitGet.Length;
            if (length > 8) length = 8;
            for (int i = 0; i < length; i++)
            {
                GameObject spRewardObj = objReward[i];
                if (spRewardObj == null)
                {
                    Debug.LogError("onSelectListItem error : spRewardObj is null -"+i);
                    continue;
                }

                // int.Parse throws on a non-numeric piece, such as the empty string a trailing '/'
                // produces.
                int _num = int.Parse(splitGet[i]);
                byte type = 0;

                if (_num == 0)
                {
                    spRewardObj.gameObject.SetActive(false);
                    continue;
                }
                else
                {
                    spRewardObj.gameObject.SetActive(true);
                }

                // Ids below 1000 are pets (type 1) and 1000 and above are items (type 0): 250
                // looks up a pet and 1500 an item.
                if (_num < 1000)
                {
                    PetData _pdata = Singleton<XMLSingleton>.Instance.FindPetList(_num);
                    type = 1;
                    if (_pdata == null)
                    {
                        Debug.LogError("DungeonInfoWindow.setInfo error : petData is null " + _num);
                    }
                    else
                    {
                        spRewardObj.transform.FindChild("Slot").gameObject.SetActive(false);
                        spRewardObj.transform.FindChild("PetIcon").gameObject.SetActive(true);


                        spRewardObj.transform.FindChild("PetIcon").GetComponent<UISprite>().atlas = Singleton<WorldData>.Instance.m_atlasData.ATLAS_CREATURE;
                        spRewardObj.transform.FindChild("PetIcon").GetComponent<UISprite>().spriteName = _pdata.Cre_Icon;
                        // The Rank child is optional; when present, its sprite comes from the
                        // pet's Cre_Value and it is shown at 0.6 scale.
                        if (spRewardObj.transform.FindChild("PetIcon/Rank") != null)
                        {
                            Transform rank = spRewardObj.transform.FindChild("PetIcon/Rank");
                            rank.GetComponent<UISprite>().spriteName = UIManager.CreatureRank(_pdata.Cre_Value);
                            rank.GetComponent<UISprite>().MakePixelPerfect();
                            rank.gameObject.SetActive(true);
                            rank.localScale = new Vector3(0.6f, 0.6f, 0.6f);
                        }
                    }
                }
                else
                {
                    ItemData _data = Singleton<XMLSingleton>.Instance.FindItemList(_num);

                    type = 0;

                    if (_data == null)
                    {
                        Debug.LogError("DungeonInfoWindow.setInfo error : itemData is null " + i);
                    }
                    else
                    {
                        spRewardObj.transform.FindChild("PetIcon").gameObject.SetActive(false);
                        spRewardObj.transform.FindChild("Slot").GetComponent<EventSlot>().setSlotData(_data, 1, 0, 0.65f);
                        // The item slot is shown without its count label.
                        spRewardObj.transform.FindChild("Slot").GetComponent<EventSlot>().SetActiveCountLabel(false);
                        spRewardObj.transform.FindChild("Slot").gameObject.SetActive(true);
                    }

                }
                // This runs even when the pet or item lookup failed, so a slot can stay active
                // with its id and type set but no icon filled.
                spRewardObj.gameObject.GetComponent<ChildIndex>().SetData(_num, 0, type);
            }

            // Hides the slots left over: with 3 ids, slots 3 to 7 are deactivated, stopping early
            // if objReward is shorter.
            for (int i = length; i < 8 && i < objReward.Length; i++)
            {
                if (objReward[i] != null)
                    objReward[i].SetActive(false);
            }
        }
    }
    private void ShowDeckSetting()
    {
        // Returns without a message when nothing is selected or the index or id is 0; a cleared
        // dungeon shows a notice instead.
        if (currentDunData == null || currentDunData.SecretIndex == 0 || currentDunData.db_idx == 0) return;
        if (currentDunData.clearFlag)
        {
            MsgBox.show(SmartLocalization.LanguageManager.Instance.GetTextValue("code.407"));
            return;
        }
        // initUI hides the glow and reward slots before the enter step opens, but leaves
        // currentDunData as it was.
        initUI();

        EventDungeon._EventDungeon.ShowDungeonEnterStep(Define.DungeonType.SECRET);
    }


    // 비밀의 던전 신청
    IEnumerator openMyDun()
    {

        ResponseData r = new ResponseData();
        yield return StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.SECRETDUN_SECRETOPEN, r));

        SimpleJSON.JSONNode node = r.node;
        int err = r.responseCode;

        if (r.isOK)
        {
            // On success, one key item is removed from the local inventory if held, and the list
            // is fetched again without waiting for the request to finish.
            if (err == 100)
            {
                MsgBox.show(SmartLocalization.LanguageManager.Instance.GetTextValue("code.164"));
                InvenData _data = Singleton<WorldData>.Instance.m_playerData.GetInvenItemByXmlIndex(Define.Define.SECRET_DUN_KEY_ITEM_ID);
                if (_data != null) {
                    Singleton<WorldData>.Instance.m_playerData.SetRemoveItem(_data.DataIndex, 1);
                }
                StartCoroutine(checkShowSecretDungeon());
            }
            else if (err == 2211) //신청이 진행중인 던전이 있음
            {
                string msg = SmartLocalization.LanguageManager.Instance.GetTextValue("code.165");
                // The two-button box is given this gameObject and the method name NaviBossDungeon
                // as its confirm target.
                MsgBox.show(msg, BtnType.TwoBTN, SmartLocalization.LanguageManager.Instance.GetTextValue("code.79"), gameObject, "NaviBossDungeon", MsgBox.LABEL, MsgBox.instance.gameObject, MsgBox.FUNC_NAME, "null");
            }
            else {
				MsgBox.showBugMsg(r.url, r.responseCode);
			}
        }
    }
    private void NaviBossDungeon()
    {
        // Closes the popup and passes the key item's listNavi to the navigator's dungeon list.
        MsgBox.closePopup();
        ItemData iData = Singleton<XMLSingleton>.Instance.FindItemList(Define.Define.SECRET_DUN_KEY_ITEM_ID);
        Singleton<NavigatorManager>.Instance.showDungeonList(iData.listNavi);
    }

    /// <summary>
    /// 던전 오픈 신청 버튼 활성 여부
    /// </summary>
    /// <param name="b"></param>
    private void enableDungeonOpenButton(bool b)
    {
        Util.SetButtonEnable(btnOpenDungeon, btnOpenDungeon.GetComponent<UISprite>(), b);
    }
    /// <summary>
    /// 던전 입장 버튼 활성 여부
    /// </summary>
    /// <param name="b"></param>
    private void enableDungeonEnterButton(bool b)
    {
        Util.SetButtonEnable(btnEnterDungeon, btnEnterDungeon.GetComponent<UISprite>(), b);
    }
    private void onShow()
    {
        // Registers the panel with onClose as its function name on this gameObject, so closing
        // goes through onClose.
        this.m_uiinfo = this.setData(this.listPanel, Define.Define.layer_WINDOW,
          SmartLocalization.LanguageManager.Instance.GetTextValue("code.166"), this.gameObject, "onClose", true);
        BackgroundManager.SetdicBS(this.m_uiinfo, false, true);

        SetOpenableLvRange();
        // initUI runs last, after loadData, and enables the open button whatever loadData set.
        initUI();
    }

    private void onClose()
    {
        // Hides the panel and removes the background entry that onShow added with SetdicBS.
        this.listPanel.SetActive(false);
        BackgroundManager.RemoveDicBS();
    }

    private void initUI()
    {
        enableDungeonOpenButton(true);
        listPanel.transform.FindChild("scrollView").GetComponent<UIScrollView>().ResetPosition();
        itemSelectOutGlow.gameObject.SetActive(false);
        // Every reward slot is hidden, so no rewards show until a row is picked again.
        for (int i = 0;i < objReward.Length; i++)
        {
            objReward[i].gameObject.SetActive(false);
        }
    }

    private void MoveDungeon()
    {
        // Entry stops when the index or id is 0, the same values ShowDeckSetting refuses.
        if (currentDunData.SecretIndex == 0 || currentDunData.db_idx == 0)
        {
            return;
        }
        
        PlayerData _playerData = Singleton<WorldData>.Instance.m_playerData;
        short nowDunIndex = currentDunData.SecretIndex;
        Global.DungeonIndex = nowDunIndex;
        _playerData.NowDunIndex = nowDunIndex;
        // The current village level is saved as LastVillageLevel before the global dungeon state
        // is set.
        Singleton<WorldData>.Instance.m_playerData.LastVillageLevel = Singleton<WorldData>.Instance.m_playerData.VillageLevel;
        DungeonGlobal.m_gDunType = Define.DungeonType.SECRET;
        // The owner's user code and db_idx are kept in DungeonGlobal for the dungeon scene, along
        // with the SECRET type.
        DungeonGlobal.currentSecretDungeonUserCode = currentDunData.OpenUserCode;
        DungeonGlobal.currentSecret_db_idx = currentDunData.db_idx;
        EventDungeon._EventDungeon.MoveDungeon();
    }

    /// <summary>
    /// Maps village level to a fixed range label. Up to 40, each band of 10 raises the top level by
    /// one; from 40, bands are 5 wide, and above 55 the bottom level rises too. Level 62 gives
    /// "LV.3 ~ LV.9", and 100 gives "LV.10 ~ LV.16".
    /// </summary>
    public void SetOpenableLvRange()
    {
        int playerLv = Singleton<WorldData>.Instance.m_playerData.VillageLevel;

        string lvRange = string.Empty;

        if (playerLv <= 10)
        {
            lvRange = "LV.1";
        }
        else if (playerLv > 10 && playerLv <= 20)
        {
            lvRange = "LV.1 ~ LV.2";
        }
        else if (playerLv > 20 && playerLv <= 30)
        {
            lvRange = "LV.1 ~ LV.3";
        }
        else if (playerLv > 30 && playerLv <= 40)
        {
            lvRange = "LV.1 ~ LV.4";
        }
        else if (playerLv > 40 && playerLv <= 45)
        {
            lvRange = "LV.1 ~ LV.5";
        }
        else if (playerLv > 45 && playerLv <= 50)
        {
            lvRange = "LV.1 ~ LV.6";
        }
        else if (playerLv > 50 && playerLv <= 55)
        {
            lvRange = "LV.1 ~ LV.7";
        }
        else if (playerLv > 55 && playerLv <= 60)
        {
            lvRange = "LV.2 ~ LV.8";
        }
        else if (playerLv > 60 && playerLv <= 65)
        {
            lvRange = "LV.3 ~ LV.9";
        }
        else if (playerLv > 65 && playerLv <= 70)
        {
            lvRange = "LV.4 ~ LV.10";
        }
        else if (playerLv > 70 && playerLv <= 75)
        {
            lvRange = "LV.5 ~ LV.11";
        }
        else if (playerLv > 75 && playerLv <= 80)
        {
            lvRange = "LV.6 ~ LV.12";
        }
        else if (playerLv > 80 && playerLv <= 85)
        {
            lvRange = "LV.7 ~ LV.13";
        }
        else if (playerLv > 85 && playerLv <= 90)
        {
            lvRange = "LV.8 ~ LV.14";
        }
        else if (playerLv > 90 && playerLv <= 95)
        {
            lvRange = "LV.9 ~ LV.15";
        }
        else if (playerLv > 95)
        {
            lvRange = "LV.10 ~ LV.16";
        }

        // The range text is not localized; only the number bands above decide it.
        lbMyDunLevelRange.text = lvRange;
    }

    private void ImpossibleMsg()
    {
        // Shows a localized notice through MsgBox.show with the same "null" second argument that
        // onClickBtn uses.
        string message = SmartLocalization.LanguageManager.Instance.GetTextValue("code.412");
        MsgBox.show(message, "null");
    }
    private void ImpossibleDailyMsg()
    {
        string message = SmartLocalization.LanguageManager.Instance.GetTextValue("code.413");
        MsgBox.show(message, "null");
    }
}
