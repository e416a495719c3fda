/*
 * Runs the options window around seven on/off settings kept in arrSettingData. At Start they are
 * loaded from the OPTION config line, or set to all true and saved when nothing is stored. They
 * are then pushed into the toggles and applied to globals and the sound manager through the
 * OnChange handlers. While the window is open those handlers change the globals; OnExit rebuilds
 * the array from the globals, not from the toggles, and saves it. The window also switches tabs,
 * language and server, opens help pages, logs out, sends a friend recommendation and runs a
 * two-step account removal request.
 */
using UnityEngine;
using SmartLocalization;
using System;
using System.Collections;
using GameUtils;
using IgaworksUnityAOS;

public class OptionManager : MonoBehaviour
{
    //===============================================================================================
    // Define
    //===============================================================================================
    public const int LOW_FRAME_VALUE = 30;
    public const int NOT_LIMIT_FRAME_VALUE = -1;


    //===============================================================================================
    // Ref
    //===============================================================================================
    public UIToggle Frame;
    public UIToggle Effect;
    public UIToggle BattleMessage;
    public UIToggle Bgm;
    public UIToggle Sound;
    public UIToggle PushMessage;
    public UIToggle EnableRecommendComboList;

    public GameObject btnTab0;
    public GameObject btnTab1;
    public GameObject btnTab2;
    public GameObject tab0;
    public GameObject tab1;
    public GameObject tab2;

    public GameObject LocalePopup;
	public GameObject ServerPopup;

    public GameObject panel;

    //===============================================================================================
    // Package Variable
    //===============================================================================================
    public static OptionManager instance;

    /// <summary>
    /// Set by OnClickLogout; nothing in this class clears it again.
    /// </summary>
    public bool b_LogOut = false;

    //===============================================================================================
    // Private Variable
    //===============================================================================================
    UIInfo m_uiinfo = new UIInfo();
    /// <summary>
    /// Index map for arrSettingData: 0 frame, 1 effect, 2 battle message, 3 BGM, 4 sound effect, 5
    /// push, 6 recommended combo list.
    /// </summary>
    static public readonly int SettingLength = 7;
    private bool[] arrSettingData = new bool[SettingLength]; 
    
    public UILabel lbVersion;
	public UILabel lbServer;

    public GameObject btnChangeServer;
	public GameObject Btn_Language;

    // UI 숨겨야 하는 것들 오브젝트.
    public GameObject[] hideObjectList;

    public GameObject BG_FriendRecommend;
    public UIInput input_recommendFriend;
    

    //===============================================================================================
    // Singleton Behavior
    //===============================================================================================
    public UIInfo setData(GameObject go, string layer, string title, GameObject target, string functionName, bool showType)
    {
        this.m_uiinfo.m_UIObject = go;
        this.m_uiinfo.m_UILayername = layer;
        this.m_uiinfo.m_UITitle = title;
        this.m_uiinfo.m_Target = target;
        this.m_uiinfo.m_functionName = functionName;
        this.m_uiinfo.b_showBackground = showType;

        return this.m_uiinfo;
    }

    void Awake() 
    {
        instance = this;        
        this.m_uiinfo = setData(panel, Define.Define.layer_WINDOW, string.Empty, gameObject, "OnExit", false);
    }

    void Start() 
    {
        // On a first run, or when the stored line is empty, the defaults are written at once so
        // the next launch finds a saved line.
        if (!LoadOptionData())
        {
            InitOptionData();
            SaveOptionData();
        }

        // Must run before SetOptionData, because every OnChange handler reads the toggle values
        // rather than arrSettingData.
        SetBtnSelected();
        // The frame toggle is applied here too, so the frame limit and shader follow the saved
        // choice.
        SetOptionData();
        // Only switches to the first tab if that tab's toggle is already on.
        OnClickPage0();


        lbVersion.text = BuildDefine.BundleVersion;
		// The label key is built from the server index, e.g. ServerIdx 2 gives "Txt_Server2".
		lbServer.text = (SmartLocalization.LanguageManager.Instance.GetTextValue("Txt_Server" + Convert.ToInt32(NetworkConnect.ServerIdx)));

        // The objects in hideObjectList are shown only when the main UI exists and hidden
        // otherwise.
        bool mainui = (EventMainUI.em != null);

        // 숨겨야하는 UI
        for (int i = 0; i < hideObjectList.Length; i++)
        {
            // Null or destroyed entries in the list are skipped.
            if(hideObjectList[i])
            {
                hideObjectList[i].SetActive(mainui);
            }
        }
    }

