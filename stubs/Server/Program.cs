// Stand-in for the game's server and the GeoIP service it asks first: a small program bound to
// 127.0.0.1 that the client reaches through the HTTP_PROXY setting, so that the addresses in the
// client's code stay as written and nothing leaves this machine. Accounts and characters live in
// memory; each answer is built from what the client sent.
using System.Collections.Concurrent;
using System.Xml.Linq;
using static Api;

var builder = WebApplication.CreateBuilder(args);
builder.Logging.ClearProviders();
// the client reads the names as written (UserCode, CharID), not camel-cased
builder.Services.ConfigureHttpJsonOptions(o => o.SerializerOptions.PropertyNamingPolicy = null);
var app = builder.Build();
string port = Environment.GetEnvironmentVariable("SERVER_PORT") ?? "18080";
app.Urls.Add("http://127.0.0.1:" + port);

// GeoIP: the region comes from the setting GEOIP_CONTINENT (default NA), so a run can choose it.
app.MapGet("/geoip", () =>
{
    string continent = Environment.GetEnvironmentVariable("GEOIP_CONTINENT") ?? "NA";
    return Results.Json(new
    {
        country_code = continent == "AS" ? "KR" : "US",
        continent_code = continent,
        timezone = continent == "AS" ? "Asia/Seoul" : "America/New_York",
    });
});

var accounts = new ConcurrentDictionary<string, Account>();
var sessions = new ConcurrentDictionary<int, Account>();
int lastUserCode = 1000;
var version = new { version_code = 1, description = 1, connect = 1, msg = "", bundle_ver = "1.0.0" };


// the account of the session headers that the client sends after login
Account Session(HttpRequest request)
{
    int.TryParse(request.Headers["UserCode"], out int userCode);
    return sessions.TryGetValue(userCode, out Account account) && account.Token == request.Headers["Token"] ? account : null;
}

// the account's data; the character's name once it has one
object MyInfo(Account a)
{
    var info = Goods(a);
    foreach (var (key, value) in new Dictionary<string, object>
    {
        ["GarmunLevel"] = a.Level, ["GarmunExp"] = a.Exp, ["GroupKey"] = Alliance.Keys(a), ["GroupType"] = Alliance.Type(a), ["GroupPoint"] = Alliance.Points(a), ["inven_cnt"] = Items.Slots(a)[0], ["pet_cnt"] = Items.Slots(a)[1], ["MainDeck"] = Pets.MainDeck(a), ["battle_key"] = Dungeon.Of(a.UserCode.ToString()).BattleKey, ["MaxBattleKey"] = 5,
        ["LastClearDunIndex1"] = Dungeon.Of(a.UserCode.ToString()).LastClear, ["feather_cnt"] = VillageGoods.Feathers(a), ["BattleGetPoint"] = a.BattleCoin,
        ["present"] = Quests.Presents(a), ["RecommendCnt"] = Friends.Recommended(a), ["rest_mode"] = Options.Mode(a),
        ["DailyDungeon"] = SpecialDungeons.DayRunsLeft(a),
    }) info[key] = value;
    if (a.CharID != null) info["CharID"] = a.CharID;
    return info;
}
// the account's goods and potion counts, as a purchase reports them
Dictionary<string, object> Goods(Account a) => new Dictionary<string, object>
{
    ["GarmunMoney"] = a.Gold, ["Diamond"] = a.Diamond, ["Love"] = a.Heart, ["Energy"] = a.Energy,
    ["expPotionCnt"] = a.Potions[6001], ["goldPotionCnt"] = a.Potions[6101], ["speedPotionCnt"] = a.Potions[6201],
};
// remain_time: the seconds to the next energy point (a full period while the account is full)
object Energy(Account a) => new { Energy = a.Energy, remain_time = a.Energy < a.MaxEnergy ? (int)Math.Ceiling((a.EnergyTime.AddSeconds(Account.EnergySeconds) - DateTime.UtcNow).TotalSeconds) : Account.EnergySeconds, restCnt = Options.Points(a), rest_time = Options.Time(a) };
// the merchant's free offers, each 0 while it is free: the first pet and item draws until used
object FreeMerchant(Account a) => new Dictionary<string, object>
{
    ["9000Enable"] = Gacha.FreeLeft(a, 9000) ? 0 : 1, ["9101Enable"] = Gacha.FreeLeft(a, 9101) ? 0 : 1, ["6001Enable"] = 1, ["6101Enable"] = 1, ["6201Enable"] = 1,
};

