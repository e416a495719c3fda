using System.Collections.Generic;

/// <summary>
/// The CDN's list of asset bundles (path to hash and prefabs) that AssetbundleManager compares
/// the downloaded ones with: a file of the build's CDN folder, a line for each bundle in the form
/// AssetbundleManager keeps its own list in (path#hash#prefab,prefab).
/// </summary>
public static class PatchListManager
{
	public static readonly string FILE = "/PatchList.txt";

	public static Dictionary<string, AssetHashInfo> PatchList = null;

	public static void Read(string text)
	{
		PatchList = new Dictionary<string, AssetHashInfo>();
		foreach (string line in text.Split('\n'))
		{
			string[] fields = line.Trim().Split('#');
			if (fields.Length < 3)
			{
				continue;
			}
			AssetHashInfo info = new AssetHashInfo();
			info.HashCode = fields[1];
			foreach (string prefab in fields[2].Split(','))
			{
				info.AddPrefab(prefab);
			}
			PatchList[fields[0]] = info;
		}
	}
}
