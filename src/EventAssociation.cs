/*
 * Drives the alliance-war screen of an NGUI interface: it fetches map, key and point data from the
 * server, shows which side holds each hex area, lets the player join or switch between three
 * sides, picks an area and a level before entry, and pages through rank lists. Opening goes
 * through OnAssociationOpen, which runs ShowMapInfoAPI, CheckGroupKeyAPI and ShowGroupPointAPI in
 * that order, because the point step writes the area counts that the map step tallies. A click on
 * an area calls ShowAreaInfoAPI, which caches the scores in cur and sets the static
 * enterAssociation flag that OnAssociationDeckSetting checks. The static AsMapIndex and AsMapLevel
 * carry the chosen area and level into GroupInAPI. Rank data flows from GroupRankAPI into four
 * lists, which OnSetTeamNumber, L_Arrow and R_Arrow render twenty rows at a time.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using GameUtils;
using Define;
using SimpleJSON;

/// <summary>
/// Singleton MonoBehaviour behind the association window, the side-choice window, the reward and
/// rank window and the key countdown. Most widgets are reached by FindChild paths under the public
/// roots, so renaming a child in the scene breaks the matching call here.
/// </summary>
public class EventAssociation : Singleton<EventAssociation>
{
    /********************************************** Variable **********************************************/
    public GameObject Round_Line;
    /// <summary>
    /// Level button that OnAssociationDeckSetting selects on the player's behalf, so AsMapLevel is
    /// set whenever the entry step opens.
    /// </summary>
    public GameObject DefaultBtn;
    /// <summary>
    /// Root of the main window. The map, the side icons, the score labels and Btn_AllMap are all
    /// found under it by path.
    /// </summary>
    public GameObject AssociationInfoUI;

    /// <summary>
    /// Window for choosing a side. OnChangeAssociation opens it and AttachAssociationExit closes
    /// it.
    /// </summary>
    public GameObject AttachAssociationUI;
    public GameObject Btn_Join;

    /// <summary>
    /// Marker that is moved under the icon row of the side holding the selected area (1 Kingdom, 2
    /// Hunter, 3 Devil) and hidden when that value is 0.
    /// </summary>
    public GameObject AbleAttach;

    /// <summary>
    /// Shows the time left until next Monday, as filled by RemainTime.
    /// </summary>
    public UILabel As_RemainTime;
    /// <summary>
    /// Side index read from the pressed button in OnAttachAssociation and kept until the confirm
    /// box calls RequestAttachAssociation, which sends it as group_type.
    /// </summary>
    int AssIndex;
    /// <summary>
    /// Number of areas held by each side. Every successful ShowMapInfoAPI rebuilds these from sieze
    /// values 1, 2 and 3.
    /// </summary>
    int KingdomCount, HunterCount, DevilCount;

    /// <summary>
    /// Countdown to the next key check, rewritten every frame by UpdateGroupKeyUI.
    /// </summary>
    public UILabel RemainTimeLabel;
    public bool b_countdown = false;

    /// <summary>
    /// Reward window with three tabs. The three panels and three buttons below are switched
    /// together by the OnClick handlers, so only one tab is lit and shown at a time.
    /// </summary>
    public GameObject AssociationRewardUI;
    public GameObject Reward_AssociationUI;
    public GameObject Reward_PersonalUI;
    public GameObject AssociationRankUI;
    public GameObject Btn_AssReward;
    public GameObject Btn_PersonalReward;
    public GameObject Btn_Rank;

    /// <summary>
    /// Single UIInfo instance that setData overwrites for every window this class registers with
    /// BackgroundManager.
    /// </summary>
    UIInfo m_uiinfo = new UIInfo();

    /// <summary>
    /// Current rank page, starting at 1. GroupRankAPI resets it, and L_Arrow and R_Arrow move it.
    /// </summary>
    int PageCount = 1;
    public float x;
    public float y;
    /// <summary>
    /// Scores and holder of the last area fetched by ShowAreaInfoAPI. OnClickArea redraws the
    /// labels from it without sending a request.
    /// </summary>
    public  currentAssociation cur;

    /// <summary>
    /// Static, so it keeps its value beyond this object's lifetime. GroupInAPI sends it as
    /// area_index and also uses it as the dungeon index.
    /// </summary>
    public static int AsMapIndex = 0;
    /// <summary>
    /// Button index of the chosen level, written by OnSelectLevel.
    /// </summary>
    public static int AsMapLevel = 0;
    /// <summary>
    /// Becomes true only after ShowAreaInfoAPI reports enable 0 for an area. OnEnable resets it to
    /// false, and it gates OnAssociationDeckSetting.
    /// </summary>
    public static bool enterAssociation = false;
    /// <summary>
    /// Per-area holder records built by ShowMapInfoAPI. Because the list is static, OnDestroy
    /// clears it explicitly.
    /// </summary>
    public static ArrayList SiezeList = new ArrayList();
    /// <summary>
    /// Division shown in the rank tab: 0 for all sides, 1 to 3 for a single side. The page arrows
    /// use it to decide which list to page through.
    /// </summary>
    public static int GroupType = 0;

    /// <summary>
    /// Writes the window, layer, title, callback target, callback method name and background flag
    /// into the shared m_uiinfo. It returns that same object, so each call overwrites the settings
    /// from the previous window.
    /// </summary>
    public UIInfo setData(GameObject go, string layer, string title, GameObject target, string functionName, bool showType) {
        m_uiinfo.m_UIObject = go;
        m_uiinfo.m_UILayername = layer;
        m_uiinfo.m_UITitle = title;
        m_uiinfo.m_Target = target;
        m_uiinfo.m_functionName = functionName;
        m_uiinfo.b_showBackground = showType;
        return m_uiinfo;
    }

	/********************************************** Function **********************************************/
	void Start() {
        AssociationInfoUI.transform.FindChild("Panel(AMAP)/BG_Map").gameObject.SetActive(true);

        List_All = new List<AssociationRank>();
        List_Royal = new List<AssociationRank>();
        List_Hunter = new List<AssociationRank>();
        List_Devil = new List<AssociationRank>();
    }

    /// <summary>
    /// The entry flag is cleared every time the object is enabled, so an area must be fetched again
    /// before the deck-setting step accepts entry.
    /// </summary>
    void OnEnable()
    {
        enterAssociation = false;
    }

    /// <summary>
    /// Clears the static SiezeList and releases the singleton. The other statics (AsMapIndex,
    /// AsMapLevel, enterAssociation, GroupType) keep their values.
    /// </summary>
    void OnDestroy()
    {
        // static 초기화
        SiezeList.Clear();
        ReleaseInstance();
    }

    /// <summary>
    /// Coroutine that opens the window. A player below EventDungeon.LIMIT_LEVEL_AW gets the
    /// code.292 message formatted with that level, and nothing else happens.
    /// </summary>
    public IEnumerator OnAssociationOpen()
    {
        if (!Singleton<WorldData>.Instance.m_playerData.AboveVillageLevel(EventDungeon.LIMIT_LEVEL_AW))
        {
            string msg = string.Format(SmartLocalization.LanguageManager.Instance.GetTextValue("code.292"), EventDungeon.LIMIT_LEVEL_AW);
            MsgBox.show(msg, "null");
        }
        else
        {
            // The three requests run one after another. ShowGroupPointAPI writes KingdomCount,
            // HunterCount and DevilCount to the labels, so it must follow ShowMapInfoAPI, which
            // counts them.
            yield return StartCoroutine(ShowMapInfoAPI());
            yield return StartCoroutine(CheckGroupKeyAPI());
            yield return StartCoroutine(ShowGroupPointAPI());

            // The icon and label show the player's side. A value outside the four cases leaves
            // them unchanged.
            Define.Association_TYPE curGroupType = Singleton<WorldData>.Instance.m_playerData.GroupType;
            switch (curGroupType)
            {
                case Define.Association_TYPE.None:
                    AssociationInfoUI.transform.FindChild("AssociationInfo/WithIcon").GetComponent<UISprite>().spriteName = "as";
                    AssociationInfoUI.transform.FindChild("AssociationInfo/WithLabel").GetComponent<UILabel>().text = SmartLocalization.LanguageManager.Instance.GetTextValue("code.89");
                    break;
                case Define.Association_TYPE.Kingdom:
                    AssociationInfoUI.transform.FindChild("AssociationInfo/WithIcon").GetComponent<UISprite>().spriteName = "Main_Kingdom";
                    AssociationInfoUI.transform.FindChild("AssociationInfo/WithLabel").GetComponent<UILabel>().text = SmartLocalization.LanguageManager.Instance.GetTextValue("code.90");
                    break;
                case Define.Association_TYPE.Hunter:
                    AssociationInfoUI.transform.FindChild("AssociationInfo/WithIcon").GetComponent<UISprite>().spriteName = "Main_Hunter";
                    AssociationInfoUI.transform.FindChild("AssociationInfo/WithLabel").GetComponent<UILabel>().text = SmartLocalization.LanguageManager.Instance.GetTextValue("code.91");
                    break;
                case Define.Association_TYPE.Devil:
                    AssociationInfoUI.transform.FindChild("AssociationInfo/WithIcon").GetComponent<UISprite>().spriteName = "Main_Devil";
                    AssociationInfoUI.transform.FindChild("AssociationInfo/WithLabel").GetComponent<UILabel>().text = SmartLocalization.LanguageManager.Instance.GetTextValue("code.92");
                    break;
            }

            // The marker is hidden because no area has been picked yet when the window opens.
            AbleAttach.SetActive(false);
            RemainTime();

            // Registers the window with Close as the method BackgroundManager invokes on this
            // object by name.
            m_uiinfo = setData(AssociationInfoUI, Define.Define.layer_WINDOW, SmartLocalization.LanguageManager.Instance.GetTextValue("code.93"), gameObject, "Close", true);
            BackgroundManager.SetdicBS(m_uiinfo, false, true);

            // The map starts zoomed on the player's own side, so the map button is set to switch
            // to the whole map next.
            AssociationWithArea();

            AssociationInfoUI.transform.FindChild("Btn_AllMap/Label").GetComponent<UILabel>().text = SmartLocalization.LanguageManager.Instance.GetTextValue("code.94");
            AssociationInfoUI.transform.FindChild("Btn_AllMap").GetComponent<UIButtonMessage>().functionName = "AssociationAllArea";

            // A player already on a side skips the side-choice window. A player with no side is
            // shown it at once.
            if ((int)curGroupType != 0)
            {
                AttachAssociationUI.SetActive(false);
            }
            else
            {
                OnChangeAssociation();
            }
        }
    }

    /// <summary>
    /// Close callback named in OnAssociationOpen. It hides the window and removes its background
    /// entry.
    /// </summary>
    void Close()
    {
        AssociationInfoUI.SetActive(false);
        BackgroundManager.RemoveDicBS();
    }

    /// <summary>
    /// Reads the side index from the pressed button's ButtonIndex and asks for confirmation. The
    /// box's confirm button calls RequestAttachAssociation on this object by name.
    /// </summary>
    public void OnAttachAssociation(GameObject obj) {
        AssIndex = obj.GetComponent<ButtonIndex>()._Button;
        string msg = SmartLocalization.LanguageManager.Instance.GetTextValue("code.95");
        MsgBox.show(msg, BtnType.TwoBTN, SmartLocalization.LanguageManager.Instance.GetTextValue("code.96"), gameObject, "RequestAttachAssociation", MsgBox.LABEL, MsgBox.instance.gameObject, MsgBox.FUNC_NAME, "null");
    }

    /// <summary>
    /// With no side (0) the player joins. Otherwise the same index is sent to a different endpoint
    /// as a change of side.
    /// </summary>
    void RequestAttachAssociation() {
        if ((int)Singleton<WorldData>.Instance.m_playerData.GroupType == 0) {
            StartCoroutine(AttachAssociationAPI(AssIndex));
        }
        else
        {
            StartCoroutine(ChangeAssociationAPI(AssIndex));
        }
    }

    /// <summary>
    /// Registers the side-choice window with AttachAssociationExit as its close callback.
    /// </summary>
    void OnChangeAssociation() {
        m_uiinfo = setData(AttachAssociationUI, Define.Define.layer_WINDOW, string.Empty, gameObject, "AttachAssociationExit", true);
        BackgroundManager.SetdicBS(m_uiinfo, false, false);
    }

    /// <summary>
    /// Posts the new side as group_type. On response code 100 it updates the local side, icon and
    /// label, closes the side-choice window, resets the player's point to 0 and sets
    /// HexGrid.DrawHexGrid. Any other code shows the URL and code through showBugMsg. A request
    /// that is not OK does nothing.
    /// </summary>
    IEnumerator ChangeAssociationAPI(int AssIndex)
    {
        // If the cache is not ready, the coroutine waits one frame and then continues either way.
        if (!Caching.ready)
        {
            yield return null;
        }

        WWWForm form = new WWWForm();
        form.AddField("group_type", AssIndex);

        ResponseData r = new ResponseData();
        yield return StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.GROUP_CHANGEGROUP, r, form));

        int err = r.responseCode;
        if (r.isOK)
        {
            if (err == 100)
            {
                // AssIndex is cast straight to Association_TYPE, so button indexes must match the
                // enum values handled in the switch below.
                Singleton<WorldData>.Instance.m_playerData.GroupType = (Define.Association_TYPE)AssIndex;
                string msg = SmartLocalization.LanguageManager.Instance.GetTextValue("code.97");
                MsgBox.show(msg, "null");

                switch (Singleton<WorldData>.Instance.m_playerData.GroupType)
                {
                    case Define.Association_TYPE.None:
                        AssociationInfoUI.transform.FindChild("AssociationInfo/WithIcon").GetComponent<UISprite>().spriteName = "as";
                        AssociationInfoUI.transform.FindChild("AssociationInfo/WithLabel").GetComponent<UILabel>().text = SmartLocalization.LanguageManager.Instance.GetTextValue("code.89");
                        break;
                    case Define.Association_TYPE.Kingdom:
                        AssociationInfoUI.transform.FindChild("AssociationInfo/WithIcon").GetComponent<UISprite>().spriteName = "Main_Kingdom";
                        AssociationInfoUI.transform.FindChild("AssociationInfo/WithLabel").GetComponent<UILabel>().text = SmartLocalization.LanguageManager.Instance.GetTextValue("code.90");
                        break;
                    case Define.Association_TYPE.Hunter:
                        AssociationInfoUI.transform.FindChild("AssociationInfo/WithIcon").GetComponent<UISprite>().spriteName = "Main_Hunter";
                        AssociationInfoUI.transform.FindChild("AssociationInfo/WithLabel").GetComponent<UILabel>().text = SmartLocalization.LanguageManager.Instance.GetTextValue("code.91");
                        break;
                    case Define.Association_TYPE.Devil:
                        AssociationInfoUI.transform.FindChild("AssociationInfo/WithIcon").GetComponent<UISprite>().spriteName = "Main_Devil";
                        AssociationInfoUI.transform.FindChild("AssociationInfo/WithLabel").GetComponent<UILabel>().text = SmartLocalization.LanguageManager.Instance.GetTextValue("code.92");
                        break;
                    default:
                        break;
                }

                AttachAssociationExit();

                // A change of side zeroes the points, which are shown with the code.102 suffix.
                Singleton<WorldData>.Instance.m_playerData.GroupPoint = 0;
                AssociationInfoUI.transform.FindChild("AssociationInfo/MyScore/Value").GetComponent<UILabel>().text = string.Format("{0}{1}", Singleton<WorldData>.Instance.m_playerData.GroupPoint, SmartLocalization.LanguageManager.Instance.GetTextValue("code.102"));

                HexGrid.DrawHexGrid = true;
            }
            else
            {
                MsgBox.showBugMsg(r.url, r.responseCode);
            }
        }
    }

    /// <summary>
    /// Same flow as ChangeAssociationAPI but against the join endpoint. Points are not reset, and a
    /// non-100 code shows the code.98 message instead of the bug dialog.
    /// </summary>
    IEnumerator AttachAssociationAPI(int AssIndex) {

        if (!Caching.ready) {
            yield return null;
        }

        // The chosen side goes to the server as group_type.
        WWWForm form = new WWWForm();
        form.AddField("group_type", AssIndex);

        ResponseData r = new ResponseData();
        yield return StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.GROUP_JOINGROUP, r, form));

        int err = r.responseCode;
        if (r.isOK) {
            if (err == 100) {
                Singleton<WorldData>.Instance.m_playerData.GroupType = (Define.Association_TYPE)AssIndex;
                string msg = SmartLocalization.LanguageManager.Instance.GetTextValue("code.99");
                MsgBox.show(msg, "null");

                switch (Singleton<WorldData>.Instance.m_playerData.GroupType) {
                    case Define.Association_TYPE.None:
                        AssociationInfoUI.transform.FindChild("AssociationInfo/WithIcon").GetComponent<UISprite>().spriteName = "as";
                        AssociationInfoUI.transform.FindChild("AssociationInfo/WithLabel").GetComponent<UILabel>().text = SmartLocalization.LanguageManager.Instance.GetTextValue("code.89");
                        break;
                    case Define.Association_TYPE.Kingdom:
                        AssociationInfoUI.transform.FindChild("AssociationInfo/WithIcon").GetComponent<UISprite>().spriteName = "Main_Kingdom";
                        AssociationInfoUI.transform.FindChild("AssociationInfo/WithLabel").GetComponent<UILabel>().text = SmartLocalization.LanguageManager.Instance.GetTextValue("code.90");
                        break;
                    case Define.Association_TYPE.Hunter:
                        AssociationInfoUI.transform.FindChild("AssociationInfo/WithIcon").GetComponent<UISprite>().spriteName = "Main_Hunter";
                        AssociationInfoUI.transform.FindChild("AssociationInfo/WithLabel").GetComponent<UILabel>().text = SmartLocalization.LanguageManager.Instance.GetTextValue("code.91");
                        break;
                    case Define.Association_TYPE.Devil:
                        AssociationInfoUI.transform.FindChild("AssociationInfo/WithIcon").GetComponent<UISprite>().spriteName = "Main_Devil";
                        AssociationInfoUI.transform.FindChild("AssociationInfo/WithLabel").GetComponent<UILabel>().text = SmartLocalization.LanguageManager.Instance.GetTextValue("code.92");
                        break;
                }
                AttachAssociationExit();

                HexGrid.DrawHexGrid = true;
            }
            else {
                string msg = SmartLocalization.LanguageManager.Instance.GetTextValue("code.98");
                MsgBox.show(msg, "null");
            }
        }
    }

    /// <summary>
    /// Computes the time from now until the day Util.GetNextWeekday returns for Monday, counted
    /// from today's midnight. The tick difference becomes a DateTime counted from 1 January of year
    /// 1, so Day is one more than the whole days left, and Hour and Minute hold the remainder.
    /// </summary>
    void RemainTime() {
        DateTime weekday = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0);

        DateTime d = Util.GetNextWeekday(weekday, DayOfWeek.Monday);
        long nDateReset = d.Ticks;
        long nCurDate = DateTime.Now.Ticks;
        long curDiffDate = nDateReset - nCurDate;

        DateTime RemaintDateTime = new DateTime(curDiffDate);
        // Example: 2 days, 5 hours and 30 minutes left gives 3 January 05:30, so Day is 3 and the
        // else branch shows 2 days and 5 hours. 40 minutes left gives Day 1 and Hour 0, so only
        // minutes are shown. This holds while the gap is under 31 days.
        if (RemaintDateTime.Hour == 0 && RemaintDateTime.Day == 1) {
            As_RemainTime.text = string.Format(SmartLocalization.LanguageManager.Instance.GetTextValue("code.71"), RemaintDateTime.Minute);
        }
        else if (RemaintDateTime.Hour > 0 && RemaintDateTime.Day == 1) {
            As_RemainTime.text = string.Format(SmartLocalization.LanguageManager.Instance.GetTextValue("code.72"), RemaintDateTime.Hour);
        }
        else {
            string day = string.Format(SmartLocalization.LanguageManager.Instance.GetTextValue("code.73"), RemaintDateTime.Day - 1);
            string hour = string.Format(SmartLocalization.LanguageManager.Instance.GetTextValue("code.72"), RemaintDateTime.Hour);
            As_RemainTime.text = day + hour;
        }
    }//RemainTimeMethod

    /// <summary>
    /// Close callback of the side-choice window. It does nothing while the BlockPannel panel is
    /// active.
    /// </summary>
    public void AttachAssociationExit()
    {
        if (!BlockPannel.instance.panel.gameObject.activeSelf)
        {
            AttachAssociationUI.SetActive(false);
            BackgroundManager.RemoveDicBS();
        }
    }


    /// <summary>
    /// Switches to the whole-map view: it disables dragging, shrinks the map, shows how many areas
    /// each side holds and clears the per-area scores. Rewriting the button's functionName makes
    /// the same button call AssociationWithArea next, so the two methods alternate.
    /// </summary>
    void AssociationAllArea() {
        AssociationInfoUI.transform.FindChild("Panel(AMAP)").GetComponent<UIScrollView>().enabled = false;
        AssociationInfoUI.transform.FindChild("Btn_AllMap/Label").GetComponent<UILabel>().text = SmartLocalization.LanguageManager.Instance.GetTextValue("code.100");
        AssociationInfoUI.transform.FindChild("Btn_AllMap").GetComponent<UIButtonMessage>().functionName = "AssociationWithArea";
        StartCoroutine(PlayAll());
        AbleAttach.SetActive(false);

        AssociationInfoUI.transform.FindChild("AssociationInfo/KingdomIcon/Count").GetComponent<UILabel>().text = KingdomCount + SmartLocalization.LanguageManager.Instance.GetTextValue("code.101");
        AssociationInfoUI.transform.FindChild("AssociationInfo/HunterIcon/Count").GetComponent<UILabel>().text = HunterCount + SmartLocalization.LanguageManager.Instance.GetTextValue("code.101");
        AssociationInfoUI.transform.FindChild("AssociationInfo/DevilIcon/Count").GetComponent<UILabel>().text = DevilCount + SmartLocalization.LanguageManager.Instance.GetTextValue("code.101");

        AssociationInfoUI.transform.FindChild("AssociationInfo/KingdomIcon/Value").GetComponent<UILabel>().text = string.Empty;
        AssociationInfoUI.transform.FindChild("AssociationInfo/HunterIcon/Value").GetComponent<UILabel>().text = string.Empty;
        AssociationInfoUI.transform.FindChild("AssociationInfo/DevilIcon/Value").GetComponent<UILabel>().text = string.Empty;
    }

    /// <summary>
    /// Scales the grid and background to 0.65 and sets the scroll view's drag amount. After a 0.01
    /// second wait it sets a centred drag amount and fixes the grid position for the smaller scale.
    /// </summary>
    IEnumerator PlayAll() {
        AssociationInfoUI.transform.FindChild("Panel(AMAP)/HexGrid").transform.localScale = new Vector3(0.65f, 0.65f, 0.65f);
        AssociationInfoUI.transform.FindChild("Panel(AMAP)/BG_Map").transform.localScale = new Vector3(0.65f, 0.65f, 0.65f);
        AssociationInfoUI.transform.FindChild("Panel(AMAP)").GetComponent<UIScrollView>().SetDragAmount(0.5f, 0, false);
        yield return new WaitForSeconds(0.01f);
        AssociationInfoUI.transform.FindChild("Panel(AMAP)").GetComponent<UIScrollView>().SetDragAmount(0.5f, 0.5f, false);        
        AssociationInfoUI.transform.FindChild("Panel(AMAP)/HexGrid").transform.localPosition = new Vector3(-311f, -160f, 0f);
    }

    /// <summary>
    /// Returns to the zoomed view at full scale and scrolls to the player's side. A player with no
    /// side gets the same position as Hunter.
    /// </summary>
    void AssociationWithArea() {
        AssociationInfoUI.transform.FindChild("Panel(AMAP)").GetComponent<UIScrollView>().enabled = true;
        AssociationInfoUI.transform.FindChild("Btn_AllMap/Label").GetComponent<UILabel>().text = SmartLocalization.LanguageManager.Instance.GetTextValue("code.94");
        AssociationInfoUI.transform.FindChild("Btn_AllMap").GetComponent<UIButtonMessage>().functionName = "AssociationAllArea";


        switch (Singleton<WorldData>.Instance.m_playerData.GroupType) {
            case Define.Association_TYPE.Kingdom:
                StartCoroutine(PlayArea(0.5f, 0f));
                break;
            case Define.Association_TYPE.Hunter:
                StartCoroutine(PlayArea(0f, 1f));
                break;
            case Define.Association_TYPE.Devil:
                StartCoroutine(PlayArea(1f, 1f));
                break;
            default:
                StartCoroutine(PlayArea(0f, 1f));
                break;
        }
        AssociationInfoUI.transform.FindChild("Panel(AMAP)/HexGrid").transform.localPosition = new Vector3(-455f, -235f, 0f);
        AssociationInfoUI.transform.FindChild("Panel(AMAP)/HexGrid").transform.localScale = Vector3.one;
        AssociationInfoUI.transform.FindChild("Panel(AMAP)/BG_Map").transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Sets the scroll view's normalized drag amount, then writes the same amount again after a
    /// 0.01 second wait.
    /// </summary>
    IEnumerator PlayArea(float cx, float cy) {
        AssociationInfoUI.transform.FindChild("Panel(AMAP)").GetComponent<UIScrollView>().SetDragAmount(cx, cy, false);
        yield return new WaitForSeconds(0.01f);
        AssociationInfoUI.transform.FindChild("Panel(AMAP)").GetComponent<UIScrollView>().SetDragAmount(cx, cy, false);
    }

    /// <summary>
    /// Handles a hex click; indexes 1, 2 and 3 are ignored. For any other hex, the count labels are
    /// cleared and the hex toggle is turned on. An index that differs from AsMapIndex starts
    /// ShowAreaInfoAPI, which sets AsMapIndex and cur on success; the other branch redraws the
    /// marker and scores from the cached cur.
    /// </summary>
    void OnClickArea(GameObject obj) {
        

        if (obj.GetComponent<HexData>()._HexIndex == 1 || obj.GetComponent<HexData>()._HexIndex == 2 || obj.GetComponent<HexData>()._HexIndex == 3) {
            return;
        }


        // AsMapIndex is zeroed before the comparison below, so that comparison is made against 0.
        AsMapIndex = 0;

        if (obj.GetComponent<HexData>()._HexIndex != 1 && obj.GetComponent<HexData>()._HexIndex != 2 && obj.GetComponent<HexData>()._HexIndex != 3)
		{
			AssociationInfoUI.transform.FindChild("AssociationInfo/KingdomIcon/Count").GetComponent<UILabel>().text =  string.Empty;
			AssociationInfoUI.transform.FindChild("AssociationInfo/HunterIcon/Count").GetComponent<UILabel>().text =  string.Empty;
			AssociationInfoUI.transform.FindChild("AssociationInfo/DevilIcon/Count").GetComponent<UILabel>().text =  string.Empty;
            
            obj.GetComponent<UIToggle>().value = true;
            if (AsMapIndex != obj.GetComponent<HexData>()._HexIndex)
			{
                AsMapIndex = obj.GetComponent<HexData>()._HexIndex;
				StartCoroutine(ShowAreaInfoAPI(AsMapIndex));
            }
            
            else
            {
                GameDebug.Log("기존의 눌럿던 Hex 입니다.");
                // cur.sizes picks the marker row using the same mapping and offsets as
                // ShowAreaInfoAPI: 1 Kingdom, 2 Hunter, 3 Devil, and 0 hides it.
                if (cur.sizes == 0)
                {
                    AbleAttach.SetActive(false);
                }
                else if (cur.sizes == 1)
                {
                    AbleAttach.transform.parent = AssociationInfoUI.transform.FindChild("AssociationInfo/KingdomIcon").transform;
                    AbleAttach.transform.localPosition = new Vector3(435f, -126f, 0);
                    AbleAttach.SetActive(true);
                }
                else if (cur.sizes == 2)
                {
                    AbleAttach.transform.parent = AssociationInfoUI.transform.FindChild("AssociationInfo/HunterIcon").transform;
                    AbleAttach.transform.localPosition = new Vector3(435f, -56f, 0);
                    AbleAttach.SetActive(true);
                }
                else if (cur.sizes == 3)
                {
                    AbleAttach.transform.parent = AssociationInfoUI.transform.FindChild("AssociationInfo/DevilIcon").transform;
                    AbleAttach.transform.localPosition = new Vector3(435f, 16f, 0);
                    AbleAttach.SetActive(true);
                }
                

                // Scores come from cur, which holds the values for the last area ShowAreaInfoAPI
                // fetched.
                AssociationInfoUI.transform.FindChild("AssociationInfo/KingdomIcon/Value").GetComponent<UILabel>().text = string.Format("{0}{1}", cur.kingdomScore, SmartLocalization.LanguageManager.Instance.GetTextValue("code.102"));
                AssociationInfoUI.transform.FindChild("AssociationInfo/HunterIcon/Value").GetComponent<UILabel>().text = string.Format("{0}{1}", cur.hunterScore, SmartLocalization.LanguageManager.Instance.GetTextValue("code.102"));
                AssociationInfoUI.transform.FindChild("AssociationInfo/DevilIcon/Value").GetComponent<UILabel>().text = string.Format("{0}{1}", cur.devilScore, SmartLocalization.LanguageManager.Instance.GetTextValue("code.102"));
                AssociationInfoUI.transform.FindChild("AssociationInfo/MyScore/Value").GetComponent<UILabel>().text = string.Format("{0}{1}", cur.MyScore, SmartLocalization.LanguageManager.Instance.GetTextValue("code.102"));
                AsMapIndex = obj.GetComponent<HexData>()._HexIndex;
            }

        }
    }

    /// <summary>
    /// Moves from the map to the dungeon entry step only when enterAssociation is true, and selects
    /// the default level button so AsMapLevel is set. Otherwise it shows the code.104 message.
    /// </summary>
    public void OnAssociationDeckSetting() {
        
        if (enterAssociation)
        {
            AssociationInfoUI.SetActive(false);
            Round_Line.SetActive(false);
            EventDungeon._EventDungeon.ShowDungeonEnterStep(Define.DungeonType.ALLIANCE_WAR);
            OnSelectLevel(DefaultBtn);
        }
        else
        {
            string msg = string.Format("{0}", SmartLocalization.LanguageManager.Instance.GetTextValue("code.104"));
            MsgBox.show(msg, "null");
        }
    }

    /// <summary>
    /// Opens the reward window on the association tab and hides the deck model until RewardExit. It
    /// also requests the all-sides ranking (division 0) so the rank tab has data.
    /// </summary>
    void OnClickAssociationReward() {
        
        Singleton<ModelGroup>.Instance.Model_Deck.SetActive(false);

        // The percentage table is hidden on each opening.
        if (AssociationRewardUI.transform.FindChild("PercentageTable").gameObject.activeSelf)
        {
            AssociationRewardUI.transform.FindChild("PercentageTable").gameObject.SetActive(false);
        }

        UIManager.ChangeBtnColor(Btn_AssReward.GetComponent<UISprite>(), Btn_AssReward.transform.FindChild("Label").GetComponent<UILabel>(), true);
        Reward_AssociationUI.SetActive(true);

        UIManager.ChangeBtnColor(Btn_PersonalReward.GetComponent<UISprite>(), Btn_PersonalReward.transform.FindChild("Label").GetComponent<UILabel>(), false);
        Reward_PersonalUI.SetActive(false);

        UIManager.ChangeBtnColor(Btn_Rank.GetComponent<UISprite>(), Btn_Rank.transform.FindChild("Label").GetComponent<UILabel>(), false);
        AssociationRankUI.SetActive(false);

        m_uiinfo = setData(AssociationRewardUI, Define.Define.layer_WINDOW, string.Empty, gameObject, "RewardExit", true);
        BackgroundManager.SetdicBS(m_uiinfo, false, false);



        // GroupType is reset to 0 so the page arrows page through List_All, the list this request
        // fills.
        GroupType = 0;
        StartCoroutine(GroupRankAPI(GroupType));
    }

    /// <summary>
    /// Lights and shows the personal tab and hides the other two.
    /// </summary>
    void OnClickPersonalReward() {
        UIManager.ChangeBtnColor(Btn_AssReward.GetComponent<UISprite>(), Btn_AssReward.transform.FindChild("Label").GetComponent<UILabel>(), false);
        Reward_AssociationUI.SetActive(false);

        UIManager.ChangeBtnColor(Btn_PersonalReward.GetComponent<UISprite>(), Btn_PersonalReward.transform.FindChild("Label").GetComponent<UILabel>(), true);
        Reward_PersonalUI.SetActive(true);

        UIManager.ChangeBtnColor(Btn_Rank.GetComponent<UISprite>(), Btn_Rank.transform.FindChild("Label").GetComponent<UILabel>(), false);
        AssociationRankUI.SetActive(false);
    }

    /// <summary>
    /// Lights and shows the rank tab. Its data was requested when the reward window opened.
    /// </summary>
    void OnClickRank() {
        UIManager.ChangeBtnColor(Btn_AssReward.GetComponent<UISprite>(), Btn_AssReward.transform.FindChild("Label").GetComponent<UILabel>(), false);
        Reward_AssociationUI.SetActive(false);

        UIManager.ChangeBtnColor(Btn_PersonalReward.GetComponent<UISprite>(), Btn_PersonalReward.transform.FindChild("Label").GetComponent<UILabel>(), false);
        Reward_PersonalUI.SetActive(false);

        UIManager.ChangeBtnColor(Btn_Rank.GetComponent<UISprite>(), Btn_Rank.transform.FindChild("Label").GetComponent<UILabel>(), true);
        AssociationRankUI.SetActive(true);
    }

    /// <summary>
    /// Close callback of the reward window. Like AttachAssociationExit it does nothing while the
    /// BlockPannel panel is active; otherwise it restores the deck model hidden on opening.
    /// </summary>
    public void RewardExit()
    {
        if (!BlockPannel.instance.panel.gameObject.activeSelf)
        {

            Singleton<ModelGroup>.Instance.Model_Deck.SetActive(true);
            AssociationRewardUI.SetActive(false);
        
            BackgroundManager.RemoveDicBS();
        }//if
    }

    /// <summary>
    /// Moves the Round_Line highlight onto the button with zero offset and unit scale, then stores
    /// the button index as the level.
    /// </summary>
    void OnSelectLevel(GameObject obj) {
        Round_Line.transform.parent = obj.transform;
        Round_Line.transform.localPosition = Vector3.zero;
        Round_Line.transform.localScale = Vector3.one;
        Round_Line.SetActive(true);
        AsMapLevel = obj.GetComponent<ButtonIndex>()._Button;
    }

    /// <summary>
    /// Rebuilds SiezeList and the three side counts from the map response, read as an array of
    /// entries with MapNo and sieze. Counters are zeroed first so repeated calls do not add up. A
    /// sieze outside 1 to 3 is kept in the list but counted for no side, and nothing is cleared if
    /// the request fails.
    /// </summary>
    IEnumerator ShowMapInfoAPI() {
        ResponseData r = new ResponseData();
        yield return StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.GROUP_SHOWMAPINFO, r));


        int err = r.responseCode;
        if (r.isOK)
        {
            if (err == 100)
            {
                SiezeList.Clear();
                KingdomCount = 0;
                HunterCount = 0;
                DevilCount = 0;

                JSONNode info = r.node;
                // Each array element becomes one DataAssociation, in response order.
                for (int i = 0; i < info.Count; i += 1)
                {
                    DataAssociation data = new DataAssociation();
                    data.MapNo = info[i]["MapNo"].AsShort;
                    data.Sieze = info[i]["sieze"].AsInt;

                    if (data.Sieze == 1)
                    {
                        KingdomCount++;
                    }
                    else if (data.Sieze == 2)
                    {
                        HunterCount++;
                    }
                    else if (data.Sieze == 3)
                    {
                        DevilCount++;
                    }

                    SiezeList.Add(data);
                }
            }
        }
        
    }

    /// <summary>
    /// Writes the counts from ShowMapInfoAPI into the side labels and clears the score labels. On a
    /// failed request the labels keep their old text.
    /// </summary>
    IEnumerator ShowGroupPointAPI() {
        ResponseData r = new ResponseData();
        yield return StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.GROUP_SHOWGROUPPOINT, r));


        JSONNode node = r.node;

        int err = r.responseCode;
        if (r.isOK)
        {
            if (err == 100)
            {
                AssociationInfoUI.transform.FindChild("AssociationInfo/KingdomIcon/Count").GetComponent<UILabel>().text = KingdomCount + SmartLocalization.LanguageManager.Instance.GetTextValue("code.101");
                AssociationInfoUI.transform.FindChild("AssociationInfo/HunterIcon/Count").GetComponent<UILabel>().text = HunterCount + SmartLocalization.LanguageManager.Instance.GetTextValue("code.101");
                AssociationInfoUI.transform.FindChild("AssociationInfo/DevilIcon/Count").GetComponent<UILabel>().text = DevilCount + SmartLocalization.LanguageManager.Instance.GetTextValue("code.101");

                AssociationInfoUI.transform.FindChild("AssociationInfo/KingdomIcon/Value").GetComponent<UILabel>().text = string.Empty;
                AssociationInfoUI.transform.FindChild("AssociationInfo/HunterIcon/Value").GetComponent<UILabel>().text = string.Empty;
                AssociationInfoUI.transform.FindChild("AssociationInfo/DevilIcon/Value").GetComponent<UILabel>().text = string.Empty;
            }
        }
       
    }

    /// <summary>
    /// Fetches one area's holder, side scores and entry flag. On code 100 it clears the counts,
    /// places the marker, shows the three scores and the player's stored GroupPoint, and sets
    /// enterAssociation from enable (0 allows entry). It then saves everything in cur together with
    /// AsMapIndex.
    /// </summary>
    IEnumerator ShowAreaInfoAPI(int AreaIndex)
	{
		if(!Caching.ready)
		{
			yield return null;
		}

		WWWForm form = new WWWForm();
		form.AddField("area_index", AreaIndex);

		ResponseData r = new ResponseData();
		yield return StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.GROUP_SHOWAREAINFO, r, form)); 

		// parsing data ...
		JSONNode node = r.node;
		int err = r.responseCode;
		if (r.isOK) {
			if (err == 100) {
				AssociationInfoUI.transform.FindChild("AssociationInfo/KingdomIcon/Count").GetComponent<UILabel>().text =  string.Empty;
				AssociationInfoUI.transform.FindChild("AssociationInfo/HunterIcon/Count").GetComponent<UILabel>().text =  string.Empty;
				AssociationInfoUI.transform.FindChild("AssociationInfo/DevilIcon/Count").GetComponent<UILabel>().text =  string.Empty;

				// area_seize chooses the marker row: 1 Kingdom, 2 Hunter, 3 Devil. A value of 0
				// hides the marker, and any other value leaves it where it was.
				if (node["area_info"]["area_seize"].AsInt == 0)
				{
					AbleAttach.SetActive(false);
				}
				else if (node["area_info"]["area_seize"].AsInt == 1)
				{
					AbleAttach.transform.parent = AssociationInfoUI.transform.FindChild("AssociationInfo/KingdomIcon").transform;
					AbleAttach.transform.localPosition = new Vector3(435f, -126f, 0);
					AbleAttach.SetActive(true);
				}
				else if (node["area_info"]["area_seize"].AsInt == 2)
				{
					AbleAttach.transform.parent = AssociationInfoUI.transform.FindChild("AssociationInfo/HunterIcon").transform;
					AbleAttach.transform.localPosition = new Vector3(435f, -56f, 0);
					AbleAttach.SetActive(true);
				}
				else if (node["area_info"]["area_seize"].AsInt == 3)
				{
					AbleAttach.transform.parent = AssociationInfoUI.transform.FindChild("AssociationInfo/DevilIcon").transform;
					AbleAttach.transform.localPosition = new Vector3(435f, 16f, 0);
					AbleAttach.SetActive(true);
				}
				
				// The player's own score is taken from local player data, not from this response.
				int myPoint = Singleton<WorldData>.Instance.m_playerData.GroupPoint;

				AssociationInfoUI.transform.FindChild("AssociationInfo/KingdomIcon/Value").GetComponent<UILabel>().text = string.Format("{0}{1}", node["area_info"]["area1_score"].AsInt, SmartLocalization.LanguageManager.Instance.GetTextValue("code.102"));
				AssociationInfoUI.transform.FindChild("AssociationInfo/HunterIcon/Value").GetComponent<UILabel>().text = string.Format("{0}{1}", node["area_info"]["area2_score"].AsInt, SmartLocalization.LanguageManager.Instance.GetTextValue("code.102"));
				AssociationInfoUI.transform.FindChild("AssociationInfo/DevilIcon/Value").GetComponent<UILabel>().text = string.Format("{0}{1}", node["area_info"]["area3_score"].AsInt, SmartLocalization.LanguageManager.Instance.GetTextValue("code.102"));
				GameDebug.Log("해당던전이 입장가능한지 파악 : " + node["enable"]["enable"].AsInt + " 0 : 가능, 1 : 불가능");
				AssociationInfoUI.transform.FindChild("AssociationInfo/MyScore/Value").GetComponent<UILabel>().text = string.Format("{0}{1}", myPoint, SmartLocalization.LanguageManager.Instance.GetTextValue("code.102"));
				
                if(node["enable"]["enable"].AsInt == 0)
				{
					enterAssociation = true;
				}
				else
				{
					enterAssociation = false;
				}

				// AsMapIndex and cur are updated together, so OnClickArea and GroupInAPI see the
				// same area.
				AsMapIndex = AreaIndex;
				cur = new currentAssociation(myPoint, node["area_info"]["area1_score"].AsInt, node["area_info"]["area2_score"].AsInt, node["area_info"]["area3_score"].AsInt,node["area_info"]["area_seize"].AsByte, enterAssociation);

				GameDebug.Log("최근 나의점수 : " + myPoint);
				GameDebug.Log("최근 왕족점수 : " + node["area_info"]["area1_score"].AsInt);
				GameDebug.Log("최근 헌터점수 : " + node["area_info"]["area2_score"].AsInt);
				GameDebug.Log("최근 마족점수 : " + node["area_info"]["area3_score"].AsInt);
				GameDebug.Log("최근 점령연합 : " + node["area_info"]["area_seize"].AsByte);
				GameDebug.Log("최근 입장가능 : " + enterAssociation);
                
			}
		}

	}

    /// <summary>
    /// Reads the player's key count and the time of the next key check, then calls
    /// LocalPushShooter.ShootAWKey. On a failed request the stored values stay as they were.
    /// </summary>
    IEnumerator CheckGroupKeyAPI()
    {
        ResponseData r = new ResponseData();
        yield return StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.GROUP_CHECKGROUPKEY, r));


        JSONNode node = r.node;

        int err = r.responseCode;
        if (r.isOK)
        {
            if (err == 100)
            {
                PlayerData data = Singleton<WorldData>.Instance.m_playerData;
                data.GroupKey = node["GroupKey"].AsInt;
                // The next check time is realtimeSinceStartup plus 1800 minus remain_time.
                // Example: at 100 s with remain_time 600, the next check is at 100 + 1200 = 1300
                // s.
                data.NextGroupKeyCheckTime = Time.realtimeSinceStartup + (1800f - node["remain_time"].AsFloat);

                LocalPushShooter.ShootAWKey();
            }
        }
        
        
    }
    
    /// <summary>
    /// Refreshes the key icons and the countdown every frame.
    /// </summary>
    void Update()
    {
        UpdateGroupKeyUI();    
    }

    /// <summary>
    /// Runs only while EventDungeon's DungeonEnterStep exists. Of the five key icons under
    /// UI_Association/UI_ASKey, the first GroupKey are shown: with 3 keys, children 0, 1 and 2 are
    /// active and 3 and 4 are hidden.
    /// </summary>
    public void UpdateGroupKeyUI()
    {
        if (null != EventDungeon._EventDungeon.DungeonEnterStep)
        {
            PlayerData _playerData = Singleton<WorldData>.Instance.m_playerData;
            
            for (int i = 0; i < 5; ++i)
            {
                GameObject key = EventDungeon._EventDungeon.DungeonEnterStep.transform.FindChild("UI_Association/UI_ASKey").transform.GetChild(i).gameObject;
                key.SetActive(false);
                if (i <= _playerData.GroupKey - 1)
                {
                    key.SetActive(true);
                }   
            }

            // With five or more keys the countdown is blank. Otherwise it shows the minutes and
            // seconds until m_nextGroupKeyCheckTime, rounded up: 125.3 s becomes 126 and is shown
            // as 2 : 06, with a leading zero for seconds below 10.
            if (_playerData.GroupKey >= 5)
            {
                RemainTimeLabel.text = string.Empty;
            }
            else
            {
                float remainTime = _playerData.m_nextGroupKeyCheckTime - Time.realtimeSinceStartup;
                int time = Mathf.CeilToInt(remainTime);
                int minute = time / 60;
                int second = time % 60;

                if (second > 9)
                    RemainTimeLabel.text = minute + " : " + second;
                else
                    RemainTimeLabel.text = minute + " : 0" + second;
            }
        }
    }

    /// <summary>
    /// Enters the war for the area in AsMapIndex with the current deck. On code 100 it stores pet
    /// data, registers completed quests, sends a retention event, stops music, sets the dungeon
    /// index and type, uses one key, updates Feather and loads the Loading scene. Any other code
    /// shows the bug dialog.
    /// </summary>
    IEnumerator GroupInAPI() {
        if (!Caching.ready) {
            yield return null;
        }

        WWWForm form = new WWWForm();
        // deck_no is the current deck number, and area_index is the static AsMapIndex set by
        // ShowAreaInfoAPI.
        int mainDeck = Singleton<WorldData>.Instance.m_playerData.m_deckData.CurDeckNum;
        form.AddField("deck_no", mainDeck);
        form.AddField("area_index", AsMapIndex);
        

        ResponseData r = new ResponseData();
        yield return StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.GROUP_GROUPIN, r, form));

        JSONNode node = r.node;

        int err = r.responseCode;
        if (r.isOK) {
            if (err == 100) {
                GameDebug.Log("연합대전 성공..!");


                // ※ charEXP 데이터 저장
                yield return StartCoroutine(DungeonGlobal.SetDungeonInPetData());


                // retention code receive
                EventQuest.instance.RegisterCompleteQuest(node, true);

                // retention
                RetentionManager.retention(RetentionManager.PLAY_GROUPWAR, AsMapIndex.ToString());


                Singleton<SoundManager>.Instance.StopBGM();

                GameDebug.Log("Map Index = " + AsMapIndex);
                GameDebug.Log("Map Level = " + AsMapLevel);


                // Global.DungeonIndex holds a short, so the area index is narrowed here.
                Global.DungeonIndex = (short)AsMapIndex;
                DungeonGlobal.m_gDunType = Define.DungeonType.ALLIANCE_WAR;


                Global.Continuous_Count = -1;

                // A key is spent locally only after the server accepts entry, and ShootAWKey is
                // then called again.
                Singleton<WorldData>.Instance.m_playerData.GroupKey--;

                LocalPushShooter.ShootAWKey();


				// 사용 피스 갱신.
				int getFeather = node["feather_info"]["GetFeather"].AsInt;
				int totalFeather = node["feather_info"]["TotalFeather"].AsInt;
				// Feather is replaced with the server's TotalFeather rather than adjusted locally.
				Singleton<WorldData>.Instance.m_playerData.Feather = totalFeather;


                EnterLoadPage.Loading_Number = Define.Loading_Scene.Loading_Dungeon_Scene;

                // When DunCallSample._VerCDN is set, the Loading scene is fetched as the
                // loading.asset bundle under the patch map URL. Otherwise it is loaded by name
                // with LoadLevelAsync.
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
            else
            {
                MsgBox.showBugMsg(r.url, r.responseCode);
            }
        }
    }

    /// <summary>
    /// Requests one ranking division: 0 for all sides, 1 to 3 for a single side. On code 100 it
    /// clears all four lists, shows the player's own rank, resets the page to 1 and fills the
    /// matching list. Page 1 is drawn when the last entry is added.
    /// </summary>
    public IEnumerator GroupRankAPI(int type) {
        WWWForm form = new WWWForm();
        form.AddField("division", type);
        ResponseData r = new ResponseData();
        yield return StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.GROUP_GROUPRANK, r,form));


        JSONNode node = r.node;
        JSONNode rank = node["group_rank"];

        int err = r.responseCode;
        if (r.isOK) {
            if (err == 100) {
                List_All.Clear();
                List_Royal.Clear();
                List_Hunter.Clear();
                List_Devil.Clear();

                // The player's own rank and point are shown only for division 0 or their own side.
                // For another side's division the labels show a dash and 0 points.
                if(type == 0 || type == (int)Singleton<WorldData>.Instance.m_playerData.GroupType)
                {
                    AssociationRankUI.transform.FindChild("MyRankUI/MyRank").GetComponent<UILabel>().text = string.Format(SmartLocalization.LanguageManager.Instance.GetTextValue("code.350"), node["my_rank"]["rank"].AsInt);
                    AssociationRankUI.transform.FindChild("MyRankUI/MyScore").GetComponent<UILabel>().text = (string)node["my_rank"]["point"] + SmartLocalization.LanguageManager.Instance.GetTextValue("code.102");
                }

                else
                {
                    AssociationRankUI.transform.FindChild("MyRankUI/MyRank").GetComponent<UILabel>().text = "-";
                    AssociationRankUI.transform.FindChild("MyRankUI/MyScore").GetComponent<UILabel>().text = "0" + SmartLocalization.LanguageManager.Instance.GetTextValue("code.102");
                }

                PageCount = 1;
                AssociationRankUI.transform.FindChild("Menu/BG_Count/PageCount").GetComponent<UILabel>().text = "1";
                if (type == 0) {
                    int nCnt = 0;
                    while (nCnt < rank.Count) {
                        // Each entry gives rank, GroupPoint, CharID and GroupType. CharID is kept
                        // as the raw string and decoded with Util.UnencodeJSONUnicode only when
                        // shown.
                        AssociationRank a_rank = new AssociationRank(rank[nCnt]["rank"].AsInt, rank[nCnt]["GroupPoint"].AsInt, rank[nCnt]["CharID"], rank[nCnt]["GroupType"].AsInt);

                        List_All.Add(a_rank);

                        // Page 1 is drawn once, after the last entry is added. An empty list draws
                        // nothing, so the rows keep what they showed before.
                        if (nCnt == rank.Count - 1)
                        {
                            OnSetTeamNumber(0, 1);
                        }

                        nCnt++;
                    }
                }
                else if (type == 1) {
                    int nCnt = 0;
                    while (nCnt < rank.Count) {
                        AssociationRank a_rank = new AssociationRank(rank[nCnt]["rank"].AsInt, rank[nCnt]["GroupPoint"].AsInt, rank[nCnt]["CharID"], rank[nCnt]["GroupType"].AsInt);

                        List_Royal.Add(a_rank);

                        if (nCnt == rank.Count - 1)
                        {
                            OnSetTeamNumber(1, 1);
                        }

                        nCnt++;
                    }
                }
                else if (type == 2) {
                    int nCnt = 0;
                    while (nCnt < rank.Count) {
                        AssociationRank a_rank = new AssociationRank(rank[nCnt]["rank"].AsInt, rank[nCnt]["GroupPoint"].AsInt, rank[nCnt]["CharID"], rank[nCnt]["GroupType"].AsInt);

                        List_Hunter.Add(a_rank);
                        
                        if (nCnt == rank.Count - 1)
                        {
                            OnSetTeamNumber(2, 1);

                        }

                        nCnt++;
                    }

                }
                else if (type == 3) {
                    int nCnt = 0;
                    while (nCnt < rank.Count) {
                        AssociationRank a_rank = new AssociationRank(rank[nCnt]["rank"].AsInt, rank[nCnt]["GroupPoint"].AsInt, rank[nCnt]["CharID"], rank[nCnt]["GroupType"].AsInt);

                        List_Devil.Add(a_rank);

                        if (nCnt == rank.Count - 1) 
                        {
                            OnSetTeamNumber(3, 1);
                        }

                        nCnt++;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Fills the 20 reused rows for one page of the chosen list. Page p covers indexes (p-1)*20 to
    /// p*20-1, and i % 20 maps each index to a row. The scroll view and grid are reset first.
    /// </summary>
    public void OnSetTeamNumber(int TeamNum, int pageCount) {
        // Example: page 3 gives initCnt 40 and finCnt 60, filling rows 0 to 19 from indexes 40 to
        // 59.
        int initCnt = (pageCount - 1) * 20;
        int finCnt = pageCount * 20;

        AssociationRankUI.transform.FindChild("RankList").GetComponent<UIScrollView>().ResetPosition();
        AssociationRankUI.transform.FindChild("RankList/UIGrid").GetComponent<UIGrid>().Reposition();

        switch (TeamNum) {
            case 0:
                for (int i = initCnt; i < finCnt; i++) {
                    int temp = i % 20;
                    Transform obj = AssociationRankUI.transform.FindChild("RankList/UIGrid").GetChild(temp);

                    // A row is hidden once i reaches Count. With 25 entries, page 2 shows indexes
                    // 20 to 24 and hides the rows after them.
                    if (i >= List_All.Count)
                    {
                        obj.gameObject.SetActive(false);
                    }
                    else
                    {
                        obj.gameObject.SetActive(true);
                        obj.transform.FindChild("Rank").GetComponent<UILabel>().text = string.Format(SmartLocalization.LanguageManager.Instance.GetTextValue("code.350"), List_All[i].rank);
                        obj.transform.FindChild("Name").GetComponent<UILabel>().text = Util.UnencodeJSONUnicode(List_All[i].id);
                        obj.transform.FindChild("Score").GetComponent<UILabel>().text = string.Format("{0}", List_All[i].point);
                        // In the all-sides list, each row's mark follows the entry's type. A type
                        // outside 1 to 3 leaves the row's previous sprite.
                        if (List_All[i].type == 1)
                        {
                            obj.transform.FindChild("Mark").GetComponent<UISprite>().spriteName = "Main_Kingdom";
                        }
                        else if (List_All[i].type == 2)
                        {
                            obj.transform.FindChild("Mark").GetComponent<UISprite>().spriteName = "Main_Hunter";
                        }
                        else if (List_All[i].type == 3)
                        {
                            obj.transform.FindChild("Mark").GetComponent<UISprite>().spriteName = "Main_Devil";
                        }
                    }//if

                }
                break;
            case 1:
                for (int i = initCnt; i < finCnt; i++) {
                    int temp = i % 20;
                    Transform obj = AssociationRankUI.transform.FindChild("RankList/UIGrid").GetChild(temp);

                    if (i >= List_Royal.Count)
                    {
                        obj.gameObject.SetActive(false);
                    }
                    else
                    {
                        obj.gameObject.SetActive(true);
                        obj.transform.FindChild("Rank").GetComponent<UILabel>().text = string.Format(SmartLocalization.LanguageManager.Instance.GetTextValue("code.350"), List_Royal[i].rank);
                        obj.transform.FindChild("Name").GetComponent<UILabel>().text = Util.UnencodeJSONUnicode(List_Royal[i].id);
                        obj.transform.FindChild("Score").GetComponent<UILabel>().text = string.Format("{0}", List_Royal[i].point);
                        // Single-side lists use that side's mark on every row.
                        obj.transform.FindChild("Mark").GetComponent<UISprite>().spriteName = "Main_Kingdom";
                    }//if

                }
                break;
            case 2:
                for (int i = initCnt; i < finCnt; i++) {
                    int temp = i % 20;
                    Transform obj = AssociationRankUI.transform.FindChild("RankList/UIGrid").GetChild(temp);

                    if (i >= List_Hunter.Count)
                    {
                        obj.gameObject.SetActive(false);
                    }
                    else
                    {
                        obj.gameObject.SetActive(true);
                        obj.transform.FindChild("Rank").GetComponent<UILabel>().text = string.Format(SmartLocalization.LanguageManager.Instance.GetTextValue("code.350"), List_Hunter[i].rank);
                        obj.transform.FindChild("Name").GetComponent<UILabel>().text = Util.UnencodeJSONUnicode(List_Hunter[i].id);
                        obj.transform.FindChild("Score").GetComponent<UILabel>().text = string.Format("{0}", List_Hunter[i].point);
                        obj.transform.FindChild("Mark").GetComponent<UISprite>().spriteName = "Main_Hunter";
                    }//if

                }
                break;
            case 3:
                for (int i = initCnt; i < finCnt; i++) {
                    int temp = i % 20;
                    Transform obj = AssociationRankUI.transform.FindChild("RankList/UIGrid").GetChild(temp);

                    if (i >= List_Devil.Count)
                    {
                        obj.gameObject.SetActive(false);
                    }
                    else
                    {

                        obj.gameObject.SetActive(true);
                        obj.transform.FindChild("Rank").GetComponent<UILabel>().text = string.Format(SmartLocalization.LanguageManager.Instance.GetTextValue("code.350"), List_Devil[i].rank);
                        obj.transform.FindChild("Name").GetComponent<UILabel>().text = Util.UnencodeJSONUnicode(List_Devil[i].id);
                        obj.transform.FindChild("Score").GetComponent<UILabel>().text = string.Format("{0}", List_Devil[i].point);
                        obj.transform.FindChild("Mark").GetComponent<UISprite>().spriteName = "Main_Devil";
                    }//if

                }
                break;
            default:
                // A TeamNum outside 0 to 3 only writes a log line.
                GameDebug.Log("@@@@@@@@");
                break;
        }//switch
    }

    /// <summary>
    /// Moves back one page, stopping at page 1.
    /// </summary>
    void L_Arrow()
    {
        if (PageCount == 1)
            return;

        PageCount -= 1;
        AssociationRankUI.transform.FindChild("Menu/BG_Count/PageCount").GetComponent<UILabel>().text = string.Format("{0}", PageCount);

        OnSetTeamNumber(GroupType, PageCount);
    }

    /// <summary>
    /// Moves forward one page, never past page 5 and never past the last page of the list for
    /// GroupType.
    /// </summary>
    void R_Arrow()
    {
        if (PageCount == 5)
            return;

        int MaxPage = 0;

        switch (GroupType)
        {
            case 0:
                // The last page is the entry count divided by 20, rounded up: 45 entries give 2 +
                // 1 = 3 pages, and 40 entries give exactly 2.
                if (List_All.Count % 20  == 0)
                {
                    MaxPage = List_All.Count / 20;
                }
                else
                {
                    MaxPage = List_All.Count / 20 + 1;
                }

                break;
            case 1:
                if (List_Royal.Count % 20 == 0)
                {
                    MaxPage = List_Royal.Count / 20;
                }
                else
                {
                    MaxPage = List_Royal.Count / 20 + 1;
                }

                break;
            case 2:
                if (List_Hunter.Count % 20 == 0)
                {
                    MaxPage = List_Hunter.Count / 20;
                }
                else
                {
                    MaxPage = List_Hunter.Count / 20 + 1;
                }
                break;
            case 3:
                if (List_Devil.Count % 20 == 0)
                {
                    MaxPage = List_Devil.Count / 20;
                }
                else
                {
                    MaxPage = List_Devil.Count / 20 + 1;
                }

                break;
        }

        if (PageCount == MaxPage)
            return;

        PageCount += 1;
        AssociationRankUI.transform.FindChild("Menu/BG_Count/PageCount").GetComponent<UILabel>().text = string.Format("{0}", PageCount);

        // Next Page
        OnSetTeamNumber(GroupType, PageCount);
    }

    /// <summary>
    /// Rank lists for all sides and for each single side. Start creates them, and GroupRankAPI
    /// refills them; after a request, only the list for the requested division has entries.
    /// </summary>
    public List<AssociationRank> List_All;
    public List<AssociationRank> List_Royal;
    public List<AssociationRank> List_Hunter;
    public List<AssociationRank> List_Devil;
    /// <summary>
    /// Private delegate types for callbacks that take two GameObjects and return a bool, take an
    /// int, take a bool, or take an int and return an int.
    /// </summary>
    private delegate bool Delegate_func_obj2(GameObject in_obj1, GameObject in_obj2); private delegate void Delegate_func_int(int in_val); private delegate void Delegate_func_bool(bool in_val); private delegate int Delegate_func_int_resInt(int in_val);
} // end of class EventAssociation
