/*
 * Runs the startup screen: checks network reachability, starts the location request, sets up
 * store, immersive mode and crash reporting, then loads the "Login" scene asynchronously. The load
 * needs two flags: isGetedGeoIP, set by the getGeoIP coroutine, and isEndLogo, set on reaching
 * ENDLOGO. Both paths call GoToPatcherScene, so whichever finishes last triggers the load. Logo
 * states advance through Invoke("SetNextState", delay), with each state scheduling the next.
 */
using UnityEngine;
using System.Collections;

public class LogoManager : MonoBehaviour
{

	// 로고 상태
	private enum LOGO_STATE
	{
		SHOW1 = 0,
		FADEOUT1,
		FADEIN2,
		SHOW2,
		FADEOUT2,
		ENDLOGO,
	}

	// 타임들
	LOGO_STATE m_curState; // 현재 상태
	const float SHOW_LOGO1_TIME = 2f; // 로고 1 보여주는 시간
	const float SHOW_LOGO2_TIME = 2f; // 로고 2 보여주는 시간
	const float LOGO_FADE_TIME = 0.5f; // 로고 페이드 하는 시간
	/// <summary>
	/// Set once the location request finishes, even on error, so a failed lookup does not block the
	/// scene load.
	/// </summary>
	bool isGetedGeoIP = false;
	bool isEndLogo = false;

	public UITexture m_logoTexture1;
	public UITexture m_logoTexture2;

	public GameObject NetworkBox;

	void Awake()
	{
		GameUtils.GameDebug.Log("로고 매니저 활성화!");
		SecureProxyBridge.Initialize(this);
		GameUtils.GameDebug.Log("SecureScript 통과!");

		//인터넷 연결 확인
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			GameUtils.GameDebug.Log("네트워크 접속불가.");
			NetworkBox.SetActive(true);
			// Returning here skips the location request, so the scene cannot load until OnConnect
			// restarts it; Start still runs and sets isEndLogo.
			return;
		}
		GameUtils.GameDebug.Log("네트워크 체크 통과!");

		Time.timeScale = 1; // 타임스케일 1

		StartCoroutine(getGeoIP());

		GameUtils.GameDebug.Log("GeoIP 실행 통과!");

		switch (BuildDefine.storeType)
		{
		case STORE_TYPE.GOOGLE_PLAY:
			break;
		case STORE_TYPE.NAVER_NSTORE:
			string publickey = "YOUR_NSTORE_PUBLIC_KEY"; //NSTORE public key.
			NIAPNativeExtension.Instance.initialize(publickey); //create the singleton and initialize.
			break;
		}
		SA_Singleton<ImmersiveMode>.instance.EnableImmersiveMode();

		//Crittercism Setting
		CrittercismConfig crittercismConfig = new CrittercismConfig();
		crittercismConfig.SetLogcatReportingEnabled(true);

		string version = BuildDefine.BundleVersion;
		// Debug builds append " D" so debug and release crash reports carry different version
		// names.
		if (Debug.isDebugBuild)
		{
			version += " D";
		}

		crittercismConfig.SetCustomVersionName(version);
		CrittercismAndroid.Init ("YOUR_CRITTERCISM_APP_ID", crittercismConfig);
		CrittercismAndroid.SetLogCallBack();

