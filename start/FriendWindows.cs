// The friend window's parts that the village scene's Friends() leaves out, as the engine's scene
// file would hold them: the friend list's sort buttons, its send-all button and each row's heart and
// delete buttons; the request tab's sort buttons, its search field, the requests' rows (accept,
// refuse) and the recommended players' rows (ask); the options' account page's question of the
// player who brought one to the game, and its send button.
using UnityEngine;

public static partial class Scenes
{
    static void FriendWindows(GameObject anchor)
    {
        GameObject root = anchor.transform.FindChild("Friend").gameObject;
        EventFriend friends = root.GetComponent<EventFriend>();
        SortButtons(friends.FriendList);
        Message(Node(friends.FriendList, "sort_rank"), root, "SortByRank");
        Message(Node(friends.FriendList, "sort_time"), root, "SortByTime");
        Button(friends.FriendList, "Btn_SendAll", root, "sendToLoveAll");
        foreach (Transform row in friends.MyFriendList.transform.FindChild("UIGrid"))
        {
            Message(row.FindChild("Heart").gameObject, root, "SendToLove");
            Button(row.gameObject, "Btn_Delete", root, "RemoveFriend");
        }

        GameObject tab = friends.FriendRequestUI;
        SortButtons(tab);
        Message(Node(tab, "sort_rank"), root, "SortByAcceptRank");
        Message(Node(tab, "sort_time"), root, "SortByAcceptTime");
        friends.searchValue = Field(tab, "SearchInput");
        Button(tab, "Btn_Search", root, "Btn_SearchFriend");
        friends.RequestFriendList = Child(tab, "RequestFriendList");
        friends.uiGrid_refuse = FriendRows(friends.RequestFriendList, 30);
        foreach (Transform row in friends.uiGrid_refuse.transform)
        {
            Button(row.gameObject, "Btn_Accept", root, "AcceptFriendRequest");
            Button(row.gameObject, "Btn_Refuse", root, "RefuseFriendRequest");
        }
        friends.RecommendFriendList = Child(tab, "RecommendFriendList");
        foreach (Transform row in FriendRows(friends.RecommendFriendList, 10).transform)
            Button(row.gameObject, "Btn_Ask", root, "SendFriendRequest");

        OptionManager options = anchor.transform.FindChild("Option").GetComponent<OptionManager>();
        Button(options.tab2, "Btn_Recommend", options.gameObject, "OnClickRecommendAdvice");
        Button(options.BG_FriendRecommend, "Btn_Send", options.gameObject, "OnClickRecommendFriend");
    }

    // a list's sort buttons, each with its label and its direction's arrow
    static void SortButtons(GameObject list)
    {
        Sprites(list, "sort_rank", "sort_time");
        Labels(list, "sort_rank/Label", "sort_time/Label");
        Node(list, "sort_rank/arrow");
        Node(list, "sort_time/arrow");
    }

    // a scrolled list of players, its rows closed until filled: name, village level, last login, job
    static UIGrid FriendRows(GameObject list, int count)
    {
        list.AddComponent<UIScrollView>();
        UIGrid grid = At<UIGrid>(list, "UIGrid");
        for (int i = 1; i <= count; i++)
        {
            SaveFriendUserCode row = Add<SaveFriendUserCode>(Child(grid.gameObject, "Friend_" + i, false));
            row.lbName = Label(row.gameObject, "FriendName");
            row.lbLevel = Label(row.gameObject, "Level");
            row.lbLoginTime = Label(row.gameObject, "LoginTime");
            row.spJob = Child(row.gameObject, "Job").AddComponent<UISprite>();
        }
        return grid;
    }
}
