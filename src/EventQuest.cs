/*
 * Drives the lobby quest panel and the quest-completion popup. On Start it loads fixed basic and
 * daily quest ids, binds the grid's children as quest rows and requests the in-progress list.
 * ContinuingList first shows any pending completion that RegisterCompleteQuest stored in the
 * static _CompleteQuestData, then rebuilds NearQuestList and the near-complete icon. Opening a tab
 * fills rows from local XML data with zero progress, then a coroutine overlays server progress
 * matched by quest kind. Other code can set the static b_nearQuest flag, which Update turns into a
 * fresh ContinuingList request.
 */
using UnityEngine;
using System.Collections;
using GameUtils;
using SmartLocalization;
using Define;

public class EventQuest : MonoBehaviour {
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null before this component wakes and after
    /// it is destroyed.
    /// </summary>
    public static EventQuest instance;

    public GameObject PanelQuest;
    /// <summary>
    /// Sized for 21 rows to match the 21 ids in basicQuest. Start overwrites the entries with the
    /// UIGrid's children in order, and SettingQuest reads basicQuest at the same position.
    /// </summary>
    public GameObject[] QuestList = new GameObject[21];
    /// <summary>
    /// Both daily methods fill only slots whose index is below dailyQuest.Count. With six slots and
    /// six ids, every slot gets a quest.
    /// </summary>
    public GameObject[] DailyList = new GameObject[6];
    public GameObject UIGrid;
    string QuestTitle;
    string MissionTitle;
    //***********
    public GameObject Obj_QuestList;
    public GameObject Obj_DailyQuestList;

    /// <summary>
    /// Quest ids used by position: entry i feeds QuestList[i] in SettingQuest.
    /// </summary>
    public System.Collections.Generic.List<short> basicQuest = new System.Collections.Generic.List<short>();
    /// <summary>
    /// Daily ids in display order: entry i feeds DailyList[i].
    /// </summary>
    public System.Collections.Generic.List<short> dailyQuest = new System.Collections.Generic.List<short>();

    public static System.Collections.Generic.List<QuestInfoData> QuestInfoList = new System.Collections.Generic.List<QuestInfoData>();

    public GameObject Prefab_CompleteIcon;
    /// <summary>
    /// Other code raises this flag. Update consumes it by clearing it and re-requesting the
    /// in-progress list.
    /// </summary>
    public static bool b_nearQuest = false;
    /// <summary>
    /// Rebuilt on each successful ContinuingList with the quests at 80% progress or more.
    /// </summary>
    public static System.Collections.Generic.List<NearCompleteQuestData> NearQuestList = new System.Collections.Generic.List<NearCompleteQuestData>();

    /// <summary>
    /// Holds data for a pending completion popup. A QM_Index of 0 means nothing is pending, and
    /// Show resets it to 0 once the popup is displayed.
    /// </summary>
    public static CompleteQuestData _CompleteQuestData;
    public GameObject UI_QuestComplete;

    /// <summary>
    /// One shared instance that setData mutates and returns.
    /// </summary>
    UIInfo m_uiinfo = new UIInfo();

    /// <summary>
    /// Fills the shared m_uiinfo and returns that same object rather than a new one. Every caller
    /// therefore holds a reference to one instance whose fields change on the next call.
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
    void Awake()
    {
        instance = this;
    }
    void Start () 
    {
        // Re-arms TutorialStartCheck so it can fire once after each Start.
        TutorialCheck = true;


        basicQuest.Clear();
        // 기본 퀘스트
        basicQuest.Add(1);
        basicQuest.Add(11);
        basicQuest.Add(31);
        basicQuest.Add(41);
        basicQuest.Add(51);
        basicQuest.Add(61);
        basicQuest.Add(71);
        basicQuest.Add(81);
        basicQuest.Add(91);
        basicQuest.Add(101);
        basicQuest.Add(111);
        basicQuest.Add(121);
        basicQuest.Add(131);
        basicQuest.Add(141);
        basicQuest.Add(151);
        basicQuest.Add(161);
        basicQuest.Add(171);
        basicQuest.Add(181);
        basicQuest.Add(191);
        basicQuest.Add(201);
        basicQuest.Add(211);

        dailyQuest.Clear();
        // 데일리 퀘스트
        dailyQuest.Add(1001);
        dailyQuest.Add(1002);
        dailyQuest.Add(1007);
        dailyQuest.Add(1004);
        dailyQuest.Add(1003);
        dailyQuest.Add(1005);

        // Rows are assigned in child order, so the grid must have no more children than
        // QuestList's 21 slots.
        for (int i = 0; i < UIGrid.transform.childCount; i++)
        {
            QuestList[i] = UIGrid.transform.GetChild(i).gameObject;
        }
        // Initial check for a pending completion popup and for near-complete quests.
        StartCoroutine(ContinuingList());
    }

