using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using SmartLocalization;
using UnityEngine;
using Xunit;

// The game's real-money purchases against the store stand-ins, which answer every payment unpaid,
// with the game server's merchant calls answered by a local listener.
public class PlatformTests : IDisposable
{
	readonly HttpListener listener = new HttpListener();
	readonly Dictionary<string, string> answers = new Dictionary<string, string>();
	readonly string savedBaseUrl = NetworkConnect.baseUrl;
	readonly TextWriter savedOut = Console.Out;
	readonly StringWriter output = new StringWriter();

	public PlatformTests()
	{
		Host.Reset();
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		NetworkConnect.baseUrl = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
		probe.Stop();
		listener.Prefixes.Add(NetworkConnect.baseUrl);
		listener.Start();
		new Thread(Serve) { IsBackground = true }.Start();
		answers["/MERCHANT_GETPAYLOAD"] = "{\"response_code\":100,\"response_message\":{\"payload\":\"pl\"}}";
		Console.SetOut(output);
	}

	public void Dispose()
	{
		Console.SetOut(savedOut);
		listener.Close();
		NetworkConnect.baseUrl = savedBaseUrl;
	}

	void Serve()
	{
		while (true)
		{
			HttpListenerContext ctx;
			try { ctx = listener.GetContext(); } catch (Exception) { return; }
			string body;
			ctx.Response.StatusCode = answers.TryGetValue(ctx.Request.Url.AbsolutePath, out body) ? 200 : 404;
			byte[] bytes = Encoding.UTF8.GetBytes(body ?? string.Empty);
			ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
			ctx.Response.Close();
		}
	}

	[Fact]
	public void ShopPurchaseOnGooglePlayAnswersUnpaidAndTheShopReportsItCancelled()
	{
		answers["/MERCHANT_LOADITEM"] = "{\"response_code\":100,\"response_message\":[]}";
		GameObject go = new GameObject("EventStore");
		go.SetActive(false);
		EventStore store = go.AddComponent<EventStore>();
		store.m_BuyEventManager = go.AddComponent<BuyEventManager>();
		store.m_BuyEventManager.m_FirstBuyWindow = new GameObject("FirstBuy").AddComponent<FirstBuyWindow>();
		store.m_BuyEventManager.m_MonthlyBuyWindow = new GameObject("MonthlyBuy").AddComponent<MonthlyBuyWindow>();
		go.SetActive(true);
		Host.Frame();

		store.StartCoroutine(store.GetPayloadAPI("diamond_100"));

		string cancelled = "1:" + LanguageManager.Instance.GetTextValue("code.473") + ":";
		Assert.True(Host.RunUntil(() => output.ToString().Contains(cancelled), 10f), output.ToString());
	}

	[Fact]
	public void NaverPaymentAnswersUnpaidAndTheSampleShowsTheFailure()
	{
		NIAPSample sample = new GameObject("NIAPSample").AddComponent<NIAPSample>();

		sample.StartCoroutine("GetPayloadAPI", "1000017817");

		Assert.True(Host.RunUntil(() => output.ToString().Contains("requestPayment error code : "), 10f), output.ToString());
	}
}
