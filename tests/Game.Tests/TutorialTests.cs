using System.Linq;
using UnityEngine;
using Xunit;

// The first tutorial dungeon a new character is sent to, as the start's dungeon scene joins it.
public partial class VillageTests
{
	const string Guide = "/UI Root (2D)/Tutorial/Window/";

	[Fact]
	public void ANewCharacterIsWalkedThroughTheTutorialDungeonToTheVillage()
	{
		// a new warrior whose login found no cleared tutorial, sent on as Login.gotoVillage does
		Login.UserCode = 1;
		Start("Loading", endpoint => endpoint == "QUEST_TUTORIALCOMPLETE"
			? LocalServer.Answer(100, "{\"reward1_kind\":0,\"reward2_kind\":0,\"reward3_kind\":0}")
			: LocalServer.Answer(100));
		Host.RegisterScene("POPOVillage", () => { });
		for (var load = XMLSingleton.Instance.DownloadXML(); load.MoveNext(); ) { }
		Global.Dungeon_Start = Global.Dungeon_Reward = false;
		DungeonGlobal.DUNGEONAUTO = false;
		DungeonGlobal.Half_Auto = true;
		WorldData.Instance.m_playerData.m_charData.SetCurChar(Define.JobClass.Warr);
		NewTutorialManger.initForFirstTutorial();
		EnterLoadPage.Loading_Number = Define.Loading_Scene.Loading_Dungeon_Scene;

		// the talk, then the arrow on the auto button, which turns auto play on
		Assert.True(Host.RunUntil(() => GameObject.Find(Guide + "Talk") != null, 20f));
		Host.Run(4f);
		Click(Guide + "Talk");
		Click(Guide + "Arrow");
		Assert.True(DungeonGlobal.DUNGEONAUTO);
		// a monster killed brings the last talk, which saves the tutorial and goes to the village
		Assert.True(Host.RunUntil(() => GameObject.Find(Guide + "Talk") != null, 60f));
		Host.Run(4f);
		Click(Guide + "Talk");
		Assert.True(Host.RunUntil(() => Application.loadedLevelName == "POPOVillage", 20f));

		Assert.Equal("tutorial_index=50331648", server.Sent("QUEST_TUTORIALCOMPLETE").Single().Split(' ')[1]);
		Login.UserCode = 0;
	}
}