    void Update()
    {
        if (b_nearQuest)
        {
            // While the direction window is open the flag stays set. The recheck therefore waits
            // and runs on the first frame after the window closes.
            if (UIManager.UI.UI_CreDirectionWindow.IsActive())
            {
                return;
            }

            // 완료된게 있으면 완료 유무 다시 체크
            b_nearQuest = false;
            StartCoroutine(ContinuingList());
        }
    }
    void OnDestroy()
    {
        instance = null;
    }
    public void Show()
    {
        // A QM_Index of 0 means no completion is pending, so nothing is shown.
        if (_CompleteQuestData.QM_Index != 0)
        {
            GameDebug.Log(_CompleteQuestData.QM_Index);
            GameDebug.Log(XMLSingleton.Instance.FindAchieveIndex(_CompleteQuestData.QM_Index).QuestName);

            Singleton<EventPresent>.Instance.newIcon.gameObject.SetActive(true);

            // 텍스트 
            string QuestName = Singleton<XMLSingleton>.Instance.FindAchieveIndex(_CompleteQuestData.QM_Index).QuestName;
            string Itemname = Singleton<XMLSingleton>.Instance.FindItemList(_CompleteQuestData.QM_RewardKind).name;
            // The localized template receives the quest name, reward item name and reward count as
            // arguments 0, 1 and 2.
            UI_QuestComplete.transform.FindChild("CompleteMsg").GetComponent<UILabel>().text = string.Format(LanguageManager.Instance.GetTextValue("Txt_Quest_Notice"), QuestName, Itemname, _CompleteQuestData.QM_RewardCount);



            // 팝업
            BackgroundManager.Camera_1.SetActive(false);

            // While the tutorial talk popup or the death-reward UI is up, the popup is hidden and
            // QM_Index is left untouched, so a later Show call can still display it.
            if (NewTutorialManger.instance.TalkPopup.activeSelf || EventMainUI.em.DeathRewardUI.activeSelf)
            {
                UI_QuestComplete.SetActive(false);
                return;
            }
            // The jump-to-present button is hidden while a tutorial is showing.
            UI_QuestComplete.transform.FindChild("Move_Present").gameObject.SetActive(!NewTutorialManger.isShowingTutorial);
            UI_QuestComplete.SetActive(true);
            // Clearing the index keeps the next Show call from displaying the same completion
            // twice.
            _CompleteQuestData.QM_Index = 0;
        }
    }


    /// <summary>
    /// Closes the popup, restores the camera, clears the background stack and opens the present box
    /// directly.
    /// </summary>
    void MovePresent()
    {
        // 바로 보상받기
        BackgroundManager.Camera_1.SetActive(true);
        _CompleteQuestData.QM_Index = 0;
        UI_QuestComplete.SetActive(false);
        BackgroundManager.clearDic();

        Singleton<EventPresent>.Instance.OpenPresent();
    }

    public void Exit()
    {
        // While the block panel is visible, the popup stays open and the pending index is kept.
        if (!BlockPannel.instance.panel.gameObject.activeSelf)
        {
            _CompleteQuestData.QM_Index = 0;
            BackgroundManager.Camera_1.SetActive(true);
            UI_QuestComplete.SetActive(false);
        }
    }


