// Stand-in for the game server's dungeon requests: entering a dungeon and its end, answered from the
// form the client sent, with each player's experience and gold kept in memory by the session's UserCode.
using System.Collections.Concurrent;

static class Dungeon
{
    // what a player has earned in dungeons: starts as a new character
    sealed class Progress
    {
        public int Level = 1, Exp, JobLevel = 1, JobExp, Gold;
    }

    const int EXP_PER_LEVEL = 100;
    static readonly ConcurrentDictionary<string, Progress> players = new ConcurrentDictionary<string, Progress>();

    // the game's answer: {"response_code": N, "response_message": data}; 100 is success
    static IResult Answer(object data) =>
        Results.Json(new Dictionary<string, object> { ["response_code"] = 100, ["response_message"] = data });

    static Dictionary<string, object> NotCleared() => new Dictionary<string, object> { ["isClear"] = 0 };

    public static void MapDungeon(this WebApplication app)
    {
        // entering: no speed boost unlocked, no feather found, no quest done on the way in
        app.MapPost("/DUNGEON_DUNGEONIN", () => Answer(new Dictionary<string, object>
        {
            ["enable"] = new Dictionary<string, object> { ["enable"] = 0 },
            ["feather_info"] = new Dictionary<string, object> { ["GetFeather"] = 0, ["TotalFeather"] = 0 },
            ["quest_info"] = NotCleared(),
        }));

        // the end: a clear (code 1) earns experience and gold by the dungeon's index, a failure nothing
        app.MapPost("/DUNGEON_DUNGEONOUT", async (HttpRequest request) =>
        {
            IFormCollection form = await request.ReadFormAsync();
            int.TryParse(form["clear_code"], out int clearCode);
            int.TryParse(form["dungeon_index"], out int dungeonIndex);
            Progress p = players.GetOrAdd(request.Headers["UserCode"].ToString(), _ => new Progress());
            int exp = clearCode == 1 ? 10 + 5 * dungeonIndex : 0;
            int gold = clearCode == 1 ? 50 + 25 * dungeonIndex : 0;
            lock (p)
            {
                p.Exp += exp;
                p.JobExp += exp;
                p.Gold += gold;
                p.Level = 1 + p.Exp / EXP_PER_LEVEL;
                p.JobLevel = 1 + p.JobExp / EXP_PER_LEVEL;
                return Answer(new Dictionary<string, object>
                {
                    ["exp_info"] = new Dictionary<string, object>
                    {
                        ["Level"] = p.Level, ["Exp"] = p.Exp,
                        ["JobLevel"] = p.JobLevel, ["JobExp"] = p.JobExp, ["JobLevelMaxExp"] = p.JobLevel * EXP_PER_LEVEL,
                    },
                    ["dungeon_reward"] = new Dictionary<string, object>
                    {
                        ["DRT_RewCExp"] = exp, ["DRT_RewMoney"] = gold, ["DRT_RewItem"] = 0, ["DRT_RewCard"] = 0,
                    },
                    ["quest_clear"] = NotCleared(),
                    ["daily_quest"] = NotCleared(),
                    ["quest_info"] = NotCleared(),
                });
            }
        });
    }
}
