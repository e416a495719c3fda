// Stand-in for the game server's arena requests: the ranking, the player's record and battle keys,
// and the rival search, which answers another account the server keeps (the one
// nearest in battle points) with its character's class and level from the game's job table.
using System.Collections.Concurrent;
using System.Xml.Linq;
using static Api;

static class Arena
{
    const int MAX_RANK = 20;

    // the characters by battle points, highest first, and an account's place among them (from 1)
    static Account[] Ranking(IEnumerable<Account> accounts) =>
        accounts.Where(a => a.CharID != null).OrderByDescending(a => Dungeon.Of(a.UserCode.ToString()).BattlePoint).ThenBy(a => a.UserCode).ToArray();
    public static int Rank(IEnumerable<Account> accounts, Account a) => Array.IndexOf(Ranking(accounts), a) + 1;

    public static void MapArena(this WebApplication app, ConcurrentDictionary<string, Account> accounts, Func<HttpRequest, Account> session)
    {
        // the first class (grade 0) of each job in the job table
        var jobIndex = XDocument.Load(Path.Combine("src", "Resources", "XML", "JobTable.xml")).Root.Elements("Row")
            .Where(row => (int)row.Element("JT_Value") == 0)
            .GroupBy(row => (int)row.Element("JT_Voc"))
            .ToDictionary(g => g.Key, g => g.Min(row => (int)row.Element("JT_Index")));

        Dungeon.Progress Of(Account a) => Dungeon.Of(a.UserCode.ToString());
        Account[] Ranking() => Arena.Ranking(accounts.Values);
        int Rank(Account a) => Arena.Rank(accounts.Values, a);

        app.MapPost("/GARMUN_GETRANK", async (HttpRequest request) =>
        {
            if (session(request) == null) return Answer(105);
            var form = await request.ReadFormAsync();
            int.TryParse(form["limit_index"], out int from);
            return Answer(100, Ranking().Skip(from).Take(MAX_RANK)
                .Select(a => new Dictionary<string, object> { ["CharID"] = a.CharID, ["BattlePoint"] = Of(a).BattlePoint, ["Usercode"] = a.UserCode }));
        });
        app.MapPost("/GARMUN_GETMYRANK", (HttpRequest request) => session(request) is Account a
            ? Answer(100, new Dictionary<string, object> { ["BattlePoint"] = Of(a).BattlePoint, ["rank"] = Rank(a) })
            : Answer(105));

        app.MapPost("/BATTLE_GETMYBATTLEKEY", (HttpRequest request) =>
        {
            if (session(request) is not Account a) return Answer(105);
            Dungeon.Progress p = Of(a);
            return Answer(100, new Dictionary<string, object>
            {
                ["rank_info"] = new Dictionary<string, object> { ["rank"] = Rank(a) },
                ["char_info"] = new Dictionary<string, object>
                {
                    ["BattlePoint"] = p.BattlePoint, ["battle_key"] = p.BattleKey, ["nowVictory"] = p.Victories, ["weekVictory"] = p.Wins,
                },
                ["battle_record"] = new[] { new Dictionary<string, object> { ["win"] = p.Wins, ["lose"] = p.Losses } },
            });
        });

        // a search spends a battle key; with none left it is refused (101); with no other character
        // the answer has no rival and the client asks for the key back
        app.MapPost("/BATTLE_SEARCHBATTLE", (HttpRequest request) =>
        {
            if (session(request) is not Account a) return Answer(105);
            Dungeon.Progress p = Of(a);
            lock (p)
            {
                if (p.BattleKey == 0) return Answer(101);
                p.BattleKey--;
            }
            Account rival = accounts.Values.Where(o => o != a && o.CharID != null && jobIndex.ContainsKey(o.Job))
                .OrderBy(o => Math.Abs(Of(o).BattlePoint - p.BattlePoint)).ThenBy(o => o.UserCode).FirstOrDefault();
            var answer = new Dictionary<string, object>
            {
                ["feather_info"] = new Dictionary<string, object> { ["TotalFeather"] = VillageGoods.Feathers(a) },
                ["quest_info"] = new Dictionary<string, object> { ["isClear"] = 0 },
            };
            // a fight with a rival earns one battle coin, as the client counts it when the rival comes
            if (rival != null) lock (a) a.BattleCoin++;
            if (rival != null) answer["rival_info"] = new Dictionary<string, object>
            {
                ["pos1_info"] = "char", ["pos2_info"] = "0", ["pos3_info"] = "0", ["pos4_info"] = "0",
                ["char_info"] = new Dictionary<string, object>
                {
                    ["job_index"] = jobIndex[rival.Job], ["job_level"] = rival.Level, ["job_value"] = 0,
                    ["scroll1"] = 0, ["scroll2"] = 0, ["scroll3"] = 0, ["scroll4"] = 0, ["scroll5"] = 0, ["scroll6"] = 0, ["scroll7"] = 0,
                },
                ["user_info"] = new Dictionary<string, object> { ["UserCode"] = rival.UserCode, ["CharID"] = rival.CharID },
            };
            return Answer(100, answer);
        });
        app.MapPost("/BATTLE_RECOVERBATTLEKEY", (HttpRequest request) =>
        {
            if (session(request) is not Account a) return Answer(105);
            Dungeon.Progress p = Of(a);
            lock (p) p.BattleKey++;
            return Answer(100);
        });
    }
}