    /// <summary>
    /// Records a cleared quest from a server reply into _CompleteQuestData for Show to display.
    /// With b true, quest_info is read as one object. With b false it is an array scanned in order,
    /// stopping at the first entry that lacks isClear or at the first cleared one, so only one
    /// completion is kept. A reply with no cleared quest leaves the previous value in place.
    /// </summary>
    public void RegisterCompleteQuest(SimpleJSON.JSONNode node, bool b = true)
    {
        if (b)
        {
            if (node["quest_info"]["isClear"] == null)
            {
                GameDebug.Log("Server Quest info == null");
                return;
            }
            if (node["quest_info"]["isClear"].AsShort == 1)
            {
                CompleteQuestData data;
                data.QM_Index = node["quest_info"]["QM_Index"].AsShort;
                data.QM_RewardKind = node["quest_info"]["QM_RewardKind"].AsInt;
                data.QM_RewardCount = node["quest_info"]["QM_RewardCount"].AsInt;

                _CompleteQuestData = data;
            }
        }
        else
        {
            for (int i = 0; i < node["quest_info"].Count; i++)
            {
                if (node["quest_info"][i]["isClear"] == null)
                {
                    GameDebug.Log("Many Server Quest Info == null");
                    break;
                }

                if (node["quest_info"][i]["isClear"].AsShort == 1)
                {
                    CompleteQuestData data;
                    data.QM_Index = node["quest_info"][i]["QM_Index"].AsShort;
                    data.QM_RewardKind = node["quest_info"][i]["QM_RewardKind"].AsInt;
                    data.QM_RewardCount = node["quest_info"][i]["QM_RewardCount"].AsInt;

                    _CompleteQuestData = data;
                    break;
                }
            }
        }
    }


    /// <summary>
    /// Fills the rows from local data and pushes the quest panel onto the background stack with
    /// Close as its close handler. SettingQuest has already started the server refresh at that
    /// point.
    /// </summary>
    public void OnQuest()
    {
        SettingQuest();

        m_uiinfo = setData(PanelQuest, Define.Define.layer_WINDOW, LanguageManager.Instance.GetTextValue("code.160"), this.gameObject, "Close", true);
        BackgroundManager.SetdicBS(m_uiinfo, false, true);
    }

    public void OnDailyQuest()
    {
        SettingDailyQuest();
    }

    #region SettingQuest
    void SettingQuest()
    {
        #region 미션 타입 셋팅

        // Both lists stay hidden until the matching server request succeeds.
        Obj_QuestList.SetActive(false);
        Obj_DailyQuestList.SetActive(false);

        // Highlights the first tab and dims the second.
        UIManager.ChangeBtnColor(PanelQuest.transform.FindChild("Quest Log/Btn_Quest1").GetComponent<UISprite>(), PanelQuest.transform.FindChild("Quest Log/Btn_Quest1/Label").GetComponent<UILabel>(), true);
        UIManager.ChangeBtnColor(PanelQuest.transform.FindChild("Quest Log/Btn_Quest2").GetComponent<UISprite>(), PanelQuest.transform.FindChild("Quest Log/Btn_Quest2/Label").GetComponent<UILabel>(), false);

        #endregion
        // Each row gets its quest kind, which ShowMyQuestAPI later uses to match server rows.
        // Progress starts at zero as a placeholder.
        for (int i = 0; i < QuestList.Length; i++)
        {
            AchieveQuestData _achieveQuestData = XMLSingleton.Instance.FindAchieveIndex(basicQuest[i]);
            ItemData itemdata = XMLSingleton.Instance.FindItemList(_achieveQuestData.QuestRewardIndex);

            QuestList[i].SetActive(true);

            QuestList[i].GetComponent<QuestIndex>()._QuestKind = _achieveQuestData.QuestKind;
            QuestList[i].transform.FindChild("BG_Info/Slider").GetComponent<UISlider>().value = 0;
            QuestList[i].transform.FindChild("BG_Info/Title").GetComponent<UILabel>().text = string.Format("{0}", _achieveQuestData.QuestName);
            QuestList[i].transform.FindChild("BG_Info/Info").GetComponent<UILabel>().text = string.Format("{0}", _achieveQuestData.QuestText);
            // For example, a quest needing 10 shows 0/10 until server data arrives.
            QuestList[i].transform.FindChild("BG_Info/QuestInfo").GetComponent<UILabel>().text = string.Format("{0}/{1}", 0, _achieveQuestData.QuestCount);
            QuestList[i].transform.FindChild("BG_Info/QuestReward").GetComponent<UILabel>().text = string.Format("{0} {1}", itemdata.name, _achieveQuestData.QuestRewardCount);
            QuestList[i].transform.FindChild("BG_Info/Clear").gameObject.SetActive(false);
        }

        StartCoroutine(ShowMyQuestAPI());
    }

