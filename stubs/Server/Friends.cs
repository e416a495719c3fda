// Stand-in for the game server's friends: each account's friends and the requests it was sent, kept
// by user code; the friend list (FRIEND_MYFRIENDLIST), the requests (FRIEND_FROMFRIENDLIST) and the
// players recommended (FRIEND_RECOMMENDFRIEND), a search by character name (FRIEND_SEARCHFRIEND), a
// request (FRIEND_INVITEFRIEND), its answer (FRIEND_ACCEPT_INVITE: both become friends, or it is
// refused), the end of a friendship (FRIEND_DELETEFRIEND), a heart a day to each friend, which goes
// to the friend's hearts (FRIEND_HEARTSEND), and the player who brought one to the game, named in the
// options (FRIEND_RECOMMENDINGFRIEND), counted in that player's data (RecommendCnt).
using System.Collections.Concurrent;
using static Api;

static class Friends
{
    // friends an account may have (the client's list shows thirty), players recommended at a time,
    // and the most hearts an account holds (the client's Define.MAX_HEART)
    const int MAX_FRIENDS = 30, MAX_RECOMMENDED = 10, MAX_HEART = 1500;
    // the codes the client reads: a heart already sent today, a full friend list, no such player to
    // name in the options
    const int HEART_SENT = 303, FULL = 8805, NOT_FOUND = 200;
    // the quest kind of a heart sent (the client's GooglePlayServiceManager.QuestType.SendHeart)
    const int SEND_HEART = 20;

    // an account's friends in the order they became friends, each with the time it last sent that
    // friend a heart; the players who asked it, in the order they asked; the player it named as the
    // one who brought it (0: none yet) and how many named it
    class Kept
    {
        public readonly List<int> Friends = new(), AskedBy = new();
        public readonly Dictionary<int, DateTime> HeartSent = new();
        public int Recommender, Recommended;
    }
    static readonly ConcurrentDictionary<int, Kept> kept = new();
    static Kept Of(int userCode) => kept.GetOrAdd(userCode, _ => new Kept());

    // whether the account has the player of that user code as its friend
    public static bool Are(Account a, int friendCode)
    {
        lock (kept) return Of(a.UserCode).Friends.Contains(friendCode);
    }

    // how many players named the account as the one who brought them
    public static int Recommended(Account a)
    {
        lock (kept) return Of(a.UserCode).Recommended;
    }

    static string Time(DateTime time) => time.ToString("yyyy-MM-dd HH:mm:ss");

