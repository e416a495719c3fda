using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using SimpleJSON;
using UnityEngine;
using Xunit;

// The lobby screens through the game's own code: the inventory's tabs, the formation slots the
// village level opens, a store purchase the billing service does not pay, and the quest reward a
// server answer reports.
public class ScreenTests
{
    public ScreenTests()
    {
        Host.Reset();
        // Static state from earlier tests is cleared. The fresh CompleteQuestData is why an
        // uncleared quest leaves QM_Index at 0.
        WorldData.isInit = false;
        EventQuest._CompleteQuestData = new CompleteQuestData();
    }

    /// <summary>
    /// Walks the path one name at a time and creates any missing child, so it never returns null
    /// and repeated calls return the same object.
    /// </summary>
    static GameObject Node(GameObject root, string path)
    {
        GameObject node = root;
        foreach (string name in path.Split('/'))
        {
            Transform child = node.transform.FindChild(name);
            if (child == null)
            {
                child = new GameObject(name).transform;
                child.parent = node.transform;
            }
            node = child.gameObject;
        }
        return node;
    }

    /// <summary>
    /// Adds T only when the node lacks it, so calling again for the same path gives back the same
    /// component.
    /// </summary>
    static T At<T>(GameObject root, string path) where T : Component
    {
        GameObject node = Node(root, path);
        return node.GetComponent<T>() ?? node.AddComponent<T>();
    }

    /// <summary>
    /// Builds the sprites and labels under the slot before the EventSlot itself is added.
    /// </summary>
    static EventSlot SlotAt(GameObject root, string path)
    {
        foreach (string sprite in new[] { "BackImg", "IconImg", "RoundImg", "RankImg" })
            At<UISprite>(root, path + "/" + sprite);
        At<UILabel>(root, path + "/CountLabel");
        At<UILabel>(root, path + "/StrengthenLabel");
        return At<EventSlot>(root, path);
    }

    /// <summary>
    /// Registering an index again replaces the earlier entry; the index is stored as a short.
    /// </summary>
    static ItemData Item(int index, int kind, int value)
    {
        ItemData item = new ItemData { index = (short)index, name = "item" + index, kind = kind, value = value, tipMsg = "0" };
        XMLSingleton.Instance.dic_ItemData[index] = item;
        return item;
    }

    // The item inventory window with its rows of six slots, built as its first frame leaves it.
    static FunctionInventory Inventory(int slots)
    {
        Singleton<WorldData>.Instance.m_atlasData.ATLAS_ETC = new GameObject("Atlas").AddComponent<UIAtlas>();
        Singleton<WorldData>.Instance.m_playerData.m_itemInvenData.SlotCount = slots;
        GameObject ui = new GameObject("Inventory");
        GameObject row = new GameObject("Row");
        row.SetActive(false);
        for (int i = 1; i <= 6; i++)
        {
            At<InvenItemData>(row, "OneInven_" + i);
            SlotAt(row, "OneInven_" + i + "/Slot");
        }
        foreach (string tab in new[] { "Btn_All", "Btn_Equip", "Btn_Normal" })
        {
            At<UISprite>(ui, "Screen/" + tab + "/Sprite");
            At<UILabel>(ui, "Screen/" + tab + "/Label");
        }
        At<UIScrollView>(ui, "List");
        FunctionInventory inventory = ui.AddComponent<FunctionInventory>();
        inventory.InventoryUI = Node(ui, "Screen");
        inventory.ItemInvenGrid = At<UIGrid>(ui, "List/Grid").gameObject;
        inventory.Extend_ItemInven = row;
        inventory.obj_ClickLine = Node(ui, "ClickLine");
        inventory.ItemToolUI = Node(ui, "Tool");
        inventory.SelectItemSellUI = Node(ui, "SellTool");
        inventory.ItemKindVersion = Node(ui, "Info");
        inventory.Inven_ListPopup = At<UIPopupList>(ui, "Popup/PopupList").transform.parent.gameObject;
        inventory.SellingCheck = new GameObject[0];
        foreach (string label in new[] { "ItemOptionInfo_1", "ItemOptionInfo_2", "ItemOptionInfo_3", "Value" })
            At<UILabel>(ui, "Info/" + label);
        At<UILabel>(ui, "Screen/ItemCheck/ItemNum");
        At<UILabel>(ui, "Tool/Name");
        Node(ui, "Tool/Btn_Strength");
        SlotAt(ui, "Tool/ItemInfo/Slot");
        // One short run lets the window's first frame fill the grid.
        Host.Run(0.1f);
        return inventory;
    }

