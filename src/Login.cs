using UnityEngine;
using System.Collections;
using Define;
using SmartLocalization;
using SimpleJSON;
using IgaworksUnityAOS;
using GameUtils;

#if UNITY_ANDROID
public class Login : MonoBehaviour {
    const int TRY_MAX_COUNT = 5;
    public Material weapon_mat;
    public Material dress_mat;
    public Material ability_mat;
    public Material etc_mat;
    public Material creature_mat;

    static public int UserCode;
    static public string token;

    public static Login instance = null;

	public UIInput In_LoginID;
	public UIInput In_LoginPwd;
	
    public GameObject Exit;
	
	public GameObject CreatePanel;
	public UIInput In_CreatePwd1;
	public UIInput In_CreatePwd2;
	public UIInput In_CreateID;
	public GameObject btnJoin;
	public GameObject btnLogin;
	public UILabel lbVersion;

    public UITexture LoginTexture;
    int loginTryCount = 0;
    public static int DAILYCHECK_Today;
    public static bool DAILYCHECK_REWARD;

    public GameObject PanelLogin;
    public GameObject PanelPublish;
    public GameObject goBI;

    public GameObject o_Patcher;
    public int i_charCnt;
    public int i_tutorialCnt;

    public GameObject AgeIcon;

    private bool isEditor;
    private string _DEFAULT_ID_ = string.Empty;
    private string _DEFAULT_PWD_ = string.Empty;
    private string _DEFAULT_DAILYCHECK_ = string.Empty;

    void Start()
    {
        this.StartCoroutine(init());
    }

    IEnumerator init()
    {
        GameDebug.Log("Login.init");
        instance = this;
        DunBuTime.setTimeScale(1f, false);
        UnityEngine.Input.imeCompositionMode = IMECompositionMode.On;
        
        AndroidNativeUtility.Instance.LoadLocaleInfo();

        RetentionManager.firstTimeExperience(RetentionManager.FTE_IN_LOGIN);

        yield return new WaitForSeconds(0.01f);

        Singleton<SoundManager>.Instance.PlayBGM(SOUND_DEFINE.Login);

        switch (BuildDefine.storeType)
        {
            case STORE_TYPE.GOOGLE_PLAY :
                AgeIcon.SetActive(false);
                break;
            case STORE_TYPE.NAVER_NSTORE :
                AgeIcon.SetActive(true);
                break;
        }

        PanelLogin.SetActive(false);
        PanelPublish.SetActive(false);

		lbVersion.text = BuildDefine.BundleVersion + "(" + BuildDefine.BuildTime + ")Scene:" + DunCallSample.NetVersion;

		_DEFAULT_ID_ = ConfigManager.get_ConfigFile(ConfigManager.CONFIG_LINE_DEFINE.acID);
		_DEFAULT_PWD_ = ConfigManager.get_ConfigFile(ConfigManager.CONFIG_LINE_DEFINE.acPASS );
		_DEFAULT_DAILYCHECK_ = ConfigManager.get_ConfigFile(ConfigManager.CONFIG_LINE_DEFINE.DailyCheck);

		In_LoginID.value = _DEFAULT_ID_;
		In_LoginPwd.value = _DEFAULT_PWD_;
    }
    

    void ShowBIAnimation()
    {
        GameUtils.GameDebug.Log("ShowBIAnimation");
        goBI.SetActive(false);
        goBI.SetActive(true);
    }

    public void OnFinishBIAnimation()
    {
        GameUtils.GameDebug.Log("OnFinishBIAnimation");

        CheckConfig();
    }

