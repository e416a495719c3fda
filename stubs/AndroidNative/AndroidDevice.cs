// Stand-in for the Android Native plug-in's device services: settings, locale, push registration and immersive mode; there is no device here, so they hold nothing and do nothing.

public class AndroidNativeSettings
{
	public static readonly AndroidNativeSettings Instance = new AndroidNativeSettings();

	/// <summary>No push sender is configured.</summary>
	public string GCM_SenderId = string.Empty;
}

public class AndroidNativeUtility : SA_Singleton<AndroidNativeUtility>
{
	/// <summary>The device would answer with its locale; nothing here listens for it.</summary>
	public void LoadLocaleInfo()
	{
	}
}

public class GoogleCloudMessageService : SA_Singleton<GoogleCloudMessageService>
{
	/// <summary>No device registers for push, so there is no id.</summary>
	public string registrationId { get { return null; } }
}

public class ImmersiveMode : SA_Singleton<ImmersiveMode>
{
	public void EnableImmersiveMode()
	{
	}
}