    /// <summary>
    /// Slot counts from 1 within the first row, ItemSlot0; the value is the inventory data index,
    /// not the item index.
    /// </summary>
    static int ShownAt(FunctionInventory inventory, int slot)
    {
        return inventory.ItemInvenGrid.transform.FindChild("ItemSlot0/OneInven_" + slot).GetComponent<InvenItemData>().ItemIndex;
    }

    [Fact]
    public void TheMaterialTabListsUnequippedMaterialsHighestGradeFirst()
    {
        PlayerData player = Singleton<WorldData>.Instance.m_playerData;
        Item(5001, 5, 1);
        Item(5002, 7, 3);
        Item(5003, 5, 2);
        Item(3001, 3, 5);
        player.AddInvenItem(11, 5001);
        player.AddInvenItem(12, 5002);
        player.AddInvenItem(13, 5003);
        player.AddInvenItem(14, 3001);
        // The test sets up data 11 (kind 5, value 1), 12 (kind 7, value 3), 13 (kind 5, value 2,
        // equipped) and 14 (kind 3). The material tab shows 12, then 11: 13 is left out as
        // equipped and 14 by its kind.
        player.GetInvenItemByDataIndex(13).ItemPos = WORLD_DEFINE.ITEM_EQUIP_POS.CHARACTER;
        FunctionInventory inventory = Inventory(6);

        inventory.InventoryOfNormal();

        Assert.Equal(12, ShownAt(inventory, 1));
        Assert.Equal(11, ShownAt(inventory, 2));
        Assert.False(inventory.ItemInvenGrid.transform.FindChild("ItemSlot0/OneInven_3").gameObject.activeSelf);
        Assert.Equal("2 / 6", inventory.InventoryUI.transform.FindChild("ItemCheck/ItemNum").GetComponent<UILabel>().text);
        // The strengthen index is the first entry shown, 12.
        Assert.Equal(12, FunctionInventory.StrengthenIndex);
    }

    [Fact]
    public void MoreItemsThanSlotsShowOnlyAsManyAsTheSlotsHold()
    {
        for (int i = 1; i <= 3; i++)
        {
            Item(5000 + i, 5, i);
            Singleton<WorldData>.Instance.m_playerData.AddInvenItem(10 + i, 5000 + i);
        }
        // Three items with values 1 to 3 fill two slots: 13 and 12 are shown, 11 is dropped, and
        // the count reads 2 / 2.
        FunctionInventory inventory = Inventory(2);

        inventory.InventoryOfAll();

        Assert.Equal(13, ShownAt(inventory, 1));
        Assert.Equal(12, ShownAt(inventory, 2));
        Assert.Equal("2 / 2", inventory.InventoryUI.transform.FindChild("ItemCheck/ItemNum").GetComponent<UILabel>().text);
    }

    [Fact]
    public void TheVillageLevelOpensOneFormationSlotPerTwentyLevels()
    {
        // At level 45, three of the five equipment slots open and the last two stay covered.
        Singleton<WorldData>.Instance.m_playerData.VillageLevel = 45;
        // Items 5101 to 5107 are kind 8, one for each of the seven inventory slots.
        for (int type = 1; type <= 7; type++)
            Item(5100 + type, 8, 1);

        GameObject window = new GameObject("Formation");
        EventFormationUpgrade2 formation = window.AddComponent<EventFormationUpgrade2>();
        formation.circleAni = window.AddComponent<Animation>();
        formation.circle = new UISprite[0];
        formation.equipSlot = new FormationSlot[5];
        formation.invenSlot = new FormationSlot[7];
        for (int i = 0; i < 12; i++)
        {
            // Names use i itself, so the inventory slots are Inven5 to Inven11.
            string path = (i < 5 ? "Equip" : "Inven") + i;
            FormationSlot slot = At<FormationSlot>(window, path);
            slot.lbName = At<UILabel>(window, path + "/Name");
            slot.lbAmount = At<UILabel>(window, path + "/Amount");
            slot.spIcon = At<UISprite>(window, path + "/Icon");
            slot.spClickWaitEffect = At<UISprite>(window, path + "/Wait");
            slot.equipMark = Node(window, path + "/Equipped");
            slot.cover = Node(window, path + "/Cover");
            if (i < 5) formation.equipSlot[i] = slot; else formation.invenSlot[i - 5] = slot;
        }

        formation.initUI();

        for (int i = 0; i < 5; i++)
        {
            Assert.Equal(i < 3, formation.equipSlot[i].isOpened);
            Assert.Equal(i >= 3, formation.equipSlot[i].cover.activeSelf);
        }
        Assert.Equal("item5101:", formation.invenSlot[0].lbName.text);
    }

