/*
 * Keeps a stack of open UI windows in dicBS and switches cameras, layers, the shared back bar and
 * its title as windows are pushed and popped. SetdicBS pushes a window and hides the previous one.
 * The window's bool decides whether Camera_4 is on. RemoveDicBS pops the last entry and re-applies
 * whichever entry is then last, or restores the lobby view when none remain. OnClick_Back is
 * reached from the button or from Escape in Update; it first closes any higher-priority popup,
 * otherwise sends the last entry's message to its target, which pops it as ClosePanel does. Awake
 * must run before any static member is used, since it creates dicBS and resolves the cameras.
 */
using UnityEngine;
using System.Collections.Generic;

using System.Linq;

public class BackgroundManager : MonoBehaviour {
    /// <summary>
    /// Cameras are looked up by path in init. Camera_1 is switched off while a window is pushed and
    /// back on when the stack empties; Camera_4 follows the top entry's bool.
    /// </summary>
    public static GameObject Camera_0;
    public static GameObject Camera_1;
	public static GameObject Camera_2;
	public static GameObject Camera_3;
	public static GameObject Camera_4;
    public static GameObject Camera_5;
	/// <summary>
	/// Set in Awake and cleared in OnDestroy; the static methods reach BackUI and Title through it,
	/// so they throw NullReferenceException when no manager is alive.
	/// </summary>
	public static BackgroundManager instance;
	
    public static bool _ManagerTeam = false;
    public static bool _NormalDungeon = false;
    public static bool _BossDungeon = false;
	
	public GameObject BackUI;
	public UILabel DP;
	public UILabel GP;
	public UILabel EP;
	public UILabel LP;
	public UILabel Title;
	
	/// <summary>
	/// Set by SetdicBS so the next Update refreshes the currency labels once, then reset there.
	/// </summary>
	public static bool CHANGE = false;
	/// <summary>
	/// Each key describes one open window, and the value says whether Camera_4 is on while it is on
	/// top. The last enumerated entry is treated as the current window. Because UIInfo is a struct,
	/// the duplicate check compares every field, so the same panel with a different title counts as
	/// a new entry.
	/// </summary>
	public static Dictionary<UIInfo, bool> dicBS = null;
    public static bool m_ableBackButton;// true일 때 뒤로가기 막힘.

	private void init()
	{
		// GameObject.Find returns null for a missing path, so reading .gameObject then throws and
		// Awake stops before the later cameras are set.
		Camera_0 = GameObject.Find("UI Root (2D)/Camera_0").gameObject;
		Camera_1 = GameObject.Find("UI Root (2D)/Camera_1").gameObject;
		Camera_2 = GameObject.Find("UI Root (2D)/Camera_2").gameObject;
		Camera_3 = GameObject.Find("UI Root (2D)/Camera_3").gameObject;
		Camera_4 = GameObject.Find("UI Root (2D)/Camera_4").gameObject;
        Camera_5 = GameObject.Find("UI Root (2D)/Camera_5").gameObject;

        // 로비에서는 UI 캠은 사라져있어야 함.
        Camera_4.SetActive(false);
    }
	public void OnClick_Back()
	{
		//BlockPannel의 panel이 켜져 있거나 뒤로가기가 막혀 있거나 튜토리얼 중이면 동작하지 않음
		if(!BlockPannel.instance.panel.gameObject.activeSelf && !m_ableBackButton && !NewTutorialManger.isShowingTutorial)
		{
            //친구마을일때 누르면 내마을로 돌아간다.
            if(Global.MAIN.FriendVillageRoot != null && Global.MAIN.FriendVillageRoot.activeSelf)
            {
                FriendVillageManager.Instance.GoMyVillage();
                return;
            }
            //예외처리 : MsgBox은 최우선당위성이므로 컨트롤
            if (MsgBox.instance.box.activeSelf)
            {
                MsgBox.closePopup();
                return;
            }
            if (EventStore._EventStore.DailyCashMsgBox.activeSelf)
            {
                EventStore._EventStore.onClose();
                return;
            }
            if (EventQuest.instance.UI_QuestComplete.activeSelf)
            {
                EventQuest.instance.Exit();
                return;
            }

            // 광고 안내창 닫음
            if (UIManager.UI.UI_Advice.activeSelf)
            {
                UIManager.UI.UI_Advice.SetActive(false);
                return;
            }
            //아이템 강화 결과창 (이 창 닫아도 Back Button이 정상동작 하도록)
            if (UIManager.UI.UI_ItemStrengthenResult.activeSelf)
            {
                UIManager.UI.UI_ItemStrengthenResult.SetActive(false);
                return;
            }

            // Reached only when none of the popups above is open; each of those checks closes one
            // popup and returns, so one press closes at most one thing.
            GameUtils.GameDebug.Log("dicBS.Count : " + dicBS.Count);
            //뒤로가기 동작 개수가 0개일때, 즉 UI가 하나도 켜져있지 않다면 
            if (dicBS.Count == 0)
			{
                GameUtils.GameDebug.Log("게임을 종료할시간이다.");
                EventAppQuit.Instance.UI_AppQuit.SetActive(true);
            }
			else
			{
                GameUtils.GameDebug.Log("백버튼 작동");
                // 오퍼레이션에서 뒤로가기 버튼이 먹히지 않도록 강제리셋
                if (EventPetInven.ep.DunArrow.activeSelf == true)
				{
					UpdateDeckModel.DeckAble = false;
					EventPetInven.ep.DunArrow.SetActive(false);
				}

                GameUtils.GameDebug.Log("dicBS.Last().Key.m_functionName : " + dicBS.Last().Key.m_functionName);
                GameUtils.GameDebug.Log("dicBS.Last().Key.m_Target : " + dicBS.Last().Key.m_Target);
                // Nothing is popped here; the receiving method, for example ClosePanel, must call
                // RemoveDicBS itself. DontRequireReceiver makes a missing method a silent no-op.
                if (dicBS.Last().Key.m_Target != null)
                    dicBS.Last().Key.m_Target.SendMessage(dicBS.Last().Key.m_functionName, null, SendMessageOptions.DontRequireReceiver);
            }
		}
	}
	
