// The inventory's item making and its slot extension, as the village's scene file would hold them:
// the make window on its inventory button, with its kind tabs, the recipe list its rows fill, the
// chosen recipe's result, its three materials each with the list of held items its rows fill, the
// make button with its cost and the recipe the result goes into; the extension's button beside the
// inventory's count and the buttons of the popup UIManager keeps, which buy the slots or close it.
using UnityEngine;

public static partial class Scenes
{
    static void ItemMake(GameObject anchor)
    {
        GameObject root = anchor.transform.FindChild("Inventory").gameObject;
        FunctionInventory inventory = root.GetComponent<FunctionInventory>();
        UIManager ui = anchor.transform.FindChild("UIManager").GetComponent<UIManager>();

        // the window and the tabs that list the recipes of a kind, the weapons' when it opens
        Button(inventory.InventoryUI, "Btn_ItemMake", root, "OnItemMake");
        GameObject window = inventory.ItemMakeUI;
        EventMakeItem make = Add<EventMakeItem>(window);
        UIEventLabel tabs = Add<UIEventLabel>(Child(window, "BG_POPUP"));
        foreach (string tab in new[] { "Btn_Weapon", "Btn_Armor", "Btn_Gem" })
        {
            Button(tabs.gameObject, tab, tabs.gameObject, "MakeFilter").AddComponent<UISprite>();
            Labels(tabs.gameObject, tab + "/Label");
        }
        tabs.Default_Obj = tabs.transform.FindChild("Btn_Weapon").gameObject;

        // the recipe list and its row: the result's name and slot, a tap choosing the recipe
        make.MakeScrollView = At<UIScrollView>(window, "MakeList");
        At<UIGrid>(window, "MakeList/UIGrid");
        GameObject recipe = make.Prefab_MakeItem = Button(window, "MakeItem", null, "OnClickMakeItemList", false);
        recipe.AddComponent<MakeIndexData>();
        recipe.AddComponent<UIToggle>();
        Labels(recipe, "Name");
        Slot(recipe, "ItemInfo/Slot");

        // the chosen recipe's result with its options
        make.CompleteObj = Child(window, "Complete");
        Slot(make.CompleteObj, "ItemInfo/Slot");
        make.CompleteName = Label(make.CompleteObj, "Name");
        make.Text_Option1 = Label(make.CompleteObj, "Option1");
        make.Text_Option2 = Label(make.CompleteObj, "Option2");
        make.Text_Option3 = Label(make.CompleteObj, "Option3");

        // the three materials: the item each needs and the held ones to choose from, a tap marking one
        GameObject[] icons = new GameObject[3];
        for (int i = 1; i <= 3; i++)
        {
            GameObject icon = icons[i - 1] = Child(window, "RecipeIcon" + i);
            icon.AddComponent<ChildIndex>();
            Slot(icon, "Slot");
            At<UIScrollView>(icon, "Material_Scroll" + i);
            At<UIGrid>(icon, "Material_Scroll" + i + "/Grid");
        }
        make.RecipeIcon1 = icons[0];
        make.RecipeIcon2 = icons[1];
        make.RecipeIcon3 = icons[2];
        GameObject material = make.DefaultMaterial = Button(window, "Material", null, "SetMaterialData", false);
        material.AddComponent<UIToggle>();
        material.AddComponent<MakeItemMaterialInfo>();
        Slot(material, "Slot");
        Sprites(material, "Sprite");

        // the make button with the recipe's cost, and the recipe the result goes into
        make.Btn_Make = Button(window, "Btn_Make", window, "OnClickMakeItemStart");
        Labels(make.Btn_Make, "NeedGold");
        make.AbleNextMake = Child(window, "NextMake");
        Slot(make.AbleNextMake, "BeforeItem/Slot");
        Slot(make.AbleNextMake, "AfterItem/Slot");

        // five more item slots: the button beside the count, the popup's buy and close
        Button(Node(inventory.InventoryUI, "ItemCheck"), "Btn_Extend", root, "RequestSlotExtend");
        Button(ui.UI_ExtendSlot, "Btn_OK", ui.gameObject, "ExtendSlotAPi");
        Button(ui.UI_ExtendSlot, "Btn_Cancel", ui.gameObject, "ExtendSlotPopupExit");
    }
}
