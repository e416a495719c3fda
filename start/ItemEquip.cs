// The equipment window, as the village's scene file would hold it: the hero's three places with
// their names and the buttons that strengthen or take off the item, the stats panel, the take-off
// box, the list of the items that can be worn (rows of four slots) with its equip button; and the
// way to it: the main screen's button that opens the pet inventory, whose team manager shows the
// deck and the card of the hero with its three places, and the navigator that a tap on an empty
// place asks to open the window for that kind.
using SmartLocalization;
using UnityEngine;

public static partial class Scenes
{
    static void ItemEquip(GameObject anchor)
    {
        GameObject root = anchor.transform.FindChild("Inventory").gameObject;
        UIManager ui = anchor.transform.FindChild("UIManager").GetComponent<UIManager>();
        GameObject equip = ui.UI_ItemEquipView.gameObject;

        // the hero's places: the item's name, the strengthen button the code points at the
        // inventory and labels, the take-off button
        foreach (string icon in new[] { "WeaponIcon", "ArmorIcon", "Gem" })
        {
            GameObject place = Node(equip, "BGINFO/" + icon);
            place.AddComponent<InvenItemData>();
            place.AddComponent<GetItemInfo>();
            Labels(place, "Name");
            Labels(Button(place, "Btn", null, null), "Label");
            Button(place, "Btn_Clean", equip, "MsgBox_ItemClean");
        }

        // the stats with the items' options, shown on a tap and closed by a tap on the panel
        GameObject detail = equip.transform.FindChild("DetailView").gameObject;
        foreach (string stat in new[] { "hp", "mp", "minAtk", "maxAtk", "def", "acc", "agi", "cri" })
            Labels(detail, stat + "_title/" + stat + "Value");
        Message(detail, root, "DetailStatue");
        SetTargetStatus status = equip.transform.FindChild("BGINFO/DetailStatue").GetComponent<SetTargetStatus>();
        status.DetailView = detail;
        status.gameObject.AddComponent<BoxCollider>();

        // the take-off box: the item, its name, the price, and the buttons that go on or close it
        GameObject clean = equip.transform.FindChild("MsgBox_Clean").gameObject;
        Slot(clean, "MsgBox_bg3/Slot");
        Labels(clean, "MsgBox_bg4/MsgBox_Name", "CleanPrice");
        Button(clean, "Btn_OK", equip, "Play_ItemClean");
        Button(clean, "Btn_Cancel", equip, "Close_ItemClean");

        // the items that can be worn: the kind popup in the order EquipItemOfSort reads it (all,
        // weapon, armor, gem), the grid its rows of four fill, the chosen item's detail, the equip
        // button and the strengthen button the code names the message of
        UpdateItemInven list = ui.UI_ItemEquipInven = Add<UpdateItemInven>(Child(equip, "EquipInven"));
        GameObject items = list.ItemInven = list.gameObject;
        At<UIScrollView>(items, "List");
        list.Equip_ItemGrid = At<UIGrid>(items, "List/Grid").gameObject;
        list.Equip_PopupList = Child(items, "Popup");
        UIPopupList kinds = At<UIPopupList>(list.Equip_PopupList, "PopupList");
        foreach (string code in new[] { "code.50", "code.51", "code.52", "code.53" })
            kinds.items.Add(LanguageManager.Instance.GetTextValue(code));
        kinds.onChange.Add(new EventDelegate(list, "EquipItemOfSort"));
        Slot(items, "DetailItem/ItemInfo/Slot");
        Labels(items, "DetailItem/Name", "DetailItem/ItemOptionInfo");
        list.ClickLine = Child(items, "ClickLine", false);
        list.EquipLine = Child(items, "EquipLine", false);
        list.Btn_Equip = Button(items, "Btn_Equip", equip, "OnItemEquip");
        list.Btn_Strengthen = Button(items, "Btn_Strengthen", root, null);
        Labels(list.Btn_Strengthen, "Label");
        GameObject row = list.Extend_EquipItem = Child(items, "ItemRow", false);
        for (int i = 1; i <= 4; i++)
        {
            Button(row, "InvenItem_" + i, items, "OnClickInvenIcon").AddComponent<InvenItemData>();
            Slot(row, "InvenItem_" + i + "/Slot");
        }

        TeamManager(anchor);
    }

