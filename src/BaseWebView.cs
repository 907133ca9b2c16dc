/*
 * Wraps a WebViewObject: LoadURL starts a page and a WaitLoad coroutine that polls IsPageFinished
 * each frame, then reports LOAD_FINISHED unless webViewLoadCancel was set first. Strings pushed
 * with jsCommandPush queue up and reach the callback given to jsCommandStart one per frame, until
 * jsCommandEnd drops both. jsWebViewElapsedTime is 0 from a load's start and -1 once it finishes
 * or nothing is loading. SetCookie passes the session id from UserConfig into the view.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public enum WaitCookieState {
	NONE,
	WAIT,
}

// webviewの余白
public class WEBVIEW_SIZE {
	public int left;
	public int top;
	public int right;
	public int bottom;
}

/// <summary>
/// webviewの基本処理: ページの読込、スクリプトからの命令の受け渡し、閉じる処理
/// </summary>
public class BaseWebView : MonoBehaviour {

	public static string CakeCookie_SID = string.Empty;
	public static string CakeCookie_g = string.Empty;
	public static string CakeCookie_u = string.Empty;

	protected WebViewObject webViewObject;

	public string pageUrl = string.Empty;
	public string pageUrlDirect = string.Empty;
	public string htmlUrl = string.Empty;
	public URLID currentUrlID = URLID.MAX;

	// htmlPathからの相対パス
	protected Dictionary<URLID, string> webViewURL = new Dictionary<URLID, string> {
		{ URLID.NONE, string.Empty },
		{ URLID.SESSION_TIMEOUT, "Errors/index" },
		{ URLID.MAINTENANCE, "Maintes/index" },
		{ URLID.BLANK, string.Empty },
		{ URLID.DIRECT_URL, string.Empty },
		{ URLID.ERROR_TO_TITLE, "Errors/index" },
		{ URLID.MISSION_START, string.Empty },
		{ URLID.MAIN, "Tops/index" },
	};

	// 命令の文字列からJS_CMDへ
	protected Dictionary<string, JS_CMD> js_cmd = new Dictionary<string, JS_CMD>();

	public IDictionary jsonData;
	public JS_CMD jsonCmd;

	public bool isWebViewError;
	public bool isAppVerError;
	public bool IsActiveWebView;

	protected bool close;
	protected WebViewCallback closeCallback;
	protected WebViewCallback webViewCallback;
	protected object callbackObj;

	// ページの読込開始からの経過時間(-1:計測なし)
	protected float jsWebViewElapsedTime = -1.0f;
	protected bool webViewTimeOut;
	protected bool webViewLoadCancel;
	protected float notBuyTime;

	protected WaitCookieState waitCookieState = WaitCookieState.NONE;

	JsCommandCallback jsCallback;
	readonly Queue<string> jsMessages = new Queue<string>();

	public virtual void Awake() {
		// Keys come from each enum value's ToString, so a command string matches only the exact
		// JS_CMD name.
		foreach (JS_CMD cmd in System.Enum.GetValues(typeof(JS_CMD))) {
			js_cmd[cmd.ToString()] = cmd;
		}
		currentUrlID = URLID.MAX;
		jsWebViewElapsedTime = -1.0f;
	}

	public virtual void SetClose(WebViewCallback callback = null) {
		close = true;
		closeCallback = callback;
	}

	public virtual void Close() {
		SetWebViewVisible(false);
		IsActiveWebView = false;
		// MAX is the same value Awake sets, meaning no page is shown.
		currentUrlID = URLID.MAX;
	}

	public virtual void CloseWebViewFromClient() {
		// Setting the flag first ends a running WaitLoad before it reaches the page's callback.
		webViewLoadCancel = true;
		SetClose();
	}

	// ページを読み込み、読込終了でcallbackを呼ぶ
	public void LoadURL(string url, URLID id, WebViewCallback callback) {
		currentUrlID = id;
		// Clears a cancel left over from an earlier load, which would otherwise end the new
		// WaitLoad on its first frame.
		webViewLoadCancel = false;
		jsWebViewElapsedTime = 0.0f;
		webViewObject.LoadURL(url);
		StartCoroutine(WaitLoad(callback));
	}

	IEnumerator WaitLoad(WebViewCallback callback) {
		while (!webViewObject.IsPageFinished()) {
			if (webViewLoadCancel) {
				// A cancelled load leaves jsWebViewElapsedTime and the progress indicator as they
				// were and never calls back; ReachabilityErrorCallback hides the progress itself.
				yield break;
			}
			yield return null;
		}
		jsWebViewElapsedTime = -1.0f;
		SetProgress(false);
		if (callback != null) {
			callback(this, WEBVIEW_CB.LOAD_FINISHED, callbackObj);
		}
	}

	public void jsCommandStart(JsCommandCallback callback) {
		jsCallback = callback;
		// Started by name; a second jsCommandStart before jsCommandEnd runs a second loop on the
		// same queue, so two messages can go out in one frame.
		StartCoroutine("jsCommandLoop");
	}

	public void jsCommandPush(string msg) {
		jsMessages.Enqueue(msg);
	}

	public void jsCommandEnd() {
		// Nulling the callback ends the loop at its next check; clearing the queue keeps old
		// messages from reaching the callback of a later jsCommandStart.
		jsCallback = null;
		jsMessages.Clear();
	}

	// 届いた命令を1フレームに1つずつ渡す
	IEnumerator jsCommandLoop() {
		while (jsCallback != null) {
			if (jsMessages.Count > 0) {
				// At most one message a frame: three pushed in one frame reach the callback over
				// three frames.
				jsCallback(jsMessages.Dequeue());
			}
			yield return null;
		}
	}

	// セッションをwebviewのcookieに渡す
	public void SetCookie() {
		// The static field takes the latest id even when empty, but the view's cookie is only set
		// for a non-empty id, so an earlier cookie stays.
		CakeCookie_SID = UserConfig.GetSID();
		if (!string.IsNullOrEmpty(CakeCookie_SID)) {
			webViewObject.SetCookie("CakeCookie[sid]", CakeCookie_SID);
		}
	}

	public void SetProgress(bool show) {
		if (show) {
			Platform.ShowProgress(PLATFORM_PROGRESS_INDEX.WEB_VIEW_LOAD);
		} else {
			Platform.HideProgress(PLATFORM_PROGRESS_INDEX.WEB_VIEW_LOAD);
		}
	}

	public void SetBackground(int r, int g, int b, int a) {
		webViewObject.SetBackground(r, g, b, a);
	}

	// 画面全体
	public WEBVIEW_SIZE GetViewSize(URLID id) {
		// Every id gets zero margins, so the view covers the whole screen.
		return new WEBVIEW_SIZE();
	}

	public void SetWebViewMargins(WEBVIEW_SIZE size, bool visible) {
		webViewObject.SetMargins(size.left, size.top, size.right, size.bottom);
		SetWebViewVisible(visible);
	}

	public void SetWebViewVisible(bool visible) {
		webViewObject.SetVisibility(visible);
	}

	public void SetVisible(bool visible) {
		SetProgress(false);
		SetWebViewVisible(visible);
	}

	public bool IsPageFinished() {
		return webViewObject.IsPageFinished();
	}

	public string PageUrl {
		get { return pageUrl; }
	}

	// 通信が不安定な時: 読込を止める
	public void ReachabilityErrorCallback() {
		// Ends a waiting load without its LOAD_FINISHED callback and hides the progress indicator.
		webViewLoadCancel = true;
		SetProgress(false);
	}
}
