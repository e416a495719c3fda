// The pet inventory's sale and division, as the village's scene file would hold them: the detail
// buttons that start a sale (taps on the roster then pick up to six pets) and divide the pet shown;
// the sell panel's six places of the picked pets, the six marks it moves onto them, its total and
// count, and its sell button, which asks with the inventory's confirmation; UIManager's pet sell
// window, which the division fills with the pet and points its button at; and the division's result
// with the item it gave.
using UnityEngine;

public static partial class Scenes
{
    static void PetSell(GameObject anchor)
    {
        EventPetInven inven = anchor.transform.FindChild("PetInven").GetComponent<EventPetInven>();
        UIManager ui = anchor.transform.FindChild("UIManager").GetComponent<UIManager>();
        UpdateCreatureInven roster = inven.Menu_TeamManager.transform.FindChild("Deck").GetComponent<UpdateDeckModel>().m_UpdateCreatureInven;
        GameObject grid = roster.gameObject;

        // the detail buttons of a pet: start a sale, divide it
        Message(inven.DetailUI.transform.FindChild("Btn_Sell").gameObject, grid, "OnClickSellBtn");
        Message(inven.DetailUI.transform.FindChild("Btn_Disassemble").gameObject, grid, "OnDividRequest");

        // the sell panel: a place for each picked pet (icon, rank, name), the marks, the total and
        // count, and the button that asks to sell them
        GameObject panel = roster.SelectCreSellUI;
        Labels(panel, "SellPrice/value", "SellPrice/count");
        roster.SellingObj = new GameObject[6];
        roster.SellingCheck = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            roster.SellingObj[i] = Child(panel, "SellCreature_" + (i + 1));
            Sprites(roster.SellingObj[i], "IC_Sell", "Rank");
            Labels(roster.SellingObj[i], "BG_Name/value");
            roster.SellingCheck[i] = Child(panel, "SellingCheck", false);
            roster.SellingCheck[i].AddComponent<SellingData>();
        }
        Button(panel, "Btn_Sell", grid, "RequestBatchCreSell");

        // the pet sell window the division fills: its title, the pet's icon, rank, name and level,
        // the text, the price, and the button whose message the code names
        GameObject sell = ui.UI_CreSellView;
        Button(sell, "Btn_Sell", grid, null);
        Labels(sell, "bg_title/Title", "Btn_Sell/Label", "SellingCheck", "Name", "Level", "SellPrice");
        Sprites(sell, "Icon", "Icon/Rank");
        Node(sell, "IC_Gold");

        // the division's result: the item it gave and its name with the amount
        Slot(ui.UI_DividView, "ItemInfo/Slot");
        Labels(ui.UI_DividView, "Name");
    }
}
