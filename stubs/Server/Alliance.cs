// Stand-in for the game server's alliance war. The alliances are the three sides the alliance map
// table names (AMIT_KingDun, AMIT_GuildDun, AMIT_DemonDun: group types 1 to 3); an account joins one
// (GROUP_JOINGROUP) and may change it (GROUP_CHANGEGROUP) once the week it joined or last changed in
// has ended (the client's countdown to the next Monday), its points starting again at 0. The map
// (GROUP_SHOWMAPINFO) lists each area of the table with its owner, the alliance with the most points
// there (0 while none has any); an area's info (GROUP_SHOWAREAINFO) gives each alliance's points and
// whether the account may fight there (a member, an area of the table). Keys (GROUP_CHECKGROUPKEY):
// five at most, one back each 1800 s as the client counts them; a battle (GROUP_GROUPIN) takes one,
// and its end (GROUP_GROUPOUT) earns the area's gold and score of the difficulty, the score going to
// the account's points and to its alliance's points in the area. The ranking (GROUP_GROUPRANK) lists
// the members by points, all or one alliance's. What the account may not do is refused (101).
using System.Collections.Concurrent;
using System.Xml.Linq;
using static Api;

static class Alliance
{
    const int MAX_KEYS = 5, KEY_SECONDS = 1800;

    class Member
    {
        public int Type, Points, Keys = MAX_KEYS;
        // when it joined or last changed, and when the key clock started (kept at now while full)
        public DateTime Since = DateTime.Now, KeyTime = DateTime.UtcNow;
    }
    static readonly ConcurrentDictionary<Account, Member> members = new();
    // each area's points of each alliance (index 1 to 3)
    static readonly ConcurrentDictionary<int, int[]> areaPoints = new();

    // each alliance war area (its kingdom's, guild's and demons' one) to its map row
    static readonly Dictionary<int, XElement> areas = XDocument.Load(Path.Combine("src", "Resources", "XML", "AlMapGeneTable.xml")).Root.Elements("Row")
        .SelectMany(row => new[] { "AMIT_KingDun", "AMIT_GuildDun", "AMIT_DemonDun" }.Select(side => (Area: Int(row, side), Row: row)))
        .Where(area => area.Area != 0)
        .GroupBy(area => area.Area).ToDictionary(g => g.Key, g => g.First().Row);

    // a number column as XMLSingleton reads it: 0 when the row lacks it
    static int Int(XElement row, string column) => int.TryParse((string)row.Element(column), out int value) ? value : 0;

    static Member Of(Account a) => members.GetValueOrDefault(a);

    // the account's keys, after the ones due since the key clock started
    public static int Keys(Account a)
    {
        lock (a)
        {
            Member m = Of(a);
            if (m == null) return MAX_KEYS;
            int back = (int)((DateTime.UtcNow - m.KeyTime).TotalSeconds / KEY_SECONDS);
            if (m.Keys >= MAX_KEYS) m.KeyTime = DateTime.UtcNow;
            else if (back > 0)
            {
                m.Keys = Math.Min(MAX_KEYS, m.Keys + back);
                m.KeyTime = m.KeyTime.AddSeconds(back * KEY_SECONDS);
            }
            return m.Keys;
        }
    }
    public static int Type(Account a) { lock (a) return Of(a)?.Type ?? 0; }
    public static int Points(Account a) { lock (a) return Of(a)?.Points ?? 0; }

    // the alliance with the most points in the area, 0 while none has any
    static int Owner(int area)
    {
        int[] points = areaPoints.GetValueOrDefault(area, new int[4]);
        int owner = 0;
        for (int type = 1; type <= 3; type++) if (points[type] > points[owner]) owner = type;
        return owner;
    }

    // the first Monday's midnight after a time's day, where the client's change countdown ends
    static DateTime NextMonday(DateTime time) => time.Date.AddDays(7 - ((int)time.DayOfWeek + 6) % 7);