    /// <summary>
    /// All true means unlimited frame rate and every feature switched on.
    /// </summary>
    void InitOptionData()
    {
        for (int i = 0; i < SettingLength; i++)
        {
            arrSettingData[i] = true;
        }
    }

    void SetOptionData()
    {
        // 옵션의 변경에 따른 처리 메소드를 호출한다.
        // 이제는 함수안에서 controller 의 체크박스를 컨트롤하지 않기 때문에 중복처리를 방지할수 있다. 
        // 이제 setBtnSelected 에서 arrSettingData 를 이용하여 이전 설정을 보여준다.
        OnChangeLimitFrame();
        OnChangeAllowPush();
        OnChangeOnBGM();
        OnChangeRecommendComboList();
        OnChangeOnSoundEffect();
        OnChangeShowBattleMessage();
        OnChangeShowEffect();

    }

    void SaveOptionData()
    {
        // Stores all seven flags joined into one string on the OPTION line; the push flag is also
        // written on its own as the bool's text form, "True" or "False".
        ConfigManager.writeConfigFile(Util.JoinToString(arrSettingData), ConfigManager.CONFIG_LINE_DEFINE.OPTION);

        // 푸쉬 데이터를 따로 저장해놓는다.
        ConfigManager.writeConfigFile(arrSettingData[5] + string.Empty, ConfigManager.CONFIG_LINE_DEFINE.allowPush);

        // Runs on every save, including the first-run defaults, so the push service follows index
        // 5 each time.
        IgaworksUnityPluginAOS.LiveOps.enableService(arrSettingData[5]);         // 5번 인덱스가 푸쉬 On/Off
    }

    // Load saved data
    bool LoadOptionData()
    {
        string loadValue = ConfigManager.get_ConfigFile(ConfigManager.CONFIG_LINE_DEFINE.OPTION);

        // Null or empty means nothing saved, and Start then falls back to InitOptionData.
        if (string.IsNullOrEmpty(loadValue))
            return false;

        // Parses the stored line back into the existing array, expecting SettingLength entries.
        Util.StringToArray(loadValue, ref arrSettingData, OptionManager.SettingLength);        

        return true;
    }

    /// <summary>
    /// Rebuilds the array from the live globals rather than from the toggles, so OnExit saves what
    /// the handlers actually applied.
    /// </summary>
    void PullOptionData()
    {
        GameUtils.GameDebug.Log("PullOptionData");

        // Stored inverted: the Frame toggle on means quality is not low, so IS_QUALITY_LOW true is
        // saved as false.
        arrSettingData[0] = !Global.IS_QUALITY_LOW;
        arrSettingData[1] = Global.IS_EFFECT_ON;
        arrSettingData[2] = Global.IS_BATT_MSG_ON;
        // BGM is read back from SoundManager.bOnBGM, which OnChangeOnBGM drives through TurnOn.
        arrSettingData[3] = Singleton<SoundManager>.Instance.bOnBGM;
        arrSettingData[4] = Singleton<SoundManager>.Instance.bOnEffect;
        arrSettingData[5] = Global.IS_ALLOW_PUSH;
        // 플레이어의 콤보리스트 추천 정보
        arrSettingData[6] = Global.IS_SHOW_RECOMMEND_COMBOLIST;
        GameUtils.GameDebug.Log("PullOptionData:" + Util.JoinToString(arrSettingData));
    }

    void SetBtnSelected() {

        GameUtils.GameDebug.Log("SetBtnSelected");

        // Same index order as PullOptionData; a mismatch here would swap settings between
        // sessions.
        Frame.value = arrSettingData[0];
        Effect.value = arrSettingData[1];
        BattleMessage.value = arrSettingData[2];
        Bgm.value = arrSettingData[3];
        Sound.value = arrSettingData[4];
        PushMessage.value = arrSettingData[5];
        EnableRecommendComboList.value = arrSettingData[6];

        GameUtils.GameDebug.Log("PullOptionData:" + Util.JoinToString(arrSettingData));
    }

