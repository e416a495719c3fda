/*
 * Builds one shared instance that works out, once, where content lives: a server info URL built
 * from the region, build type, platform and bundle version, plus two folders under the app's
 * persistent data path. The constructor fills every field in a fixed order and the properties only
 * return the stored values.
 */
using UnityEngine;

public sealed class CDNInfoManager
{
    private static CDNInfoManager m_Instance = null;

    private readonly string DOMAIN = "http://cdn.contentstore.example";

    private string m_DataPath;
    private string m_PackagePath;
    private string m_ServerURL;
    private string m_BuildType;
    private string m_Local = "KR";

    /// <summary>
    /// InitServerURL reads m_BuildType and m_Local, so InitBuildType must run before it or the URL
    /// would contain an empty build segment.
    /// </summary>
    private CDNInfoManager()
    {
        InitBuildType();
        InitServerURL();
        InitDataPath();
        InitPackagePath();
    }

    public static CDNInfoManager Instance
    {
        get
        {
            // The constructor runs only on the first access, so all the paths are computed once
            // per run.
            if (null == m_Instance)
            {
                m_Instance = new CDNInfoManager();
            }

            return m_Instance;
        }
    }

    public string Domain
    {
        get { return DOMAIN; }
    }

    public string Local
    {
        get { return m_Local; }
    }

    public string DataPath
    {
        get { return m_DataPath; }
    }

    public string PackagePath
    {
        get { return m_PackagePath; }
    }

    public string ServerURL
    {
        get { return m_ServerURL; }
    }

    public string BuildType
    {
        get { return m_BuildType; }
    }

    private void InitBuildType()
    {
        m_BuildType = "LIVE";
    }

    private void InitServerURL()
    {
        string mPlatform = string.Empty;

        // The Windows editor takes the Android branch, so editor runs request AOS content.
        if (Application.platform.Equals(RuntimePlatform.Android) || Application.platform.Equals(RuntimePlatform.WindowsEditor))
        {
            mPlatform = "AOS";
        }
        else
        {
            mPlatform = "IOS";
        }
        // With region KR, build LIVE, Android and a bundle version V, this gives
        // "KR/LIVE/AOS/V/ServerInfo.bhd".
        string serverBase = string.Format("{0}/{1}/{2}/{3}/ServerInfo.bhd", m_Local, m_BuildType, mPlatform, BuildDefine.BundleVersion);

        GameUtils.GameDebug.Log("DOMAIN : " + DOMAIN);
        GameUtils.GameDebug.Log("serverBase : " + serverBase);

        m_ServerURL = string.Format("{0}/{1}", DOMAIN, serverBase);
    }

    private void InitDataPath()
    {
		// The trailing slash lets callers append file names directly.
		m_DataPath = string.Format("{0}/{1}/", Application.persistentDataPath, "GameDatas");
    }

    private void InitPackagePath()
    {
        m_PackagePath = string.Format("{0}/{1}/", Application.persistentDataPath, "Packages");
    }
}