    void SettingDailyQuest()
    {
        // Daily quests are gated on the player's last cleared dungeon index. Below 8 only a
        // message is shown and no panel state changes.
        if (Singleton<WorldData>.Instance.m_playerData.LastClearDunIndex < 8)
        {
            string text = LanguageManager.Instance.GetTextValue("code.570");
            MsgBox.show(text, "null");
            return;
        }
        UIGrid.GetComponent<UIGrid>().Reposition();
        Obj_QuestList.SetActive(false);
        Obj_DailyQuestList.SetActive(false);

        UIManager.ChangeBtnColor(PanelQuest.transform.FindChild("Quest Log/Btn_Quest1").GetComponent<UISprite>(), PanelQuest.transform.FindChild("Quest Log/Btn_Quest1/Label").GetComponent<UILabel>(), false);
        UIManager.ChangeBtnColor(PanelQuest.transform.FindChild("Quest Log/Btn_Quest2").GetComponent<UISprite>(), PanelQuest.transform.FindChild("Quest Log/Btn_Quest2/Label").GetComponent<UILabel>(), true);

        // Slots at or beyond dailyQuest.Count are left as they are.
        for (int i = 0; i < DailyList.Length; i++)
        {
            if (i < dailyQuest.Count)
            {
                AchieveQuestData dailyQuestData = XMLSingleton.Instance.FindAchieveIndex(dailyQuest[i]);
                ItemData itemdata = XMLSingleton.Instance.FindItemList(dailyQuestData.QuestRewardIndex);

                DailyList[i].SetActive(true);

                DailyList[i].GetComponent<QuestIndex>()._QuestKind = dailyQuestData.QuestKind;
                DailyList[i].transform.FindChild("BG_Info/Slider").GetComponent<UISlider>().value = 0;
                DailyList[i].transform.FindChild("BG_Info/Title").GetComponent<UILabel>().text = dailyQuestData.QuestName;
                DailyList[i].transform.FindChild("BG_Info/Info").GetComponent<UILabel>().text = dailyQuestData.QuestText;
                DailyList[i].transform.FindChild("BG_Info/QuestInfo").GetComponent<UILabel>().text = 0 + "/" + dailyQuestData.QuestCount;
                DailyList[i].transform.FindChild("BG_Info/QuestReward").GetComponent<UILabel>().text = itemdata.name + " " + dailyQuestData.QuestRewardCount;
            }
        }


        // Unlike SettingQuest, this path pushes the panel onto the background stack only after the
        // request succeeds, using whatever m_uiinfo currently holds.
        StartCoroutine(ShowMyDailyQuestAPI());
    }
    #endregion