app.MapPost("/SYSTEM_VERSION_CHECK", () => Answer(100, version));

// join: a taken ID is answered 1010
app.MapPost("/SYSTEM_CREATE_ACOUNT", async (HttpRequest request) =>
{
    var form = await request.ReadFormAsync();
    string id = form["id"], pwd = form["pwd"];
    if (string.IsNullOrEmpty(id) || string.IsNullOrEmpty(pwd)) return Answer(101);
    var account = new Account { Id = id, Password = pwd, UserCode = Interlocked.Increment(ref lastUserCode) };
    return accounts.TryAdd(id, account) ? Answer(100) : Answer(1010);
});

// login: an unknown ID is 102 (the client offers to join), a wrong password 103
async Task<(int, Account)> LogIn(HttpRequest request)
{
    var form = await request.ReadFormAsync();
    if (!accounts.TryGetValue(form["id"].ToString(), out Account account)) return (102, null);
    if (account.Password != form["pwd"]) return (103, null);
    account.Token = Guid.NewGuid().ToString("N");
    account.LastLogin = DateTime.Now;
    sessions[account.UserCode] = account;
    return (100, account);
}

// attendance: each day of this server's clock on which an account logs in counts once; the login
// answers the day it reached in the month of the attendance table (today_present, from 1)
var attended = new ConcurrentDictionary<Account, (DateTime Last, int Days)>();
int attendanceDays = XDocument.Load(Path.Combine("src", "Resources", "XML", "AttenCheckTable.xml")).Root.Elements("Row").Max(row => (int)row.Element("ACT_Day"));
int Attend(Account a)
{
    lock (a)
    {
        var (last, days) = attended.GetValueOrDefault(a);
        if (last != DateTime.Today) attended[a] = (DateTime.Today, ++days);
        return (days - 1) % attendanceDays + 1;
    }
}

// the game's login: session, account and character in one answer
app.MapPost("/SYSTEM_LOGIN_", async (HttpRequest request) =>
{
    var (code, a) = await LogIn(request);
    if (code != 100) return Answer(code);
    bool hasChar = a.CharID != null;
    return Answer(100, new Dictionary<string, object>
    {
        ["responseVersion"] = version,
        ["result_array"] = new
        {
            UserCode = a.UserCode, token = a.Token, enterCode = 1, now = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss"),
            @char = hasChar ? 1 : 0, tutorial_cnt = Tutorial.Count(a), today_present = Attend(a), retGcnt = VillageGoods.GoldBoxCount(a), retTimer = VillageGoods.GoldBoxTimer(a),
        },
        // the account's data comes before its character: the slot counts hold for a new character too
        ["resultMyInfo"] = new[] { MyInfo(a) },
        ["result_skillGroup"] = Classes.ComboSkills(a),
        ["resultMerchantFree"] = new[] { FreeMerchant(a) },
        ["resultCheckEnergy"] = Energy(a),
        // the class the character plays, its level, strength, skills and what it wears
        ["resultCharMyInfo"] = hasChar ? new[] { Classes.Info(a) } : new object[0],
        ["result_pocket"] = VillageGoods.Pocket(a),
        ["resultHotTimeInfo"] = VillageGoods.HotTime(a),
        // the package the account bought, its daily cash box, and the week's packages
        ["result_purchase"] = VillageGoods.Purchase(a),
        ["resultNextPackage"] = Shop.WeekPackages(),
    });
});

// the test bots' and the test account's login, whose wrong password is 101
app.MapPost("/SYSTEM_LOGIN", async (HttpRequest request) =>
{
    var (code, a) = await LogIn(request);
    return code != 100 ? Answer(code == 103 ? 101 : code) : Answer(100, new { UserCode = a.UserCode, token = a.Token, @char = a.CharID != null ? 1 : 0, job_voc = a.Job });
});

