// Stand-in for the game server's draws in the shop: a pet draw (GACHA_PETGACHA) or an item draw
// (GACHA_GETGACHA), of one or of ten (9001, 9102), priced in diamonds by the game's item table, the first of each kind that the
// merchant marks free (9000, 9101) given free; the pet or item is picked at random from the
// game's pet and item tables and kept with the account (its pets as Pets keeps them).
using System.Collections.Concurrent;
using System.Xml.Linq;
using static Api;

static class Gacha
{
    const int FREE_TIME = 86400;
    static readonly int[] FREE_DRAWS = { 9000, 9101 };

    // the free draws each account has used
    static readonly ConcurrentDictionary<int, HashSet<int>> freeUsed = new();

    // whether the account still has the free draw of that index
    public static bool FreeLeft(Account a, int index) => !freeUsed.TryGetValue(a.UserCode, out HashSet<int> used) || !used.Contains(index);

    // the shop's items, a free draw the account still has marked free now (its time below zero)
    public static IEnumerable<Dictionary<string, object>> WithFreeDraws(Account a, IEnumerable<Dictionary<string, object>> shop) =>
        shop.Select(item => FREE_DRAWS.Contains((int)item["NTT_BuyItem"]) && FreeLeft(a, (int)item["NTT_BuyItem"])
            ? new Dictionary<string, object>(item) { [item["NTT_BuyItem"] + "Time"] = -1 } : item);

    // gives the account an amount of the item of that item table row, the caller holding its lock:
    // an item that stacks (IT_ItemOverlap) joins the one the account has, any other comes one by
    // one; the account's own indexes (DataIndex) of what it got
    public static int[] Give(Account a, XElement item, int amount)
    {
        int itemIndex = (int)item.Element("IT_Index");
        int newIndex = a.Items.Keys.DefaultIfEmpty(0).Max() + 1;
        if ((int)item.Element("IT_ItemOverlap") > 0)
        {
            int dataIndex = a.Items.FirstOrDefault(held => held.Value.Index == itemIndex).Key;
            if (dataIndex == 0) dataIndex = newIndex;
            a.Items[dataIndex] = (itemIndex, a.Items.TryGetValue(dataIndex, out var held) ? held.Amount + amount : amount);
            return new[] { dataIndex };
        }
        int[] given = Enumerable.Range(newIndex, amount).ToArray();
        foreach (int dataIndex in given) a.Items[dataIndex] = (itemIndex, 1);
        return given;
    }

    public static void MapGacha(this WebApplication app, Func<HttpRequest, Account> session)
    {
        XElement[] Rows(string table) => XDocument.Load(Path.Combine("src", "Resources", "XML", table + ".xml")).Root.Elements("Row").ToArray();
        var items = Rows("ItemList").ToDictionary(row => (int)row.Element("IT_Index"));
        int[] petPool = Rows("PetXml").Select(row => (int)row.Element("Cre_Index")).ToArray();
        // what an item draw gives: the equipment and materials (kinds below the shop's potions, 9)
        int[] itemPool = items.Values.Where(row => (int)row.Element("IT_ItemKind") < 9).Select(row => (int)row.Element("IT_Index")).ToArray();

        // takes a draw's price from the account, or nothing for its free draw; false when it cannot pay
        bool Pay(Account a, int index)
        {
            HashSet<int> used = freeUsed.GetOrAdd(a.UserCode, _ => new HashSet<int>());
            if (FREE_DRAWS.Contains(index) && used.Add(index)) return true;
            int price = (int)items[index].Element("IT_BuyCash");
            if (a.Diamond < price) return false;
            a.Diamond -= price;
            return true;
        }

        // a draw of the kind (14 pets, 15 items) the asked index has in the item table, as many as its
        // IT_ItemValue; a draw not sold or not paid for is refused (101). One draw's answer holds the
        // goods beside what it gave; a draw of more lists each (gacha_info), the goods apart (extra_info) and
        // its quest notes as a list
        void Draw(string url, int kind, Func<Account, Dictionary<string, object>> give) => app.MapPost(url, async (HttpRequest request) =>
        {
            Account a = session(request);
            if (a == null) return Answer(105);
            var form = await request.ReadFormAsync();
            int.TryParse(form["ItemIndex"], out int index);
            if (!items.TryGetValue(index, out XElement row) || (int)row.Element("IT_ItemKind") != kind) return Answer(101);
            int count = (int)row.Element("IT_ItemValue");
            Dictionary<string, object>[] drawn;
            lock (a)
            {
                if (!Pay(a, index)) return Answer(101);
                drawn = Enumerable.Range(0, count).Select(_ => give(a)).ToArray();
            }
            Dictionary<string, object> info = count == 1 ? drawn[0] : new Dictionary<string, object>();
            var quest = new Dictionary<string, object> { ["isClear"] = 0 };
            info["Diamond"] = a.Diamond;
            info["GarmunMoney"] = a.Gold;
            info["Love"] = a.Heart;
            if (count > 1) return Answer(100, new Dictionary<string, object> { ["gacha_info"] = drawn, ["extra_info"] = info, ["quest_info"] = new[] { quest } });
            info["freeTime"] = FREE_TIME;
            return Answer(100, new Dictionary<string, object> { ["gacha_info"] = info, ["quest_info"] = quest });
        });

        Draw("/GACHA_PETGACHA", 14, a =>
        {
            int petIndex = petPool[Random.Shared.Next(petPool.Length)];
            return new Dictionary<string, object> { ["DataIndex"] = Pets.Give(a, petIndex, 1).Single(), ["Cre_Index"] = petIndex };
        });

        // one item of the pool, given as Give gives it
        Draw("/GACHA_GETGACHA", 15, a =>
        {
            int itemIndex = itemPool[Random.Shared.Next(itemPool.Length)];
            return new Dictionary<string, object> { ["DataIndex"] = Give(a, items[itemIndex], 1).Single(), ["ItemIndex"] = itemIndex };
        });
    }
}
