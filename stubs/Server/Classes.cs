// Stand-in for the game server's class, stat and skill requests: the account's classes (JOB_JOBINFO),
// making one from its soul stones (JOB_JOBCREATE), playing another (JOB_JOBCHANGE), strengthening
// (JOB_STRENGTHEN) and evolving one (JOB_VALUESTRENGTHEN); the stat gauges raised with stat scrolls
// (OTHER_SETPOSITIONSTRENGTHEN); the formation scrolls listed, equipped and taken off
// (OTHER_GETMYSCROLL, OTHER_EQUIPSCROLL2, OTHER_UNEQUIPSCROLL2); the classes' skills levelled with
// skill stones, reset and checked (OTHER_SKILLSTRENGTHEN, OTHER_SKILLCLEAR, OTHER_SKILLHASH); the
// combo skills found and levelled (QUEST_LINKSKILLREWARD, OTHER_LINKSKILLSTRENGTHEN). Prices are the
// ones the client shows (its soul stone counts, Formula.Pay_SkillUp), from the game's job, skill,
// stat gauge and combo tables; stones and scrolls are the account's items. What the account cannot
// pay is refused with the code the client reads for it (142 soul stones, 856 skill stones, 857 gold),
// anything else it cannot do with 101.
using System.Collections.Concurrent;
using System.Xml.Linq;
using static Api;

static class Classes
{
    // the grade of a new character's class (the job table's row the login has always reported), the
    // last grade, the top skill level, the village level that opens combo skill levels, the formation
    // slots
    const int START_GRADE = 1, TOP_GRADE = 6, MAX_SKILL = 5, COMBO_LEVEL = 50, SCROLL_SLOTS = 5;
    // item indexes: the stat scroll, and the formation scrolls, soul stones and skill stones as these
    // bases plus the stat type (1 to 7), the class (1 to 6) or the skill kind (Cre_Capa, 1 to 5)
    const int STAT_SCROLL = 7100, FORMATION_SCROLL = 5100, SOUL_STONE = 5200, SKILL_STONE = 5300;
    // each grade's level cap (the client's UIManager.ValueOfLevel)
    static readonly int[] MAX_LEVEL = { 10, 15, 20, 25, 30, 40, 50 };
    // a strengthening's soul stones: the grade's first price and what each step adds (CharManagerWindow)
    static readonly int[] STRENGTHEN_PRICE = { 1, 3, 5, 10, 20, 39, 59 }, STRENGTHEN_STEP = { 1, 1, 1, 1, 11, 11, 31 };
    // the job table's skill of each skill type the client sends (WORLD_DEFINE.SKILL_TYPE: passive, 1, 2)
    static readonly string[] SKILLS = { "JT_GetPaSkill", "JT_AcSkill1", "JT_AcSkill2" };

    // a class the account has; its level and experience while another is played (the played one's
    // are the class experience that dungeons give, Dungeon.Progress)
    class Kept
    {
        public int Grade, Strength, Level = 1, Exp;
        // by skill type
        public readonly int[] Skills = new int[SKILLS.Length];
    }
    // what the stand-in keeps of an account here: its classes by class number, its stat gauges by
    // stat type, the scroll (its own index) in each formation slot and its combo skills' levels by skill
    class Mine
    {
        public readonly Dictionary<int, Kept> Jobs = new();
        public readonly int[] Gauges = new int[8], Slots = new int[SCROLL_SLOTS + 1];
        public readonly Dictionary<int, int> Combos = new();
    }
    static readonly ConcurrentDictionary<int, Mine> kept = new();

    // the account's state, the caller holding its lock; its character's class is its first
    static Mine Of(Account a)
    {
        Mine mine = kept.GetOrAdd(a.UserCode, _ => new Mine());
        if (a.CharID != null && !mine.Jobs.ContainsKey(a.Job)) mine.Jobs[a.Job] = new Kept { Grade = START_GRADE };
        return mine;
    }

    // a class's level (up to its grade's cap) and experience
    static (int Level, int Exp) LevelOf(Account a, int job, Kept k)
    {
        var (level, exp) = (k.Level, k.Exp);
        if (job == a.Job)
        {
            Dungeon.Progress p = Dungeon.Of(a.UserCode.ToString());
            lock (p) (level, exp) = (p.JobLevel, p.JobExp);
        }
        return (Math.Min(level, MAX_LEVEL[k.Grade]), exp);
    }

