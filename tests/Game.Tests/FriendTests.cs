using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The friend window's search and requests, its friend list's hearts and removal, and the options'
// recommending player, as the start's village scene joins them, each request answered by the village
// tests' listener.
public partial class VillageTests
{
	const string FriendPanel = Anchor + "Friend/PanelFriend/";

	// a player as the friend lists give it, its user code under the name the list reads
	static string FriendRow(string code, int userCode, string name, int level)
	{
		// The user code's key differs per list (UserCode, FromUserCode, FriendCode). The last
		// login is two hours back.
		return "{\"" + code + "\":" + userCode + ",\"CharID\":\"" + name + "\",\"GarmunLevel\":" + level + ",\"Job\":2,\"LastLoginTime\":\""
			+ DateTime.Now.AddHours(-2).ToString("yyyy-MM-dd HH:mm:ss") + "\",\"enable\":1}";
	}

	[Fact]
	public void AnUnknownNameFindsNoOneAndAFoundPlayerIsAsked()
	{
		int searches = 0;
		// Only the first search is answered 101. Every later search finds Ann, with friend_enable
		// 0 spliced in before the closing brace.
		StartVillage(endpoint => endpoint == "FRIEND_SEARCHFRIEND" && searches++ == 0 ? LocalServer.Answer(101)
			: endpoint == "FRIEND_SEARCHFRIEND" ? LocalServer.Answer(100, FriendRow("UserCode", 1002, "Ann", 3).Replace("}", ",\"friend_enable\":0}"))
			: LocalServer.Answer(100));
		Click(Anchor + "MainIconUI/Btn_Friend");
		Click(FriendPanel + "Tab_FriendRequest");

		Type(FriendPanel + "FriendRequest/SearchInput", "Nobody");
		Click(FriendPanel + "FriendRequest/Btn_Search");
		Assert.Equal("FRIEND_SEARCHFRIEND charID=Nobody", server.Sent("FRIEND_SEARCHFRIEND").Single());
		// A search refused with 101 shows the text of code.451.
		Assert.Equal(Text("code.451"), Label("/Popup/MsgBox/Box/Message"));
		Click("/Popup/MsgBox/Box/BtnConfirm");

		Type(FriendPanel + "FriendRequest/SearchInput", "Ann");
		Click(FriendPanel + "FriendRequest/Btn_Search");
		Assert.Equal("Ann", Label(FriendPanel + "FriendRequest/RecommendFriendList/UIGrid/Friend_1/FriendName"));
		Click(FriendPanel + "FriendRequest/RecommendFriendList/UIGrid/Friend_1/Btn_Ask");
		Assert.Equal("FRIEND_INVITEFRIEND friend_UserCode=1002", server.Sent("FRIEND_INVITEFRIEND").Single());
		Assert.Equal("Ann" + Text("code.136"), Label("/Popup/MsgBox/Box/Message"));
		Assert.Equal(2, server.Sent("FRIEND_RECOMMENDFRIEND").Length);
	}

	[Fact]
	public void TheRequestsShowAndOneIsAcceptedAndTheOtherRefused()
	{
		StartVillage(endpoint => endpoint == "FRIEND_FROMFRIENDLIST" ? LocalServer.Answer(100, "[" + FriendRow("FromUserCode", 1002, "Ann", 3) + "," + FriendRow("FromUserCode", 1003, "Bob", 5) + "]")
			: LocalServer.Answer(100));
		Click(Anchor + "MainIconUI/Btn_Friend");
		Click(FriendPanel + "Tab_FriendRequest");
		string rows = FriendPanel + "FriendRequest/RequestFriendList/UIGrid/";
		// Rows follow the answer's order, so Bob is second.
		Assert.Equal("Bob", Label(rows + "Friend_2/FriendName"));

		Click(rows + "Friend_1/Btn_Accept");
		// friend_index carries the user code. acceptFlag is 0 for accept, and 1 for refuse below.
		Assert.Equal("FRIEND_ACCEPT_INVITE friend_index=1002&acceptFlag=0", server.Sent("FRIEND_ACCEPT_INVITE").Single());
		Assert.Equal("Ann" + Text("code.137"), Label("/Popup/MsgBox/Box/Message"));
		// The accepted row leaves and the grid renumbers, so Bob moves up to Friend_1.
		Assert.Equal("Bob", Label(rows + "Friend_1/FriendName"));
		Assert.Null(GameObject.Find(rows + "Friend_2"));
		Click("/Popup/MsgBox/Box/BtnConfirm");

		Click(rows + "Friend_1/Btn_Refuse");
		Assert.Equal("FRIEND_ACCEPT_INVITE friend_index=1003&acceptFlag=1", server.Sent("FRIEND_ACCEPT_INVITE").Last());
		Assert.Equal("Bob" + Text("code.138"), Label("/Popup/MsgBox/Box/Message"));
		Assert.Null(GameObject.Find(rows + "Friend_1"));
	}

