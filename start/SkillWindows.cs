// The skill windows, as the village's scene file would hold them: the pet inventory's detail button
// that opens the skill window for the hero or pet shown; in that window the counts of the five skill
// stones and the three skill rows (name, icon, the gold and stones the next level costs, the level's
// text, the level-up and reset buttons), and the reset box's buttons; the pet collection on its main
// screen button, with the button that opens the combo skill book: its count and its list, whose rows
// (a prefab) show a combo's pattern, icon and level with the level-up button and its costs.
using UnityEngine;

public static partial class Scenes
{
    static void SkillWindows(GameObject anchor)
    {
        UIManager ui = anchor.transform.FindChild("UIManager").GetComponent<UIManager>();
        GameObject pets = anchor.transform.FindChild("PetInven").gameObject;
        Message(Node(pets, "CreInvenUI/TeamManager/DetailInfoBtn/Btn_SkillUp"), ui.gameObject, "OpenSkillStrengthen");

        // the stones' counts and the skill rows; a row's level-up asks first, its reset opens the box
        GameObject skill = ui.UI_SkillStrengthen.gameObject;
        foreach (string stone in new[] { "ATK", "DEF", "REC", "TIG", "WEA" })
            Labels(skill, "HaveSkillStone/" + stone + "Stone/Value");
        for (int i = 1; i <= 3; i++)
        {
            GameObject row = Node(skill, "HaveSkillList/INFO_SK" + i);
            Labels(row, "SK_Name", "G_NeedMoney/NeedMoneyValue", "G_NeedDol/NeedDolValue", "BG_Info/Info_Label");
            Sprites(row, "SK_Icon", "MAX");
            Slot(row, "G_NeedDol/Slot");
            Child(Button(row, "Btn_SkillUp", row, "RequestSkillStrengthen"), "IC_Navi", false);
            Button(row, "Btn_SkillReset", row, "OnClickSkillReset").AddComponent<UIButton>();
        }
        GameObject reset = ui.UI_SkillStrengthen.m_skillResetMsgBox.gameObject;
        Button(reset, "Btn_Reset", reset, "OnClickReset");
        Button(reset, "Btn_Cancel", reset, "OnClickCancel");

        SkillBook(anchor, PetCollection(anchor));
    }

    // the pet collection: the class tabs, the grid its groups of four pets fill (from a template),
    // the line on the chosen pet, its count, and the chosen pet's class, rank, name, level, stats and skills
    static GameObject PetCollection(GameObject anchor)
    {
        GameObject root = Child(anchor, "Collection");
        EventCollection collection = Add<EventCollection>(root);
        Button(anchor.transform.FindChild("MainIconUI").gameObject, "Btn_Collection", root, "OpenCollectionDATA");
        GameObject window = collection.GO_Collect = Child(root, "Collect", false);
        foreach (string capa in new[] { "OFF", "DEF", "REC", "TIG", "WEA" })
        {
            GameObject tab = Button(Node(window, "Tabs"), "Btn_" + capa, root, "OnClickCapaBTN");
            tab.AddComponent<UISprite>();
            Label(tab, "Label");
        }
        collection.Btn_OFF = Node(window, "Tabs/Btn_OFF");
        collection.Btn_DEF = Node(window, "Tabs/Btn_DEF");
        collection.Btn_REC = Node(window, "Tabs/Btn_REC");
        collection.Btn_TIG = Node(window, "Tabs/Btn_TIG");
        collection.Btn_WEA = Node(window, "Tabs/Btn_WEA");
        At<UIScrollView>(window, "List");
        collection.CollectionChild = At<UIGrid>(window, "List/Grid").transform;
        collection.ColLine = Child(collection.CollectionChild.gameObject, "ColLine", false);
        collection.CollectCount = Label(window, "CollectCount");

        GameObject group = collection.Group_Col = Child(root, "Group_Col", false);
        for (int i = 1; i <= 4; i++)
        {
            GameObject pet = Button(group, "Col_" + i, root, "OnClickCollectInfoUI");
            pet.AddComponent<UISprite>();
            pet.AddComponent<CollectionIndex>();
            Sprites(pet, "Rank");
            Labels(pet, "NameBox/Name", "Level");
            Node(pet, "Max");
        }

        GameObject info = Node(window, "CollectionInfo");
        Sprites(info, "Capa", "Rank");
        Labels(info, "CapaTitle", "Name", "Level/Value");
        foreach (string slot in new[] { "PassiveSkill", "Skill1", "Skill2" })
        {
            GameObject icon = Node(info, "Skill/" + slot);
            icon.AddComponent<UISprite>();
            icon.AddComponent<BoxCollider>();
            icon.AddComponent<ChildIndex>();
        }
        GameObject values = Node(info, "Value");
        collection.atk_value = Label(values, "V_ATK");
        collection.hp_value = Label(values, "V_HP");
        collection.mp_value = Label(values, "V_MP");
        collection.dex_value = Label(values, "V_DEX");
        collection.agi_value = Label(values, "V_AGI");
        collection.def_value = Label(values, "V_DEF");
        collection.atkspeed_value = Label(values, "V_ATKSPEED");
        collection.cri_value = Label(values, "V_CRI");
        return window;
    }

