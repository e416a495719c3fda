// Stand-in for the game server's goods of the village: the feathers an account finds on entering a
// dungeon and spends in the feather shop (OTHER_FEATHER_BUY: a pet, an item or gold of the game's
// feather shop table) or on exchanging soul stones (OTHER_FEATHER_CHANGESOULSTONE); the gold box
// (OTHER_GETGOLDBOX), the daily cash box of a package bought (OTHER_GETDAILYCASH2), the pocket money
// (OTHER_GETNEWPOCKETMONEY: a hidden box sent to the present box) and the hot times, whose times the
// login reports. The times are kept per account on the stand-in's clock, in days that start at the
// account's first login; the setting GOODS_CLOCK makes that clock run that many times as fast
// (default 1), so that a run may shorten the waits, and the answers give the client its waits in its
// own seconds. What the account cannot pay, or asks before its time, is refused (101); the pocket
// money asked before its time answers result 0, as the client reads it.
using System.Collections.Concurrent;
using System.Xml.Linq;
using static Api;

static class VillageGoods
{
    // a package's daily cash box: 24 boxes, the first with the purchase, then one a day after the last
    // for 30 days; each sends diamonds (a thirtieth of the package's) and gold to the present box
    const int PACKAGE_BOXES = 24, PACKAGE_DAYS = 30, DIAMOND = 8102, GOLD = 8104, BOX_GOLD = 1000;
    // the feathers each dungeon entry finds
    const int FEATHERS_FOUND = 10;
    // a gold box each hour after the last, the first at once, up to five on each of the account's days,
    // each of this much gold; the client counts the hour itself (3600 seconds less the time the login
    // says has passed)
    const int GOLD_BOX = 500, GOLD_BOXES = 5, CLIENT_HOUR = 3600;
    static readonly TimeSpan HOUR = TimeSpan.FromHours(1), DAY = TimeSpan.FromDays(1);
    // the pocket money, each hour: an item draw (9101) sent to the present box, where the client shows
    // it under the pocket money's title (division2 19, its code.611) and opens it as a hidden box
    const int POCKET_BOX = 9101, POCKET_MONEY = 19;
    // the soul stones (5200 and the class) and what an exchange takes: each stone exchanged costs ten
    // feathers and two stones make one
    const int SOUL_STONES = 5200, CLASSES = 6, FEATHERS_PER_STONE = 10, STONES_PER_STONE = 2;
    // the hot times (the client's eHotTimeType: 1 dungeon, 2 alliance war), from and to these hours of
    // each of the account's days
    static readonly (int Type, int From, int To)[] HOT_TIMES = { (1, 1, 2), (2, 2, 3) };
    // the feather shop's tabs (the table's SHD_Index) and what the client reads of a purchase (Type):
    // pets give a pet (3), items an item (2), gold its amount of gold (1)
    static readonly Dictionary<int, int> BOUGHT = new() { [1] = 3, [2] = 2, [3] = 1 };

    // what the stand-in keeps of an account's goods: its feathers, when it was first seen (its first
    // login, where its days start), the gold boxes taken on the day of the last and when, and since when
    // it waits for its pocket money
    class Kept { public int Feathers, GoldBoxes, Package, PackageBoxes; public DateTime First, PocketFrom, PackageBought, PackageBox; public DateTime? GoldBoxTaken; }
    static readonly ConcurrentDictionary<int, Kept> kept = new();

    // the stand-in's clock for the goods: the real one, GOODS_CLOCK times as fast
    static readonly DateTime started = DateTime.UtcNow;
    static readonly double speed = double.TryParse(Environment.GetEnvironmentVariable("GOODS_CLOCK"), out double s) && s > 0 ? s : 1;
    static DateTime Now => started + (DateTime.UtcNow - started) * speed;
    // a span of that clock in the client's seconds, none when it is over
    static int ClientSeconds(TimeSpan span) => (int)Math.Ceiling(Math.Max(0, span.TotalSeconds) / speed);

    // the account's goods, its pocket money's wait starting when it is first seen
    static Kept Of(Account a) => kept.GetOrAdd(a.UserCode, _ => new Kept { First = Now, PocketFrom = Now });

    // the start of the account's day that a time falls in
    static DateTime Day(Kept k, DateTime time) => k.First + DAY * Math.Floor((time - k.First) / DAY);
    // the gold boxes the account took today, and how long until its next one
    static int GoldBoxes(Kept k) => k.GoldBoxTaken != null && Day(k, k.GoldBoxTaken.Value) == Day(k, Now) ? k.GoldBoxes : 0;
    static TimeSpan GoldBoxWait(Kept k) => k.GoldBoxTaken == null ? TimeSpan.Zero : k.GoldBoxTaken.Value + HOUR - Now;