    public static void MapFriends(this WebApplication app, ConcurrentDictionary<string, Account> accounts, Func<HttpRequest, Account> session)
    {
        // a request of the session's account with its form (the lists are asked without one); no
        // session is 105
        void Map(string url, Func<Account, IFormCollection, IResult> act) => app.MapAccount(session, url, act, locked: false);
        // another account with a character, by user code or by character name
        Account Player(Account a, int userCode) => accounts.Values.FirstOrDefault(o => o.UserCode == userCode && o.CharID != null && o != a);
        Account Named(Account a, string name) => accounts.Values.FirstOrDefault(o => o.CharID != null && o.CharID == name && o != a);
        // a player as the lists show it, its user code under the name the list reads it by
        Dictionary<string, object> Row(Account o, string code) => new()
        {
            [code] = o.UserCode, ["CharID"] = o.CharID, ["GarmunLevel"] = o.Level, ["Job"] = o.Job, ["LastLoginTime"] = Time(o.LastLogin),
        };
        // friends, or one asked the other: no new request between them
        bool Linked(int me, int other) => Of(me).Friends.Contains(other) || Of(me).AskedBy.Contains(other) || Of(other).AskedBy.Contains(me);

        // the friends, each with the time of the last heart sent to it and whether one may be sent today
        Map("/FRIEND_MYFRIENDLIST", (a, form) =>
        {
            lock (kept)
            {
                Kept k = Of(a.UserCode);
                return Answer(100, k.Friends.Select(code => Player(a, code)).Where(o => o != null).Select(o =>
                {
                    var row = Row(o, "FriendCode");
                    bool sent = k.HeartSent.TryGetValue(o.UserCode, out DateTime time);
                    row["heartSendTime"] = sent ? Time(time) : "";
                    row["enable"] = sent && time.Date == DateTime.Today ? 0 : 1;
                    // a friend can always be called as a dungeon's helper
                    row["sommonable"] = 1;
                    return row;
                }).ToArray());
            }
        });

        // the players who asked the account
        Map("/FRIEND_FROMFRIENDLIST", (a, form) =>
        {
            lock (kept) return Answer(100, Of(a.UserCode).AskedBy.Select(code => Player(a, code)).Where(o => o != null).Select(o => Row(o, "FromUserCode")).ToArray());
        });

        // the players with a character the account has no friendship or request with, the last
        // logged in first
        Map("/FRIEND_RECOMMENDFRIEND", (a, form) =>
        {
            lock (kept) return Answer(100, accounts.Values.Where(o => o != a && o.CharID != null && !Linked(a.UserCode, o.UserCode))
                .OrderByDescending(o => o.LastLogin).ThenBy(o => o.UserCode).Take(MAX_RECOMMENDED).Select(o => Row(o, "UserCode")).ToArray());
        });

        // another player by character name (charID), with whether the account may ask it (friend_enable
        // 0) or is its friend or has a request with it (1); an unknown name is refused (101)
        Map("/FRIEND_SEARCHFRIEND", (a, form) =>
        {
            Account o = Named(a, form["charID"]);
            if (o == null) return Answer(101);
            lock (kept)
            {
                var row = Row(o, "UserCode");
                row["friend_enable"] = Linked(a.UserCode, o.UserCode) ? 1 : 0;
                return Answer(100, row);
            }
        });

        // a request to the player of friend_UserCode; refused when either has a full list (8805),
        // or when there is no such player or already a friendship or request between them (101)
        Map("/FRIEND_INVITEFRIEND", (a, form) =>
        {
            Account o = Player(a, Field(form, "friend_UserCode"));
            if (o == null) return Answer(101);
            lock (kept)
            {
                Kept k = Of(a.UserCode), other = Of(o.UserCode);
                if (Linked(a.UserCode, o.UserCode)) return Answer(101);
                if (k.Friends.Count >= MAX_FRIENDS || other.Friends.Count >= MAX_FRIENDS) return Answer(FULL);
                other.AskedBy.Add(a.UserCode);
            }
            return Answer(100);
        });

        // the answer to the request of friend_index: acceptFlag 0 makes both friends (refused when
        // either list is full, 8805), 1 refuses it; no such request is refused (101)
        Map("/FRIEND_ACCEPT_INVITE", (a, form) =>
        {
            int code = Field(form, "friend_index"), flag = Field(form, "acceptFlag");
            lock (kept)
            {
                Kept k = Of(a.UserCode), other = Of(code);
                if (!k.AskedBy.Contains(code) || flag is not (0 or 1)) return Answer(101);
                if (flag == 0)
                {
                    if (k.Friends.Count >= MAX_FRIENDS || other.Friends.Count >= MAX_FRIENDS) return Answer(FULL);
                    k.Friends.Add(code);
                    other.Friends.Add(a.UserCode);
                }
                k.AskedBy.Remove(code);
            }
            return Answer(100);
        });

        // the end of the friendship with friend_index, for both; not a friend is refused (101)
        Map("/FRIEND_DELETEFRIEND", (a, form) =>
        {
            int code = Field(form, "friend_index");
            lock (kept)
            {
                if (!Of(a.UserCode).Friends.Remove(code)) return Answer(101);
                Of(code).Friends.Remove(a.UserCode);
                Of(a.UserCode).HeartSent.Remove(code);
                Of(code).HeartSent.Remove(a.UserCode);
            }
            return Answer(100);
        });

        // a heart to the friend of friend_code, one a day (a second one today: 303), added to its
        // hearts up to the most it holds; not a friend is refused (101); the answer notes a quest done
        Map("/FRIEND_HEARTSEND", (a, form) =>
        {
            int code = Field(form, "friend_code");
            Account o = Player(a, code);
            lock (kept)
            {
                Kept k = Of(a.UserCode);
                if (o == null || !k.Friends.Contains(code)) return Answer(101);
                if (k.HeartSent.TryGetValue(code, out DateTime time) && time.Date == DateTime.Today) return Answer(HEART_SENT);
                k.HeartSent[code] = DateTime.Now;
            }
            lock (o) o.Heart = Math.Min(o.Heart + 1, MAX_HEART);
            return Answer(100, new Dictionary<string, object> { ["quest_info"] = Quests.Count(a, SEND_HEART, 1).Info });
        });

        // the player who brought the account to the game, by character name (friend): an unknown name
        // or its own is not found (200); the account names one once (a second time: 101)
        Map("/FRIEND_RECOMMENDINGFRIEND", (a, form) =>
        {
            Account o = Named(a, form["friend"]);
            if (o == null) return Answer(NOT_FOUND);
            lock (kept)
            {
                Kept k = Of(a.UserCode);
                if (k.Recommender != 0) return Answer(101);
                k.Recommender = o.UserCode;
                Of(o.UserCode).Recommended++;
            }
            return Answer(100);
        });
    }
}
