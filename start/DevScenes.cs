// The developer tools' scenes, as the game's test scenes would hold them (the start opens one by
// its name: `./run.sh TestScene`), and the cheat panel that a developer build's village holds.
using UnityEngine;

public static partial class Scenes
{
    static void RegisterDevTools()
    {
        Host.RegisterScene("TestScene", TestScene);
        Host.RegisterScene("TestAccount", TestAccount);
        Host.RegisterScene("ItemSend", () => Add<ItemSend>(Root("ItemSend")).gameObject.SetActive(true));
    }

    // the billing test: its OnGUI buttons, and the message box its answers show in
    static void TestScene()
    {
        Popups();
        Add<TestScene>(Root("TestScene")).gameObject.SetActive(true);
    }

    // the test account's login with the calls it repeats (dungeon and alliance war ends), the API
    // repeat module's buttons and counts, and the tooltips that ToolManager fills from the server;
    // these need the session that only this login makes
    static void TestAccount()
    {
        Popups();
        GameObject root = Root("TestAccount");
        TestAccountManager manager = Add<TestAccountManager>(root);
        manager.In_LoginID = Field(root, "InputID");
        manager.In_LoginPwd = Field(root, "InputPassword");
        manager.btnLogin = Button(root, "BtnLogin", root, "StartLogin");
        manager.btnDunOutCall = Button(root, "BtnDunOutCall", root, "dunoutCall");
        manager.btnGroupOutCall = Button(root, "BtnGroupOutCall", root, "groupOutCall");
        manager.label_state = Label(root, "State");
        // the first alliance war area, whose number the dungeon end also takes
        manager.DUNGEON_INDEX = 101;

        APITestModule module = Add<APITestModule>(Child(root, "APITest"));
        foreach (string call in new[] { "DeckInfo", "GetMyInfoAPI", "GetMyPetInfoAPI" })
            for (int i = 1; i <= 5; i++) Button(module.gameObject, call + "_" + i, module.gameObject, call + "_" + i);
        module.DeckInfoLabel = Label(module.gameObject, "DeckInfoCount");
        module.GetMyInfoLabel = Label(module.gameObject, "GetMyInfoCount");
        module.ShowMyPetInfoLabel = Label(module.gameObject, "ShowMyPetInfoCount");

        Global global = Add<Global>(Child(root, "Global"));
        global.ToolTipBox = Child(global.gameObject, "ToolTipBox", false);
        Label(global.ToolTipBox, "Text");
        Child(global.ToolTipBox, "Sprite").AddComponent<UISprite>();
        GameObject tools = Child(root, "Tools");
        Add<ToolManager>(tools);
        Button(tools, "Item", tools, "ItemToolUI").AddComponent<Cre_ItemData>()._ItemIndex = 1001;
        Button(tools, "RewardItem", tools, "RewardItemToolUI").AddComponent<ChildIndex>().index = 2001;
        Button(tools, "Skill", tools, "SkillToolUI").AddComponent<ChildIndex>().index = 1001;
        root.SetActive(true);
    }

    // the cheat panel: its button on the main screen, the grant buttons (an item and amount each,
    // the runes and the scrolls) and the item insert by typed index and amount
    static void Cheat(GameObject anchor, GameObject main)
    {
        GameObject root = Child(anchor, "Cheat");
        cheatkey cheat = Add<cheatkey>(root);
        Button(main, "Btn_Cheat", root, "ShowCheat");
        GameObject panel = cheat.Obj_Cheat = Child(root, "Panel", false);
        Button(panel, "Btn_Exit", root, "ExitCheat");
        foreach (int[] grant in new[] { new[] { 1001, 1 }, new[] { 2001, 1 }, new[] { 5001, 99 }, new[] { 5201, 99 } })
        {
            cheatdata data = Button(panel, "Btn_" + grant[0], root, "OnCheat").AddComponent<cheatdata>();
            data.cheatindex = grant[0];
            data.cheatcount = grant[1];
        }
        Button(panel, "Btn_Rune", root, "OnCheat_Rune");
        Button(panel, "Btn_Scroll", root, "OnCheat_Scroll");

        InsertItem insert = Add<InsertItem>(Child(panel, "InsertItem"));
        UIInput index = Field(insert.gameObject, "ItemIndex");
        insert.xmlLabel = index.label = Label(index.gameObject, "Label");
        UIInput amount = Field(insert.gameObject, "Amount");
        insert.amountLabel = amount.label = Label(amount.gameObject, "Label");
        Button(insert.gameObject, "Btn_Insert", insert.gameObject, "INSERTIMTEAPI");
    }
}