	[Fact]
	public void AHeartGoesOnceToAFriendAndARemovedFriendLeavesTheSortedList()
	{
		int hearts = 0;
		StartVillage(endpoint => endpoint == "FRIEND_MYFRIENDLIST" ? LocalServer.Answer(100, "[" + FriendRow("FriendCode", 1002, "Ann", 3) + "," + FriendRow("FriendCode", 1003, "Bob", 5) + "]")
			: endpoint == "FRIEND_HEARTSEND" && hearts++ == 0 ? LocalServer.Answer(100, "{\"quest_info\":{\"isClear\":0}}")
			: endpoint == "FRIEND_HEARTSEND" ? LocalServer.Answer(303)
			: LocalServer.Answer(100));
		Click(Anchor + "MainIconUI/Btn_Friend");
		string rows = FriendPanel + "FriendList/MyFriendList/UIGrid/";

		Click(rows + "Friend_1/Heart");
		Assert.Equal("FRIEND_HEARTSEND friend_code=1002", server.Sent("FRIEND_HEARTSEND").Single());
		Assert.Equal(string.Format(Text("code.134"), "Ann"), Label("/Popup/MsgBox/Box/Message"));
		// The heart button goes once its heart is sent, so a friend gets one heart.
		Assert.Null(GameObject.Find(rows + "Friend_1/Heart"));
		Click("/Popup/MsgBox/Box/BtnConfirm");
		Click(rows + "Friend_2/Heart");
		Assert.Equal(Text("code.135"), Label("/Popup/MsgBox/Box/Message"));
		Click("/Popup/MsgBox/Box/BtnConfirm");

		Click(FriendPanel + "FriendList/sort_rank");
		// Sorting by rank puts Bob, level 5, ahead of Ann, level 3.
		Assert.Equal("Bob", Label(rows + "Friend_1/FriendName"));
		Click(rows + "Friend_1/Btn_Delete");
		Assert.Equal("FRIEND_DELETEFRIEND friend_index=1003", server.Sent("FRIEND_DELETEFRIEND").Single());
		Assert.Equal("Bob" + Text("code.130"), Label("/Popup/MsgBox/Box/Message"));
		Assert.Equal("Ann", Label(rows + "Friend_1/FriendName"));
		Assert.Null(GameObject.Find(rows + "Friend_2"));
		// One friend remains, out of 30.
		Assert.Equal("(1/30)", Label(FriendPanel + "FriendList/Friend_number"));
	}

	[Fact]
	public void TheOptionsNameThePlayerWhoBroughtOneAndAnUnknownNameIsNotFound()
	{
		int names = 0;
		// The first recommendation is answered 200, shown as "Not Found Friend". The second is
		// answered 100, shown as code.622.
		StartVillage(endpoint => endpoint == "FRIEND_RECOMMENDINGFRIEND" && names++ == 0 ? LocalServer.Answer(200) : LocalServer.Answer(100));
		string page = Anchor + "Option/Panel/Tab2/";
		Click(Anchor + "MainIconUI/Btn_Setting");
		Click(Anchor + "Option/Panel/Tabs/Btn_Tab2");
		Click(page + "Btn_Recommend");

		Type(page + "BG_FriendRecommend/Input", "Nobody");
		Click(page + "BG_FriendRecommend/Btn_Send");
		Assert.Equal("FRIEND_RECOMMENDINGFRIEND friend=Nobody", server.Sent("FRIEND_RECOMMENDINGFRIEND").Single());
		Assert.Equal("Not Found Friend", Label("/Popup/MsgBox/Box/Message"));
		Click("/Popup/MsgBox/Box/BtnConfirm");

		Type(page + "BG_FriendRecommend/Input", "Ann");
		Click(page + "BG_FriendRecommend/Btn_Send");
		Assert.Equal("FRIEND_RECOMMENDINGFRIEND friend=Ann", server.Sent("FRIEND_RECOMMENDINGFRIEND").Last());
		Assert.Equal(Text("code.622"), Label("/Popup/MsgBox/Box/Message"));
	}
}