// a character: one per account, its name not taken by another (104)
app.MapPost("/CHAR_CREATECHAR", async (HttpRequest request) =>
{
    Account a = Session(request);
    if (a == null) return Answer(105);
    var form = await request.ReadFormAsync();
    string name = form["CharID"];
    int.TryParse(form["job"], out int job);
    if (a.CharID != null || job < 1 || job > 3 || string.IsNullOrEmpty(name)) return Answer(101);
    lock (accounts)
    {
        if (accounts.Values.Any(o => o.CharID == name)) return Answer(104);
        a.CharID = name;
        a.Job = job;
    }
    return Answer(100);
});

app.MapPost("/GARMUN_GETMYINFO", (HttpRequest request) => Session(request) is Account a ? Answer(100, new[] { MyInfo(a) }) : Answer(105));
app.MapPost("/CHAR_GETMYINFO", (HttpRequest request) => Session(request) is Account a
    ? Answer(100, new[] { new { Job = a.Job.ToString(), CharID = a.CharID, CharLevel = Classes.Progress(a).Level.ToString(), CharExp = Classes.Progress(a).Exp.ToString(), EquipWeapon = Items.Worn(a, Items.WEAPON), EquipArmor = Items.Worn(a, Items.ARMOR), EquipGem = Items.Worn(a, Items.GEM) } })
    : Answer(105));
app.MapPost("/GARMUN_CHECKENERGY", (HttpRequest request) => Session(request) is Account a ? Answer(100, Energy(a)) : Answer(105));
app.MapPost("/MERCHANT_GETFREE", (HttpRequest request) => Session(request) is Account a ? Answer(100, new[] { FreeMerchant(a) }) : Answer(105));

// the shop: each item of the game's item table (read from where run.sh starts this) that has a
// price, on the tab of its kind: gachas (14, 15) on 1, buff potions (9) on 2, gold and energy (16, 17) on 3
var shopTabs = new Dictionary<int, int> { [14] = 1, [15] = 1, [9] = 2, [16] = 3, [17] = 3 };
var itemTable = XDocument.Load(Path.Combine("src", "Resources", "XML", "ItemList.xml")).Root.Elements("Row")
    .ToDictionary(row => (int)row.Element("IT_Index"));
var shop = itemTable.Values
    .Where(row => shopTabs.ContainsKey((int)row.Element("IT_ItemKind")))
    .Where(row => new[] { "IT_BuyMoney", "IT_BuyCash", "IT_BuyHeart" }.Any(price => (int?)row.Element(price) > 0))
    .Select(row => new Dictionary<string, object>
    {
        ["NTT_Index"] = shopTabs[(int)row.Element("IT_ItemKind")], ["NTT_BuyItem"] = (int)row.Element("IT_Index"), ["NTT_Amount"] = 1,
        // seconds to the next free one, for the items the merchant gives free now and then (none is free now but the free draws, see Gacha)
        [(int)row.Element("IT_Index") + "Time"] = 86400,
    })
    .ToArray();
app.MapPost("/MERCHANT_LOADITEM", (HttpRequest request) => Session(request) is Account a ? Answer(100, Gacha.WithFreeDraws(a, shop.Concat(Shop.Offers(a)))) : Answer(105));

// a buff potion bought with gold: the price comes off the account's gold and the potion is added
// to its count (experience 6001, gold 6101, iron 6201); gold and energy as Shop charges them; what it
// cannot pay or is not sold is refused (101)
app.MapPost("/MERCHANT_PURCHASEITEM", async (HttpRequest request) =>
{
    Account a = Session(request);
    if (a == null) return Answer(105);
    var form = await request.ReadFormAsync();
    int.TryParse(form["item_index"], out int index);
    lock (a)
    {
        if (!a.Potions.ContainsKey(index)) return Shop.Charge(a, index) ? Answer(100, new { purchase_info = Goods(a) }) : Answer(101);
        int price = (int)itemTable[index].Element("IT_BuyMoney");
        if (a.Gold < price) return Answer(101);
        a.Gold -= price;
        a.Potions[index]++;
    }
    return Answer(100, new { purchase_info = Goods(a) });
});