    // the pet inventory on its button, with the team manager: the deck's four places and the card
    // of the one shown (its name, level, skills, stats and the three item places a tap on an empty
    // one of which opens the equipment window); the navigator with the marks of the free places
    static void TeamManager(GameObject anchor)
    {
        GameObject pets = anchor.transform.FindChild("PetInven").gameObject;
        EventPetInven inven = pets.GetComponent<EventPetInven>();
        Button(anchor.transform.FindChild("MainIconUI").gameObject, "Btn_PetInven", pets, "OnPetInvenOpen");
        inven.Menu_Alaways = Child(pets, "Menu_Alaways", false);
        GameObject window = inven.CreInvenUI = Child(pets, "CreInvenUI", false);
        GameObject team = inven.Menu_TeamManager = Child(window, "TeamManager");
        Node(team, "BatchSell");
        inven.DunArrow = Child(team, "DunArrow", false);
        GameObject basic = inven.BasicUI = Child(team, "Basic_UI");
        Child(basic, "Btn_CleanDeck").AddComponent<BoxCollider>();
        Child(basic, "Btn_MoveDeck").AddComponent<BoxCollider>();
        Node(Button(basic, "Btn_Info", null, null), "IC_Navi");
        GameObject detail = inven.DetailUI = Child(team, "DetailInfoBtn", false);
        Node(detail, "Info/Btn_CharManager/IC_Navi");
        Node(detail, "Btn_SkillUp/IC_Navi");

        UpdateDeckModel deck = Add<UpdateDeckModel>(Child(team, "Deck"));
        GameObject[] places = new GameObject[WORLD_DEFINE.MAX_DECK_COUNT];
        for (int i = 1; i <= WORLD_DEFINE.MAX_DECK_COUNT; i++)
        {
            GameObject place = places[i - 1] = Child(deck.gameObject, "DunCreature_" + i);
            place.AddComponent<InvenItemData>();
            place.AddComponent<Cre_Status>();
            place.AddComponent<CreaturePosition>();
            Sprites(place, "Icon", "Rank");
            Labels(place, "Level", "Str");
        }
        deck.img_deck1 = places[0];
        deck.img_deck2 = places[1];
        deck.img_deck3 = places[2];
        deck.img_deck4 = places[3];
        deck.TeamLine = Child(deck.gameObject, "TeamLine", false);

        GameObject card = inven.ExpendCard = deck.ExpendCard = Child(deck.gameObject, "ExpendCard");
        Labels(card, "CardInfo/JobName", "CardInfo/Name", "StatueInfo/Exp/Slider/value", "StatueInfo/Level/Value");
        Sprites(card, "CardInfo/Rank");
        At<UISlider>(card, "StatueInfo/Exp/Slider");
        foreach (string skill in new[] { "Skill1", "Skill2", "PassiveSkill" })
        {
            GameObject icon = Node(card, "StatueInfo/Skill/" + skill);
            icon.AddComponent<UISprite>();
            icon.AddComponent<BoxCollider>();
            icon.AddComponent<ChildIndex>();
        }
        foreach (string value in new[] { "V_ATK", "V_HP", "V_MP", "V_DEF", "V_DEX", "V_AGI", "V_CRI", "V_ATKSPEED" })
            Labels(card, "StatueInfo/BG_Statue/AniButton/HideUI/Value/" + value);

        NavigatorManager navigator = Add<NavigatorManager>(Child(anchor, "NavigatorManager"));
        navigator.naviListWindow = Window<NaviListWindow>(navigator.gameObject, "NaviList");
        navigator.spWeaponIcon = ItemPlace(card, "Weapon", Define.EquipKindType.Weapon);
        navigator.spArmorIcon = ItemPlace(card, "Armor", Define.EquipKindType.Armor);
        navigator.spGemIcon = ItemPlace(card, "Gem", Define.EquipKindType.Gem);
    }

    // an item place of the card: the item's slot over the empty mark a tap on which opens the
    // equipment window for its kind, and the mark of a free item of that kind
    static UISprite[] ItemPlace(GameObject card, string name, Define.EquipKindType kind)
    {
        GameObject place = Node(card, "ItemInfo/" + name);
        place.AddComponent<ChildIndex>();
        place.AddComponent<BoxCollider>();
        place.AddComponent<ButtonEvent>().equipKind = kind;
        Node(place, "Empty_Item");
        Slot(place, "Slot");
        return new[] { Child(place, "IC_Navi", false).AddComponent<UISprite>() };
    }
}