    public void Show()
    {
        // Each opening starts with the friend recommendation box hidden and, if its toggle is on,
        // the first tab shown.
        BG_FriendRecommend.SetActive(false);
        OnClickPage0();

        if (LocalePopup.activeSelf)
            LocalePopup.SetActive(false);
        

        // Inside a dungeon or while ColGlobal exists the panel is shown directly; elsewhere it is
        // registered with BackgroundManager using m_uiinfo.
        if (DungeonGlobal.D_GLOBAL != null || ColGlobal.Col_Global != null)
        {
            panel.SetActive(true);
		}
        else
        {
            BackgroundManager.SetdicBS(m_uiinfo, false, true);
        }

        LocalePopup.SetActive(false);
		ServerPopup.SetActive(false);
    }


	public void OnExit()
    {
		// Ignored while BlockPannel's panel is visible, so nothing is saved or closed during a
		// block.
		if(BlockPannel.instance.panel.gameObject.activeSelf) return;
		
        // The pull must come before the save, or the file would keep the values loaded at Start.
        PullOptionData();
        SaveOptionData();
        panel.SetActive(false);

        // After closing, control returns to the dungeon exit popup, the PvP exit window or the
        // background stack, depending on which context is active.
        if (DungeonGlobal.D_GLOBAL != null)
        {
            DUN_EXIT.Main.POPUPVIEW();
        }
        else if(ColGlobal.Col_Global != null)
        {
            PVPExitWindow.Instance.POPUPVIEW();
        }
        else
        {
            BackgroundManager.RemoveDicBS();
        }
    }

    //================================================================================================
    // Ref Methods
    //================================================================================================  

    // 프레임 제한
    public void OnChangeLimitFrame()
    {
        // Both branches call changeCreatureShader only after IS_QUALITY_LOW has been updated.
        if (Frame.value)
        {
            Global.IS_QUALITY_LOW = false;
            Application.targetFrameRate = NOT_LIMIT_FRAME_VALUE;
            Functions.changeCreatureShader();
        }
        else
        {
            Global.IS_QUALITY_LOW = true;
            Application.targetFrameRate = LOW_FRAME_VALUE;
            Functions.changeCreatureShader();
        }
    }

    // 이펙트 On/Off
    public void OnChangeShowEffect()
    {
        Global.IS_EFFECT_ON = Effect.value;
        // Called after IS_EFFECT_ON is set in the line above.
        Functions.changeBuffEnable();
    }

    // 전투 메시지
    public void OnChangeShowBattleMessage()
    {
        Global.IS_BATT_MSG_ON = BattleMessage.value;
    }

    // BGM
    public void OnChangeOnBGM()
    {
        // Only the sound manager is changed here; PullOptionData later reads bOnBGM back from it.
        Singleton<SoundManager>.Instance.TurnOn(Bgm.value);
    }

    // SE
    public void OnChangeOnSoundEffect()
    {
        Singleton<SoundManager>.Instance.bOnEffect = Sound.value;
    }

    // Push
    public void OnChangeAllowPush()
    {
        Global.IS_ALLOW_PUSH = PushMessage.value;
    }

    // 플레이어 콤보리스트 추천 On/Off
    public void OnChangeRecommendComboList()
    {
        Global.IS_SHOW_RECOMMEND_COMBOLIST = EnableRecommendComboList.value;

        //던전에서 실시간 처리할 경우 팝업 On/Off
        if (DungeonGlobal.D_GLOBAL)
        {
            Singleton<ComboSkillManager>.Instance.ShowRecomPopup();
        }
    }

    public void OnClickPage0()
    {
        // The tab changes only when its own toggle is on, so a click that turns the toggle off
        // leaves the current tab showing.
        if (btnTab0.GetComponent<UIToggle>().value == true)
        {
            tab0.SetActive(true);
            tab1.SetActive(false);
            tab2.SetActive(false);
        }
    }

    public void OnClickPage1()
    {
        if (btnTab1.GetComponent<UIToggle>().value == true)
        {
            tab0.SetActive(false);
            tab1.SetActive(true);
            tab2.SetActive(false);
        }
    }

    public void OnClickPage2()
    {
        // The friend count label is refreshed on every click, even when the tab itself does not
        // switch.
        tab2.transform.FindChild("Count/IC/Count_Label").GetComponent<UILabel>().text = Singleton<WorldData>.Instance.m_playerData.RecommendFriendCount.ToString(); 

        if (btnTab2.GetComponent<UIToggle>().value == true)
        {
            tab0.SetActive(false);
            tab1.SetActive(false);
            tab2.SetActive(true);
        }
    }
    #region " ===== ETC ===== " 

