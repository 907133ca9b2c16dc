// Stands in for the game's server (not rebuilt): login, the web pages, the JSON API and the
// asset bundles, on an HttpListener prefix. State is in memory, seeded from seed.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

namespace GameServer {

public partial class Server : IDisposable {
	static readonly JsonSerializerOptions jsonOut = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
	static readonly JsonSerializerOptions jsonIn = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };
	const string BundleDir = "res/assetbundle/a/";	// UserConfig.assetBundle

	HttpListener listener;
	Task loop;

	/// <summary>Base URL (the prefix, ending in '/'): htmlPath, loginPath and dataPath of the game.</summary>
	public string Url { get; private set; }
	/// <summary>In-memory state; lock it while reading or changing it from another thread.</summary>
	public State Data { get; private set; }

	public static void Main(string[] args) {
		using (Server s = Start(args.Length > 0 ? args[0] : "http://127.0.0.1:8090/", args.Length > 1 ? args[1] : null)) {
			Console.WriteLine("GameServer listening on " + s.Url + " (Ctrl+C stops)");
			var done = new ManualResetEventSlim();
			Console.CancelKeyPress += (o, e) => { e.Cancel = true; done.Set(); };
			done.Wait();
		}
	}

	/// <summary>Starts the server on url (an HttpListener prefix); seedFile replaces the built-in seed.json.</summary>
	public static Server Start(string url, string seedFile = null) {
		Server s = new Server();
		s.Url = url.EndsWith("/") ? url : url + "/";
		string seed;
		if (seedFile != null) {
			seed = File.ReadAllText(seedFile);
		} else {
			using (var r = new StreamReader(typeof(Server).Assembly.GetManifestResourceStream("seed.json"))) seed = r.ReadToEnd();
		}
		s.Data = JsonSerializer.Deserialize<State>(seed, jsonIn);
		s.listener = new HttpListener();
		s.listener.Prefixes.Add(s.Url);
		s.listener.Start();
		s.loop = Task.Run(s.Loop);
		return s;
	}

	public void Stop() {
		if (listener == null) return;
		listener.Close();
		listener = null;
		try { loop.Wait(1000); } catch (AggregateException) { }
	}

	public void Dispose() { Stop(); }

	async Task Loop() {
		while (true) {
			HttpListenerContext ctx;
			try { ctx = await listener.GetContextAsync(); } catch (Exception) { return; }
			try {
				lock (Data) Handle(ctx);
			} catch (Exception e) {
				Console.Error.WriteLine("GameServer: " + e);
				try { ctx.Response.StatusCode = 500; ctx.Response.Close(); } catch (Exception) { }
			}
		}
	}

	// One request: route by its path below the prefix, reply, and note it in Data.Requests.
	void Handle(HttpListenerContext ctx) {
		HttpListenerRequest q = ctx.Request;
		string body = new StreamReader(q.InputStream, Encoding.UTF8).ReadToEnd();
		string basePath = new Uri(Url).AbsolutePath;
		string rel = q.Url.AbsolutePath.StartsWith(basePath) ? q.Url.AbsolutePath.Substring(basePath.Length) : q.Url.AbsolutePath;
		string[] seg = rel.Split('/', StringSplitOptions.RemoveEmptyEntries).Select(Uri.UnescapeDataString).ToArray();
		// "name:value" segments carry the parameters (osid:, key:, AppVer:, hash:, rating:).
		var p = new Dictionary<string, string>();
		foreach (string g in seg) {
			int c = g.IndexOf(':');
			if (c > 0) p[g.Substring(0, c)] = g.Substring(c + 1);
		}
		var cookies = new Dictionary<string, string>();
		foreach (string kv in (q.Headers["Cookie"] ?? "").Split(';')) {
			int e = kv.IndexOf('=');
			if (e > 0) cookies[kv.Substring(0, e).Trim()] = kv.Substring(e + 1).Trim();
		}
		Reply r;
		string ctrl = seg.Length > 0 ? seg[0] : "";
		string action = seg.Length > 1 ? seg[1] : "";
		if (rel.StartsWith(BundleDir)) {
			r = Bundle(rel.Substring(BundleDir.Length));
		} else if (ctrl == "api" && action == "login") {
			r = Login(p);
		} else if (ctrl == "JsonShops" || ctrl == "JsonMaintes") {
			r = Api(ctrl + "/" + action, p, cookies, body);
		} else if (Data.Commands.ContainsKey(ctrl)) {
			r = Page(ctrl, p, cookies, q.RawUrl);
		} else {
			r = new Reply(404, "text/plain", "not found: " + rel);
		}
		HttpListenerResponse res = ctx.Response;
		res.StatusCode = r.Status;
		res.ContentType = r.Type;
		foreach (Cookie k in r.Cookies) res.Headers.Add("Set-Cookie", k.Name + "=" + k.Value + "; path=/");
		res.ContentLength64 = r.Body.Length;
		res.OutputStream.Write(r.Body, 0, r.Body.Length);
		res.Close();
		Data.Requests.Add(new Seen { Method = q.HttpMethod, Url = q.RawUrl, Cookie = q.Headers["Cookie"], UserAgent = q.UserAgent,
			AppVersion = q.Headers["SHOPAPP-VERSION"], Body = body, Status = r.Status });
	}

