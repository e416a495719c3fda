// The pet inventory's roster and deck, as the village's scene file would hold them: the roster's
// menu inside the window, with the sort and order lists and the grid that fills rows of three pet
// slots (a tap showing the pet on the card), the count UIManager keeps and the sell panel the roster
// closes; the card's class mark and the stats box; the detail buttons (put in the deck, items, back)
// and the basic ones (take out of the deck, move, details); the deck's places, whose tap puts the
// chosen pet there, moves a member or shows it, and the three deck tabs with the main deck button.
using UnityEngine;

public static partial class Scenes
{
    static void PetDeck(GameObject anchor)
    {
        GameObject pets = anchor.transform.FindChild("PetInven").gameObject;
        EventPetInven inven = pets.GetComponent<EventPetInven>();
        UIManager ui = anchor.transform.FindChild("UIManager").GetComponent<UIManager>();
        GameObject team = inven.Menu_TeamManager;
        UpdateDeckModel deck = team.transform.FindChild("Deck").GetComponent<UpdateDeckModel>();

        // the roster's menu belongs to the window, so it closes with it
        GameObject menu = inven.Menu_CreInven;
        menu.transform.parent = inven.CreInvenUI.transform;

        // the grid the rows fill, in its scroll view, with the line that marks the chosen pet
        GameObject list = At<UIScrollView>(menu, "List").gameObject;
        GameObject grid = At<UIGrid>(list, "Grid").gameObject;
        UpdateCreatureInven roster = deck.m_UpdateCreatureInven = Add<UpdateCreatureInven>(grid);
        roster.ClickLine = Child(list, "ClickLine", false);
        Labels(ui.UI_CreInvenCountView, "Count");

        // a row of three slots, each shown once a pet fills it: the pet's icon with its rank, level,
        // strength, name, the deck's ribbon and the full collection's mark; a tap shows the pet
        GameObject row = roster.Extend_CreItem = Child(menu, "CreatureRow", false);
        for (int i = 1; i <= 3; i++)
        {
            GameObject slot = Button(row, "Creature_" + i, grid, "OnClickCreatureIcon", false);
            slot.AddComponent<InvenItemData>();
            Sprites(slot, "Icon", "Icon/Rank", "Enter", "Max");
            Labels(slot, "Level", "Str", "NameBox/Name");
        }

        // the sort list in the order CreatureOfSort reads it (got, grade, level, strength) and the
        // order list ReverseOfSort reads (highest first, lowest first)
        UIPopupList sort = At<UIPopupList>(menu, "SortList");
        sort.items.AddRange(new[] { "Got", "Grade", "Level", "Strength" });
        sort.onChange.Add(new EventDelegate(roster, "CreatureOfSort"));
        UIPopupList order = At<UIPopupList>(menu, "OrderList");
        order.items.AddRange(new[] { "High first", "Low first" });
        order.onChange.Add(new EventDelegate(roster, "ReverseOfSort"));

        // the sell panel the roster closes when it opens (its slots and marks come with the sale)
        roster.SelectCreSellUI = Child(menu, "SellTool", false);
        roster.SellingObj = new GameObject[0];
        roster.SellingCheck = new GameObject[0];

        // the card's class mark and the stats box that slides open on a tap
        GameObject card = inven.ExpendCard;
        Sprites(card, "CardInfo/Capa");
        HideBoxAniEvent stats = At<HideBoxAniEvent>(card, "StatueInfo/BG_Statue/AniButton");
        stats.gameObject.AddComponent<BoxCollider>();
        Transform values = stats.transform.FindChild("HideUI/Value");
        stats.atk_value = values.FindChild("V_ATK").GetComponent<UILabel>();
        stats.hp_value = values.FindChild("V_HP").GetComponent<UILabel>();
        stats.mp_value = values.FindChild("V_MP").GetComponent<UILabel>();
        stats.def_value = values.FindChild("V_DEF").GetComponent<UILabel>();
        stats.dex_value = values.FindChild("V_DEX").GetComponent<UILabel>();
        stats.agi_value = values.FindChild("V_AGI").GetComponent<UILabel>();
        stats.cri_value = values.FindChild("V_CRI").GetComponent<UILabel>();
        stats.atkspeed_value = values.FindChild("V_ATKSPEED").GetComponent<UILabel>();

        // the detail buttons: put the pet in the deck (the code names the message), open the
        // equipment, go back to the basic buttons; the hero's text; the pet jobs' buttons
        GameObject detail = inven.DetailUI;
        Labels(Button(detail, "Btn_Register", grid, "DeckRegister"), "Label");
        Button(detail, "Btn_ItemEquip", deck.gameObject, "OnClickItemEquip");
        Button(detail, "Btn_Back", deck.gameObject, "DetailBackButton");
        Labels(detail, "Info/BG_Text/Label");
        foreach (string button in new[] { "Btn_Disassemble", "Btn_Evolution", "Btn_Over", "Btn_Sell", "Btn_Strengthen" })
            Node(detail, button);

        // the basic buttons: take the shown member out of the deck, move it, show its details (the
        // code names the roster's message)
        GameObject basic = inven.BasicUI;
        Send(basic, "Btn_CleanDeck", deck.gameObject, "DeckClean");
        Send(basic, "Btn_MoveDeck", deck.gameObject, "DeckMove");
        Send(basic, "Btn_Info", grid, null);

        // the deck's places, the three deck tabs (each with its number) and the main deck button
        foreach (GameObject place in new[] { deck.img_deck1, deck.img_deck2, deck.img_deck3, deck.img_deck4 })
            Message(place, deck.gameObject, "LoadDeckModel");
        deck.Btn_Deck1 = DeckTab(deck.gameObject, 1);
        deck.Btn_Deck2 = DeckTab(deck.gameObject, 2);
        deck.Btn_Deck3 = DeckTab(deck.gameObject, 3);
        Button(deck.gameObject, "Btn_MainDeck", deck.gameObject, "OnSetMainDeck");

        // what runs the take-out's request whatever window closes (kept from scene to scene)
        if (Object.FindObjectOfType<CoroutineTarget>() == null)
        {
            GameObject target = Root("CoroutineTarget");
            Add<CoroutineTarget>(target);
            target.SetActive(true);
        }
    }

    // a message sent by a tap on the button that the scene already holds
    static void Send(GameObject parent, string name, GameObject target, string function)
    {
        UIButtonMessage message = At<UIButtonMessage>(parent, name);
        message.target = target;
        message.functionName = function;
    }

    static UIToggle DeckTab(GameObject deck, int number)
    {
        GameObject tab = Button(deck, "Btn_Deck" + number, deck, "OnDeckChange");
        tab.AddComponent<ChildIndex>().index = number;
        Label(tab, "Label", number.ToString());
        UIToggle toggle = tab.AddComponent<UIToggle>();
        toggle.group = 11;
        return toggle;
    }
}