		NGUITools.SetActive(m_logoTexture1.gameObject, true);
		NGUITools.SetActive(m_logoTexture2.gameObject, false);
	}

	/// <summary>
	/// Repeats the network-dependent part of Awake (location request, store setup, logo reset) but
	/// not immersive mode or crash-reporter setup; while still unreachable the box stays shown.
	/// </summary>
	void OnConnect()
	{
		//인터넷 연결 확인
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			GameUtils.GameDebug.Log("네트워크 접속불가.");

			NetworkBox.SetActive(true);
		}
		else
		{
			NetworkBox.SetActive(false);
			Time.timeScale = 1; // 타임스케일 1

			StartCoroutine(getGeoIP());

			switch (BuildDefine.storeType)
			{
			case STORE_TYPE.GOOGLE_PLAY:
				break;
			case STORE_TYPE.NAVER_NSTORE:
				string publickey = "YOUR_NSTORE_PUBLIC_KEY"; //NSTORE public key.
				NIAPNativeExtension.Instance.initialize(publickey); //create the singleton and initialize.
				break;
			}

			NGUITools.SetActive(m_logoTexture1.gameObject, true);
			NGUITools.SetActive(m_logoTexture2.gameObject, false);
		}
	}

	void GameQuit()
	{
		Application.Quit();
	}
	// Use this for initialization
	void Start()
	{
		SmartLocalization.LanguageManager.SetDontDestroyOnLoad();

		// Both branches go straight to ENDLOGO, so from Start the load waits only on the location
		// request.
		if (BuildDefine.storeType == STORE_TYPE.NAVER_NSTORE)
		{
			SetLogoState(LOGO_STATE.ENDLOGO);
		}
		else
		{
			SetLogoState(LOGO_STATE.ENDLOGO);
		}
	}

	void SetLogoState(LOGO_STATE state)
	{
		m_curState = state;

		if (state == LOGO_STATE.SHOW1)
		{
			NGUITools.SetActive(m_logoTexture1.gameObject, true);
			NGUITools.SetActive(m_logoTexture2.gameObject, false);

			m_logoTexture1.alpha = 1f;

			// The string must match SetNextState exactly, since Invoke finds the method by name;
			// with these delays SHOW1 through ENDLOGO takes 2 + 0.5 + 0.5 + 2 + 0.5 = 5.5 seconds.
			Invoke("SetNextState", SHOW_LOGO1_TIME);
		}
		else if (state == LOGO_STATE.FADEOUT1)
		{
			NGUITools.SetActive(m_logoTexture1.gameObject, true);
			NGUITools.SetActive(m_logoTexture2.gameObject, false);

			// Alpha is reset before each tween so the fade starts from a known value, and the
			// Invoke uses the same duration so the next state begins as the tween ends.
			m_logoTexture1.alpha = 1f;

			TweenAlpha.Begin(m_logoTexture1.gameObject, LOGO_FADE_TIME, 0f);

			Invoke("SetNextState", LOGO_FADE_TIME);
		}
		else if (state == LOGO_STATE.FADEIN2)
		{
			NGUITools.SetActive(m_logoTexture1.gameObject, false);
			NGUITools.SetActive(m_logoTexture2.gameObject, true);

			m_logoTexture2.alpha = 0f;

			TweenAlpha.Begin(m_logoTexture2.gameObject, LOGO_FADE_TIME, 1f);

			Invoke("SetNextState", LOGO_FADE_TIME);
		}
		else if (state == LOGO_STATE.SHOW2)
		{
			NGUITools.SetActive(m_logoTexture1.gameObject, false);
			NGUITools.SetActive(m_logoTexture2.gameObject, true);

			m_logoTexture2.alpha = 1f;

			Invoke("SetNextState", SHOW_LOGO2_TIME);
		}
		else if (state == LOGO_STATE.FADEOUT2)
		{
			NGUITools.SetActive(m_logoTexture1.gameObject, false);
			NGUITools.SetActive(m_logoTexture2.gameObject, true);

			m_logoTexture2.alpha = 1f;

			TweenAlpha.Begin(m_logoTexture2.gameObject, LOGO_FADE_TIME, 0f);

			Invoke("SetNextState", LOGO_FADE_TIME);
		}
		else if (state == LOGO_STATE.ENDLOGO)
		{
			// only pass the GeoIP if it's "ENDLOGO",
			// else lets wait until this state to check for GeoIP
			isEndLogo = true;
			GoToPatcherScene();
		}
	}

	/// <summary>
	/// Earlier calls return without effect; the call that finds both flags set starts the load.
	/// </summary>
	void GoToPatcherScene()
	{
		if (!isGetedGeoIP) return;
		if (!isEndLogo) return;

		Application.LoadLevelAsync("Login");
		// capture stacktrace messages by setting a callback
		CrittercismAndroid.SetLogCallBack();
	}

	IEnumerator getGeoIP()
	{
		WWW www = new WWW(GeoIP.GeoIPData.url);
		while (!www.isDone) { 
			GameUtils.GameDebug.Log("대기중?");
			yield return new WaitForSeconds(0.1f);
		}
		GameUtils.GameDebug.Log("접속 완료");
		// Set before the error check so a failed request still lets the load proceed with the
		// existing base URL.
		isGetedGeoIP = true;

		if (!string.IsNullOrEmpty(www.error))
		{
			GameUtils.GameDebug.Log("getGeoIP error:" + www.error);
			GoToPatcherScene();
			yield break;
		}

		var node = SimpleJSON.JSONNode.Parse(www.text);

		GeoIP.GeoIPData.country_code = (string)node["country_code"];
		GeoIP.GeoIPData.continent_code = (string)node["continent_code"];
		GeoIP.GeoIPData.timezone = (string)node["timezone"];

		// Routing applies only while baseUrl is still the default: "NA" or "SA" switch to
		// BASE_URL_A, "AS" keeps the current URL, and any other or missing code sets BASE_URL,
		// which equals the current value. For example "SA" gives BASE_URL_A.
		if (NetworkConnect.baseUrl == Define.Define.BASE_URL) {
			switch (GeoIP.GeoIPData.continent_code) {
			case "NA": case "SA":
				NetworkConnect.baseUrl = Define.Define.BASE_URL_A; break;
			case "AS":
				break;
			default:
				NetworkConnect.baseUrl = Define.Define.BASE_URL; break;
			}
		}
		GameUtils.GameDebug.Log("your continent is "+GeoIP.GeoIPData.continent_code);

		GoToPatcherScene();
	}

	void SetNextState()
	{
		GameUtils.GameDebug.Log("m_curState");
		// ENDLOGO has no successor here, so the Invoke chain stops once it is reached.
		if (m_curState == LOGO_STATE.SHOW1)
			SetLogoState(LOGO_STATE.FADEOUT1);
		else if (m_curState == LOGO_STATE.FADEOUT1)
			SetLogoState(LOGO_STATE.FADEIN2);
		else if (m_curState == LOGO_STATE.FADEIN2)
			SetLogoState(LOGO_STATE.SHOW2);
		else if (m_curState == LOGO_STATE.SHOW2)
			SetLogoState(LOGO_STATE.FADEOUT2);
		else if (m_curState == LOGO_STATE.FADEOUT2)
			SetLogoState(LOGO_STATE.ENDLOGO);
	}

	void OnDestroy()
	{
		// These destroy the UITexture components, not their GameObjects.
		DestroyImmediate(m_logoTexture1);
		DestroyImmediate(m_logoTexture2);
	}

	
}
