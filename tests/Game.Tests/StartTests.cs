using System;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

// The start's scenes run through the frame loop, with a local server standing in as the proxy
// that every request of the game goes through.
public class StartTests
{
	/// <summary>
	/// Login is registered empty, so the run stops at the switch to it.
	/// </summary>
	static void RunLogo(string proxy)
	{
		Host.Reset();
		Scenes.Register();
		Host.RegisterScene("Login", () => { });
		// The base URL is static and outlives a test, so each run starts from the default.
		NetworkConnect.baseUrl = Define.Define.BASE_URL;
		Environment.SetEnvironmentVariable("HTTP_PROXY", proxy);
		try
		{
			Application.LoadLevel("Logo");
			Host.RunUntil(() => Application.loadedLevelName == "Login", 10f);
		}
		finally
		{
			// Cleared even on failure, so later tests do not send requests through this proxy.
			Environment.SetEnvironmentVariable("HTTP_PROXY", null);
		}
	}

	[Fact]
	public void LogoAppliesTheRegionThatGeoIPAnswersAndGoesOnToLogin()
	{
		using (LocalServer proxy = new LocalServer(endpoint => "{\"country_code\":\"US\",\"continent_code\":\"NA\",\"timezone\":\"America/New_York\"}"))
		{
			RunLogo(proxy.ProxyUrl);
			// Exactly one request is made, to geoip.
			Assert.Equal(new[] { "geoip " }, proxy.Requests);
			Assert.Equal("Login", Application.loadedLevelName);
			// A US/NA answer switches to BASE_URL_A.
			Assert.Equal(Define.Define.BASE_URL_A, NetworkConnect.baseUrl);
		}
	}

	[Fact]
	public void LogoGoesOnToLoginWithTheDefaultServerWhenGeoIPFails()
	{
		// A port is bound and then freed, so nothing listens on it and the connection is refused.
		TcpListener closed = new TcpListener(IPAddress.Loopback, 0);
		closed.Start();
		string url = "http://127.0.0.1:" + ((IPEndPoint)closed.LocalEndpoint).Port;
		closed.Stop();

		RunLogo(url);

		Assert.Equal("Login", Application.loadedLevelName);
		Assert.Equal(Define.Define.BASE_URL, NetworkConnect.baseUrl);
	}
}
