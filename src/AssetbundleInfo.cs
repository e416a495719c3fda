/// <summary>
/// Which bundle file holds a prefab, and its version.
/// </summary>
public class AssetbundleInfo
{
	public string File;
	public int Version;

	public AssetbundleInfo(string file, int version)
	{
		File = file;
		Version = version;
	}
}