    /// <summary>
    /// Like the other link handlers below, opens one address when the loaded language is LANG_KO
    /// and another for any other language.
    /// </summary>
    void OnClickDevelopmentBtn()
    {
        if (SmartLocalization.LanguageManager.Instance.LoadedLanguage == Define.Define.LANG_KO)
            Application.OpenURL("http://help.game.example/?");
        else
            Application.OpenURL("https://portal.game.example/help");
    }

    void OnClickNotice()
    {
        if (SmartLocalization.LanguageManager.Instance.LoadedLanguage == Define.Define.LANG_KO)
            Application.OpenURL("http://community.game.example/notice");
        else
            Application.OpenURL("https://portal.game.example/notice");
    }

    void OnClickCafe()
    {
        if (SmartLocalization.LanguageManager.Instance.LoadedLanguage == Define.Define.LANG_KO)
            Application.OpenURL("http://community.game.example");
        else
            Application.OpenURL("https://portal.game.example");
    }

    void OnClickGameGuide()
    {
        if (SmartLocalization.LanguageManager.Instance.LoadedLanguage == Define.Define.LANG_KO)
            Application.OpenURL("http://community.game.example/guide");
        else
            Application.OpenURL("https://portal.game.example/board?cd=385");
    }

    void OnClickpolicy()
    {
        if (SmartLocalization.LanguageManager.Instance.LoadedLanguage == Define.Define.LANG_KO)
            Application.OpenURL("http://community.game.example/3");
        else
            Application.OpenURL("https://portal.game.example/notice/2367");
    }
    // logout => clear account data
    void clearLoginInfo()
    {
        // Empty strings are written to both the stored account id and password lines.
        ConfigManager.writeConfigFile("", ConfigManager.CONFIG_LINE_DEFINE.acID);
        ConfigManager.writeConfigFile("", ConfigManager.CONFIG_LINE_DEFINE.acPASS);

        BlockPannel.showMessage(SmartLocalization.LanguageManager.Instance.GetTextValue("code.361"), true);
        // OnExit also saves the option flags and closes the window after the message is shown.
        this.OnExit();
    }

    void OnClickChangeLocale()
    {
        // Overwrites the shared m_uiinfo with the locale popup and CloseSelectLocalePopup as
        // callback.
        m_uiinfo = setData(LocalePopup, Define.Define.layer_WINDOW, string.Empty, gameObject, "CloseSelectLocalePopup", false);
        BackgroundManager.SetdicBS(m_uiinfo, false, false);
    }

	void OnClickChangeServer()
	{
		m_uiinfo = setData(ServerPopup, Define.Define.layer_WINDOW, string.Empty, gameObject, "CloseServerPopup", false);
		BackgroundManager.SetdicBS(m_uiinfo, false, false);
    }

    public void OnClickServerBtn(object[] _param)
    {
        // Expects _param[0] to be the clicked GameObject and _param[1] the server index as a
        // string.
        GameObject _obj = _param[0] as GameObject;
        int serverIndex = 0;
        // If the second entry is not a parsable string, serverIndex stays 0 and server 0 is
        // chosen.
        int.TryParse(_param[1] as string, out serverIndex);
        NetworkConnect.SERVER_NAME _server = (NetworkConnect.SERVER_NAME)serverIndex;
        SetServer(_server);
    }

	void onClickEn()
	{
		SetLocale(Define.Define.LANG_EN);
		CloseSelectLocalePopup();
	}

	// Change language from here
	void onClickKo()
	{
		SetLocale(Define.Define.LANG_KO);
		CloseSelectLocalePopup();
	}

    public void CloseSelectLocalePopup()
    {
		// Like OnExit, does nothing while BlockPannel's panel is visible.
		if(BlockPannel.instance.panel.gameObject.activeSelf) return;
		
        LocalePopup.SetActive(false);
        BackgroundManager.RemoveDicBS();
    }

	public void CloseServerPopup()
	{
		if(BlockPannel.instance.panel.gameObject.activeSelf) return;
		
		ServerPopup.SetActive(false);
		BackgroundManager.RemoveDicBS();
	}

