// The village's system screens, as the village scene file would hold them: the options window on
// the main screen's settings button (its three pages with the switches, the help topics and links,
// the account page; the language and server popups), the guide with its tabs and pages, the quit
// question the back key and the rest mode ask, and the rest mode's buttons; and the options window
// and pause popup of a PVP fight.
using SmartLocalization;
using UnityEngine;

public static partial class Scenes
{
    static void OptionWindows(GameObject anchor)
    {
        GameObject main = anchor.transform.FindChild("MainIconUI").gameObject;
        OptionManager options = Options(anchor);
        GameObject button = Button(main, "Btn_Setting", null, "OnSettingOpen");
        Add<EventSetting>(button).PanelSetting = options.panel;
        // closing the options saves them and brings back the deck's model the opening hid
        UIButtonMessage exit = options.panel.transform.FindChild("Btn_Close").gameObject.AddComponent<UIButtonMessage>();
        exit.target = button;
        exit.functionName = "OnSettingExit";

        // the guide from its button, the stat gauge and the feather shop: three tabs and their pages
        UIManager ui = anchor.transform.FindChild("UIManager").GetComponent<UIManager>();
        GameObject go = Child(anchor, "Guide");
        GuideManager guide = ui.UI_GameGuide = Add<GuideManager>(go);
        guide.Btn_Guide = Button(main, "Btn_Guide", go, "showGuide");
        guide.ui_Guide = Child(go, "Window", false);
        guide.GuideTitle = Label(guide.ui_Guide, "Title");
        UIScrollView list = At<UIScrollView>(guide.ui_Guide, "list_panel");
        list.verticalScrollBar = At<UIScrollBar>(guide.ui_Guide, "list_panelBar");
        GameObject grid = At<UIGrid>(list.gameObject, "Grid").gameObject;
        string[][] guides =
        {
            new[] { "01", "Village", "Clear dungeons to raise your village level; each level opens more of the village." },
            new[] { "02", "Stat Gauge", "Stat scrolls fill a stat's gauge; a full gauge raises that stat for every class." },
            new[] { "14", "Feather Shop", "Feathers buy pets, items, gold and soul stones in the feather shop." },
        };
        guide.GuideInfo = new GameObject[guides.Length];
        for (int i = 0; i < guides.Length; i++)
        {
            GameObject tab = Child(grid, "Btn_" + guides[i][0]);
            tab.AddComponent<UIToggle>().group = 2;
            tab.AddComponent<GuideIndex>().Index = i;
            Label(tab, "Label", guides[i][1]);
            Message(tab, go, "OnClick_ToggleBTN");
            guide.GuideInfo[i] = Child(guide.ui_Guide, "Info_" + guides[i][0], false);
            Label(guide.GuideInfo[i], "Text", guides[i][2]);
        }
        Button(ui.UI_StatGuageWindow.gameObject, "Btn_Guide", ui.UI_StatGuageWindow.gameObject, "OnClickStatguageGuide");
        Button(ui.UI_FeatherShop.gameObject, "Btn_Guide", ui.UI_FeatherShop.gameObject, "OnClickFeatherShopGuide");

        // the quit question, which the back key on the bare village and the rest mode's exit show
        EventRelax relax = anchor.transform.FindChild("Relax").GetComponent<EventRelax>();
        GameObject quit = Child(anchor, "AppQuit");
        Add<EventAppQuit>(quit).UI_AppQuit = relax.AppExit;
        Button(relax.AppExit, "Btn_Quit", quit, "OnClickQuit");
        Button(relax.AppExit, "Btn_Cancel", quit, "OnClickCancel");
        // the back key asks the shop whether its daily cash box is open
        EventStore store = main.transform.FindChild("Btn_Shop").GetComponent<EventStore>();
        store.DailyCashMsgBox = store.DailyCashMsgBox ?? Child(store.SHOP, "DailyCashMsgBox", false);

        // the rest mode: its button, the choice of mode with the rest table and the rest draw, and
        // the resting screen's way back and exit
        Button(main, "Btn_Relax", relax.gameObject, "OnClickRelaxBtn");
        Button(relax.select_RelaxMode, "Btn_Relax", relax.gameObject, "OnSelectRelaxMode");
        Button(relax.select_RelaxMode, "Btn_Percentage", relax.gameObject, "ShowRelaxPercentageTable");
        Button(relax.select_RelaxMode, "Btn_GaCha", relax.gameObject, "OnRelaxGaCha");
        Button(relax.select_RelaxMode, "Btn_Close", relax.gameObject, "Close");
        Button(relax.percentage_relax, "Btn_Close", relax.gameObject, "ShowRelaxPercentageTable");
        Button(relax.obj_RelaxMode, "Btn_Village", relax.gameObject, "OnSelectVillageMode");
        Button(relax.obj_RelaxMode, "Btn_Exit", relax.gameObject, "RequestAppExit");
    }

