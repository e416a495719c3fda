// Stand-in for the game's CDN, which a CDN build downloads from at its start: under the build's
// folder (ServerInfoManager's Domain + CDNPath, e.g. /KR/LIVE/AOS/1.0.0) the patch list, each bundle
// it names (LZF blocks, their MD5 in the list) and the scene bundles under Maps/. The bundles hold
// blank art, as the engine stand-in's bundles do: each asset's name, the resource path of its art and
// the components its prefab carries; the table bundles hold the tables' binary form, written by the
// game's own XMLExporter (the start's export command) from src/Resources/XML.
using System.Diagnostics;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;

static class Cdn
{
    // an asset of a bundle: the art at a resource path with its prefab's components, or a text asset's bytes
    record Asset(string Name, string Path, string Components, byte[] Bytes);

    public static void MapCdn(this WebApplication app)
    {
        IEnumerable<string> Column(string table, string column) =>
            XDocument.Load(Path.Combine("src", "Resources", "XML", table + ".xml")).Root.Elements("Row")
                .Select(row => (string)row.Element(column)).Where(value => !string.IsNullOrEmpty(value)).Distinct();
        IEnumerable<Asset> Art(string folder, IEnumerable<string> names, string components = "") =>
            names.Select(name => new Asset(name, folder + name, components, null));

        // the blank art the game loads from bundles in a CDN build, by the resource paths its other
        // build loads them from
        var art = new Dictionary<string, Asset[]>
        {
            ["/Creatures/Characters.unity3d"] = Art("Character/", Column("JobTable", "JT_Mod")).ToArray(),
            ["/Creatures/Monsters.unity3d"] = Art("Monster/", Column("Monster", "MT_Model").Concat(Column("PetXml", "Cre_Model")).Distinct()).ToArray(),
            // a map's points and the map whose renderers the loader lists
            ["/Dungeons/Dungeons.unity3d"] = Art("MAPS/", Column("MapInlevTable", "MLT_File"))
                .Concat(Art("MAPS/", Column("MapInlevTable", "MLT_LightMapName"), "MapDataMeshRender")).ToArray(),
            ["/Textures/Loading.unity3d"] = Art("Texture/", Enumerable.Range(0, 8).Select(i => "Loading" + i)).ToArray(),
            ["/Textures/Shop.unity3d"] = Art("Texture/", new[] { "oneday", "oneday_en" }).ToArray(),
            ["/Atlases/Items.unity3d"] = Art("Atlas/", new[] { "at_Item_WEAPON", "at_Item_DRESS", "at_Item_ABILITY", "at_Item_ETC", "At_Pet" }, "UIAtlas").ToArray(),
            ["/Effects/Creature.unity3d"] = Art("Effects/Creature/", new[] { "Job_OFF", "Job_DEF", "Job_REC", "Job_Tighten", "Job_Weaken" }).ToArray(),
            // a boss's arrival, named after its model
            ["/Effects/Boss.unity3d"] = Art("Effects/Boss/", Column("Monster", "MT_Model").Select(model => model + "_Regeon")).ToArray(),
            // the lobby's effects and the pets' rank marks
            ["/Effects/Robby.unity3d"] = Art("Effects/Robby/", new[] { "GoldBoxStar", "Streng_ING", "EV_ING", "EV_ING2", "EV_SUC", "EV_FAIL", "EV_Gacha", "EV_ItemGacha" }
                .Concat(Enumerable.Range(1, 7).Select(rank => "Rank0" + rank))).ToArray(),
            ["/Effects/SC.unity3d"] = Art("Effects/SC/", new[] { "Ready_SC" }).ToArray(),
        };
        // the scenes the game loads from the CDN's Maps folder, each a bundle of its own
        var scenes = new Dictionary<string, string>
        {
            ["loading.asset"] = "Loading", ["newcreatecharacter.asset"] = "NewCreateCharacter", ["popovillage.asset"] = "POPOVillage",
            ["dungeon.asset"] = "Dungeon", ["colosseum.asset"] = "Colosseum",
        };

        // the bundles of the patch list, by path, made once (the tables exported on the first request)
        var bundles = new Lazy<Dictionary<string, byte[]>>(() =>
        {
            var list = art.ToDictionary(bundle => bundle.Key, bundle => Bundle(bundle.Value));
            foreach (string file in Export())
            {
                string table = Path.GetFileNameWithoutExtension(file);
                list["/Tables/" + table + ".unity3d"] = Bundle(new[] { new Asset(table, "", "", File.ReadAllBytes(file)) });
            }
            return list;
        });
        var prefabs = art.ToDictionary(bundle => bundle.Key, bundle => string.Join(",", bundle.Value.Select(asset => asset.Name)));

        // the patch list: a line for each bundle, path#MD5 of its bytes#its assets, as AssetbundleManager keeps its own list
        app.MapGet("/{local}/{type}/AOS/{version}/PatchList.txt", () => Results.Text(string.Join("\n", bundles.Value.Select(bundle =>
            bundle.Key + "#" + Convert.ToHexStringLower(MD5.HashData(bundle.Value)) + "#"
            + (prefabs.TryGetValue(bundle.Key, out string names) ? names : Path.GetFileNameWithoutExtension(bundle.Key))))));
        // a bundle of the list as its LZF block (AssetbundleManager.SaveToFile decompresses it), or a scene's bundle as it is
        app.MapGet("/{local}/{type}/AOS/{version}/{**file}", (string file) =>
            bundles.Value.TryGetValue("/" + file, out byte[] bundle) ? Results.Bytes(Lzf(bundle))
            : file.StartsWith("Maps/") && scenes.TryGetValue(file.Substring(5), out string scene) ? Results.Bytes(Bundle(new[] { new Asset(scene, scene, "", null) }))
            : Results.NotFound());
    }

