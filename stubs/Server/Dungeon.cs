// Stand-in for the game server's battle requests: entering a dungeon and its end and the arena's
// result, answered from the form the client sent, with each player's class experience, last
// cleared stage and arena points kept in memory by the session's UserCode (the gold and experience
// earned go to the account).
using System.Collections.Concurrent;
using System.Xml.Linq;
using static Api;

static class Dungeon
{
    // what a player has earned in dungeons and the arena, and its battle keys: starts as a new character
    internal sealed class Progress
    {
        public int JobLevel = 1, JobExp, LastClear, BattlePoint = 1000, Victories, Wins, Losses, BattleKey = 5;
    }

    const int EXP_PER_LEVEL = 100;
    static readonly ConcurrentDictionary<string, Progress> players = new ConcurrentDictionary<string, Progress>();

    static Dictionary<string, object> NotCleared() => new Dictionary<string, object> { ["isClear"] = 0 };

    static Progress Player(HttpRequest request) => Of(request.Headers["UserCode"].ToString());
    internal static Progress Of(string userCode) => players.GetOrAdd(userCode, _ => new Progress());

    // a dungeon's end for the account (none without a session) of that user code: the gold and the
    // experience go to the account, which the login answer reports, its level never dropping below
    // the one it has (a new account's comes from VILLAGE_LEVEL), and the pets it was entered with share
    // the experience; a clear counts for the quests of dungeons played, and its stage, when one is
    // given, is the last cleared one if none later was; the end's answer, its reward with the item
    // given, if any (its table index and its own index)
    internal static Dictionary<string, object> End(Account a, string userCode, bool cleared, int exp, int gold, int? stage = null, int item = 0, int itemData = 0)
    {
        Progress p = Of(userCode);
        int level = 1, totalExp = exp;
        Dictionary<string, object> pets = new();
        if (a != null) lock (a)
        {
            a.Gold += gold;
            a.Exp += exp;
            a.Level = Math.Max(a.Level, 1 + a.Exp / EXP_PER_LEVEL);
            (level, totalExp) = (a.Level, a.Exp);
            pets = Pets.Gain(a, exp);
        }
        Quests.Counted quest = Quests.Count(a, Quests.PLAY_DUNGEON, cleared ? 1 : 0);
        lock (p)
        {
            p.JobExp += exp;
            if (cleared && stage != null && DungeonKinds.Later(stage.Value, p.LastClear)) p.LastClear = stage.Value;
            p.JobLevel = 1 + p.JobExp / EXP_PER_LEVEL;
            var expInfo = new Dictionary<string, object>
            {
                ["Level"] = level, ["Exp"] = totalExp,
                ["JobLevel"] = p.JobLevel, ["JobExp"] = p.JobExp, ["JobLevelMaxExp"] = p.JobLevel * EXP_PER_LEVEL,
            };
            // each battle position's pet, as it is after this run
            foreach (var (key, value) in pets) expInfo[key] = value;
            var reward = new Dictionary<string, object> { ["DRT_RewCExp"] = exp, ["DRT_RewMoney"] = gold, ["DRT_RewItem"] = item, ["DRT_RewCard"] = 0 };
            if (item != 0) reward["Item_DataIndex"] = itemData;
            return new Dictionary<string, object>
            {
                ["exp_info"] = expInfo,
                ["dungeon_reward"] = reward,
                ["quest_clear"] = quest.Clear,
                ["daily_quest"] = quest.Daily,
                ["quest_info"] = quest.Info,
            };
        }
    }

    public static void MapDungeon(this WebApplication app, Func<HttpRequest, Account> session)
    {
        // the energy each stage takes, from the game's map table (read from where run.sh starts this)
        var useEnergy = XDocument.Load(Path.Combine("src", "Resources", "XML", "MapInlevTable.xml")).Root.Elements("Row")
            .ToDictionary(row => (int)row.Element("MLT_Index"), row => (int)row.Element("MLT_UseEng"));

        // entering with a deck (1 to 3), whose pets go in: the stage's energy comes off the
        // account's, and each buff potion chosen (gold_div, exp_div, speed_div 1) one of that potion;
        // too little energy, a potion not held or another deck is refused (101); no speed boost
        // unlocked, the feathers found (VillageGoods), no quest done on the way in
        app.MapPost("/DUNGEON_DUNGEONIN", async (HttpRequest request) =>
        {
            Account a = session(request);
            if (a == null) return Answer(105);
            IFormCollection form = await request.ReadFormAsync();
            int.TryParse(form["dungeon_index"], out int dungeonIndex);
            int.TryParse(form["deck"], out int deck);
            int[] potions = new[] { ("exp_div", 6001), ("gold_div", 6101), ("speed_div", 6201) }
                .Where(p => form[p.Item1] == "1").Select(p => p.Item2).ToArray();
            lock (a)
            {
                int cost = useEnergy.GetValueOrDefault(dungeonIndex);
                if (a.Energy < cost || potions.Any(p => a.Potions[p] == 0) || !Pets.Enter(a, deck)) return Answer(101);
                a.Energy -= cost;
                foreach (int p in potions) a.Potions[p]--;
            }
            return Answer(100, new Dictionary<string, object>
            {
                ["enable"] = new Dictionary<string, object> { ["enable"] = 0 },
                ["feather_info"] = VillageGoods.FindFeathers(a),
                ["quest_info"] = NotCleared(),
            });
        });

        // the end: a clear (code 1) earns experience and gold by the dungeon's index and is the last
        // cleared stage if none later was; a failure earns nothing
        app.MapPost("/DUNGEON_DUNGEONOUT", async (HttpRequest request) =>
        {
            IFormCollection form = await request.ReadFormAsync();
            int.TryParse(form["clear_code"], out int clearCode);
            int.TryParse(form["dungeon_index"], out int dungeonIndex);
            int exp = clearCode == 1 ? 10 + 5 * dungeonIndex : 0;
            int gold = clearCode == 1 ? 50 + 25 * dungeonIndex : 0;
            return Answer(100, End(session(request), request.Headers["UserCode"].ToString(), clearCode == 1, exp, gold, dungeonIndex));
        });

        // the arena's end: result 0 is a win, worth 20 points and one more win in a row; a loss takes 10
        app.MapPost("/BATTLE_RESULT", async (HttpRequest request) =>
        {
            IFormCollection form = await request.ReadFormAsync();
            bool won = form["result"] == "0";
            Progress p = Player(request);
            lock (p)
            {
                int before = p.BattlePoint;
                int acquired = won ? 20 : -Math.Min(10, before);
                p.BattlePoint += acquired;
                p.Victories = won ? p.Victories + 1 : 0;
                if (won) p.Wins++; else p.Losses++;
                return Answer(100, new Dictionary<string, object>
                {
                    ["Battle_point"] = new Dictionary<string, object>
                    {
                        ["beforePoint"] = before, ["acquirePoint"] = acquired, ["victories"] = p.Victories, ["victory_point"] = 0,
                    },
                });
            }
        });
    }
}
