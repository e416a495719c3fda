// Stand-in for the game server's boss, secret and day dungeons. A boss stage (a stage of kind 2 in
// the map table) is entered from village level 10 (DUNGEON_BOSSDUNIN) and its clear
// (DUNGEON_BOSS_DUNGEONOUT) gives the stage's reward item, a secret key. A secret key opens the
// account's own secret dungeon (SECRETDUN_SECRETOPEN): a stage of kind 10 whose level (MLT_SeDunLEV)
// is in the range of the account's village level, open for a day; the list (SECRETDUN_SEARCHSECRET)
// holds the account's own and its friends' ones, each entered (DUNGEON_SECRETIN) while it is in that
// range and cleared once (SECRETDUN_SECRETOUT), its clear giving the first of the stage's reward
// items. Day dungeons (DAILY_GETDAILYIN, DAILY_GETDAILYOUT) are the day table's rows of the week's
// day, one a grade, three free runs a day (DailyDungeon in the account's data) and after them day
// dungeon tickets, 1 to 4 by grade; a clear gives the row's two rewards. Each entry takes its stage's
// energy (MLT_UseEng), the runs and tickets go at a clear, as the client counts them. What the
// account cannot pay or may not enter is refused (101); a second secret dungeon while the account's
// own is open is 2211, as the client reads it.
using System.Collections.Concurrent;
using System.Xml.Linq;
using static Api;

static class SpecialDungeons
{
    // the map kinds (MLT_Kind) of a boss stage and of a secret dungeon
    const int BOSS = 2, SECRET = 10;
    // the village levels that open the boss stages and the day dungeons (the client's
    // EventDungeon.LIMIT_LEVEL_BOSS, EventDayDungeonWindow.LIMIT_LEVEL_Daily)
    const int BOSS_LEVEL = 10, DAY_LEVEL = 7;
    // the secret key (the client's SECRET_DUN_KEY_ITEM_ID), the day dungeon ticket (DayDungeonTicket)
    const int SECRET_KEY = 7003, DAY_TICKET = 9036;
    // the free day runs of each day, and the energy a day dungeon needs at least (REQUIRE_ENERGY)
    const int DAY_RUNS = 3, DAY_ENERGY = 2;
    // the clear codes the client sends: a boss's and a day dungeon's clear, a secret dungeon's
    const int CLEAR = 1, SECRET_CLEAR = 6;
    // a second secret dungeon while the account's own is open
    const int SECRET_OPEN = 2211;
    // how long a secret dungeon stays open
    static readonly TimeSpan SECRET_TIME = TimeSpan.FromDays(1);
    // the secret levels each village level opens, as the client's EventSecret.SetOpenableLvRange
    // shows them: up to that village level, the lowest and the highest
    static readonly (int Level, int Min, int Max)[] SECRET_LEVELS =
    {
        (10, 1, 1), (20, 1, 2), (30, 1, 3), (40, 1, 4), (45, 1, 5), (50, 1, 6), (55, 1, 7), (60, 2, 8),
        (65, 3, 9), (70, 4, 10), (75, 5, 11), (80, 6, 12), (85, 7, 13), (90, 8, 14), (95, 9, 15), (int.MaxValue, 10, 16),
    };

    // a secret dungeon: its id, who opened it (code, character, class), the stage, when it opened,
    // and the players who cleared it
    class Secret
    {
        public int Id, Owner, Job, Stage;
        public string Name;
        public DateTime Opened;
        public readonly HashSet<int> ClearedBy = new();
    }
    // the secret dungeons open by the code of their owner, the last id given
    static readonly ConcurrentDictionary<int, Secret> secrets = new();
    static int lastSecret;

    // what an account counts of these dungeons: boss stages cleared, the day of its day runs and the
    // runs used on it, and the day dungeon it is in (its table row, 0 outside one)
    class Kept
    {
        public int BossClears, DayRuns;
        public DateTime Day;
        public XElement DayRow;
    }
    static readonly ConcurrentDictionary<int, Kept> kept = new();
    static Kept Of(Account a) => kept.GetOrAdd(a.UserCode, _ => new Kept());

