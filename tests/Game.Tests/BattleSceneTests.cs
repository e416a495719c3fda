using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using SimpleJSON;
using UnityEngine;
using Xunit;

// The start's battle scenes run through the frame loop from their builders, the end of a battle
// answered by a local listener standing in as the game server.
public class BattleSceneTests : IDisposable
{
	readonly HttpListener listener = new HttpListener();
	readonly List<string> requests = new List<string>();
	readonly string savedBaseUrl = NetworkConnect.baseUrl;

	public BattleSceneTests()
	{
		Host.Reset();
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		NetworkConnect.baseUrl = "http://127.0.0.1:" + port + "/";
		listener.Prefixes.Add(NetworkConnect.baseUrl);
		listener.Start();
		new Thread(Serve) { IsBackground = true }.Start();
		Scenes.Register();
	}

	public void Dispose()
	{
		listener.Close();
		NetworkConnect.baseUrl = savedBaseUrl;
	}

	// a battle's end: the dungeon's answered with its rewards, the arena's with its points
	void Serve()
	{
		while (true)
		{
			HttpListenerContext ctx;
			try { ctx = listener.GetContext(); } catch (Exception) { return; }
			string body = new StreamReader(ctx.Request.InputStream).ReadToEnd();
			lock (requests) requests.Add(ctx.Request.Url.AbsolutePath.Trim('/') + " " + body);
			byte[] bytes = Encoding.UTF8.GetBytes("{\"response_code\":100,\"response_message\":" + (ctx.Request.Url.AbsolutePath.EndsWith("BATTLE_RESULT")
				? "{\"Battle_point\":{\"beforePoint\":1000,\"acquirePoint\":20,\"victories\":1,\"victory_point\":0}}}"
				: "{\"exp_info\":{\"Level\":1,\"Exp\":15,\"JobLevel\":5,\"JobExp\":415,\"JobLevelMaxExp\":500,\"pos2Level\":2,\"pos2Exp\":115,\"pos2LevelMaxExp\":250},"
				+ "\"dungeon_reward\":{\"DRT_RewCExp\":15,\"DRT_RewMoney\":75,\"DRT_RewItem\":0,\"DRT_RewCard\":0},"
				+ "\"quest_clear\":{\"isClear\":0},\"daily_quest\":{\"isClear\":0}}}"));
			ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
			ctx.Response.Close();
		}
	}

	// WorldData and the tables as the login leaves them: a level 5 warrior and a pet in deck 1
	static void LoggedIn()
	{
		bool loaded = false;
		XMLSingleton tables = Singleton<XMLSingleton>.Instance;
		tables.StartCoroutine(tables.DownloadXML(() => loaded = true));
		Host.RunUntil(() => loaded, 5f);
		// a fresh start of the game: new player data, no battle on, auto play off
		Singleton<WorldData>.isInit = false;
		Global.Dungeon_Start = Global.Dungeon_Reward = false;
		DungeonGlobal.DUNGEONAUTO = false;
		DungeonGlobal.Half_Auto = true;
		PlayerData player = Singleton<WorldData>.Instance.m_playerData;
		player.m_charData.SetCurChar(Define.JobClass.Warr);
		CharJobData job = player.m_charData.GetCurJobData();
		job.Level = 5;
		job.isHaved = true;
		job.SetTableIndex();
		player.m_petInvenData.AddNewPetItem(501, 201);
		player.m_deckData.SetDeckData(1, new ResponseData { isOK = true, responseCode = 100, node = JSON.Parse("{\"pos1_info\":\"char\",\"pos2_info\":{\"pet_index\":\"501\"},\"pos3_info\":\"0\",\"pos4_info\":\"0\"}") });
		player.m_addStatGuageData.SetXMLData();
		player.LastClearDunIndex = 0;
	}

	// dungeon 1 entered as the login left the player, monsters met with the auto button on
	void EnterDungeon()
	{
		LoggedIn();
		Global.DungeonIndex = 1;
		DungeonGlobal.m_gDunType = Define.DungeonType.NORMAL;
		// the party as the dungeon's entry hands it on once the server let the player in
		for (var entry = DungeonGlobal.SetDungeonInPetData(); entry.MoveNext(); ) { }
		EnterLoadPage.Loading_Number = Define.Loading_Scene.Loading_Dungeon_Scene;
		Application.LoadLevel("Dungeon");

		Host.RunUntil(() => Global.Dungeon_Start, 10f);
		GameObject auto = GameObject.Find("UI Root (2D)/Camera/Anchor/DungeonUI/MainUI/Auto");
		UICamera.Click(auto);
		UICamera.Click(auto);
		Assert.True(Host.RunUntil(() => DungeonGlobal.Monsters.Count > 0, 30f));
		Assert.Single(DungeonGlobal.Pets);
	}

