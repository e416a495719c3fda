// The class window's actions, the stat gauge and the formation scrolls, as the village's scene file
// would hold them: a tap on a class row asks to change to that class and a tap on the title of its
// button to create, evolve or strengthen it (the confirmation is the message box); the stat gauge's
// row for each stat with its level, count and plus button, the label of its next step, and the
// popup's buttons that choose the scrolls to spend and send them; the formation's button on the main
// screen with its new mark, the lobby's covers and the effect circle, the window it opens with the
// five places a scroll goes in, the seven kinds of scroll with their counts and the button that opens
// the stat gauge.
using UnityEngine;

public static partial class Scenes
{
    static void ClassWindows(GameObject anchor)
    {
        UIManager ui = anchor.transform.FindChild("UIManager").GetComponent<UIManager>();

        // the class rows: the row changes to its class, its button's title creates, evolves or
        // strengthens it
        CharManagerWindow classes = ui.UI_CharManagerView;
        foreach (GameObject row in classes.Grid)
        {
            Message(row, classes.gameObject, "showChangePopup");
            Button(Node(row, "Btn_Evolution"), "Box_Title", classes.gameObject, "showPopup");
        }

        // the stat gauge: a row and a next-step label for each stat, the popup's buttons
        GameObject stat = ui.UI_StatGuageWindow.gameObject;
        GameObject items = stat.transform.FindChild("GroupItem").gameObject;
        GameObject labels = stat.transform.FindChild("GroupLabel").gameObject;
        foreach (STAT_TYPE type in new[] { STAT_TYPE.HP, STAT_TYPE.MP, STAT_TYPE.ATK, STAT_TYPE.DEF, STAT_TYPE.CRI, STAT_TYPE.AGI, STAT_TYPE.ACC })
        {
            GameObject item = Child(items, type.ToString());
            Labels(item, "Bg_Level/Label_Level", "Bg_Number/Label_Number");
            Button(item, "Btn_Plus", null, null).AddComponent<UIButton>();
            Add<StatGuageItem>(item).statType = type;
            Labels(labels, type.ToString() + "/Label");
        }
        GameObject popup = stat.transform.FindChild("Panel(StatGuagePopup)").gameObject;
        GameObject ok = Node(popup, "Btn/Btn_OK");
        Message(ok, popup, "OnClickOk");
        ok.AddComponent<UIButton>();
        GameObject steps = popup.transform.FindChild("BG_Muti").gameObject;
        Button(steps, "Btn_Min", popup, "OnClickMin");
        Button(steps, "Btn_Down", popup, "OnClickDown");
        Button(steps, "Btn_Up", popup, "OnClickUp");
        Button(steps, "Btn_Max", popup, "OnClickMax");

        FormationWindow(anchor, ui);
    }

    // the formation's button on the main screen with its new mark, the lobby's covers and the effect
    // circle, and the window it opens: the places (a cover on each not yet open), the kinds of scroll
    // with their names, counts and covers, the description and the stat gauge's button
    static void FormationWindow(GameObject anchor, UIManager ui)
    {
        GameObject button = Child(anchor.transform.FindChild("MainIconUI").gameObject, "Btn_Formation");
        EventFormationUpgrade2 formation = Add<EventFormationUpgrade2>(button);
        Message(button, button, "showWindow");
        Child(button, "IC_Navi", false);

        GameObject panel = formation.panel = Child(anchor, "Formation", false);
        formation.descIcon = At<UISprite>(panel, "Desc/Icon");
        formation.descLabel = Label(Node(panel, "Desc"), "Label");
        formation.equipSlot = new FormationSlot[EventFormationUpgrade2.SLOT_MAX];
        for (int i = 1; i <= formation.equipSlot.Length; i++)
        {
            FormationSlot place = formation.equipSlot[i - 1] = ScrollPlace(Node(panel, "EquipSlot"), "Slot" + i, i, button, "OnClickEquipSlot");
            place.cover = Child(place.gameObject, "Cover");
        }
        formation.invenSlot = new FormationSlot[7];
        formation.darkCover_Panel = new GameObject[7];
        formation.darkCover_Robby = new GameObject[7];
        for (int i = 1; i <= formation.invenSlot.Length; i++)
        {
            FormationSlot slot = formation.invenSlot[i - 1] = ScrollPlace(Node(panel, "InvenSlot"), "Scroll" + i, i, button, "OnClickInvenSlot");
            slot.lbName = Label(slot.gameObject, "Name");
            slot.lbAmount = Label(slot.gameObject, "Amount");
            formation.darkCover_Panel[i - 1] = Child(slot.gameObject, "DarkCover");
            formation.darkCover_Robby[i - 1] = Child(Node(button, "Robby"), "DarkCover" + i);
        }

        // the effect circle, one ring for each place, whose clip's end takes the new kind's covers off
        formation.circleAni = button.AddComponent<Animation>();
        AnimationClip clip = new AnimationClip();
        clip.AddEvent(new UnityEngine.AnimationEvent { functionName = "onFinishCircleAnimation", time = clip.length });
        formation.circleAni.AddClip(clip, "Circle");
        formation.circleAni.clip = clip;
        formation.circle = new UISprite[EventFormationUpgrade2.SLOT_MAX];
        for (int i = 1; i <= formation.circle.Length; i++)
            formation.circle[i - 1] = Child(Node(button, "Circle"), "Circle" + i).AddComponent<UISprite>();

        Button(panel, "Btn_StatGuage", ui.gameObject, "OpenStatGuageWindow");
    }

    // a place for a scroll or a kind of scroll: the tap that sends its number, the icon, the glow
    // while a scroll is being chosen and the equipped mark
    static FormationSlot ScrollPlace(GameObject parent, string name, int index, GameObject target, string function)
    {
        GameObject go = Button(parent, name, target, function);
        go.AddComponent<ButtonIndex>().Button = index;
        FormationSlot slot = go.AddComponent<FormationSlot>();
        slot.spIcon = Child(go, "Icon").AddComponent<UISprite>();
        slot.spClickWaitEffect = Child(go, "ClickWait", false).AddComponent<UISprite>();
        slot.equipMark = Child(go, "Equip", false);
        return slot;
    }
}
