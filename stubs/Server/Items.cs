// Stand-in for the game server's inventory actions: the account's items as the inventory lists
// them (ITEM_SHOWMYINVENTORY), wearing and taking off equipment (ITEM_EQUIPPED), strengthening
// (ITEM_STRENGTHEN), raising an item's grade (ITEM_UPGRADEITEMVALUE), selling one or several
// (ITEM_SELLING, ITEM_SELLINGARRAY), making an item from a recipe of the production table
// (ITEM_GETPRODUCTITEM) and more inventory or pet slots (OTHER_ADDINGSPACE). Prices and gains are
// the ones the client shows, from the game's item and production tables; what the account cannot
// pay or does not hold is refused (101), which the client shows as an error.
using System.Collections.Concurrent;
using System.Xml.Linq;
using static Api;

static class Items
{
    // item kinds (IT_ItemKind) that are worn, and the equipped_position of each: 1 to 3 to wear,
    // 11, 22, 33 to take off
    public const int GEM = 2, WEAPON = 3, ARMOR = 4;
    static readonly Dictionary<int, int> PLACES = new() { [1] = WEAPON, [2] = ARMOR, [3] = GEM, [11] = WEAPON, [22] = ARMOR, [33] = GEM };
    // an item's place: in the bag, or worn by the character (the client's ITEM_EQUIP_POS)
    const int BAG = 0, CHARACTER = 1;
    const int MAX_STRENGTH = 5, MAX_VALUE = 7, MAX_SLOTS = 150, MAKE_LEVEL = 20;
    // each division (0 items, 1 pets): the slots a new account has, how many one purchase adds, and
    // the count the price (in diamonds) is taken from: the slots held minus that
    static readonly int[] START_SLOTS = { 60, 60 }, MORE_SLOTS = { 5, 3 }, FREE_SLOTS = { 55, 57 };

    // what the stand-in keeps of an item besides its row and amount: its strength, the gauge toward
    // the next one (0 to 100) and where it is
    class Kept { public int Strength, Percentage, Pos; }
    static readonly ConcurrentDictionary<int, Dictionary<int, Kept>> kept = new();
    static readonly ConcurrentDictionary<int, int[]> slots = new();
    // the game's item table, by IT_Index
    static Dictionary<int, XElement> items;

    static Kept Of(Account a, int dataIndex)
    {
        Dictionary<int, Kept> mine = kept.GetOrAdd(a.UserCode, _ => new());
        return mine.TryGetValue(dataIndex, out Kept k) ? k : mine[dataIndex] = new Kept();
    }

    // the account's item slots and pet slots
    public static int[] Slots(Account a) => slots.GetOrAdd(a.UserCode, _ => (int[])START_SLOTS.Clone());

    // the item the character wears of that kind, 0 for none
    public static int Worn(Account a, int kind)
    {
        lock (a) return a.Items.FirstOrDefault(held => (int)items[held.Value.Index].Element("IT_ItemKind") == kind && Of(a, held.Key).Pos == CHARACTER).Key;
    }

    // takes an amount of the account's item away, the caller holding its lock
    public static void Take(Account a, int dataIndex, int amount)
    {
        var (index, held) = a.Items[dataIndex];
        if (held > amount) a.Items[dataIndex] = (index, held - amount);
        else if (a.Items.Remove(dataIndex)) kept.GetOrAdd(a.UserCode, _ => new()).Remove(dataIndex);
    }

