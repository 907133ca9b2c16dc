// Stands in for the platform's servers (sign-in and social API under /v1, its WebSocket push
// server at /ws and its image host at /img) on one loopback HttpListener.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.WebSockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Weldaren;

namespace PlatformServer
{
	public class Session
	{
		public string key, common_key, content_id = "", platform_id = "";
		public User user;
		public bool expired;
	}

	/// <summary>
	/// A refusal: the reply carries this code (NetworkCode's numbers) instead of 20000.
	/// </summary>
	public class Refuse : Exception
	{
		public long code;
		public Dictionary<string, string> error = new Dictionary<string, string>();

		public Refuse(long code, string message, string field = null) : base(message)
		{
			this.code = code;
			if (field != null)
			{
				error[field] = message;
			}
		}
	}

	/// <summary>
	/// One API request: its parameters, and the echo of those the handler read (with defaults).
	/// </summary>
	public class Call
	{
		public Server server;
		public string api;
		public Dictionary<string, string> p;
		public Dictionary<string, string> echo;
		public Session session;
		public User me { get { return session?.user; } }

		public bool Has(string name) { return p.ContainsKey(name); }

		public string S(string name, string def = "")
		{
			string v = p.GetValueOrDefault(name, def);
			echo[name] = v;
			return v;
		}

		public long L(string name, long def = 0)
		{
			return long.TryParse(S(name, def.ToString()), out long v) ? v : throw new Refuse(Server.BadRequest, name + "は数値で指定してください", name);
		}

		public DateTime D(string name)
		{
			DateTime v;
			return DateTime.TryParseExact(S(name, "1970-01-01 00:00:00"), "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out v) ? v : new DateTime(1970, 1, 1);
		}

		/// <summary>
		/// Free text: too long gives 42028, a word of the NG list 42027.
		/// </summary>
		public string Text(string name, bool required = false)
		{
			string v = S(name);
			Settings set = server.state.settings;
			if (required && v == "") throw new Refuse(Server.BadRequest, name + "を入力してください", name);
			if (v.Length > set.max_text) throw new Refuse(42028, "文字数が多すぎます", name);
			if (set.ng_words.Any(w => v.Contains(w))) throw new Refuse(42027, "利用できない文字列が含まれています", name);
			return v;
		}

		public User Target(string name)
		{
			return server.state.users.GetValueOrDefault(S(name)) ?? throw new Refuse(Server.BadRequest, "ユーザーが見つかりません", name);
		}
	}

	public partial class Server : IDisposable
	{
		public const long OK = 20000, BadRequest = 40001, FailureAuth = 41001, UnknownPlatform = 41002, ExpiredKey = 41003,
			DisabledContent = 41006, DisallowPrivacy = 42001, FailureCogAuth = 53001, WebSocketDuplicateKey = 55002, UnknownWebSocket = 55003;

		class Conn
		{
			public WebSocket ws;
			public Session session;
			public bool crypt;
		}

