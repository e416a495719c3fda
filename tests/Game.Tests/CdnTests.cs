using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using Xunit;

// The CDN build: the Login scene's patcher reads the CDN's patch list, downloads each bundle it
// lacks (kept by path and hash in the data folder) and, in the build that reads the tables in their
// binary form, loads them from the downloaded table bundles.
public partial class VillageTests
{
	const string CdnFolder = "KR/LIVE/AOS/1.0.0/";

	// a bundle in the engine stand-in's form: each asset's name, art path, components, and bytes (-1: art)
	static byte[] CdnBundle(params (string Name, string Path, byte[] Bytes)[] assets)
	{
		MemoryStream stream = new MemoryStream();
		using (BinaryWriter writer = new BinaryWriter(stream))
		{
			writer.Write(assets.Length);
			foreach (var asset in assets)
			{
				writer.Write(asset.Name);
				writer.Write(asset.Path);
				writer.Write("");
				writer.Write(asset.Bytes == null ? -1 : asset.Bytes.Length);
				if (asset.Bytes != null) writer.Write(asset.Bytes);
			}
		}
		return stream.ToArray();
	}

	// the Login scene of the CDN build, served the patch list of these bundles (path to bytes), up to
	// the end of its patcher; the data folder stays, as a new start of the program finds it
	void StartCdnLogin(Dictionary<string, byte[]> bundles, bool again)
	{
		ForgetBundleLists();
		if (again)
		{
			Application.LoadLevel("Login");
			Host.Run(Host.FrameTime);
		}
		else Start("Login", endpoint => LocalServer.Answer(100));
		string list = string.Join("\n", bundles.Select(b => b.Key + "#" + Convert.ToHexStringLower(MD5.HashData(b.Value)) + "#" + Path.GetFileNameWithoutExtension(b.Key)));
		server.Files = endpoint => endpoint == CdnFolder + "PatchList.txt" ? Encoding.UTF8.GetBytes(list)
			: bundles.TryGetValue("/" + endpoint.Substring(CdnFolder.Length), out byte[] bundle)
			// LZF literal runs, as the patcher decompresses a download
			? bundle.Chunk(32).SelectMany(run => run.Prepend((byte)(run.Length - 1))).ToArray() : null;
		PlayerPrefs.SetInt("ServerIndex", 2);
		PlayerPrefs.SetString("Locale", "en");
		Host.RunUntil(() => GameObject.Find("/Login/Patcher") == null && GameObject.Find("/Login/PanelLogin") != null, 20f);
	}

	// as a new start of the program: nothing of the last one's bundle lists is in memory
	static void ForgetBundleLists()
	{
		foreach (FieldInfo field in typeof(AssetbundleManager).GetFields(BindingFlags.NonPublic | BindingFlags.Static).Where(f => f.Name.StartsWith("m_")))
			field.SetValue(null, null);
		PatchListManager.PatchList = null;
	}

	void EndCdn()
	{
		DunCallSample._VerCDN = false;
		XMLSingleton.readType = TABLE_READ_TYPE.LOCAL_XML;
		ForgetBundleLists();
	}

	[Fact]
	public void TheCdnBuildDownloadsEachBundleOnceAndAgainWhenItsHashChanges()
	{
		DunCallSample._VerCDN = true;
		try
		{
			var bundles = new Dictionary<string, byte[]>
			{
				["/Creatures/Warrior.unity3d"] = CdnBundle(("Warrior", "Character/Warrior", null)),
				["/Textures/Loading1.unity3d"] = CdnBundle(("Loading1", "Texture/Loading1", null)),
			};
			StartCdnLogin(bundles, false);
			Assert.Single(server.Sent(CdnFolder + "Creatures/Warrior.unity3d"));
			Assert.Single(server.Sent(CdnFolder + "Textures/Loading1.unity3d"));
			Assert.Equal(bundles["/Creatures/Warrior.unity3d"], File.ReadAllBytes(CDNInfoManager.Instance.PackagePath + "/Creatures/Warrior.unity3d"));
			Assert.Equal("Warrior(Clone)", CDNLoadManager.CreateModel("Warrior", Vector3.zero, Quaternion.identity).name);

			// the next start finds both kept with their hashes and downloads nothing
			StartCdnLogin(bundles, true);
			Assert.Equal(2, server.Sent(CdnFolder + "PatchList.txt").Length);
			Assert.Single(server.Sent(CdnFolder + "Creatures/Warrior.unity3d"));
			Assert.Single(server.Sent(CdnFolder + "Textures/Loading1.unity3d"));

			// a new version of one bundle (another hash in the list) is downloaded again, the other not
			bundles["/Creatures/Warrior.unity3d"] = CdnBundle(("Warrior", "Character/Warrior", null), ("Hunter", "Character/Hunter", null));
			StartCdnLogin(bundles, true);
			Assert.Equal(2, server.Sent(CdnFolder + "Creatures/Warrior.unity3d").Length);
			Assert.Single(server.Sent(CdnFolder + "Textures/Loading1.unity3d"));
			Assert.Equal(bundles["/Creatures/Warrior.unity3d"], File.ReadAllBytes(CDNInfoManager.Instance.PackagePath + "/Creatures/Warrior.unity3d"));
		}
		finally
		{
			EndCdn();
		}
	}

	[Fact]
	public void TheCdnBuildReadsTheTablesFromTheirExportedBinaryForm()
	{
		Host.Reset();
		Assert.True(Export.Run());
		// each table's binary form in a bundle of its own, as the CDN stand-in serves them
		Dictionary<string, byte[]> bundles = Directory.GetFiles(XMLExporter.EXPORT_PATH, "*" + XMLExporter.EXPORT_EXTENSION).ToDictionary(
			file => "/Tables/" + Path.GetFileNameWithoutExtension(file) + ".unity3d",
			file => CdnBundle((Path.GetFileNameWithoutExtension(file), "", File.ReadAllBytes(file))));
		DunCallSample._VerCDN = true;
		XMLSingleton.readType = TABLE_READ_TYPE.LIVE_BIN;
		try
		{
			StartCdnLogin(bundles, false);

			Assert.Single(server.Sent(CdnFolder + "Tables/ItemList.unity3d"));
			Assert.Equal("Iron Ore", Singleton<XMLSingleton>.Instance.dic_ItemData[5001].name);
		}
		finally
		{
			EndCdn();
		}
	}
}