    // the account's feathers
    public static int Feathers(Account a)
    {
        lock (a) return Of(a).Feathers;
    }

    // a dungeon entry's feathers, found and added to the account's: feather_info as the entry reports it
    public static Dictionary<string, object> FindFeathers(Account a)
    {
        lock (a) return new Dictionary<string, object> { ["GetFeather"] = FEATHERS_FOUND, ["TotalFeather"] = Of(a).Feathers += FEATHERS_FOUND };
    }

    // the login's gold box fields: the boxes taken today and the seconds of its hour that have passed
    public static int GoldBoxCount(Account a)
    {
        lock (a) return GoldBoxes(Of(a));
    }
    public static int GoldBoxTimer(Account a)
    {
        lock (a) return CLIENT_HOUR - ClientSeconds(GoldBoxWait(Of(a)));
    }

    // the login's pocket money: the seconds until it comes, and whether it is there now (1)
    public static object Pocket(Account a)
    {
        lock (a)
        {
            int wait = ClientSeconds(Of(a).PocketFrom + HOUR - Now);
            return new Dictionary<string, object> { ["result_pocket"] = wait, ["result_enable"] = wait == 0 ? 1 : 0 };
        }
    }

    // a package bought through the store: its first box comes with it, the next a day later
    public static void BuyPackage(Account a, int index)
    {
        lock (a)
        {
            Kept k = Of(a);
            k.Package = index;
            k.PackageBoxes = 1;
            k.PackageBought = k.PackageBox = Now;
        }
    }

    // the login's package (result_purchase): the one bought (retPack, 0 for none), its boxes left, whether
    // its next box is there now (retEnable 0), the seconds until it is, and the package's days left
    public static object Purchase(Account a)
    {
        lock (a)
        {
            Kept k = Of(a);
            int days = PACKAGE_DAYS - (int)((Now - k.PackageBought) / DAY);
            if (k.Package != 0 && (days <= 0 || k.PackageBoxes >= PACKAGE_BOXES)) k.Package = 0;
            int wait = ClientSeconds(k.PackageBox + DAY - Now);
            return new Dictionary<string, object>
            {
                ["retPack"] = k.Package, ["remainCnt"] = k.Package == 0 ? 0 : PACKAGE_BOXES - k.PackageBoxes, ["retEnable"] = k.Package != 0 && wait == 0 ? 0 : 1,
                ["remainSec"] = wait, ["remainDay"] = k.Package == 0 ? 0 : days,
            };
        }
    }

    // the login's hot times: each one's type and the seconds to its start (below zero once started) and
    // to its end, the account's day's or, once over, the next day's
    public static object HotTime(Account a)
    {
        var info = new Dictionary<string, object>();
        lock (a)
        {
            DateTime now = Now, today = Day(Of(a), now);
            for (int i = 0; i < HOT_TIMES.Length; i++)
            {
                var (type, from, to) = HOT_TIMES[i];
                DateTime day = today.AddHours(to) > now ? today : today + DAY;
                info["EventID" + (i + 1)] = type;
                info["EventID" + (i + 1) + "_startTime"] = (day.AddHours(from) - now).TotalSeconds / speed;
                info["EventID" + (i + 1) + "_endTime"] = ClientSeconds(day.AddHours(to) - now);
            }
        }
        return info;
    }