		public readonly State state;
		public readonly string base_url;
		public readonly Dictionary<string, Session> sessions = new Dictionary<string, Session>();
		public readonly Dictionary<string, byte[]> images = new Dictionary<string, byte[]>();
		readonly Dictionary<string, string> _temp_keys = new Dictionary<string, string>();
		readonly Dictionary<string, User> _cog_keys = new Dictionary<string, User>();
		readonly Dictionary<string, Func<Call, Dictionary<string, object>>> _api = new Dictionary<string, Func<Call, Dictionary<string, object>>>();
		readonly List<Conn> _conns = new List<Conn>();
		readonly HttpListener _listener = new HttpListener();
		readonly Timer _heartbeat;
		readonly DateTime _started = DateTime.Now;
		// the placeholder of every image not uploaded: an 8x8 light grey PNG
		static readonly byte[] _blank = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAgAAAAICAIAAABLbSncAAAAD0lEQVR4nGO4iwMwDC0JAMOIpcECFZwhAAAAAElFTkSuQmCC");
		static readonly JsonSerializerOptions _json = new JsonSerializerOptions { IncludeFields = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		/// <summary>
		/// Listens on url (an HttpListener prefix such as http://127.0.0.1:8091/), seeded from seed
		/// (seed.json beside the assembly by default).
		/// </summary>
		public static Server Start(string url, string seed = null)
		{
			return new Server(url, seed ?? Path.Combine(AppContext.BaseDirectory, "seed.json"));
		}

		Server(string url, string seed)
		{
			base_url = url.EndsWith("/") ? url : url + "/";
			state = State.Load(seed, base_url + "img/");
			InitApi();
			_listener.Prefixes.Add(base_url);
			_listener.Start();
			Task.Run(Loop);
			long ms = state.settings.heartbeat_seconds * 1000;
			_heartbeat = new Timer(_ => Heartbeat(), null, ms, ms);
		}

		public void Stop()
		{
			_heartbeat.Dispose();
			lock (_conns)
			{
				_conns.ForEach(c => c.ws.Abort());
			}
			_listener.Close();
		}

		public void Dispose()
		{
			Stop();
		}

		static void Main(string[] args)
		{
			Server server = Start(args.Length > 0 ? args[0] : "http://127.0.0.1:8091/");
			Console.WriteLine("platform server on " + server.base_url);
			Thread.Sleep(Timeout.Infinite);
		}

		async Task Loop()
		{
			while (_listener.IsListening)
			{
				HttpListenerContext ctx;
				try
				{
					ctx = await _listener.GetContextAsync();
				}
				catch (Exception)
				{
					return;
				}
				_ = Task.Run(() => Serve(ctx));
			}
		}

		async Task Serve(HttpListenerContext ctx)
		{
			if (ctx.Request.IsWebSocketRequest)
			{
				await Socket(ctx);
				return;
			}
			string path = ctx.Request.Url.AbsolutePath;
			byte[] body = Array.Empty<byte>();
			ctx.Response.ContentType = "application/json; charset=utf-8";
			try
			{
				if (path.StartsWith("/img/"))
				{
					lock (this)
					{
						body = images.GetValueOrDefault(path.Substring(5), _blank);
					}
					ctx.Response.ContentType = "image/png";
				}
				else if (path.StartsWith("/v1/"))
				{
					string raw = ctx.Request.HttpMethod == "POST" ? new StreamReader(ctx.Request.InputStream).ReadToEnd() : ctx.Request.RawUrl.Split('?', 2).ElementAtOrDefault(1) ?? "";
					lock (this)
					{
						body = Encoding.UTF8.GetBytes(Answer(path.Substring(3), raw));
					}
				}
				else
				{
					ctx.Response.StatusCode = 404;
				}
			}
			catch (Exception e)
			{
				ctx.Response.StatusCode = 500;
				body = Encoding.UTF8.GetBytes(e.ToString());
			}
			ctx.Response.ContentLength64 = body.Length;
			ctx.Response.OutputStream.Write(body);
			ctx.Response.Close();
		}

		public static Dictionary<string, string> Parse(string text)
		{
			Dictionary<string, string> d = new Dictionary<string, string>();
			foreach (string part in text.Split('&'))
			{
				int i = part.IndexOf('=');
				if (i > 0)
				{
					string v = part.Substring(i + 1);
					d[part.Substring(0, i)] = Uri.UnescapeDataString(v);
				}
			}
			return d;
		}

		static WeldarenAes Cipher(string common_key)
		{
			WeldarenAes aes = new WeldarenAes();
			aes.SetKey(WeldarenBase64.SafeBase64Decode(common_key));
			return aes;
		}

		/// <summary>
		/// A query with e= is decrypted with the common key of its key= session (or of temp_key= before
		/// sign-in), and the reply is encrypted the same way; without e= (the client sends d=1) both
		/// stay plain. A key the server does not hold is refused in plain text.
		/// </summary>
		string Answer(string api, string raw)
		{
			Dictionary<string, string> p = Parse(raw);
			Session s = sessions.GetValueOrDefault(p.GetValueOrDefault("key", ""));
			string common = s?.common_key ?? _temp_keys.GetValueOrDefault(p.GetValueOrDefault("temp_key", ""));
			WeldarenAes aes = null;
			if (p.ContainsKey("e"))
			{
				string inner = common == null ? null : (aes = Cipher(common)).Decrypt(p["e"]);
				if (inner == null)
				{
					return Json(Envelope(api, ExpiredKey, new Dictionary<string, string>(), null, "キーの有効期限切れです"));
				}
				foreach (KeyValuePair<string, string> kv in Parse(inner))
				{
					p[kv.Key] = kv.Value;
				}
			}
			Call c = new Call { server = this, api = api, p = p, session = s };
			c.echo = p.Where(kv => !new[] { "key", "temp_key", "e", "d", "password", "data", "data_l" }.Contains(kv.Key)).ToDictionary(kv => kv.Key, kv => kv.Value);
			Dictionary<string, object> reply;
			try
			{
				if (!_api.TryGetValue(api, out Func<Call, Dictionary<string, object>> handler)) throw new Refuse(BadRequest, "APIがありません");
				if ((s == null || s.expired) && !api.StartsWith("/crypt/") && !api.StartsWith("/account/")) throw new Refuse(ExpiredKey, "キーの有効期限切れです");
				reply = Envelope(api, OK, c.echo, handler(c));
			}
			catch (Refuse r)
			{
				reply = Envelope(api, r.code, c.echo, null, r.Message, r.error);
			}
			string json = Json(reply);
			return aes == null ? json : aes.Encrypt(json);
		}

		/// <summary>
		/// The CCResult envelope, with the answer's own fields beside it at the top level.
		/// </summary>
		static Dictionary<string, object> Envelope(string api, long code, Dictionary<string, string> echo, Dictionary<string, object> data, string message = "", Dictionary<string, string> error = null)
		{
			return Merge(J("api", api, "result", code == OK || code == 0 ? "success" : "failure", "code", code, "detail", code == OK || code == 0 ? "" : code.ToString(),
				"detail_message", message, "datetime", T(DateTime.Now), "cost", 0L, "echo", echo, "error", error ?? new Dictionary<string, string>()), data);
		}

		public static Dictionary<string, object> J(params object[] kv)
		{
			Dictionary<string, object> d = new Dictionary<string, object>();
			for (int i = 0; i < kv.Length; i += 2)
			{
				d[(string)kv[i]] = kv[i + 1];
			}
			return d;
		}

		public static string T(DateTime d)
		{
			return d.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
		}

		static string Json(object o)
		{
			return JsonSerializer.Serialize(o, _json);
		}

		static string Token(int bytes)
		{
			return Convert.ToHexString(RandomNumberGenerator.GetBytes(bytes)).ToLowerInvariant();
		}

		// WebSocket ---------------------------------------------------------------------------

		async Task Socket(HttpListenerContext ctx)
		{
			Conn c = new Conn { ws = (await ctx.AcceptWebSocketAsync(null)).WebSocket };
			lock (_conns)
			{
				_conns.Add(c);
			}
			byte[] buf = new byte[4096];
			try
			{
				while (c.ws.State == WebSocketState.Open)
				{
					MemoryStream ms = new MemoryStream();
					WebSocketReceiveResult r;
					do
					{
						r = await c.ws.ReceiveAsync(buf, CancellationToken.None);
						ms.Write(buf, 0, r.Count);
					}
					while (!r.EndOfMessage);
					if (r.MessageType == WebSocketMessageType.Close)
					{
						await c.ws.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None);
						break;
					}
					lock (this)
					{
						Frame(c, Encoding.UTF8.GetString(ms.ToArray()));
					}
				}
			}
			catch (Exception)
			{
			}
			lock (_conns)
			{
				_conns.Remove(c);
			}
		}

