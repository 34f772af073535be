// Stand-in for UnityEngine.WWW (Unity engine): a real HTTP request, sent to the local server named by GAME_SERVER_URL (path and query kept).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		static readonly List<Task> s_Pending = new List<Task>();
		volatile bool m_Done;
		byte[] m_Bytes = new byte[0];
		string m_Error;

		public string url { get; private set; }
		public bool isDone { get { return m_Done; } }
		public string text { get { return Encoding.UTF8.GetString(m_Bytes).TrimStart('\uFEFF'); } }
		public string error { get { return m_Error; } }

		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			string server = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
			// With GAME_SERVER_URL unset, the request finishes at once with error "offline" and
			// empty text, where Unity would send the request to url itself.
			if (string.IsNullOrEmpty(server))
			{
				m_Error = "offline";
				m_Done = true;
				return;
			}
			Uri uri;
			string path = Uri.TryCreate(url, UriKind.Absolute, out uri) ? uri.PathAndQuery : "/" + url.TrimStart('/');
			HttpRequestMessage req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, server.TrimEnd('/') + path);
			if (postData != null) req.Content = new ByteArrayContent(postData);
			if (headers != null)
				foreach (KeyValuePair<string, string> h in headers)
				{
					if (h.Key.Equals("Content-Length", StringComparison.OrdinalIgnoreCase)) continue;
					if (!req.Headers.TryAddWithoutValidation(h.Key, h.Value) && req.Content != null) req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
				}
			Task t = Send(req);
			lock (s_Pending) s_Pending.Add(t);
		}

		async Task Send(HttpRequestMessage req)
		{
			try
			{
				using (HttpResponseMessage res = await s_Client.SendAsync(req).ConfigureAwait(false))
				{
					m_Bytes = await res.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					if (!res.IsSuccessStatusCode) m_Error = (int)res.StatusCode + " " + res.ReasonPhrase;
				}
			}
			catch (Exception e) { m_Error = e is TaskCanceledException ? "timeout" : e.Message; }
			m_Done = true;
		}

		// A request is answered by the next frame: the frame loop waits for the ones in flight.
		internal static void WaitPending()
		{
			Task[] tasks;
			lock (s_Pending) { tasks = s_Pending.ToArray(); s_Pending.Clear(); }
			try { Task.WaitAll(tasks); } catch (AggregateException) { }
		}

		/// <summary>
		/// This stub's Dispose does nothing, while Unity's Dispose aborts a request still in
		/// progress and frees it.
		/// </summary>
		public void Dispose() { }

		public static string EscapeURL(string s) { return System.Web.HttpUtility.UrlEncode(s, Encoding.UTF8); }
	}
}
