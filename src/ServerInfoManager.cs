/// <summary>
/// The CDN addresses of this build's bundles: Domain + CDNPath is the build's folder, beside
/// CDNInfoManager's ServerInfo file.
/// </summary>
public sealed class ServerInfoManager
{
	private static ServerInfoManager m_Instance = null;

	public static ServerInfoManager Instance
	{
		get
		{
			if (null == m_Instance)
			{
				m_Instance = new ServerInfoManager();
			}

			return m_Instance;
		}
	}

	public string Domain
	{
		get { return CDNInfoManager.Instance.Domain; }
	}

	public string CDNPath
	{
		get { return string.Format("/{0}/{1}/AOS/{2}", CDNInfoManager.Instance.Local, CDNInfoManager.Instance.BuildType, BuildDefine.BundleVersion); }
	}

	public string PatchMapURL
	{
		get { return string.Format("{0}{1}/Maps", Domain, CDNPath); }
	}

	public string PatchCreatureURL
	{
		get { return string.Format("{0}{1}/Creatures", Domain, CDNPath); }
	}
}
