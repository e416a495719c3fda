// The village's tutorial parts, as the village scene file would hold them: the guide's talk with its
// text, the arrow on the buttons its steps name, the button that starts a button guide, the reward
// panel it shows once a tutorial is saved, and the mission manager whose start asks the guide for
// the lobby's tutorial.
using UnityEngine;

public static partial class Scenes
{
    static void Tutorials(GameObject anchor)
    {
        GameObject main = anchor.transform.FindChild("MainIconUI").gameObject;
        GameObject tutorial = anchor.transform.FindChild("Tutorial").gameObject;
        NewTutorialManger guide = tutorial.GetComponent<NewTutorialManger>();

        // a tap on the talk shows its whole text, then goes on to the next step
        Message(guide.TalkPopup, tutorial, "skipText");
        guide.talkLabel = Label(guide.TalkPopup, "Text");
        guide.btnArrow = Button(guide.Window, "Arrow", tutorial, "onClickArrow", false);
        Child(guide.btnArrow, "wrap_circle");
        // the buttons the steps' TT_BtnIdx name: the attendance book, the dungeon button, the shop's charge tab
        guide.excuteButtonList = new[] { null, At<UIButtonMessage>(main, "RightButton/Btn_RoolBook"), At<UIButtonMessage>(main, "Btn_Dungeon"),
            At<UIButtonMessage>(anchor, "Shop/Tabs/Tap_Charge") };
        // the buttons whose tap starts a button guide (its category is the place): the shop's
        guide.startButtonList = new[] { null, At<UIButtonMessage>(main, "Btn_Shop") };
        At<UIButton>(main, "Btn_Shop");

        // the rewards of a saved tutorial, one place for each of the three each save answers (a
        // tutorial saved later with another one fills the second three)
        guide.RewardPanel = Child(tutorial, "RewardPanel", false);
        for (int i = 0; i < 6; i++)
        {
            GameObject reward = Child(guide.RewardPanel, "rewardItem" + i, false);
            Slot(reward, "Slot");
            Sprites(reward, "icon_p", "icon_p/rank");
            Label(reward, "label");
        }
        guide.Reward_Btn_Close = Button(guide.RewardPanel, "Btn_Close", tutorial, "onClickReward");

        Add<MissionManager>(Child(anchor, "Mission"));
        tutorial.SetActive(true);
    }
}
