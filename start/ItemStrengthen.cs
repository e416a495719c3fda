// The inventory's strengthen and value upgrade (evolution), as the village's scene file would hold
// them: the strengthen window with the item, the chosen material and the list of materials its
// rows fill, the upgrade's check window, the effects both play and the strengthen's result window.
using UnityEngine;

public static partial class Scenes
{
    static void ItemStrengthen(GameObject anchor)
    {
        GameObject root = anchor.transform.FindChild("Inventory").gameObject;
        FunctionInventory inventory = root.GetComponent<FunctionInventory>();
        UIManager ui = anchor.transform.FindChild("UIManager").GetComponent<UIManager>();

        // the window: the item with its level and gauge, the chosen material, the button whose
        // message the code sets (strengthen or upgrade) with its title and cost, the sort's label
        GameObject window = inventory.ItemStrengthenUI;
        Slot(window, "Str_Item/ItemInfo/Slot");
        Labels(window, "Str_Item/Name", "Str_Item/StrLabel/Value", "Str_Item/Value", "Str_Item/Slider/Label");
        At<UISlider>(window, "Str_Item/Slider");
        Slot(window, "Str_Material/ItemInfo/Slot");
        Labels(window, "Str_Material/Name", "Str_Material/Value");
        Labels(Button(window, "Btn_Str", root, null), "Label", "Title");
        Labels(window, "ListPopup/PopupList/ListLabel");

        // the materials: a grid filled in rows of six slots, each tap picking its item
        GameObject list = Child(window, "MaterialList");
        SetItemStrengthenMaterial materials = Add<SetItemStrengthenMaterial>(At<UIGrid>(list, "Grid").gameObject);
        materials.C_Line = Child(list, "ClickLine", false);
        materials.ItemNum = Label(Node(window, "ItemCheck"), "ItemNum");
        GameObject row = materials.Extend_StrengthenItem = Child(window, "MaterialRow", false);
        for (int i = 1; i <= 6; i++)
        {
            Button(row, "OneInven_" + i, root, "SetMaterialItem").AddComponent<InvenItemData>();
            Slot(row, "OneInven_" + i + "/Slot");
        }

        // the upgrade's check: the item, its price and the buttons that go on or close
        GameObject check = inventory.ItemValueCheckUI = Child(root, "ItemValueCheck", false);
        Slot(check, "ItemInfo/Slot");
        Labels(check, "GoldValue");
        Button(check, "Btn_OK", root, "ItemEvolutionGo");
        Button(check, "Btn_Cancel", root, "ItemEvolutionExit");

        // the effects, blank art; the success text's prefab holds the label the code writes
        Resources.RegisterPrefab("Effects/Robby/Effect_SucText", () =>
        {
            GameObject text = Root("Effect_SucText");
            Label(text, "Text_Success");
            return text;
        });
        inventory.Effect_Ing = Resources.Load("Effects/Robby/Effect_Ing") as GameObject;
        inventory.Effect_Suc = Resources.Load("Effects/Robby/Effect_Suc") as GameObject;
        inventory.Effect_SucText = Resources.Load("Effects/Robby/Effect_SucText") as GameObject;
        ui.ItemEvolutionDirct = Child(ui.gameObject, "ItemEvolutionDirct", false);

        // the strengthen's result: the new name and options, and its close
        GameObject result = ui.UI_ItemStrengthenResult;
        Labels(result, "name", "option_1", "option_2", "option_3");
        Button(result, "Btn_OK", root, "ItemStrengthenPopupExit");
    }
}