    // the played class's level and experience
    public static (int Level, int Exp) Progress(Account a)
    {
        lock (a) return Of(a).Jobs.TryGetValue(a.Job, out Kept k) ? LevelOf(a, a.Job, k) : (1, 0);
    }

    // the played class as the login and the class list report it
    public static Dictionary<string, object> Info(Account a)
    {
        lock (a) return Info(a, Of(a), a.Job);
    }

    static Dictionary<string, object> Info(Account a, Mine mine, int job)
    {
        Kept k = mine.Jobs[job];
        var (level, exp) = LevelOf(a, job, k);
        bool played = job == a.Job;
        return new Dictionary<string, object>
        {
            ["Job_voc"] = job, ["JobIndex"] = TableIndex(job, k.Grade), ["Job_value"] = k.Grade, ["JobStrengthen"] = k.Strength,
            ["JobLevel"] = level, ["JobMaxLevel"] = MAX_LEVEL[k.Grade], ["JobExp"] = exp,
            // what the played class wears (the items' own indexes, 0 for none)
            ["slot_weapon1"] = played ? Items.Worn(a, Items.WEAPON) : 0, ["slot_armor1"] = played ? Items.Worn(a, Items.ARMOR) : 0,
            ["slot_ability1"] = played ? Items.Worn(a, Items.GEM) : 0,
            ["passive_strengthen"] = k.Skills[0], ["skill1_strengthen"] = k.Skills[1], ["skill2_strengthen"] = k.Skills[2],
        };
    }

    // the stat gauges' counts as the deck stat answer gives them (scroll1 to scroll7)
    public static Dictionary<string, object> Gauges(Account a)
    {
        lock (a) return Enumerable.Range(1, 7).ToDictionary(part => "scroll" + part, part => (object)Of(a).Gauges[part]);
    }

    // the account's combo skills as the login reports them
    public static object[] ComboSkills(Account a)
    {
        lock (a) return Of(a).Combos.Select(combo => (object)new Dictionary<string, object> { ["RewardIndex"] = combo.Key, ["Strengthen"] = combo.Value }).ToArray();
    }

    // the job table's index of a class at a grade (the client's CharJobData.SetTableIndex)
    static int TableIndex(int job, int grade) => (job - 1) * 10 + grade + 1;

    // how many of an item the account holds, and taking an amount of it away, the caller holding its lock
    static int Held(Account a, int itemIndex) => a.Items.Values.Where(held => held.Index == itemIndex).Sum(held => held.Amount);
    static void Spend(Account a, int itemIndex, int amount)
    {
        foreach (int dataIndex in a.Items.Where(held => held.Value.Index == itemIndex).Select(held => held.Key).ToArray())
        {
            int taken = Math.Min(amount, a.Items[dataIndex].Amount);
            Items.Take(a, dataIndex, taken);
            if ((amount -= taken) == 0) return;
        }
    }

    // the skill stone of a skill kind (the client's Functions.GetSkillStoneIndex), 0 for none
    static int SkillStone(int capa) => capa is >= 1 and <= 5 ? SKILL_STONE + capa : 0;