    // the free day runs the account has left today, the caller holding its lock
    static int RunsLeft(Kept k) => k.Day == DateTime.Today ? DAY_RUNS - k.DayRuns : DAY_RUNS;

    // the free day runs the account has left today, as its data reports them (DailyDungeon)
    public static int DayRunsLeft(Account a)
    {
        lock (a) return RunsLeft(Of(a));
    }

    static string Time(DateTime time) => time.ToString("yyyy-MM-dd HH:mm:ss");

    public static void MapSpecialDungeons(this WebApplication app, Dictionary<int, XElement> items, Func<HttpRequest, Account> session)
    {
        XElement[] Rows(string table) => XDocument.Load(Path.Combine("src", "Resources", "XML", table + ".xml")).Root.Elements("Row").ToArray();
        int Int(XElement row, string column) => int.TryParse((string)row.Element(column), out int value) ? value : 0;
        var maps = Rows("MapInlevTable").ToDictionary(row => Int(row, "MLT_Index"));
        // each day of the week's rows (DAY_GROUP, 0 Sunday), in the order of their grades
        var days = Rows("DayDungeonTable").GroupBy(row => Int(row, "DAY_GROUP")).ToDictionary(g => g.Key, g => g.OrderBy(row => Int(row, "DAY_IDX")).ToArray());

        // a request of the session's account with its form (the secret list and opening are asked
        // without one), the account locked while it changes; no session is 105
        void Map(string url, Func<Account, IFormCollection, IResult> act) => app.MapAccount(session, url, act);

        // a dungeon's entry: the stage's energy comes off the account's and the deck sent goes in; too
        // little energy or another deck is false; the entry's answer otherwise
        Dictionary<string, object> Enter(Account a, XElement stage, int deck, int energy)
        {
            int cost = Int(stage, "MLT_UseEng");
            if (a.Energy < Math.Max(cost, energy) || !Pets.Enter(a, deck)) return null;
            a.Energy -= cost;
            return new Dictionary<string, object>
            {
                ["enable"] = new Dictionary<string, object> { ["enable"] = 0 },
                ["feather_info"] = VillageGoods.FindFeathers(a),
                ["quest_info"] = new Dictionary<string, object> { ["isClear"] = 0 },
            };
        }
        // a clear's gold and experience, by the energy its stage takes
        int Exp(XElement stage) => 10 * Int(stage, "MLT_UseEng");
        int Gold(XElement stage) => 50 * Int(stage, "MLT_UseEng");
        // the first reward item of a stage given to the account: its table index and own index, or none
        (int Item, int Data) Reward(Account a, XElement stage)
        {
            int index = ((string)stage.Element("MLT_RewItem") ?? "0").Split('/').Select(int.Parse).FirstOrDefault();
            return items.TryGetValue(index, out XElement item) ? (index, Gacha.Give(a, item, 1)[0]) : (0, 0);
        }
        // the account's secret levels, lowest and highest
        (int Min, int Max) Levels(Account a) { var range = SECRET_LEVELS.First(r => a.Level <= r.Level); return (range.Min, range.Max); }
        bool InRange(Account a, XElement stage) => Int(stage, "MLT_SeDunLEV") >= Levels(a).Min && Int(stage, "MLT_SeDunLEV") <= Levels(a).Max;
        // the secret dungeon open of that owner, none once its day is over
        Secret Open(int owner) => secrets.TryGetValue(owner, out Secret s) && s.Opened + SECRET_TIME > DateTime.Now ? s : null;

        // a boss stage entered with a deck, from its village level
        Map("/DUNGEON_BOSSDUNIN", (a, form) =>
        {
            if (!maps.TryGetValue(Field(form, "dungeon_index"), out XElement stage) || Int(stage, "MLT_Kind") != BOSS || a.Level < BOSS_LEVEL) return Answer(101);
            var entered = Enter(a, stage, Field(form, "deck"), 0);
            return entered == null ? Answer(101) : Answer(100, entered);
        });

        // a boss stage's end: its clear counts and gives the stage's reward item with the gold and
        // experience
        app.MapPost("/DUNGEON_BOSS_DUNGEONOUT", async (HttpRequest request) =>
        {
            Account a = session(request);
            if (a == null) return Answer(105);
            var form = await request.ReadFormAsync();
            if (!maps.TryGetValue(Field(form, "dungeon_index"), out XElement stage) || Int(stage, "MLT_Kind") != BOSS) return Answer(101);
            bool cleared = Field(form, "result") == CLEAR;
            (int Item, int Data) reward = (0, 0);
            if (cleared) lock (a)
            {
                Of(a).BossClears++;
                reward = Reward(a, stage);
            }
            return Answer(100, Dungeon.End(a, a.UserCode.ToString(), cleared, cleared ? Exp(stage) : 0, cleared ? Gold(stage) : 0, item: reward.Item, itemData: reward.Data));
        });

        // the account's own secret dungeon (mydun_dun) and its friends' open ones (friend_dun)
        Map("/SECRETDUN_SEARCHSECRET", (a, form) =>
        {
            Secret mine = Open(a.UserCode);
            var friends = secrets.Values.Where(s => s.Owner != a.UserCode && Open(s.Owner) == s && Friends.Are(a, s.Owner)).Select(s => new Dictionary<string, object>
            {
                ["id"] = s.Id, ["OpenUserCode"] = s.Owner, ["CharID"] = s.Name, ["Job_voc"] = s.Job, ["SecretIndex"] = s.Stage, ["SecretOpenTime"] = Time(s.Opened),
            }).ToArray();
            return Answer(100, new Dictionary<string, object>
            {
                ["mydun_dun"] = mine == null ? new object[0] : new[] { new Dictionary<string, object>
                {
                    ["id"] = mine.Id, ["SecretIndex"] = mine.Stage, ["SecretOpenTime"] = Time(mine.Opened), ["clear_flag"] = mine.ClearedBy.Contains(a.UserCode) ? 1 : 0,
                } },
                ["friend_dun"] = friends,
            });
        });

        // the account's own secret dungeon opened with a secret key: the highest secret stage of its
        // range; none in range or no key is refused
        Map("/SECRETDUN_SECRETOPEN", (a, form) =>
        {
            if (Open(a.UserCode) != null) return Answer(SECRET_OPEN);
            XElement stage = maps.Values.Where(row => Int(row, "MLT_Kind") == SECRET && InRange(a, row)).OrderBy(row => Int(row, "MLT_SeDunLEV")).LastOrDefault();
            int key = a.Items.FirstOrDefault(held => held.Value.Index == SECRET_KEY).Key;
            if (stage == null || key == 0) return Answer(101);
            Items.Take(a, key, 1);
            secrets[a.UserCode] = new Secret
            {
                Id = Interlocked.Increment(ref lastSecret), Owner = a.UserCode, Name = a.CharID, Job = a.Job, Stage = Int(stage, "MLT_Index"), Opened = DateTime.Now,
            };
            return Answer(100);
        });

        // a secret dungeon (db_idx) entered with a deck: the account's own or a friend's, open, not
        // cleared by it and in its range
        Map("/DUNGEON_SECRETIN", (a, form) =>
        {
            Secret s = secrets.Values.FirstOrDefault(o => o.Id == Field(form, "db_idx"));
            if (s == null || Open(s.Owner) != s || s.Owner != a.UserCode && !Friends.Are(a, s.Owner) || s.ClearedBy.Contains(a.UserCode) || !InRange(a, maps[s.Stage])) return Answer(101);
            var entered = Enter(a, maps[s.Stage], Field(form, "deck_no"), 0);
            return entered == null ? Answer(101) : Answer(100, entered);
        });

        // a secret dungeon's end (its stage, and its owner as friend_code): a clear gives the stage's
        // first reward item with the gold and experience, and the dungeon is cleared for the account
        app.MapPost("/SECRETDUN_SECRETOUT", async (HttpRequest request) =>
        {
            Account a = session(request);
            if (a == null) return Answer(105);
            var form = await request.ReadFormAsync();
            Secret s = Open(Field(form, "friend_code"));
            if (s == null || s.Stage != Field(form, "dungeon_index")) return Answer(101);
            bool cleared = Field(form, "clear_code") == SECRET_CLEAR;
            (int Item, int Data) reward = (0, 0);
            if (cleared) lock (a)
            {
                lock (s) if (!s.ClearedBy.Add(a.UserCode)) return Answer(101);
                reward = Reward(a, maps[s.Stage]);
            }
            XElement stage = maps[s.Stage];
            return Answer(100, Dungeon.End(a, a.UserCode.ToString(), cleared, cleared ? Exp(stage) : 0, cleared ? Gold(stage) : 0, item: reward.Item, itemData: reward.Data));
        });

        // the tickets a day dungeon of that grade takes (the client's InDayDungeonNeedTicket)
        int Tickets(int grade) => grade < 4 ? 1 : grade < 7 ? 2 : grade < 10 ? 3 : grade == 10 ? 4 : 0;
        int TicketsHeld(Account a) => a.Items.Values.Where(held => held.Index == DAY_TICKET).Sum(held => held.Amount);

        // today's day dungeon of the grade (difficulty) entered with a deck, from its village level, with
        // a free run left or the grade's tickets
        Map("/DAILY_GETDAILYIN", (a, form) =>
        {
            int grade = Field(form, "difficulty");
            if (!days.TryGetValue((int)DateTime.Now.DayOfWeek, out XElement[] today) || grade < 1 || grade > today.Length || a.Level < DAY_LEVEL) return Answer(101);
            Kept k = Of(a);
            if (RunsLeft(k) < 1 && TicketsHeld(a) < Tickets(grade)) return Answer(101);
            XElement row = today[grade - 1];
            var entered = Enter(a, maps[Int(row, "MLT_Index")], Field(form, "deck_no"), DAY_ENERGY);
            if (entered == null) return Answer(101);
            k.DayRow = row;
            return Answer(100, entered);
        });

        // the day dungeon's end: a clear takes a free run, or else the grade's tickets, and gives the
        // row's two rewards
        Map("/DAILY_GETDAILYOUT", (a, form) =>
        {
            Kept k = Of(a);
            XElement row = k.DayRow;
            if (row == null) return Answer(101);
            k.DayRow = null;
            var answer = new Dictionary<string, object> { ["quest_info"] = new Dictionary<string, object> { ["isClear"] = 0 } };
            if (Field(form, "result") != CLEAR) return Answer(100, answer);
            if (RunsLeft(k) > 0)
            {
                if (k.Day != DateTime.Today) (k.Day, k.DayRuns) = (DateTime.Today, 0);
                k.DayRuns++;
            }
            else
            {
                int need = Tickets(Field(form, "difficulty"));
                if (TicketsHeld(a) < need) return Answer(101);
                Items.Take(a, a.Items.First(held => held.Value.Index == DAY_TICKET).Key, need);
            }
            int first = Int(row, "DAY_REWINDEX1"), second = Int(row, "DAY_REWINDEX2");
            int firstAmount = Int(row, "DAY_Amount1"), secondAmount = Int(row, "DAY_Amount2");
            answer["feather_info"] = new Dictionary<string, object> { ["GetFeather"] = 0, ["TotalFeather"] = VillageGoods.Feathers(a) };
            answer["out_info"] = new Dictionary<string, object>
            {
                ["reward_item1index"] = first, ["reward_item1amount"] = firstAmount, ["reward1_DataIndex"] = Gacha.Give(a, items[first], firstAmount)[0],
                ["reward_item2index"] = second, ["reward_item2amount"] = secondAmount, ["reward2_DataIndex"] = Gacha.Give(a, items[second], secondAmount)[0],
            };
            return Answer(100, answer);
        });
    }
}
