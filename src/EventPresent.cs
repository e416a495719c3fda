/*
 * Fetches the player's present list from the server and fills two fixed pools of prebuilt rows.
 * One pool takes kind 0 entries and the other takes every other kind, up to 50 rows each. Entries
 * are skipped when item_idx is 0, the send time fails to parse, they are more than 72 hours old,
 * or the item is unknown. Each shown row's PresentInfo holds the server id and item. Receiving
 * posts that id, and on success hides the row, repositions the grid and decrements PresentCnt.
 * Items of kind 14 or 15 go through the hidden box request instead. Bulk receiving walks only the
 * kind 0 rows and stops at the first failure.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

using GameUtils;
using SimpleJSON;

using SmartLocalization;

public class EventPresent : Singleton<EventPresent>
{
    private UIInfo m_uiinfo;

    public GameObject Present_UI;

    private int Present_count;

    private bool isRecived;

    public UIGrid uiGrid;
    public UIScrollView uiGridScrollView;
    public UIGrid cashUIGrid;
    public UIScrollView cashUIGridScrollView;
    public UIPanel panel;

    public UISprite newIcon;

    /// <summary>
    /// Holds the row icon awaiting confirmation between ShowTakeCashPresent and the TakeCashPresent
    /// callback. It is cleared after use.
    /// </summary>
    private GameObject CashSlotItem;

    //아이템 획득 팝업
    public TakeItemPopup takeItemPopup;

    /// <summary>
    /// Both grids must have at least this many child rows, because the hide loops call GetChild for
    /// every index from the filled count up to 49.
    /// </summary>
    private int MAX_ITEM_LIST_COUNT = 50;
    private bool isUpdate = true;

    public float x;
    public float y;

    /// <summary>
    /// Used by ShowItemGetMessageBox to run Translate over the formatted item message before it is
    /// shown.
    /// </summary>
    public static JosaTranslator textProcessor = new JosaTranslator();

    /// <summary>
    /// OpenPresent passes m_uiinfo to BackgroundManager, so it relies on this having run in Start.
    /// </summary>
    void Init()
    {
        m_uiinfo = new UIInfo(Present_UI, Define.Define.layer_WINDOW, LanguageManager.Instance.GetTextValue("Txt_Present"), this.gameObject, "Close", true);
    }

    void Start()
    {
        Init();

        // Sets the new icon from the cached PresentCnt before any list has been fetched;
        // GetPresentData later overrides it.
        if (Singleton<WorldData>.Instance.m_playerData.PresentCnt > 0) 
        {
            newIcon.gameObject.SetActive (true);
        } 
        else 
        {
            newIcon.gameObject.SetActive (false);
        }
    }
    void OnDestroy()
    {
        ReleaseInstance();
    }

    public void OpenPresent()
    {
        // The background entry is registered at once, while the rows fill only when the server
        // response arrives.
        StartCoroutine(GetPresentData());

        BackgroundManager.SetdicBS(m_uiinfo, false, true);
    }
    void Close()
    {
        Present_UI.SetActive(false);
        BackgroundManager.RemoveDicBS();
    }

    IEnumerator GetPresentData()
    {
        ResponseData r = new ResponseData();
        yield return StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.PRESENT_FROMPRESENTLIST, r));

        JSONNode node = r.node;
        int err = r.responseCode;

        if (r.isOK && err == 100)
        {
            Present_count = node.Count;

            bool widgetAreStatic = panel.widgetsAreStatic;
            // The captured value is overwritten with false before use, so the assignment after the
            // loop leaves the panel's widgetsAreStatic false.
            widgetAreStatic = false;

            int normalCount = 0;
            int cashCount = 0;

            // normalCount and cashCount advance only when a row is actually filled. Row n of each
            // grid therefore holds the nth accepted entry of that kind, and a skipped entry leaves
            // its slot free for the next one.
            for (int i = 0; i < Present_count; i++)
            {
                //아이템 넘버 확인
                if (node[i]["item_idx"].AsInt == 0)
                {
                    continue;
                }

                // An entry expires 72 hours after sendTime, compared with local DateTime.Now. For
                // example, an entry sent at 10:00 is still shown at 09:59 three days later and
                // dropped from 10:00 on.
                long NowTicks = DateTime.Now.Ticks;
 
                DateTime date;
                //시간 파싱중 실패
                if(!DateTime.TryParse((string)node[i]["sendTime"], out date))
                {
                    GameUtils.GameDebug.Log("time parse error");
                    continue;
                }

                // 서버에서 시간 정보 가져옴
                long ticks = date.AddHours(72).Ticks;

                //현재 시간과 3일 비교
                if (ticks < NowTicks)
                {
                    continue;
                }

                int kind = node[i]["kind"].AsInt;
                UnityEngine.Transform object_count;
                if (kind == 0)
                {
                    // Once 50 entries of a kind are shown, further entries of that kind are
                    // dropped without any notice.
                    if (normalCount >= MAX_ITEM_LIST_COUNT)
                    {
                        continue;
                    }

                    // The row is fetched before the item lookup below. If that lookup fails, the
                    // row is neither activated nor counted, so the next entry reuses it.
                    object_count = uiGrid.transform.GetChild(normalCount);
                }
                else
                {
                    if (cashCount >= MAX_ITEM_LIST_COUNT)
                    {
                        continue;
                    }

                    object_count = cashUIGrid.transform.GetChild(cashCount);
                }

                string str_charId = LanguageManager.Instance.GetTextValue("code.151");

                // The sender shows as the server's charId only when fromUserCode is nonzero;
                // otherwise the localized code.151 text is used.
                if(node[i]["fromUserCode"].AsInt != 0)
                {
                    str_charId = node[i]["charId"];
                }
                else
                {
                    str_charId = LanguageManager.Instance.GetTextValue("code.151");
                }
 
                string jobIcon = "Basic_Photo";
                // friend_job values 1 to 6 pick a class portrait. 0 and any other value keep
                // Basic_Photo.
                if (node[i]["friend_job"].AsInt != 0)
                {
                    switch (node[i]["friend_job"].AsInt)
                    {
                        case 1:
                            jobIcon = "Select_Warr";
                            break;
                        case 2:
                            jobIcon = "Select_Hunt";
                            break;
                        case 3:
                            jobIcon = "Select_Mage";
                            break;
                        case 4:
                            jobIcon = "Select_Soul";
                            break;
                        case 5:
                            jobIcon = "Select_Scout";
                            break;
                        case 6:
                            jobIcon = "Select_Priest";
                            break;
                    }
                }
                else
                {
                    jobIcon = "Basic_Photo";
                }

                var pre = object_count.FindChild("BG_SENDER/Icon").GetComponent<PresentInfo>();

                var item = Singleton<XMLSingleton>.Instance.FindItemList(node[i]["item_idx"].AsInt);
                
                if (item == null)
                {
                    //정상적인 경우가 아님 
                    GameUtils.GameDebug.Log(node[i]["item_idx"].AsInt);
                    // Unknown item indexes are logged and skipped, leaving that row unfilled.
                    continue;
                }

                pre.DataIndex = node[i]["id"].AsInt;
                pre.UserCode = node[i]["fromUserCode"].AsInt;
                pre.userName = str_charId;
                pre.ItemIndex = node[i]["item_idx"].AsInt;
                pre.ItemIcon = item.icon;
                pre.ItemName = item.name;
                pre.time = date;
                pre.amount = node[i]["Amount"].AsInt;
                // Kind 0 marks a normal present and any other kind a cash purchase. The same split
                // chose the grid above.
                pre.isBuyedCash = kind == 0 ? false : true;
                // The row timer gets the same 72 hour limit as the expiry filter, counted from the
                // parsed send time.
                object_count.FindChild("BG_SENDER/remaintime").GetComponent<DungeonTimer>().limitHour = 72;
                object_count.FindChild("BG_SENDER/remaintime").GetComponent<DungeonTimer>().setTime(pre.time);

                // The picture box is optional in the row prefab; the portrait is set only when it
                // exists.
                if (object_count.FindChild("Picture_box") != null)
                    object_count.FindChild("Picture_box").GetComponent<UISprite>().spriteName = jobIcon;

                    // Declared inside the loop, so it captures this iteration's row and is invoked
                    // right away. division2 picks the title text, and values with no case, such as
                    // 17, get code.470. An empty message falls back to the title, so both labels
                    // then read the same.
                    Delegate_func_presentMsg msgSet = (int Index, string msg) =>
                    {
                        string titleMsg = string.Empty;
                        switch( Index )
                        {
                        case 1:
                            titleMsg = LanguageManager.Instance.GetTextValue("code.452");
                            break;
                        case 2:
                            titleMsg = LanguageManager.Instance.GetTextValue("code.453");
                            break;
                        case 3:
                            titleMsg = LanguageManager.Instance.GetTextValue("code.454");
                            break;
                        case 4:
                            titleMsg = LanguageManager.Instance.GetTextValue("code.455");
                            break;
                        case 5:
                            titleMsg = LanguageManager.Instance.GetTextValue("Txt_Reward_Battle");
                            break;
                        case 6:
                            titleMsg = LanguageManager.Instance.GetTextValue("code.456");
                            break;
                        case 7:
                            titleMsg = LanguageManager.Instance.GetTextValue("code.457");
                            break;
                        case 8:
                            titleMsg = LanguageManager.Instance.GetTextValue("code.458");
                            break;
                        case 9:
                            titleMsg = LanguageManager.Instance.GetTextValue("code.459");
                            break;
                        case 10:
                            titleMsg = LanguageManager.Instance.GetTextValue("Txt_Box1");
                            break;
                        case 11:
                            titleMsg = LanguageManager.Instance.GetTextValue("code.460");
                            break;
                        case 12:
                            titleMsg = LanguageManager.Instance.GetTextValue("code.461");
                            break;
                        case 13:
                            titleMsg = LanguageManager.Instance.GetTextValue("code.462");
                            break;
                        case 14:
                            titleMsg = LanguageManager.Instance.GetTextValue("code.463");
                            break;
                        case 15:
                            titleMsg = LanguageManager.Instance.GetTextValue("code.464");
                            break;
                        case 16:
                            titleMsg = LanguageManager.Instance.GetTextValue("code.465");
                            break;
                        case 18:
                            titleMsg = LanguageManager.Instance.GetTextValue("Txt_AccessRW");
                            break;
                        case 19:
                            titleMsg = LanguageManager.Instance.GetTextValue("code.611");
                            break;
                            case 20:
                                titleMsg = LanguageManager.Instance.GetTextValue("code.632");
                                break;
                            case 21:
                                titleMsg = LanguageManager.Instance.GetTextValue("code.642");
                                break;
                            case 22:
                                titleMsg = LanguageManager.Instance.GetTextValue("code.643");
                                break;
                            default:
                            titleMsg = LanguageManager.Instance.GetTextValue("code.470");
                            break;
                        }
                        
                        object_count.FindChild("Title").GetComponent<UILabel>().text = titleMsg;
                        
                        if(msg == string.Empty)
                        {
                            msg = titleMsg;
                        }
                        
                        object_count.FindChild("Msg").GetComponent<UILabel>().text = msg;
                    };

                    int division2 = node[i]["division2"].AsInt;
                    // For values 1 and 2, division1 is looked up as an achievement index and its
                    // QuestName becomes the message.
                    if(division2 ==  1 || division2 == 2) // 업적,퀘스트 받은 선물
                    {
                        AchieveQuestData data = Singleton<XMLSingleton>.Instance.FindAchieveIndex(node[i]["division1"].AsShort);
                        msgSet(division2, data.QuestName);
                    }
                    else if(division2 == 8) // 친구 소환 보상
                    {
                        // Value 8 builds the message from the sender name followed by the code.471
                        // text.
                        msgSet(division2, pre.userName + LanguageManager.Instance.GetTextValue("code.471"));
                    }
                    else
                    {
                        msgSet(division2, string.Empty);
                    }
                

                
                // code.495 is formatted with the item name as {0} and the amount as {1}.
                object_count.FindChild("Reward").GetComponent<UILabel>().text = String.Format(LanguageManager.Instance.GetTextValue("code.495"),item.name, pre.amount);

                object_count.FindChild("item").GetComponent<UISprite>().spriteName = pre.ItemIcon;
                object_count.FindChild("item").GetComponent<UISprite>().MakePixelPerfect();

                // The scale is applied after MakePixelPerfect, which resizes the sprite to its
                // native size, so icons show at 80 percent of that size.
                object_count.FindChild("item").localScale = new UnityEngine.Vector3(0.8f, 0.8f, 0.8f);

                object_count.gameObject.SetActive(true);

                if (kind == 0)
                {
                    normalCount++;
                }
                else
                {
                    cashCount++;
                }
            }

            // Reflects only the rows filled by this fetch, overriding what Start set from
            // PresentCnt.
            if (normalCount + cashCount > 0)
            {
                newIcon.gameObject.SetActive(true);
            }
            else
            {
                newIcon.gameObject.SetActive(false);
            }

            // Hides rows left over from an earlier, longer fetch.
            for (int i = normalCount; i < MAX_ITEM_LIST_COUNT; i++)
            {
                uiGrid.transform.GetChild(i).gameObject.SetActive(false);
            }

            for (int i = cashCount; i < MAX_ITEM_LIST_COUNT; i++)
            {
                cashUIGrid.transform.GetChild(i).gameObject.SetActive(false);
            }

            // Passing false repositions both grids and scrolls them to the top.
            gridReposion(false);

            panel.Refresh();

            panel.widgetsAreStatic = widgetAreStatic;
        }
    }

    void AllTakePresent()
    {
        StartCoroutine(co_AllTakePresent());
        isRecived = true;
    }

    private IEnumerator co_AllTakePresent()
    {
        MsgBox.show(LanguageManager.Instance.GetTextValue("code.153"), "null");

        presentResult p = new presentResult();

        // Only the normal grid's active rows are walked, and kind 14 and 15 items are skipped.
        // Each request is awaited before the next starts.
        for ( int i = 0 ; i < MAX_ITEM_LIST_COUNT ; i++ )
        {
            Transform t = uiGrid.transform.GetChild(i);
            if(t.gameObject.activeInHierarchy == false)
            {
                continue;
            }

            PresentInfo pre = t.FindChild("BG_SENDER/Icon").GetComponent<PresentInfo>();
            ItemData item = Singleton<XMLSingleton>.Instance.FindItemList(pre.ItemIndex);
            if (item.kind == 14 || item.kind == 15)
                continue;

            // p is shared across rows, so success is reset before each call. Early exits inside
            // OnClickReceivePresent leave it false, which ends the loop.
            p.success = false;
            yield return StartCoroutine(OnClickReceivePresent(t.FindChild("BG_SENDER/Icon").gameObject, p));
            
            if ( p.success == false )
            {
                MsgBox.show(LanguageManager.Instance.GetTextValue("code.154"), "null");
                // Presents received before the failure stay received; only the rest are left.
                yield break;
            }
        }

        MsgBox.show(LanguageManager.Instance.GetTextValue("code.155"), "null");

        ReSetScroll();
    }

    void ShowTakeCashPresent(GameObject obj)
    {
        CashSlotItem = obj;

        string msg = LanguageManager.Instance.GetTextValue("code.418");
        // The OK button calls TakeCashPresent on this object by name, which acts on the stored
        // CashSlotItem.
        MsgBox.show(msg, BtnType.TwoBTN, LanguageManager.Instance.GetTextValue("Txt_Common_OK"), this.gameObject, "TakeCashPresent", MsgBox.LABEL, MsgBox.instance.gameObject, MsgBox.FUNC_NAME, LanguageManager.Instance.GetTextValue("Txt_Common_Tip"));
    }

    //캐쉬 아이템인 경우 처리
    void TakeCashPresent()
    {
        MsgBox.closePopup();

        // Unity's bool conversion treats a destroyed object as false, so a row gone since the
        // prompt is not taken.
        if(CashSlotItem)
        {
            TakePresent(CashSlotItem);
        }

        CashSlotItem = null;
    }

    void TakePresent(GameObject obj)
    {
        var info = obj.GetComponent<PresentInfo>();
        if (info != null)
        {
            ItemData data = Singleton<XMLSingleton>.Instance.FindItemList(info.ItemIndex);

            // Kind 14 opens the hidden box unconditionally. Kind 15 does so only while the item
            // inventory is not full, and otherwise shows code.231. Every other kind goes through
            // the normal receive path.
            if(data.kind == 14)
            {
                StartCoroutine(co_TakeHiddenBox(obj));
            }
            else if(data.kind == 15)
            {
                if (Singleton<WorldData>.Instance.m_playerData.m_itemInvenData.IsFull() == false)
                {
                    StartCoroutine(co_TakeHiddenBox(obj));
                }
                else
                {
                    string msg = LanguageManager.Instance.GetTextValue("code.231");
                    MsgBox.show(msg, "null");
                }
            }
            else
            {
                StartCoroutine(co_TakePresent(obj));
            }
        }

        // Set whether or not the object carried a PresentInfo.
        isRecived = true;
    }

    private IEnumerator co_TakePresent(GameObject obj)
    {
        presentResult p = new presentResult();

        yield return StartCoroutine(OnClickReceivePresent(obj, p));

        if(p.success)
        {
            ShowItemGetMessageBox(p.itemKind, p.itemName, p.itemAmount);
        }
    }

    /// <summary>
    /// Coroutines cannot return values, so the outcome, item kind, name and amount come back
    /// through p. Kinds 14 and 15 return without touching p.
    /// </summary>
    private IEnumerator OnClickReceivePresent(GameObject obj, presentResult p)
    {
        PresentInfo info = obj.GetComponent<PresentInfo>();
        if (info == null)
        {
            GameDebug.Log("OnClickReceivePresent error pre is null");
            yield break;
        }

        ItemData item = Singleton<XMLSingleton>.Instance.FindItemList(info.ItemIndex);
        if (item.kind == 14 || item.kind == 15)
            yield break;

        WWWForm postForm = new WWWForm();
        postForm.AddField("present_index", info.DataIndex);

        ResponseData r = new ResponseData();
        yield return StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.PRESENT_TAKEPRESENT, r, postForm));

        JSONNode node = r.node;
        int err = r.responseCode;

        if (r.isOK)
        {
            if (err == 100) // 성공
            {
                p.success = true;
                p.itemKind = node["item_kind"].AsInt;
                // The item name is looked up from the response's item_kind rather than from the
                // row's stored item.
                p.itemName = Singleton<XMLSingleton>.Instance.FindItemList(node["item_kind"].AsInt).name;
                p.itemAmount = node["amount"].AsInt;

                EventMainUI.UpdateItemCount(info.DataIndex, p.itemKind, 0, 0, p.itemAmount);
                
                //아이템 처리
                obj.transform.parent.parent.gameObject.SetActive(false);

                // Passing true repositions the grids while keeping the current scroll position.
                gridReposion(true);

                Singleton<WorldData>.Instance.m_playerData.PresentCnt--;
                // The new icon is hidden after each receipt, whatever PresentCnt still holds.
                newIcon.gameObject.SetActive(false);
            }
            else
            {
                p.success = false;
               
                string msg = string.Empty;
                // Codes 1979 to 1981 map to localized texts, and any other code shows as "err:"
                // plus the number. code.158 is appended in every case.
                switch ( r.responseCode )
                {
                case 1981:
                    msg = LanguageManager.Instance.GetTextValue("code.311");
                    break;
                case 1980:
                    msg = LanguageManager.Instance.GetTextValue("code.156");
                    break;
                case 1979:
                    msg = LanguageManager.Instance.GetTextValue("code.157");
                    break;
                default:
                    msg = "err:" + err;
                    break;
                }
               
                MsgBox.show(msg + LanguageManager.Instance.GetTextValue("code.158"), "null");

                yield break;
            }
        }
    }


    /// <summary>
    /// Posts the same present_index to the hidden box endpoint. The response's hiddenbox_info gives
    /// item and pet indexes plus an amount, and the whole node is passed on to quest completion.
    /// </summary>
    private IEnumerator co_TakeHiddenBox(GameObject obj)
    {
        GameDebug.Log("co_TakeHiddenBox");

        PresentInfo info = obj.GetComponent<PresentInfo>();
        if (info == null)
        {
            GameDebug.Log("co_TakeHiddenBox error pre is null");
            yield break;
        }

        WWWForm postForm = new WWWForm();
        postForm.AddField("present_index", info.DataIndex);

        ResponseData r = new ResponseData();
        yield return StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.PRESENT_GETHIDDENBOX, r, postForm));

        if (r.isOK)
        {
            if (r.responseCode == 100) // 성공
            {
                GameDebug.Log(r.node);

                int itemidx = r.node["hiddenbox_info"]["Item_xml_index"].AsInt;
                int itemDataIdx = r.node["hiddenbox_info"]["Item_DataIndex"].AsInt;
                int petidx = r.node["hiddenbox_info"]["Pet_xml_index"].AsInt;
                int petDataIdx = r.node["hiddenbox_info"]["Pet_DataIndex"].AsInt;
                int amount = r.node["hiddenbox_info"]["amount"].AsInt;

               

                EventQuest.instance.RegisterCompleteQuest(r.node, true);

                EventMainUI.UpdateItemCount(itemDataIdx, itemidx, petDataIdx, petidx, amount);
                
                //아이템 처리
                obj.transform.parent.parent.gameObject.SetActive(false);

                gridReposion(true);

                Singleton<WorldData>.Instance.m_playerData.PresentCnt--;
                newIcon.gameObject.SetActive(false);

                // A pet result needs both pet indexes above zero and then opens the pet gacha
                // view. Otherwise the received item is shown in takeItemPopup if its index is
                // known.
                if (petidx > 0 && petDataIdx > 0)
                {
                    StartCoroutine(UIManager.UI.UI_PetGachaInfoView.ShowPetGacha(petidx));
                }
                else
                {
                    var itemData = Singleton<XMLSingleton>.Instance.FindItemList(itemidx);
                    if (itemData != null)
                    {
                        takeItemPopup.showPopup(itemData, amount);
                    }
                }
            }
            else
            {
                string msg = string.Empty;
                switch (r.responseCode)
                {
                    case 1981:
                        msg = LanguageManager.Instance.GetTextValue("code.311");
                        break;
                    case 1980:
                        msg = LanguageManager.Instance.GetTextValue("code.156");
                        break;
                    case 1979:
                        msg = LanguageManager.Instance.GetTextValue("code.157");
                        break;
                    default:
                        msg = "err:" + r.responseCode;
                        break;
                }

                MsgBox.show(msg + LanguageManager.Instance.GetTextValue("code.158"), "null");
            }
        }
    }

    /// <summary>
    /// code.310 is formatted with the item name and amount, then run through the JosaTranslator
    /// before display.
    /// </summary>
    void ShowItemGetMessageBox(int itemIdx, string itemName, int value)
    {
        string msg = textProcessor.Translate(string.Format(LanguageManager.Instance.GetTextValue("code.310"),
                                                           itemName, value));

        MsgBox.show(msg, "null");
    }

    /// <summary>
    /// Ignored while BlockPannel's panel is active.
    /// </summary>
    public void OnClickExit()
    {
        if (!BlockPannel.instance.panel.gameObject.activeSelf)
        {
            takeItemPopup.closePopup();
            isRecived = false;
        }
    }

    /// <summary>
    /// With b_take true, each grid that has a vertical scrollbar is pinned at its current drag
    /// amount before Reposition, so the view does not jump. With false, both grids are repositioned
    /// and scrolled to the top, which requires both scrollbars to exist.
    /// </summary>
    public void gridReposion(bool b_take = false)
    {
        float scrollY = 0;
        if (b_take)
        {
            // 받기를 하면 UIgrid 재정렬시 UIScrollview재정렬이 함께 안되서 복잡해서 했음.
            if (uiGridScrollView.verticalScrollBar != null)
            {
                scrollY = uiGridScrollView.verticalScrollBar.value;
                uiGridScrollView.SetDragAmount(scrollY, scrollY, false);
                uiGrid.Reposition();
            }

            if (cashUIGridScrollView.verticalScrollBar != null)
            {
                scrollY = cashUIGridScrollView.verticalScrollBar.value;
                cashUIGridScrollView.SetDragAmount(scrollY, scrollY, false);
                cashUIGrid.Reposition();
            }
        }
        else
        {
            uiGrid.Reposition();
            uiGridScrollView.verticalScrollBar.value = 0;

            cashUIGrid.Reposition();
            cashUIGridScrollView.verticalScrollBar.value = 0;
        }
    }

    void OnClickRefundBtn()
    {
        // The Korean refund page opens only when the loaded language is Define.LANG_KO; every
        // other language gets the English one.
        if(LanguageManager.Instance.LoadedLanguage == Define.Define.LANG_KO)
        {
            Application.OpenURL(Define.Define.refund_url_ko);
        }
        else
        {
            Application.OpenURL(Define.Define.refund_url_en);
        }
    }

    /// <summary>
    /// Called after a bulk receipt; it fixes the cell height at 96 and re-enables the grid.
    /// </summary>
    private void ReSetScroll()
    {
        uiGrid.cellHeight = 96;
        uiGrid.enabled = true;
    }

    private delegate void Delegate_func_presentMsg(int Index, string msg);
}

/// <summary>
/// A mutable holder passed into OnClickReceivePresent so the coroutine's outcome can be read after
/// it finishes.
/// </summary>
class presentResult
{
    public bool success;
    public int itemKind;
    public string itemName;
    public int itemAmount;
}