		/// <summary>
		/// A frame is "api=...&key=...[&d=1]"; /device/register binds the socket to the session (a
		/// second socket of one session closes the first), /heartbeat answers the server's beat.
		/// </summary>
		void Frame(Conn c, string text)
		{
			Dictionary<string, string> p = Parse(text);
			Session s = sessions.GetValueOrDefault(p.GetValueOrDefault("key", ""));
			if (s == null || s.expired)
			{
				c.ws.CloseOutputAsync(WebSocketCloseStatus.PolicyViolation, UnknownWebSocket.ToString(), CancellationToken.None);
				return;
			}
			c.crypt = !p.ContainsKey("d");
			string api = p.GetValueOrDefault("api", "");
			if (api == "/device/register")
			{
				foreach (Conn o in Conns().Where(o => o.session == s && o != c))
				{
					Push(o, Envelope(api, WebSocketDuplicateKey, new Dictionary<string, string>(), null));
					o.ws.CloseOutputAsync(WebSocketCloseStatus.PolicyViolation, WebSocketDuplicateKey.ToString(), CancellationToken.None);
				}
				c.session = s;
				Push(c, Envelope(api, OK, new Dictionary<string, string>(), null));
			}
		}

		/// <summary>
		/// Whether a user's live session has a registered socket, so pushes reach it.
		/// </summary>
		public bool Listening(string unique_id)
		{
			return Conns().Any(c => c.session.user.unique_id == unique_id);
		}

		List<Conn> Conns()
		{
			lock (_conns)
			{
				return _conns.Where(c => c.session != null && !c.session.expired && c.ws.State == WebSocketState.Open).ToList();
			}
		}

		void Push(Conn c, Dictionary<string, object> message)
		{
			string text = c.crypt ? Cipher(c.session.common_key).Encrypt(Json(message)) : Json(message);
			lock (c)
			{
				try
				{
					c.ws.SendAsync(Encoding.UTF8.GetBytes(text), WebSocketMessageType.Text, true, CancellationToken.None).Wait(5000);
				}
				catch (Exception)
				{
				}
			}
		}

		/// <summary>
		/// Code 0 asks the client for its heartbeat.
		/// </summary>
		void Heartbeat()
		{
			lock (this)
			{
				Conns().ForEach(c => Push(c, Envelope("/heartbeat", 0, new Dictionary<string, string>(), null)));
			}
		}

		/// <summary>
		/// Sends a new chat to every socket of the room's other present members, as each of them sees it.
		/// </summary>
		void PushChat(Room room, Chat chat)
		{
			foreach (Conn c in Conns().Where(c => c.session.user != chat.from && room.members.TryGetValue(c.session.user, out Member m) && m.status >= 0 && m.status < 2))
			{
				Push(c, Envelope("/notify/chat/list", OK, new Dictionary<string, string>(), J("last_chat_id", (long)room.chats.Count, "count", 1L, "chats", new[] { ChatJson(room, chat, c.session.user) })));
			}
		}

		// Images ------------------------------------------------------------------------------

		string StoreImage(byte[] png)
		{
			string name = "u" + (images.Count + 1) + ".png";
			images[name] = png;
			return base_url + "img/" + name;
		}
	}
}
