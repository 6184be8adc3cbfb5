// Replacement for Unity's WWW: a real HTTP GET with HttpClient. The setting GAME_HOSTS
// ("host=127.0.0.1:port,...") points the hosts named there at other addresses (scheme http).
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient client = new HttpClient();
		readonly Task task;
		byte[] data;
		string err;

		public WWW(string url) { task = Fetch(url); }

		async Task Fetch(string u)
		{
			try
			{
				using (var r = await client.GetAsync(MapHost(u)))
				{
					data = await r.Content.ReadAsByteArrayAsync();
					if (!r.IsSuccessStatusCode) err = (int)r.StatusCode + " " + r.ReasonPhrase;
				}
			}
			catch (Exception e) { err = e.Message; }
		}

		static string MapHost(string u)
		{
			var uri = new Uri(u);
			foreach (var entry in (Environment.GetEnvironmentVariable("GAME_HOSTS") ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries))
			{
				int eq = entry.IndexOf('=');
				if (eq < 0 || !string.Equals(entry.Substring(0, eq).Trim(), uri.Host, StringComparison.OrdinalIgnoreCase)) continue;
				string to = entry.Substring(eq + 1).Trim();
				int colon = to.LastIndexOf(':');
				var b = new UriBuilder(uri) { Scheme = "http", Host = colon < 0 ? to : to.Substring(0, colon), Port = colon < 0 ? 80 : int.Parse(to.Substring(colon + 1)) };
				return b.Uri.AbsoluteUri;
			}
			return u;
		}

		// Read before the download ends, the results wait for it.
		void Wait() { task.Wait(); }
		public bool isDone => task.IsCompleted;
		public override bool keepWaiting => !isDone;
		public string error { get { Wait(); return err; } }
		public byte[] bytes { get { Wait(); return data ?? new byte[0]; } }
		public string text => Encoding.UTF8.GetString(bytes);
		// A new texture on each read, as in Unity.
		public Texture2D texture { get { var t = new Texture2D(2, 2); t.LoadImage(bytes); return t; } }
		public void Dispose() { }

		public static string EscapeURL(string s) => Uri.EscapeDataString(s).Replace("%20", "+");
	}
}