    #region API
    /// <summary>
    /// Requests the player's quest progress and overlays it onto the rows prepared by SettingQuest.
    /// Rows with no matching kind keep their zero placeholder.
    /// </summary>
    IEnumerator ShowMyQuestAPI()
    {
        ResponseData r = new ResponseData();

        yield return StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.QUEST_SHOWMYQUESTLIST, r));

        SimpleJSON.JSONNode node = r.node;
        int err = r.responseCode;

        if (r.isOK)
        {
            // 100 is the success code. 8625 is only logged, and any other code is ignored, leaving
            // the list hidden.
            if (err == 100)
            {
                #region ShowMyQuestAPI
                for (int i = 0; i < QuestList.Length; i++)
                {
                    QuestList[i].transform.FindChild("BG_Info/Clear").gameObject.SetActive(false);

                    // Each server row whose QM_Kind equals the row's kind overwrites that row. If
                    // several match, the last one wins.
                    for (int j = 0; j < node.Count; j++)
                    {
                        if (QuestList[i].GetComponent<QuestIndex>()._QuestKind == node[j]["QM_Kind"].AsInt)
                        {
                            // The quest displayed comes from the server's QM_Index, which can
                            // differ from the basicQuest id used for the placeholder.
                            AchieveQuestData _questdata = XMLSingleton.Instance.FindAchieveIndex(node[j]["QM_Index"].AsShort);
                            ItemData itemdata = XMLSingleton.Instance.FindItemList(_questdata.QuestRewardIndex);

                            // Progress ratio for the slider. For example, no_cnt 3 of QM_Count 4
                            // gives 0.75.
                            float per = node[j]["no_cnt"].AsFloat / node[j]["QM_Count"].AsFloat;
                            QuestList[i].transform.FindChild("BG_Info/Slider").GetComponent<UISlider>().value = per;
                            QuestList[i].transform.FindChild("BG_Info/Title").GetComponent<UILabel>().text = string.Format("{0}", _questdata.QuestName);
                            QuestList[i].transform.FindChild("BG_Info/Info").GetComponent<UILabel>().text = string.Format("{0}", _questdata.QuestText);
                            QuestList[i].transform.FindChild("BG_Info/QuestInfo").GetComponent<UILabel>().text = string.Format("{0}/{1}", node[j]["no_cnt"].AsInt, node[j]["QM_Count"].AsInt);
                            QuestList[i].transform.FindChild("BG_Info/QuestReward").GetComponent<UILabel>().text = string.Format("{0} {1}", itemdata.name, _questdata.QuestRewardCount);
                            // The clear mark stays off for basic quests whatever their progress.
                            QuestList[i].transform.FindChild("BG_Info/Clear").gameObject.SetActive(false);
                        }
                    }
                }
                #endregion

                Obj_QuestList.SetActive(true);
            }
            else if (err == 8625)
            {
                GameDebug.Log("이미완료");
            }
        }
    }

    /// <summary>
    /// Close handler named in OnQuest's UIInfo. It hides the panel and pops the background stack.
    /// </summary>
    void Close()
    {
        PanelQuest.SetActive(false);
        BackgroundManager.RemoveDicBS();
    }

    /// <summary>
    /// Uses the same kind matching as ShowMyQuestAPI for the daily rows, and also sets each clear
    /// mark from the complete field.
    /// </summary>
    IEnumerator ShowMyDailyQuestAPI()
    {
        ResponseData r = new ResponseData();

        yield return StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.QUEST_SHOWMYDAILYQUEST, r));

        SimpleJSON.JSONNode node = r.node;
        int err = r.responseCode;

        if (r.isOK)
        {
            if (err == 100)
            {
                #region ShowMyDailyQuestAPI
                for (int i = 0; i < DailyList.Length; i++)
                {
                    if (i < dailyQuest.Count)
                    {

                        for (int j = 0; j < node.Count; j++)
                        {
                            if (DailyList[i].GetComponent<QuestIndex>()._QuestKind == node[j]["QM_Kind"].AsInt)
                            {
                                AchieveQuestData dailydata = XMLSingleton.Instance.FindAchieveIndex(node[j]["QM_Index"].AsShort);
                                ItemData itemdata = XMLSingleton.Instance.FindItemList(dailydata.QuestRewardIndex);

                                float per = node[j]["no_cnt"].AsFloat / node[j]["QM_Count"].AsFloat;
                                DailyList[i].transform.FindChild("BG_Info/Slider").GetComponent<UISlider>().value = per;
                                DailyList[i].transform.FindChild("BG_Info/Title").GetComponent<UILabel>().text = string.Format("{0}", dailydata.QuestName);
                                DailyList[i].transform.FindChild("BG_Info/Info").GetComponent<UILabel>().text = string.Format("{0}", dailydata.QuestText);
                                DailyList[i].transform.FindChild("BG_Info/QuestInfo").GetComponent<UILabel>().text = string.Format("{0}/{1}", node[j]["no_cnt"].AsInt, node[j]["QM_Count"].AsInt);
                                DailyList[i].transform.FindChild("BG_Info/QuestReward").GetComponent<UILabel>().text = string.Format("{0} {1}", itemdata.name, dailydata.QuestRewardCount);

                                // A complete value of 0 hides the clear mark; any other value
                                // shows it.
                                if (node[j]["complete"].AsInt == 0)
                                {
                                    DailyList[i].transform.FindChild("BG_Info/Clear").gameObject.SetActive(false);
                                }
                                else
                                {
                                    DailyList[i].transform.FindChild("BG_Info/Clear").gameObject.SetActive(true);
                                }
                            }
                        }
                    }
                }
                #endregion

                Obj_DailyQuestList.SetActive(true);
                // Pushes the panel only once the data has arrived, then scrolls the list back to
                // its start.
                BackgroundManager.SetdicBS(m_uiinfo, false, true);
                Obj_DailyQuestList.GetComponent<UIScrollView>().ResetPosition();

            }
            else if (err == 8625)
            {
                GameDebug.Log("이미완료");
            }
        }
    }

    IEnumerator TestCheckDailyQuestAPI()
    {
        ResponseData r = new ResponseData();

        yield return StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.QUEST_SHOWMYDAILYQUEST, r));

        int err = r.responseCode;

        if (r.isOK)
        {
            if (err == 100)
            {
            }
        }
    }
    #endregion Network

    /// <summary>
    /// True from Start until TutorialStartCheck consumes it.
    /// </summary>
    bool TutorialCheck = true;
    /// <summary> 진행중인 퀘스트 리스트를 체크후 보상완료되지 않은 퀘스트파일이 없으면 다음 튜토리얼 단계 진행 </summary>
    public void TutorialStartCheck()
    {

        GameDebug.Log("EventQuest.TutorialStartCheck : " + TutorialCheck);
        // Runs the tutorial reward check at most once per Start, passing the last cleared dungeon
        // index.
        if (TutorialCheck)
        {
            TutorialCheck = false;
            NewTutorialManger.checkReward((uint)Singleton<WorldData>.Instance.m_playerData.LastClearDunIndex, TutorialType.lobby);
        }
    }

    /// <summary>
    /// Requests the in-progress quests. On success it first shows any pending completion popup. It
    /// then rebuilds NearQuestList from normal and special group quests at 80% progress or more,
    /// showing the icon and setting BackgroundQuest.b_update when any qualify. Any other response
    /// code is logged, and a request that is not OK changes nothing.
    /// </summary>
    IEnumerator ContinuingList()
    {
        ResponseData r = new ResponseData();

        yield return StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.QUEST_CONTINUINGLIST, r));

        SimpleJSON.JSONNode node = r.node;
        int err = r.responseCode;
        if (r.isOK)
        {
            if (err == 100)
            {
                Show();

                NearQuestList.Clear();
                for (int i = 0; i < node.Count; i++)
                {
                    if (node[i]["QM_Group"].AsByte == (byte)QuestClass.normal || node[i]["QM_Group"].AsByte == (byte)QuestClass.special)
                    {
                        float ing_quest = node[i]["no_cnt"].AsFloat;
                        float complete_quest = node[i]["QM_Count"].AsFloat;
                        // For example, no_cnt 8 of QM_Count 10 gives 80, which qualifies; 7 of 10
                        // gives 70, which does not.
                        float percent = (ing_quest / complete_quest) * 100f;

                        if (percent >= 80f)
                        {
                            NearCompleteQuestData data = new NearCompleteQuestData();
                            data.NearQuestIndex = node[i]["QM_Index"].AsShort;
                            data.IngQuestCount = node[i]["no_cnt"].AsInt;
                            data.CompleteCount = node[i]["QM_Count"].AsInt;
                            NearQuestList.Add(data);

                            Prefab_CompleteIcon.SetActive(true);
                            BackgroundQuest.b_update = true;
                        }
                    }
                }
                // The icon is turned off only when no quest qualifies, checked after the whole
                // loop.
                if (NearQuestList.Count == 0)
                {
                    Prefab_CompleteIcon.SetActive(false);
                }
            }
            else
            {
                GameDebug.Log(err);
            }
        }
    }

}
