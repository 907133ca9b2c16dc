// Stand-in for Unity's WWW: real HTTP through HttpClient (a plain path or file:// URL reads the file), traced.
// A request is settled at the start of a frame after it was made, so runs against local servers repeat.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Web;

namespace UnityEngine
{
	public class WWW : IDisposable, IAsyncWait
	{
		static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseCookies = false, AllowAutoRedirect = true }) { Timeout = TimeSpan.FromSeconds(30) };
		static readonly List<WWW> pending = new List<WWW>();
		// How long a frame waits in real time for a request started before it.
		public static int SettleMilliseconds = 5000;

		readonly string method;
		Task<HttpResponseMessage> task;
		Task<byte[]> body;
		byte[] data;
		Texture2D tex;
		public string url;
		public bool isDone;
		public string error;
		public Dictionary<string, string> responseHeaders = new Dictionary<string, string>();

		public WWW(string url) : this(url, null, (Hashtable)null)
		{
		}

		public WWW(string url, WWWForm form) : this(url, form.data, form.headers)
		{
		}

		public WWW(string url, byte[] postData) : this(url, postData, (Hashtable)null)
		{
		}

		public WWW(string url, byte[] postData, Dictionary<string, string> headers) : this(url, postData, headers != null ? new Hashtable(headers) : null)
		{
		}

		public WWW(string url, byte[] postData, Hashtable headers)
		{
			this.url = url;
			method = postData != null ? "POST" : "GET";
			if (!url.StartsWith("http://") && !url.StartsWith("https://"))
			{
				string path = url.StartsWith("file://") ? url.Substring(7) : url;
				if (File.Exists(path))
				{
					data = File.ReadAllBytes(path);
				}
				else
				{
					error = "Couldn't open file " + path;
				}
				isDone = true;
				Engine.Trace("file " + path + (error != null ? " missing" : string.Empty));
				return;
			}
			HttpRequestMessage req = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, url);
			if (postData != null)
			{
				req.Content = new ByteArrayContent(postData);
			}
			if (headers != null)
			{
				foreach (DictionaryEntry h in headers)
				{
					string key = h.Key.ToString();
					string value = h.Value.ToString();
					if (key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase) && req.Content != null)
					{
						req.Content.Headers.Remove("Content-Type");
						req.Content.Headers.TryAddWithoutValidation(key, value);
					}
					else if (!key.StartsWith("Content-", StringComparison.OrdinalIgnoreCase))
					{
						req.Headers.TryAddWithoutValidation(key, value);
					}
				}
			}
			task = client.SendAsync(req);
			pending.Add(this);
		}

		// Called by the engine at the start of each frame.
		internal static void Settle()
		{
			foreach (WWW w in pending.ToArray())
			{
				try
				{
					w.task.Wait(SettleMilliseconds);
				}
				catch (Exception)
				{
				}
				if (w.task.IsCompleted)
				{
					w.Finish();
					pending.Remove(w);
				}
			}
		}

		void Finish()
		{
			int status = 0;
			if (task.IsFaulted || task.IsCanceled)
			{
				Exception e = task.Exception != null ? task.Exception.GetBaseException() : null;
				error = e != null ? e.Message : "Request timeout";
			}
			else
			{
				HttpResponseMessage res = task.Result;
				status = (int)res.StatusCode;
				responseHeaders["STATUS"] = "HTTP/1.1 " + status + " " + res.ReasonPhrase;
				foreach (KeyValuePair<string, IEnumerable<string>> h in res.Headers)
				{
					responseHeaders[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
				}
				foreach (KeyValuePair<string, IEnumerable<string>> h in res.Content.Headers)
				{
					responseHeaders[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
				}
				data = res.Content.ReadAsByteArrayAsync().Result;
				if (status >= 400)
				{
					error = status + " " + res.ReasonPhrase;
				}
			}
			isDone = true;
			Engine.Trace("http " + method + " " + url + " " + (status > 0 ? status.ToString() : "failed: " + error));
		}

		bool IAsyncWait.IsDone
		{
			get { return isDone; }
		}

		public float progress
		{
			// Only 0 or 1; Unity reports fractions while the download runs.
			get { return isDone ? 1f : 0f; }
		}

		public byte[] bytes
		{
			get { return data ?? new byte[0]; }
		}

		public string text
		{
			get { return data == null ? string.Empty : Encoding.UTF8.GetString(data); }
		}

		public Texture2D texture
		{
			get
			{
				if (tex == null)
				{
					tex = new Texture2D(2, 2);
					tex.LoadImage(bytes);
					tex.name = Path.GetFileNameWithoutExtension(url.Split('?')[0]);
				}
				return tex;
			}
		}

		// In the stand-in a bundle is the bytes of one image, its main asset.
		public AssetBundle assetBundle
		{
			get { return isDone && error == null ? new AssetBundle(texture) : null; }
		}

		public void Dispose()
		{
			// Only drops the request from the pending list and leaves the HTTP task running, while
			// Unity aborts the download.
			pending.Remove(this);
		}

		public static string EscapeURL(string s)
		{
			return HttpUtility.UrlEncode(s);
		}

		public static string UnEscapeURL(string s)
		{
			return HttpUtility.UrlDecode(s);
		}
	}

	public class WWWForm
	{
		readonly StringBuilder fields = new StringBuilder();
		public Hashtable headers = new Hashtable();

		public WWWForm()
		{
			headers["Content-Type"] = "application/x-www-form-urlencoded";
		}

		public void AddField(string fieldName, string value)
		{
			if (fields.Length > 0)
			{
				fields.Append('&');
			}
			fields.Append(WWW.EscapeURL(fieldName)).Append('=').Append(WWW.EscapeURL(value));
		}

		public void AddField(string fieldName, int i)
		{
			AddField(fieldName, i.ToString());
		}

		public byte[] data
		{
			get { return Encoding.UTF8.GetBytes(fields.ToString()); }
		}
	}

	public class AssetBundle : Object
	{
		readonly Object main;

		internal AssetBundle(Object main)
		{
			this.main = main;
		}

		public Object mainAsset
		{
			get { return main; }
		}

		/// <summary>
		/// Empty here; Unity frees the bundle and, when asked, the objects loaded from it.
		/// </summary>
		public void Unload(bool unloadAllLoadedObjects)
		{
		}
	}
}
