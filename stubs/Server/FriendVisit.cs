// Stand-in for the game server's visits, friend fights and friend helpers, and the chat channel: a
// player's village as a visit shows it (VISIT_GETFRIENDGARMUN: its village level, the class its
// character plays, its arena rank and what stands at each place of its main deck), a friend's team for
// a practice fight (VISIT_GETFRIENDSTAT), a friend called as the helper in a dungeon
// (DUNGEON_USEFRIEND, counted for the quests of friends called) and the chat channel the account
// belongs in (CHAT_GETUESRCHANNEL: the one its chat was in when it first asked). Who is whose friend
// is Friends'; the classes, pets and ranks are those the other stand-ins keep.
using System.Collections.Concurrent;
using static Api;

static class FriendVisit
{
    // the quest kind of a friend called as a helper (the client's GooglePlayServiceManager.QuestType.CallFriend)
    const int CALL_FRIEND = 19;
    const int PLACES = 4;

    // each account's chat channel by user code
    static readonly ConcurrentDictionary<int, string> channels = new();

    public static void MapFriendVisit(this WebApplication app, ConcurrentDictionary<string, Account> accounts, Func<HttpRequest, Account> session)
    {
        // a request of the session's account with its form; no session is 105
        void Map(string url, Func<Account, IFormCollection, IResult> act) => app.MapAccount(session, url, act, locked: false);
        // another account with a character, by user code
        Account Player(Account a, int userCode) => accounts.Values.FirstOrDefault(o => o.UserCode == userCode && o.CharID != null && o != a);

        // the village of the player of friend_code (a friend's, or a ranked player's from the arena):
        // its level, its character's class (JobVoc, JobValue the grade, JobLevel), its arena rank and,
        // for each place of its main deck (pos1 to pos4), "char", a pet ("pet": its table index, grade
        // and level) or nothing ("0"); no such player is refused (101)
        Map("/VISIT_GETFRIENDGARMUN", (a, form) =>
        {
            Account o = Player(a, Field(form, "friend_code"));
            if (o == null) return Answer(101);
            Dictionary<string, object> job = Classes.Info(o);
            var village = new Dictionary<string, object>
            {
                ["GarmunLevel"] = o.Level, ["JobVoc"] = o.Job, ["JobValue"] = job["Job_value"], ["JobLevel"] = job["JobLevel"],
                ["BattleRank"] = Arena.Rank(accounts.Values, o),
            };
            var team = Pets.MainTeam(o);
            for (int place = 1; place <= PLACES; place++)
            {
                var (isChar, index, grade, level, _) = team[place - 1];
                village["pos" + place] = isChar ? "char" : index != 0 ? "pet" : "0";
                village["pos" + place + "Idx"] = index;
                village["pos" + place + "grade"] = isChar ? job["Job_value"] : grade;
                village["pos" + place + "Level"] = isChar ? job["JobLevel"] : level;
            }
            return Answer(100, village);
        });

        // the team of the friend of friend_code for a practice fight (friend_info): each place of its
        // main deck ("char", "0" or the pet: pet_xml, its level and strength), its character's class
        // with its skills and stat gauges (char_info) and who it is (user_info); not a friend is
        // refused (101)
        Map("/VISIT_GETFRIENDSTAT", (a, form) =>
        {
            int code = Field(form, "friend_code");
            Account o = Player(a, code);
            if (o == null || !Friends.Are(a, code)) return Answer(101);
            Dictionary<string, object> job = Classes.Info(o);
            var character = new Dictionary<string, object>
            {
                ["job_index"] = job["JobIndex"], ["job_voc"] = job["Job_voc"], ["job_value"] = job["Job_value"], ["job_level"] = job["JobLevel"],
                ["job_strengthen"] = job["JobStrengthen"], ["skill1_strengthen"] = job["skill1_strengthen"], ["skill2_strengthen"] = job["skill2_strengthen"],
                ["pass_strengthen"] = job["passive_strengthen"],
            };
            foreach (var (key, value) in Classes.Gauges(o)) character[key] = value;
            var info = new Dictionary<string, object>
            {
                ["char_info"] = character,
                ["user_info"] = new Dictionary<string, object> { ["UserCode"] = o.UserCode, ["CharID"] = o.CharID },
            };
            var team = Pets.MainTeam(o);
            for (int place = 1; place <= PLACES; place++)
            {
                var (isChar, index, _, level, strength) = team[place - 1];
                info["pos" + place + "_info"] = isChar ? "char" : index == 0 ? "0"
                    : new Dictionary<string, object> { ["pet_xml"] = index, ["pet_level"] = level, ["pet_strengthen"] = strength };
            }
            return Answer(100, new Dictionary<string, object> { ["friend_info"] = info });
        });

        // the friend of friend_code called as the helper in a dungeon: counted for the quests of
        // friends called, the answer notes a quest done; not a friend is refused (101)
        Map("/DUNGEON_USEFRIEND", (a, form) =>
        {
            if (!Friends.Are(a, Field(form, "friend_code"))) return Answer(101);
            return Answer(100, new Dictionary<string, object> { ["quest_info"] = Quests.Count(a, CALL_FRIEND, 1).Info });
        });

        // the account's chat channel: the one its chat sent (channel) the first time it asked; with
        // none sent then, refused (101)
        Map("/CHAT_GETUESRCHANNEL", (a, form) =>
        {
            string sent = form["channel"];
            string channel = string.IsNullOrEmpty(sent) ? channels.GetValueOrDefault(a.UserCode) : channels.GetOrAdd(a.UserCode, sent);
            return channel == null ? Answer(101) : Answer(100, new Dictionary<string, object> { ["channel"] = channel });
        });
    }
}
