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

// The game's requests against a local HTTP listener that records each request and gives the
// queued answers in turn.
public class NetworkTests : IDisposable
{
	const string OK_ANSWER = "{\"response_code\":100,\"response_message\":{\"deck_no\":1}}";

	readonly HttpListener listener = new HttpListener();
	readonly List<string> requests = new List<string>();
	readonly Queue<KeyValuePair<int, string>> answers = new Queue<KeyValuePair<int, string>>();
	readonly string savedBaseUrl = NetworkConnect.baseUrl;

	public NetworkTests()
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
	}

	public void Dispose()
	{
		listener.Close();
		NetworkConnect.baseUrl = savedBaseUrl;
	}

	void Serve()
	{
		while (true)
		{
			HttpListenerContext ctx;
			try { ctx = listener.GetContext(); } catch (Exception) { return; }
			string body = new StreamReader(ctx.Request.InputStream).ReadToEnd();
			KeyValuePair<int, string> answer;
			lock (requests)
			{
				requests.Add(ctx.Request.Url.AbsolutePath + " " + body + " " + ctx.Request.Headers["UserCode"] + " " + ctx.Request.Headers["Token"]);
				answer = answers.Dequeue();
			}
			ctx.Response.StatusCode = answer.Key;
			byte[] bytes = Encoding.UTF8.GetBytes(answer.Value);
			ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
			ctx.Response.Close();
		}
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
		answers.Enqueue(new KeyValuePair<int, string>(200, OK_ANSWER));
		NetworkConnect.Instance._Header = new Hashtable { { "UserCode", 7 }, { "Token", "tk" } };

		APITestModule module = DeckInfoCaller();

		Assert.True(Host.RunUntil(() => module.DeckCount == 1, 10f));
		Assert.Equal(new[] { "/DECK_GETDECKSTAT deck_no=1 7 tk" }, requests);
		Assert.Equal("Success : 1 번 성공", module.DeckInfoLabel.text);
	}

	[Fact]
	public void FailedRequestWaitsOnTheRetryPanelAndRetrySendsItAgain()
	{
		answers.Enqueue(new KeyValuePair<int, string>(500, "down"));
		answers.Enqueue(new KeyValuePair<int, string>(200, OK_ANSWER));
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
		Assert.Equal(2, requests.Count);
		Assert.False(block.ErrBox.activeSelf);
	}

	// the start's bot command, as the test scene's BotTester runs a bot
	[Theory]
	[InlineData(100, true)]
	[InlineData(101, false)]
	public void BotStepSendsItsFormAndAnAnswerOtherThan100StopsTheBot(int code, bool finishes)
	{
		answers.Enqueue(new KeyValuePair<int, string>(200, "{\"response_code\":" + code + ",\"response_message\":{}}"));

		Assert.Equal(finishes, Bots.Run("VersionCheckBot", 10f));
		Assert.Equal(new[] { "/SYSTEM_VERSION_CHECK version=" + DunCallSample.NetVersion + "  " }, requests);
	}
}
