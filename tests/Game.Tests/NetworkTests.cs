using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

// The game's requests against a local server that records each request and gives the queued
// answers in turn.
public class NetworkTests : IDisposable
{
	const string OK_ANSWER = "{\"response_code\":100,\"response_message\":{\"deck_no\":1}}";

	readonly Queue<string> answers = new Queue<string>();
	readonly LocalServer server;

	public NetworkTests()
	{
		Host.Reset();
		server = new LocalServer(endpoint => answers.Dequeue());
		NetworkConnect.baseUrl = server.BaseUrl;
	}

	public void Dispose()
	{
		server.Dispose();
	}

	static APITestModule DeckInfoCaller()
	{
		APITestModule module = new GameObject("APITest").AddComponent<APITestModule>();
		module.DeckInfoLabel = new GameObject("DeckInfoLabel").AddComponent<UILabel>();
		module.StartCoroutine(module.DeckInfoAPI());
		return module;
	}

	[Fact]
	public void RequestCarriesFormAndSessionHeaderAndItsAnswerReachesTheCaller()
	{
		answers.Enqueue(OK_ANSWER);
		NetworkConnect.Instance._Header = new Hashtable { { "UserCode", 7 }, { "Token", "tk" } };

		APITestModule module = DeckInfoCaller();

		Assert.True(Host.RunUntil(() => module.DeckCount == 1, 10f));
		Assert.Equal(new[] { "DECK_GETDECKSTAT deck_no=1" }, server.Requests);
		Assert.Equal("7", server.Headers[0]["UserCode"]);
		Assert.Equal("tk", server.Headers[0]["Token"]);
		Assert.Equal("Success : 1 번 성공", module.DeckInfoLabel.text);
	}

	[Fact]
	public void FailedRequestWaitsOnTheRetryPanelAndRetrySendsItAgain()
	{
		answers.Enqueue(null);
		answers.Enqueue(OK_ANSWER);
		BlockPannel block = new GameObject("BlockPannel").AddComponent<BlockPannel>();
		block.panel = new GameObject("Panel").AddComponent<UIPanel>();
		block.panel.gameObject.AddComponent<Animation>();
		block.block = new GameObject("Block");
		block.indicator = new GameObject("Indicator");
		block.ErrBox = new GameObject("ErrBox");
		block.msg = new GameObject("Msg").AddComponent<UILabel>();
		block.btnCritical = new GameObject("Critical");
		block.btnOK = new GameObject("OK");
		block.ErrBox.SetActive(false);

		APITestModule module = DeckInfoCaller();

		Assert.True(Host.RunUntil(() => block.ErrBox.activeSelf, 10f));
		Assert.True(block.btnOK.activeSelf);
		Host.Run(1f);
		Assert.Equal(0, module.DeckCount);

		block.SendMessage("onRetry");

		Assert.True(Host.RunUntil(() => module.DeckCount == 1, 10f));
		Assert.Equal(2, server.Count);
		Assert.False(block.ErrBox.activeSelf);
	}

	// the start's bot command, as the test scene's BotTester runs a bot
	[Theory]
	[InlineData(100, true)]
	[InlineData(101, false)]
	public void BotStepSendsItsFormAndAnAnswerOtherThan100StopsTheBot(int code, bool finishes)
	{
		answers.Enqueue(LocalServer.Answer(code, "{}"));

		Assert.Equal(finishes, Bots.Run("VersionCheckBot", 10f));
		Assert.Equal(new[] { "SYSTEM_VERSION_CHECK version=" + DunCallSample.NetVersion }, server.Requests);
	}

	// a dungeon bot's login and lobby steps answered, then its entry refused
	[Fact]
	public void ADungeonBotStopsAtItsEntryWhenTheEntryIsAnsweredOtherThan100()
	{
		answers.Enqueue(LocalServer.Answer(100, "{}"));
		answers.Enqueue(LocalServer.Answer(100, "{\"UserCode\":7,\"token\":\"tk\",\"char\":1}"));
		for (int i = 0; i < 13; i++) answers.Enqueue(LocalServer.Answer(100, "{}"));
		answers.Enqueue(LocalServer.Answer(101, "{}"));

		Assert.False(Bots.Run("Dungeon_Type_1_Bot", 60f));
		Assert.StartsWith("DUNGEON_DUNGEONIN ", server.Requests[server.Count - 1]);
	}
}