    void CheckConfig()
    {
        int serverIdx = PlayerPrefs.GetInt(ConfigManager.CONFIG_LINE_DEFINE.ServerIndex.ToString() + string.Empty, 0);

        string locale = PlayerPrefs.GetString(ConfigManager.CONFIG_LINE_DEFINE.Locale.ToString() + string.Empty, string.Empty);
        NetworkConnect.SetServer(serverIdx);

        string language = SmartLocalization.LanguageManager.Instance.GetTextValue("Txt_Locale_Eng");
        if (locale == "ko")
        {
            language = SmartLocalization.LanguageManager.Instance.GetTextValue("Txt_Locale_Kor");
        }
        lbVersion.text = BuildDefine.BundleVersion + "(" + BuildDefine.BuildTime + ")Scene:" + DunCallSample.NetVersion + "\nlanguage:" + language + "\nServer:"  +serverIdx;

        OptionSelectHandler.instance.OnComplete -= CheckConfig;
        OptionSelectHandler.instance.OnComplete += CheckConfig;

        if (serverIdx == 0 || string.IsNullOrEmpty(locale))
        {
            OptionSelectHandler.instance.SetOption(NetworkConnect.SERVER_NAME.Challenger, Define.Define.LANG_KO);
            OptionSelectHandler.instance.Show();
            OptionSelectHandler.instance.showBtnOpen(false);
        }
        else
        {
            OptionSelectHandler.instance.SetOption((NetworkConnect.SERVER_NAME)serverIdx, locale);
            SmartLocalization.LanguageManager.Instance.ChangeLanguage(locale);
            OptionSelectHandler.instance.showBtnOpen(true);
            ShowLoginPanel();
        }
    }

    void ShowLoginPanel()
    {
        if (isEditor)
        {
            PanelLogin.SetActive(true);
            PanelPublish.SetActive(false);
        }
        else
        {
            switch (BuildDefine.BUILD_TYPE)
            {
                case LoginType.Normal:
                    PanelLogin.SetActive(true);
                    PanelPublish.SetActive(false);
                    break;
                case LoginType.GoogleLogin:
                    PanelLogin.SetActive(false);
                    PanelPublish.SetActive(true);
                    InitGooglePlay();
                    TryGoogleConnect();
                    break;
            }
        }
    }

    void InitGooglePlay()
    {
        GameDebug.Log("Login.InitGooglePlay");
        GooglePlayConnection.ActionConnectionResultReceived -= ActionConnectionResultReceived;
        GooglePlayConnection.ActionConnectionResultReceived += ActionConnectionResultReceived;
    }

