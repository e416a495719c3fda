// The pet inventory's strengthen, evolution and transcend, as the village's scene file would hold
// them: the detail buttons that open them for the pet shown and the back button's text they set; the
// strengthen window, which is the "window" of the action that fills it for a strengthen or an
// evolution, with the pet and the chosen material, the chance, the price, the button whose message
// the code sets and the list of the materials its rows of five fill; the places the direction window
// stands the pets' models at, the result window's close; the transcend window's stats before and
// after and its button, the place of its model and its result window's close.
using UnityEngine;

public static partial class Scenes
{
    static void PetStrengthen(GameObject anchor)
    {
        UIManager ui = anchor.transform.FindChild("UIManager").GetComponent<UIManager>();
        GameObject detail = anchor.transform.FindChild("PetInven/CreInvenUI/TeamManager/DetailInfoBtn").gameObject;

        // the action finds its window as its child "window", which the material list's code reaches
        // as UIManager's strengthen view
        GameObject action = anchor.transform.FindChild("EventCreatureAction").gameObject;
        Add<EventCreatureAction>(action);
        GameObject window = ui.UI_CreStrengthenView;
        Message(Node(detail, "Btn_Strengthen"), action, "onShow");
        Message(Node(detail, "Btn_Evolution"), action, "onCombineShow");
        // the back button's text, which the window names
        Labels(anchor, "Background/BackUI/Btn_Back/Label");

        // the pet and the chosen material: icon, rank, level, name and strength; the chance, the
        // price and the tip
        foreach (string icon in new[] { "MainIcon", "SubIcon" })
        {
            Sprites(window, "BG_Strengthen/" + icon, "BG_Strengthen/" + icon + "/Rank");
            Labels(window, "BG_Strengthen/" + icon + "/Level", "BG_Strengthen/" + icon + "/NameBox/Name", "BG_Strengthen/" + icon + "/Str");
        }
        Labels(window, "BG_Strengthen/MainIcon/Label", "BG_Strengthen/TIP_Msg", "StrengthenProb/StrengthenProbValue", "NeedGold/NeedGoldValue");

        // the materials: a grid filled in rows of five slots, each tap choosing its pet; the button
        // (strengthen or evolve, as the code names its message) goes to the list
        GameObject list = At<UIScrollView>(window, "List").gameObject;
        GameObject grid = At<UIGrid>(list, "Grid").gameObject;
        ConditionCreature materials = Add<ConditionCreature>(grid);
        materials.Line = Child(list, "ClickLine", false);
        GameObject row = materials.Extend_CreItem = Child(window, "CreatureRow", false);
        for (int i = 1; i <= 5; i++)
        {
            GameObject slot = Button(row, "Creature_" + i, grid, "ClickSlot");
            slot.AddComponent<InvenItemData>();
            Sprites(slot, "Icon", "Rank");
            Labels(slot, "Level", "Str", "NameBox/Name");
        }
        GameObject button = Button(window, "Btn_Strengthen", grid, null);
        Labels(button, "Label");
        Sprites(button, "Sprite");

        // the direction's places for the two pets (where the code puts them back after an
        // evolution's slide) and for the result; the result window's close
        GameObject direction = ui.UI_CreDirectionWindow.gameObject;
        Child(direction, "MaterialModel_1").transform.localPosition = new Vector3(-40f, -28f, 400f);
        Child(direction, "MaterialModel_2").transform.localPosition = new Vector3(40f, -28f, 400f);
        Child(direction, "ResultModel");
        Message(ui.UI_CreResultWindow.transform.FindChild("Btn_OK").gameObject, ui.UI_CreResultWindow.gameObject, "CloseWindow");

        // the transcend window, closed until it shows a pet: the stats before and after and the
        // button that asks; the place of the model and the result window's close
        GameObject trencend = anchor.transform.FindChild("EventTrencend").gameObject;
        Message(Node(detail, "Btn_Over"), trencend, "onShow");
        GameObject over = trencend.transform.FindChild("window").gameObject;
        foreach (string stat in new[] { "V_MinATK", "V_MaxATK", "V_HP", "V_MP", "V_Def", "V_Acc", "V_Agi", "V_Cri" })
            Labels(over, "BeforeStatus/" + stat, "AfterStatus/" + stat);
        Button(over, "Btn_Trencend", trencend, "onMsgBoxShow");
        ui.Obj_Trencend_Model = Child(anchor, "Trencend_Model");
        Message(ui.UI_CreTrecendWindow.transform.FindChild("Btn_OK").gameObject, ui.UI_CreTrecendWindow.gameObject, "CloseWindow");
    }
}
