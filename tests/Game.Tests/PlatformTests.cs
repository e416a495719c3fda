using System;
using System.Collections.Generic;
using System.IO;
using SmartLocalization;
using UnityEngine;
using Xunit;

// The game's real-money purchases against the store stand-ins, which answer every payment unpaid,
// with the game server's merchant calls answered by a local server.
public class PlatformTests : IDisposable
{
	/// <summary>
	/// Every endpoint a test reaches needs an entry here first, since the server's lookup throws
	/// for any other.
	/// </summary>
	readonly Dictionary<string, string> answers = new Dictionary<string, string>();
	readonly LocalServer server;
	readonly TextWriter savedOut = Console.Out;
	readonly StringWriter output = new StringWriter();

	public PlatformTests()
	{
		Host.Reset();
		server = new LocalServer(endpoint => answers[endpoint]);
		NetworkConnect.baseUrl = server.BaseUrl;
		answers[netURL.MERCHANT_GETPAYLOAD] = LocalServer.Answer(100, "{\"payload\":\"pl\"}");
		// The tests wait for lines the game prints, so its console output is captured until
		// Dispose puts the saved writer back.
		Console.SetOut(output);
	}

	public void Dispose()
	{
		Console.SetOut(savedOut);
		server.Dispose();
	}

	[Fact]
	public void ShopPurchaseOnGooglePlayAnswersUnpaidAndTheShopReportsItCancelled()
	{
		answers[netURL.MERCHANT_LOADITEM] = LocalServer.Answer(100);
		GameObject go = new GameObject("EventStore");
		// Kept inactive until the buy event manager and its windows are set, since Unity runs
		// Awake on the components only once the object is active.
		go.SetActive(false);
		EventStore store = go.AddComponent<EventStore>();
		store.m_BuyEventManager = go.AddComponent<BuyEventManager>();
		store.m_BuyEventManager.m_FirstBuyWindow = new GameObject("FirstBuy").AddComponent<FirstBuyWindow>();
		store.m_BuyEventManager.m_MonthlyBuyWindow = new GameObject("MonthlyBuy").AddComponent<MonthlyBuyWindow>();
		go.SetActive(true);
		Host.Frame();

		store.StartCoroutine(store.GetPayloadAPI("diamond_100"));

		// The cancelled line carries the store's code 1 and the game's code.473 text, followed by
		// a colon.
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