    void TryGoogleConnect() 
    {
        GameDebug.Log("Login.CheckConnection : " + GooglePlayConnection.State);
        if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED)
        {
            GameDebug.Log("CheckConnection:로그인 완료 확인");
            StartCoroutine(CheckJoinAble());
        }
        else
        {
            GameDebug.Log("CheckConnection:로그인 시도.");
            GooglePlayConnection.Instance.Connect();
        }
    }

    void ActionConnectionResultReceived(GooglePlayConnectionResult result)
    {
        GameDebug.Log("Login.ActionConnectionResultReceived");
        if (!o_Patcher.activeSelf)
        {
            if (!PanelPublish.activeInHierarchy)
            {
                PanelPublish.SetActive(true);
            }
            if (result.IsSuccess)
            {
                StartCoroutine(CheckJoinAble());
            }
            else
            { 
                MsgBox.show("Cnnection failed with code: " + result.code.ToString());
            }
        }
        else
        {
            GameDebug.Log("CDN 패치중입니다.");
        }
    }

    IEnumerator CheckJoinAble()
    {
        GameDebug.Log("Login.CheckJoinAble");
        PanelPublish.transform.FindChild("TouchBox").GetComponent<BoxCollider>().enabled = false;

        if (GooglePlayManager.Instance.player == null)
        {
            GameDebug.Log("GooglePlayManager.Instance.player is null?");
            PanelPublish.transform.FindChild("TouchBox").GetComponent<BoxCollider>().enabled = true;
            yield break;
        }

        GameDebug.Log("CheckJoinAble:" + GooglePlayManager.Instance.player.playerId);
        _DEFAULT_ID_ = GooglePlayManager.Instance.player.playerId;
        _DEFAULT_PWD_ = GooglePlayManager.Instance.player.playerId;
        yield return StartCoroutine(loginAccount(false));
    }

	private IEnumerator createAcount(bool isShowMessage = true) {
        GameDebug.Log("Login.createAcount");

        ResponseData r = new ResponseData();

        //계정이 없다면 계정을 생성해준다.
        WWWForm form = makeJoinForm();

        yield return StartCoroutine(NetworkConnect.Instance.nExecute(netURL.SYSTEM_CREATE_ACOUNT,r, form, false));

        //가입에 성공했다면 로그인을 시도한다.
        if (r.isOK) {

            if (r.responseCode == 100) {

                //처음으로 가입을 처리하고 로그인을 다시 수행한다.
                CreatePanel.SetActive(false);
                In_LoginID.isSelected = false;
                In_LoginPwd.isSelected = false;
                In_LoginID.value = _DEFAULT_ID_;
                In_LoginPwd.value = _DEFAULT_PWD_;

                if (isShowMessage) {
                    MsgBox.show(LanguageManager.Instance.GetTextValue("code.82"));
                }

                RetentionManager.firstTimeExperience(RetentionManager.FTE_JOIN);

            } else {

                if (isShowMessage) {
                  	MsgBox.showBugMsg(r.url, r.responseCode);
              	}

                if (loginTryCnt > MAX_LOGINTRY_CNT) {
                    AndroidMessage msg = AndroidMessage.Create(LanguageManager.Instance.GetTextValue("code.443") + "4", LanguageManager.Instance.GetTextValue("code.445"), LanguageManager.Instance.GetTextValue("code.79"));
                    msg.OnComplete = delegate() {
                        OnClickQuit();
                    };
                }
                else
                {
                    #if UNITY_ANDROID                
                    if (BuildDefine.BUILD_TYPE != LoginType.Normal)
                    {
                        StartCoroutine(loginAccount(true));
                    }
                    #endif
                }
            }
        }

    }

    private int loginTryCnt = 0;
    private bool isWaitLogin = false;
    readonly int MAX_LOGINTRY_CNT = 3;

    private IEnumerator loginAccount(bool isShowMessage = true)
    {
        if (isWaitLogin)
            yield break;

        isWaitLogin = true;

        ResponseData r = new ResponseData();
        WWWForm form = makeJoinForm();
        form.AddField("sub_flag", isReveialAccount ? 1 : 0);
        yield return StartCoroutine(NetworkConnect.Instance.nExecute(netURL.SYSTEM_LOGIN_, r, form, false));
        JSONNode node = r.node;
        isWaitLogin = false;

        if (r.isOK)
        {
            // 로긴시도 성공인 경우

            // 로그인 성공.
            if (r.responseCode == 100)
            {
                UserCode = node["result_array"]["UserCode"].AsInt;
                 
                if (UserCode == 0)
                {
                    GameDebug.Log("login error : usercode is 0");
                    AndroidMessage msg = AndroidMessage.Create(LanguageManager.Instance.GetTextValue("code.443") + "1", LanguageManager.Instance.GetTextValue("code.444"), LanguageManager.Instance.GetTextValue("code.79"));
                    msg.OnComplete = delegate()
                    {
                        OnClickQuit();
                    };
                    yield break;
                }

                setUserInfoData(node);

                //login panel 을 닫고.
                PanelPublish.SetActive(false);
                //hud scene 이동준비.
                o_Patcher.SetActive(true);

                OptionSelectHandler.instance.showBtnOpen(false);
            }
            // 가입이 안되비아있음.
            else if (r.responseCode == 102)
            {
                loginTryCnt++;

                if (loginTryCnt > MAX_LOGINTRY_CNT)
                {
                    AndroidMessage msg = AndroidMessage.Create(LanguageManager.Instance.GetTextValue("code.443") + "2", LanguageManager.Instance.GetTextValue("code.445"), LanguageManager.Instance.GetTextValue("code.79"));
                    msg.OnComplete = delegate()
                    {
                        OnClickQuit();
                    };
                }
                else
                {
                    #if UNITY_ANDROID
                    //계정 생성을 하기 위해서 사용한다.
                    if (BuildDefine.BUILD_TYPE != LoginType.Normal)
                    {
                        StartCoroutine(createAcount(false));
                    }
                    else
                    {
                        MsgBox.show("가입되지 않은 계정입니다");
                    }
                    #endif
                }
            }
            else if (r.responseCode == 104)
            {
                // 계정 복구 팝업을 보여준다.
                AndroidDialog dialog = AndroidDialog.Create(LanguageManager.Instance.GetTextValue("code.443") + "3",
                    LanguageManager.Instance.GetTextValue("code.618"),
                    LanguageManager.Instance.GetTextValue("code.79"),
                    LanguageManager.Instance.GetTextValue("code.83"));

                dialog.ActionComplete += OnCloseDeletedAccountPopup;


            }
            else
            {
                loginTryCnt++;
                if (loginTryCnt > MAX_LOGINTRY_CNT)
                {
                    AndroidMessage msg = AndroidMessage.Create(LanguageManager.Instance.GetTextValue("code.443") + "3", LanguageManager.Instance.GetTextValue("code.445"), LanguageManager.Instance.GetTextValue("code.79"));
                    msg.OnComplete = delegate()
                    {
                        OnClickQuit();
                    };
                }
                //표시해준다.
                if (isShowMessage)
                {
                    MsgBox.showBugMsg(r.url, r.responseCode);
                }

            }
        }

	}

    void testAccountRevial()
    {
        isReveialAccount = true;
        MsgBox.closePopup();
        StartCoroutine(loginAccount(true));
    }

    void OnCloseDeletedAccountPopup(AndroidDialogResult result)
    {
        switch (result)
        {
            case AndroidDialogResult.YES:
                isReveialAccount = true;
                StartCoroutine(loginAccount(true));
                break;
            case AndroidDialogResult.NO:
                Debug.Log("No button pressed");
                break;
        }

        isReveialAccount = false;
    }

    #region utils

    private WWWForm makeJoinForm()
    {
        WWWForm form = new WWWForm();

        string registor = "TEMP";
        string Country = "PC";

        if (!isEditor)
        {
            registor = GoogleCloudMessageService.Instance.registrationId;
            if (string.IsNullOrEmpty(registor))
            {
                registor = "EMPTY";
            }

            Country = GeoIP.GeoIPData.country_code;
        }

        string Email = GooglePlayManager.Instance.currentAccount;
        if (string.IsNullOrEmpty(Email))
        {
            Email = "#PC OR ERROR";
        }

        if (string.IsNullOrEmpty(_DEFAULT_ID_) || string.IsNullOrEmpty(_DEFAULT_PWD_))
        {
            MsgBox.show("Google Play service update requird");
        }

        form.AddField("id", _DEFAULT_ID_);
        form.AddField("pwd", _DEFAULT_PWD_);
        
        string device_id = SystemInfo.deviceUniqueIdentifier;

        if (string.IsNullOrEmpty(device_id))
        {
            device_id = "NOTFOUND!!!!!!!!!!!";
        }
        
        form.AddField("device_id", device_id);

        if (string.IsNullOrEmpty(GeoIP.GeoIPData.timezone))
        {
            GameDebug.Log("GeoIP.GeoIPData.timezone is empty");
            GeoIP.GeoIPData.timezone = "Asia/Seoul";
        }

        form.AddField("timezone", GeoIP.GeoIPData.timezone);


        if (string.IsNullOrEmpty(GeoIP.GeoIPData.continent_code))
        {
            GameDebug.Log("GeoIP.GeoIPData.continent_code is empty");
            GeoIP.GeoIPData.continent_code = "AS";
        }
        
        form.AddField("continent_code", GeoIP.GeoIPData.continent_code);

        if (string.IsNullOrEmpty(registor))
        {
            GameDebug.Log("reg_id is empty");
            registor = "EMPTY";
        }

        form.AddField("reg_id", registor);

        if (string.IsNullOrEmpty(Country))
        {
            GameDebug.Log("Country is empty");
            Country = "EMPTY";
        }

        form.AddField("Country", Country);

        form.AddField("OsType", "A"); // Android

        form.AddField("Market", (int)BuildDefine.storeType);

        form.AddField("mail", Email);

        form.AddField("version", DunCallSample.NetVersion);

        IgaworksUnityPluginAOS.LiveOps.setTargetingData("Market", (int)BuildDefine.storeType);
        IgaworksUnityPluginAOS.LiveOps.setTargetingData("country_code", GeoIP.GeoIPData.country_code);
        IgaworksUnityPluginAOS.LiveOps.setTargetingData("timezone", GeoIP.GeoIPData.timezone);
        IgaworksUnityPluginAOS.LiveOps.flushTargetingData();

        return form;
    }

    private bool isReveialAccount = false;



    //계정에 대한 데이터를 처리해준다.
    private void setUserInfoData(JSONNode node)
    {
        JSONNode tmpNode;

        VersionData versionData = Singleton<WorldData>.Instance.m_versionData;

        tmpNode = node["responseVersion"];
        versionData.CODE = tmpNode["version_code"].AsInt;
        versionData.VERSCENE = tmpNode["description"].AsInt;
        versionData.CONNECT = tmpNode["connect"].AsInt;
        versionData.MSG = (string)tmpNode["msg"];
        versionData.BUNDLE = (string)tmpNode["bundle_ver"];


        tmpNode = node["result_array"];

        UserCode = tmpNode["UserCode"].AsInt; 
		token = (string)tmpNode["token"];
		Singleton<NetworkConnect>.Instance._Header = new System.Collections.Hashtable();
		Singleton<NetworkConnect>.Instance._Header.Add ("UserCode", UserCode);
		Singleton<NetworkConnect>.Instance._Header.Add ("Token", token);

        versionData.ENTERCODE = tmpNode["enterCode"].AsInt;
        versionData.LOGINTIME = tmpNode["now"].ToString();

        GameDebug.Log(("UserCode:" + UserCode));

        CrittercismAndroid.SetUsername(string.Concat(_DEFAULT_ID_, "_", System.Convert.ToInt32(NetworkConnect.ServerIdx)));
        CrittercismAndroid.SetMetadata(new string[]{ "timezone"
            , "mail"
            , "UserCode"
            }
            ,new string[]{
                GeoIP.GeoIPData.timezone
                , GooglePlayManager.Instance.currentAccount
                , string.Concat(UserCode,string.Empty)
            }
        );

        ConfigManager.writeConfigFile(_DEFAULT_ID_, ConfigManager.CONFIG_LINE_DEFINE.acID);
        ConfigManager.writeConfigFile(_DEFAULT_PWD_, ConfigManager.CONFIG_LINE_DEFINE.acPASS);
        ConfigManager.writeConfigFile((string)tmpNode["today_present"], ConfigManager.CONFIG_LINE_DEFINE.DailyCheck);

        i_charCnt = tmpNode["char"].AsInt;
        i_tutorialCnt = tmpNode["tutorial_cnt"].AsInt;
        DAILYCHECK_Today = tmpNode["today_present"].AsInt;

        int tempToday;
        int.TryParse(_DEFAULT_DAILYCHECK_, out tempToday);

        DAILYCHECK_REWARD = (tempToday == DAILYCHECK_Today) ? false : true;

        PlayerData playerData = Singleton<WorldData>.Instance.m_playerData;
        tmpNode = node["resultMyInfo"][0];

        if (tmpNode["CharID"] != null)
        {
            playerData.NickName = (string)tmpNode["CharID"];
        }
        playerData.VillageLevel = tmpNode["GarmunLevel"].AsInt;
        playerData.Exp = tmpNode["GarmunExp"].AsInt;
        playerData.Gold = tmpNode["GarmunMoney"].AsInt;
        playerData.Diamond = tmpNode["Diamond"].AsInt;
        playerData.Energy = tmpNode["Energy"].AsInt;
        playerData.Heart = tmpNode["Love"].AsInt;

        playerData.GroupKey = tmpNode["GroupKey"].AsInt;

        playerData.m_itemInvenData.SlotCount = tmpNode["inven_cnt"].AsInt;
        playerData.m_petInvenData.SlotCount = tmpNode["pet_cnt"].AsInt;

        playerData.GroupType = (Association_TYPE)tmpNode["GroupType"].AsInt;
        playerData.GroupPoint = tmpNode["GroupPoint"].AsInt;
        playerData.BattlePoint = tmpNode["BattlePoint"].AsInt;
        playerData.BattleCoin = tmpNode["BattleGetPoint"].AsInt;
        playerData.BattleKey = tmpNode["battle_key"].AsInt;
        playerData.BattleMaxKey = tmpNode["MaxBattleKey"].AsInt;
        playerData.RecommendFriendCount = tmpNode["RecommendCnt"].AsInt;
        playerData.NowDunIndex = tmpNode["NowDungeonIndex"].AsShort;
        playerData.LastClearDunIndex = tmpNode["LastClearDunIndex1"].AsShort;
        playerData.ExpPotion = tmpNode["expPotionCnt"].AsInt;
        playerData.GoldPotion = tmpNode["goldPotionCnt"].AsInt;
        playerData.SpeedPotion = tmpNode["speedPotionCnt"].AsInt;
        playerData.DailyDungeon = tmpNode["DailyDungeon"].AsInt;
        playerData.RestMode = tmpNode["rest_mode"].AsInt == 1 ? true : false;
        playerData.PresentCnt = tmpNode["present"].AsInt;
        playerData.DeathCnt = tmpNode["DeathCnt"].AsInt;
        playerData.DeathAccept = tmpNode["DeathAccept"].AsInt == 1;
        playerData.Feather = tmpNode["feather_cnt"].AsInt;

        playerData.m_deckData.CurDeckNum = tmpNode["MainDeck"].AsInt;

        playerData.m_comboSkillData.SetComboSkillData(node["result_skillGroup"]); // 황금락 돼지의 스킬값.

        tmpNode = node["resultMerchantFree"][0];
        if (tmpNode != null)
        {
            playerData.SetFreeMerchant(9000, tmpNode["9000Enable"].AsInt == 0);
            playerData.SetFreeMerchant(9101, tmpNode["9101Enable"].AsInt == 0);
            playerData.SetFreeMerchant(6001, tmpNode["6001Enable"].AsInt == 0);
            playerData.SetFreeMerchant(6101, tmpNode["6101Enable"].AsInt == 0);
            playerData.SetFreeMerchant(6201, tmpNode["6201Enable"].AsInt == 0);
        }

        int checkFreeMerchant = node["resultMerchantFree"].AsInt;
        if (checkFreeMerchant == -1)
        {
            playerData.SetFreeMerchant(9000, true);
            playerData.SetFreeMerchant(9101, true);
            playerData.SetFreeMerchant(6001, true);
            playerData.SetFreeMerchant(6101, true);
            playerData.SetFreeMerchant(6201, true);
        }

        tmpNode = node["resultCheckEnergy"];
        if (tmpNode.Value != "-1") //성공한 경우에만
        {
            playerData.NextEnergyCheckTime = Time.realtimeSinceStartup + tmpNode["remain_time"].AsFloat;
            playerData.RestPoint = tmpNode["restCnt"].AsInt;
            playerData.RestTime = tmpNode["rest_time"].AsInt;
        }

        //새 캐릭터 정보
        //1. 현재 캐릭터 정보.
        tmpNode = node["resultCharMyInfo"][0];

        if (tmpNode != null)
        {
            int j = tmpNode["Job_voc"].AsInt; //현재 선택된 직업.
            Singleton<WorldData>.Instance.m_playerData.m_charData.SetCurChar((Define.JobClass)j);
            CharJobData jobData = Singleton<WorldData>.Instance.m_playerData.m_charData.GetCurJobData();
            jobData.JobIndex = j;
            GameDebug.Log("ResponseLogin.job_index : " + jobData.JobIndex);
            GameDebug.Log("ResponseLogin.job_index : " + node["resultCharMyInfo"][0]["JobIndex"].AsInt);

            JobData xmlData = jobData.GetXmlData();

            jobData.Level = tmpNode["JobLevel"].AsShort;
            jobData.MaxLevel = tmpNode["JobMaxLevel"].AsShort;
            jobData.EXP = tmpNode["JobExp"].AsInt;
            jobData.Grade = tmpNode["Job_value"].AsInt;

            jobData.JobIndex = j;
            jobData.Strengthen = tmpNode["JobStrengthen"].AsByte;

            jobData.AddItemDBIndex(WORLD_DEFINE.ITEM_EQUIP_TYPE.WEAPON, tmpNode["slot_weapon1"].AsShort);
            jobData.AddItemDBIndex(WORLD_DEFINE.ITEM_EQUIP_TYPE.ARMOR, tmpNode["slot_armor1"].AsShort);
            jobData.AddItemDBIndex(WORLD_DEFINE.ITEM_EQUIP_TYPE.GEM, tmpNode["slot_ability1"].AsShort);

            jobData.GetSkill(WORLD_DEFINE.SKILL_TYPE.SKILL1).Strengthen = tmpNode["skill1_strengthen"].AsByte;
            jobData.GetSkill(WORLD_DEFINE.SKILL_TYPE.SKILL2).Strengthen = tmpNode["skill2_strengthen"].AsByte;
            jobData.GetSkill(WORLD_DEFINE.SKILL_TYPE.PASSIVE).Strengthen = tmpNode["passive_strengthen"].AsByte;

            jobData.isHaved = true;
            jobData.SetTableIndex();
        }

        playerData.OpenSecret = node["resultSecret"] != null ? true : false;

        //황금상자 정보.
        tmpNode = node["result_array"];
        playerData.GoldBoxCount = tmpNode["retGcnt"].AsInt;
        float timeElapsedSinceOpen = tmpNode["retTimer"].AsFloat;

        float remainTime = (60 * 60) - timeElapsedSinceOpen;

        playerData.NextGoldBoxTime = Time.realtimeSinceStartup + remainTime;

        //용돈
        tmpNode = node["result_pocket"];
        playerData.NextPocketMoneyTime = tmpNode["result_pocket"].AsFloat + Time.realtimeSinceStartup;
        playerData.PocketMoneyAccept = tmpNode["result_enable"].AsInt.Equals(1) ? true : false; // int

        //핫타임 시간.
        tmpNode = node["resultHotTimeInfo"];
        HotTimeData hotTimeData = WorldData.Instance.m_hotTimeData;
        hotTimeData.HOTTIME_TYPE1 = tmpNode["EventID1"].AsInt;
        hotTimeData.HOTTIME_TYPE2 = tmpNode["EventID2"].AsInt;
        hotTimeData.NextFirstHotTime = tmpNode["EventID1_startTime"].AsFloat + Time.realtimeSinceStartup;

        hotTimeData.NextFirstEndTime = tmpNode["EventID1_endTime"].AsFloat + Time.realtimeSinceStartup;
        hotTimeData.NextSecondHotTime = tmpNode["EventID2_startTime"].AsFloat + Time.realtimeSinceStartup; ;
        hotTimeData.NextSecondEndTime = tmpNode["EventID2_endTime"].AsFloat + Time.realtimeSinceStartup; ;


        //일일캐쉬상자.
        tmpNode = node["result_purchase"];
        playerData.DailycashPackageIndex = tmpNode["retPack"].AsInt;
        playerData.DailycashRemainCount = tmpNode["remainCnt"].AsInt;
        playerData.DailycashPackageAccept = tmpNode["retEnable"].AsInt.Equals(0) ? true : false;
        playerData.NextDailycashOpenTime = Time.realtimeSinceStartup + tmpNode["remainSec"].AsFloat;
        playerData.RemoveDailycashPackageDays = tmpNode["remainDay"].AsInt;

        //이번주 패키지
        tmpNode = node["resultNextPackage"];
        playerData.ThisWeekPackageIndex = tmpNode["thisWeek_package"].AsInt;
        playerData.NextWeekPackageIndex = tmpNode["nextWeek_package"].AsInt;
        playerData.NextWeekPackageRemainTime = Time.realtimeSinceStartup + tmpNode["remainTime"].AsFloat;
    }
    #endregion

    private void ShowCreatePanel()
    {
        initCreatePanel();
        CreatePanel.SetActive(true);
    }

    /// <summary>
    /// 만들기 패널을 초기화 한다.
    /// </summary>
    private void initCreatePanel()
    {
        In_CreateID.value = string.Empty;
        In_CreatePwd1.value = string.Empty;
        In_CreatePwd2.value = string.Empty;
    }

    /// <summary>
    /// 만들기 패널을 닫는다. 
    /// </summary>
    private void closeCreatePanel()
    {
        GameDebug.Log("Login.closeCreatePanel");
        initCreatePanel();
        Util.SetButtonEnable(btnJoin, btnJoin.GetComponent<UISprite>(), true);
        CreatePanel.SetActive(false);
    }


    private System.Collections.IEnumerator checkCreateInfo()
    {
        GameDebug.Log("Login.checkCreateInfo");

        Util.SetButtonEnable(btnJoin, btnJoin.GetComponent<UISprite>(), false);
        string accountName = In_CreateID.value;
        string password_1 = In_CreatePwd1.value;
        string password_2 = In_CreatePwd2.value;

        int acount2Usercode = 0;
        int.TryParse(accountName,out acount2Usercode);

        if (string.IsNullOrEmpty(accountName) || string.IsNullOrEmpty(password_1) || string.IsNullOrEmpty(password_2)) {
            MsgBox.show(LanguageManager.Instance.GetTextValue("code.78"), BtnType.OneBTN, LanguageManager.Instance.GetTextValue("code.79"), this.gameObject, "onClickPopupOk");
            yield break;
        }
        else if (accountName.Length < 5 || accountName.Length > 9)
        {
            MsgBox.show(LanguageManager.Instance.GetTextValue("code.359"), BtnType.OneBTN, LanguageManager.Instance.GetTextValue("code.79"), this.gameObject, "onClickPopupOk");
            yield break;
        }
        else if (password_1.Length < 5 || password_1.Length > 9)
        {
            MsgBox.show(LanguageManager.Instance.GetTextValue("code.80"), BtnType.OneBTN, LanguageManager.Instance.GetTextValue("code.79"), this.gameObject, "onClickPopupOk");
            yield break;
        }
        else if (password_1.CompareTo(password_2) != 0)
        {
            MsgBox.show(LanguageManager.Instance.GetTextValue("code.81"), BtnType.OneBTN, LanguageManager.Instance.GetTextValue("code.79"), this.gameObject, "onClickPopupOk");
            yield break;
        }
        else if(acount2Usercode.ToString() == accountName)
        {
            MsgBox.show(LanguageManager.Instance.GetTextValue("code.360"), BtnType.OneBTN, LanguageManager.Instance.GetTextValue("code.79"), this.gameObject, "onClickPopupOk");
            yield break;
        }

        Util.SetButtonEnable( btnJoin, btnJoin.GetComponent<UISprite>() ,  true);
        _DEFAULT_ID_ = In_CreateID.value;
        _DEFAULT_PWD_ = In_CreatePwd1.value;

        yield return StartCoroutine(createAcount());
    }

    void onClickPopupOk()
    {
        GameDebug.Log("Login.onClickPopupOk");
        Util.SetButtonEnable( btnJoin, btnJoin.GetComponent<UISprite>() ,  true);
        MsgBox.closePopup();
    }


	private IEnumerator StartLogin( ){
        GameDebug.Log("Login.StartLogin");
        Util.SetButtonEnable( btnLogin, null ,  false);
        _DEFAULT_ID_ = In_LoginID.value;
        _DEFAULT_PWD_ = In_LoginPwd.value;

        if (!string.IsNullOrEmpty(_DEFAULT_ID_) && !string.IsNullOrEmpty(_DEFAULT_PWD_)) {
			yield return StartCoroutine( loginAccount() );
		} else if (string.IsNullOrEmpty(_DEFAULT_ID_) || string.IsNullOrEmpty(_DEFAULT_PWD_)) {
			MsgBox.show(LanguageManager.Instance.GetTextValue("code.75"));
		}
        Util.SetButtonEnable( btnLogin, null ,  true);
	}

    public void gotoVillage(int charCount, int clearedTutoCount)
    {
        GameDebug.Log("Login.gotoVillage:" + charCount + "," + clearedTutoCount);

        Singleton<SoundManager>.Instance.StopBGM();

        Singleton<IGAWManager>.Instance.setUserId(string.Concat(UserCode,"_",System.Convert.ToInt32(NetworkConnect.ServerIdx)));

        IgaworksUnityPluginAOS.LiveOps.flushTargetingData();

        switch (charCount)
        {
            case 0:
                EnterLoadPage.Loading_Number = Loading_Scene.Loading_CharacterCreate_Scene;
                break;
            case 1:
                if (!NewTutorialManger.FORCED_SKIP_TUTODUNGEON && clearedTutoCount == 0 && !NewTutorialManger.FORCED_SKIP_TUTORIAL)
                {
                    NewTutorialManger.initForFirstTutorial();
                    EnterLoadPage.Loading_Number = Loading_Scene.Loading_Dungeon_Scene;
                }
                else
                {
                    EnterLoadPage.Loading_Number = Loading_Scene.Loading_POPOVillage_Scene;
                }
                break;
            default:
                Debug.LogError("Login.checkIDbyKakaoID error : undefind [char] value");
                break;
        }

        if (DunCallSample._VerCDN)
        {
            string path = string.Format("{0}/{1}", ServerInfoManager.Instance.PatchMapURL, "loading.asset");
            StartCoroutine(AssetbundleManager.downloadAssetBundle(path, "Loading"));
        }
        else
            Application.LoadLevelAsync("Loading");

        Singleton<HeartBeat>.Instance.check();
        
    }

    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape) && !Exit.activeInHierarchy) {
            Exit.SetActive(true);
        }
    }

    void OnDestroy() {
        instance = null;

        if (!GooglePlayConnection.IsDestroyed)
            GooglePlayConnection.ActionConnectionResultReceived -= ActionConnectionResultReceived;

        DestroyImmediate(LoginTexture);
    }

    #region EventCallback
    void APP_Cancel() {
        Application.CancelQuit();
        Exit.SetActive (false);
    }
    void OnClickQuit() {
        Exit.SetActive (false);
        Application.Quit();
    }
    void OnClickCancel() {
        Exit.SetActive (false);
        Application.CancelQuit();
    }

    #endregion
}
#endif
