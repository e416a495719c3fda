using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

// The start's scenes run through the frame loop, with a local listener standing in as the proxy
// that every request of the game goes through.
public class StartTests
{
	// answers one proxied request with body and keeps its request line
	sealed class OneAnswerProxy : IDisposable
	{
		readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		public string RequestLine;
		public string Url { get { return "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port; } }

		public OneAnswerProxy(string body)
		{
			listener.Start();
			Task.Run(() =>
			{
				using (TcpClient client = listener.AcceptTcpClient())
				using (NetworkStream stream = client.GetStream())
				{
					StringBuilder head = new StringBuilder();
					while (!head.ToString().EndsWith("\r\n\r\n")) head.Append((char)stream.ReadByte());
					RequestLine = head.ToString().Split('\r')[0];
					byte[] payload = Encoding.UTF8.GetBytes(body);
					byte[] answer = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: application/json\r\nContent-Length: " + payload.Length + "\r\nConnection: close\r\n\r\n");
					stream.Write(answer, 0, answer.Length);
					stream.Write(payload, 0, payload.Length);
				}
			});
		}

		public void Dispose() { listener.Stop(); }
	}

	static void RunLogo(string proxy)
	{
		Host.Reset();
		Scenes.Register();
		Host.RegisterScene("Login", () => { });
		NetworkConnect.baseUrl = Define.Define.BASE_URL;
		Environment.SetEnvironmentVariable("HTTP_PROXY", proxy);
		try
		{
			Application.LoadLevel("Logo");
			Host.RunUntil(() => Application.loadedLevelName == "Login", 10f);
		}
		finally
		{
			Environment.SetEnvironmentVariable("HTTP_PROXY", null);
		}
	}

	[Fact]
	public void LogoAppliesTheRegionThatGeoIPAnswersAndGoesOnToLogin()
	{
		using (OneAnswerProxy proxy = new OneAnswerProxy("{\"country_code\":\"US\",\"continent_code\":\"NA\",\"timezone\":\"America/New_York\"}"))
		{
			RunLogo(proxy.Url);
			Assert.Equal("GET " + GeoIP.GeoIPData.url + " HTTP/1.1", proxy.RequestLine);
		}
		Assert.Equal("Login", Application.loadedLevelName);
		Assert.Equal(Define.Define.BASE_URL_A, NetworkConnect.baseUrl);
	}

	[Fact]
	public void LogoGoesOnToLoginWithTheDefaultServerWhenGeoIPFails()
	{
		TcpListener closed = new TcpListener(IPAddress.Loopback, 0);
		closed.Start();
		string url = "http://127.0.0.1:" + ((IPEndPoint)closed.LocalEndpoint).Port;
		closed.Stop();

		RunLogo(url);

		Assert.Equal("Login", Application.loadedLevelName);
		Assert.Equal(Define.Define.BASE_URL, NetworkConnect.baseUrl);
	}
}
