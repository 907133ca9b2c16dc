// Stand-in for the phone's web view plug-in (a browser, not rebuilt): loads a page by a real HTTP GET that keeps and
// sends cookies, traces what it is told, and hands the page script's messages (the player's `js` line) to its callback.
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	static WebViewObject current;
	readonly CookieContainer cookies = new CookieContainer();
	HttpClient client;
	Action<string> callback;
	Task<HttpResponseMessage> loading;
	string url;
	bool finished;

	public bool isInit()
	{
		return callback != null;
	}

	public void Init(bool transparent, Action<string> cb)
	{
		callback = cb;
		client = new HttpClient(new HttpClientHandler { CookieContainer = cookies });
		current = this;
		Engine.Trace("webview init");
	}

	// The player's `js` line: a message as the page's script sends it (URL-escaped JSON).
	public static bool Send(string json)
	{
		if (current == null || current.callback == null)
		{
			return false;
		}
		// The page's script knows its own address: {page} stands for it.
		current.callback(Uri.EscapeDataString(json.Replace("{page}", current.url ?? string.Empty)));
		return true;
	}

	public void LoadURL(string url)
	{
		this.url = url;
		finished = false;
		loading = url.StartsWith("http") ? client.GetAsync(url) : null;
		finished = loading == null;
		if (finished)
		{
			Engine.Trace("webview load " + url);
		}
	}

	public bool IsPageFinished()
	{
		if (!finished && loading != null)
		{
			try
			{
				loading.Wait(WWW.SettleMilliseconds);
			}
			catch (Exception)
			{
			}
			if (loading.IsCompleted)
			{
				finished = true;
				Engine.Trace("webview load " + url + " " + (loading.IsCompletedSuccessfully ? ((int)loading.Result.StatusCode).ToString() : "failed"));
			}
		}
		return finished;
	}

	public string GetCookie(string name)
	{
		if (url == null || !url.StartsWith("http"))
		{
			return string.Empty;
		}
		Cookie c = cookies.GetCookies(new Uri(url))[name];
		return c != null ? c.Value : string.Empty;
	}

	public void SetCookie(string name, string value)
	{
		if (url != null && url.StartsWith("http"))
		{
			cookies.Add(new Uri(url), new Cookie(name, Uri.EscapeDataString(value)));
		}
	}

	public void ReloadPage()
	{
		Engine.Trace("webview reload");
		LoadURL(url);
	}

	public void AddPermitUrl(string permitUrl)
	{
		Engine.Trace("webview permit " + permitUrl);
	}

	public string GetUserAgent()
	{
		return "Mozilla/5.0 (Linux; Android 4.4.2; Headless Player) WebView";
	}

	public void SetVisibility(bool visible)
	{
		Engine.Trace("webview visible " + visible);
	}

	public void SetBackground(int r, int g, int b, int a)
	{
		Engine.Trace("webview background " + r + "," + g + "," + b + "," + a);
	}

	public void SetMargins(int left, int top, int right, int bottom)
	{
		Engine.Trace("webview margins " + left + "," + top + "," + right + "," + bottom);
	}
}
