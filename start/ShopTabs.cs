// The shop's parts that its tabs and draws find besides the window the village scene builds: the
// views of ten pets and of ten items drawn at once, with their cards and buttons, the effect a card
// opens with, and the offers of the first-buy and monthly windows (none here).
using UnityEngine;

public static partial class Scenes
{
    static void ShopTabs(GameObject anchor)
    {
        GameObject button = anchor.transform.FindChild("MainIconUI/Btn_Shop").gameObject;
        EventStore store = button.GetComponent<EventStore>();
        store.EFF_CardOpen = Child(anchor, "EFF_CardOpen", false);

        // ten pets: each card's cover, icon, rank and name; the button that opens them all, which the
        // code turns into the one that draws again (ReOpen) once they are open, and the one that closes
        GameObject pets = store.UI_TenCreatureView;
        pets.AddComponent<Animation>();
        for (int i = 1; i <= 10; i++)
        {
            GameObject card = Button(pets, "GetPet_" + i, button, "SingleOpen");
            Child(card, "Blind", false);
            Sprites(card, "Icon", "Rank");
            Labels(card, "NameBox/Name");
        }
        store.Btn_Basic = Button(pets, "Btn_Basic", button, "MultiOpen");
        store.Btn_RePurchase = Button(pets, "ReOpen", button, "RePurchase", false);
        Button(pets, "Btn_Ok", button, "TengachaOK");

        // ten items: each card's cover, slot and name, and the button that opens them, then closes
        GameObject items = store.GachaList;
        items.AddComponent<Animation>();
        for (int i = 1; i <= 10; i++)
        {
            GameObject card = Button(Node(items, "View"), "Item_" + i, button, "SingleItemOpen");
            Child(card, "Blind_Item", false);
            Slot(card, "ItemInfo/Slot");
            Labels(card, "NameBox/Name");
        }
        Button(items, "Btn_Ok", button, "ItemMultiOpen");

        store.m_BuyEventManager.m_FirstBuyWindow.m_SkuData = new SkuData[0];
        store.m_BuyEventManager.m_MonthlyBuyWindow.m_SkuData = new SkuData[0];
    }
}
