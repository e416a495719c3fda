// Stand-in for the game server's shop goods besides the potions and the diamond draws: gold and
// energy of the shop's energy and gold tab bought with gold, diamonds or hearts (the other goods of
// MERCHANT_PURCHASEITEM, and energy for hearts: GACHA_BUYENERGYBYLOVE), the battle coin draw
// (GACHA_BATTLEGACHA), the tutorial's draws (QUEST_GACHATUTORIAL), and the store's products on the
// diamond and package tabs, whose Google Play receipt (MERCHANT_GETRTOCKEN) must carry the payload
// MERCHANT_GETPAYLOAD gave the account for that product (a package starts its daily cash box, which
// the login reports with the week's packages); a diamond purchase without a receipt
// (ITEM_PURCHASE_DIAMOND) is refused. Prices are the item table's, the first of gold, diamonds,
// hearts and battle coins that a row has, as the client shows them; the gold, energy or diamonds a
// row of kind 16, 17 or 20 brings is its IT_ItemValue. What the account cannot pay, a draw it has
// used or a receipt that does not hold is refused (101); a receipt credited before is answered
// 100003, which the client takes as already credited.
using System.Collections.Concurrent;
using System.Text.Json;
using System.Xml.Linq;
using static Api;

static class Shop
{
    // item kinds (IT_ItemKind): gold, energy; and the quest kinds (QM_Kind) of buying them, as the game
    // names them in GooglePlayServiceManager.QuestType
    const int GOLD = 16, ENERGY = 17, BUY_ENERGY = 21, BUY_GOLD = 22;
    // the shop's tabs (NTT_Index)
    const int GACHA_TAB = 1, DIAMOND_TAB = 4, PACKAGE_TAB = 5;
    const int BATTLE_DRAW = 9106;
    // the tutorial's draws by the division the client sends: a pet (0) and an item (1), and the type
    // the client reads of each (2 a pet, 1 an item)
    static readonly int[] TUTORIAL_DRAWS = { 501, 502 };
    const int PET = 2, ITEM = 1;
    // the store's products with the tab each is sold on and its Google Play SKU, as the game's code
    // names them: the first diamond pack of the billing test, and the first package, which starts the
    // daily cash box
    static readonly Dictionary<int, (int Tab, string Sku)> PRODUCTS = new()
    {
        [9030] = (DIAMOND_TAB, "com.synevan.pp.moonstone.pack1"), [9041] = (PACKAGE_TAB, "com.synevan.pp.package0301"),
    };

    // the tutorial draws each account has used, and the receipts (order IDs) credited
    static readonly ConcurrentDictionary<int, HashSet<int>> tutorialUsed = new();
    static readonly ConcurrentDictionary<string, bool> credited = new();
    // the game's item table, by IT_Index
    static Dictionary<int, XElement> items;

    static int Int(XElement row, string column) => (int?)row.Element(column) ?? 0;

    // what the shop sells the account besides the item kinds the catalogue lists by their price: the
    // battle coin draw and the tutorial draws it has not used on the gacha tab, and the store's products
    public static IEnumerable<Dictionary<string, object>> Offers(Account a)
    {
        int[] draws;
        lock (a) draws = TUTORIAL_DRAWS.Where(index => !tutorialUsed.TryGetValue(a.UserCode, out HashSet<int> used) || !used.Contains(index)).Append(BATTLE_DRAW).ToArray();
        return draws.Select(index => new Dictionary<string, object> { ["NTT_Index"] = GACHA_TAB, ["NTT_BuyItem"] = index, ["NTT_Amount"] = 1 })
            .Concat(PRODUCTS.Select(product => new Dictionary<string, object>
            {
                ["NTT_Index"] = product.Value.Tab, ["NTT_BuyItem"] = product.Key, ["NTT_Amount"] = Int(items[product.Key], "IT_ItemValue"), ["NTT_ProductID"] = product.Value.Sku,
            }));
    }

    // the login's packages of the week (resultNextPackage): the package tab's product this week and the
    // next, and the seconds to the week's end (Monday)
    public static object WeekPackages()
    {
        int package = PRODUCTS.First(product => product.Value.Tab == PACKAGE_TAB).Key;
        DateTime now = DateTime.Now, end = now.Date.AddDays(((int)DayOfWeek.Monday - (int)now.DayOfWeek + 6) % 7 + 1);
        return new Dictionary<string, object> { ["thisWeek_package"] = package, ["nextWeek_package"] = package, ["remainTime"] = (int)(end - now).TotalSeconds };
    }

    // takes the price of a row of gold or energy from the account and gives its gold or energy, counted
    // for the quests of buying them, the caller holding the account's lock; false when it is not such a
    // row or the account cannot pay
    public static bool Charge(Account a, int index)
    {
        if (!items.TryGetValue(index, out XElement row) || Int(row, "IT_ItemKind") is not (GOLD or ENERGY)) return false;
        if (Int(row, "IT_BuyMoney") > 0)
        {
            if (a.Gold < Int(row, "IT_BuyMoney")) return false;
            a.Gold -= Int(row, "IT_BuyMoney");
        }
        else if (Int(row, "IT_BuyCash") > 0)
        {
            if (a.Diamond < Int(row, "IT_BuyCash")) return false;
            a.Diamond -= Int(row, "IT_BuyCash");
        }
        else if (Int(row, "IT_BuyHeart") > 0)
        {
            if (a.Heart < Int(row, "IT_BuyHeart")) return false;
            a.Heart -= Int(row, "IT_BuyHeart");
        }
        else return false;
        if (Int(row, "IT_ItemKind") == GOLD) a.Gold += Int(row, "IT_ItemValue");
        else a.Energy += Int(row, "IT_ItemValue");
        Quests.Count(a, Int(row, "IT_ItemKind") == GOLD ? BUY_GOLD : BUY_ENERGY, 1);
        return true;
    }

