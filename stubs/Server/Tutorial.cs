// Stand-in for the game server's tutorial requests: it keeps the tutorial keys each account has
// completed, counts them for the login answer, lists them (QUEST_SEARCHTUTORIAL) and answers a
// completion with the rewards of the tutorial rewards table (newTutoReward.xml), given to the account.
using System.Collections.Concurrent;
using System.Xml.Linq;
using static Api;

static class Tutorial
{
    static readonly ConcurrentDictionary<int, ConcurrentDictionary<uint, bool>> cleared = new();

    // the number of tutorials the account has completed
    public static int Count(Account a) => cleared.TryGetValue(a.UserCode, out var keys) ? keys.Count : 0;

    static XElement[] Rows(string table) => XDocument.Load(Path.Combine("src", "Resources", "XML", table + ".xml")).Root.Elements("Row").ToArray();
    // a number column, 0 when the row or the column is missing
    static int Int(XElement row, string column) => (int?)row?.Element(column) ?? 0;

    public static void MapTutorial(this WebApplication app, Dictionary<int, XElement> itemTable, Func<HttpRequest, Account> session)
    {
        // a tutorial's key is the key of a step of the tutorial table; its rewards are by that key
        var steps = Rows("newTT").Select(row => (uint)row.Element("TT_uid")).ToHashSet();
        var rewards = Rows("newTutoReward").ToDictionary(row => (uint)row.Element("TT_UID"));

        // the keys the account has completed, as the client reads them (SaveIndex)
        app.MapPost("/QUEST_SEARCHTUTORIAL", (HttpRequest request) =>
        {
            if (session(request) is not Account a) return Answer(105);
            return Answer(100, cleared.GetValueOrDefault(a.UserCode)?.Keys.Select(key => new { SaveIndex = key }).ToArray());
        });

        // a completion (tutorial_index): the first one of a key gives the three rewards of its row
        // (kind 1 an item, 2 a pet, 0 none) and answers where they went (DataIndex); a key completed
        // before answers 8625 with no reward, a key the table lacks 101
        app.MapPost("/QUEST_TUTORIALCOMPLETE", async (HttpRequest request) =>
        {
            if (session(request) is not Account a) return Answer(105);
            var form = await request.ReadFormAsync();
            if (!uint.TryParse(form["tutorial_index"], out uint key) || !steps.Contains(key)) return Answer(101);
            if (!cleared.GetOrAdd(a.UserCode, _ => new()).TryAdd(key, true)) return Answer(8625);
            var answer = new Dictionary<string, object>();
            XElement row = rewards.GetValueOrDefault(key);
            lock (a)
                for (int i = 1; i <= 3; i++)
                {
                    int kind = Int(row, "TT_Reward" + i), index = Int(row, "TT_R_Index" + i), amount = Int(row, "TT_amount" + i);
                    int dataIndex = kind == 2 ? Pets.Give(a, index, 1)[0]
                        : kind == 1 && Quests.GOODS.TryGetValue(index, out var add) ? Add(add, a, amount)
                        : kind == 1 ? Gacha.Give(a, itemTable[index], amount)[0] : 0;
                    answer["reward" + i + "_kind"] = kind;
                    answer["reward" + i + "_index"] = index;
                    answer["reward" + i + "_amount"] = amount;
                    answer["reward" + i + "_DataIndex"] = dataIndex;
                }
            return Answer(100, answer);
        });
    }

    // goods go to the account's counts, not to an item of its own
    static int Add(Action<Account, int> add, Account a, int amount)
    {
        add(a, amount);
        return 0;
    }
}