app.MapDungeon(Session);
app.MapDungeonKinds(Session);
app.MapSpecialDungeons(itemTable, Session);

app.MapArena(accounts, Session);

app.MapGacha(Session);
app.MapTutorial(itemTable, Session);
app.MapDevTools(accounts, Session);
app.MapItems(itemTable, Session);
app.MapClasses(itemTable, Session);
app.MapPets(itemTable, Session);
app.MapVillageGoods(itemTable, Session);
app.MapShop(itemTable, Session);
app.MapQuests(itemTable, Session);
app.MapFriends(accounts, Session);
app.MapOptions(accounts, itemTable, Session);
app.MapFriendVisit(accounts, Session);
app.MapAlliance(Session);
app.MapCdn();

app.Run();

class Account
{
    public string Id, Password, Token, CharID;
    // the time of the account's last login, which the friend lists show
    public DateTime LastLogin;
    // a new account's village level comes from the setting VILLAGE_LEVEL (default 1), so a run can
    // start at the level that opens the arena (9)
    public int UserCode, Job, Level = int.TryParse(Environment.GetEnvironmentVariable("VILLAGE_LEVEL"), out int level) ? level : 1, Exp, Gold = 1000, Diamond = 10, Heart = 0, BattleCoin;
    // energy refills on the server's clock, one each period up to the maximum as the client counts
    // it (PlayerData.MaxEnergy: level / 3 + 20); the period is the client's 300 s (WorldData
    // CheckEnergy), or the setting ENERGY_SECONDS so a run can wait less. The clock runs from the
    // time energy went below the maximum (a full account's is kept at now); each read adds the
    // periods passed since
    public static readonly int EnergySeconds = int.TryParse(Environment.GetEnvironmentVariable("ENERGY_SECONDS"), out int seconds) ? seconds : 300;
    int energy = 20;
    public DateTime EnergyTime = DateTime.UtcNow;
    public int MaxEnergy => Level / 3 + 20;
    public int Energy
    {
        get
        {
            lock (this)
            {
                int points = (int)((DateTime.UtcNow - EnergyTime).TotalSeconds / EnergySeconds);
                if (energy >= MaxEnergy) EnergyTime = DateTime.UtcNow;
                else if (points > 0)
                {
                    energy = Math.Min(MaxEnergy, energy + points);
                    EnergyTime = EnergyTime.AddSeconds(points * EnergySeconds);
                }
                return energy;
            }
        }
        set
        {
            lock (this)
            {
                // the refills due before the change; a full account's clock starts now
                _ = Energy;
                energy = value;
            }
        }
    }
    // by the item's own index (DataIndex): the table index and amount
    public Dictionary<int, (int Index, int Amount)> Items = new();
    // the buff potions by their item index
    public Dictionary<int, int> Potions = new() { [6001] = 0, [6101] = 0, [6201] = 0 };
}

// the game's answer: {"response_code": N, "response_message": data}; 100 is success
static class Api
{
    public static IResult Answer(int code, object data = null) =>
        Results.Json(new Dictionary<string, object> { ["response_code"] = code, ["response_message"] = data ?? new object[0] });

    // a request of the session's account: the form read (a list is asked without one), the account
    // locked while it changes where the area asks that; no session is 105
    public static void MapAccount(this WebApplication app, Func<HttpRequest, Account> session, string url, Func<Account, IFormCollection, IResult> act, bool locked = true) => app.MapPost(url, async (HttpRequest request) =>
    {
        Account a = session(request);
        if (a == null) return Answer(105);
        var form = request.HasFormContentType ? await request.ReadFormAsync() : FormCollection.Empty;
        if (!locked) return act(a, form);
        lock (a) return act(a, form);
    });

    // an int field of the form, 0 where it is missing or no number
    public static int Field(IFormCollection form, string name) => int.TryParse(form[name], out int value) ? value : 0;
}
