// Stand-in for the game server's map lookups: a stage's values by its index (OTHER_GETMAPVALUE),
// from the game's map table, and the order of the stages that the last cleared one follows (a later
// group, or a later stage of the same group, as the client keeps it), which the dungeon's end uses.
using System.Xml.Linq;
using static Api;

static class DungeonKinds
{
    // the game's map table (read from where run.sh starts this), by MLT_Index
    static readonly Dictionary<int, XElement> maps = XDocument.Load(Path.Combine("src", "Resources", "XML", "MapInlevTable.xml")).Root
        .Elements("Row").ToDictionary(row => (int)row.Element("MLT_Index"));

    // whether a cleared stage comes after the last cleared one: a higher group, or a higher index in
    // the same group (so the north land's stages, 193 on, follow its limit stage 20012); a stage the
    // table lacks never does
    public static bool Later(int stage, int last)
    {
        if (!maps.TryGetValue(stage, out XElement now)) return false;
        if (!maps.TryGetValue(last, out XElement before)) return true;
        int group = (int)now.Element("MLT_Group"), lastGroup = (int)before.Element("MLT_Group");
        return group > lastGroup || group == lastGroup && stage > last;
    }

    public static void MapDungeonKinds(this WebApplication app, Func<HttpRequest, Account> session)
    {
        // a stage's name by the map_index sent; an index the table lacks is refused (101)
        app.MapPost("/OTHER_GETMAPVALUE", async (HttpRequest request) =>
        {
            if (session(request) == null) return Answer(105);
            IFormCollection form = await request.ReadFormAsync();
            int.TryParse(form["map_index"], out int index);
            if (!maps.TryGetValue(index, out XElement map)) return Answer(101);
            return Answer(100, new Dictionary<string, object> { ["MLT_Name"] = (string)map.Element("MLT_Name") });
        });
    }
}
