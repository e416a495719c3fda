// Stand-in for the game server's answers to the options and the rest mode: leaving the game for good
// (SYSTEM_UNSUBSCRIBE: the account is deleted, so its next login is refused as unknown), the village
// or rest mode (OTHER_MODECHANGE, mode 0 or 1, kept with the time it began: each 300 seconds of rest
// earn a rest point, up to 100, which the energy answers report as restCnt) and the rest draw
// (GACHA_GACHAREST: 10 rest points for one row of the rest table below, drawn by its weight; gold goes
// to the account's gold, an item to its items). Too few rest points are refused (101). A new
// account's rest points come from the setting REST_POINTS (default 0), so a run can draw at once.
using System.Collections.Concurrent;
using System.Xml.Linq;
using static Api;

static class Options
{
    // the client's EventRelax: the most rest points, the seconds of rest a point takes, a draw's price
    const int MAX_POINTS = 100, REST_TIME = 300, DRAW_PRICE = 10;
    // the gold the client adds to the account's gold rather than to its items
    const int GOLD = 8104;
    // the rest table: the item of the item table, the amount a draw gives and the row's weight
    static readonly (int Item, int Amount, int Weight)[] REST_TABLE =
    {
        (GOLD, 300, 50), (5001, 3, 30), (5301, 1, 15), (5101, 1, 5),
    };

    // each account's mode (resting or not), when its rest began and the points it has banked
    class Rest { public bool Resting; public DateTime Since; public int Points = int.TryParse(Environment.GetEnvironmentVariable("REST_POINTS"), out int points) ? points : 0; }
    static readonly ConcurrentDictionary<int, Rest> rests = new();

    static Rest Of(Account a) => rests.GetOrAdd(a.UserCode, _ => new Rest());

    // banks the points of the full rest times since the rest began, the caller holding the account's lock
    static Rest Settled(Account a)
    {
        Rest rest = Of(a);
        if (!rest.Resting) return rest;
        int earned = (int)((DateTime.UtcNow - rest.Since).TotalSeconds / REST_TIME);
        rest.Points = Math.Min(MAX_POINTS, rest.Points + earned);
        rest.Since = rest.Since.AddSeconds(earned * REST_TIME);
        return rest;
    }

    // 1 while the account rests, else 0 (the player data's rest_mode)
    public static int Mode(Account a) { lock (a) return Of(a).Resting ? 1 : 0; }

    // the account's rest points (restCnt) and the seconds rested toward the next one (rest_time)
    public static int Points(Account a) { lock (a) return Settled(a).Points; }
    public static int Time(Account a)
    {
        lock (a)
        {
            Rest rest = Settled(a);
            return rest.Resting && rest.Points < MAX_POINTS ? (int)(DateTime.UtcNow - rest.Since).TotalSeconds : 0;
        }
    }

    public static void MapOptions(this WebApplication app, ConcurrentDictionary<string, Account> accounts, Dictionary<int, XElement> itemTable, Func<HttpRequest, Account> session)
    {
        // a request of the session's account, its form read; no session is 105
        void Map(string url, Func<Account, IFormCollection, IResult> act) => app.MapAccount(session, url, act, locked: false);

        Map("/SYSTEM_UNSUBSCRIBE", (a, form) =>
        {
            lock (a)
            {
                accounts.TryRemove(a.Id, out _);
                rests.TryRemove(a.UserCode, out _);
            }
            return Answer(100);
        });

        // mode 1 rests from now, mode 0 ends the rest with the points it earned; another mode is 101
        Map("/OTHER_MODECHANGE", (a, form) =>
        {
            if (form["mode"] != "0" && form["mode"] != "1") return Answer(101);
            lock (a)
            {
                Rest rest = Settled(a);
                rest.Resting = form["mode"] == "1";
                rest.Since = DateTime.UtcNow;
            }
            return Answer(100);
        });

        Map("/GACHA_GACHAREST", (a, form) =>
        {
            int pick = Random.Shared.Next(REST_TABLE.Sum(row => row.Weight));
            var (item, amount, _) = REST_TABLE.First(row => (pick -= row.Weight) < 0);
            int dataIndex = 0;
            lock (a)
            {
                Rest rest = Settled(a);
                if (rest.Points < DRAW_PRICE) return Answer(101);
                rest.Points -= DRAW_PRICE;
                if (item == GOLD) a.Gold += amount;
                else dataIndex = Gacha.Give(a, itemTable[item], amount).Single();
            }
            return Answer(100, new Dictionary<string, object> { ["ItemIndex"] = item, ["Amount"] = amount, ["DataIndex"] = dataIndex });
        });
    }
}