    public static void MapAlliance(this WebApplication app, Func<HttpRequest, Account> session)
    {
        // a group type the table names: 1 kingdom, 2 guild (hunters), 3 demons
        int GroupType(IFormCollection form) => int.TryParse(form["group_type"], out int type) && type >= 1 && type <= 3 ? type : 0;
        // the alliance's requests lock the account where they change it
        void Map(string url, Func<Account, IFormCollection, IResult> act) => app.MapAccount(session, url, act, locked: false);

        Map("/GROUP_JOINGROUP", (a, form) =>
        {
            int type = GroupType(form);
            lock (a)
            {
                if (type == 0 || Of(a) != null) return Answer(101);
                members[a] = new Member { Type = type };
            }
            return Answer(100);
        });

        // before the week of the last join or change has ended: 101
        Map("/GROUP_CHANGEGROUP", (a, form) =>
        {
            int type = GroupType(form);
            lock (a)
            {
                Member m = Of(a);
                if (type == 0 || m == null || m.Type == type || DateTime.Now < NextMonday(m.Since)) return Answer(101);
                m.Type = type;
                m.Points = 0;
                m.Since = DateTime.Now;
            }
            return Answer(100);
        });

        Map("/GROUP_SHOWMAPINFO", (a, form) => Answer(100, areas.Keys.OrderBy(area => area).Select(area => new { MapNo = area, sieze = Owner(area) }).ToArray()));

        // each alliance's points in all areas
        Map("/GROUP_SHOWGROUPPOINT", (a, form) => Answer(100, Enumerable.Range(1, 3).Select(type => new { GroupType = type, GroupPoint = areaPoints.Values.Sum(points => points[type]) }).ToArray()));

        Map("/GROUP_SHOWAREAINFO", (a, form) =>
        {
            int.TryParse(form["area_index"], out int area);
            if (!areas.ContainsKey(area)) return Answer(101);
            int[] points = areaPoints.GetValueOrDefault(area, new int[4]);
            return Answer(100, new Dictionary<string, object>
            {
                ["area_info"] = new { area_seize = Owner(area), area1_score = points[1], area2_score = points[2], area3_score = points[3] },
                // 0: the account may fight there
                ["enable"] = new { enable = Type(a) != 0 ? 0 : 1 },
            });
        });

        // the keys and the seconds of the key period that have passed (none while full)
        Map("/GROUP_CHECKGROUPKEY", (a, form) =>
        {
            int keys = Keys(a);
            lock (a)
                return Answer(100, new { GroupKey = keys, remain_time = keys >= MAX_KEYS ? 0 : (int)(DateTime.UtcNow - Of(a).KeyTime).TotalSeconds });
        });

        // a battle in an area of the table, for a member with a key, which it takes
        Map("/GROUP_GROUPIN", (a, form) =>
        {
            int.TryParse(form["area_index"], out int area);
            int keys = Keys(a);
            lock (a)
            {
                Member m = Of(a);
                if (m == null || !areas.ContainsKey(area) || keys < 1) return Answer(101);
                if (m.Keys-- >= MAX_KEYS) m.KeyTime = DateTime.UtcNow;
            }
            return Answer(100, new Dictionary<string, object>
            {
                ["feather_info"] = VillageGoods.FindFeathers(a),
                ["quest_info"] = new Dictionary<string, object> { ["isClear"] = 0 },
            });
        });

        // an alliance war area's end: a clear (result 1) earns the area's gold and score of the
        // difficulty (0 easy, 1 normal, 2 hard), the gold going to the account, the score to its points
        // and its alliance's in the area; the table has no experience column, so none is earned; a
        // failure (0) earns nothing; an area the table lacks, or another result or difficulty, is
        // refused (101)
        Map("/GROUP_GROUPOUT", (a, form) =>
        {
            int.TryParse(form["area_index"], out int area);
            if (!int.TryParse(form["result"], out int result) || result < 0 || result > 1) return Answer(101);
            if (!int.TryParse(form["difficulty"], out int difficulty) || difficulty < 0 || difficulty > 2) return Answer(101);
            if (!areas.TryGetValue(area, out XElement row)) return Answer(101);
            int gold = result == 1 ? Int(row, "AMIT_" + (difficulty + 1) + "LVRewMoney") : 0;
            int score = result == 1 ? Int(row, "AMIT_Score" + (difficulty + 1)) : 0;
            lock (a)
            {
                a.Gold += gold;
                Member m = Of(a);
                if (m != null)
                {
                    m.Points += score;
                    int[] points = areaPoints.GetOrAdd(area, _ => new int[4]);
                    lock (points) points[m.Type] += score;
                }
            }
            return Answer(100, new Dictionary<string, object> { ["money"] = gold, ["score"] = score, ["total_score"] = Points(a) });
        });

        // the members by points (division 0 all, 1 to 3 one alliance's), and the account's place
        Map("/GROUP_GROUPRANK", (a, form) =>
        {
            if (!int.TryParse(form["division"], out int division) || division < 0 || division > 3) return Answer(101);
            var ranked = members.ToArray().Select(kv => (Account: kv.Key, Type: Type(kv.Key), Points: Points(kv.Key)))
                .Where(m => division == 0 || m.Type == division)
                .OrderByDescending(m => m.Points).ThenBy(m => m.Account.UserCode).ToList();
            int mine = ranked.FindIndex(m => m.Account == a);
            return Answer(100, new Dictionary<string, object>
            {
                ["group_rank"] = ranked.Select((m, i) => new { rank = i + 1, GroupPoint = m.Points, CharID = m.Account.CharID ?? "", GroupType = m.Type }).ToArray(),
                ["my_rank"] = new { rank = mine + 1, point = Points(a) },
            });
        });
    }
}
