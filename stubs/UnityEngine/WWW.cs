// Stand-in for the engine's WWW: a real HTTP GET with HttpClient (file:// and plain paths read the file); a coroutine waits until it is done.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient client = new HttpClient();
		readonly Task task;
		byte[] data = new byte[0];
		string err;
		Dictionary<string, string> headers = new Dictionary<string, string>();

		public WWW(string url) { task = Task.Run(() => Fetch(url)); }

		async Task Fetch(string url)
		{
			try {
				if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase)) {
					using HttpResponseMessage r = await client.GetAsync(url);
					data = await r.Content.ReadAsByteArrayAsync();
					var h = new Dictionary<string, string> { ["STATUS"] = "HTTP/" + r.Version + " " + (int)r.StatusCode + " " + r.ReasonPhrase };
					foreach (var kv in r.Headers.Concat(r.Content.Headers)) h[kv.Key.ToUpperInvariant()] = string.Join(", ", kv.Value);
					headers = h;
					if (!r.IsSuccessStatusCode) err = (int)r.StatusCode + " " + r.ReasonPhrase;
				} else {
					data = File.ReadAllBytes(url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? new Uri(url).LocalPath : url);
				}
			} catch (Exception e) {
				err = e.Message;
			}
		}

		public bool isDone { get { return task.IsCompleted; } }
		/// <summary>
		/// Progress is only 0 or 1 here; Unity's WWW reports the downloaded fraction in between.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }
		public override bool keepWaiting { get { return !isDone; } }

		// Read before it is done, these wait for the answer.
		public string error { get { task.Wait(); return err; } }
		public byte[] bytes { get { task.Wait(); return data; } }
		public string text { get { task.Wait(); return Encoding.UTF8.GetString(data); } }
		public Dictionary<string, string> responseHeaders { get { task.Wait(); return headers; } }

		/// <summary>
		/// Disposing aborts nothing here, so the fetch runs on to the end.
		/// </summary>
		public void Dispose() { }
	}
}