	// api/login/osid:ID/key:KEY/AppVer:VER: the URL-escaped JSON Title.CheckNativeLoginServer reads.
	Reply Login(Dictionary<string, string> p) {
		string osid, key, ver;
		p.TryGetValue("osid", out osid);
		p.TryGetValue("key", out key);
		p.TryGetValue("AppVer", out ver);
		if (Data.Maintenance) return new Reply(200, "text/plain", Uri.EscapeDataString(Json(Mainte())));
		if (string.IsNullOrEmpty(osid) || string.IsNullOrEmpty(key)) {
			return new Reply(403, "text/plain", Uri.EscapeDataString(Json(new { error = "osid and key required" })));
		}
		string h = Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(osid + ":" + key + ":" + Data.Sessions.Count))).ToLowerInvariant();
		Session s = new Session { Sid = h.Substring(0, 32), Hash = h.Substring(32, 16), Osid = osid, Key = key, AppVer = ver };
		Data.Sessions.Add(s);
		return new Reply(200, "text/plain", Uri.EscapeDataString(Json(new Dictionary<string, object> {
			{ "nexturl", TopUrl(s) }, { "cdn", Url }, { "ver_img", Data.VerImg },
			{ "ver_assetbundle", Data.VerAssetBundle }, { "ver_app", Data.VerApp } })));
	}

	// Connect.Post: the session is the path's hash: (the access hash the login gave).
	Reply Api(string api, Dictionary<string, string> p, Dictionary<string, string> cookies, string body) {
		if (api == "JsonShops/callback") {	// the store's purchase notice (ShopCode.callback_url)
			Data.Purchases.Add(body);
			return Ok(new { status = "ok" });
		}
		if (Data.Maintenance) return Ok(Mainte());
		string hash;
		p.TryGetValue("hash", out hash);
		Session s = Data.Sessions.FirstOrDefault(x => x.Hash == hash);
		if (s == null) {	// an expired session gets the login page, as a web app's redirect would
			return new Reply(200, "text/html; charset=utf-8", Html("Session expired", "<p>Your session has expired. Please log in again.</p>", null));
		}
		switch (api) {
		case "JsonShops/getItems":
			var sold = Data.Items.Where(i => int.Parse(i.Price) > 0).ToList();	// the store's items: the priced ones
			return Ok(new Dictionary<string, object> {
				{ "item_code", sold.Select(i => i.Code).ToList() }, { "price", sold.Select(i => i.Price).ToList() },
				{ "status", Data.ShopStatus }, { "callback_url", Url + "JsonShops/callback" } });
		case "JsonShops/setRating":
			string rating;
			if (!p.TryGetValue("rating", out rating) || rating == "") return new Reply(400, "application/json", Json(new { error = "rating required" }));
			Data.Ratings.Add(new Rating { Osid = s.Osid, Sid = s.Sid, Value = rating });
			return Ok(new { status = "ok", rating });
		case "JsonMaintes/hartbeat":
			return Ok(new { status = "ok", mainte = 0 });
		}
		return new Reply(404, "application/json", Json(new { error = "no api " + api }));
	}

	// The web pages: Tops (nexturl), Shops, Errors, Maintes, Helps. The session comes from the
	// path's hash: or the cookies; a known session is handed to the web view in cookies.
	Reply Page(string ctrl, Dictionary<string, string> p, Dictionary<string, string> cookies, string rawUrl) {
		string hash, sid;
		Session s = null;
		if (p.TryGetValue("hash", out hash)) s = Data.Sessions.FirstOrDefault(x => x.Hash == hash);
		else if (cookies.TryGetValue("SessionKey", out sid) || cookies.TryGetValue("CakeCookie[sid]", out sid)) s = Data.Sessions.FirstOrDefault(x => x.Sid == sid);
		int status = 200;
		string errno = null;
		if (ctrl == "Tops" || ctrl == "Shops") {
			if (Data.Maintenance) {
				ctrl = "Maintes";
			} else if (s == null) {
				ctrl = "Errors";
				errno = "401";
				status = 401;
			}
		}
		string text;
		switch (ctrl) {
		case "Tops":
			text = "<p>Welcome, player " + Enc(s.Osid) + ".</p>";
			break;
		case "Shops":
			text = "<table>" + string.Concat(Data.Items.Select(i => "<tr><td>" + i.Id + "</td><td>" + Enc(i.Code) + "</td><td>" + Enc(i.Name)
				+ "</td><td>" + Enc(i.Price) + "</td></tr>")) + "</table><p>Shop " + Enc(Data.ShopStatus) + ".</p>";
			break;
		case "Errors":
			errno = errno ?? Regex.Match(rawUrl, @"errno[=:](\d+)").Groups[1].Value;
			text = "<p>Error " + Enc(errno) + (errno == "110" ? ": this app version is out of date." : errno == "401" ? ": your session has expired." : ".") + "</p>";
			break;
		case "Maintes":
			text = "<p>" + Enc(Data.MaintenanceMessage) + "</p>";
			break;
		default:
			text = "<p>Help.</p><p>" + Enc(new Uri("http://h" + rawUrl).Query) + "</p>";
			break;
		}
		var cmds = Data.Commands[ctrl].Select(c => c.ToDictionary(kv => kv.Key, kv => (object)Fill(kv.Value, s))).ToList();
		if (ctrl == "Shops") {
			cmds.AddRange(Data.Items.Select(i => new Dictionary<string, object> { { "cmd", "BUY_ITEM" }, { "itemid", i.Id.ToString() }, { "itemcode", i.Code }, { "rating", i.Rating } }));
		}
		Reply r = new Reply(status, "text/html; charset=utf-8", Html(ctrl, text, cmds));
		if (s != null) {
			r.Cookies.Add(new Cookie("SessionKey", s.Sid, "/"));
			r.Cookies.Add(new Cookie("UniqueId", s.Osid, "/"));
		}
		return r;
	}

	// res/assetbundle/a/NAME.unity3d: the bundle is the bytes of its main asset, a blank PNG.
	Reply Bundle(string file) {
		string name = file.EndsWith(".unity3d") ? file.Substring(0, file.Length - 8) : null;
		if (name == null || !Data.Bundles.Contains(name)) return new Reply(404, "text/plain", "no bundle " + file);
		return new Reply(200, "application/octet-stream", Png.Blank(32, 32, 0x808080FF));
	}

	Dictionary<string, object> Mainte() {
		return new Dictionary<string, object> { { "mainte", 1 }, { "url", Url + "Maintes/index" } };
	}

	string TopUrl(Session s) { return Url + "Tops/index" + (s != null ? "/hash:" + s.Hash : ""); }

	// Seed command values may name {base}, {top}, {shop} and {ver} (the app versions the pages accept).
	string Fill(string v, Session s) {
		return v.Replace("{base}", Url).Replace("{top}", TopUrl(s)).Replace("{shop}", Url + "Shops/index" + (s != null ? "/hash:" + s.Hash : ""))
			.Replace("{ver}", string.Join(",", Data.AppVersions));
	}

	// A plain page; each command is a link as the page's script would send it (unity: + escaped JSON).
	static string Html(string title, string text, List<Dictionary<string, object>> cmds) {
		StringBuilder b = new StringBuilder("<!DOCTYPE html>\n<html><head><meta charset=\"utf-8\"><title>" + Enc(title) + "</title></head><body>\n<h1>" + Enc(title) + "</h1>\n" + text + "\n");
		if (cmds != null && cmds.Count > 0) {
			b.Append("<h2>Commands</h2>\n<ul class=\"commands\">\n");
			foreach (var c in cmds) {
				string j = Json(c);
				b.Append("<li><a href=\"unity:" + Enc(Uri.EscapeDataString(j)) + "\">" + Enc((string)c["cmd"]) + "</a> <code>" + Enc(j) + "</code></li>\n");
			}
			b.Append("</ul>\n");
		}
		return b.Append("</body></html>\n").ToString();
	}

	static string Enc(string s) { return WebUtility.HtmlEncode(s ?? ""); }
	static string Json(object o) { return JsonSerializer.Serialize(o, jsonOut); }
	static Reply Ok(object o) { return new Reply(200, "application/json", Json(o)); }

	class Reply {
		public int Status;
		public string Type;
		public byte[] Body;
		public List<Cookie> Cookies = new List<Cookie>();
		public Reply(int status, string type, string body) : this(status, type, Encoding.UTF8.GetBytes(body)) { }
		public Reply(int status, string type, byte[] body) { Status = status; Type = type; Body = body; }
	}
}

}
