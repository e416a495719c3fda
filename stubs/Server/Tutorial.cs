// Stand-in for the game server's tutorial requests: it keeps the tutorial keys each account has
// completed, counts them for the login answer, and answers a completion with empty reward slots.
using System.Collections.Concurrent;

static class Tutorial
{
    static readonly ConcurrentDictionary<int, ConcurrentDictionary<string, bool>> cleared = new();

    // the number of tutorials the account has completed
    public static int Count(Account a) => cleared.TryGetValue(a.UserCode, out var keys) ? keys.Count : 0;

    public static void MapTutorial(this WebApplication app, Func<HttpRequest, Account> session)
    {
        app.MapPost("/QUEST_TUTORIALCOMPLETE", async (HttpRequest request) =>
        {
            if (session(request) is not Account a) return Results.Json(new { response_code = 105, response_message = new object[0] });
            var form = await request.ReadFormAsync();
            var reward = new Dictionary<string, object>();
            for (int i = 1; i <= 3; i++)
                foreach (string field in new[] { "kind", "index", "amount", "DataIndex" }) reward["reward" + i + "_" + field] = 0;
            // a key completed before answers 8625, with no reward
            bool first = cleared.GetOrAdd(a.UserCode, _ => new()).TryAdd(form["tutorial_index"].ToString(), true);
            return Results.Json(new { response_code = first ? 100 : 8625, response_message = first ? reward : new Dictionary<string, object>() });
        });
    }
}
