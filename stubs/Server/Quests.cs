// Stand-in for the game server's quests and present box: the account's progress in the quests of
// the game's quest table (AchieveQuest.xml), counted from what it does (each action of a quest kind,
// QM_Kind); the basic quests' list (QUEST_SHOWMYQUESTLIST), the daily quests' list
// (QUEST_SHOWMYDAILYQUEST, the quests of the daily group, counted again each day) and the quests in
// progress (QUEST_CONTINUINGLIST). A quest that reaches its count is done, the next of its chain
// (QM_Link) goes on, and its reward goes to the present box, which also gets the day's present at
// the account's first visit of the day; the box's presents are listed (PRESENT_FROMPRESENTLIST) for
// 72 hours and each taken one (PRESENT_TAKEPRESENT) is handed to the account, goods to its goods as
// the client adds them; a hidden box (PRESENT_GETHIDDENBOX) gives what the shop's draw of its kind
// gives. Other stand-ins send presents too (Send).
using System.Collections.Concurrent;
using System.Xml.Linq;
using static Api;

static class Quests
{
    // the quest kinds (QM_Kind) counted here, as the game names them in GooglePlayServiceManager.QuestType
    public const int PLAY_DUNGEON = 1, ITEM_STRENGTHEN = 7, ITEM_REVOLUTION = 8;
    // the quest groups (QM_Group): the basic and special ones, as the client's QuestClass names
    // them, and the daily ones (1001 to 1007, which the quest window lists)
    const int NORMAL = 1, SPECIAL = 2, DAILY = 3;
    // what a present is (the client's division2): an achievement's or a quest's reward, the day's present
    const int ACHIEVEMENT_REWARD = 1, QUEST_REWARD = 2, DAY_PRESENT = 18;
    // the day's present: gold (the item index the client adds to its gold, its Goods_Type.Gold)
    const int DAY_ITEM = 8104, DAY_AMOUNT = 1000;
    // the goods the client adds to its counts, not to its items, by the item index it reads them from
    // (its Goods_Type): gold and the gold box, diamonds and coins, hearts and love gems, energy
    internal static readonly Dictionary<int, Action<Account, int>> GOODS = new()
    {
        [8104] = (a, n) => a.Gold += n, [9013] = (a, n) => a.Gold += n, [8102] = (a, n) => a.Diamond += n, [8105] = (a, n) => a.Diamond += n,
        [8101] = (a, n) => a.Heart += n, [8106] = (a, n) => a.Heart += n, [8103] = (a, n) => a.Energy += n, [8107] = (a, n) => a.Energy += n, [8108] = (a, n) => a.Energy += n,
    };
    // the hidden boxes' kinds in the item table: a pet draw's and an item draw's
    const int PET_BOX = 14, ITEM_BOX = 15;
    const int PRESENT_HOURS = 72;

    class Present { public int Id, Item, Amount, Division1, Division2; public DateTime Sent; }
    // an account's counts of each kind, in all and today, the quests it has done, in all and today,
    // the day these are of, and its present box
    class Kept
    {
        public readonly Dictionary<int, int> Counts = new(), DailyCounts = new();
        public readonly HashSet<int> Done = new(), DailyDone = new();
        public DateTime Day;
        public readonly List<Present> Box = new();
        public int LastPresent;
    }
    static readonly ConcurrentDictionary<int, Kept> kept = new();

    static int Int(XElement row, string column) => (int?)row.Element(column) ?? 0;
    // the game's quest table by QM_Index, and the item table (given by MapQuests)
    static readonly Dictionary<int, XElement> quests = XDocument.Load(Path.Combine("src", "Resources", "XML", "AchieveQuest.xml")).Root
        .Elements("Row").ToDictionary(row => Int(row, "QM_Index"));
    static Dictionary<int, XElement> items;

    // the account's progress, the caller holding its lock: on a new day the daily counts start again
    // and the day's present goes to the box
    static Kept Of(Account a)
    {
        Kept k = kept.GetOrAdd(a.UserCode, _ => new Kept());
        if (k.Day != DateTime.Today)
        {
            k.Day = DateTime.Today;
            k.DailyCounts.Clear();
            k.DailyDone.Clear();
            Give(a, k, DAY_ITEM, DAY_AMOUNT, 0, DAY_PRESENT);
        }
        return k;
    }

    // a present in the account's box, numbered after its items and presents so far
    static void Give(Account a, Kept k, int item, int amount, int division1, int division2)
    {
        k.LastPresent = Math.Max(k.LastPresent, a.Items.Keys.DefaultIfEmpty(0).Max()) + 1;
        k.Box.Add(new Present { Id = k.LastPresent, Item = item, Amount = amount, Division1 = division1, Division2 = division2, Sent = DateTime.Now });
    }

