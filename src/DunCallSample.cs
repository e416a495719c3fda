using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The patcher of the Login scene, and the build's download settings. At the end of the
/// publisher logo it brings the bundles up to date (only when the build downloads from the CDN)
/// and loads the tables, then hides itself and lets Login go on; when Login shows it again after
/// a login, it sends the player on to the village.
/// These values are the ones the game runs under here: no CDN download, the tables from the
/// game's own resources.
/// </summary>
public class DunCallSample : MonoBehaviour
{
	public static bool _VerCDN = false;
	public static int NetVersion = 1;
	public static bool b_download = true;
	public static string m_Network = string.Empty;
	public static DunCallSample _DunCall = null;

	public GameObject NetworkBox;

	private bool m_isPatched = false;

	void Awake()
	{
		_DunCall = this;
	}

	void OnEnable()
	{
		if (m_isPatched)
		{
			Login.instance.gotoVillage(Login.instance.i_charCnt, Login.instance.i_tutorialCnt);
		}
	}

	void OnDestroy()
	{
		_DunCall = null;
	}

	public void StartPatcher()
	{
		StartCoroutine(Patch());
	}

	IEnumerator Patch()
	{
		if (_VerCDN)
		{
			yield return StartCoroutine(DownloadAssetbundles());
		}
		yield return StartCoroutine(Singleton<XMLSingleton>.Instance.DownloadXML());

		m_isPatched = true;
		gameObject.SetActive(false);
		Login.instance.SendMessage("ShowBIAnimation");
	}

	/// <summary>
	/// Reads the CDN's patch list and downloads each bundle of AssetbundleManager's update list
	/// from the build's CDN folder.
	/// </summary>
	public IEnumerator DownloadAssetbundles()
	{
		WWW list = new WWW(ServerInfoManager.Instance.Domain + ServerInfoManager.Instance.CDNPath + PatchListManager.FILE);
		yield return list;
		if (string.IsNullOrEmpty(list.error))
		{
			PatchListManager.Read(list.text);
		}
		System.IO.Directory.CreateDirectory(CDNInfoManager.Instance.DataPath);
		AssetbundleManager.Load();
		foreach (KeyValuePair<string, AssetHashInfo> temp in AssetbundleManager.UpdateList)
		{
			WWW www = new WWW(ServerInfoManager.Instance.Domain + ServerInfoManager.Instance.CDNPath + temp.Key);
			yield return www;
			AssetbundleManager.SaveToFile(temp.Key, temp.Value.HashCode, temp.Value.Prefabs, www);
		}
		AssetbundleManager.Save();
		AssetbundleManager.GeneBundleRef();
		AssetbundleManager.ReleaseUpdateList();
	}
}
