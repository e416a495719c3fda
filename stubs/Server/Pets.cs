// Stand-in for the game server's pet and deck requests: the account's pets as the pet inventory
// lists them (DECK_SHOWMYPETINFO) with their level, experience, strength and transcend (the strength
// above 5), and its collection (PET_RESEARCHPETCOLLECTION); strengthening with another pet
// (PET_PETSTRENGTHEN), evolving two pets at their grade's top into a pet one grade up
// (PET_PETEVOLUTION, its materials listed by PET_SEARCHINGPET), transcending a top-grade pet with
// transcend stones (PET_PETTRENCEND), selling (PET_PETSELLING) and dividing a pet into skill stones
// (PET_DIVIDINGPET); the three decks, which pet or the character is at each of their four places
// (DECK_GETDECKSTAT, PET_GETDECKPETINFO, DECK_DECKSETTING, DECK_DECKSWITCHING, DECK_DECKCLEAN,
// DECK_DECKTRUNCATE), and the main deck (GARMUN_SETMAINDECK) that the login reports. A dungeon takes
// the deck it is entered with, whose pets share its experience at its end. Grades, prices and
// chances are the ones the client shows, from the game's pet, item and experience tables; what the
// account cannot pay or does not hold, or using up a pet that is in a deck, is refused (101), which
// the client shows as an error.
using System.Collections.Concurrent;
using System.Xml.Linq;
using static Api;

static class Pets
{
    // what a deck place holds besides a pet's own index
    const int EMPTY = 0, CHAR = -1;
    const int DECKS = 3, PLACES = 4;
    // the strength a pet reaches by strengthening; the top grade goes on by transcending
    const int MAX_STRENGTH = 5, TOP_GRADE = 6;
    const int TRANSCEND_STONE = 5003, SKILL_STONES = 5300;
    // by grade (the table's Cre_Value): the top level, and the strengthen price, strength times the
    // step plus the base
    static readonly int[] MAX_LEVEL = { 10, 15, 20, 25, 30, 40, 50 };
    static readonly int[] STRENGTHEN_STEP = { 1000, 2000, 4000, 5000, 7000, 8000, 9000 };
    static readonly int[] STRENGTHEN_BASE = { 200, 2200, 6200, 14200, 24200, 38200, 54200 };
    // by strength from 5: the transcend stones and gold a transcend takes
    static readonly int[] TRANSCEND_STONES = { 1, 3, 6, 10, 15 };
    static readonly int[] TRANSCEND_GOLD = { 450000, 495000, 555000, 630000, 750000 };

    class Pet { public int Index, Level = 1, Exp, Strength; public float Point; }
    // an account's pets by their own index (DataIndex), its decks ([deck - 1, place - 1]: a pet's own
    // index, EMPTY or CHAR), its main deck, the places of the deck a dungeon was entered with until
    // its end, and the table indexes of the pets it has had and of those that reached their top level
    class Kept
    {
        public readonly Dictionary<int, Pet> Pets = new();
        public readonly int[,] Decks = new int[DECKS, PLACES];
        public int MainDeck = 1, LastIndex;
        public int[] Party;
        public readonly SortedSet<int> Had = new(), Maxed = new();
        public Kept() => Truncate();
        // every deck empty but the character, at the first place
        public void Truncate()
        {
            for (int deck = 0; deck < DECKS; deck++)
                for (int place = 0; place < PLACES; place++) Decks[deck, place] = place == 0 ? CHAR : EMPTY;
        }
    }
    static readonly ConcurrentDictionary<int, Kept> kept = new();
    static Kept Of(Account a) => kept.GetOrAdd(a.UserCode, _ => new Kept());

    static XElement[] Rows(string table) => XDocument.Load(Path.Combine("src", "Resources", "XML", table + ".xml")).Root.Elements("Row").ToArray();
    static int Int(XElement row, string column) => (int?)row.Element(column) ?? 0;
    // the game's pet table by Cre_Index, and the total experience that ends each level (the
    // experience table's GetExp, level 1 first)
    static readonly Dictionary<int, XElement> table = Rows("PetXml").ToDictionary(row => Int(row, "Cre_Index"));
    static readonly int[] levelEnds = Rows("Exp").OrderBy(row => Int(row, "Level")).Select(row => Int(row, "GetExp")).ToArray();

