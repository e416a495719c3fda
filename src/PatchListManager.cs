using System.Collections.Generic;

/// <summary>
/// The CDN's list of asset bundles (path to hash and prefabs) that AssetbundleManager compares
/// the downloaded ones with.
/// </summary>
public static class PatchListManager
{
	public static Dictionary<string, AssetHashInfo> PatchList = null;
}