	/// <summary>
	/// Closes every registered window at once and restores the cameras; unlike RemoveDicBS it does
	/// not call LoadPoPoMon.
	/// </summary>
	public static void clearDic()
	{
		foreach(var perEntry in dicBS)
		{
			NGUITools.SetActive(perEntry.Key.m_UIObject,false);
		}
		dicBS.Clear();
		
		BackgroundManager.instance.BackUI.SetActive(false);
		
		GameUtils.GameDebug.Log("4번 카메라 OFF");
		Camera_4.SetActive(false);
		GameUtils.GameDebug.Log("1번 카메라 ON");
		Camera_1.SetActive(true);
	}
	
	void Awake()
	{
		instance = this;
		dicBS = new Dictionary<UIInfo, bool>();
		init();
	}
	
	void Start()
	{
	}

    /// <summary>
    /// Pops the last entry without hiding its object; ClosePanel hides it first. Example: with
    /// entries A then B, it removes B, re-shows A, sets Camera_4 from A's bool and points Btn_Back
    /// at A's target.
    /// </summary>
    public static void RemoveDicBS()
    {
        if (BackgroundManager.dicBS.Count > 0)
        {
            BackgroundManager.dicBS.Remove(BackgroundManager.dicBS.Last().Key);
        }

        if (dicBS.Count == 0)
        {
        instance.BackUI.SetActive(false);
        Camera_4.SetActive(false);
        Camera_1.SetActive(true);

        // 뒤로가기 시 잘못 출력되는파멧 버튼
        EventMainUI.em.LoadPoPoMon();
        }
        else
        {
            // Background 출력이 true인 경우, false인 경우로 구분
            if (dicBS.Last().Value)
            {
                GameUtils.GameDebug.Log("4번 카메라 ON");
                Camera_4.SetActive(true);
            }
            else
            {
                GameUtils.GameDebug.Log("4번 카메라 OFF");
                Camera_4.SetActive(false);
            }

            dicBS.Last().Key.m_UIObject.SetActive(true);
            LayerManager.ChangeLayers(dicBS.Last().Key.m_UIObject, dicBS.Last().Key.m_UILayername);
            //Back 버튼이 호출할 클래스 또는 함수를 변경시켜줘야함.
            BackgroundManager.instance.BackUI.transform.FindChild("Btn_Back").GetComponent<UIButtonMessage>().target = dicBS.Last().Key.m_Target;
            BackgroundManager.instance.BackUI.transform.FindChild("Btn_Back").GetComponent<UIButtonMessage>().functionName = dicBS.Last().Key.m_functionName;
            BackgroundManager.instance.BackUI.SetActive(true);
            BackgroundManager.instance.Title.text = dicBS.Last().Key.m_UITitle;
        }
    }


    /// <summary>
    /// Pushes a window panel under a title; the back button hides it and pops it again.
    /// </summary>
    public static void SetdicBS(GameObject panel, string title)
    {
        // Passes showType false so BackUI stays hidden, and b_showModel false so Camera_4 turns
        // off; Escape still reaches ClosePanel on this manager through OnClick_Back.
        SetdicBS(new UIInfo(panel, Define.Define.layer_WINDOW, title, instance.gameObject, "ClosePanel", false), false);
    }

    /// <summary>
    /// Runs when OnClick_Back sends "ClosePanel"; it hides the current top before popping it, since
    /// RemoveDicBS only re-shows the next one.
    /// </summary>
    void ClosePanel()
    {
        dicBS.Last().Key.m_UIObject.SetActive(false);
        RemoveDicBS();
    }

