// Stand-in for the Crittercism crash-report plug-in: calls are recorded and nothing is sent.
using System.Collections.Generic;

public static class CrittercismAndroid
{
	/// <summary>Each call, as "Method(arguments)", in order.</summary>
	public static readonly List<string> recorded = new List<string>();

	public static void Init(string appId, CrittercismConfig config)
	{
		recorded.Add("Init(" + appId + ", " + config.customVersionName + ", " + config.logcatReportingEnabled + ")");
	}

	public static void SetLogCallBack() { recorded.Add("SetLogCallBack()"); }

	public static void SetUsername(string username) { recorded.Add("SetUsername(" + username + ")"); }

	public static void SetMetadata(string[] keys, string[] values)
	{
		recorded.Add("SetMetadata(" + string.Join(", ", keys) + " = " + string.Join(", ", values) + ")");
	}
}

public class CrittercismConfig
{
	internal string customVersionName;
	internal bool logcatReportingEnabled;

	public void SetCustomVersionName(string name) { customVersionName = name; }

	public void SetLogcatReportingEnabled(bool enabled) { logcatReportingEnabled = enabled; }
}
