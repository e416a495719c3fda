/*
 * Tracks asset bundles kept on local storage and loads prefabs and other objects from them, and
 * separately keeps scene bundles fetched by URL and version. Load must run first: it creates the
 * static dictionaries, reads the encrypted record file of bundle paths, hashes and prefab names,
 * compares it with PatchListManager.PatchList to fill the update list and delete stale files, then
 * empties the record file. SaveToFile writes each downloaded bundle after a hash check, Save
 * writes the records back, and GeneBundleRef builds the prefab-to-bundle map that the LoadFrom
 * methods use. Those methods keep every opened bundle in m_BundleRef until UnloadBundle runs. The
 * download coroutines use their own dictionary, keyed by url plus version.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text;

public sealed class AssetbundleManager
{
    /// <summary>
    /// Holds a bundle taken from a finished WWW download, together with the url and version that
    /// form its dictionary key.
    /// </summary>
    private class AssetBundleRef
    {
        public AssetBundle assetBundle;
        public int version;
        public string url;
        public AssetBundleRef(string strUrlIn, int intVersionIn)
        {
            url = strUrlIn;
            version = intVersionIn;
        }
    };

    /// <summary>
    /// Key strings for SecurityManager: FILE_SEC_KEY encrypts the record file name, and
    /// BUNDLE_SEC_KEY encrypts and decrypts each record line.
    /// </summary>
    private static readonly string FILE_SEC_KEY = "FILE_KEY";
    private static readonly string BUNDLE_SEC_KEY = "BNDL_KEY";

    /// <summary>
    /// Maps a bundle path relative to PackagePath to its hash and prefab names. LoadAssetbundles
    /// and CompareWithPatchList fill it, SaveToFile updates it, and Save persists it.
    /// </summary>
    private static Dictionary<string, AssetHashInfo> m_Assetbundles = null;
    /// <summary>
    /// Bundles that need downloading: ones new in the patch list, ones whose file is missing, or
    /// ones whose hash differs from the patch list.
    /// </summary>
    private static Dictionary<string, AssetHashInfo> m_UpdateList = null;
    /// <summary>
    /// Maps a prefab name to the bundle path that holds it. GeneBundleRef builds it and every
    /// LoadFrom method reads it.
    /// </summary>
    private static Dictionary<string, AssetbundleInfo> m_AssetbundleRef = null;
    /// <summary>
    /// Bundles already opened from disk, keyed by bundle path, so later loads from the same file
    /// reuse them instead of opening it again.
    /// </summary>
    private static Dictionary<string, AssetBundle> m_BundleRef = null;

    public static Dictionary<string, AssetHashInfo> UpdateList
    {
        get { return m_UpdateList; }
    }


    public static GameObject Obj=null;
    /// <summary>
    /// Download and scene-load progress from 0 to 1, written by downloadAssetBundle for other code
    /// to poll.
    /// </summary>
    public static float f_value;
	/// <summary>
	/// Keyed by url followed by the version number as text. For example, "scene.bundle" with
	/// version 3 gives the key "scene.bundle3".
	/// </summary>
	static Dictionary<string, AssetBundleRef> dictAssetBundleRefs;

    private AssetBundle m_bundle;

	/// <summary>
	/// Created here rather than in Load, so the download coroutines and getAssetBundle work even if
	/// Load never ran.
	/// </summary>
	static AssetbundleManager() {
		dictAssetBundleRefs = new Dictionary<string, AssetBundleRef>();

	}
    /**
     * 파일에서 AssetBundle 정보 Load.
     */
    public static void Load()
    {
        // The dictionaries must exist before LoadAssetbundles adds records and
        // CompareWithPatchList fills the update list.
        CheckAssetDictionary();
        LoadAssetbundles();
    }

    /// <summary>
    /// Strips prefixes by length only, without checking their text: the url must start with Domain
    /// followed by CDNPath. For example, a 10-character Domain and a 5-character CDNPath remove the
    /// first 15 characters. A shorter url makes Remove throw.
    /// </summary>
    public static string GetPath(string url)
    {
        if (string.IsNullOrEmpty(url))
        {
            Debug.LogError("url is invalid.");
            return string.Empty;
        }

        string temp = url;

        temp = temp.Remove(0, ServerInfoManager.Instance.Domain.Length);
        temp = temp.Remove(0, ServerInfoManager.Instance.CDNPath.Length);

        return temp;
    }

    /// <summary>
    /// Dictionary keys are already unique, so the result equals m_UpdateList.Count. It is 0 before
    /// Load and after ReleaseUpdateList.
    /// </summary>
    public static int GetUpdateBundleCount()
    {
        if (null == m_UpdateList)
        {
            return 0;
        }

        List<string> counter = new List<string>();

        foreach (KeyValuePair<string, AssetHashInfo> temp in m_UpdateList)
        {
            if (counter.Contains(temp.Key))
            {
                continue;
            }

            counter.Add(temp.Key);
        }

        return counter.Count;
    }

    /// <summary>
    /// Returns true without writing anything when Load has not run or the key is not tracked.
    /// Returns false on a WWW error, a failed decompression, a hash mismatch or an IOException.
    /// Only a full success updates the in-memory hash and prefabs, and Save must still run to
    /// persist them.
    /// </summary>
    public static bool SaveToFile(string key, string hashCode, List<string> prefabs, WWW www)
    {
        if (null == m_Assetbundles)
        {
            return true;
        }

        if (!m_Assetbundles.ContainsKey(key))
        {
            return true;
        }

        if (null == www)
        {
            Debug.LogError("WWW parameter is invalid.");
            return false;
        }

        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.LogError(string.Format("Error : {0}", www.error));
            return false;
        }

        StringBuilder path = new StringBuilder();

        path.Append(CDNInfoManager.Instance.PackagePath);
        // Drops the last character of PackagePath so that every segment below can be appended with
        // its own "/". For example, PackagePath "P/" and key "Chars/hero.bundle" create the
        // directory "P/Chars" and give the file path "P/Chars/hero.bundle".
        path.Remove(path.Length - 1, 1);

        List<string> splitedPath = key.Split(new char[] { '/', '\\' }).ToList<string>();
        string directoryPath = string.Empty;

        foreach (string temp in splitedPath)
        {
            path.Append("/");
            path.Append(temp);

            // A segment with no dot counts as a directory and is created if absent. A segment
            // containing a dot counts as the file name and is not created here.
            if (!temp.Contains('.'))
            {
                directoryPath = path.ToString();

                if (!Directory.Exists(directoryPath))
                {
                    Directory.CreateDirectory(directoryPath);
                }
            }
        }

        try
        {


        byte[] bytes = www.bytes;

        // The hash is computed on the decompressed bytes, so hashCode must describe the bundle
        // after decompression, and those are the bytes written to disk.
        byte[] decompressedBytes = CLZF2.Decompress(www.bytes);

        if (null == decompressedBytes)
        {
            Debug.LogError(string.Format("SaveToFile Decompress Fail : {0}", key ));
            return false;
        }

        MD5Hash.GetInstance();

        string md5Hash = MD5Hash.GetInstance().GetHashCodeInMemory(decompressedBytes);

        // An empty computed hash or any difference from hashCode rejects the download before the
        // file is opened, so an existing file on disk is left untouched.
        if (string.IsNullOrEmpty(md5Hash) || 0 != hashCode.CompareTo(md5Hash))
        {
            Debug.LogError(string.Format("SaveToFile hashcode is invalid : {0}\nGeneratedHash : {1}\nOriginalHash : {2}", key, md5Hash, hashCode));
            decompressedBytes = null;

            return false;
        }
        // FileMode.Create replaces any existing file at this path, so an updated bundle overwrites
        // the older one.
        FileStream filestream = new FileStream(path.ToString(), FileMode.Create);

        BinaryWriter dataWriter = new BinaryWriter(filestream);

        dataWriter.Write(decompressedBytes);

        dataWriter.Close();
        filestream.Close();
        }
        catch (IOException ex)
        {
            // Any IOException from the decompression, hash or write logs this message, shows
            // localized text in a message box and sets Time.timeScale to 0, which stops
            // time-scaled gameplay.
            Debug.LogError("[ 저장 공간 부족 ]\n저장공간이 부족합니다.\n앱이나 미디어 콘텐츠와 같은\n항목을 삭제하여 여유 공간을\n확보 후 다시 실행해주세요.");
            MsgBox.show(SmartLocalization.LanguageManager.Instance.GetTextValue("code.647"), "null");
            Time.timeScale = 0;
            return false;
        }
        // Reached only after the file was written, so the recorded hash always matches a bundle on
        // disk.
        m_Assetbundles[key].HashCode = hashCode;
        m_Assetbundles[key].Prefabs = prefabs;

        return true;
    }

    public static void ReleaseUpdateList()
    {
        // Setting the list to null makes GetUpdateBundleCount return 0 and UpdateList return null,
        // until Load creates the list again.
        if (null != m_UpdateList)
        {
            m_UpdateList.Clear();
            m_UpdateList = null;
        }
    }

    public static void Save()
    {
        
        try{

        // The record file is overwritten, not appended to, so every call rewrites the full set of
        // records.
        StreamWriter sw = new StreamWriter(GetDataPath(), false);
        StringBuilder sb = new StringBuilder();

        foreach (KeyValuePair<string, AssetHashInfo> temp in m_Assetbundles)
        {
            // Bundles with no prefab names are not written, so the next Load does not see them and
            // queues them again if the patch list still has them.
            if (temp.Value.Prefabs.Count <= 0)
            {
                continue;
            }

            sb.Remove(0, sb.Length);

            // Each plain-text record is "path#hash#prefabs", with prefabs joined by commas, for
            // example "Chars/hero.bundle#abc#Hero,HeroShadow".
            sb.Append(temp.Key);    // Assetbundle path
            sb.Append("#");
            sb.Append(temp.Value.HashCode); // Assetbundle Hashcode

            sb.Append("#");

            if (temp.Value.Prefabs.Count.Equals(1))
            {
                sb.Append(temp.Value.Prefabs[0]);
            }
            else
            {
                sb.Append(string.Join(",", temp.Value.Prefabs.ToArray()));
            }

            // Each line is encrypted on its own, because LoadAssetbundles decrypts the file line
            // by line and skips lines that fail.
            sw.WriteLine(SecurityManager.Encrypt(BUNDLE_SEC_KEY, sb.ToString()));
        }

        sw.Close();
        }
        catch (IOException ex)
        {
            Debug.LogError("[ 저장 공간 부족 ]\n저장공간이 부족합니다.\n앱이나 미디어 콘텐츠와 같은\n항목을 삭제하여 여유 공간을\n확보 후 다시 실행해주세요.");
            MsgBox.show(SmartLocalization.LanguageManager.Instance.GetTextValue("code.647"), "null");
            Time.timeScale = 0;
        }
    }

    public static void GeneBundleRef()
    {
        // Needs m_Assetbundles, so Load must have run. Run it again after downloads so that newly
        // saved prefabs become loadable.
        if (null == m_AssetbundleRef)
        {
            m_AssetbundleRef = new Dictionary<string, AssetbundleInfo>();
        }

        foreach (KeyValuePair<string, AssetHashInfo> bundle in m_Assetbundles)
        {
            foreach (string prefab in bundle.Value.Prefabs)
            {
                if (string.IsNullOrEmpty(prefab))
                {
                    continue;
                }

                // If two bundles list the same prefab, the bundle enumerated later replaces the
                // earlier mapping. Version is always set to 1.
                if (m_AssetbundleRef.ContainsKey(prefab))
                {
                    m_AssetbundleRef[prefab].File = bundle.Key;
                    m_AssetbundleRef[prefab].Version = 1;

                    continue;
                }

                m_AssetbundleRef.Add(prefab, new AssetbundleInfo(bundle.Key, 1));
            }
        }
    }

    /**
     * 패치된 PrefabName을 가진 Assetbundle 파일을 찾아서 Parse.
     * Bundle, Prefab Ref 등록 처리. (Hashcode, 파일명, PrefabName)
     */
    public static GameObject LoadFromAssetBundle(string name, Vector3 position, Quaternion rotation)
    {
        // Resolves the prefab through m_AssetbundleRef, reuses a cached bundle or opens the file
        // at PackagePath plus the bundle path, and returns a new instance at the given position
        // and rotation. Any missing step returns null, and an opened bundle stays open in
        // m_BundleRef.
        if (string.IsNullOrEmpty(name))
        {
            return null;
        }

        if (null == m_AssetbundleRef)
        {
            return null;
        }

        if (!m_AssetbundleRef.ContainsKey(name))
        {
            return null;
        }

        string assetBundlePath = m_AssetbundleRef[name].File;
        if (string.IsNullOrEmpty(assetBundlePath))
        {
            return null;
        }

        GameObject tempObj = null;
        GameObject result = null;

        // m_BundleRef exists only after Load, so this lookup needs Load to have run.
        if (m_BundleRef.ContainsKey(assetBundlePath))
        {
            tempObj = m_BundleRef[assetBundlePath].Load(name) as GameObject;
            result = Object.Instantiate(tempObj, position, rotation) as GameObject;
            return result;
        }

        string path = string.Format("{0}{1}", CDNInfoManager.Instance.PackagePath, assetBundlePath);

        if (string.IsNullOrEmpty(path))
        {
            return null;
        }

        // Bundle paths under "Packages/Data/" are refused here and never opened.
        if(path.Contains("Packages/Data/"))
        {
            return null;
        }

        AssetBundle assetbundle = AssetBundle.CreateFromFile(path);

        if (null == assetbundle)
        {
            return null;
        }

        if (!assetbundle.Contains(name))
        {
            // A bundle that lacks the asset is unloaded at once, because it is not added to
            // m_BundleRef and nothing else would release it.
            assetbundle.Unload(true);
            return null;
        }

        tempObj = assetbundle.Load(name) as GameObject;

        if (null == tempObj)
        {
            return null;
        }

        result = Object.Instantiate(tempObj, position, rotation) as GameObject;

        // The bundle is cached only after a successful load, so later prefabs from the same file
        // reuse it.
        m_BundleRef.Add(assetBundlePath, assetbundle);

        return result;
    }
    /**
     * 패치된 PrefabName을 가진 Assetbundle 파일을 찾아서 Parse.
     * Bundle, Prefab Ref 등록 처리. (Hashcode, 파일명, PrefabName)
     */
	public static GameObject LoadFromEffectBundle(string name)
    {
        // Follows the same lookup as LoadFromAssetBundle but returns the loaded asset itself, not
        // an instance. That asset belongs to the bundle and is destroyed when UnloadBundle unloads
        // the bundle.
        if (string.IsNullOrEmpty(name))
        {
            return null;
        }

        if (null == m_AssetbundleRef)
        {
            return null;
        }

        if (!m_AssetbundleRef.ContainsKey(name))
        {
            return null;
        }

        string assetBundlePath = m_AssetbundleRef[name].File;
        if (string.IsNullOrEmpty(assetBundlePath))
        {
            return null;
        }

        GameObject tempObj = null;

        if (m_BundleRef.ContainsKey(assetBundlePath))
        {
            tempObj = m_BundleRef[assetBundlePath].Load(name) as GameObject;

            return tempObj;
        }

        string path = string.Format("{0}{1}", CDNInfoManager.Instance.PackagePath, assetBundlePath);

        if (string.IsNullOrEmpty(path))
        {
            return null;
        }

        if(path.Contains("Packages/Data/"))
        {
            return null;
        }

        AssetBundle assetbundle = AssetBundle.CreateFromFile(path);

        if (null == assetbundle)
        {
            return null;
        }

        if (!assetbundle.Contains(name))
        {
            assetbundle.Unload(true);
            return null;
        }

        tempObj = assetbundle.Load(name) as GameObject;

        if (null == tempObj)
        {
            return null;
        }


        m_BundleRef.Add(assetBundlePath, assetbundle);

        return tempObj;
    }

    //에셋번들에서 로드한 UnityEngine.Object는 레퍼런스를 잡음으로써 내려지지 않는다. 
    public static Object LoadObjectFromAssetBundle(string name)
    {
        // Returns an asset of any type, not just a GameObject, without instantiating it. The
        // bundle stays cached so the asset remains valid until UnloadBundle.
        if (string.IsNullOrEmpty(name))
        {
            return null;
        }

        if (null == m_AssetbundleRef)
        {
            return null;
        }

        if (!m_AssetbundleRef.ContainsKey(name))
        {
            return null;
        }

        string assetBundlePath = m_AssetbundleRef[name].File;
        if (string.IsNullOrEmpty(assetBundlePath))
        {
            return null;
        }

        Object result = null;

        if (m_BundleRef.ContainsKey(assetBundlePath))
        {
            result = m_BundleRef[assetBundlePath].Load(name);
            return result;
        }

        string path = string.Format("{0}{1}", CDNInfoManager.Instance.PackagePath, assetBundlePath);

        // Backslashes are turned into slashes before the check below, so paths written with "\"
        // separators are also caught by the "Packages/Data/" test.
        path = path.Replace('\\', '/');

        if (path.Contains("Packages/Data/"))
        {
            return null;
        }

        AssetBundle assetbundle = AssetBundle.CreateFromFile(path);

        if (null == assetbundle)
        {
            return null;
        }

        if (!assetbundle.Contains(name))
        {
            assetbundle.Unload(true);
            return null;
        }

        result = assetbundle.Load(name);

        if (null == result)
        {
            // Unlike the GameObject loaders, a bundle whose asset loads as null is unloaded here
            // rather than left open.
            assetbundle.Unload(true);
            return null;
        }

        m_BundleRef.Add(assetBundlePath, assetbundle);

        return result;
    }

    public static GameObject LoadFromMapAssetBundle(string name)
    {
        // Instantiates with no position or rotation argument, so the instance keeps the transform
        // values stored in the prefab.
        if (string.IsNullOrEmpty(name))
        {
            return null;
        }

        if (null == m_AssetbundleRef)
        {
            return null;
        }

        if (!m_AssetbundleRef.ContainsKey(name))
        {
            return null;
        }

        string assetBundlePath = m_AssetbundleRef[name].File;
        if (string.IsNullOrEmpty(assetBundlePath))
        {
            return null;
        }

        GameObject tempObj = null;
        GameObject result = null;

        if (m_BundleRef.ContainsKey(assetBundlePath))
        {
            tempObj = m_BundleRef[assetBundlePath].Load(name) as GameObject;
            result = Object.Instantiate(tempObj) as GameObject;
            return result;
        }

        string path = string.Format("{0}{1}", CDNInfoManager.Instance.PackagePath, assetBundlePath);

        if (string.IsNullOrEmpty(path))
        {
            return null;
        }

        if(path.Contains("Packages/Data/"))
        {
            return null;
        }

        AssetBundle assetbundle = AssetBundle.CreateFromFile(path);

        if (null == assetbundle)
        {
            return null;
        }

        if (!assetbundle.Contains(name))
        {
            assetbundle.Unload(true);
            return null;
        }

        tempObj = assetbundle.Load(name) as GameObject;

        if (null == tempObj)
        {
            return null;
        }

        result = Object.Instantiate(tempObj) as GameObject;

        m_BundleRef.Add(assetBundlePath, assetbundle);

        return result;
    }

    /// <summary>
    /// The body is empty, so calls do nothing. UnloadBundle is what releases bundles.
    /// </summary>
    [System.Obsolete("에셋번들로 부르자마자 호출하면 메모리 릭이 발생합니다. 내려야 할 상황이라면 UnloadBundle을 사용하시기 바랍니다.")]
    public static void DestroyImmediateOfBundleRef(string name)
    {

    }

    public static void UnloadBundle()
    {
        // Needs Load to have created m_BundleRef.
        if (m_BundleRef.Count == 0)
        {
            return;
        }

        foreach (KeyValuePair<string, AssetBundle> temp in m_BundleRef)
        {
            // Unload(true) also destroys every asset loaded from the bundle. Objects returned by
            // LoadFromEffectBundle or LoadObjectFromAssetBundle become destroyed, and instances
            // made from them lose the meshes, textures and other assets they reference.
            temp.Value.Unload(true);
        }

        m_BundleRef.Clear();
    }

    private static void CheckAssetDictionary()
    {
        // Each dictionary is created only when null, so a repeated Load keeps the contents already
        // there.
        if (null == m_Assetbundles)
        {
            m_Assetbundles = new Dictionary<string, AssetHashInfo>();
        }

        if (null == m_UpdateList)
        {
            m_UpdateList = new Dictionary<string, AssetHashInfo>();
        }

        if (null == m_AssetbundleRef)
        {
            m_AssetbundleRef = new Dictionary<string, AssetbundleInfo>();
        }

        if (null == m_BundleRef)
        {
            m_BundleRef = new Dictionary<string, AssetBundle>();
        }
    }

    private static void LoadAssetbundles()
	{
        try{
		// The data path is read before any record parsing, so an IOException from the file read
		// also reaches the catch below.
		string assetFilePath = GetDataPath();
		
		FileInfo assetInfo = new FileInfo(assetFilePath);
		
		if (assetInfo.Exists)
		{
			string[]  temp = File.ReadAllLines(assetFilePath);
			
			string[] tempData = null;
			
			string[] tempPrefab = null;
			
			string decodedString = string.Empty;

			foreach (string line in temp)
			{
				// Lines that decrypt to empty text or contain no '#' are skipped. Every other line
				// must have at least three '#'-separated fields, or the indexing below throws.
				decodedString = SecurityManager.Decrypt(BUNDLE_SEC_KEY, line);
				
				if (string.IsNullOrEmpty(decodedString))
				{
					continue;
				}
				
				if (!decodedString.Contains('#'))
				{
					continue;
				}
				
				tempData = decodedString.Split('#');
				
				AssetHashInfo temp_AssetHashInfo = new AssetHashInfo();
				
				temp_AssetHashInfo.HashCode = tempData[1];
				
				tempPrefab = tempData[2].Split(',');
				
				foreach (string prefab in tempPrefab)
				{
					temp_AssetHashInfo.AddPrefab(prefab);
				}
				
				// A bundle path that appears twice in the file makes Add throw an
				// ArgumentException, which the IOException catch does not handle.
				m_Assetbundles.Add(tempData[0], temp_AssetHashInfo);
			}
		}

        // Patch list 와 비교 처리.
        CompareWithPatchList();

        // 파일 초기화.
        StreamWriter sw = new StreamWriter(assetFilePath, false);
        // The record file is emptied after the comparison, so records survive only in memory. If
        // Save does not run before exit, the next Load finds no records and queues every
        // patch-list bundle again.
        sw.Close();
        }
        catch (IOException ex)
        {
            Debug.LogError("[ 저장 공간 부족 ]\n저장공간이 부족합니다.\n앱이나 미디어 콘텐츠와 같은\n항목을 삭제하여 여유 공간을\n확보 후 다시 실행해주세요.");
            MsgBox.show(SmartLocalization.LanguageManager.Instance.GetTextValue("code.647"), "null");
            Time.timeScale = 0;
        }
	}
	
	private static string GetDataPath()
	{
		// The file name is the encrypted form of a fixed word placed under DataPath, so it stays
		// the same on every run.
		return string.Format("{0}{1}", CDNInfoManager.Instance.DataPath, SecurityManager.Encrypt(FILE_SEC_KEY, "Assetbundle"));
	}

	private static void CompareWithPatchList()
	{
		// Three passes. New patch entries are tracked and queued. Tracked entries are checked for
		// removal, a missing file or a changed hash. Removed entries have their files deleted.
		// Example: local {A:h1, B:h2} and patch {A:h9, C:h3} queue C and A, and delete B.
		Dictionary<string, AssetHashInfo> patchList = PatchListManager.PatchList;
		
		if (null == patchList)
		{
			Debug.LogError("Patch list is invalid.");
			return;
		}
		
		string mapsTag = "Maps";
		
		// 업데이트 리스트 등록.
		foreach (KeyValuePair<string, AssetHashInfo> temp in patchList) {
			
			// Patch entries whose path contains "Maps" are never added or queued by this pass.
			if (temp.Key.Contains (mapsTag)) {
				continue;
			}
			
			if (m_Assetbundles.ContainsKey(temp.Key)) {
				continue;
			}
			
			if (m_UpdateList.ContainsKey(temp.Key)) {
				m_UpdateList[temp.Key] = temp.Value;
			} else {
				m_UpdateList.Add(temp.Key, temp.Value);
			}
			
			// Entries added here use the patch list's own values, and the second pass also queues
			// them, because their files usually do not exist yet.
			m_Assetbundles.Add(temp.Key, temp.Value);
		}
		
		// 비교 처리.
		List<string> removeKeys = new List<string>();
		
		string filePath = string.Empty;

		// Keys to remove are only collected during this loop, because a dictionary cannot be
		// changed while it is being enumerated.
		foreach (KeyValuePair<string, AssetHashInfo> temp in m_Assetbundles)
		{
			if (!patchList.ContainsKey(temp.Key))
			{
				if (!removeKeys.Contains(temp.Key))
				{
					removeKeys.Add(temp.Key);
				}
				
				continue;
			}
			
			filePath = string.Format("{0}{1}", CDNInfoManager.Instance.PackagePath, temp.Key);
			
			// A missing file is queued even when the hashes match, so a deleted file is downloaded
			// again.
			if (!File.Exists(filePath))
			{
				if (m_UpdateList.ContainsKey(temp.Key))
				{
					m_UpdateList[temp.Key] = patchList[temp.Key];
				}
				else
				{
					m_UpdateList.Add(temp.Key, patchList[temp.Key]);
				}
				
				continue;
			}
			
			// check hashcode
			if (!patchList[temp.Key].HashCode.Equals(temp.Value.HashCode))
			{
				if (m_UpdateList.ContainsKey(temp.Key))
				{
					m_UpdateList[temp.Key] = patchList[temp.Key];
				}
				else
				{
					m_UpdateList.Add(temp.Key, patchList[temp.Key]);
				}
			}
		}
		
		string temp2=string.Empty;

		// 제거되어야 할 Assetbundle 처리.
		foreach (string temp in removeKeys)
		{
			if (string.IsNullOrEmpty(temp))
			{
				continue;
			}
			
			if (m_Assetbundles.ContainsKey(temp))
			{
				temp2 = string.Format("{0}{1}", CDNInfoManager.Instance.PackagePath, temp);
			}
			else if (patchList.ContainsKey(temp))
			{
				
				temp2 = string.Format("{0}{1}", CDNInfoManager.Instance.PackagePath, temp);
			}
			else
			{
				continue;
			}
			
			// The file is deleted only if present, and the record is removed either way, so the
			// next Save does not write it.
			FileInfo fileinfo = new FileInfo(temp2);
			
			if (fileinfo.Exists)
			{
				File.Delete(temp2);
			}
			
			m_Assetbundles.Remove(temp);
		}
	}


	//AssetBundle 가져 오기 
	public static AssetBundle getAssetBundle(string url, int version)
	{	
		// Only bundles registered by downloadAssetBundle or downloadCache during this run are
		// found. Anything else logs an error and returns null.
		string keyName = url + version.ToString ();
		AssetBundleRef bundleRef;
		if( dictAssetBundleRefs.TryGetValue( keyName, out bundleRef ) )		//로드 되어 있는지 
		{
			return bundleRef.assetBundle;
		}
		else
		{
			Debug.LogError ("유니티 캐시에 존재하지 않는 파일이다.");
			return null;
		}
	}

	// download an asset bundle. when done, call the loadLevel with the name

	public static IEnumerator downloadAssetBundle(string url, string SceneName)
	{
		// The version comes from WorldData's VERSCENE and forms part of the key, so a new version
		// is treated as a bundle not yet loaded. A bundle already registered skips the download
		// and goes straight to loading the scene.
		int version = Singleton<WorldData>.Instance.m_versionData.VERSCENE;

		string keyName = url + version.ToString ();
		
		AsyncOperation async = null;
		

        if ( dictAssetBundleRefs.ContainsKey( keyName ) ) 		//로드 되어 있으면 끝 
		{
			

			async = Application.LoadLevelAsync( SceneName );

			if (false == async.isDone)
			{
				GameUtils.GameDebug.Log ("LoadLevelAsync progress = " + async.progress);
				f_value = 0.95f;
				
				yield return new WaitForSeconds (0.1f);
			}
			
			f_value = 1.0f;
			yield return async;
		}
		else		//다운로드 
		{
			// LoadFromCacheOrDownload uses the engine's bundle cache with url and version, so a
			// version already cached is read locally instead of downloaded.
			using (WWW www = WWW.LoadFromCacheOrDownload( url, version ))
			{
				f_value = 0.0f;
				
				// Copies the download progress into f_value every 0.1 seconds until the request
				// finishes.
				while (!www.isDone)
				{
					f_value = www.progress;
					yield return new WaitForSeconds (0.1f);
				}

				f_value = 1.0f;

				
				yield return www;
				
				if( www.error != null )
				{
					// CleanCache empties the whole bundle cache, not only this url, so every
					// bundle is fetched again next time. Closing the dialog quits the application.
					Caching.CleanCache();
					Debug.Log( www.error );
					
					AndroidMessage msg = AndroidMessage.Create( "error", "데이터 갱신 오류. \n 게임을 재접속해주세요." );

                    msg.OnComplete = () =>
                    {
						OnClickQuit();
                        return;
                    };
					
					yield break;
				}
				
				// The bundle is registered before the scene load starts, because a scene stored in
				// a bundle can only load while that bundle is loaded.
				AssetBundleRef abRef = new AssetBundleRef( url, version );
				abRef.assetBundle = www.assetBundle;
				dictAssetBundleRefs.Add( keyName, abRef );
				
				async = Application.LoadLevelAsync( SceneName );
				
				

			}
			
			
		}
    }
	
	public static void OnClickQuit()
	{
		Application.Quit();
	}

	// download an asset bundle and keep it in the cache

	public static IEnumerator downloadCache(string url, int version)
	{

		
		// Only downloads and registers the bundle, without loading a scene. A bundle already
		// registered just waits one frame.
		string keyName = url + version.ToString ();
		
		if( dictAssetBundleRefs.ContainsKey( keyName ) )		//로드 되어 있으면 끝
		{
			AssetBundle bundle = getAssetBundle (url, version);
			
			yield return null;
		}
		else		//다운로드 해라 
		{
			using (WWW www = WWW.LoadFromCacheOrDownload( url, version ))
			{
				yield return www;
				
				if( www.error != null )
				{
					// Unlike downloadAssetBundle, an error here is thrown as an exception instead
					// of shown in a dialog, and the cache is left alone.
					throw new System.Exception( "WWW download:" + www.error );
				}
				
				AssetBundleRef abRef = new AssetBundleRef( url, version );
				abRef.assetBundle = www.assetBundle;
				dictAssetBundleRefs.Add( keyName, abRef );
				
			}
			
			
		}
	}

	public static void Unload(string url, int version, bool allObjects)
	{

		
		// Does nothing when the url and version pair is not registered. allObjects is passed
		// straight to AssetBundle.Unload, and the key is removed so a later download can register
		// the pair again.
		string keyName = url + version.ToString ();
		
		AssetBundleRef abRef;
		if( dictAssetBundleRefs.TryGetValue( keyName, out abRef ) )		//로드 되어 있는지 
		{
			GameUtils.GameDebug.Log("@@@@@@@@");
			abRef.assetBundle.Unload( allObjects );
			abRef.assetBundle = null;
			
			dictAssetBundleRefs.Remove( keyName );
			
			
			GameUtils.GameDebug.Log("!@#!@#");
		}

    }
}