    public static void MapClasses(this WebApplication app, Dictionary<int, XElement> itemTable, Func<HttpRequest, Account> session)
    {
        XElement[] Rows(string table) => XDocument.Load(Path.Combine("src", "Resources", "XML", table + ".xml")).Root.Elements("Row").ToArray();
        // a number column as XMLSingleton reads it: 0 when the row lacks it
        int Int(XElement row, string column) => int.TryParse((string)row?.Element(column), out int value) ? value : 0;
        var jobs = Rows("JobTable").ToDictionary(row => Int(row, "JT_Index"));
        var skills = Rows("SkillTable").ToDictionary(row => Int(row, "ST_Index"));
        // the combo skills (the skill each combo uses) and the most a stat gauge takes: its levels' sum
        var combos = Rows("SkillCombo").Select(row => Int(row, "LST_UseSkillNum")).ToHashSet();
        int gaugeTop = Rows("StatGuage").Sum(row => Int(row, "next"));
        XElement Job(int job, int grade) => jobs.GetValueOrDefault(TableIndex(job, grade));
        object Quest() => new Dictionary<string, object> { ["isClear"] = 0 };

        // the soul stones of every class, as the class window overwrites its counts with them
        object SoulStones(Account a) => new[] { Enumerable.Range(1, 6).ToDictionary(job => SOUL_STONE + job + "Amount", job => (object)Held(a, SOUL_STONE + job)) };

        // an action on the account: the form read (a list is asked without one), the session's
        // account locked while it changes; no session is 105
        void Map(string url, Func<Account, IFormCollection, IResult> act) => app.MapAccount(session, url, act);

        // makes a class of the account the played one; the one played before keeps its level and
        // experience, which the dungeons give to the played one
        void Play(Account a, Mine mine, int job)
        {
            Dungeon.Progress p = Dungeon.Of(a.UserCode.ToString());
            lock (p)
            {
                if (mine.Jobs.TryGetValue(a.Job, out Kept before)) (before.Level, before.Exp) = (p.JobLevel, p.JobExp);
                (p.JobLevel, p.JobExp) = (mine.Jobs[job].Level, mine.Jobs[job].Exp);
            }
            a.Job = job;
        }

        // the account's classes; none before it has a character
        Map("/JOB_JOBINFO", (a, form) =>
        {
            Mine mine = Of(a);
            return Answer(100, a.CharID == null ? new object[0] : mine.Jobs.Keys.Order().Select(job => (object)Info(a, mine, job)).ToArray());
        });

        // a class the account lacks (job_kind, 1 to 6, with a row of grade 0 in the job table) made for
        // the soul stones the class window shows: 10 with one class, 30 more for each further one; it
        // is played from then on
        Map("/JOB_JOBCREATE", (a, form) =>
        {
            int job = Field(form, "job_kind");
            Mine mine = Of(a);
            if (a.CharID == null || mine.Jobs.ContainsKey(job) || Job(job, 0) == null) return Answer(101);
            int price = (mine.Jobs.Count - 1) * 30 + 10;
            if (Held(a, SOUL_STONE + job) < price) return Answer(142);
            Spend(a, SOUL_STONE + job, price);
            mine.Jobs[job] = new Kept();
            Play(a, mine, job);
            return Answer(100, new Dictionary<string, object>
            {
                ["job_index"] = TableIndex(job, 0), ["job_info"] = new Dictionary<string, object> { ["Job_value"] = 0 }, ["soulstone_info"] = SoulStones(a),
            });
        });

        // plays another of the account's classes (job_index: its job table index at its grade)
        Map("/JOB_JOBCHANGE", (a, form) =>
        {
            int index = Field(form, "job_index"), job = (index - 1) / 10 + 1;
            Mine mine = Of(a);
            if (index < 1 || !mine.Jobs.TryGetValue(job, out Kept k) || TableIndex(job, k.Grade) != index) return Answer(101);
            Play(a, mine, job);
            return Answer(100, new[] { Info(a, mine, job) });
        });

        // one strength more for a class (job_index: its job table index at its grade), up to 5 (10 at the
        // last grade), for the soul stones the class window shows
        Map("/JOB_STRENGTHEN", (a, form) =>
        {
            int index = Field(form, "job_index"), job = (index - 1) / 10 + 1;
            if (index < 1 || !Of(a).Jobs.TryGetValue(job, out Kept k) || TableIndex(job, k.Grade) != index) return Answer(101);
            if (k.Strength >= (k.Grade == TOP_GRADE ? 10 : 5)) return Answer(101);
            int price = STRENGTHEN_PRICE[k.Grade] + STRENGTHEN_STEP[k.Grade] * k.Strength;
            if (Held(a, SOUL_STONE + job) < price) return Answer(142);
            Spend(a, SOUL_STONE + job, price);
            k.Strength++;
            return Answer(100, new Dictionary<string, object> { ["soulstone_info"] = SoulStones(a), ["quest_info"] = Quest() });
        });

        // a class (job_index: its class number) at strength 5 and its grade's level cap goes one grade
        // up (a grade the job table has), at strength 0, for (grade + 1) * (grade + 2) soul stones; its
        // skills must have been reset first (-3229, which the client answers with the skill window)
        Map("/JOB_VALUESTRENGTHEN", (a, form) =>
        {
            int job = Field(form, "job_index");
            if (!Of(a).Jobs.TryGetValue(job, out Kept k) || k.Strength != 5 || k.Grade >= TOP_GRADE || Job(job, k.Grade + 1) == null) return Answer(101);
            if (LevelOf(a, job, k).Level < MAX_LEVEL[k.Grade]) return Answer(101);
            if (k.Skills.Any(level => level > 0)) return Answer(-3229);
            int price = (k.Grade + 1) * (k.Grade + 2);
            if (Held(a, SOUL_STONE + job) < price) return Answer(142);
            Spend(a, SOUL_STONE + job, price);
            k.Grade++;
            k.Strength = 0;
            return Answer(100, new Dictionary<string, object>
            {
                ["value_info"] = new Dictionary<string, object> { ["Job_voc"] = job, ["Job_value"] = k.Grade }, ["soulstone_info"] = SoulStones(a), ["quest_info"] = Quest(),
            });
        });

        // stat scrolls (item 7100, the ones the stat gauge window counts) spent on a stat's gauge (part,
        // 1 to 7), as far as the stat gauge table's levels reach
        Map("/OTHER_SETPOSITIONSTRENGTHEN", (a, form) =>
        {
            int part = Field(form, "part"), amount = Field(form, "amount");
            Mine mine = Of(a);
            if (part is < 1 or > 7 || amount < 1 || Held(a, STAT_SCROLL) < amount || mine.Gauges[part] + amount > gaugeTop) return Answer(101);
            Spend(a, STAT_SCROLL, amount);
            mine.Gauges[part] += amount;
            return Answer(100, new Dictionary<string, object> { ["scroll" + part] = mine.Gauges[part], ["Amount"] = Held(a, STAT_SCROLL) });
        });

        // the formation scrolls the account holds (items 5101 to 5107, their type the index's last digit)
        Map("/OTHER_GETMYSCROLL", (a, form) => Answer(100, a.Items
            .Where(held => held.Value.Index is > FORMATION_SCROLL and <= FORMATION_SCROLL + 7)
            .Select(held => new Dictionary<string, object> { ["scroll_type"] = held.Value.Index - FORMATION_SCROLL, ["DataIndex"] = held.Key, ["Amount"] = held.Value.Amount })
            .ToArray()));

        // the formation slots: the scroll in each (its own index, amount and item index), 0 for an empty
        // one or a scroll no longer held
        object Slots(Account a, Mine mine)
        {
            var slots = new Dictionary<string, object>();
            for (int i = 1; i <= SCROLL_SLOTS; i++)
            {
                if (!a.Items.ContainsKey(mine.Slots[i])) mine.Slots[i] = 0;
                var (index, amount) = mine.Slots[i] == 0 ? (0, 0) : a.Items[mine.Slots[i]];
                slots["scroll" + i] = mine.Slots[i];
                slots["scroll" + i + "_amount"] = amount;
                slots["scroll" + i + "_index"] = index;
            }
            return new[] { slots };
        }

        // a formation scroll the account holds (item_index: its own index) put in an empty slot
        // (division) that the village level opens (one, and one more each 20 levels, up to 5), one slot
        // for each kind of scroll
        Map("/OTHER_EQUIPSCROLL2", (a, form) =>
        {
            int dataIndex = Field(form, "item_index"), slot = Field(form, "division");
            Mine mine = Of(a);
            Slots(a, mine);
            if (!a.Items.TryGetValue(dataIndex, out var held) || held.Index is <= FORMATION_SCROLL or > FORMATION_SCROLL + 7) return Answer(101);
            if (slot < 1 || slot > Math.Min(SCROLL_SLOTS, 1 + a.Level / 20) || mine.Slots[slot] != 0 || mine.Slots.Contains(dataIndex)) return Answer(101);
            mine.Slots[slot] = dataIndex;
            return Answer(100, Slots(a, mine));
        });

        // the scroll (item_index) taken out of its slot (division)
        Map("/OTHER_UNEQUIPSCROLL2", (a, form) =>
        {
            int dataIndex = Field(form, "item_index"), slot = Field(form, "division");
            Mine mine = Of(a);
            Slots(a, mine);
            if (slot < 1 || slot > SCROLL_SLOTS || dataIndex == 0 || mine.Slots[slot] != dataIndex) return Answer(101);
            mine.Slots[slot] = 0;
            return Answer(100, Slots(a, mine));
        });

        // a skill of one of the account's classes (isChar 1, division: the class number; a pet's skills
        // are not kept here) by skill type (skill_index) that the class's job table row has
        bool Skill(Account a, IFormCollection form, out Kept k, out XElement row, out int type)
        {
            int job = Field(form, "division");
            type = Field(form, "skill_index");
            (k, row) = (null, null);
            if (Field(form, "isChar") != 1 || !Of(a).Jobs.TryGetValue(job, out k) || type is < 0 or >= 3) return false;
            row = Job(job, k.Grade);
            return Int(row, SKILLS[type]) != 0;
        }

        // one skill level more, up to 5, at the client's price (Formula.Pay_SkillUp at the class's
        // grade): (grade + 1) * (level + 1) stones of the class's skill kind and
        // (1000 + 500 * grade) * (level + 1)^2 gold
        Map("/OTHER_SKILLSTRENGTHEN", (a, form) =>
        {
            if (!Skill(a, form, out Kept k, out XElement row, out int type) || k.Skills[type] >= MAX_SKILL) return Answer(101);
            int grade = Int(row, "JT_Value"), level = k.Skills[type], stone = SkillStone(Int(row, "JT_Capa"));
            int stones = (grade + 1) * (level + 1), gold = (1000 + 500 * grade) * (level + 1) * (level + 1);
            if (stone == 0) return Answer(101);
            if (Held(a, stone) < stones) return Answer(856);
            if (a.Gold < gold) return Answer(857);
            Spend(a, stone, stones);
            a.Gold -= gold;
            k.Skills[type]++;
            return Answer(100, new Dictionary<string, object>
            {
                ["strengthen_info"] = new Dictionary<string, object> { ["GarmunMoney"] = a.Gold, ["Strengthen"] = k.Skills[type] }, ["quest_info"] = Quest(),
            });
        });

        // a skill back to level 0: the stones its levels took come back (the skill's own kind, as the
        // client adds them; the class's when the skill table gives none), the gold does not
        Map("/OTHER_SKILLCLEAR", (a, form) =>
        {
            if (!Skill(a, form, out Kept k, out XElement row, out int type) || k.Skills[type] == 0) return Answer(101);
            int grade = Int(row, "JT_Value");
            int stone = SkillStone(Int(skills.GetValueOrDefault(Int(row, SKILLS[type])), "ST_SkillCapa"));
            if (stone == 0) stone = SkillStone(Int(row, "JT_Capa"));
            if (stone == 0 || !itemTable.TryGetValue(stone, out XElement item)) return Answer(101);
            int stones = Enumerable.Range(0, k.Skills[type]).Sum(level => (grade + 1) * (level + 1));
            k.Skills[type] = 0;
            int dataIndex = Gacha.Give(a, item, stones).First();
            return Answer(100, new Dictionary<string, object> { ["retCode"] = 1, ["ret1Cnt"] = stones, ["DataIndex"] = dataIndex });
        });

        // the lobby's skill check (division 0: the character, with the client's skill hash): the played
        // class's skill levels
        Map("/OTHER_SKILLHASH", (a, form) =>
        {
            if (a.CharID == null || form["division"] != "0" || string.IsNullOrEmpty(form["skill"])) return Answer(101);
            var info = Info(a, Of(a), a.Job);
            return Answer(100, new[] { new[] { "passive_strengthen", "skill1_strengthen", "skill2_strengthen" }.ToDictionary(key => key, key => info[key]) });
        });

        // the combo skills found in a run (skill_index[]: the skills the combos use, all of the combo
        // table), kept at level 0; the answer lists the ones new to the account, which the client marks new
        Map("/QUEST_LINKSKILLREWARD", (a, form) =>
        {
            int[] found = form["skill_index[]"].Select(s => int.TryParse(s, out int i) ? i : 0).ToArray();
            if (found.Length == 0 || found.Any(skill => !combos.Contains(skill))) return Answer(101);
            Mine mine = Of(a);
            return Answer(100, found.Distinct().Where(skill => mine.Combos.TryAdd(skill, 0)).ToArray());
        });

        // one level more for a combo skill the account found (div: its skill), up to 5, from village
        // level 50, at the client's price (Formula.Pay_SkillUp at grade 7): 8 * (level + 1) stones of the
        // skill's kind and 4500 * (level + 1)^2 gold
        Map("/OTHER_LINKSKILLSTRENGTHEN", (a, form) =>
        {
            int skill = Field(form, "div");
            Mine mine = Of(a);
            if (!mine.Combos.TryGetValue(skill, out int level) || level >= MAX_SKILL || a.Level < COMBO_LEVEL) return Answer(101);
            int stone = SkillStone(Int(skills.GetValueOrDefault(skill), "ST_SkillCapa")), stones = 8 * (level + 1), gold = 4500 * (level + 1) * (level + 1);
            if (stone == 0) return Answer(101);
            if (Held(a, stone) < stones) return Answer(856);
            if (a.Gold < gold) return Answer(857);
            Spend(a, stone, stones);
            a.Gold -= gold;
            mine.Combos[skill] = level + 1;
            return Answer(100, new Dictionary<string, object> { ["GarmunMoney"] = a.Gold, ["Strengthen"] = level + 1 });
        });
    }
}
