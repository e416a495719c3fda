// Stand-in for the game server's answers to the developer tools: the cheat panel's item or pet
// grant (OTHER_INSERTITEM), the operators' reward to a user by number (test/send_reward), the
// tooltips' item and skill lookups (ITEM_GETITEMINFO, ITEM_GETITEMINFOXML, SKILL_GETSKILLINFO), the
// store test's purchase payload (MERCHANT_GETPAYLOAD), answered from the game's item, pet and skill
// tables and kept with the account; the test scene's alliance war area clear (GROUP_GROUPOUT) is
// Alliance's.
using System.Collections.Concurrent;
using System.Xml.Linq;
using static Api;

static class DevTools
{
    // the payload last given to each account for each product, which the shop checks a receipt against
    internal static readonly ConcurrentDictionary<(int UserCode, string Sku), string> payloads = new();

    public static void MapDevTools(this WebApplication app, ConcurrentDictionary<string, Account> accounts, Func<HttpRequest, Account> session)
    {
        XElement[] Rows(string table) => XDocument.Load(Path.Combine("src", "Resources", "XML", table + ".xml")).Root.Elements("Row").ToArray();
        var items = Rows("ItemList").ToDictionary(row => (int)row.Element("IT_Index"));
        var skills = Rows("SkillTable").ToDictionary(row => (int)row.Element("ST_Index"));

        // a number column as XMLSingleton reads it: 0 when the row lacks it
        int Int(XElement row, string column) => int.TryParse((string)row.Element(column), out int value) ? value : 0;
        float Float(XElement row, string column) => float.TryParse((string)row.Element(column), System.Globalization.CultureInfo.InvariantCulture, out float value) ? value : 0f;

        // the amount of an item of the item table added to the account, or, for an index of the pet
        // table that the item table lacks, that many pets of it; another index or an amount below 1
        // is refused (101); the answer lists the account's entries it went into
        IResult Grant(Account a, string itemField, string amountField)
        {
            int.TryParse(itemField, out int index);
            int.TryParse(amountField, out int amount);
            if (!items.ContainsKey(index) && Pets.IsPet(index) && amount >= 1)
                lock (a) return Answer(100, Pets.Give(a, index, amount).Select(dataIndex => new { DataIndex = dataIndex, Cre_Index = index }).ToArray());
            if (!items.TryGetValue(index, out XElement item) || amount < 1) return Answer(101);
            lock (a)
                return Answer(100, Gacha.Give(a, item, amount)
                    .Select(dataIndex => new { DataIndex = dataIndex, ItemIndex = index, Amount = a.Items[dataIndex].Amount }).ToArray());
        }

        app.MapPost("/OTHER_INSERTITEM", async (HttpRequest request) =>
        {
            Account a = session(request);
            if (a == null) return Answer(105);
            var form = await request.ReadFormAsync();
            return Grant(a, form["item_index"], form["amount"]);
        });

        // sent without a session: the account is the one of the user number (usn); an unknown one is refused (101)
        app.MapPost("/test/send_reward", async (HttpRequest request) =>
        {
            var form = await request.ReadFormAsync();
            int.TryParse(form["usn"], out int userCode);
            Account a = accounts.Values.FirstOrDefault(o => o.UserCode == userCode);
            return a == null ? Answer(101) : Grant(a, form["item"], form["amount"]);
        });

        // an item's name, options and hint as the tooltip shows them; the table has three options
        // and no fourth, and "0" is its no-hint
        IResult ItemInfo(HttpRequest request, IFormCollection form)
        {
            if (session(request) == null) return Answer(105);
            int.TryParse(form["item_index"], out int index);
            if (!items.TryGetValue(index, out XElement row)) return Answer(101);
            var info = new Dictionary<string, object> { ["ItemName"] = (string)row.Element("IT_ItemName") };
            for (int i = 1; i <= 4; i++)
            {
                info["ItemOption" + i] = Int(row, "IT_ItemOption" + i);
                info["ItemOption" + i + "Value"] = Float(row, "IT_ItemOption" + i + "Value");
            }
            info["Tip"] = (string)row.Element("TipMessage") ?? "0";
            return Answer(100, new[] { info });
        }
        app.MapPost("/ITEM_GETITEMINFO", async (HttpRequest request) => ItemInfo(request, await request.ReadFormAsync()));
        app.MapPost("/ITEM_GETITEMINFOXML", async (HttpRequest request) => ItemInfo(request, await request.ReadFormAsync()));

        app.MapPost("/SKILL_GETSKILLINFO", async (HttpRequest request) =>
        {
            if (session(request) == null) return Answer(105);
            var form = await request.ReadFormAsync();
            int.TryParse(form["skill_index"], out int index);
            if (!skills.TryGetValue(index, out XElement row)) return Answer(101);
            return Answer(100, new[] { new Dictionary<string, object>
            {
                ["ST_SkillName"] = (string)row.Element("ST_SkillName") ?? "", ["ST_En0Msg"] = (string)row.Element("ST_En0Msg") ?? "",
            } });
        });

        // a new payload for the account's purchase of the product (sku); no product is refused (101)
        app.MapPost("/MERCHANT_GETPAYLOAD", async (HttpRequest request) =>
        {
            Account a = session(request);
            if (a == null) return Answer(105);
            var form = await request.ReadFormAsync();
            string sku = form["sku"];
            if (string.IsNullOrEmpty(sku)) return Answer(101);
            string payload = payloads[(a.UserCode, sku)] = Guid.NewGuid().ToString("N");
            return Answer(100, new Dictionary<string, object> { ["payload"] = payload });
        });
    }
}