    /// <summary>
    /// b_showModel becomes the entry's value and drives Camera_4, and b_beforeUI false leaves the
    /// previous window visible underneath. A UIInfo already in dicBS is ignored entirely.
    /// </summary>
    public static void SetdicBS(UIInfo _uiinfo, bool b_showModel, bool b_beforeUI = true)
    {
        if(!BackgroundManager.dicBS.ContainsKey(_uiinfo))
        {
            // 이벤트 창을 띄우기 전에 이전 UI 창을 처리한다.
            if (b_beforeUI && dicBS.Count > 0) 
            {
                dicBS.Last().Key.m_UIObject.SetActive(false);
            }

            BackgroundManager.dicBS.Add(_uiinfo, b_showModel);

            if (b_showModel)
            {
                Camera_4.SetActive(true);
            }
            else
            {
                Camera_4.SetActive(false);
            }

            // Camera_1 stays off until RemoveDicBS or clearDic empties the stack.
            Camera_1.SetActive(false);
            
                // 리스트에 추가된 UI Object를 활성화 한다
                // 해당 UI Object의 Layer를 변경한다
                dicBS.Last().Key.m_UIObject.SetActive(true);
                LayerManager.ChangeLayers(dicBS.Last().Key.m_UIObject, dicBS.Last().Key.m_UILayername);

                instance.Title.text = dicBS.Last().Key.m_UITitle;
                CHANGE = true;
                //창 출력 여부를 체크함

                if (dicBS.Last().Key.b_showBackground)
                {
                    BackgroundManager.instance.BackUI.transform.FindChild("Btn_Back").GetComponent<UIButtonMessage>().target = dicBS.Last().Key.m_Target;
                    BackgroundManager.instance.BackUI.transform.FindChild("Btn_Back").GetComponent<UIButtonMessage>().functionName = dicBS.Last().Key.m_functionName;
                    instance.BackUI.SetActive(true);
                }
                else
                {
                    instance.BackUI.SetActive(false);
                }
        }
    }

    /// <summary>
    /// Escape is handled on key release, so holding it triggers one back action; Home and Menu
    /// presses are checked but do nothing.
    /// </summary>
    void Update()
	{
        //BackGraumd와 PoPoMon은 한 세트이므로 PoPoMonManager에서 게임 커런시의 UI 업데이트를 하기 위해서 CHANGE-bool을 주고 처리한다.
        if (CHANGE)
        {
            CHANGE = false;
            PlayerData playerData = Singleton<WorldData>.Instance.m_playerData;
            this.DP.text = UtilLabel.GoodsLabel(playerData.Diamond);
            this.GP.text = UtilLabel.GoodsLabel(playerData.Gold);
            // Once energy reaches its maximum the recharge timer label is cleared and its
            // coroutine stopped; the non-empty check keeps later refreshes from stopping it again.
            if (playerData.Energy >= playerData.MaxEnergy && EventMainUI.em.EnergyTimeLabel.text != string.Empty)
            {
                EventMainUI.em.EnergyTimeLabel.text = string.Empty;
                StopCoroutine(EventMainUI.em.c);
            }
            this.EP.text = string.Format("{0}/{1}", UtilLabel.GoodsLabel(playerData.Energy), playerData.MaxEnergy);
            this.LP.text = string.Format("{0}/1500", UtilLabel.GoodsLabel(playerData.Heart));
        }

        // 뒤로가기 이벤트, 계속 갱신되어야 하므로 Update 안에 
        if (Input.GetKey(KeyCode.Home))
        {
        } else if(Input.GetKeyUp(KeyCode.Escape)){
            //ESC를 누를 시
            this.OnClick_Back();
        }else if(Input.GetKey(KeyCode.Menu))
        {
        }
    }
	
	void OnDestroy()
	{
		instance = null;
        // Static fields outlive the object, so dicBS is emptied and nulled here; any static call
        // after destruction throws until a new manager's Awake runs.
        dicBS.Clear();
		dicBS = null;
	}
}

/// <summary>
/// Describes one stacked window: the object and layer to show, the title, and the object and method
/// the back button messages. The defaults give no target and an empty method name, so OnClick_Back
/// sends nothing for such an entry.
/// </summary>
public struct UIInfo
{
	public GameObject m_UIObject;
	public string m_UILayername;
	public string m_UITitle;
	public GameObject m_Target;
	public string m_functionName;
    public bool b_showBackground;

    public UIInfo(GameObject uiObject, string uiLayerName, string uiTitle, GameObject Target = null, string functionName = "" ,bool showType = true)
	{
		m_UIObject = uiObject;
		m_UILayername = uiLayerName;
		m_UITitle = uiTitle;
		m_Target = Target;
		m_functionName = functionName;
        b_showBackground = showType;
    }
}