    static int Grade(Pet pet) => Int(table[pet.Index], "Cre_Value");
    static int MaxLevel(Pet pet) => MAX_LEVEL[Grade(pet)];
    static bool IsDeck(int deck) => deck is >= 1 and <= DECKS;
    static bool IsPlace(int deck, int place) => IsDeck(deck) && place is >= 1 and <= PLACES;
    static int[] Places(Kept k, int deck) => Enumerable.Range(0, PLACES).Select(place => k.Decks[deck - 1, place]).ToArray();
    static bool InDeck(Kept k, int dataIndex) => k.Decks.Cast<int>().Contains(dataIndex);

    // whether the index is one of the pet table's
    public static bool IsPet(int index) => table.ContainsKey(index);

    // the account's main deck, which the login reports
    public static int MainDeck(Account a) => Of(a).MainDeck;

    // what each place of the account's main deck holds, as other players see it: the character
    // (Char), a pet's table index, grade, level and strength, or nothing (Index 0)
    public static (bool Char, int Index, int Grade, int Level, int Strength)[] MainTeam(Account a)
    {
        lock (a)
        {
            Kept k = Of(a);
            return Places(k, k.MainDeck).Select(held => k.Pets.TryGetValue(held, out Pet pet)
                ? (false, pet.Index, Grade(pet), pet.Level, pet.Strength) : (held == CHAR, 0, 0, 0, 0)).ToArray();
        }
    }

    // gives the account an amount of new pets of that table index, the caller holding its lock; their
    // own indexes (DataIndex)
    public static int[] Give(Account a, int index, int amount)
    {
        Kept k = Of(a);
        int[] given = Enumerable.Range(k.LastIndex + 1, amount).ToArray();
        foreach (int dataIndex in given) k.Pets[dataIndex] = new Pet { Index = index };
        k.LastIndex += amount;
        k.Had.Add(index);
        return given;
    }

    // a dungeon entered with that deck (1 to 3), the caller holding the account's lock: its places go
    // into the dungeon; another deck is false
    public static bool Enter(Account a, int deck)
    {
        if (!IsDeck(deck)) return false;
        Of(a).Party = Places(Of(a), deck);
        return true;
    }

    // a dungeon's end, the caller holding the account's lock: each pet of the places it was entered
    // with (the main deck's when it was not) gains the experience up to its grade's top level; the
    // fields of each place (pos1 to pos4) as the dungeon's end reports them, 0 for the character's
    // and empty ones: level, total experience, the experience that ends the level, the table index
    // and whether it reached its top level in this run
    public static Dictionary<string, object> Gain(Account a, int exp)
    {
        Kept k = Of(a);
        int[] party = k.Party ?? Places(k, k.MainDeck);
        k.Party = null;
        var info = new Dictionary<string, object>();
        for (int place = 1; place <= PLACES; place++)
        {
            bool has = k.Pets.TryGetValue(party[place - 1], out Pet pet), reached = false;
            if (has)
            {
                int top = MaxLevel(pet);
                reached = pet.Level < top;
                pet.Exp = Math.Min(pet.Exp + exp, levelEnds[top - 1]);
                pet.Level = Array.FindIndex(levelEnds, end => end >= pet.Exp) + 1;
                reached &= pet.Level == top;
                if (pet.Level == top) k.Maxed.Add(pet.Index);
            }
            info["pos" + place + "Level"] = has ? pet.Level : 0;
            info["pos" + place + "Exp"] = has ? pet.Exp : 0;
            info["pos" + place + "LevelMaxExp"] = has ? levelEnds[pet.Level - 1] : 0;
            info["pos" + place + "_index"] = has ? pet.Index : 0;
            info["pos" + place + "_max"] = reached ? 1 : 0;
        }
        return info;
    }