    public static void MapVillageGoods(this WebApplication app, Dictionary<int, XElement> items, Func<HttpRequest, Account> session)
    {
        XElement[] Rows(string table) => XDocument.Load(Path.Combine("src", "Resources", "XML", table + ".xml")).Root.Elements("Row").ToArray();
        // a number column as XMLSingleton reads it: 0 when the row lacks it
        int Int(XElement row, string column) => int.TryParse((string)row.Element(column), out int value) ? value : 0;
        // each thing the feather shop sells, by its item index: its tab, price and amount
        var shop = Rows("FeatherTable")
            .SelectMany(row => Enumerable.Range(1, 8).Select(i => (Tab: Int(row, "SHD_Index"), Item: Int(row, "SHD_BuyItem" + i), Price: Int(row, "SHD_BuyFET" + i), Amount: Int(row, "SHD_Amount" + i))))
            .Where(sold => items.ContainsKey(sold.Item) && BOUGHT.ContainsKey(sold.Tab))
            .GroupBy(sold => sold.Item).ToDictionary(g => g.Key, g => g.First());
        int[] pets = Rows("PetXml").Select(row => Int(row, "Cre_Index")).ToArray();

        // an action on the account's goods: the form read, the session's account locked while it
        // changes; no session is 105
        void Map(string url, Func<Account, Kept, IFormCollection, IResult> act) => app.MapAccount(session, url, (a, form) => act(a, Of(a), form));

        // a thing of the feather shop (part, its item index) for its price in feathers: a pet tab's
        // gives a pet of the pet table at random, an item tab's the item, a gold tab's its amount of gold
        Map("/OTHER_FEATHER_BUY", (a, k, form) =>
        {
            if (!shop.TryGetValue(Field(form, "part"), out var sold) || k.Feathers < sold.Price) return Answer(101);
            k.Feathers -= sold.Price;
            int type = BOUGHT[sold.Tab], xmlIndex = sold.Item, dataIndex = 0, amount = 1;
            if (type == 3) dataIndex = Pets.Give(a, xmlIndex = pets[Random.Shared.Next(pets.Length)], 1).Single();
            else if (type == 2) dataIndex = Gacha.Give(a, items[sold.Item], 1).Single();
            else a.Gold += amount = sold.Amount;
            return Answer(100, new Dictionary<string, object> { ["Type"] = type, ["XmlIndex"] = xmlIndex, ["DataIndex"] = dataIndex, ["Amount"] = amount });
        });

        // an amount (two for each) of one class's soul stones (first) exchanged for another's (second),
        // ten feathers for each stone given
        Map("/OTHER_FEATHER_CHANGESOULSTONE", (a, k, form) =>
        {
            int first = Field(form, "first"), second = Field(form, "second"), amount = Field(form, "amount");
            bool Stone(int index) => index > SOUL_STONES && index <= SOUL_STONES + CLASSES && items.ContainsKey(index);
            int material = a.Items.FirstOrDefault(held => held.Value.Index == first).Key;
            if (!Stone(first) || !Stone(second) || first == second || amount < STONES_PER_STONE || amount % STONES_PER_STONE != 0) return Answer(101);
            if (material == 0 || a.Items[material].Amount < amount || k.Feathers < amount * FEATHERS_PER_STONE) return Answer(101);
            k.Feathers -= amount * FEATHERS_PER_STONE;
            Items.Take(a, material, amount);
            int result = Gacha.Give(a, items[second], amount / STONES_PER_STONE).Single();
            return Answer(100, new Dictionary<string, object>
            {
                ["FeatherCnt"] = k.Feathers, ["FirstDataIndex"] = material, ["FirstCnt"] = a.Items.TryGetValue(material, out var left) ? left.Amount : 0,
                ["SecondDataIndex"] = result, ["SecondCnt"] = a.Items[result].Amount,
            });
        });

        // the gold box, once its hour has passed and fewer than five were taken today: its gold goes to
        // the account, and the next one's hour starts
        Map("/OTHER_GETGOLDBOX", (a, k, form) =>
        {
            if (GoldBoxes(k) >= GOLD_BOXES || GoldBoxWait(k) > TimeSpan.Zero) return Answer(101);
            k.GoldBoxes = GoldBoxes(k) + 1;
            k.GoldBoxTaken = Now;
            a.Gold += GOLD_BOX;
            return Answer(100, new Dictionary<string, object>
            {
                ["retCode"] = 1, ["retMoney"] = GOLD_BOX, ["retGcnt"] = k.GoldBoxes, ["retTimer"] = CLIENT_HOUR - ClientSeconds(GoldBoxWait(k)),
            });
        });

        // the pocket money, once its hour has passed: its box goes to the present box and the next hour
        // starts (result 1); before, result 0
        Map("/OTHER_GETNEWPOCKETMONEY", (a, k, form) =>
        {
            bool due = k.PocketFrom + HOUR <= Now;
            if (due)
            {
                k.PocketFrom = Now;
                Quests.Send(a, POCKET_BOX, 1, POCKET_MONEY);
            }
            return Answer(100, new Dictionary<string, object> { ["result"] = due ? 1 : 0 });
        });

        // the daily cash box of the package bought, once its day has passed: its diamonds and gold go to
        // the present box, the next day starts, and the last box ends the package (CompleteFlag 1); no
        // package (billing answers unpaid unless a test says otherwise) or a box before its time is 101
        Map("/OTHER_GETDAILYCASH2", (a, k, form) =>
        {
            if (k.Package == 0 || k.PackageBox + DAY > Now) return Answer(101);
            int diamonds = Int(items[k.Package], "IT_ItemValue") / PACKAGE_DAYS;
            Quests.Send(a, DIAMOND, diamonds, 0);
            Quests.Send(a, GOLD, BOX_GOLD, 0);
            k.PackageBox = Now;
            bool last = ++k.PackageBoxes >= PACKAGE_BOXES;
            if (last) k.Package = 0;
            return Answer(100, new Dictionary<string, object>
            {
                ["CompleteFlag"] = last ? 1 : 0, ["remainSec"] = ClientSeconds(DAY), ["Item1_Index"] = DIAMOND, ["Item1_Amount"] = diamonds,
                ["Item2_Index"] = GOLD, ["Item2_Amount"] = BOX_GOLD,
            });
        });
    }
}
