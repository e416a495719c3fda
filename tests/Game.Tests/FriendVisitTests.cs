using System;
using System.Linq;
using UnityEngine;
using Xunit;

// A friend's village, a fight with a friend, a friend called as the helper in a dungeon and the chat,
// as the start's village scene joins them, each request answered by the village tests' listener.
public partial class VillageTests
{
	const string MyFriends = Anchor + "Friend/PanelFriend/FriendList/MyFriendList/UIGrid/";
	const string FriendVillage = "/UI Root (2D)/Camera_0/FriendVillage/";

	// the friend list: Ann (user code 1002), a hunter who can be called as a helper
	static readonly string Ann = LocalServer.Answer(100, "[{\"FriendCode\":1002,\"CharID\":\"Ann\",\"GarmunLevel\":4,\"Job\":2,\"LastLoginTime\":\""
		+ DateTime.Now.AddHours(-2).ToString("yyyy-MM-dd HH:mm:ss") + "\",\"enable\":1,\"sommonable\":1}]");

	[Fact]
	public void AVisitShowsTheFriendsCharacterAndPetInPlaceOfTheVillageAndBackReturns()
	{
		// Position 1 is the character and position 2 is pet 227. Positions 3 and 4 are "0", so
		// there are two models, two name boxes and no NameBox3.
		StartVillage(endpoint => endpoint == "FRIEND_MYFRIENDLIST" ? Ann
			: endpoint == "VISIT_GETFRIENDGARMUN" ? LocalServer.Answer(100, "{\"GarmunLevel\":4,\"JobVoc\":2,\"JobValue\":1,\"JobLevel\":3,\"BattleRank\":2,"
				+ "\"pos1\":\"char\",\"pos1Idx\":0,\"pos1grade\":1,\"pos1Level\":3,\"pos2\":\"pet\",\"pos2Idx\":227,\"pos2grade\":1,\"pos2Level\":2,"
				+ "\"pos3\":\"0\",\"pos3Idx\":0,\"pos3grade\":0,\"pos3Level\":0,\"pos4\":\"0\",\"pos4Idx\":0,\"pos4grade\":0,\"pos4Level\":0}")
			: LocalServer.Answer(100));
		Click(Anchor + "MainIconUI/Btn_Friend");

		Click(MyFriends + "Friend_1/Btn_Visit");
		Assert.Equal("VISIT_GETFRIENDGARMUN friend_code=1002", server.Sent("VISIT_GETFRIENDGARMUN").Single());
		Assert.Equal("Ann", Label(FriendVillage + "Name"));
		Assert.Equal("4", Label(FriendVillage + "Level"));
		Assert.Equal("2위", Label(FriendVillage + "Rank"));
		Assert.Equal(XMLSingleton.Instance.FindJobData(2, 1).name, Label(FriendVillage + "NameBox1/nameValue"));
		Assert.Equal(XMLSingleton.Instance.FindPetList(227).Cre_Name, Label(FriendVillage + "NameBox2/nameValue"));
		Assert.Null(GameObject.Find(FriendVillage + "NameBox3"));
		Assert.Equal(2, GameObject.Find(FriendVillage + "Models").transform.childCount);
		// The friend's village takes the place of the player's own Main.
		Assert.Null(GameObject.Find("/UI Root (2D)/Camera_0/Main"));

		Click(FriendVillage + "Btn_MyVillage");
		// Going back destroys the friend's village and brings Main back, with the friend list
		// still open.
		Assert.Null(GameObject.Find(FriendVillage.TrimEnd('/')));
		Assert.NotNull(GameObject.Find("/UI Root (2D)/Camera_0/Main"));
		Assert.NotNull(GameObject.Find(MyFriends + "Friend_1"));
	}