    // a bundle as the engine stand-in reads it: the count, then each asset's name, resource path,
    // components and the length and bytes of a text asset (-1 for art)
    static byte[] Bundle(IEnumerable<Asset> assets)
    {
        var stream = new MemoryStream();
        using (var writer = new BinaryWriter(stream, Encoding.UTF8))
        {
            writer.Write(assets.Count());
            foreach (Asset asset in assets)
            {
                writer.Write(asset.Name);
                writer.Write(asset.Path);
                writer.Write(asset.Components);
                writer.Write(asset.Bytes?.Length ?? -1);
                if (asset.Bytes != null) writer.Write(asset.Bytes);
            }
        }
        return stream.ToArray();
    }

    // an LZF block of literal runs (a control byte under 32 is a run of that many plus one bytes)
    static byte[] Lzf(byte[] data)
    {
        var block = new MemoryStream();
        for (int i = 0; i < data.Length; i += 32)
        {
            int run = Math.Min(32, data.Length - i);
            block.WriteByte((byte)(run - 1));
            block.Write(data, i, run);
        }
        return block.ToArray();
    }

    // the tables' binary form, written by the game's XMLExporter: the start run with its export command
    // into a data folder of this program (its GeoIP lookup sent nowhere, as a start without a server)
    static string[] Export()
    {
        string data = Path.Combine(AppContext.BaseDirectory, "cdn");
        string folder = Path.Combine(data, "Resources", "XMLExport");
        if (Directory.Exists(folder)) Directory.Delete(folder, true);
        var start = new ProcessStartInfo("dotnet", Path.Combine("start", "bin", "Debug", "net10.0", "Start.dll"))
        {
            RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false,
            Environment = { ["GAME_DATA_DIR"] = data, ["HTTP_PROXY"] = "http://127.0.0.1:9" },
        };
        using (Process export = Process.Start(start))
        {
            export.StandardInput.Write("export\nquit\n");
            export.StandardInput.Close();
            Console.WriteLine(export.StandardOutput.ReadToEnd().Split('\n').LastOrDefault(line => line.StartsWith("export ")));
            export.WaitForExit();
        }
        return Directory.Exists(folder) ? Directory.GetFiles(folder, "*.bytes") : new string[0];
    }
}