    // the options window under parent: the panel with its three page tabs, the switches of the
    // first page, the help topics and links of the second, the referral count, log out and leaving
    // the game of the third (shown in the village only), the version and server, the language and
    // server popups; the help view (AdviceSystem) with its eight topics and pages
    static OptionManager Options(GameObject parent)
    {
        GameObject go = Child(parent, "Option");
        OptionManager options = Add<OptionManager>(go);
        GameObject panel = options.panel = Child(go, "Panel", false);
        string[] pages = { "OnClickPage0", "OnClickPage1", "OnClickPage2" };
        GameObject[] tabs = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            tabs[i] = Child(Node(panel, "Tabs"), "Btn_Tab" + i);
            tabs[i].AddComponent<UIToggle>().group = 1;
            Message(tabs[i], go, pages[i]);
        }
        tabs[0].GetComponent<UIToggle>().value = true;
        options.btnTab0 = tabs[0];
        options.btnTab1 = tabs[1];
        options.btnTab2 = tabs[2];
        options.tab0 = Child(panel, "Tab0", false);
        options.tab1 = Child(panel, "Tab1", false);
        options.tab2 = Child(panel, "Tab2", false);

        options.Frame = Switch(options.tab0, "Frame", go, "OnChangeLimitFrame");
        options.Effect = Switch(options.tab0, "Effect", go, "OnChangeShowEffect");
        options.BattleMessage = Switch(options.tab0, "BattleMessage", go, "OnChangeShowBattleMessage");
        options.Bgm = Switch(options.tab0, "Bgm", go, "OnChangeOnBGM");
        options.Sound = Switch(options.tab0, "Sound", go, "OnChangeOnSoundEffect");
        options.PushMessage = Switch(options.tab0, "Push", go, "OnChangeAllowPush");
        options.EnableRecommendComboList = Switch(options.tab0, "ComboList", go, "OnChangeRecommendComboList");

        Help(options.tab1);
        Button(options.tab1, "Btn_Notice", go, "OnClickNotice");
        Button(options.tab1, "Btn_Cafe", go, "OnClickCafe");
        Button(options.tab1, "Btn_GameGuide", go, "OnClickGameGuide");
        Button(options.tab1, "Btn_Policy", go, "OnClickpolicy");
        Button(options.tab1, "Btn_Development", go, "OnClickDevelopmentBtn");

        Label(Node(options.tab2, "Count/IC"), "Count_Label");
        options.BG_FriendRecommend = Child(options.tab2, "BG_FriendRecommend", false);
        options.input_recommendFriend = Field(options.BG_FriendRecommend, "Input");
        // log out forgets the account on the device, then clears the saved login
        GameObject logout = Button(options.tab2, "Btn_Logout", go, "OnClickLogout");
        UIButtonMessage clear = logout.AddComponent<UIButtonMessage>();
        clear.target = go;
        clear.functionName = "clearLoginInfo";
        options.hideObjectList = new[] { logout, Button(options.tab2, "Btn_AccountQuit", go, "OnClickAccountQuitBtn") };

        options.lbVersion = Label(panel, "Version");
        options.lbServer = Label(panel, "Server");
        options.btnChangeServer = Button(panel, "Btn_ChangeServer", go, "OnClickChangeServer");
        options.Btn_Language = Button(panel, "Btn_Language", go, "OnClickChangeLocale");
        Button(panel, "Btn_Close", go, "OnExit");