	[Fact]
	public void AFriendsTeamShowsBeforeAFightAndTheFriendChosenAsHelperIsCalledInTheDungeon()
	{
		Login.UserCode = 1;
		StartVillage(endpoint => endpoint == "FRIEND_MYFRIENDLIST" ? Ann
			: endpoint == "VISIT_GETFRIENDSTAT" ? LocalServer.Answer(100, "{\"friend_info\":{\"pos1_info\":\"char\",\"pos2_info\":{\"pet_xml\":227,\"pet_level\":2,\"pet_strengthen\":1},"
				+ "\"pos3_info\":\"0\",\"pos4_info\":\"0\",\"char_info\":{\"job_index\":12,\"job_voc\":2,\"job_value\":1,\"job_level\":3},\"user_info\":{\"UserCode\":1002,\"CharID\":\"Ann\"}}}")
			: endpoint == "DECK_GETDECKSTAT" ? DeckStat
			: endpoint == "DUNGEON_DUNGEONIN" ? Entered
			: endpoint == "DUNGEON_USEFRIEND" ? LocalServer.Answer(100, "{\"quest_info\":{\"isClear\":0}}")
			: LocalServer.Answer(100));
		PlayerData player = WorldData.Instance.m_playerData;
		player.m_petInvenData.SlotCount = 30;
		player.LastClearDunIndex = 1;
		Click(Anchor + "MainIconUI/Btn_Friend");

		Click(MyFriends + "Friend_1/Btn_Battle");
		Assert.Equal("VISIT_GETFRIENDSTAT friend_code=1002", server.Sent("VISIT_GETFRIENDSTAT").Single());
		string teams = Anchor + "FriendDeck/Window/";
		Assert.Equal("Ann", Label(teams + "FriendName"));
		Assert.Equal("Hero", Label(teams + "MyName"));
		Assert.Equal(XMLSingleton.Instance.FindPetList(227).Cre_Icon, GameObject.Find(teams + "FriendDeck/2/Icon").GetComponent<UISprite>().spriteName);
		// "+1" is the pet's pet_strengthen of 1.
		Assert.Equal("+1", Label(teams + "FriendDeck/2/Str"));
		// The friend becomes the rival for the fight.
		Assert.Equal("Ann", ColGlobal.rivalData.CharID);
		// Two backs: the first closes the team window, the second the friend window.
		Click(Anchor + "Background/BackUI/Btn_Back");
		Click(Anchor + "Background/BackUI/Btn_Back");

		Click(Anchor + "MainIconUI/Btn_Dungeon");
		Click(Anchor + "DungeonType/Type_Normal");
		Click(Anchor + "DungeonInfo/Info/Btn_Start");
		Click(Anchor + "DungeonEnterStep/UI_Dungeon/Btn_EnterDungeon");
		Assert.Equal("Ann", Label(Anchor + "DungeonFriend/Window/FriendList/UIGrid/Friend_1/name"));
		Click(Anchor + "DungeonFriend/Window/FriendList/UIGrid/Friend_1");
		Click(Anchor + "DungeonFriend/Window/Btn_Enter");
		Host.RunUntil(() => Application.loadedLevelName == "Dungeon", 10f);
		// After the scene loads, one second passes before the helper button is tapped.
		Host.Run(1f);
		Click("/UI Root (2D)/Camera/Anchor/DungeonUI/MainUI/Social");

		Assert.Contains("friend=1002", server.Sent("DUNGEON_DUNGEONIN").Single());
		Assert.Equal("DUNGEON_USEFRIEND friend_code=1002", server.Sent("DUNGEON_USEFRIEND").Single());
		// The helper button greys once the friend has been called.
		Assert.Equal(Color.gray, GameObject.Find("/UI Root (2D)/Camera/Anchor/DungeonUI/MainUI/Social").GetComponent<UISprite>().color);
		Login.UserCode = 0;
	}

	[Fact]
	public void AMessageTypedShowsInTheChannelAfterAnotherPlayersAndTheGroupRoomNeedsAGroup()
	{
		// another player's message in the Master server's user channel, and a player of that server
		// back from a stage, whose chat connects in the village
		NetworkConnect.SERVER_NAME chosen = NetworkConnect.ServerIdx;
		NetworkConnect.ServerIdx = NetworkConnect.SERVER_NAME.Master;
		// Another player's message is sent before the village starts, so the channel already holds
		// it when the player joins.
		SendBird.Login("other", "Ann");
		SendBird.Join("2812d.master_1");
		SendBird.Connect(0);
		SendBird.SendMessage("hello");
		Global.DungeonIndex = 1;
		// Clearing the channel makes the village ask the server for the player's channel.
		ChatChannelInput.channelUrl = string.Empty;
		StartVillage(endpoint => endpoint == "CHAT_GETUESRCHANNEL" ? LocalServer.Answer(100, "{\"channel\":\"2812d.master_1\"}") : LocalServer.Answer(100));
		string chat = Anchor + "Chat/Panel(Chat)/";
		// the chat connects once the player's name is known, and asks for the player's channel
		Host.RunUntil(() => server.Sent("CHAT_GETUESRCHANNEL").Length > 0, 5f);
		Host.Run(1f);
		Assert.Equal("CHAT_GETUESRCHANNEL channel=2812d.master_1", server.Sent("CHAT_GETUESRCHANNEL").Single());

		Click(Anchor + "MainIconUI/Btn_Chat");
		Click(chat + "Channel_Normal");
		Type(chat + "Chat Window/Input", "hi");
		Click(chat + "Chat Window/Btn_Send");
		// Earlier messages come first and each line reads "name : text", joined by newlines.
		Assert.Equal("Ann : hello\nHero : hi", Label(chat + "Chat Window/TextList"));

		Click(chat + "Channel_Group");
		// Without a group, the group room shows code.608.
		Assert.Equal(Text("code.608"), Label("/Popup/MsgBox/Box/Message"));
		NetworkConnect.ServerIdx = chosen;
	}
}
