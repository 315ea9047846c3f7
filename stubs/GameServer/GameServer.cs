// Stand-in for the game's server (game API, auth service and CDN): plain HTTP on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

/// <summary>
/// One server answers every base address of the game: the game API under /api, the auth service
/// under /user and /devicechange, and the CDN under /fwskyseanetwork-connect, /master and /asset.
/// </summary>
public partial class GameServer
{
	HttpListener _listener;
	readonly object _lock = new object();
	readonly JsonSerializer _json = JsonSerializer.Create(new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });

	/// <summary>Root address, e.g. http://127.0.0.1:5123, with no trailing slash.</summary>
	public string BaseUrl { get; private set; }

	/// <summary>Starts listening on a free port of 127.0.0.1.</summary>
	public void Start()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		LoadMaster();
		BaseUrl = "http://127.0.0.1:" + port;
		_listener = new HttpListener();
		_listener.Prefixes.Add(BaseUrl + "/");
		_listener.Start();
		Task.Run(Loop);
	}

	public void Stop()
	{
		HttpListener listener = _listener;
		_listener = null;
		if (listener != null) {
			listener.Close();
		}
	}

	async Task Loop()
	{
		HttpListener listener = _listener;
		while (listener != null && listener.IsListening) {
			HttpListenerContext ctx;
			try {
				ctx = await listener.GetContextAsync();
			} catch (Exception) {
				break;
			}
			_ = Task.Run(() => Handle(ctx));
		}
	}

	void Handle(HttpListenerContext ctx)
	{
		HttpListenerResponse res = ctx.Response;
		try {
			MemoryStream body = new MemoryStream();
			ctx.Request.InputStream.CopyTo(body);
			string path = ctx.Request.Url.AbsolutePath;
			Reply reply;
			if (path.StartsWith("/api/")) {
				reply = Api(path.Substring(4), body.ToArray());
			} else if (path.StartsWith("/user/") || path.StartsWith("/devicechange/")) {
				reply = Auth(path, body.ToArray());
			} else {
				reply = Cdn(path, ctx.Request.Headers["If-Modified-Since"]);
			}
			res.StatusCode = reply.status;
			res.ContentType = reply.type;
			if (reply.cookie != null) {
				res.Headers.Add("Set-Cookie", "JSESSIONID=" + reply.cookie + "; Path=/");
			}
			if (reply.lastModified) {
				res.Headers.Add("Last-Modified", _masterTime.ToString("R"));
			}
			byte[] bytes = reply.body ?? new byte[0];
			res.ContentLength64 = bytes.Length;
			res.OutputStream.Write(bytes, 0, bytes.Length);
		} catch (Exception e) {
			Console.Error.WriteLine("GameServer: " + e);
			res.StatusCode = 500;
		}
		res.Close();
	}

	class Reply
	{
		public int status = 200;
		public string type = "application/json";
		public byte[] body;
		public string cookie;
		public bool lastModified;
	}

	static Reply Json(string text, int status = 200)
	{
		return new Reply { status = status, body = Encoding.UTF8.GetBytes(text) };
	}

	static Reply Encrypted(string text, int status = 200)
	{
		return new Reply { status = status, type = "application/octet-stream", body = Crypt(true, Encoding.UTF8.GetBytes(text)) };
	}

	// The game's own cipher; in the game's process it is set up already, on its own it is set up
	// on first use.
	static byte[] Crypt(bool encode, byte[] data)
	{
		try {
			return encode ? GKCryptoCytatro.Encode(data) : GKCryptoCytatro.Decode(data);
		} catch (GKCryptoCytatro.OyoyoException) {
			GKCryptoCytatro.Initialize();
			return encode ? GKCryptoCytatro.Encode(data) : GKCryptoCytatro.Decode(data);
		}
	}

	/// <summary>Decrypts a body sent with GKCryptoCytatro; null when it is not one.</summary>
	static JObject Decrypt(byte[] body)
	{
		if (body.Length == 0 || body.Length % 16 != 0) {
			return null;
		}
		byte[] plain = Crypt(false, body);
		return plain == null ? null : ParseObject(Encoding.UTF8.GetString(plain));
	}

	static JObject ParseObject(string text)
	{
		try {
			return JToken.Parse(text) as JObject;
		} catch (JsonException) {
			return null;
		}
	}

	//--------------------------------------------------
	// CDN
	//--------------------------------------------------
	// Master tables by name (the index's "name"), each an array of rows.
	readonly Dictionary<string, JArray> _master = new Dictionary<string, JArray>();
	// Last-Modified of the whole master set: the time it was loaded, to the second.
	DateTime _masterTime;
	const int MasterVersion = 1;

	void LoadMaster()
	{
		// Data/master.json (embedded): every table the client asks for, by name, most of them empty.
		using (StreamReader r = new StreamReader(typeof(GameServer).Assembly.GetManifestResourceStream("master.json"))) {
			foreach (JProperty table in JObject.Parse(r.ReadToEnd()).Properties()) {
				_master[table.Name] = (JArray)table.Value;
			}
		}
		DateTime now = DateTime.UtcNow;
		_masterTime = new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second, DateTimeKind.Utc);
	}

	JArray Master(string name)
	{
		JArray rows;
		return _master.TryGetValue(name, out rows) ? rows : new JArray();
	}

	// The row of a table with this id, or null.
	static JToken Row(JArray table, long id)
	{
		return table.FirstOrDefault(r => (long)r["id"] == id);
	}

	Reply Cdn(string path, string ifModifiedSince)
	{
		Reply reply = null;
		JArray rows;
		if (path.StartsWith("/fwskyseanetwork-connect/") && path.EndsWith(".ext")) {
			// The per-version host file points every base address at this server.
			JObject hosts = new JObject();
			foreach (string key in new[] { "url", "urlDorlatraAuth", "urlAWS", "urlWebView", "urlNotice" }) {
				hosts[key] = BaseUrl;
			}
			reply = Json(hosts.ToString(Formatting.None));
		} else if (path == "/master/index.json") {
			DateTime since;
			if (ifModifiedSince != null && DateTime.TryParse(ifModifiedSince, null, System.Globalization.DateTimeStyles.AdjustToUniversal, out since) && since >= _masterTime) {
				reply = new Reply { status = 304 };
			} else {
				JArray index = new JArray();
				foreach (string name in _master.Keys) {
					index.Add(new JObject { ["name"] = name, ["path"] = name + ".json", ["version"] = MasterVersion });
				}
				reply = Json(new JObject { ["masterData"] = index }.ToString(Formatting.None));
			}
		} else if (path == "/master/sorry.json") {
			// No maintenance: the notice is empty.
			reply = Json("{\"message\":\"\"}");
		} else if (path.StartsWith("/master/") && path.EndsWith(".json") && _master.TryGetValue(path.Substring(8, path.Length - 13), out rows)) {
			// Tables go out encrypted, the rows under "data" (the client renames it to the table).
			reply = Encrypted(new JObject { ["data"] = rows }.ToString(Formatting.None));
		} else if (path.StartsWith("/asset/")) {
			reply = new Reply { type = "application/octet-stream", body = Asset(path.Substring(path.LastIndexOf('/') + 1)) };
		}
		if (reply == null) {
			return new Reply { status = 404 };
		}
		reply.lastModified = true;
		return reply;
	}
}
