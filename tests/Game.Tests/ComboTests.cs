using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// A combo skill found in a fight, as the start's village and dungeon scenes join it: the hero's two
// skills cast on auto in the combo table's pattern, the combo sent at the dungeon's end and the
// skill book back in the village, each request answered by the village tests' listener.
public partial class VillageTests
{
	[Fact]
	public void AComboTheHerosSkillsMakeInAFightIsSentAtItsEndAndTheBookShowsItAsNew()
	{
		Login.UserCode = 1;
		ForgetBook();
		StartVillage(endpoint => endpoint == "DECK_GETDECKSTAT" ? DeckStat
			: endpoint == "DUNGEON_DUNGEONIN" ? Entered
			: endpoint == "DUNGEON_DUNGEONOUT" ? LocalServer.Answer(100, "{\"exp_info\":{\"Level\":1,\"Exp\":15,\"JobLevel\":5,\"JobExp\":415,\"JobLevelMaxExp\":500},"
				+ "\"dungeon_reward\":{\"DRT_RewCExp\":15,\"DRT_RewMoney\":75,\"DRT_RewItem\":0,\"DRT_RewCard\":0},\"quest_clear\":{\"isClear\":0},\"daily_quest\":{\"isClear\":0}}")
			: endpoint == "QUEST_LINKSKILLREWARD" ? LocalServer.Answer(100, "[9001]")
			: LocalServer.Answer(100));
		PlayerAt(1);
		// the last run played on full auto, as the tutorial leaves it, so the dungeon starts on it
		DungeonGlobal.Half_Auto = false;
		DungeonGlobal.DUNGEONAUTO = true;

		Click(Anchor + "MainIconUI/Btn_Dungeon");
		Click(Anchor + "DungeonType/Type_Normal");
		Click(Anchor + "DungeonInfo/Info/Btn_Start");
		Click(Anchor + "DungeonEnterStep/UI_Dungeon/Btn_EnterDungeon");
		Click(Anchor + "DungeonFriend/Window/Btn_Enter");
		Host.RunUntil(() => Application.loadedLevelName == "Dungeon", 10f);
		Host.RunUntil(() => server.Sent("QUEST_LINKSKILLREWARD").Any(), 300f);

		Assert.Equal("QUEST_LINKSKILLREWARD skill_index[]=9001", server.Sent("QUEST_LINKSKILLREWARD").Single());
		Host.RunUntil(() => GameObject.Find(DungeonEnd + "MoveBtn/GoVillage") != null, 30f);
		Click(DungeonEnd + "MoveBtn/GoVillage");
		Host.RunUntil(() => GameObject.Find(Anchor + "MainIconUI/Toast/Box") != null, 20f);
		string name = XMLSingleton.Instance.FindSkillList(9001).name;
		Assert.Equal(name, Label(Anchor + "MainIconUI/Toast/Box/Text"));

		Click(Anchor + "MainIconUI/Btn_Collection");
		Click(Anchor + "Collection/Collect/Btn_SkillBook");
		Assert.Equal("1 / 1", Label(SkillBook + "Count"));
		Assert.Equal("No. 1 " + name, Label(SkillBook + "List/Grid/item0/Number"));
		Assert.Equal("A", Label(SkillBook + "List/Grid/item0/Show/Cover2/Label"));
		Assert.NotNull(GameObject.Find(SkillBook + "List/Grid/item0/Show/New"));
		Login.UserCode = 0;
		ForgetBook();
	}

	// the book's rows keep the combo data of the first player whose book opens in a run: another
	// test's book reads its own player's
	static void ForgetBook()
	{
		foreach (System.Type row in new[] { typeof(SkillBookItemBehavior), typeof(SkillBookItemLevelUpBtn) })
			row.GetField("refComboSkillData", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
	}
}