    public static void MapShop(this WebApplication app, Dictionary<int, XElement> itemTable, Func<HttpRequest, Account> session)
    {
        items = itemTable;
        int[] petPool = XDocument.Load(Path.Combine("src", "Resources", "XML", "PetXml.xml")).Root.Elements("Row").Select(row => Int(row, "Cre_Index")).ToArray();
        // what an item draw gives, as the shop's item draw: the equipment and materials (kinds below 9)
        int[] itemPool = items.Values.Where(row => Int(row, "IT_ItemKind") < 9).Select(row => Int(row, "IT_Index")).ToArray();
        object Quest() => new Dictionary<string, object> { ["isClear"] = 0 };

        // a request of the session's account, its form read when it sends one; no session is 105
        void Map(string url, Func<Account, IFormCollection, IResult> act) => app.MapAccount(session, url, act, locked: false);

        // energy for hearts: the energy row of the table that has a heart price (the client sends no index)
        XElement energyForHearts = items.Values.First(row => Int(row, "IT_ItemKind") == ENERGY && Int(row, "IT_BuyHeart") > 0);
        Map("/GACHA_BUYENERGYBYLOVE", (a, form) =>
        {
            lock (a)
            {
                if (!Charge(a, Int(energyForHearts, "IT_Index"))) return Answer(101);
                return Answer(100, new Dictionary<string, object>
                {
                    ["gacha_info"] = new Dictionary<string, object> { ["Love"] = a.Heart, ["Energy"] = a.Energy }, ["quest_info"] = Quest(),
                });
            }
        });

        // the battle coin draw (division, its item index): one item of the pool for the row's battle coins
        Map("/GACHA_BATTLEGACHA", (a, form) =>
        {
            int.TryParse(form["division"], out int index);
            if (!items.TryGetValue(index, out XElement row) || Int(row, "IT_BuyBattleCoin") <= 0) return Answer(101);
            lock (a)
            {
                if (a.BattleCoin < Int(row, "IT_BuyBattleCoin")) return Answer(101);
                a.BattleCoin -= Int(row, "IT_BuyBattleCoin");
                int itemIndex = itemPool[Random.Shared.Next(itemPool.Length)];
                return Answer(100, new Dictionary<string, object>
                {
                    ["gacha_info"] = new Dictionary<string, object> { ["ItemIdx"] = itemIndex, ["Itemcount"] = 1, ["DataIndex"] = Gacha.Give(a, items[itemIndex], 1).Single() },
                });
            }
        });

        // a tutorial draw, once each: a pet of the pet table or an item of the pool, free
        Map("/QUEST_GACHATUTORIAL", (a, form) =>
        {
            if (!int.TryParse(form["division"], out int division) || division is < 0 or > 1) return Answer(101);
            lock (a)
            {
                if (!tutorialUsed.GetOrAdd(a.UserCode, _ => new HashSet<int>()).Add(TUTORIAL_DRAWS[division])) return Answer(101);
                var drawn = new Dictionary<string, object> { ["Diamond"] = a.Diamond, ["GarmunMoney"] = a.Gold, ["Love"] = a.Heart };
                if (division == 0)
                {
                    int petIndex = petPool[Random.Shared.Next(petPool.Length)];
                    Pets.Give(a, petIndex, 1);
                    drawn["type"] = PET;
                    drawn["index"] = petIndex;
                }
                else
                {
                    int itemIndex = itemPool[Random.Shared.Next(itemPool.Length)];
                    drawn["type"] = ITEM;
                    drawn["index"] = itemIndex;
                    drawn["DataIndex"] = Gacha.Give(a, items[itemIndex], 1).Single();
                }
                return Answer(100, drawn);
            }
        });

        // a store product's Google Play receipt: the purchase's JSON must name the product and order sent
        // and carry the payload given to the account for it; its diamonds are credited once
        Map("/MERCHANT_GETRTOCKEN", (a, form) =>
        {
            string sku = form["product_name"], orderId = form["order_Id"];
            int index = PRODUCTS.FirstOrDefault(product => product.Value.Sku == sku).Key;
            if (index == 0 || string.IsNullOrEmpty(orderId)) return Answer(101);
            JsonElement receipt;
            try { receipt = JsonDocument.Parse(form["original_json"].ToString()).RootElement; }
            catch (JsonException) { return Answer(101); }
            string Field(string name) => receipt.ValueKind == JsonValueKind.Object && receipt.TryGetProperty(name, out JsonElement value) ? value.ToString() : null;
            if (Field("productId") != sku || Field("orderId") != orderId || Field("purchaseToken") != form["purchase_token"]) return Answer(101);
            if (!DevTools.payloads.TryGetValue((a.UserCode, sku), out string payload) || Field("developerPayload") != payload) return Answer(101);
            if (!credited.TryAdd(orderId, true)) return Answer(100003);
            lock (a) a.Diamond += Int(items[index], "IT_ItemValue");
            if (PRODUCTS[index].Tab == PACKAGE_TAB) VillageGoods.BuyPackage(a, index);
            return Answer(100, new Dictionary<string, object> { ["freeTime"] = 0 });
        });

        // diamonds asked for without a store receipt
        Map("/ITEM_PURCHASE_DIAMOND", (a, form) => Answer(101));
    }
}