    public static void MapItems(this WebApplication app, Dictionary<int, XElement> itemTable, Func<HttpRequest, Account> session)
    {
        items = itemTable;
        var recipes = XDocument.Load(Path.Combine("src", "Resources", "XML", "Production.xml")).Root.Elements("Row").ToArray();
        int Int(XElement row, string column) => (int?)row.Element(column) ?? 0;
        XElement Row(Account a, int dataIndex) => items[a.Items[dataIndex].Index];
        bool Wearable(XElement row) => new[] { WEAPON, ARMOR, GEM }.Contains(Int(row, "IT_ItemKind"));
        // the action counts for the quests of its kind: the answer's note of a quest it completes
        object Quest(Account a, int kind) => Quests.Count(a, kind, 1).Info;

        // an action on the account's items: the form read (the inventory's list is asked without
        // one), the session's account locked while it changes; no session is 105
        void Map(string url, Func<Account, IFormCollection, IResult> act) => app.MapAccount(session, url, act);

        Map("/ITEM_SHOWMYINVENTORY", (a, form) => Answer(100, a.Items.Select(held => new Dictionary<string, object>
        {
            ["DataIndex"] = held.Key, ["ItemIndex"] = held.Value.Index, ["Amount"] = held.Value.Amount,
            ["EquippedPos"] = Of(a, held.Key).Pos, ["Strengthening"] = Of(a, held.Key).Strength, ["percentage"] = Of(a, held.Key).Percentage,
        }).ToArray()));

        // wears the item (item_index) on the character ("char"; a pet is not kept here) at the place of
        // equipped_position, the one worn there before going back to the bag; 11, 22, 33 take it off
        // at the price the client shows (the grade squared times 2000, plus 2000 gold)
        Map("/ITEM_EQUIPPED", (a, form) =>
        {
            int dataIndex = Field(form, "item_index");
            if (a.CharID == null || form["equipped"] != "char" || !a.Items.ContainsKey(dataIndex)) return Answer(101);
            if (!PLACES.TryGetValue(Field(form, "equipped_position"), out int kind) || Int(Row(a, dataIndex), "IT_ItemKind") != kind) return Answer(101);
            Kept item = Of(a, dataIndex);
            if (Field(form, "equipped_position") > 10)
            {
                int value = Int(Row(a, dataIndex), "IT_ItemValue"), price = value * value * 2000 + 2000;
                if (item.Pos != CHARACTER || a.Gold < price) return Answer(101);
                a.Gold -= price;
                item.Pos = BAG;
            }
            else
            {
                if (item.Pos != BAG) return Answer(101);
                int before = Worn(a, kind);
                if (before != 0) Of(a, before).Pos = BAG;
                item.Pos = CHARACTER;
            }
            return Answer(100, new Dictionary<string, object> { ["extra_info"] = new Dictionary<string, object> { ["GarmunMoney"] = a.Gold } });
        });

        // the mother item gains the gauge points of the grades of it and the material (an item of its
        // kind in the bag), which is used up, for 1000 gold doubled for each grade above 1; each full
        // gauge (100) is one strength, up to 5
        Map("/ITEM_STRENGTHEN", (a, form) =>
        {
            int mother = Field(form, "mother_item"), material = Field(form, "material_index");
            if (mother == material || !a.Items.ContainsKey(mother) || !a.Items.ContainsKey(material)) return Answer(101);
            XElement row = Row(a, mother);
            Kept item = Of(a, mother);
            if (!Wearable(row) || Int(Row(a, material), "IT_ItemKind") != Int(row, "IT_ItemKind") || Of(a, material).Pos != BAG || item.Strength >= MAX_STRENGTH) return Answer(101);
            int value = Int(row, "IT_ItemValue"), price = value is >= 1 and <= MAX_VALUE ? 1000 << (value - 1) : 0;
            if (a.Gold < price) return Answer(101);
            int points = (value - Int(Row(a, material), "IT_ItemValue")) switch
            {
                >= -6 and <= -3 => 500, -2 => 400, -1 => 200, 0 => 100, 1 => 50, 2 => 25, 3 => 10, 4 => 4, 5 => 2, 6 => 1, _ => 0,
            };
            a.Gold -= price;
            Take(a, material, 1);
            int gauge = item.Percentage + points;
            item.Strength = Math.Min(MAX_STRENGTH, item.Strength + gauge / 100);
            item.Percentage = item.Strength == MAX_STRENGTH ? 0 : gauge % 100;
            return Answer(100, new Dictionary<string, object>
            {
                ["strengthen_info"] = new Dictionary<string, object>
                {
                    ["strengthen"] = item.Strength, ["percentage"] = item.Percentage, ["GarmunMoney"] = a.Gold, ["item_xml"] = a.Items[mother].Index, ["item_index"] = mother,
                },
                ["quest_info"] = Quest(a, Quests.ITEM_STRENGTHEN),
            });
        });

        // an item (mother_item) at strength 5 becomes the next item of the table of its kind one grade
        // up, at strength 0, for the grade to the fourth times 100 gold; it stays where it is kept (the
        // form's mother_position and position only repeat that place)
        Map("/ITEM_UPGRADEITEMVALUE", (a, form) =>
        {
            int dataIndex = Field(form, "mother_item");
            if (!a.Items.ContainsKey(dataIndex)) return Answer(101);
            XElement row = Row(a, dataIndex);
            Kept item = Of(a, dataIndex);
            int value = Int(row, "IT_ItemValue"), price = value * value * value * value * 100;
            XElement next = items.Values.OrderBy(other => Int(other, "IT_Index")).FirstOrDefault(other => Int(other, "IT_Index") > Int(row, "IT_Index")
                && Int(other, "IT_ItemKind") == Int(row, "IT_ItemKind") && Int(other, "IT_ItemValue") == value + 1);
            if (!Wearable(row) || item.Strength < MAX_STRENGTH || value >= MAX_VALUE || next == null || a.Gold < price) return Answer(101);
            a.Gold -= price;
            a.Items[dataIndex] = (Int(next, "IT_Index"), 1);
            item.Strength = item.Percentage = 0;
            return Answer(100, new Dictionary<string, object>
            {
                ["upgrade_info"] = new Dictionary<string, object> { ["ItemIndex"] = Int(next, "IT_Index"), ["DataIndex"] = dataIndex, ["GarmunMoney"] = a.Gold },
                ["quest_info"] = Quest(a, Quests.ITEM_REVOLUTION),
            });
        });

        // sells items of the bag at the table's IT_SellMoney each: every one asked must be held in
        // that amount, or nothing is sold
        IResult Sell(Account a, Dictionary<int, int> sold)
        {
            if (sold.Count == 0 || sold.Any(s => s.Value < 1 || !a.Items.TryGetValue(s.Key, out var held) || held.Amount < s.Value || Of(a, s.Key).Pos != BAG))
                return Answer(101);
            foreach (var (dataIndex, amount) in sold)
            {
                a.Gold += Int(Row(a, dataIndex), "IT_SellMoney") * amount;
                Take(a, dataIndex, amount);
            }
            return Answer(100, new Dictionary<string, object> { ["extra_info"] = new Dictionary<string, object> { ["GarmunMoney"] = a.Gold, ["Diamond"] = a.Diamond, ["Love"] = a.Heart } });
        }
        Map("/ITEM_SELLING", (a, form) => Sell(a, new() { [Field(form, "data_index")] = Field(form, "amount") }));
        // one of each item listed (an item listed twice, two)
        Map("/ITEM_SELLINGARRAY", (a, form) => Sell(a, form["data_index[]"].GroupBy(s => int.TryParse(s, out int i) ? i : 0).ToDictionary(g => g.Key, g => g.Count())));

        // the item (item_index) of a recipe that makes it, from village level 20: the recipe's three
        // materials (three different items of the bag, of its RMT_NeedItem rows, in its amounts) and its
        // gold are spent
        Map("/ITEM_GETPRODUCTITEM", (a, form) =>
        {
            XElement recipe = recipes.FirstOrDefault(r => Int(r, "RMT_GetItem") == Field(form, "item_index"));
            int[] used = { Field(form, "need_item1"), Field(form, "need_item2"), Field(form, "need_item3") };
            if (recipe == null || !items.ContainsKey(Int(recipe, "RMT_GetItem")) || a.Level < MAKE_LEVEL || used.Distinct().Count() < 3) return Answer(101);
            int Need(int i) => Math.Max(1, Int(recipe, "RMT_NeedItemAmount" + (i + 1)));
            for (int i = 0; i < 3; i++)
                if (!a.Items.TryGetValue(used[i], out var held) || held.Index != Int(recipe, "RMT_NeedItem" + (i + 1)) || held.Amount < Need(i) || Of(a, used[i]).Pos != BAG)
                    return Answer(101);
            if (a.Gold < Int(recipe, "RMT_NeedMoney")) return Answer(101);
            a.Gold -= Int(recipe, "RMT_NeedMoney");
            for (int i = 0; i < 3; i++) Take(a, used[i], Need(i));
            int made = Gacha.Give(a, items[Int(recipe, "RMT_GetItem")], 1).Single();
            return Answer(100, new Dictionary<string, object>
            {
                ["product_info"] = new Dictionary<string, object> { ["item_index"] = Int(recipe, "RMT_GetItem"), ["DataIndex"] = made, ["GarmunMoney"] = a.Gold },
            });
        });

        // five more item slots (division 0) or three more pet slots (1), up to 150, for the slots held
        // minus 55 (items) or 57 (pets) diamonds
        Map("/OTHER_ADDINGSPACE", (a, form) =>
        {
            if (!int.TryParse(form["division"], out int division) || division is < 0 or > 1) return Answer(101);
            int[] held = Slots(a);
            int price = held[division] - FREE_SLOTS[division];
            if (held[division] >= MAX_SLOTS || a.Diamond < price) return Answer(101);
            a.Diamond -= price;
            held[division] += MORE_SLOTS[division];
            return Answer(100, new Dictionary<string, object> { ["inven_cnt"] = held[0], ["pet_cnt"] = held[1], ["Diamond"] = a.Diamond });
        });
    }
}