    // the combo skill book on the collection's button: its count and the list of its rows
    static void SkillBook(GameObject anchor, GameObject collection)
    {
        GameObject root = Child(anchor, "SkillBook");
        ComboSkillBookManager book = Add<ComboSkillBookManager>(root);
        Button(collection, "Btn_SkillBook", root, "OnClickBookBtn");
        book.popup = Child(root, "Book", false);
        book.lbCount = Label(book.popup, "Count");
        book.ListPopulator = At<SkillBookListPopulator>(book.popup, "List");
        book.ListPopulator.table = At<UIGrid>(book.popup, "List/Grid").transform;
        // the row is a prefab, an asset outside the scene that the list copies
        Resources.RegisterPrefab("UI/SkillBookItem", SkillBookItem);
        book.ListPopulator.itemPrefab = ((GameObject)Resources.Load("UI/SkillBookItem")).transform;
    }

    // a row of the book: the combo's three pattern slots and its icon (shown once found), the mark of a
    // new one, its number and name, and the level-up button with the level, the gold and stones it
    // costs, and the cover that locks it
    static GameObject SkillBookItem()
    {
        GameObject row = Root("SkillBookItem");
        SkillBookItemBehavior item = row.AddComponent<SkillBookItemBehavior>();
        GameObject show = item.GroupShow = Child(row, "Show");
        item.GroupUnknown = Child(row, "Unknown");
        item.spCover0 = Child(show, "Cover0").AddComponent<UISprite>();
        item.spCover1 = Child(show, "Cover1").AddComponent<UISprite>();
        item.spCover2 = Child(show, "Cover2").AddComponent<UISprite>();
        item.lbSlot0 = Label(item.spCover0.gameObject, "Label");
        item.lbSlot1 = Label(item.spCover1.gameObject, "Label");
        item.lbSlot2 = Label(item.spCover2.gameObject, "Label");
        item.spCombo = Child(show, "Combo").AddComponent<UISprite>();
        item.spCombo.gameObject.AddComponent<ChildIndex>();
        item.spNew = Child(show, "New", false).AddComponent<UISprite>();
        item.lbNumber = Label(row, "Number");

        SkillBookItemLevelUpBtn button = item.btn = Button(row, "Btn_LevelUp", null, "OnClickLevelUp").AddComponent<SkillBookItemLevelUpBtn>();
        button.Cover = Child(button.gameObject, "Cover");
        button.lbLevel = Label(button.gameObject, "Level");
        button.btnLabel = Label(button.gameObject, "Label");
        button.info = Child(button.gameObject, "Info");
        button.lbMoney = Label(button.info, "Money");
        button.lbSkillStone = Label(button.info, "StoneCount");
        button.spSkillStone = Child(button.info, "Stone").AddComponent<UISprite>();
        button.skillSlot = item.spCombo.GetComponent<ChildIndex>();
        return row;
    }
}