    // a present sent to the account's box by another stand-in, the caller holding its lock
    public static void Send(Account a, int item, int amount, int division2) => Give(a, Of(a), item, amount, 0, division2);

    // the presents of the box not yet expired
    static IEnumerable<Present> Waiting(Kept k) => k.Box.Where(p => p.Sent.AddHours(PRESENT_HOURS) > DateTime.Now);

    // the quest each chain of basic and special quests is at: its first one (which no other quest
    // links to) or, once that is done, the next linked one; the last one stays when all are done
    static IEnumerable<XElement> Current(Kept k) => quests.Values
        .Where(row => Int(row, "QM_Group") is NORMAL or SPECIAL && !quests.Values.Any(other => Int(other, "QM_Link") == Int(row, "QM_Index")))
        .Select(row =>
        {
            while (k.Done.Contains(Int(row, "QM_Index")) && quests.TryGetValue(Int(row, "QM_Link"), out XElement next)) row = next;
            return row;
        });
    static IEnumerable<XElement> Daily() => quests.Values.Where(row => Int(row, "QM_Group") == DAILY);

    static int Progress(Dictionary<int, int> counts, XElement row) => Math.Min(counts.GetValueOrDefault(Int(row, "QM_Kind")), Int(row, "QM_Count"));

    // the answers' notes on quests: a quest done (isClear 1) with its reward, or none (isClear 0)
    public record Counted(object Info, object Clear, object Daily);
    static readonly Dictionary<string, object> NONE = new() { ["isClear"] = 0 };

    // the account's quest count of the kind, n more: every quest of that kind it is at that reaches
    // its count is done and its reward sent to the box; the answer notes the first basic or special
    // quest done (quest_info, quest_clear) and the first daily one (daily_quest)
    public static Counted Count(Account a, int kind, int n)
    {
        if (a == null || n < 1) return new Counted(NONE, NONE, NONE);
        Dictionary<string, object> clear = null, daily = null;
        lock (a)
        {
            Kept k = Of(a);
            k.Counts[kind] = k.Counts.GetValueOrDefault(kind) + n;
            k.DailyCounts[kind] = k.DailyCounts.GetValueOrDefault(kind) + n;
            // a done quest's next one may have reached its count already
            XElement row;
            while ((row = Current(k).FirstOrDefault(quest => Int(quest, "QM_Kind") == kind && !k.Done.Contains(Int(quest, "QM_Index"))
                && Progress(k.Counts, quest) >= Int(quest, "QM_Count"))) != null)
            {
                k.Done.Add(Int(row, "QM_Index"));
                Give(a, k, Int(row, "QM_RewardKind"), Int(row, "QM_RewardCount"), Int(row, "QM_Index"), ACHIEVEMENT_REWARD);
                clear ??= new Dictionary<string, object>
                {
                    ["isClear"] = 1, ["QM_Index"] = Int(row, "QM_Index"), ["QM_Kind"] = kind, ["QM_Count"] = Int(row, "QM_Count"), ["MY_Count"] = k.Counts[kind],
                    ["QM_RewardKind"] = Int(row, "QM_RewardKind"), ["QM_RewardCount"] = Int(row, "QM_RewardCount"),
                };
            }
            foreach (XElement quest in Daily().Where(quest => Int(quest, "QM_Kind") == kind && !k.DailyDone.Contains(Int(quest, "QM_Index"))
                && Progress(k.DailyCounts, quest) >= Int(quest, "QM_Count")).ToArray())
            {
                k.DailyDone.Add(Int(quest, "QM_Index"));
                Give(a, k, Int(quest, "QM_RewardKind"), Int(quest, "QM_RewardCount"), Int(quest, "QM_Index"), QUEST_REWARD);
                daily ??= new Dictionary<string, object>
                {
                    ["isClear"] = 1, ["quest_index"] = Int(quest, "QM_Index"), ["item_index"] = Int(quest, "QM_RewardKind"), ["item_amount"] = Int(quest, "QM_RewardCount"),
                };
            }
        }
        return new Counted(clear ?? NONE, clear ?? NONE, daily ?? NONE);
    }

    // the presents waiting in the account's box, as the login reports them
    public static int Presents(Account a)
    {
        lock (a) return Waiting(Of(a)).Count();
    }

