using System.Collections.Generic;

/// <summary>
/// One asset bundle of the patch list: its hash and the prefabs it holds.
/// </summary>
public class AssetHashInfo
{
	public string HashCode = string.Empty;
	public List<string> Prefabs = new List<string>();

	public void AddPrefab(string prefab)
	{
		Prefabs.Add(prefab);
	}
}