	[Fact]
	public void TheDungeonSpawnsItsMonstersTheHeroFightsThemAndTheEndIsReportedToTheServer()
	{
		EnterDungeon();

		// the hero's skills also find a combo, which its end sends first
		Assert.True(Host.RunUntil(() => requests.Any(r => r.StartsWith("DUNGEON_DUNGEONOUT")), 300f));
		Assert.StartsWith("DUNGEON_DUNGEONOUT clear_code=1&dungeon_index=1", requests.First(r => r.StartsWith("DUNGEON_DUNGEONOUT")));
		Assert.True(Host.RunUntil(() => Singleton<WorldData>.Instance.m_playerData.Gold == 75, 10f));
		Assert.Equal(1, Singleton<WorldData>.Instance.m_playerData.LastClearDunIndex);
		Assert.Equal(2, Singleton<WorldData>.Instance.m_playerData.GetPetByDataIndex(501).Level);
	}

	[Fact]
	public void AHeroKilledInTheDungeonReportsAFailureAndCountsTheDeath()
	{
		EnterDungeon();
		// a combo the login listed as found before, which the end does not send again
		Singleton<WorldData>.Instance.m_playerData.m_comboSkillData.SetComboSkillData(JSON.Parse("[{\"RewardIndex\":9001}]"));
		DungeonGlobal.P_CTR.NOW_HP = 1;

		Assert.True(Host.RunUntil(() => requests.Count > 0, 300f));
		Assert.StartsWith("DUNGEON_DUNGEONOUT clear_code=2&dungeon_index=1", requests[0]);
		Assert.DoesNotContain(requests, r => r.StartsWith("QUEST_LINKSKILLREWARD"));
		Assert.Equal(1, Singleton<WorldData>.Instance.m_playerData.DeathCnt);
		Assert.Equal(0, Singleton<WorldData>.Instance.m_playerData.LastClearDunIndex);
	}

	[Fact]
	public void AMonstersCriticalOnAPetIsItsPercentAsOnTheHero()
	{
		EnterDungeon();
		PETCTR pet = DungeonGlobal.Pets[0].GetComponent<PETCTR>();
		// the first monster that goes for the hero, turned on the pet
		MonScript monster = null;
		Assert.True(Host.RunUntil(() => (monster = DungeonGlobal.Monsters.Where(m => m != null).Select(m => m.GetComponent<MonScript>())
			.FirstOrDefault(m => m.getTARGET() != null)) != null, 60f));
		Assert.True(monster.setTARGET(pet.gameObject));
		var hits = (Queue<CreatureBase.ATT_DAMAGE>)typeof(CreatureBase).GetField("m_ATT_DAMAGE", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(pet);

		// a hit of 100 lands as 100, a critical as 120
		foreach (float critical in new[] { 0f, 100f })
		{
			monster.MT_Critical = critical;
			hits.Clear();
			typeof(MonScript).GetMethod("DamageProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(monster, new object[] { 100 });
			Assert.Equal(critical == 0f ? 100 : 120, hits.Last().damage);
		}
	}

	[Fact]
	public void TheColosseumPutsBothTeamsInTheArenaAndTheirFightsResultIsReportedToTheServer()
	{
		LoggedIn();
		Singleton<WorldData>.Instance.m_playerData.NickName = "Hero";
		// the rival search's answer, as the arena window reads it: a level 1 hunter alone
		EventPetBattle window = new GameObject("PetBattle").AddComponent<EventPetBattle>();
		window.enabled = false;
		ColGlobal.clearPVP_Info();
		window.setMyPVPData(ColGlobal.addMyTeamInfo);
		window.setPVPData(JSON.Parse("{\"pos1_info\":\"char\",\"pos2_info\":\"0\",\"pos3_info\":\"0\",\"pos4_info\":\"0\","
			+ "\"char_info\":{\"job_index\":11,\"job_level\":1,\"job_value\":0,"
			+ "\"scroll1\":0,\"scroll2\":0,\"scroll3\":0,\"scroll4\":0,\"scroll5\":0,\"scroll6\":0,\"scroll7\":0}}"), ColGlobal.addEnemyTeamInfo);
		ColGlobal.rivalData.setData(2002, "Rival");
		EnterLoadPage.Loading_Number = Define.Loading_Scene.Loading_Colosseum_Scene;
		Application.LoadLevel("Colosseum");

		Assert.True(Host.RunUntil(() => requests.Count > 0, 400f));
		// the warrior outfights the level 1 hunter: a win (0) against the rival found
		Assert.Equal("BATTLE_RESULT result=0&rival_UserCode=2002", requests[0]);
		Assert.True(Host.RunUntil(() => ColGlobal.Col_Global.ResultPanel.gameObject.activeSelf, 10f));
		Assert.Equal(1020, Singleton<WorldData>.Instance.m_playerData.BattlePoint);
	}
}
