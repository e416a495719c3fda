using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The village's lobby windows as the start's village scene joins them, each request answered by
// the local listener of the village tests.
public partial class VillageTests
{
	const string Anchor = "/UI Root (2D)/Camera_2/Anchor/";

	// the village as the loading page brings a player with twelve item slots to it, with the tables
	// loaded and answer for each request
	void StartVillage(Func<string, string> answer)
	{
		ForgetShop();
		Start("Loading", endpoint => endpoint == "GARMUN_GETMYINFO" ? LocalServer.Answer(100, "[{\"CharID\":\"Hero\",\"inven_cnt\":12}]") : answer(endpoint));
		EnterLoadPage.Loading_Number = Define.Loading_Scene.Loading_POPOVillage_Scene;
		XMLSingleton.Instance.dic_ItemData.Clear();
		for (var load = XMLSingleton.Instance.DownloadXML(); load.MoveNext(); ) { }
		PlayerData player = WorldData.Instance.m_playerData;
		player.m_itemInvenData.SlotCount = 12;
		player.m_charData.SetCurChar(Define.JobClass.Warr);
		Host.RunUntil(() => player.NickName != "", 10f);
		Host.Run(1f);
	}

	// the shop fetches its catalogue once a run: a village test's shop loads its own
	static void ForgetShop()
	{
		typeof(EventStore).GetField("isShopDataLoad", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		((List<ShopInfoData>)typeof(EventStore).GetField("ShopDataList", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
	}

	[Fact]
	public void TheVillageStartsUIManagerWithItsWindowsClosed()
	{
		StartVillage(endpoint => LocalServer.Answer(100));

		Assert.NotNull(UIManager.UI);
		Assert.False(UIManager.UI.UI_ItemEquipView.IsActive());
		Transform stone = UIManager.UI.UI_CharManagerView.transform.FindChild("char_window/SoulStone/SoulStone_Priest/ItemInfo/Slot/IconImg");
		Assert.Equal("IC_IT_SOULSTONE06", stone.GetComponent<UISprite>().spriteName);
	}

	static readonly string Catalogue = LocalServer.Answer(100, "[{\"NTT_Index\":2,\"NTT_BuyItem\":6101,\"NTT_Amount\":3,\"6101Time\":600},{\"NTT_Index\":3,\"NTT_BuyItem\":6001,\"NTT_Amount\":1}]");

	[Fact]
	public void TheShopButtonOpensTheShopAndATabListsTheItemsTheServerSells()
	{
		StartVillage(endpoint => endpoint == "MERCHANT_LOADITEM" ? Catalogue : LocalServer.Answer(100));

		Click(Anchor + "MainIconUI/Btn_Shop");
		Assert.NotNull(GameObject.Find(Anchor + "Shop"));
		Click(Anchor + "Shop/Tabs/Tap_Buff");

		Assert.Contains("item_division=0", server.Sent("MERCHANT_LOADITEM")[0]);
		Assert.Equal("Gold Potion", Label(Anchor + "Shop/ShopList/UIGrid/ShopItem_1/BG_Name/Label"));
		Assert.Equal("X 3", Label(Anchor + "Shop/ShopList/UIGrid/ShopItem_1/Amount"));
		Assert.Equal("500", Label(Anchor + "Shop/ShopList/UIGrid/ShopItem_1/Price/Label"));
		Assert.Null(GameObject.Find(Anchor + "Shop/ShopList/UIGrid/ShopItem_2"));
	}

	[Fact]
	public void ABuffPotionBoughtAndConfirmedTakesTheGoodsTheServerReports()
	{
		StartVillage(endpoint => endpoint == "MERCHANT_LOADITEM" ? Catalogue
			: endpoint == "MERCHANT_PURCHASEITEM" ? LocalServer.Answer(100, "{\"purchase_info\":{\"GarmunMoney\":700,\"goldPotionCnt\":1}}")
			: LocalServer.Answer(100));
		Click(Anchor + "MainIconUI/Btn_Shop");
		Click(Anchor + "Shop/Tabs/Tap_Buff");

		Click(Anchor + "Shop/ShopList/UIGrid/ShopItem_1/Price");
		Assert.Empty(server.Sent("MERCHANT_PURCHASEITEM"));
		ClickAndWait("/Popup/MsgBox/Box/BtnYes");

		Assert.Contains("item_index=6101", server.Sent("MERCHANT_PURCHASEITEM").Single());
		Assert.Equal("You bought Gold Potion.", Label("/Popup/MsgBox/Box/Message"));
		Assert.Equal(700, WorldData.Instance.m_playerData.Gold);
		Assert.Equal(1, WorldData.Instance.m_playerData.GoldPotion);
	}

	[Fact]
	public void TheInventoryButtonListsThePlayersItemsFromTheServer()
	{
		StartVillage(endpoint => endpoint == "ITEM_SHOWMYINVENTORY"
			? LocalServer.Answer(100, "[{\"DataIndex\":11,\"ItemIndex\":1001,\"Amount\":1},{\"DataIndex\":12,\"ItemIndex\":5001,\"Amount\":4}]")
			: LocalServer.Answer(100));

		Click(Anchor + "MainIconUI/Btn_Inventory");

		Assert.Equal("2 / 12", Label(Anchor + "Inventory/InventoryUI/ItemCheck/ItemNum"));
		string row = Anchor + "Inventory/InventoryUI/List/Grid/ItemSlot0/";
		Assert.Equal(new[] { 11, 12 }, new[] { 1, 2 }.Select(i => GameObject.Find(row + "OneInven_" + i).GetComponent<InvenItemData>().ItemIndex).OrderBy(i => i));
		Assert.Null(GameObject.Find(row + "OneInven_3"));
	}

	[Fact]
	public void TheQuestButtonListsTheBasicQuestsWithTheProgressTheServerGives()
	{
		StartVillage(endpoint => endpoint == "QUEST_SHOWMYQUESTLIST" ? LocalServer.Answer(100, "[{\"QM_Index\":11,\"QM_Kind\":2,\"QM_Count\":20,\"no_cnt\":5}]") : LocalServer.Answer(100));

		Click(Anchor + "MainIconUI/Btn_Quest");

		string rows = Anchor + "Quest/PanelQuest/QuestList/UIGrid/";
		Assert.Equal("Quest 1", Label(rows + "Quest_1/BG_Info/Title"));
		Assert.Equal("0/10", Label(rows + "Quest_1/BG_Info/QuestInfo"));
		Assert.Equal("5/20", Label(rows + "Quest_2/BG_Info/QuestInfo"));
		Assert.Equal(0.25f, GameObject.Find(rows + "Quest_2/BG_Info/Slider").GetComponent<UISlider>().value);
		Assert.Equal("Gold Potion 1", Label(rows + "Quest_2/BG_Info/QuestReward"));
	}

	[Fact]
	public void TheCharacterButtonShowsTheClassesOwnedAndToCreateWithTheSoulStonesHeld()
	{
		StartVillage(endpoint => endpoint == "JOB_JOBINFO" ? LocalServer.Answer(100, "[{\"Job_voc\":1,\"Job_value\":1,\"JobLevel\":3}]")
			: endpoint == "ITEM_SHOWMYINVENTORY" ? LocalServer.Answer(100, "[{\"DataIndex\":21,\"ItemIndex\":5202,\"Amount\":4}]")
			: LocalServer.Answer(100));

		Click(Anchor + "MainIconUI/Btn_Character");

		string window = Anchor + "UIManager/CharManager/char_window/";
		Assert.Equal("4", Label(window + "SoulStone/SoulStone_Hunt/Count"));
		Assert.Equal("0", Label(window + "SoulStone/SoulStone_Warr/Count"));
		Assert.Equal(Text("code.193"), Label(window + "Grid/Job1/Name"));
		Assert.Equal("char_use_en", GameObject.Find(window + "Grid/Job1/Ing").GetComponent<UISprite>().spriteName);
		Assert.Equal("char_empty", GameObject.Find(window + "Grid/Job2/Ing").GetComponent<UISprite>().spriteName);
		Assert.Equal("X 10", Label(window + "Grid/Job2/Btn_Evolution/Txt_NeedAmount"));
	}

	[Fact]
	public void APresentTakenFromTheBoxGoesToTheInventory()
	{
		string sent = DateTime.Now.AddHours(-1).ToString("yyyy-MM-dd HH:mm:ss");
		StartVillage(endpoint => endpoint == "PRESENT_FROMPRESENTLIST" ? LocalServer.Answer(100, "[{\"id\":31,\"item_idx\":5001,\"Amount\":2,\"kind\":0,\"division2\":1,\"division1\":11,\"sendTime\":\"" + sent + "\"}]")
			: endpoint == "PRESENT_TAKEPRESENT" ? LocalServer.Answer(100, "{\"item_kind\":5001,\"amount\":2}")
			: LocalServer.Answer(100));
		Click(Anchor + "MainIconUI/Btn_Present");
		string slot = Anchor + "Present/PresentUI/List/UIGrid/Present_1/";
		Assert.Equal("Quest 2", Label(slot + "Msg"));
		Assert.Null(GameObject.Find(Anchor + "Present/PresentUI/List/UIGrid/Present_2"));

		ClickAndWait(slot + "BG_SENDER/Icon");

		Assert.Contains("present_index=31", server.Sent("PRESENT_TAKEPRESENT").Single());
		Assert.Null(GameObject.Find(slot));
		Assert.Equal(2, WorldData.Instance.m_playerData.GetInvenItemByDataIndex(31).Amount);
	}

	[Fact]
	public void TheFriendButtonListsTheFriendsTheServerGivesAndTheirCount()
	{
		string login = DateTime.Now.AddHours(-2).ToString("yyyy-MM-dd HH:mm:ss");
		StartVillage(endpoint => endpoint == "FRIEND_MYFRIENDLIST"
			? LocalServer.Answer(100, "[{\"CharID\":\"Ann\",\"FriendCode\":1002,\"GarmunLevel\":4,\"Job\":2,\"LastLoginTime\":\"" + login + "\",\"enable\":1},{\"CharID\":\"null\",\"Job\":1}]")
			: LocalServer.Answer(100));

		Click(Anchor + "MainIconUI/Btn_Friend");

		string list = Anchor + "Friend/PanelFriend/FriendList/";
		Assert.Equal("Ann", Label(list + "MyFriendList/UIGrid/Friend_1/FriendName"));
		Assert.Equal("4", Label(list + "MyFriendList/UIGrid/Friend_1/Level"));
		Assert.Equal(1002, GameObject.Find(list + "MyFriendList/UIGrid/Friend_1").GetComponent<SaveFriendUserCode>().UserCode);
		Assert.Null(GameObject.Find(list + "MyFriendList/UIGrid/Friend_2"));
		Assert.Equal("(1/30)", Label(list + "Friend_number"));
	}
}
