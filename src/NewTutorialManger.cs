/*
 * Runs step-by-step tutorials from a table keyed by packed IDs. It shows dialog, talk, notice and
 * arrow prompts over the UI and, inside dungeons, pauses game time while a prompt is up. A check
 * (checkTutorial, or co_checkTutorial once the server's cleared list has arrived) finds the first
 * unplayed group for a type and category, and show renders that group's current step. Next,
 * checkNext and onClickArrow then raise the step ID by one until the table has no entry for it.
 * Finishing a group waits for its completion saves, which report rewards, then shows those rewards
 * or moves on to the next group; some types chain further into level-up tutorials or scene loads.
 * Nearly all progress state is static and shared, and the one live component is reached through
 * instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using SmartLocalization;



/// <summary>
/// Acts as a scene singleton: Awake stores the component in instance. checkNext, checkReward and
/// showPetReward dereference instance directly, so they need an awake component, while
/// co_checkTutorial waits for one to appear.
/// </summary>
public class NewTutorialManger : MonoBehaviour
{
    public static NewTutorialManger instance;

    /// <summary>
    /// Root of the tutorial overlay. checkTutorial turns it on when a step is found, and
    /// co_clearTutorial or onClickReward turn it off when the category has no further group.
    /// </summary>
    public GameObject Window;
    public GameObject darkPanel;
    /// <summary>
    /// Touch-blocking layer. It is switched on for dialog, talk, notify, showArrow and noTouch
    /// steps, for arrow prompts and for the reward panel, and switched off for empty and mission
    /// steps and when a group ends.
    /// </summary>
    public GameObject transparentPanel;


    public GameObject DialogPopup;
    public UILabel dialogLabel;


    public GameObject TalkPopup;
    public UISprite spChar0;
    public UISprite spChar0_inner;
    public UISprite spChar1;
    public UISprite spChar1_inner;

    public UILabel talkLabel;


    public GameObject NotiPopup;
    /// <summary>
    /// Kept as a GameObject; showNotify fetches its UILabel each time it writes the step message.
    /// </summary>
    public GameObject notiLabel;
    public UISprite notiIcon;


    public GameObject btnArrow;


    public GameObject RewardPanel;
    public GameObject Reward_Btn_Close;

    /// <summary>
    /// Indexed by a step's btnIdx. checkArrow ignores btnIdx 0 when placing the arrow, but
    /// onClickArrow still reads excuteButtonList[btnIdx] for button-executing steps, so the index
    /// must be within the array.
    /// </summary>
    public UIButtonMessage[] excuteButtonList;
    /// <summary>
    /// The array position of each button is the category used for TutorialType.button checks;
    /// tapping the button at index 2, for example, checks button tutorials of category 2.
    /// </summary>
    public UIButtonMessage[] startButtonList;

    /// <summary>
    /// Packed ID of the step on screen, built by makeUID. Next raises it by one to reach the
    /// following step, and it is zero when no tutorial is active, in which case checkNext does
    /// nothing.
    /// </summary>
    private static uint currentTutoUID = 0;
    /// <summary>
    /// Category and group of the running tutorial. Together with currentTutoType they rebuild the
    /// group-level ID used for saving and for the wait list.
    /// </summary>
    public static uint currentTutoCategory = 0;
    private static uint currentTutoGroup = 0;
    private static TutorialType currentTutoType = TutorialType.lobby;
    /// <summary>
    /// Table record of the current step. Every TryGetValue with this out argument overwrites it,
    /// including the one in checkPlayableTutorial, and a failed lookup leaves it null.
    /// </summary>
    private static newTutorialData currentTutorialData = null;



    /// <summary>
    /// Mirrors the last StopTime call, so other code can tell whether the tutorial has frozen
    /// dungeon time.
    /// </summary>
    public static bool isStopTime = false;

    /// <summary>
    /// Filled by save from the server reply, with three entries for each save answered with code
    /// 100. It is emptied when checkTutorial starts and when the reward panel closes.
    /// </summary>
    private static List<trData> currentRewardDataList = new List<trData>();



    /// <summary>
    /// Becomes true when any save starts during the current group. co_clearTutorial reads it to
    /// decide whether the finished group goes on list_SaveWaitUID, then resets it.
    /// </summary>
    private static bool isSaved = false;
    /// <summary>
    /// Group IDs that finished without any saving step. Checks skip these IDs (mission steps
    /// excepted), and show saves all of them the next time a saving step runs in a lobby,
    /// beforeDungeon or intoDungeon tutorial.
    /// </summary>
    private static List<uint> list_SaveWaitUID = new List<uint>();



    /// <summary>
    /// Set when checkTutorial finds a step to show and cleared when it meets an already cleared ID.
    /// Next and the dead-monster hook do nothing while it is false.
    /// </summary>
    private static bool isNotClear = false;
    /// <summary>
    /// co_checkTutorial returns at once while this is true. show sets it; co_clearTutorial clears
    /// it after pending saves finish, and checkTalkMode clears it when no step data is left.
    /// </summary>
    public static bool isShowingTutorial = false;



    /// <summary>
    /// Stays true until the cleared list arrives with response code 100. Until then
    /// co_checkTutorial polls every frame, and getClearedTutorialList starts a request only while
    /// it is still true.
    /// </summary>
    private static bool isWaitReciveList = true;
    /// <summary>
    /// Holds IDs from the server list plus the IDs that save adds locally before the server
    /// replies, so one ID can appear more than once.
    /// </summary>
    public static List<uint> clearedIndexList = new List<uint>();
    /// <summary>
    /// Set when the server list contains index 1. checkTutorial then shows nothing, and for
    /// beforeDungeon it only starts the dungeon load so entry is not held up.
    /// </summary>
    public static bool FORCED_SKIP_TUTORIAL = false;
    public static bool FORCED_SKIP_TUTODUNGEON = false;



    public static LoadTutorialCharacter charLeft;
    public static LoadTutorialCharacter charRight;



    #region UnityEngine
    /// <summary>
    /// Scene object the arrow points at, found by checkArrow or returned when a mission is added.
    /// onClickArrow sends the step's message to it and then clears it.
    /// </summary>
    private GameObject forceTarget = null;



    /// <summary>
    /// -1 means the reward sequence has not started; showPetReward increments it before each use,
    /// so its first call handles index 0.
    /// </summary>
    private int NextPetReward = -1;

    public GameObject btnSkip;
    public GameObject btnSkipEffect;
    /// <summary>
    /// Toggled by the skip button. While it is true, isSkipAbleMessageType lets show bypass the
    /// prompt and call Next straight away.
    /// </summary>
    private bool isSkip = false;

    /// <summary>
    /// Number of save coroutines still waiting on the server. co_clearTutorial polls until it
    /// reaches zero so the reward list is complete.
    /// </summary>
    private int saveWaitCount = 0;
    public Camera MainUICamera;
    #endregion

    /// <summary>
    /// With UserCode 0 the component deactivates itself and fetches nothing, but initUI still runs,
    /// so the character sprites must be assigned in either case.
    /// </summary>
    void Awake()
    {
        instance = this;
        if (Login.UserCode == 0)
        {
            gameObject.SetActive(false);
        }
        else
        {
            // Each start button gets an extra click handler, so a tap runs the button's own action
            // and also looks for a button tutorial indexed by its place in startButtonList.
            getClearedTutorialList();
            // a tap on a start button also asks for its button guide
            foreach (var button in startButtonList)
                if (button)
                    button.GetComponent<UIButton>().onClick.Add(new EventDelegate(() => checkButtonTutorial(new object[] { button.gameObject, button.functionName })));
        }

        initUI();
    }

    /// <summary>
    /// A child named InnerSprite, when present, replaces the inner sprite set in the inspector.
    /// Without one the assigned value stays, which may be null, and both setTalkSprite and
    /// co_clearTutorial check for that.
    /// </summary>
    void initUI()
    {
        Transform findTr = spChar0.transform.FindChild("InnerSprite");
        if (findTr != null)
        {
            spChar0_inner = findTr.GetComponent<UISprite>();
        }
        findTr = spChar1.transform.FindChild("InnerSprite");
        if (findTr != null)
        {
            spChar1_inner = findTr.GetComponent<UISprite>();
        }
    }

    void OnDestroy()
    {
    }




    /// <summary>
    /// Looks only at group 0 of the given type and category. It returns true when that ID is not
    /// cleared, is in the table and is not waiting to be saved. The lookup also overwrites
    /// currentTutorialData, with null when the ID is missing.
    /// </summary>
    public static bool checkPlayableTutorial(uint _category, TutorialType type)
    {
        GameUtils.GameDebug.Log("checkPlayableTutorial:" + _category + ":" + type);

        uint uid = makeUID(type, _category);
        if (!clearedIndexList.Contains(uid))
        {
            if (Singleton<XMLSingleton>.Instance.dic_NewTutorial.TryGetValue(uid, out currentTutorialData))
            {
                if (list_SaveWaitUID.Contains(uid) == false)
                {
                    return true;
                }
            }
        }

        return false;
    }


    /// <summary>
    /// Probes lobby groups 0 to 9 of the category. It returns false only when the category is
    /// listed in DISABLE_BUTTON_DUN_CATEGORY and one of those groups exists in the table but is not
    /// cleared; any category not on that list yields true.
    /// </summary>
    public static bool checkExitableDungeon(uint category)
    {
        for (uint i = 0; i < LIMIT_GROUP_LENGTH; i++)
        {
            uint uid = makeUID(TutorialType.lobby, category, i);
            if (Util.Contains(CTutorialDungeonDefine.DISABLE_BUTTON_DUN_CATEGORY, (int)category) && clearedIndexList.Contains(uid) == false && Singleton<XMLSingleton>.Instance.dic_NewTutorial.ContainsKey(uid))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Deferred entry point that can be started from any script. It drops the request if a tutorial
    /// is already on screen, otherwise it waits for the manager, its window and the cleared list
    /// before running checkTutorial.
    /// </summary>
    public static IEnumerator co_checkTutorial(uint _category, TutorialType type)
    {
        if (isShowingTutorial == true)
        {
            GameUtils.GameDebug.Log("co_checkTutorial.");
            yield break;
        }


        while (
                instance == null ||
                instance.Window == null ||
                isWaitReciveList == true
            )
        {
            yield return new WaitForEndOfFrame();
        }

        // Dungeon-entry tutorials start one extra second later than the other types.
        if (type == TutorialType.intoDungeon)
        {
            yield return new WaitForSeconds(1.0f);
        }
        Debug.Log("co_checkTutorial 누가 부름??:" + type);
        instance.checkTutorial(_category, type);
    }

    /// <summary>
    /// _param holds the clicked button's GameObject followed by its function name. The button is
    /// matched to startButtonList by comparing UIButtonMessage components, and each matching index
    /// is checked as a button-type category.
    /// </summary>
    public void checkButtonTutorial(object[] _param)
    {
        var t = _param[0] as GameObject;
        var call = _param[1] as string;

        for (var i = 0; i < startButtonList.Length; i++)
            if (startButtonList[i])
                if (startButtonList[i].GetComponent<UIButtonMessage>() == t.GetComponent<UIButtonMessage>())
                    checkTutorial((uint)i, TutorialType.button);
    }


    /// <summary>
    /// Finds the first unplayed group for a type and category, scanning groups from 0 upward, and
    /// shows it. If no group qualifies, it hides the prompts and takes the follow-up for the type:
    /// a dungeon load, a level-up check, or a pending event quest.
    /// </summary>
    public void checkTutorial(uint _category, TutorialType type)
    {
        if (FORCED_SKIP_TUTORIAL)
        {
            if (type == TutorialType.beforeDungeon)
            {
                gotoDungeon();
            }
            return;
        }

        uint category = _category;
        // Categories above 0xff are treated as world map indices for the three map-related types;
        // smaller values are used as they are.
        if (category > 0xff)
        {
            switch (type)
            {
                case TutorialType.lobby:
                case TutorialType.beforeDungeon:
                case TutorialType.intoDungeon:

                    // The lookups only gate the remap: it happens only when FindWorldMapData knows
                    // the index. For example, with AllMapList indices 1001, 1002, 1003 a category
                    // of 1002 becomes 1001.
                    WorldMapData wmd = Singleton<XMLSingleton>.Instance.FindWorldMapData((int)category);
                    if (wmd != null)
                    {
                        var mwg = Singleton<XMLSingleton>.Instance.FindWorldMapGroup(wmd.MLT_Group);

                        for (var i = 0; i < XMLSingleton.AllMapList.Count; i++)
                        {
                            if (category == XMLSingleton.AllMapList[i].MLT_Index)
                            {
                                // Maps a world map index to the entry just before it in
                                // AllMapList. The first entry has no predecessor and is kept as is.
                                if (i > 0)
                                    category = (uint)XMLSingleton.AllMapList[i - 1].MLT_Index;
                                break;
                            }
                        }
                    }
                    break;
            }
        }

        // Rewards left over from an earlier group are dropped so they are not shown again for this
        // one.
        currentRewardDataList.Clear();
        currentTutoType = type;
        currentTutoCategory = category;
        currentTutoGroup = 0;
        // The loop probes group 0 first and then raises the group one at a time. Groups 0 through
        // 11 are each checked once before the not-found branch runs, because the limit test comes
        // after the lookup and uses "greater than 10".
        uint uid = makeUID(type, category);
        currentTutoGroup = 0;
        while (true)
        {
            if (clearedIndexList.Contains(uid))
            {
                GameUtils.GameDebug.Log(string.Format("이미 클리어한 튜토리얼:{0}, {1}, {2}", type, category, uid));
                isNotClear = false;
            }
            else if (Singleton<XMLSingleton>.Instance.dic_NewTutorial.TryGetValue(uid, out currentTutorialData))
            {
                // A waiting-to-save ID is normally skipped, but a mission step is shown again
                // unless it is the step already on screen.
                if (list_SaveWaitUID.Contains(uid) == false || (currentTutorialData.messageType == TutorialMessageType.mission && currentTutoUID != uid))
                {
                    GameUtils.GameDebug.Log("Found!!:" + uid);

                    GameUtils.GameDebug.Log("currentTutoUID:" + currentTutoUID);
                    currentTutoUID = uid;
                    isNotClear = true;
                    setActiveTarget(Window, true);

                    // When the category has unfinished steps that must keep the player in the
                    // dungeon, the dungeon controller is told to enter tutorial mode.
                    if (checkExitableDungeon(category) == false)
                    {
                        if (DungeonGlobal.D_GLOBAL != null)
                        {
                            DungeonGlobal.D_GLOBAL.controlTutorialMode();
                        }
                    }

                    Debug.Log("Show!:" + type + "," + isSkipAbleTutorialType(type));
                    // The skip button appears only for types and steps that isSkipAbleTutorialType
                    // allows, and each newly found group starts with skipping off.
                    btnSkip.SetActive(isSkipAbleTutorialType(type));
                    isSkip = false;
                    btnSkipEffect.SetActive(isSkip);
                    show();
                    return;
                }
                else
                {
                    GameUtils.GameDebug.Log("저장 대기중 : " + uid);
                }
            }




            // Reached after group 11 has been probed without a match; all current state is reset
            // to empty and every prompt is hidden.
            if (currentTutoGroup > LIMIT_GROUP_LENGTH)
            {
                GameUtils.GameDebug.Log("not found : " + type);

                currentTutoType = TutorialType.empty;
                currentTutoCategory = 0;
                currentTutoGroup = 0;
                uid = 0;

                setActiveTarget(DialogPopup, false);
                setActiveTarget(NotiPopup, false);
                setActiveTarget(TalkPopup, false);
                setActiveTarget(darkPanel, false);
                setActiveTarget(transparentPanel, false);
                setActiveTarget(btnArrow, false);
                btnSkip.SetActive(false);
                isSkip = false;
                btnSkipEffect.SetActive(isSkip);

                if (type == TutorialType.beforeDungeon)
                {
                    gotoDungeon();
                }
                else if (type == TutorialType.lobby)
                {
                    // A lobby check that finds nothing continues as a level-up check, using the
                    // player's village level as the category.
                    checkTutorial((uint)Singleton<WorldData>.Instance.m_playerData.VillageLevel, TutorialType.levelUp);
                }
                else if (type == TutorialType.levelUp)
                {
                    // A level-up check that finds nothing shows any completed event quest and then
                    // zeroes its index, so that quest is shown once.
                    if (EventQuest._CompleteQuestData.QM_Index != 0)
                    {
                        EventQuest.instance.Show();
                        EventQuest._CompleteQuestData.QM_Index = 0;
                    }
                }

                return;
            }
            currentTutoGroup++;
            uid = makeUID(type, category, currentTutoGroup);

        }
    }

    /// <summary>
    /// Assigning a nonzero count while a DeadMon step is active runs checkNext, which shows the
    /// arrow only when the count equals the step's value. Resets to 0 from Next and show never
    /// trigger it.
    /// </summary>
    public static int next_deadCount
    {
        get
        {
            return _next_deadCount;
        }
        set
        {
            _next_deadCount = value;
            if (
                isNotClear == true &&
                _next_deadCount != 0 &&
                currentTutorialData != null &&
                currentTutorialData.nextCallType == TT_nextCallType.DeadMon
                )
            {
                checkNext();
            }
        }
    }
    static int _next_deadCount = 0;

    static int next_waitForSec = 0;


    static readonly uint LIMIT_GROUP_LENGTH = 10; //그룹별 10개 까지만

    public static bool IS_TUTORIAL_DUNGEON = false;

    /// <summary>
    /// Recomputes the flag from the current dungeon index on each call, stores it in
    /// IS_TUTORIAL_DUNGEON and returns it.
    /// </summary>
    public static bool isTutorialDungeon()
    {
        if (Global.DungeonIndex == CTutorialDungeonDefine.MAP_ID)
        {
            IS_TUTORIAL_DUNGEON = true;
        }
        else
        {
            IS_TUTORIAL_DUNGEON = false;
        }

        return IS_TUTORIAL_DUNGEON;
    }

    public static uint UID
    {
        get
        {
            return currentTutoUID;
        }
    }

    /// <summary>
    /// Advances within the current group. It hides the prompts and looks up the step whose ID is
    /// one higher, showing it if present and otherwise finishing the group through clearTutorial.
    /// It does nothing while isNotClear is false.
    /// </summary>
    public void Next()
    {

        if (isNotClear == true)
        {
            next_deadCount = 0;
            next_waitForSec = 0;
            setActiveTarget(btnArrow, false);
            setActiveTarget(DialogPopup, false);
            setActiveTarget(TalkPopup, false);
            setActiveTarget(NotiPopup, false);
            // Steps of a group occupy consecutive IDs in the low byte. For example, with type
            // value 0, category 3 and group 1, ID 196864 is followed by 196865.
            uint nextUid = ++currentTutoUID;
            if (Singleton<XMLSingleton>.Instance.dic_NewTutorial.TryGetValue(
                    nextUid,
                    out currentTutorialData))
            {
                GameUtils.GameDebug.Log("Found!! : " + currentTutoUID);
                show();
            }
            else
            {
                clearTutorial();
            }
        }
    }

    /// <summary>
    /// Renders currentTutorialData. It saves the group when the step asks for that, shows the
    /// prompt for the message type unless skipping, then either skips forward with Next or runs the
    /// step's start action.
    /// </summary>
    private void show()
    {
        isShowingTutorial = true;

        next_deadCount = 0;
        next_waitForSec = 0;
        if (currentTutorialData != null)
        {
            // On one specific step ID the loaded left and right tutorial characters are destroyed.
            if (currentTutoUID == CTutorialDungeonDefine.DESTORY_CHAR_UID)
            {
                destoryChar();
            }

            if (currentTutorialData.isSave)
            {

                // The save uses the group-level ID with serial 0, so the server records the whole
                // group, not the individual step: with type value 0, category 3 and group 1 it is
                // 196864, even while step 196866 is showing.
                uint uid = makeUID(currentTutoType, currentTutoCategory, currentTutoGroup);
                GameUtils.GameDebug.Log("save 들어옴:" + isSaved + "," + uid);
                StartCoroutine(save(uid));

                if (
                    currentTutoType == TutorialType.beforeDungeon ||
                    currentTutoType == TutorialType.intoDungeon ||
                    currentTutoType == TutorialType.lobby
                    )
                {
                    //과거에 저장 대기하고 있는 튜토리얼. 던전진입 등에서만 실행해준다. 나가기 등에선 마을 처음 진입만 IntoVillage_UIManager에서 체크하여 처리함.
                    var cnt = list_SaveWaitUID.Count;
                    // The count is read before the loop and the list is emptied afterwards, so
                    // each waiting group is saved exactly once here.
                    if (cnt > 0)
                    {
                        for (var i = 0; i < cnt; i++)
                        {
                            StartCoroutine(save(list_SaveWaitUID[i]));
                        }
                        list_SaveWaitUID.Clear();
                    }
                }
            }

            // Each message kind except mission displays only when isSkipAbleMessageType is false.
            // In skip mode the switch shows nothing, and the check after it advances.
            switch (currentTutorialData.messageType)
            {
                case TutorialMessageType.empty:
                    {
                        // Empty steps resume dungeon time, hide every prompt and advance at once
                        // through checkNext, or wait on the step's next-call condition.
                        if (!isSkipAbleMessageType())
                        {
                            if (currentTutoType == TutorialType.intoDungeon)
                            {
                                StopTime(false);
                            }

                            setActiveTarget(DialogPopup, false);
                            setActiveTarget(TalkPopup, false);
                            setActiveTarget(NotiPopup, false);
                            setActiveTarget(darkPanel, false);
                            setActiveTarget(transparentPanel, false);
                            setActiveTarget(btnArrow, false);

                            checkNext();
                        }
                        break;
                    }
                case TutorialMessageType.dialog:
                    {
                        if (!isSkipAbleMessageType())
                        {
                            setActiveTarget(transparentPanel, true);
                            ShowDialog();
                        }
                        break;
                    }
                case TutorialMessageType.talk:
                    {
                        if (!isSkipAbleMessageType())
                        {
                            setActiveTarget(transparentPanel, true);
                            showTalk();
                        }
                        break;
                    }
                case TutorialMessageType.notify:
                    {

                        if (!isSkipAbleMessageType())
                        {
                            setActiveTarget(transparentPanel, true);
                            showNotify();
                        }
                        break;
                    }
                case TutorialMessageType.showArrow:
                    {
                        if (!isSkipAbleMessageType())
                        {
                            setActiveTarget(transparentPanel, true);
                            checkArrow();
                        }
                        break;
                    }
                // noTouch keeps only the transparent panel up, so touches are blocked, and then
                // advances through checkNext.
                case TutorialMessageType.noTouch:
                    {
                        if (!isSkipAbleMessageType())
                        {
                            setActiveTarget(DialogPopup, false);
                            setActiveTarget(TalkPopup, false);
                            setActiveTarget(NotiPopup, false);
                            setActiveTarget(darkPanel, false);
                            setActiveTarget(transparentPanel, true);
                            setActiveTarget(btnArrow, false);

                            checkNext();
                        }
                        break;
                    }
                // Mission steps run even in skip mode. The mission is registered under the
                // lobby-type ID of forceActValue, and the arrow is then aimed at whatever
                // checkArrow finds.
                case TutorialMessageType.mission:
                    {
                        setActiveTarget(DialogPopup, false);
                        setActiveTarget(TalkPopup, false);
                        setActiveTarget(NotiPopup, false);
                        setActiveTarget(darkPanel, false);
                        setActiveTarget(transparentPanel, false);
                        setActiveTarget(btnArrow, false);

                        uint aUID = makeUID(TutorialType.lobby, (uint)currentTutorialData.forceActValue);
                        forceTarget = MissionManager.Instance.addMission(currentTutorialData.forceActValue, aUID, currentTutorialData.message, false);
                        checkArrow();
                        break;
                    }
            }
            checkTalkMode();

            // The data can be null here when a handler above advanced through Next to the end of
            // the group and findNextGroup found nothing.
            if (currentTutorialData == null)
            {
                isShowingTutorial = false;
                GameUtils.GameDebug.Log("NewTutorialManger.instance.show error : currentTutorialData is null");
            }
            else
            {
                // In skip mode each step calls Next again, so show and Next recurse through the
                // rest of the group until a lookup fails and the group is cleared.
                if (isSkipAbleMessageType())
                {
                    Next();
                }
                else
                {
                    checkShowCall(currentTutorialData.startCallType, currentTutorialData.startCallValue);
                }
            }
        }
    }

    #region NewTutorial

    public void checkTalkMode()
    {
        if (currentTutorialData == null)
        {
            isShowingTutorial = false;
        }
    }

    /// <summary>
    /// Runs the side action a step requests when it appears. Action types not listed here are
    /// forwarded to the dungeon controller, which must exist at that moment.
    /// </summary>
    private void checkShowCall(TT_StartCallType type, int value)
    {
        GameUtils.GameDebug.Log("checkShowCall:" + currentTutoUID + "/" + type);
        switch (type)
        {
            case TT_StartCallType.empty:
                break;
            // A value of 0 pauses dungeon time; any other value restores the normal time scale.
            case TT_StartCallType.stopTime:

                if (value == 0)
                {
                    StopTime(true);
                }
                else
                {
                    StopTime(false);
                }
                break;
            // The server request is started without waiting for its reply, while decks 1 to 3,
            // slots 1 to 4 (twelve slots) are emptied locally and the active deck is reset to 1.
            case TT_StartCallType.resetDeck:
                var rd = new ResponseData();
                StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.DECK_DECKTRUNCATE, rd, null, false));
                for (var i = 1; i <= 3; i++)
                for (var j = 1; j <= 4; j++)
                    Singleton<WorldData>.Instance.m_playerData.m_deckData.SetDeckEmpty(i, j);

                Singleton<WorldData>.Instance.m_playerData.m_charData.DECKPOS = 1;
                break;
            case TT_StartCallType.closeAllWindow:
                BackgroundManager.clearDic();
                break;
            case TT_StartCallType.gacha:
                EventStore._EventStore.showTempGacha =   (EventStore.tempGachaMode)currentTutorialData.startCallValue;
                break;
            case TT_StartCallType.friendAdd:
                EventFriend.showTempFriend = true;
                break;
            case TT_StartCallType.ForceUnlockComboskill:
                Singleton<WorldData>.Instance.m_playerData.m_comboSkillData.AddNewUnlock(value);
                break;
            default:

                DungeonGlobal.D_GLOBAL.controlTutorialButton(type);
                break;
        }
    }

    /// <summary>
    /// Returns true only when the step has a next-call condition and that check was started. It
    /// returns false after advancing directly with Next, or when no step is active.
    /// </summary>
    public static bool checkNext() //static으로 해서 이벤트에서 호출
    {
        if (currentTutorialData != null && currentTutoUID != 0)
        {
            GameUtils.GameDebug.Log("exist : " + currentTutoUID);
            if (currentTutorialData.nextCallType != TT_nextCallType.empty)
            {
                GameUtils.GameDebug.Log("currentTutorialData.nextCallValue" + currentTutorialData.nextCallValue);
                instance.checkNextCall(currentTutorialData.nextCallType, currentTutorialData.nextCallValue);
                return true;
            }
            else
            {
                instance.Next();
            }
        }
        return false;

    }

    private void checkNextCall(TT_nextCallType type, int value)
    {
        StartCoroutine(co_checkNextCall(type, value));
    }


    /// <summary>
    /// Decides when the arrow appears for the current step: Touch_Arrow shows it at once, DeadMon
    /// shows it only when the kill count equals the value exactly (a count of 3 with value 3 shows
    /// it, a count of 4 does not), and WaitForSec shows it after that many seconds. Other types do
    /// nothing.
    /// </summary>
    private IEnumerator co_checkNextCall(TT_nextCallType type, int value)
    {
        GameUtils.GameDebug.Log(type + ":" + value);
        switch (type)
        {
            case TT_nextCallType.Touch_Arrow:
                checkArrow();
                break;

            case TT_nextCallType.DeadMon:
                if (next_deadCount == value)
                {
                    checkArrow();
                }
                break;
            case TT_nextCallType.WaitForSec:
                yield return new WaitForSeconds(value);
                checkArrow();
                break;
        }
    }

    /// <summary>
    /// In a dungeon, time is frozen before the dialog appears. A new TypewriterEffect_EXT component
    /// is added on each call to animate the text.
    /// </summary>
    private void ShowDialog()
    {
        if (currentTutoType == TutorialType.intoDungeon)
        {
            StopTime(true);
        }

        dialogLabel.text = currentTutorialData.message;
        dialogLabel.gameObject.AddComponent<TypewriterEffect_EXT>().enabled =true;

        setActiveTarget(DialogPopup, true);
        setActiveTarget(darkPanel, true);
    }

    /// <summary>
    /// In a dungeon, notices leave time running. The arrow is placed before the popup is enabled
    /// because checkArrow hides every popup, including this one.
    /// </summary>
    private void showNotify()
    {
        GameUtils.GameDebug.Log("Show notify");

        if (currentTutoType == TutorialType.intoDungeon)
        {
            StopTime(false);
        }

        notiLabel.GetComponent<UILabel>().text = currentTutorialData.message;

        checkArrow();

        setActiveTarget(NotiPopup, true);
        setActiveTarget(darkPanel, false);
    }

    /// <summary>
    /// Fills the talk label, sets both speaker sprites, and shifts the label to x -540 when there
    /// is no left speaker, or to -254 to make room for one.
    /// </summary>
    private void showTalk()
    {
        talkLabel.text = currentTutorialData.message;
        talkLabel.gameObject.AddComponent<TypewriterEffect_EXT>().enabled = true;

        setTalkSprite(currentTutorialData.spLeftName, spChar0, spChar0_inner);
        setTalkSprite(currentTutorialData.spRightName, spChar1, spChar1_inner);


        var pos = talkLabel.transform.localPosition;
        if (string.IsNullOrEmpty(currentTutorialData.spLeftName))
        {
            pos.x = -540;
        }
        else
        {
            pos.x = -254;
        }
        talkLabel.transform.localPosition = pos;


        setActiveTarget(TalkPopup, true);
        setActiveTarget(darkPanel, true);

        // Dungeon time stops only after the talk popup is active.
        if (currentTutoType == TutorialType.intoDungeon)
        {
            StopTime(true);
        }
    }

    /// <summary>
    /// Offset of the inner sprite for each base character sprite. x is used directly, and y is
    /// measured down from the base sprite's top edge (height minus y).
    /// </summary>
    static readonly Dictionary<string, Vector2> posdic = new Dictionary<string, Vector2>
    {
        {"Li_Attendant",new Vector2(94f,65)},
        {"Li_emp",new Vector2(56f,68f)},
        {"Li_halmuni",new Vector2(86f,89f)},
        {"Li_Hunter",new Vector2(112f,62f)},
        {"Li_Magic",new Vector2(105f,57f)},
        {"Li_Majok",new Vector2(81f,157f)},
        {"Li_servio",new Vector2(76f,62f)},
        {"Li_sesillia",new Vector2(54f,66f)},
        {"Li_Sword",new Vector2(76f,76f)},
    };

    /// <summary>
    /// An empty name hides the slot. A name containing '-' uses the part before the first '-' as
    /// the base sprite and the full name as the inner sprite. For example, "Li_Sword-2" uses base
    /// "Li_Sword" with offset (76, 76); if the base sprite is 300 pixels high, the inner sprite
    /// sits at (76, 224).
    /// </summary>
    private void setTalkSprite(string spName, UISprite refSprite, UISprite refInnerSprite)
    {
        if (spName == string.Empty)
        {
            refSprite.gameObject.SetActive(false);
        }
        else
        {
            refSprite.gameObject.SetActive(true);

            var txt = spName.Split(new char[] { '-' });
            if (txt.Length > 1)
            {
                var leftsp = txt[0];
                // The dictionary indexer throws KeyNotFoundException for a base name missing from
                // posdic, so every composite sprite name needs an entry there.
                var leftInnerPos = posdic[leftsp];

                refSprite.spriteName = leftsp;
                refSprite.MakePixelPerfect();


                if (refInnerSprite)
                {
                    refInnerSprite.spriteName = spName;
                    refInnerSprite.MakePixelPerfect();
                    refInnerSprite.transform.localPosition = new Vector2(leftInnerPos.x, refSprite.height - leftInnerPos.y);
                }
            }
            else
            {
                refSprite.spriteName = spName;
                refSprite.MakePixelPerfect();

                if (refInnerSprite)
                {
                    // Names without '-' have no inner part, so the inner sprite is blanked.
                    refInnerSprite.spriteName = string.Empty;
                }
            }
        }
    }

    /// <summary>
    /// Places and shows the pointing arrow. The position comes first from the step's point string,
    /// else from the step's button, else the step advances when it has no forced action. A forced
    /// action can then replace the position with a found target, or advance or exit without showing
    /// the arrow.
    /// </summary>
    private void checkArrow()
    {
        GameUtils.GameDebug.Log("checkArrow:" + currentTutoUID);
        Vector3 pos = Vector3.zero;
        Vector3 scale = Vector3.one;
        // Without a point string the arrow is rotated by 1 degree about z and the circle keeps
        // unit scale.
        float ang = 1;
        if (!string.IsNullOrEmpty(currentTutorialData.point))
        {
            arrowPoint targetValue = new arrowPoint(currentTutorialData.point);
            pos = targetValue.p;
            scale.x = targetValue.xscale;
            scale.y = targetValue.yscale;
            ang = targetValue.zangle;
        }
        else if (currentTutorialData.btnIdx != 0 && excuteButtonList.Length > currentTutorialData.btnIdx)
        {
            if (excuteButtonList[currentTutorialData.btnIdx] == null)
            {
                Debug.LogError("튜토리얼 버튼이 null입니다:" + currentTutorialData.btnIdx);
            }
            pos = excuteButtonList[currentTutorialData.btnIdx].transform.position;
            // Placing the arrow at the button's world position and reading localPosition back
            // gives the button's position in the arrow parent's space, which is assigned again at
            // the end.
            btnArrow.transform.position = pos;
            pos = btnArrow.transform.localPosition;
            Debug.Log("btnPos:" + pos, excuteButtonList[currentTutorialData.btnIdx]);
        }
        else if (currentTutorialData.forceActType == TT_ForceActType.empty)
        {
            Next();
            return;
        }


        switch (currentTutorialData.forceActType)
        {
            case TT_ForceActType.dungeon_findMon:

                // Targets the first monster in the tag search whose creature is alive. Its
                // position goes through the main camera's viewport into the UI camera, so the
                // arrow lands over it on screen.
                GameObject[] mons = GameObject.FindGameObjectsWithTag("Monster");
                foreach (GameObject target in mons)
                {
                    if (target != null)
                    {
                        CreatureDun mon = target.GetComponent<CreatureDun>();
                        if (mon != null && mon.DEAD == false)
                        {
                            pos = Camera.main.WorldToViewportPoint(target.transform.position);
                            pos = MainUICamera.ViewportToWorldPoint(pos);
                            btnArrow.transform.position = pos;
                            pos = btnArrow.transform.localPosition;
                            // The arrow is raised 15 units above the monster's projected position.
                            pos.y += 15f;
                            break;
                        }
                    }
                }
                break;
            case TT_ForceActType.Lobby_findPet:
                if (UpdateCreatureInven._UpdateCreatureInven != null)
                {
                    forceTarget = UpdateCreatureInven._UpdateCreatureInven.getSlot(currentTutorialData.forceActValue);
                    if (forceTarget != null)
                    {
                        // UI targets pass through the UI camera's viewport and back to world
                        // space, then get the same world-to-local conversion as buttons.
                        pos = MainUICamera.WorldToViewportPoint(forceTarget.transform.position);
                        pos = MainUICamera.ViewportToWorldPoint(pos);
                        btnArrow.transform.position = pos;
                        pos = btnArrow.transform.localPosition;
                    }
                }
                break;

            case TT_ForceActType.Lobby_findTeamChar:
                if (UpdateDeckModel._UpdateDeckModel != null)
                {
                    forceTarget = UpdateDeckModel._UpdateDeckModel.getCharSlot();
                    if (forceTarget != null)
                    {
                        pos = MainUICamera.WorldToViewportPoint(forceTarget.transform.position);
                        pos = MainUICamera.ViewportToWorldPoint(pos);
                        btnArrow.transform.position = pos;
                        pos = btnArrow.transform.localPosition;
                    }
                }
                break;

            case TT_ForceActType.Lobby_findTeamPet:
                if (UpdateDeckModel._UpdateDeckModel != null)
                {
                    forceTarget = UpdateDeckModel._UpdateDeckModel.getCretureSlot(currentTutorialData.forceActValue);
                    if (forceTarget != null)
                    {
                        pos = MainUICamera.WorldToViewportPoint(forceTarget.transform.position);
                        pos = MainUICamera.ViewportToWorldPoint(pos);
                        btnArrow.transform.position = pos;
                        pos = btnArrow.transform.localPosition;
                    }
                }
                break;


            case TT_ForceActType.Lobby_findUpgradeItem:
                if (SetItemStrengthenMaterial._SetItem != null)
                {
                    forceTarget = SetItemStrengthenMaterial._SetItem.getSlot(currentTutorialData.forceActValue);
                    if (forceTarget != null)
                    {
                        pos = MainUICamera.WorldToViewportPoint(forceTarget.transform.position);
                        pos = MainUICamera.ViewportToWorldPoint(pos);
                        btnArrow.transform.position = pos;
                        pos = btnArrow.transform.localPosition;
                    }
                }
                break;
            case TT_ForceActType.Lobby_findUpgradePet:
                if (Singleton<ConditionCreature>.Instance != null)
                {
                    forceTarget = Singleton<ConditionCreature>.Instance.getSlot(currentTutorialData.forceActValue);
                    if (forceTarget != null)
                    {
                        pos = MainUICamera.WorldToViewportPoint(forceTarget.transform.position);
                        pos = MainUICamera.ViewportToWorldPoint(pos);
                        btnArrow.transform.position = pos;
                        pos = btnArrow.transform.localPosition;
                    }
                }
                break;
            case TT_ForceActType.Lobby_findMyCharUpgradeBtn:
                if (UIManager.UI.UI_CharManagerView != null)
                {
                    var findTr = UIManager.UI.UI_CharManagerView.findBtnForTutorial();
                    if (findTr != null)
                    {
                        forceTarget = findTr.gameObject;
                        pos = MainUICamera.WorldToViewportPoint(findTr.position);
                        pos = MainUICamera.ViewportToWorldPoint(pos);
                        btnArrow.transform.position = pos;
                        pos = btnArrow.transform.localPosition;
                    }
                }
                break;
            case TT_ForceActType.Lobby_findEquipItem:
                if (UIManager.UI.UI_ItemEquipInven != null)
                {
                    forceTarget = UIManager.UI.UI_ItemEquipInven.getSlot(currentTutorialData.forceActValue);
                    if (forceTarget != null)
                    {
                        pos = MainUICamera.WorldToViewportPoint(forceTarget.transform.position);
                        pos = MainUICamera.ViewportToWorldPoint(pos);
                        btnArrow.transform.position = pos;
                        pos = btnArrow.transform.localPosition;
                    }
                }
                break;
            // Dungeon-index mission steps show no arrow and advance at once.
            case TT_ForceActType.mission_dungeonIdx:
                Next();
                return;
            case TT_ForceActType.findMissionButton:
                forceTarget = MissionManager.Instance.findMissionButton(currentTutorialData.forceActValue);
                if (forceTarget != null)
                {
                    pos = MainUICamera.WorldToViewportPoint(forceTarget.transform.position);
                    pos = MainUICamera.ViewportToWorldPoint(pos);
                    btnArrow.transform.position = pos;
                    pos = btnArrow.transform.localPosition;
                }
                break;

            case TT_ForceActType.lobby_findMakeItemTarget:
                if (EventMakeItem._EventMakeItem != null)
                {
                    forceTarget = EventMakeItem._EventMakeItem.getMakeItemSlot(currentTutorialData.forceActValue);
                    if (forceTarget != null)
                    {
                        pos = MainUICamera.WorldToViewportPoint(forceTarget.transform.position);
                        pos = MainUICamera.ViewportToWorldPoint(pos);
                        btnArrow.transform.position = pos;
                        pos = btnArrow.transform.localPosition;
                    }
                }
                break;
            case TT_ForceActType.lobby_findMakeItemsource1:
            case TT_ForceActType.lobby_findMakeItemsource2:
            case TT_ForceActType.lobby_findMakeItemsource3:
                if (EventMakeItem._EventMakeItem != null)
                {
                    forceTarget = EventMakeItem._EventMakeItem.getSlot(currentTutorialData.forceActType, currentTutorialData.forceActValue);
                    if (forceTarget != null)
                    {
                        pos = MainUICamera.WorldToViewportPoint(forceTarget.transform.position);
                        pos = MainUICamera.ViewportToWorldPoint(pos);
                        btnArrow.transform.position = pos;
                        pos = btnArrow.transform.localPosition;
                    }
                }
                break;

            // Sets the equipment filter statically, applies it to the open inventory if there is
            // one, and advances without an arrow.
            case TT_ForceActType.Lobby_SelectEquipTab:
                UpdateItemInven._FILBUTTON = (Define.ItemKindIndex)currentTutorialData.forceActValue;
                if (UIManager.UI.UI_ItemEquipInven)
                {
                    UIManager.UI.UI_ItemEquipInven.ItemInFilter(currentTutorialData.forceActValue);
                }
                Next();
                return;
            // Starts the timed return to the village; no arrow is shown and the step is not
            // advanced here.
            case TT_ForceActType.dungeon_ForceExit:
                StartCoroutine(co_dungeon_ForceExit());
                return;
            default:

                forceTarget = null;
                break;
        }

        if (currentTutorialData.forceActType != TT_ForceActType.empty)
        {
            GameUtils.GameDebug.Log(currentTutorialData.forceActType + ":" + currentTutorialData.forceActValue);
            if (forceTarget != null)
            {
                GameUtils.GameDebug.Log("forceTarget:" + forceTarget.name, forceTarget);
            }
        }

        // Every popup is hidden, touches are blocked, and the arrow shows at the computed local
        // position. The rotation is reset before rotating by ang so angles do not accumulate
        // between steps.
        setActiveTarget(DialogPopup, false);
        setActiveTarget(TalkPopup, false);
        setActiveTarget(NotiPopup, false);
        setActiveTarget(darkPanel, false);
        setActiveTarget(transparentPanel, true);
        setActiveTarget(btnArrow, true);
        Debug.Log("pos:" + pos + "," + pos * (2 - SetScaling.current_scale) + "," + pos * SetScaling.current_scale, btnArrow);
        btnArrow.transform.localPosition = pos;
        btnArrow.transform.rotation = Quaternion.identity;
        btnArrow.transform.Rotate(Vector3.forward * ang);
        btnArrow.transform.Find("wrap_circle").localScale = scale;
    }

    /// <summary>
    /// Sends combo skill data, then waits 4 seconds, fades to white over 0.5 seconds with a
    /// 0.5-second hold, waits 1 second, loads the village and removes the fade at once, about 5
    /// seconds in all.
    /// </summary>
    private IEnumerator co_dungeon_ForceExit()
    {
        Debug.Log("co_dungeon_ForceExit");

        Singleton<WorldData>.Instance.m_playerData.m_comboSkillData.SendServer();

        yield return new WaitForSeconds(4);

        Fader.Instance.SetColor(Color.white).FadeIn(0.5f).Pause(0.5f);
        yield return new WaitForSeconds(1);

        DungeonGlobal.D_GLOBAL.GoVillage();
        Fader.Instance.FadeOut(0);
    }

    /// <summary>
    /// Handles a tap on the arrow. In a dungeon it resumes time and may move the player. For
    /// button-executing steps it sends the step's message to the button or the found target, and
    /// then advances.
    /// </summary>
    public void onClickArrow()
    {
        GameUtils.GameDebug.Log(currentTutoUID + ".onClickArrow : " + currentTutorialData.btnIdx);
        if (currentTutoType == TutorialType.intoDungeon)
        {
            StopTime(false);

            if (currentTutorialData.forceActType == TT_ForceActType.dungeon_findMovePoint)
            {
                forceMoveToTarget();
            }
        }

        if (currentTutorialData.isButtonExecute)
        {
            // The default receiver comes from excuteButtonList. A target found by checkArrow
            // replaces it, so a slot, monster or mission button receives the message instead.
            UIButtonMessage btnMsg = excuteButtonList[currentTutorialData.btnIdx];
            if (forceTarget != null)
            {
                switch (currentTutorialData.forceActType)
                {
                    case TT_ForceActType.lobby_findMakeItemsource1:
                    case TT_ForceActType.lobby_findMakeItemsource2:
                    case TT_ForceActType.lobby_findMakeItemsource3:
                        // Make-item source slots are toggled on before their message is sent.
                        forceTarget.GetComponent<UIToggle>().value = true;
                        break;
                }
                GameUtils.GameDebug.Log(forceTarget, forceTarget);
                btnMsg = forceTarget.GetComponent<UIButtonMessage>(); //타겟을 몬스터나 슬롯들을 찾아서 타겟으로.
                forceTarget = null;
            }


            if (btnMsg != null && !string.IsNullOrEmpty(btnMsg.functionName))
            {
                // A button message with no target is sent to the button's own object.
                if (btnMsg.target == null)
                {
                    btnMsg.target = btnMsg.gameObject;
                }
                // An inactive receiver stops the tap without calling Next, so the step and its
                // arrow stay until a later tap succeeds.
                if (btnMsg.target.activeInHierarchy)
                {
                    btnMsg.target.SendMessage(btnMsg.functionName, btnMsg.gameObject, SendMessageOptions.DontRequireReceiver);
                }
                else
                {
                    GameUtils.GameDebug.Log("활성화 안됨!!!!!");
                    return;
                }
            }
        }
        Next();
    }

    /// <summary>
    /// Looks up the scene object "targetDest_" plus forceActValue, sets the player's position to
    /// it, then puts the player in the run state toward that same point.
    /// </summary>
    private void forceMoveToTarget()
    {
        GameObject destObj = GameObject.Find("targetDest_" + currentTutorialData.forceActValue);

        if (destObj != null)
        {
            Transform dest = destObj.transform;
            Player p = DungeonGlobal.P_CTR;
            p.pos = dest.position;
            p.setSTATE_RUN();
            p.setDestination(dest.position);
        }
        else
        {
            GameUtils.GameDebug.Log("forceMoveToTarget error : not found gameobject:" + currentTutorialData.serial);
        }
    }

    /// <summary>
    /// A tap while the typewriter effect is running disables it; a tap after the text is complete
    /// brings up the arrow.
    /// </summary>
    private void skipText()
    {
        if (TypewriterEffect_EXT.instance!=null && TypewriterEffect_EXT.isShow)
        {
            TypewriterEffect_EXT.instance.enabled = false;
        }
        else
        {
            checkArrow();
        }
    }

    /// <summary>
    /// Accepts null and calls SetActive only when the state differs. Because it compares
    /// activeInHierarchy, a request to hide an object under an inactive parent leaves the object's
    /// own active flag unchanged.
    /// </summary>
    private void setActiveTarget(GameObject target, bool b)
    {
        if (target != null)
        {
            if (target.activeInHierarchy != b)
                target.SetActive(b);
        }
    }

    /// <summary>
    /// Reports a finished tutorial group to the server and collects up to three rewards from the
    /// reply. saveWaitCount is incremented before the request and decremented after it, whatever
    /// the outcome.
    /// </summary>
    private IEnumerator save(uint uid)
    {
        if (isSaved == false)
        {
            isSaved = true;
        }

        saveWaitCount++;
        // The ID counts as cleared locally before the server replies, so later checks skip it
        // while the request is pending and even if it fails.
        clearedIndexList.Add(uid);

        GameUtils.GameDebug.Log("into Save : " + currentTutoUID);

        GameUtils.GameDebug.Log("save : " + uid);
        ResponseData r = new ResponseData();
        WWWForm form = new WWWForm();
        form.AddField("tutorial_index", uid.ToString());
        yield return StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.QUEST_TUTORIALCOMPLETE, r, form, false));
        if (r.isOK == true)
        {
            GameUtils.GameDebug.Log("sucess");
            if (r.responseCode == 100)
            {
                var info = r.node;
                if (info != null)
                {
                    var arr = info.AsArray;
                    // Reward fields are read by suffixes 1 to 3, and all three entries are always
                    // added; entries whose kind is 0 are hidden later by showReward.
                    for (int i = 1; i <= 3; i++)
                    {
                        var rD = new trData();
                        rD.Type = info["reward" + i + "_kind"].AsInt;
                        rD.idx = info["reward" + i + "_index"].AsInt;
                        rD.Amount = info["reward" + i + "_amount"].AsInt;
                        rD.DataIndex = info["reward" + i + "_DataIndex"].AsInt;

                        currentRewardDataList.Add(rD);
                    }
                }
                GameUtils.GameDebug.Log("currentRewardDataList:" + currentRewardDataList.Count);
            }
            else if (r.responseCode == 8625)
            {
                //이미 클리어 되어있음... 보상은 없음. 그냥 넘어감.
            }
        }
        // Reached whether or not the request succeeded, so co_clearTutorial never waits on a
        // failed save.
        saveWaitCount--;
    }

    private void clearTutorial()
    {
        StartCoroutine(co_clearTutorial());
    }


    /// <summary>
    /// Ends the current group. It hides the overlay, waits for pending saves, records unsaved
    /// groups, and then hands over to rewards, a scene change, the next group or a level-up check.
    /// </summary>
    private IEnumerator co_clearTutorial()
    {
        GameUtils.GameDebug.Log("into Clear");

        setActiveTarget(DialogPopup, false);
        setActiveTarget(NotiPopup, false);
        setActiveTarget(TalkPopup, false);
        setActiveTarget(darkPanel, false);
        setActiveTarget(transparentPanel, false);
        setActiveTarget(btnArrow, false);
        btnSkip.SetActive(false);
        spChar0.spriteName = string.Empty;
        if (spChar0_inner)
            spChar0_inner.spriteName = string.Empty;

        spChar1.spriteName = string.Empty;
        if (spChar1_inner)
            spChar1_inner.spriteName = string.Empty;

        // Polls every 0.2 seconds until all saves have returned, so currentRewardDataList is
        // complete before it is checked.
        while (saveWaitCount > 0)
        {
            yield return new WaitForSeconds(0.2f);
        }

        isShowingTutorial = false;
        uint uid = makeUID(currentTutoType, currentTutoCategory, currentTutoGroup);
        // A group with no saving step goes on the wait list to be saved later; a saved group means
        // earlier waiting IDs were flushed, so the list is emptied.
        if (isSaved == false)
        {
            if (list_SaveWaitUID.Contains(uid) == false)
            {
                list_SaveWaitUID.Add(uid);
            }
        }
        else
        {
            list_SaveWaitUID.Clear();
        }
        isSaved = false;

        // When rewards arrived the flow stops here; closing the reward panel through onClickReward
        // resumes with the next group.
        if (currentTutoType != TutorialType.intoDungeon)
        {
            if (currentRewardDataList.Count != 0)
            {
                checkReward(currentTutoCategory, currentTutoType);
                yield break;
            }
        }


        GameUtils.GameDebug.Log("currentTutoType : " + currentTutoType);
        // Dungeon tutorials only resume time, and send the player to the village when the category
        // is the tutorial map; no next group is searched.
        if (currentTutoType == TutorialType.intoDungeon) //던전 튜토인 경우 
        {
            StopTime(false);
            if (currentTutoCategory == CTutorialDungeonDefine.MAP_ID)
            {
                gotoVillage();
            }
            yield break;
        }
        else if (currentTutoType == TutorialType.beforeDungeon)
        {
            // beforeDungeon starts the dungeon load but still goes on to look for a following
            // group.
            gotoDungeon();
        }


        // The type is kept before findNextGroup, because a failed search resets currentTutoType to
        // empty.
        TutorialType tempType = currentTutoType;
        if (findNextGroup() == false)
        {
            setActiveTarget(Window, false);
            checkTalkMode();
            if (checkExitableDungeon(currentTutoCategory) == false)
            {
                if (DungeonGlobal.D_GLOBAL != null)
                {
                    DungeonGlobal.D_GLOBAL.controlTutorialMode();
                }
            }

            if (tempType == TutorialType.lobby)
            {
                instance.checkTutorial((uint)Singleton<WorldData>.Instance.m_playerData.VillageLevel, TutorialType.levelUp);
            }
        }
    }

    /// <summary>
    /// Sends the loading scene to the dungeon target, then loads it either from a downloaded asset
    /// bundle at the patch URL or from the build.
    /// </summary>
    private void gotoDungeon()
    {
        EnterLoadPage.Loading_Number = Define.Loading_Scene.Loading_Dungeon_Scene;

        if (DunCallSample._VerCDN)
        {
            var aurl = string.Format("{0}/{1}", ServerInfoManager.Instance.PatchMapURL, "loading.asset");
            StartCoroutine(AssetbundleManager.downloadAssetBundle(aurl, "Loading"));
        }
        else
        {
            Application.LoadLevelAsync("Loading");
        }


    }

    private void gotoVillage()
    {
        StartCoroutine(co_dungeon_ForceExit());
    }

    /// <summary>
    /// Moves to the next group of the same type and category and shows its first step (serial 0) if
    /// the table has it. Otherwise it resets all current tutorial state and returns false.
    /// </summary>
    private bool findNextGroup()
    {
        currentTutoGroup++;
        currentTutoUID = NewTutorialManger.makeUID(currentTutoType, currentTutoCategory, currentTutoGroup);


        if (Singleton<XMLSingleton>.Instance.dic_NewTutorial.TryGetValue(
                currentTutoUID,
                out currentTutorialData))
        {
            GameUtils.GameDebug.Log("Found next Group!!");

            Debug.Log("Show!:" + isSkipAbleTutorialType(currentTutoType));
            btnSkip.SetActive(isSkipAbleTutorialType(currentTutoType));
            isSkip = false;
            btnSkipEffect.SetActive(isSkip);
            show();
            return true;
        }

        GameUtils.GameDebug.Log("findNextGroup ? false : " + currentTutoUID);
        currentTutoType = TutorialType.empty;
        currentTutoCategory = 0;
        currentTutoGroup = 0;
        currentTutoUID = 0;
        currentTutorialData = null;

        checkTalkMode();

        return false;
    }
    #endregion


    #region Clear / Save

    /// <summary>
    /// Starts the cleared-list request only while the list has not yet arrived and an instance
    /// exists.
    /// </summary>
    public static void getClearedTutorialList()
    {
        if (isWaitReciveList && instance)
        {
            instance.StartCoroutine(instance.co_GetClearedTutorialList());
        }
    }

    /// <summary>
    /// Fills clearedIndexList from the server's SaveIndex values and releases co_checkTutorial by
    /// clearing isWaitReciveList. Any other result leaves the flag set, so queued checks keep
    /// waiting.
    /// </summary>
    public IEnumerator co_GetClearedTutorialList()
    {
        GameUtils.GameDebug.Log("튜토리얼 깬 리스트 받아오기");
        WWWForm form = new WWWForm();
        ResponseData r = new ResponseData();
        yield return StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.QUEST_SEARCHTUTORIAL, r, null, false));
        if (r.isOK)
        {
            if (r.responseCode == 100)
            {
                var info = r.node;

                uint clearIdx = 0;
                if (info.Count > 0)
                {
                    for (var i = 0; i < info.Count; i++)
                    {
                        var idx = (uint)info[i]["SaveIndex"].AsLong;
                        // A saved index of 1 switches on the global skip.
                        if (idx == 1)
                        {
                            FORCED_SKIP_TUTORIAL = true;
                        }
                        clearedIndexList.Add(idx);
                        clearIdx = idx;
                    }
                }

                isWaitReciveList = false;
            }
        }
    }

    /// <summary>
    /// With no rewards the tutorial check for the given category and type is queued; otherwise the
    /// reward panel is shown.
    /// </summary>
    public static void checkReward(uint _category = 0, TutorialType type = TutorialType.lobby)
    {
        GameUtils.GameDebug.Log("보상이 검색됨.");
        if (currentRewardDataList.Count == 0)
        {
            GameUtils.GameDebug.Log("보상이 없음");
            instance.StartCoroutine(co_checkTutorial(_category, type));
        }
        else
        {
            GameUtils.GameDebug.Log("보상이 있음");
            GameUtils.GameDebug.Log(string.Format("category:{0}, type:{1}", _category, type));
            instance.showReward();
        }
    }

    /// <summary>
    /// Fills panels rewardItem0 to rewardItem2 from the reward list, hiding kind 0 and showing an
    /// item slot for kind 1 or a pet icon with rank for kind 2. It updates owned counts, centres
    /// the panels and starts the pet reveal chain.
    /// </summary>
    void showReward()
    {
        int petCnt = 0;

        setActiveTarget(transparentPanel, true);
        for (var i = 0; i < currentRewardDataList.Count; i++)
        {
            var panel = RewardPanel.transform.FindChild("rewardItem" + i);

            if (panel)
            {
                trData RD = currentRewardDataList[i];
                string label = string.Empty;
                switch (RD.Type)
                {
                    case 0:
                        panel.gameObject.SetActive(false);
                        break;
                    case 1: //아이템
                        // Both item and pet rewards raise petCnt, so it counts every shown reward
                        // and drives the layout below.
                        petCnt++;
                        ItemData itemData = Singleton<XMLSingleton>.Instance.FindItemList(RD.idx);
                        if (itemData != null)
                        {
                            panel.FindChild("Slot").GetComponent<EventSlot>().setSlotData(itemData, RD.Amount, 0, 1, true);
                            panel.FindChild("Slot").gameObject.SetActive(true);
                            panel.FindChild("icon_p").gameObject.SetActive(false);
                            panel.FindChild("icon_p/rank").gameObject.SetActive(false);
                            EventMainUI.UpdateItemCount(RD.DataIndex, RD.idx, 0, 0, RD.Amount);
                            label = itemData.name + " " + RD.Amount;

                            panel.gameObject.SetActive(true);
                        }
                        break;
                    case 2: //펫
                        petCnt++;
                        PetData data = Singleton<XMLSingleton>.Instance.FindPetList((short)RD.idx);
                        if (data != null)
                        {
                            panel.FindChild("icon_p").GetComponent<UISprite>().spriteName = data.Cre_Icon;
                            panel.FindChild("icon_p").gameObject.SetActive(true);
                            panel.FindChild("Slot").gameObject.SetActive(false);
                            panel.FindChild("icon_p/rank").gameObject.SetActive(true);
                            panel.FindChild("icon_p/rank").GetComponent<UISprite>().spriteName = UIManager.CreatureRank(data.Cre_Value);
                            panel.FindChild("icon_p/rank").GetComponent<UISprite>().MakePixelPerfect();

                            EventMainUI.UpdateItemCount(0, 0, RD.DataIndex, RD.idx, 1);
                            label = data.Cre_Name;

                            panel.gameObject.SetActive(true);
                        }

                        break;
                }

                panel.FindChild("label").GetComponent<UILabel>().text = label;
            }
        }

        // Positions go by panel index, the first petCnt panels: two rewards sit at x -106 and 73,
        // three at -200, -20 and 160, 180 units apart.
        switch (petCnt)
        {
            case 1:
                RewardPanel.transform.FindChild("rewardItem" + 0).localPosition = new Vector3(-23, 20, 0);
                break;
            case 2:
                RewardPanel.transform.FindChild("rewardItem" + 0).localPosition = new Vector3(-106, 20, 0);
                RewardPanel.transform.FindChild("rewardItem" + 1).localPosition = new Vector3(73, 20, 0);
                break;
            case 3:
                RewardPanel.transform.FindChild("rewardItem" + 0).localPosition = new Vector3(-200, 20, 0);
                RewardPanel.transform.FindChild("rewardItem" + 1).localPosition = new Vector3(-20, 20, 0);
                RewardPanel.transform.FindChild("rewardItem" + 2).localPosition = new Vector3(160, 20, 0);
                break;
        }

        RewardPanel.SetActive(true);

        showPetReward();
    }

    /// <summary>
    /// Called once for each reward index. Pet rewards play the gacha view with this method as its
    /// callback, and other kinds recurse at once. For rewards item, pet, none: index 0 recurses,
    /// index 1 waits for the view, index 2 recurses, and index 3 ends the chain.
    /// </summary>
    private void showPetReward()
    {
        NextPetReward++;
        if (currentRewardDataList.Count > NextPetReward)
        {
            GameUtils.GameDebug.Log("showNextPetReward : " + NextPetReward + "," + currentRewardDataList[NextPetReward].Type + "," + currentRewardDataList[NextPetReward].idx + "," + currentRewardDataList[NextPetReward].uid + "," + currentRewardDataList[NextPetReward].Amount);

            if (currentRewardDataList[NextPetReward].Type == 2)
            {
                var pet_idx = (short)currentRewardDataList[NextPetReward].idx;
                StartCoroutine(UIManager.UI.UI_PetGachaInfoView.ShowPetGacha(pet_idx, showPetReward));
            }
            else
            {
                showPetReward();
            }
        }
        else
        {
            // After the last reward, an open shop reloads its gacha list and free gacha state
            // unless the block panel is up, and the overlay window is shown again.
            if (!BlockPannel.instance.panel.gameObject.activeSelf)
            {
                if (EventStore._EventStore.SHOP.activeSelf == true)
                {
                    StartCoroutine(EventStore._EventStore.LoadItemAPI(WORLD_DEFINE.STORE_TYPE.GACHA));
                    StartCoroutine(EventMainUI.em.checkFreeGachaAble());
                }
            }
            instance.SetActiveWindow(true);
        }
    }

    public void SetActiveWindow(bool b)
    {
        Window.SetActive(b);
    }

    /// <summary>
    /// Closing the reward panel resets the reward sequence and continues with the next group of the
    /// same tutorial, or hides the window when there is none.
    /// </summary>
    private void onClickReward()
    {
        setActiveTarget(transparentPanel, false);
        NextPetReward = -1;
        currentRewardDataList.Clear();
        RewardPanel.SetActive(false);
        if (findNextGroup() == false)
        {
            //해당 카테고리의 마지막 튜토리얼이었으므로 Window를 닫아준다.
            setActiveTarget(Window, false);
        }
    }
    #endregion

    /*
     * 디비 인덱스를 만든다. 
     * 
     */
    public static uint makeUID(TutorialType t = 0, uint cate = 0, uint group = 0, uint serial = 0)
    {
        // Packs the ID as category in bits 16 and up, group in bits 8 to 15, and type plus serial
        // added in the low byte. For example, type 2, category 3, group 1, serial 0 gives 2 +
        // 196608 + 256 = 196866.
        return (uint)((int)t + (cate << 16) + (group << 8) + serial);
    }

    /// <summary>
    /// Prepares the fixed loadout for the first tutorial dungeon: the player's current job at level
    /// 1 with set stats, three preset pets, and a generated friend helper.
    /// </summary>
    public static void initForFirstTutorial()
    {
        if (FORCED_SKIP_TUTODUNGEON)
        {
            Debug.LogError("튜토 던전 스킵 상태인데 던전 정보 셋팅 함수가 호출됨!");
        }

        Global.DungeonIndex = 0; // 던전 입장중이 아님을 알림...
        var charJobData = Singleton<WorldData>.Instance.m_playerData.m_charData.GetCurJobData();
        var xmlJobData = charJobData.GetXmlData();
        if (xmlJobData == null)
        {
            Debug.LogError("해당 직업 찾을 수 없음:" + charJobData.JobIndex + "," + charJobData.Grade);
            return;
        }
        DungeonInCharacter.Job = xmlJobData.index;
        DungeonInCharacter.Level = 1;
        DungeonInCharacter.Pos = 3;

        DungeonInCharacter.EquipArmor = 0;
        DungeonInCharacter.EquipWeapon = 0;
        DungeonInCharacter.StrengthenArmor = 0;
        DungeonInCharacter.StrengthenWeapon = 0;

        DungeonInCharacter.SK_P_Stren = 0;
        DungeonInCharacter.SK1_Stren = 0;
        DungeonInCharacter.SK2_Stren = 0;

        DungeonInCharacter.Total_CRI = xmlJobData.cri;
        DungeonInCharacter.Total_DEF = 10;
        DungeonInCharacter.Total_AGI = xmlJobData.agi;
        DungeonInCharacter.Total_ACC = xmlJobData.acc;
        DungeonInCharacter.Total_HP = 5000;
        DungeonInCharacter.Total_minATK = xmlJobData.JT_MINATK;
        DungeonInCharacter.Total_maxATK = xmlJobData.JT_MAXATK;
        DungeonInCharacter.Total_MP = 1000;
        // Preset pets fill battle positions FIRST, SECOND and FOURTH; THIRD is left as it was.
        PetItem item = new PetItem();
        item.DBIndex = 3;
        item.TableIndex = 138;
        item.Level = 20;
        item.GetSkill(WORLD_DEFINE.SKILL_TYPE.SKILL1).Strengthen = 0;
        item.GetSkill(WORLD_DEFINE.SKILL_TYPE.SKILL2).Strengthen = 0;
        item.GetSkill(WORLD_DEFINE.SKILL_TYPE.PASSIVE).Strengthen = 0;
        item.minATK = 100;
        item.maxATK = 100;
        item.DEF = 7;
        item.HP = 3000;
        item.MP = 1000;
        item.ACC = 100;
        item.AGI = 30;
        item.CRI = 100;
        DungeonGlobal.setPetItem(BATTLE_POSITION.FIRST, item);

        item = new PetItem();
        item.DBIndex = 1;
        item.TableIndex = 227;
        item.Level = 20;
        item.GetSkill(WORLD_DEFINE.SKILL_TYPE.SKILL1).Strengthen = 0;
        item.GetSkill(WORLD_DEFINE.SKILL_TYPE.SKILL2).Strengthen = 0;
        item.GetSkill(WORLD_DEFINE.SKILL_TYPE.PASSIVE).Strengthen = 0;
        item.minATK = 100;
        item.maxATK = 100;
        item.DEF = 10;
        item.HP = 5000;
        item.MP = 1000;
        item.ACC = 100;
        item.AGI = 100;
        item.CRI = 100;
        DungeonGlobal.setPetItem(BATTLE_POSITION.SECOND, item);

        item = new PetItem();
        item.DBIndex = 2;
        item.TableIndex = 267;
        item.Level = 20;
        item.GetSkill(WORLD_DEFINE.SKILL_TYPE.SKILL1).Strengthen = 0;
        item.GetSkill(WORLD_DEFINE.SKILL_TYPE.SKILL2).Strengthen = 0;
        item.GetSkill(WORLD_DEFINE.SKILL_TYPE.PASSIVE).Strengthen = 0;
        item.minATK = 100;
        item.maxATK = 100;
        item.DEF = 10;
        item.HP = 5000;
        item.MP = 1000;
        item.ACC = 100;
        item.AGI = 100;
        item.CRI = 100;
        DungeonGlobal.setPetItem(BATTLE_POSITION.FOURTH, item);

        // When the player's job index is below 4, the player's own job is removed from warrior,
        // hunter and mage, and one of the two left is drawn; otherwise the helper's job stays 1.
        int opponentJob = 1;
        if (charJobData.JobIndex < 4)
        {
            List<Define.JobClass> jobList = new List<Define.JobClass>
            {
                Define.JobClass.Warr, Define.JobClass.Hunt, Define.JobClass.Mage
            };

            jobList.Remove((Define.JobClass)charJobData.JobIndex);
            // Random.Range with int bounds excludes the upper bound, so it yields index 0 or 1.
            opponentJob = (int)jobList[Random.Range(0, 2)];
        }

        SocialFriendData.SocialName = LanguageManager.Instance.GetTextValue("code.65");
        SocialFriendData.SocialJobVoc = opponentJob;
        SocialFriendData.JobGrade = 5;
        // This table ID is a fallback, replaced when FindJobData finds the helper's job and grade.
        SocialFriendData.SocialJobTblID = 7000 + (opponentJob - 1);
        SocialFriendData.SocialLevel = 30;
        SocialFriendData.UserCode = 0;
        JobData jobData = Singleton<XMLSingleton>.Instance.FindJobData(SocialFriendData.SocialJobVoc, SocialFriendData.JobGrade);
        if (jobData != null)
        {
            SocialFriendData.SocialJobTblID = jobData.index;
            SocialFriendData.SocialSkillNum = jobData.JT_SocialSkill;
        }
        else
        {
            SocialFriendData.SocialSkillNum = 0;
        }
    }


    /// <summary>
    /// Destroys whichever tutorial characters are currently loaded on the left and right.
    /// </summary>
    void destoryChar()
    {
        if (charLeft)
        {
            charLeft.destoryChar();
        }

        if (charRight)
        {
            charRight.destoryChar();
        }
    }


    /// <summary>
    /// Pausing sets the dungeon time scale to 0; resuming asks the dungeon to recompute its normal
    /// scale instead of assuming 1.
    /// </summary>
    void StopTime(bool isStop)
    {
        isStopTime = isStop;
        if (isStop)
        {
            DunBuTime.setTimeScale(0, true);
        }
        else
        {
            DungeonGlobal.updateTimeScale();
        }
    }

    /// <summary>
    /// Flips skip mode and advances once. With skipping on, each following show calls Next, so the
    /// rest of the group runs through without prompts.
    /// </summary>
    void OnClickSkipBtn()
    {
        Debug.Log("OnClickSkipBtn");
        isSkip = !isSkip;
        btnSkipEffect.SetActive(isSkip);
        Next();
    }

    /// <summary>
    /// Decides whether the skip button is offered. lobby and beforeDungeon need a category above 4,
    /// levelUp needs a group other than 0, both also need a non-empty message type, and all other
    /// types return false. A lobby step of category 5 with a dialog message, for example, is
    /// skippable.
    /// </summary>
    private bool isSkipAbleTutorialType(TutorialType type)
    {
        switch (type)
        {
            case TutorialType.lobby:
            case TutorialType.beforeDungeon:
                if (currentTutorialData.category <= 4)
                {
                    return false;
                }
                else if (currentTutorialData.messageType == TutorialMessageType.empty)
                {
                    return false;
                }
                break;

            case TutorialType.levelUp:
                if (currentTutorialData.group == 0)
                {
                    return false;
                }
                else if (currentTutorialData.messageType == TutorialMessageType.empty)
                {
                    return false;
                }
                break;
            default:
                return false;
        }
        return true;
    }

    /// <summary>
    /// Decides whether show bypasses the prompt. The first four lobby and beforeDungeon categories
    /// and levelUp group 0 are never bypassed; in every other case the result follows isSkip.
    /// </summary>
    private bool isSkipAbleMessageType()
    {
        switch (currentTutoType)
        {
            case TutorialType.lobby:
            case TutorialType.beforeDungeon:
                if (currentTutorialData.category <= 4)
                {
                    return false;
                }
                return isSkip;

            case TutorialType.levelUp:
                if (currentTutorialData.group == 0)
                {
                    return false;
                }
                return isSkip;
            default:
                return isSkip;
        }
    }
}
