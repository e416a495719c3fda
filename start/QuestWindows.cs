// The quest window's and the present box's parts that the village scene's Quests() and Presents()
// leave out, as the engine's scene file would hold them.
using UnityEngine;

public static partial class Scenes
{
    // the quest window's tabs (the basic and the daily quests), the daily quests' six rows, the
    // completion popup's buttons and the tutorial's talk popup it waits for, the list of nearly
    // finished quests that the quest icon opens, and the present box's take-all and refund buttons
    static void QuestWindows(GameObject anchor)
    {
        GameObject root = anchor.transform.FindChild("Quest").gameObject;
        EventQuest quest = root.GetComponent<EventQuest>();
        Message(Node(quest.PanelQuest, "Quest Log/Btn_Quest1"), root, "OnQuest");
        Message(Node(quest.PanelQuest, "Quest Log/Btn_Quest2"), root, "OnDailyQuest");
        for (int i = 0; i < quest.DailyList.Length; i++)
        {
            GameObject row = quest.DailyList[i] = Child(quest.Obj_DailyQuestList, "Quest_" + (i + 1));
            row.AddComponent<QuestIndex>();
            At<UISlider>(row, "BG_Info/Slider");
            Labels(row, "BG_Info/Title", "BG_Info/Info", "BG_Info/QuestInfo", "BG_Info/QuestReward");
            Node(row, "BG_Info/Clear");
        }
        Message(Node(quest.UI_QuestComplete, "Move_Present"), root, "MovePresent");
        Button(quest.UI_QuestComplete, "Btn_Exit", root, "Exit");
        NewTutorialManger guide = anchor.transform.FindChild("Tutorial").GetComponent<NewTutorialManger>();
        guide.TalkPopup = Child(guide.Window, "Talk", false);

        DrawnearQuest near = Add<DrawnearQuest>(quest.Prefab_CompleteIcon);
        near.UI_DrawnearQuestView = Child(anchor, "DrawnearQuest", false);
        near.Grid = At<UIGrid>(near.UI_DrawnearQuestView, "Grid").gameObject;
        near.NearQuestPrefab = Child(near.UI_DrawnearQuestView, "NearQuest", false);
        At<UISlider>(near.NearQuestPrefab, "Slider");
        Labels(near.NearQuestPrefab, "Title", "QuestMsg", "count", "Reward");

        GameObject present = anchor.transform.FindChild("Present").gameObject;
        GameObject window = present.GetComponent<EventPresent>().Present_UI;
        Button(window, "Btn_AllTake", present, "AllTakePresent");
        Button(window, "Btn_Refund", present, "OnClickRefundBtn");
    }
}