    /// <summary>
    /// Switches the language, stores it on the Locale line, then runs OnExit (which saves the
    /// options) before showing the message.
    /// </summary>
    void SetLocale(string loc)
    {
        LanguageManager.Instance.ChangeLanguage(loc);
        ConfigManager.writeConfigFile(loc, ConfigManager.CONFIG_LINE_DEFINE.Locale);

        OnExit();
        BlockPannel.showMessage(SmartLocalization.LanguageManager.Instance.GetTextValue("code.362"), true);
    }

    void SetServer(NetworkConnect.SERVER_NAME idx)
    {
        // Picking the server already in use only shows a message; otherwise the new index is set
        // and a notice follows.
        if (NetworkConnect.ServerIdx == idx)
        {
            MsgBox.show(SmartLocalization.LanguageManager.Instance.GetTextValue("code.573"), "null");
        }
        else
        {
            NetworkConnect.SetServer((int)idx);
            BlockPannel.showMessage(SmartLocalization.LanguageManager.Instance.GetTextValue("code.362"), true);
        }
    }

    void OnClickLogout()
    {
        // The flag is raised before the logout call.
        b_LogOut = true;

        Singleton<GooglePlayServiceManager>.Instance.OnClickLogout();
    }

    void OnClickRecommendAdvice()
    {
        BG_FriendRecommend.SetActive(true);
    }

    public void OnClickRecommendFriend()
    {
        StartCoroutine(SendRecommendingFriend());
    }

    /// <summary>
    /// Posts the input text as the "friend" field and waits for the request coroutine to finish
    /// before reading the response.
    /// </summary>
    IEnumerator SendRecommendingFriend()
    {
        WWWForm form = new WWWForm();
        string recommend_userName = input_recommendFriend.value;
        form.AddField("friend", recommend_userName);

        ResponseData r = new ResponseData();
        yield return StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.FRIEND_RECOMMENDINGFRIEND, r, form, false));

        // When isOK is false no message is shown here.
        if (r.isOK)
        {
            // Response code 100 shows a localized message, 200 shows a fixed "Not Found Friend"
            // text, and any other code goes to showBugMsg.
            if (r.responseCode == 100)
            {
                string msg = SmartLocalization.LanguageManager.Instance.GetTextValue("code.622");
                MsgBox.show(msg, "null");
            }
            else if (r.responseCode == 200)
            {
                MsgBox.show("Not Found Friend", "null");
            }
            else
                MsgBox.showBugMsg(r.url, r.responseCode);
        }
    }

    // 계정 삭제 요청 관련
    public void OnClickAccountQuitBtn()
    {
        MsgBox.show(SmartLocalization.LanguageManager.Instance.GetTextValue("code.615"), BtnType.TwoBTN, SmartLocalization.LanguageManager.Instance.GetTextValue("code.619"),
            gameObject, "OnClickAccountQuitPopup", MsgBox.LABEL, MsgBox.instance.gameObject, MsgBox.FUNC_NAME, SmartLocalization.LanguageManager.Instance.GetTextValue("code.11"));
    }

    public void OnClickAccountQuitPopup()
    {
        MsgBox.show(SmartLocalization.LanguageManager.Instance.GetTextValue("code.616"), BtnType.TwoBTN, SmartLocalization.LanguageManager.Instance.GetTextValue("code.619"),
            gameObject, "OnClickRealQuitPopup", MsgBox.LABEL, MsgBox.instance.gameObject, MsgBox.FUNC_NAME, SmartLocalization.LanguageManager.Instance.GetTextValue("code.11"));
    }

    public void OnClickRealQuitPopup()
    {
        StartCoroutine(SendAccountQuit());
    }

    IEnumerator SendAccountQuit()
    {
        ResponseData r = new ResponseData();
        // Sends no form data.
        yield return StartCoroutine(Singleton<NetworkConnect>.Instance.nExecute(netURL.SYSTEM_UNSUBSCRIBE, r, null, false));

        if (r.isOK)
        {
            if (r.responseCode == 100)
            {
                // On code 100 a one-button message is shown whose button calls OnExit; any other
                // code goes to showBugMsg.
                MsgBox.show(SmartLocalization.LanguageManager.Instance.GetTextValue("code.617"), BtnType.OneBTN, "OK",
                    gameObject, "OnExit", string.Empty, null, string.Empty, "null");
            }
            else
                MsgBox.showBugMsg(r.url, r.responseCode);
        }
    }
    #endregion
}