    [Fact]
    public void ADiamondBoughtWithMoneyTheStoreDidNotTakeIsNeverSentForCredit()
    {
        // Every endpoint answers 100: the payload endpoint with a payload, all others with an
        // empty list.
        using (LocalServer server = new LocalServer(endpoint => LocalServer.Answer(100, endpoint == netURL.MERCHANT_GETPAYLOAD ? "{\"payload\":\"p-1\"}" : "[]")))
        {
            NetworkConnect.baseUrl = server.BaseUrl;
            // The store loads its catalogue once per process; another test's store may have done so.
            typeof(EventStore).GetField("isShopDataLoad", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
            new GameObject("CoroutineTarget").AddComponent<CoroutineTarget>();
            GameObject shop = new GameObject("Shop");
            // Inactive while the buy event manager and its windows are attached, as in the other
            // store setup.
            shop.SetActive(false);
            BuyEventManager buyEvents = shop.AddComponent<BuyEventManager>();
            buyEvents.m_FirstBuyWindow = new GameObject("First").AddComponent<FirstBuyWindow>();
            buyEvents.m_MonthlyBuyWindow = new GameObject("Monthly").AddComponent<MonthlyBuyWindow>();
            shop.AddComponent<EventStore>().m_BuyEventManager = buyEvents;
            shop.SetActive(true);
            EventStore.tapType = WORLD_DEFINE.STORE_TYPE.DIAMOND;

            GameObject slot = new GameObject("ShopItem_1");
            foreach (string label in new[] { "Amount", "BG_Name/Label", "Price/Label" })
                At<UILabel>(slot, label);
            At<UISprite>(slot, "Icon");
            At<UISprite>(slot, "Price/Kind");
            At<UIButton>(slot, "Price");
            At<UIButtonMessage>(slot, "Price");
            Node(slot, "Btn_GaCha");
            Node(slot, "Free");
            slot.AddComponent<StoreCashItemSlot>().Init(new ShopInfoData { ShopGroup = 4, ItemIndex = 9031, amount = 100, productID = "diamond100" }, WORLD_DEFINE.STORE_TYPE.DIAMOND);
            Host.Run(0.1f);
            // The first request is the catalogue load for the slot.
            Assert.True(Host.RunUntil(() => server.Count == 1, 10f));

            Node(slot, "Price").SendMessage("OnClick");

            Assert.True(Host.RunUntil(() => server.Count == 2, 10f));
            // The extra second gives a receipt request time to show up. The check after it
            // requires exactly the catalogue load and the payload request.
            Host.Run(1f);
            Assert.Equal(new[] { netURL.MERCHANT_LOADITEM + " item_division=0", netURL.MERCHANT_GETPAYLOAD + " sku=diamond100" }, server.Requests);
        }
    }

    [Fact]
    public void AQuestClearedInTheAnswerBecomesTheRewardToShow()
    {
        EventQuest quest = new GameObject("Quest").AddComponent<EventQuest>();

        quest.RegisterCompleteQuest(JSONNode.Parse("{\"quest_info\":{\"isClear\":1,\"QM_Index\":12,\"QM_RewardKind\":8101,\"QM_RewardCount\":30}}"));

        Assert.Equal(12, EventQuest._CompleteQuestData.QM_Index);
        Assert.Equal(8101, EventQuest._CompleteQuestData.QM_RewardKind);
        Assert.Equal(30, EventQuest._CompleteQuestData.QM_RewardCount);
    }

    [Fact]
    public void OfManyQuestsInAnAnswerTheFirstClearedOneIsKeptAndUnclearedOnesAreNot()
    {
        EventQuest quest = new GameObject("Quest").AddComponent<EventQuest>();

        // With isClear 0 the quest is not recorded, so the index keeps the 0 the constructor reset
        // it to.
        quest.RegisterCompleteQuest(JSONNode.Parse("{\"quest_info\":{\"isClear\":0,\"QM_Index\":3}}"));
        Assert.Equal(0, EventQuest._CompleteQuestData.QM_Index);

        // Index 5 is not cleared, 7 is the first cleared entry and is kept, and the cleared 9
        // after it does not replace it.
        quest.RegisterCompleteQuest(JSONNode.Parse("{\"quest_info\":[{\"isClear\":0,\"QM_Index\":5},{\"isClear\":1,\"QM_Index\":7,\"QM_RewardKind\":9013,\"QM_RewardCount\":2},{\"isClear\":1,\"QM_Index\":9}]}"), false);
        Assert.Equal(7, EventQuest._CompleteQuestData.QM_Index);
        Assert.Equal(9013, EventQuest._CompleteQuestData.QM_RewardKind);
    }
}