    public static void MapPets(this WebApplication app, Dictionary<int, XElement> items, Func<HttpRequest, Account> session)
    {
        object Quest() => new Dictionary<string, object> { ["isClear"] = 0 };
        // a pet as the inventory reads it; it wears nothing, as the inventory's wear request dresses
        // the character only
        Dictionary<string, object> Entry(int dataIndex, Pet pet) => new()
        {
            ["id"] = dataIndex, ["PetIndex"] = pet.Index, ["PetLevel"] = pet.Level, ["PetExp"] = pet.Exp,
            ["Strengthen"] = pet.Strength, ["StrengthenPoint"] = pet.Point,
            ["slot_weapon1"] = 0, ["slot_armor1"] = 0, ["slot_ability1"] = 0,
        };

        // an action on the account's pets and decks: the form read (the lists are asked without one),
        // the session's account locked while it changes; no session is 105
        void Map(string url, Func<Account, Kept, IFormCollection, IResult> act) => app.MapAccount(session, url, (a, form) => act(a, Of(a), form));

        Map("/DECK_SHOWMYPETINFO", (a, k, form) => Answer(100, k.Pets.Select(pet => Entry(pet.Key, pet.Value)).ToArray()));

        // the pets of the three decks, with their deck and place
        Map("/PET_GETDECKPETINFO", (a, k, form) => Answer(100, Enumerable.Range(1, DECKS)
            .SelectMany(deck => Places(k, deck).Select((held, place) => (deck, place: place + 1, held)))
            .Where(p => k.Pets.ContainsKey(p.held))
            .Select(p => new Dictionary<string, object>(Entry(p.held, k.Pets[p.held])) { ["deck_no"] = p.deck, ["pos_no"] = p.place })
            .ToArray()));

        // what each place of the deck (deck_no) holds: "char", "0" for nothing, or the pet (pet_index:
        // its own index), and the character's stat gauges (char_info)
        Map("/DECK_GETDECKSTAT", (a, k, form) =>
        {
            int deck = Field(form, "deck_no");
            if (!IsDeck(deck)) return Answer(101);
            var info = new Dictionary<string, object>();
            int[] places = Places(k, deck);
            for (int place = 1; place <= PLACES; place++)
                info["pos" + place + "_info"] = places[place - 1] switch
                {
                    CHAR => "char", EMPTY => "0", int pet => new Dictionary<string, object> { ["pet_index"] = pet },
                };
            info["char_info"] = Classes.Gauges(a);
            return Answer(100, info);
        });

        // puts the pet (pos_kind, its own index) at the place (pos_no) of the deck (deck_no), the pet
        // there before leaving it; the character's place, or a pet already in that deck, is refused
        Map("/DECK_DECKSETTING", (a, k, form) =>
        {
            int deck = Field(form, "deck_no"), place = Field(form, "pos_no"), pet = Field(form, "pos_kind");
            if (!IsPlace(deck, place) || !k.Pets.ContainsKey(pet) || k.Decks[deck - 1, place - 1] == CHAR || Places(k, deck).Contains(pet)) return Answer(101);
            k.Decks[deck - 1, place - 1] = pet;
            return Answer(100);
        });

        // swaps what the two places (pos_no1, pos_no2) of the deck hold, the character too; the form's
        // pos_kind only names what the first one holds
        Map("/DECK_DECKSWITCHING", (a, k, form) =>
        {
            int deck = Field(form, "deck_no"), from = Field(form, "pos_no1"), to = Field(form, "pos_no2");
            if (!IsPlace(deck, from) || !IsPlace(deck, to)) return Answer(101);
            (k.Decks[deck - 1, from - 1], k.Decks[deck - 1, to - 1]) = (k.Decks[deck - 1, to - 1], k.Decks[deck - 1, from - 1]);
            return Answer(100);
        });

        // empties the place of the deck; the character's is refused
        Map("/DECK_DECKCLEAN", (a, k, form) =>
        {
            int deck = Field(form, "deck_no"), place = Field(form, "pos_no");
            if (!IsPlace(deck, place) || k.Decks[deck - 1, place - 1] == CHAR) return Answer(101);
            k.Decks[deck - 1, place - 1] = EMPTY;
            return Answer(100);
        });

        Map("/DECK_DECKTRUNCATE", (a, k, form) =>
        {
            k.Truncate();
            return Answer(100);
        });

        // the main deck (deck_position, 1 to 3), answered as the first value
        Map("/GARMUN_SETMAINDECK", (a, k, form) =>
        {
            int deck = Field(form, "deck_position");
            if (!IsDeck(deck)) return Answer(101);
            k.MainDeck = deck;
            return Answer(100, new[] { deck });
        });

        // the mother pet below strength 5 tries one more with the material pet (another, in no deck),
        // which is used up, for its grade's price at its strength: the chance is the grades' (100 for
        // a material of its grade or above, 50 one grade below, 30, 10, 3, 1, 0) plus the mother's
        // points; a failure adds a tenth of the grades' chance to its points, a success clears them
        Map("/PET_PETSTRENGTHEN", (a, k, form) =>
        {
            int mother = Field(form, "mother_pet"), material = Field(form, "material_pet");
            if (mother == material || !k.Pets.TryGetValue(mother, out Pet pet) || !k.Pets.TryGetValue(material, out Pet used) || InDeck(k, material) || pet.Strength >= MAX_STRENGTH)
                return Answer(101);
            int grade = Grade(pet), price = pet.Strength * STRENGTHEN_STEP[grade] + STRENGTHEN_BASE[grade];
            if (a.Gold < price) return Answer(101);
            float chance = (Grade(used) - grade) switch { -1 => 50, -2 => 30, -3 => 10, -4 => 3, -5 => 1, -6 => 0, _ => 100 };
            a.Gold -= price;
            k.Pets.Remove(material);
            bool success = Random.Shared.NextDouble() * 100 < chance + pet.Point;
            if (success) (pet.Strength, pet.Point) = (pet.Strength + 1, 0);
            else pet.Point = MathF.Round(pet.Point + chance / 10, 1);
            return Answer(100, new Dictionary<string, object>
            {
                ["strengthen_info"] = new Dictionary<string, object>
                {
                    ["result"] = success ? 1 : 0, ["strengthen"] = pet.Strength, ["StrengthenPoint"] = pet.Point, ["GarmunMoney"] = a.Gold,
                },
                ["quest_info"] = Quest(),
            });
        });

        // a pet that can go into the evolution of the mother: another of its grade, in no deck, at the
        // grade's top level and strength 5
        bool Material(Kept k, int mother, int material) =>
            material != mother && k.Pets.TryGetValue(material, out Pet used) && !InDeck(k, material)
            && Grade(used) == Grade(k.Pets[mother]) && used.Level >= MaxLevel(used) && used.Strength == MAX_STRENGTH;

        // the pets that can go into the evolution of the pet (pet_index)
        Map("/PET_SEARCHINGPET", (a, k, form) =>
        {
            int mother = Field(form, "pet_index");
            if (!k.Pets.ContainsKey(mother)) return Answer(101);
            return Answer(100, k.Pets.Where(pet => Material(k, mother, pet.Key)).Select(pet => new { id = pet.Key, PetIndex = pet.Value.Index }).ToArray());
        });

        // the mother (in no deck, at its grade's top level and strength 5) and a material pet are used
        // up for a new pet: the first of the pet table of the mother's class (Cre_Capa) one grade up;
        // no gold is taken
        Map("/PET_PETEVOLUTION", (a, k, form) =>
        {
            int mother = Field(form, "mother_pet"), material = Field(form, "material_pet");
            if (!k.Pets.TryGetValue(mother, out Pet pet) || InDeck(k, mother) || pet.Level < MaxLevel(pet) || pet.Strength != MAX_STRENGTH || !Material(k, mother, material))
                return Answer(101);
            XElement next = table.Values.OrderBy(row => Int(row, "Cre_Index"))
                .FirstOrDefault(row => Int(row, "Cre_Capa") == Int(table[pet.Index], "Cre_Capa") && Int(row, "Cre_Value") == Grade(pet) + 1);
            if (next == null) return Answer(101);
            k.Pets.Remove(mother);
            k.Pets.Remove(material);
            int made = Give(a, Int(next, "Cre_Index"), 1).Single();
            return Answer(100, new Dictionary<string, object>
            {
                ["evolution_info"] = new Dictionary<string, object> { ["DataIndex"] = made, ["Cre_Index"] = Int(next, "Cre_Index") },
                ["quest_info"] = Quest(),
            });
        });

        // a top-grade pet at level 50 and strength 5 to 9 gains one strength for the transcend stones
        // and gold of its strength (1 and 450000 at 5, up to 15 and 750000 at 9)
        Map("/PET_PETTRENCEND", (a, k, form) =>
        {
            if (!k.Pets.TryGetValue(Field(form, "pet_index"), out Pet pet) || Grade(pet) != TOP_GRADE || pet.Level < MaxLevel(pet)
                || pet.Strength < MAX_STRENGTH || pet.Strength >= MAX_STRENGTH + TRANSCEND_STONES.Length)
                return Answer(101);
            int step = pet.Strength - MAX_STRENGTH;
            int stones = a.Items.FirstOrDefault(held => held.Value.Index == TRANSCEND_STONE).Key;
            if (stones == 0 || a.Items[stones].Amount < TRANSCEND_STONES[step] || a.Gold < TRANSCEND_GOLD[step]) return Answer(101);
            a.Gold -= TRANSCEND_GOLD[step];
            Items.Take(a, stones, TRANSCEND_STONES[step]);
            pet.Strength++;
            return Answer(100, new Dictionary<string, object>
            {
                ["trencend_info"] = new Dictionary<string, object> { ["GarmunMoney"] = a.Gold },
                ["quest_info"] = Quest(),
            });
        });

        // sells the pets listed (pet_index[]), each for (10 + its level) x 40 x 2 to the power of its
        // grade + 1 gold: every one must be the account's and in no deck, or none is sold
        Map("/PET_PETSELLING", (a, k, form) =>
        {
            int[] sold = form["pet_index[]"].Select(s => int.TryParse(s, out int i) ? i : 0).ToArray();
            if (sold.Length == 0 || sold.Distinct().Count() < sold.Length || sold.Any(i => !k.Pets.ContainsKey(i) || InDeck(k, i))) return Answer(101);
            foreach (int dataIndex in sold)
            {
                a.Gold += (10 + k.Pets[dataIndex].Level) * 40 * (1 << (Grade(k.Pets[dataIndex]) + 1));
                k.Pets.Remove(dataIndex);
            }
            return Answer(100, new Dictionary<string, object> { ["GarmunMoney"] = a.Gold });
        });

        // the pet (pet_index, in no deck) becomes the skill stones of its class (5301 to 5305 by
        // Cre_Capa), its grade + 1 of them, given as the inventory keeps them
        Map("/PET_DIVIDINGPET", (a, k, form) =>
        {
            int dataIndex = Field(form, "pet_index");
            if (!k.Pets.TryGetValue(dataIndex, out Pet pet) || InDeck(k, dataIndex) || !items.TryGetValue(SKILL_STONES + Int(table[pet.Index], "Cre_Capa"), out XElement stone))
                return Answer(101);
            int amount = Grade(pet) + 1;
            k.Pets.Remove(dataIndex);
            int given = Gacha.Give(a, stone, amount).First();
            return Answer(100, new Dictionary<string, object>
            {
                ["dividing_info"] = new Dictionary<string, object> { ["item_index"] = Int(stone, "IT_Index"), ["Amount"] = amount, ["DataIndex"] = given },
                ["quest_info"] = Quest(),
            });
        });

        // the pets the account has had, and those that reached their top level
        Map("/PET_RESEARCHPETCOLLECTION", (a, k, form) => Answer(100, new Dictionary<string, object>
        {
            ["my_pet"] = k.Had.Select(index => new { PetIndex = index }).ToArray(),
            ["max_level"] = k.Maxed.Select(index => new { pet_index = index }).ToArray(),
        }));
    }
}
