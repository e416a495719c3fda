using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

// The tests' game server on a free port of 127.0.0.1: it answers each request from a function of
// its endpoint (null answers a failed request, status 500) and keeps "ENDPOINT form" of each, with
// its headers. The game reaches it at BaseUrl, or through HTTP_PROXY at ProxyUrl for the fixed
// addresses in its code. Dispose puts NetworkConnect.baseUrl and HTTP_PROXY back.
sealed class LocalServer : IDisposable
{
	readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
	readonly Func<string, string> answer;
	readonly string savedBaseUrl = NetworkConnect.baseUrl;
	public readonly List<string> Requests = new List<string>();
	public readonly List<Dictionary<string, string>> Headers = new List<Dictionary<string, string>>();
	// a file served as it is for its endpoint (a CDN's), where it gives one
	public Func<string, byte[]> Files = endpoint => null;

	public string ProxyUrl { get { return "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port; } }
	public string BaseUrl { get { return ProxyUrl + "/"; } }

	public LocalServer(Func<string, string> answer)
	{
		this.answer = answer;
		listener.Start();
		Task.Run(async () =>
		{
			while (true)
			{
				TcpClient client;
				try { client = await listener.AcceptTcpClientAsync(); } catch { return; }
				_ = Task.Run(() => Serve(client));
			}
		});
	}

	void Serve(TcpClient client)
	{
		using (client)
		using (NetworkStream stream = client.GetStream())
			while (true)
			{
				StringBuilder head = new StringBuilder();
				while (!head.ToString().EndsWith("\r\n\r\n"))
				{
					int b = stream.ReadByte();
					if (b < 0) return;
					head.Append((char)b);
				}
				string[] lines = head.ToString().Split("\r\n");
				string target = lines[0].Split(' ')[1];
				string endpoint = (target.StartsWith("/") ? target : new Uri(target).AbsolutePath).Trim('/');
				Dictionary<string, string> headers = lines.Skip(1).Where(l => l.Contains(':'))
					.ToDictionary(l => l.Substring(0, l.IndexOf(':')), l => l.Substring(l.IndexOf(':') + 1).Trim(), StringComparer.OrdinalIgnoreCase);
				string length;
				byte[] body = new byte[headers.TryGetValue("Content-Length", out length) ? int.Parse(length) : 0];
				for (int read = 0; read < body.Length; ) read += stream.Read(body, read, body.Length - read);
				string text;
				lock (Requests)
				{
					Requests.Add(endpoint + " " + WebUtility.UrlDecode(Encoding.UTF8.GetString(body)));
					Headers.Add(headers);
					text = answer(endpoint);
				}
				byte[] payload = Files(endpoint) ?? Encoding.UTF8.GetBytes(text ?? string.Empty);
				byte[] reply = Encoding.ASCII.GetBytes((text == null ? "HTTP/1.1 500 Internal Server Error" : "HTTP/1.1 200 OK")
					+ "\r\nContent-Type: application/json\r\nContent-Length: " + payload.Length + "\r\n\r\n");
				stream.Write(reply, 0, reply.Length);
				stream.Write(payload, 0, payload.Length);
			}
	}

	public static string Answer(int code, string data = "[]") { return "{\"response_code\":" + code + ",\"response_message\":" + data + "}"; }

	public int Count { get { lock (Requests) return Requests.Count; } }

	public string[] Sent(string endpoint) { lock (Requests) return Requests.Where(r => r.StartsWith(endpoint + " ")).ToArray(); }

	public void Dispose()
	{
		listener.Stop();
		NetworkConnect.baseUrl = savedBaseUrl;
		Environment.SetEnvironmentVariable("HTTP_PROXY", null);
	}
}