    public static void MapQuests(this WebApplication app, Dictionary<int, XElement> itemTable, Func<HttpRequest, Account> session)
    {
        items = itemTable;

        // a request of the session's account, its form read, the account locked; no session is 105
        void Map(string url, Func<Account, IFormCollection, IResult> act) => app.MapAccount(session, url, act);
        // the present of the box asked for (present_index), none when it is not there or expired
        Present Asked(Kept k, IFormCollection form) => Waiting(k).FirstOrDefault(waiting => waiting.Id.ToString() == form["present_index"]);
        // what the shop's draws give: a pet of the pet table, or an equipment or material (kinds below
        // the potions, 9) of the item table
        int[] pets = XDocument.Load(Path.Combine("src", "Resources", "XML", "PetXml.xml")).Root.Elements("Row").Select(row => Int(row, "Cre_Index")).ToArray();
        int[] drawn = items.Values.Where(row => Int(row, "IT_ItemKind") < 9).Select(row => Int(row, "IT_Index")).ToArray();
        Dictionary<string, object> Row(XElement row, Dictionary<int, int> counts) => new()
        {
            ["QM_Index"] = Int(row, "QM_Index"), ["QM_Group"] = Int(row, "QM_Group"), ["QM_Kind"] = Int(row, "QM_Kind"), ["QM_Count"] = Int(row, "QM_Count"), ["no_cnt"] = Progress(counts, row),
        };

        // the basic quests each at the quest of its chain the account is at
        Map("/QUEST_SHOWMYQUESTLIST", (a, form) =>
        {
            Kept k = Of(a);
            return Answer(100, Current(k).Where(row => Int(row, "QM_Group") == NORMAL).Select(row => Row(row, k.Counts)).ToArray());
        });

        // the daily quests with today's counts, each marked complete once done today
        Map("/QUEST_SHOWMYDAILYQUEST", (a, form) =>
        {
            Kept k = Of(a);
            return Answer(100, Daily().Select(row => new Dictionary<string, object>(Row(row, k.DailyCounts))
            {
                ["complete"] = k.DailyDone.Contains(Int(row, "QM_Index")) ? 1 : 0,
            }).ToArray());
        });

        // the basic and special quests the account is at and has not done
        Map("/QUEST_CONTINUINGLIST", (a, form) =>
        {
            Kept k = Of(a);
            return Answer(100, Current(k).Where(row => !k.Done.Contains(Int(row, "QM_Index"))).Select(row => Row(row, k.Counts)).ToArray());
        });

        // the box's presents, from the game (no sender), in the gift list (kind 0)
        Map("/PRESENT_FROMPRESENTLIST", (a, form) => Answer(100, Waiting(Of(a)).Select(p => new Dictionary<string, object>
        {
            ["id"] = p.Id, ["fromUserCode"] = 0, ["item_idx"] = p.Item, ["Amount"] = p.Amount, ["kind"] = 0,
            ["division1"] = p.Division1, ["division2"] = p.Division2, ["sendTime"] = p.Sent.ToString("yyyy-MM-dd HH:mm:ss"),
        }).ToArray()));

        // a present of the box (present_index) handed to the account as the client files it: goods
        // added to the account's, a stacking item joins the one the account has, another goes under
        // the present's number; one not in the box, or expired, is refused (101)
        Map("/PRESENT_TAKEPRESENT", (a, form) =>
        {
            Kept k = Of(a);
            Present p = Asked(k, form);
            if (p == null || !items.TryGetValue(p.Item, out XElement item)) return Answer(101);
            k.Box.Remove(p);
            if (GOODS.TryGetValue(p.Item, out var add)) add(a, p.Amount);
            else if (a.Items.ContainsKey(p.Id) || Int(item, "IT_ItemOverlap") > 0 && a.Items.Values.Any(held => held.Index == p.Item)) Gacha.Give(a, item, p.Amount);
            else a.Items[p.Id] = (p.Item, p.Amount);
            return Answer(100, new Dictionary<string, object> { ["item_kind"] = p.Item, ["amount"] = p.Amount });
        });

        // a hidden box of the box (present_index) opened: a pet draw's gives a pet, an item draw's an
        // item, at random as the shop's draws give them; a present not in the box, or not a hidden box,
        // is refused (101)
        Map("/PRESENT_GETHIDDENBOX", (a, form) =>
        {
            Kept k = Of(a);
            Present p = Asked(k, form);
            if (p == null || !items.TryGetValue(p.Item, out XElement box) || Int(box, "IT_ItemKind") is not (PET_BOX or ITEM_BOX)) return Answer(101);
            k.Box.Remove(p);
            int pet = Int(box, "IT_ItemKind") == PET_BOX ? pets[Random.Shared.Next(pets.Length)] : 0, item = pet == 0 ? drawn[Random.Shared.Next(drawn.Length)] : 0;
            return Answer(100, new Dictionary<string, object>
            {
                ["hiddenbox_info"] = new Dictionary<string, object>
                {
                    ["Item_xml_index"] = item, ["Item_DataIndex"] = item == 0 ? 0 : Gacha.Give(a, items[item], 1).Single(),
                    ["Pet_xml_index"] = pet, ["Pet_DataIndex"] = pet == 0 ? 0 : Pets.Give(a, pet, 1).Single(), ["amount"] = 1,
                },
                ["quest_info"] = NONE,
            });
        });
    }
}
