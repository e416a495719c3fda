// Stand-in for UnityEngine.WWW and WWWForm: real HTTP through HttpClient, sent through the proxy that the HTTP_PROXY setting names when the request is made (this machine's addresses go direct); a download is logged, and LoadFromCacheOrDownload keeps each file by address and version in the data folder's cache.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        static HttpClient client;
        static string clientProxy;

        // a client for the proxy setting as it is now
        static HttpClient Client()
        {
            string proxy = Environment.GetEnvironmentVariable("HTTP_PROXY");
            lock (inFlight)
            {
                if (client == null || proxy != clientProxy)
                {
                    var handler = new HttpClientHandler { UseProxy = !string.IsNullOrEmpty(proxy) };
                    if (handler.UseProxy) handler.Proxy = new System.Net.WebProxy(proxy, true);
                    client = new HttpClient(handler);
                    clientProxy = proxy;
                }
                return client;
            }
        }
        // the requests not yet seen finished at a frame's start
        static readonly List<WWW> inFlight = new List<WWW>();

        readonly Task task;
        // finished as a frame's start saw it, so that each coroutine of a frame sees the same requests
        // finished, whatever order the answers came in
        bool done;
        byte[] body = new byte[0];
        string failure;
        // where a download from the cache's address goes once it is done
        string cacheFile;

        public string url { get; private set; }

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
        public WWW(string url, byte[] postData) : this(url, postData, null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers) : this(url, postData, headers, null) { }
        WWW(string url, byte[] postData, Dictionary<string, string> headers, string cacheFile)
        {
            this.url = url;
            this.cacheFile = cacheFile;
            var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
            if (postData != null)
            {
                request.Content = new ByteArrayContent(postData);
                request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
            }
            if (headers != null)
                foreach (var h in headers)
                    if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value) && request.Content != null)
                    {
                        request.Content.Headers.Remove(h.Key);
                        request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    }
            lock (inFlight) inFlight.Add(this);
            task = Fetch(request);
        }

        async Task Fetch(HttpRequestMessage request)
        {
            try
            {
                using (var response = await Client().SendAsync(request).ConfigureAwait(false))
                {
                    body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                    else if (request.Method == HttpMethod.Get) Console.WriteLine("WWW downloaded " + url + " (" + body.Length + " bytes)");
                    if (failure == null && cacheFile != null)
                    {
                        foreach (string older in System.IO.Directory.GetFiles(Caching.Folder, System.IO.Path.GetFileNameWithoutExtension(cacheFile) + ".*")) System.IO.File.Delete(older);
                        System.IO.File.WriteAllBytes(cacheFile, body);
                    }
                }
            }
            catch (Exception e) { failure = e.InnerException?.Message ?? e.Message; }
        }

        // at a frame's start: waits up to ms of real time for the requests in flight to finish, and
        // marks those finished done
        internal static void WaitForAll(int ms)
        {
            WWW[] all;
            lock (inFlight) all = inFlight.ToArray();
            if (all.Length == 0) return;
            Task.WaitAll(all.Select(w => w.task).ToArray(), ms);
            foreach (WWW w in all.Where(w => w.task.IsCompleted))
            {
                w.done = true;
                lock (inFlight) inFlight.Remove(w);
            }
        }

        WWW(string url, byte[] cached, bool fromCache)
        {
            this.url = url;
            body = cached;
            task = Task.CompletedTask;
            done = true;
        }

        // the file of this address and version when the cache holds it, else a download that the
        // cache keeps (in place of the address's other versions)
        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            string file = System.IO.Path.Combine(Caching.Folder, Convert.ToHexString(System.Security.Cryptography.MD5.HashData(Encoding.UTF8.GetBytes(url))) + "." + version);
            if (System.IO.File.Exists(file))
            {
                Console.WriteLine("WWW " + url + " version " + version + " from the cache");
                return new WWW(url, System.IO.File.ReadAllBytes(file), true);
            }
            return new WWW(url, null, null, file);
        }

        public bool isDone { get { return done; } }
        public float progress { get { return isDone ? 1f : 0.5f; } }
        public string error { get { return isDone ? failure : null; } }
        public byte[] bytes { get { return isDone ? body : new byte[0]; } }
        public string text { get { return isDone ? Encoding.UTF8.GetString(body) : ""; } }
        public AssetBundle assetBundle { get { return isDone && failure == null ? AssetBundle.Read(body, url) : null; } }
        public void Dispose() { }
    }

    public class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
        public void AddField(string fieldName, string value, Encoding e) { AddField(fieldName, value); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }

        public Dictionary<string, string> headers
        {
            get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
        }
        public byte[] data
        {
            get { return Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value ?? "")))); }
        }
    }
}