        options.LocalePopup = Child(panel, "LocalePopup", false);
        Button(options.LocalePopup, "Btn_English", go, "onClickEn");
        Button(options.LocalePopup, "Btn_Korean", go, "onClickKo");
        Button(options.LocalePopup, "Btn_Close", go, "CloseSelectLocalePopup");
        options.ServerPopup = Child(panel, "ServerPopup", false);
        // in the order of the game's servers: Master, Challenger
        Choice(options.ServerPopup, "Btn_Server1", go, "OnClickServerBtn", "1");
        Choice(options.ServerPopup, "Btn_Server2", go, "OnClickServerBtn", "2");
        Button(options.ServerPopup, "Btn_Close", go, "CloseServerPopup");
        return options;
    }

    // a switch of the options: its toggle, and the change it sends when tapped
    static UIToggle Switch(GameObject page, string name, GameObject options, string change)
    {
        GameObject go = Child(page, name);
        UIToggle toggle = go.AddComponent<UIToggle>();
        Message(go, options, change);
        return toggle;
    }

    // the help topics: a button each (highlighted when chosen) and the view with the chosen page
    static void Help(GameObject page)
    {
        GameObject go = Child(page, "Help");
        AdviceSystem help = Add<AdviceSystem>(go);
        help.Btn_Group = Child(go, "Btn_Group");
        help.HELPSYSYTEM = Child(go, "View", false);
        help.TilteText = Label(help.HELPSYSYTEM, "Title");
        // each topic's page and the text its button shows (the key of the title the view shows)
        string[][] topics =
        {
            new[] { "Help_CreStrengthen", "Txt_Cre_Enhance", "A pet grows stronger by taking in other pets; each strength level adds to its stats." },
            new[] { "Help_Evolution", "code.481", "A pet at its grade's top level and +5 evolves into the next grade." },
            new[] { "Help_Over", "Txt_Cre_Transcend", "Transcend stones raise a pet past its grade's limit." },
            new[] { "Help_CreDisassemble", "Txt_Cre_Dismantle", "Dismantling a pet gives skill stones." },
            new[] { "Help_ItemStrengthen", "code.482", "An item takes in another item of its kind; a full gauge adds one strength, up to +5." },
            new[] { "Help_ItemMake", "code.483", "A recipe's materials make a new item." },
            new[] { "Help_ItemDisassemble", "code.484", "Selling an item gives gold back." },
            new[] { "Help_SkillStrengthen", "code.485", "Skill stones and gold raise a skill's level." },
        };
        GameObject[] pages = new GameObject[topics.Length];
        for (int i = 0; i < topics.Length; i++)
        {
            GameObject topic = Button(help.Btn_Group, "Btn_" + (i + 1), go, "OnClickHelpIndex");
            topic.AddComponent<UISprite>().spriteName = "BG_Tap01";
            topic.AddComponent<AdviceIndex>().HelpIndex = i + 1;
            Label(topic, "Label", LanguageManager.Instance.GetTextValue(topics[i][1]));
            pages[i] = Child(help.HELPSYSYTEM, topics[i][0], false);
            Label(pages[i], "Text", topics[i][2]);
        }
        help.Help_CreStrengthen = pages[0];
        help.Help_Evolution = pages[1];
        help.Help_Over = pages[2];
        help.Help_CreDisassemble = pages[3];
        help.Help_ItemStrengthen = pages[4];
        help.Help_ItemMake = pages[5];
        help.Help_ItemDisassemble = pages[6];
        help.Help_SkillStrengthen = pages[7];
    }

    // a PVP fight's pause: its button and popup (go on, the options, give up) and the options window
    static void PauseWindow(PVPExitWindow window, GameObject ui)
    {
        Message(window.PauseBtn, window.gameObject, "POPUPVIEW");
        Button(window.PausePopup, "Btn_Continue", window.gameObject, "POPUPHIDE");
        Button(window.PausePopup, "Btn_Setting", window.gameObject, "SettingPopupON");
        Button(window.PausePopup, "Btn_GiveUp", window.gameObject, "GiveUpPopupON");
        Options(ui);
    }
}
