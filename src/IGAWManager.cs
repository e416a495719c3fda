/*
 * Sets up the analytics and LiveOps plugin once in Start, keeps this object across scene loads,
 * and starts or ends plugin sessions as the app moves between foreground and background. isInited
 * holds pause events back until Start has finished the plugin calls. InitEnableService then writes
 * default config values, turning the push service on only when no allowPush value is stored yet.
 */
using IgaworksUnityAOS;
using SmartLocalization;
using System;
using UnityEngine;

public class IGAWManager : Singleton<IGAWManager>
{
	public static readonly string POPUP_SPACE_LOGIN;

	private bool isInited;

	static IGAWManager()
	{
		IGAWManager.POPUP_SPACE_LOGIN = "login_noti";
	}

	public IGAWManager()
	{
	}

	private void InitEnableService()
	{
		ConfigManager.init();
		if (string.IsNullOrEmpty(ConfigManager.get_ConfigFile(ConfigManager.CONFIG_LINE_DEFINE.DEBUGMODE)))
		{
			ConfigManager.writeConfigFile("0", ConfigManager.CONFIG_LINE_DEFINE.DEBUGMODE);
		}
		string configFile = ConfigManager.get_ConfigFile(ConfigManager.CONFIG_LINE_DEFINE.allowPush);
		// Only a missing allowPush value turns the service on; later runs find the stored "True"
		// from bool.ToString and skip this branch, so a stored setting is never overwritten here.
		if (string.IsNullOrEmpty(configFile))
		{
			IgaworksUnityPluginAOS.LiveOps.enableService(true);
			ConfigManager.writeConfigFile(true.ToString(), ConfigManager.CONFIG_LINE_DEFINE.allowPush);
			UnityEngine.Debug.Log("InitEnableService complete");
		}
		UnityEngine.Debug.Log(string.Concat(IGAWManager.POPUP_SPACE_LOGIN, "_", LanguageManager.Instance.defaultLanguage));
	}

	private void mOnLiveOpsNotification(string str)
	{
		UnityEngine.Debug.Log(string.Concat("OnLiveOpsNotification ::::: ", str));
	}

	private void mOnReceiveDeeplinkData(string deeplink)
	{
		UnityEngine.Debug.Log(string.Concat("딥링크 데이터 ::::: ", deeplink));
	}

	private void mOnReceiveRegistrationId(string str)
	{
		UnityEngine.Debug.Log(string.Concat("mOnReceiveRegistrationId ::::: ", str));
	}

	private void OnApplicationPause(bool pauseStatus)
	{
		// Pause events can arrive before Start has set up the plugin, so they are ignored until
		// then.
		if (!this.isInited)
		{
			return;
		}
		if (!pauseStatus)
		{
			UnityEngine.Debug.Log("go to Foreground");
			IgaworksUnityPluginAOS.Common.startSession();
			IgaworksUnityPluginAOS.LiveOps.resume();
		}
		else
		{
			UnityEngine.Debug.Log("go to Background");
			IgaworksUnityPluginAOS.Common.endSession();
		}
	}

	public void setUserId(string str)
	{
		IgaworksUnityPluginAOS.Common.setUserId(str);
	}

	public void ShowCoupon()
	{
		IgaworksUnityPluginAOS.Coupon.showCouponDialog(true);
	}

	private void Start()
	{
		UnityEngine.Object.DontDestroyOnLoad(this);
		IgaworksUnityPluginAOS.InitPlugin();
		// Fetches an id string through the plugin's Java utility class; a null or empty result
		// falls back to the parameterless startApplication.
		string str = (new AndroidJavaClass("com.igaworks.unity.IgawUnityUtilityAOS")).CallStatic<string>("getAndroidId", new object[0]);
		UnityEngine.Debug.Log(string.Concat("IMEI:", str));
		if (!string.IsNullOrEmpty(str))
		{
			IgaworksUnityPluginAOS.Common.startApplication(str);
		}
		else
		{
			UnityEngine.Debug.Log("IMEI is null or empty");
			IgaworksUnityPluginAOS.Common.startApplication();
		}
		IgaworksUnityPluginAOS.Common.startSession();
		IgaworksUnityPluginAOS.LiveOps.setRegistrationIdEventListener();
		IgaworksUnityPluginAOS.OnReceiveRegistrationId = new IgaworksUnityPluginAOS.onReceiveRegistrationId((string regId) => UnityEngine.Debug.Log(string.Concat("ReceiveRegistrationId :::: Registration ID", regId)));
		IgaworksUnityPluginAOS.LiveOps.initialize(AndroidNativeSettings.Instance.GCM_SenderId);
		IgaworksUnityPluginAOS.LiveOps.setNotificationIconStyle("push_small", "push_small", "00000000");
		IgaworksUnityPluginAOS.LiveOps.requestPopupResource();
		IgaworksUnityPluginAOS.OnReceiveDeeplinkData = new IgaworksUnityPluginAOS.onReceiveDeeplinkData(this.mOnReceiveDeeplinkData);
		IgaworksUnityPluginAOS.OnReceiveRegistrationId = new IgaworksUnityPluginAOS.onReceiveRegistrationId(this.mOnReceiveRegistrationId);
		// Set once all plugin calls above have returned and before the config step.
		this.isInited = true;
		this.InitEnableService();
	}
}
