// The friends' village, fight and chat parts of the village, as the engine's scene file would hold
// them: each friend row's visit and fight buttons and the arena ranking's visit buttons; the friend's
// village that takes the place of the player's own (its name, picture, level and rank, a name plate
// for each of the four places, where their models stand and the way home); the window that shows both
// teams before a fight with a friend; and the chat on its button, with its two rooms and the chat
// service's window.
using UnityEngine;

public static partial class Scenes
{
    static void FriendVisit(GameObject anchor)
    {
        GameObject root = anchor.transform.FindChild("Friend").gameObject;
        foreach (Transform row in root.GetComponent<EventFriend>().MyFriendList.transform.FindChild("UIGrid"))
        {
            Button(row.gameObject, "Btn_Visit", root, "OnVisitFriendHome");
            Button(row.gameObject, "Btn_Battle", root, "OnBattleFriend");
        }
        GameObject arena = anchor.transform.FindChild("Colosseum").gameObject;
        foreach (Transform row in arena.GetComponent<EventPetBattle>().UIGrid.transform)
            Message(row.FindChild("Btn_Visit").gameObject, arena, "OnVisitFriendHome");

        // the friend's village beside the player's own in the village's background camera, which
        // stays on while windows are open; the one shows while the other is hidden
        Global global = Object.FindObjectOfType<Global>();
        GameObject background = anchor.transform.root.FindChild("Camera_0").gameObject;
        global.MyVillageRoot = background.transform.FindChild("Main").gameObject;
        FriendVillageManager village = Add<FriendVillageManager>(background);
        GameObject friend = global.FriendVillageRoot = Child(background, "FriendVillage", false);
        village.FriendName = Label(friend, "Name");
        village.FriendImage = Child(friend, "Image").AddComponent<UISprite>();
        village.FriendLevel = Label(friend, "Level");
        village.FriendRank = Label(friend, "Rank");
        village.Temp_obj = Child(friend, "Models");
        Button(friend, "Btn_MyVillage", background, "GoMyVillage");
        for (int i = 0; i < village.NameBox.Length; i++)
        {
            village.NameBox[i] = Child(friend, "NameBox" + (i + 1), false);
            village.NameBox[i].AddComponent<UISprite>();
            Label(village.NameBox[i], "nameValue");
        }

        // both teams before a fight with a friend, and the fight's start
        ShowFriendDeckData deck = Add<ShowFriendDeckData>(Child(anchor, "FriendDeck"));
        deck.window = Child(deck.gameObject, "Window", false);
        deck.MyName = Label(deck.window, "MyName");
        deck.FriendName = Label(deck.window, "FriendName");
        for (int i = 0; i < WORLD_DEFINE.MAX_DECK_COUNT; i++)
        {
            deck.Player_Deck_List[i] = DeckPlace(deck.window, "MyDeck/" + (i + 1));
            deck.Friend_Deck_List[i] = DeckPlace(deck.window, "FriendDeck/" + (i + 1));
        }
        Button(deck.window, "Btn_Battle", deck.gameObject, "FriendBattleGO");

        // the chat: its button, the window with the rooms' tabs and the channel choice, and the chat
        // service's window with its messages, notices and the field a message is typed into
        GameObject chat = Child(anchor, "Chat");
        EventChat chats = Add<EventChat>(chat);
        Button(anchor.transform.FindChild("MainIconUI").gameObject, "Btn_Chat", chat, "OnClickChat");
        GameObject window = chats.window = Child(chat, "Panel(Chat)", false);
        foreach (string[] tab in new[] { new[] { "Channel_Normal", "ChatUserRoom" }, new[] { "Channel_Group", "ChatGroupRoom" } })
        {
            Button(window, tab[0], chat, tab[1]).AddComponent<UISprite>();
            Labels(window, tab[0] + "/Label");
        }
        Child(window, "Chat_Channel").AddComponent<BoxCollider>();
        SendBirdCustomUI messages = Add<SendBirdCustomUI>(Child(window, "Chat Window"));
        Child(messages.gameObject, "Chat Area").AddComponent<BoxCollider>();
        messages.textList = MessageList(messages.gameObject, "TextList", true);
        messages.systemList = MessageList(messages.gameObject, "SystemList", false);
        messages.inputField = Field(messages.gameObject, "Input");
        messages.inputField.label = Label(messages.inputField.gameObject, "Label");
        Button(messages.gameObject, "Btn_Send", messages.gameObject, "OnClickSend");
    }

    // a deck place: the fighter's icon and rank and its strength
    static GameObject DeckPlace(GameObject window, string path)
    {
        GameObject place = Node(window, path);
        Sprites(place, "Icon", "Rank");
        Labels(place, "Str");
        return place;
    }

    static SendBirdCustomUI.MessageList MessageList(GameObject parent, string name, bool active)
    {
        GameObject go = Child(parent, name, active);
        go.AddComponent<UILabel>();
        return go.AddComponent<SendBirdCustomUI.MessageList>();
    }
}
