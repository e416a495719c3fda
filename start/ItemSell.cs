// The inventory's filters and its selling, as the village scene file would hold them: the tabs, the
// equipment kind and sort order popups, the tool panel's sell button with the sell popup UIManager
// keeps, and the batch sell panel with its six slots, the six check marks it moves onto the picked
// items and the popup that confirms the sale.
using SmartLocalization;
using UnityEngine;

public static partial class Scenes
{
    static void ItemSell(GameObject anchor)
    {
        GameObject root = anchor.transform.FindChild("Inventory").gameObject;
        FunctionInventory inventory = root.GetComponent<FunctionInventory>();
        GameObject window = inventory.InventoryUI;

        // the tabs, the kinds of equipment in the order ItemInvenOfSort reads them (all, weapon,
        // armor, gem) and the order ReverseOfSort reads (highest grade first, lowest first)
        Message(Node(window, "Btn_All"), root, "InventoryOfAll");
        Message(Node(window, "Btn_Equip"), root, "InventoryOfEquip");
        Message(Node(window, "Btn_Normal"), root, "InventoryOfNormal");
        UIPopupList kinds = inventory.Inven_ListPopup.transform.FindChild("PopupList").GetComponent<UIPopupList>();
        foreach (string code in new[] { "code.50", "code.51", "code.52", "code.53" })
            kinds.items.Add(LanguageManager.Instance.GetTextValue(code));
        kinds.onChange.Add(new EventDelegate(inventory, "ItemInvenOfSort"));
        UIPopupList order = At<UIPopupList>(window, "SortList");
        order.items.Add("High grade");
        order.items.Add("Low grade");
        order.onChange.Add(new EventDelegate(inventory, "ReverseOfSort"));

        // one item sold: the tool panel's button and the popup with the item, its price and, for an
        // item held in a number, the amount to sell
        Button(inventory.ItemToolUI, "Btn_Sell", root, "OnItemSell");
        GameObject popup = anchor.transform.FindChild("UIManager/ItemSell").gameObject;
        Slot(popup, "ItemInfo/Slot");
        Labels(popup, "Name", "SellPrice", "BG_Muti/BG_Amount/Amount");
        Node(popup, "BG_Solo");
        Button(Node(popup, "BG_Muti/BG_Amount"), "Btn_Minus", root, "DecreaseSellItem");
        Button(Node(popup, "BG_Muti/BG_Amount"), "Btn_Plus", root, "IncreaseSellItem");
        Button(Node(popup, "BG_Muti"), "Btn_Min", root, "DecreaseSellItemAll");
        Button(Node(popup, "BG_Muti"), "Btn_Max", root, "IncreaseSellItemAll");
        Button(popup, "Btn_Sell", root, "ItemSelling");

        // the batch sale: its tab, the panel's total and count, the six slots of the picked items,
        // the check marks, and the confirmation whose sell button the code points at its sale
        Message(Node(window, "Btn_BatchSell"), root, "BatchSell");
        GameObject panel = inventory.SelectItemSellUI;
        Labels(panel, "TotalPrice/value", "TotalPrice/count");
        inventory.SellingObj = new GameObject[6];
        inventory.SellingCheck = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            inventory.SellingObj[i] = Child(panel, "SellItem_" + (i + 1));
            Slot(inventory.SellingObj[i], "Slot");
            inventory.SellingCheck[i] = Child(panel, "SellingCheck", false);
            inventory.SellingCheck[i].AddComponent<SellingData>();
        }
        Button(panel, "Btn_Sell", root, "RequestItemSell");
        Button(panel, "Btn_Cancel", root, "BatchSellCancel");
        inventory.RequestSellItemUI = Child(root, "RequestSell", false);
        Labels(inventory.RequestSellItemUI, "BG3/value");
        Button(inventory.RequestSellItemUI, "Btn_Sell", null, null);
        Button(inventory.RequestSellItemUI, "Btn_Cancel", root, "RequestItemSellCancel");
    }
}
