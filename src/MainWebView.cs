/*
 * Hosts an in-app web view and turns JSON commands sent from page JavaScript into app actions.
 * Those actions include playing or stopping sounds, opening browsers, starting purchases, flagging
 * errors, and closing the view with an optional scene change. Open picks the URL for a URLID, sets
 * up the native WebViewObject and the JS command pipe on first use, and loads the page. Command
 * handlers mostly only set state (close, waitCookieState, sceneChange, isAppVerError), and Update
 * acts on it each frame. While closing, Update first waits for the page so cookies can be read,
 * then runs the close callback or Close, which hides the view and performs any pending scene
 * change.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using MiniJSON;

/// <summary>
/// maintenance/support専用webview
/// </summary>
public class MainWebView : BaseWebView {

	// クッキー加工用
	System.Text.RegularExpressions.Regex cookie_regex = new System.Text.RegularExpressions.Regex(@"\+");

	/// <summary>
	/// Set by the scene-start commands and SceneChangeTitleFromClient; ChangeScene consumes it and
	/// resets it to null, together with isAdditiveLoad.
	/// </summary>
	string sceneChange = null;	// 切り替え先のシーン名
	bool isAdditiveLoad = false;	// 切り替え時にAdditive Loadを使うかどうか

	/// <summary>
	/// Holds the raw message exactly as received from JavaScript, before URL-unescaping; each new
	/// command overwrites it.
	/// </summary>
	[HideInInspector]
	public string jsonAnimParam;	// jsonデータ退避

	/// <summary>
	/// Open sets this to whether it was called with URLID.SESSION_TIMEOUT.
	/// </summary>
	[HideInInspector]
    public bool isSessionTimeOut;	// true:セッション情報を残す

	/// <summary>
	/// Static, so all instances share it; every Awake clears both entries.
	/// </summary>
	[HideInInspector]
	public static string[] jsonHelperData = new string[2];

	public enum ERROR_TYPE {
		NONE = 0,	// Errorなし
		TIME_OUT,	// タイムアウト
		DIFF_APP_VER,	// アプリバージョンが違う
		MAX
	}

	/// <summary>
	/// Keeps the last error recorded by Update; in this class only Awake resets it to NONE.
	/// </summary>
	[HideInInspector]
	public ERROR_TYPE errorType;		// エラーの種類

    /// <summary>
    /// エラー判定用getter
    /// </summary>
    /// <returns>The error type.</returns>
    public ERROR_TYPE getErrorType()
    {
        return errorType;
    }
    
	AssetBundleControl	assetBundleControl;

	/// <summary>
	/// Start resolves this from the children of the Singleton object; the SE and BGM commands call
	/// it without a null check.
	/// </summary>
	SoundControl soundControl;

	public float loadProgress;

    public int SpriteEffectType
    {
        get;
        set;
    }

    /// <summary>
    /// WELDARENから起動したかどうかの判定フラグ
    /// </summary>
    public bool IsOpenWeldaren
    {
        // Set true by the OPEN_WELDAREN command; only Awake sets it back to false.
        get;
        set;
    }

    public WebViewObject getWebViewObject()
    {
        return webViewObject;
    }

	#region UntyUnityMethod

	/// <summary>
	/// Creates the native WebViewObject on its own GameObject, then runs the base setup and resets
	/// error flags, the shared jsonHelperData entries and IsOpenWeldaren.
	/// </summary>
	public override void Awake(){
        webViewObject = new GameObject("WebViewObject").AddComponent<WebViewObject>();
        
        base.Awake();
		SpriteEffectType = 0;
        errorType = ERROR_TYPE.NONE;	// エラーの種類

		jsonHelperData[0] = string.Empty;
		jsonHelperData[1] = string.Empty;
		
		isWebViewError = false;
		isAppVerError = false;
        IsOpenWeldaren = false;
	}

	void Start() {
		// A GameObject named Singleton must exist in the scene; the WebViewObject is reparented
		// under it.
		GameObject singletons = GameObject.Find( "Singleton" );
        webViewObject.transform.parent  = singletons.transform;

		if ( soundControl == null ) {
			soundControl = singletons.GetComponentInChildren<SoundControl>();
		}

		if ( assetBundleControl == null ) {
			assetBundleControl = singletons.GetComponentInChildren<AssetBundleControl>();
		}
	}
	#endregion

    #region AbstractMethod
    
	// Update is called once per frame
	void Update () {
		// 購入ボタン用カウンタ
		notBuyTime+=Time.deltaTime;

		// webviewを閉じるタイミング
		if (close) {
			// While closing, cookie collection comes first: GetCookieAsync is polled each frame
			// until it finishes or gives up, and only then do the close callback or Close run.
			if (waitCookieState != WaitCookieState.NONE) {
				GetCookieAsync();
			} else if(closeCallback != null){
				// The close callback is called every frame until it returns something other than
				// CONTINUE; only then are it and the close flag cleared, so a callback can keep
				// the view open across frames.
				if(closeCallback(this, WEBVIEW_CB.CLOSED, null) != WEBVIEW_CB_RESULT.CONTINUE) {
					closeCallback = null;
					close = false;
					UserConfig.Log("closed");
				}
			} else {
				// With no close callback, Close hides the view and runs any pending scene change
				// in this same frame.
				Close();
				close = false;
				UserConfig.Log("closed");
			}
		} else if (jsWebViewElapsedTime >= 0.0f) {
			// A negative value means no JS reply is awaited; once it is zero or more it counts up
			// each frame, and any reply in jsCommandCallback sets it back to -1.
			jsWebViewElapsedTime += Time.deltaTime;			
			if (jsWebViewElapsedTime > 60.0f) {	//	60秒待ってもjsからのcallbackが来ない場合はタイムアウト
				UserConfig.Log("jsCallback timeout");
				webViewTimeOut = true;
			}
		}

        // タイムアウトした場合
        if (webViewTimeOut)
        {
            // This runs after the timer check, so a timeout raised this frame is handled in the
            // same frame; clearing the flag and setting the timer to -1 make it fire once.
            webViewTimeOut = false;
            ReachabilityErrorCallback();	// 不安定な通信状態から確実にタイムアウトさせる

			isWebViewError = true;
			errorType = ERROR_TYPE.TIME_OUT;
			jsWebViewElapsedTime = -1.0f;
            webViewObject.SetVisibility(false);
        }

		// アプリのバージョンが違う場合
		if (isAppVerError)
		{
			// Raised when APPLI_VER does not list this build's version; that command was already
			// turned into CLOSE, so the view is closing as this runs.
			ReachabilityErrorCallback();	// タイムアウト時の処理と同等の処理を実行
			isAppVerError = false;
			isWebViewError = true;
			jsWebViewElapsedTime = -1.0f;
			errorType = ERROR_TYPE.DIFF_APP_VER;
		}
	}

	/// <summary>
	/// Ends the JS command pipe that Open starts.
	/// </summary>
	void OnDestroy() {
		jsCommandEnd();
	}

	/// <summary>
	/// Only flags the close; Update performs it on a later frame, after any pending cookie read.
	/// </summary>
	public override void SetClose(WebViewCallback callback = null) {
		close = true;
		closeCallback = callback;
		webViewCallback = null;	// CLOSE時にwebview Callbackは呼ばれないので、先に削除しておく
		UserConfig.Log("closing...");
	}

	/// <summary>
	/// シーン切り替え本体
	/// </summary>
	void ChangeScene() {
		// A digits-only name such as "3" loads build index 3, and any other name loads by scene
		// name, each with a 0.5 second black transition. The load is skipped if that scene is
		// already active, but the pending name is cleared either way, so one request changes scene
		// at most once.
		if(string.IsNullOrEmpty(sceneChange) == false) {
			
			// シーン名が数字だけならLevel指定でロードする
			if(System.Text.RegularExpressions.Regex.IsMatch(sceneChange, @"^[0-9]+$")) {
				int sceneLevel = int.Parse(sceneChange);
				if(Application.loadedLevel != sceneLevel) {
					// シーン切り替え
					LoadTransition.Load(sceneLevel, 0.5f, new Texture2D(1,1), Color.black,isAdditiveLoad);
				}
			} else {
				if(Application.loadedLevelName != sceneChange) {
					// シーン切り替え
					LoadTransition.Load(sceneChange, 0.5f, new Texture2D(1,1), Color.black,isAdditiveLoad);
				}
			}
			sceneChange = null;
			isAdditiveLoad = false;
		}
	}

	/// <summary>
	/// Setting currentUrlID to MAX matches the value that Open treats as "load nothing".
	/// ChangeScene runs last, after the view is hidden.
	/// </summary>
	public override void Close() {
		webViewObject.SetVisibility(false);
		IsActiveWebView = false;
		
		jsWebViewElapsedTime = -1.0f;
		currentUrlID = URLID.MAX;
		SetBackground(0, 0, 0, 0xFF);
		ChangeScene();
	}
	
	/// <summary>
	/// webViewLoadCancel also makes a pending cookie wait give up; SetClose is skipped when a close
	/// is already under way, so an existing close callback is not replaced.
	/// </summary>
	public override void CloseWebViewFromClient() {
		UserConfig.Log("closing from client...");
		webViewLoadCancel = true;
		if (close == false) {
			SetClose();
		}
	}
	
	/// <summary>
	/// Changes scene at once, without going through the close flow.
	/// </summary>
	public void SceneChangeTitleFromClient() {
		sceneChange = "TitleLogo";
		isAdditiveLoad = false;
		ChangeScene();
	}
    #endregion

	#region Cookie
	/// <summary>
	/// Only requests the read; Update polls GetCookieAsync only while close is set, so cookies are
	/// read during a close.
	/// </summary>
	public void GetCookie() {
		waitCookieState = WaitCookieState.WAIT;
	}
	
	private void GetCookieAsync() {
		string uniqueId = string.Empty;
		string sessionKey = string.Empty;	//	WebviewからCookieは別の値になっていて、もらえないので確かめるためのもの
		
		switch (waitCookieState) {
		case WaitCookieState.NONE:
			break;
		case WaitCookieState.WAIT:
			// A cancelled load or a web view error ends the wait without reading cookies.
			if (webViewLoadCancel || isWebViewError) {
				waitCookieState = WaitCookieState.NONE;
			} else if (webViewObject.IsPageFinished()) {
                // Unique IDの取得
                uniqueId = webViewObject.GetCookie("UniqueId");
                // Session Keyの取得
                sessionKey = webViewObject.GetCookie("SessionKey");
				// Only a non-empty SessionKey replaces the stored session id; UniqueId is only
				// logged.
				if (string.IsNullOrEmpty(sessionKey) == false) {
					UserConfig.Log("MainWebView get cookie\nu:" + uniqueId);

	                // sessionKeyの保存
	                UserConfig.SetSID(sessionKey);
				}
				// The wait ends after one read attempt, whether or not a key was found.
				waitCookieState = WaitCookieState.NONE;
			}
			break;
		}
	}

	/// <summary>
	/// webview用のcookieを取得する
	/// </summary>
	/// <returns><c>true</c>, if session was haved, <c>false</c> otherwise.</returns>
	public bool haveSession() {
		bool result = !string.IsNullOrEmpty(UserConfig.GetSID());
		if (result == false) {
			UserConfig.Log("Session ID not found.");
		}
		return result;
	}
	#endregion

	#region jsCommands
	/// <summary>
	/// Each message is URL-unescaped and parsed as a JSON object whose "cmd" value is mapped
	/// through js_cmd to a JS_CMD before dispatch.
	/// </summary>
	private void jsCommandCallback(string msg) {
		// Any reply from JavaScript stops the 60-second timeout count in Update.
		jsWebViewElapsedTime = -1.0f;
		UserConfig.Log(string.Format("CallFromJS[{0}]", msg));

		// Json文字列を待避しておく
		jsonAnimParam = msg;

		msg = WWW.UnEscapeURL(msg);
		jsonData = MiniJSON.Json.Deserialize(msg) as IDictionary;

		foreach ( DictionaryEntry item in jsonData) {
			Debug.Log( string.Format( "Key:{0} - Val:{1}", item.Key, item.Value ) );
		}

        string command = ((string)jsonData["cmd"]);
        jsonCmd = js_cmd[command];

		WEBVIEW_CB_RESULT callbackResult = WEBVIEW_CB_RESULT.CONTINUE;
		if (webViewCallback != null) {
			// The JSON is parsed again before and after the callback, so the callback and the
			// switches below each start from a freshly parsed dictionary, even if the callback
			// changes jsonData.
			jsonData = MiniJSON.Json.Deserialize(msg) as IDictionary;
			callbackResult = webViewCallback(this, WEBVIEW_CB.JS_CMD, callbackObj);
			jsonData = MiniJSON.Json.Deserialize(msg) as IDictionary;
		}
		// Any callback result other than CONTINUE consumes the command, and none of the handling
		// below runs.
		if (callbackResult == WEBVIEW_CB_RESULT.CONTINUE) {
			bool result = true;
			switch (jsonCmd) {
			// バージョンチェック対象のログイン命令
			case JS_CMD.MISSION_START:
			case JS_CMD.BATTLE_START:
			case JS_CMD.TEAMOUT:
			case JS_CMD.TEAMIN:
			case JS_CMD.OPENING_START:
			{
				UserConfig.Log("VerChk:start");
				// アプリバージョンチェック
				result = false;
				// APPLI_VER is a comma-separated list matched exactly. For example, "1.0.2,1.0.3"
				// with a build version of "1.0.3" passes on the second entry; a missing key or no
				// exact match fails.
				if (jsonData.Contains("APPLI_VER")) {
					// jsJsonデータに為然のバージョン情報が送られてきていれば判定する
					string appVer = (string)jsonData["APPLI_VER"];
					string[] verData = appVer.Split(',');
					int verLen = verData.Length;
					string verName = Platform.GetAppVersion();
					
					for(int i = 0; i < verLen; ++i) {
						if (verData[i] == verName) {
							result = true;
							break;
						}
					}
				}
				
				if (!result) {
					UserConfig.Log("VerChk: notFound");
					// バージョン違いの場合
					// webviewを自動で閉じる
					command = "close";
					// Rewriting the command to CLOSE makes the second switch close the view
					// instead of starting the scene, and Update then records DIFF_APP_VER.
					jsonCmd = JS_CMD.CLOSE;
					isAppVerError = true;
				}
			}
				break;
			}
			
			switch (jsonCmd) {
			case JS_CMD.WEBVIEW:
				UserConfig.Log("*******************web view error***********************\n" + Application.loadedLevelName);
				isWebViewError = true;
				break;
			case JS_CMD.CLOSE:
				GetCookie();
				SetClose();
				break;
			case JS_CMD.ERROR_TO_TITLE:
				isWebViewError = true;
				break;
			case JS_CMD.CACHE_CLEAR:
				UserConfig.Log("CacheClear");
				Caching.CleanCache();
				break;
			// The scene-start commands request an additive load, a cookie read and a close.
			// SetClose has no callback here, so Update calls Close, which makes the scene change
			// after the cookie read.
			case JS_CMD.MISSION_START:
				{
					sceneChange = "MISSION";
					isAdditiveLoad = true;
					GetCookie();
					SetClose();
				}break;
			case JS_CMD.BATTLE_START:
				{
					sceneChange = "BATTLE";
					isAdditiveLoad = true;
					GetCookie();
					SetClose();
				}break;
			case JS_CMD.TEAMOUT:
				{
					sceneChange = "TEAMOUT";
					isAdditiveLoad = true;
					GetCookie();
					SetClose();
				}break;
			case JS_CMD.TEAMIN:
				{
					sceneChange = "TEAMIN";
					isAdditiveLoad = true;
					GetCookie();
					SetClose();
				}break;
			case JS_CMD.OPENING_START:
				{
					sceneChange = "OPENING";
					isAdditiveLoad = true;
					GetCookie();
					SetClose();
				}break;
			case JS_CMD.SE_ON:
					// The "se" value must be a SoundControl.SE name or numeric value, because
					// Enum.Parse throws for anything else.
					UserConfig.Log("SeOn No." + jsonData["se"] + " - " + (SoundControl.SE)System.Enum.Parse(typeof(SoundControl.SE), jsonData["se"].ToString()) );
					soundControl.PlaySe((SoundControl.SE)System.Enum.Parse(typeof(SoundControl.SE), jsonData["se"].ToString()));
				break;
			case JS_CMD.SE_OFF:
					UserConfig.Log("SeOff No." + jsonData["se"] + " - " + (SoundControl.SE)System.Enum.Parse(typeof(SoundControl.SE), jsonData["se"].ToString()));
					soundControl.StopSe((SoundControl.SE)System.Enum.Parse(typeof(SoundControl.SE), jsonData["se"].ToString()));
				break;
			case JS_CMD.BGM_ON:
					UserConfig.Log("BgmOn No." + jsonData["bgm"] + " - " + (SoundControl.BGM)System.Enum.Parse(typeof(SoundControl.BGM), jsonData["bgm"].ToString()) );
					soundControl.PlayBgm((SoundControl.BGM)System.Enum.Parse(typeof(SoundControl.BGM), jsonData["bgm"].ToString()));
				break;
			case JS_CMD.BGM_OFF:
				UserConfig.Log("BgmOff");
				soundControl.StopBgm();
				break;
			case JS_CMD.OPEN_BROWSER:
				string urlBrowser = (string)jsonData["url"];
				// Each placeholder is replaced only when its exact query parameter appears, and
				// Replace then substitutes every occurrence of that placeholder text in the URL.
				if (urlBrowser.IndexOf("&id=xxxx") >= 0)
                {
					urlBrowser = urlBrowser.Replace("xxxx", UserConfig.WeldarenId);
				}
				if(urlBrowser.IndexOf("&os=yyyy") >= 0)
                {
					urlBrowser = urlBrowser.Replace("yyyy", UserConfig.osDisp);
				}
				if(urlBrowser.IndexOf("&ver=zzzz") >= 0)
                {
					urlBrowser = urlBrowser.Replace("zzzz", UserConfig.versionDisp);
				}
				// Opens through the platform object; OPEN_URL below passes its URL unchanged to
				// Application.OpenURL instead.
				Platform.OpenBrowser(urlBrowser);
				break;
			case JS_CMD.OPEN_URL:
				UserConfig.Log("OpenUrl: " + jsonData["url"].ToString());
				Application.OpenURL(jsonData["url"].ToString());
				break;
            case JS_CMD.OPEN_WELDAREN:
                // ブラウザが閉じられると降りてくる
                UserConfig.Log("Open-WELDAREN");
                IsOpenWeldaren = true;
                break;
            case JS_CMD.NOW_URL:
                // url表示
                Platform.ShowProgress (PLATFORM_PROGRESS_INDEX.WEB_VIEW_LOAD);
                pageUrl = jsonData["url"].ToString();
                UserConfig.Log("GetUrl:" + pageUrl);
                break;
			// AppStore購入コマンド
			case JS_CMD.BUY_ITEM:
				UserConfig.Log(notBuyTime);
					// notBuyTime grows by deltaTime every frame and is reset only when a purchase
					// starts. So a second BUY_ITEM 0.4 seconds after a purchase is dropped, and
					// itemid values of 1 or less are ignored.
					if (notBuyTime >= 1)
					{
						GetCookie();
						int itemId = int.Parse(jsonData["itemid"].ToString());
						if(itemId > 1)
						{
							ShopInfo.shopRating = jsonData["rating"].ToString();
							StartCoroutine(ShopInfo.BuyCoroutine());
							ShopInfo.Buy((string)jsonData["itemcode"],UserConfig.GetSID());
							UserConfig.Log( "BuyItem:" + jsonData["itemid"].ToString() + "," + jsonData["itemcode"].ToString() );
							
							notBuyTime = 0.0f;
						}
					}
				break;
			}
		}
	}
	#endregion

	// webviewを表示
	public void Open(URLID id, WebViewCallback callback = null, object obj = null) {
		// The callback and its object are kept for the BUILD_URL, LOAD_FINISHED and JS_CMD
		// notifications sent later.
		webViewCallback = callback;
		callbackObj = obj;
		pageUrl = string.Empty;
		UserConfig.Log("URLID: " + id);
		isSessionTimeOut = (id == URLID.SESSION_TIMEOUT);

		var basedir = UserConfig.htmlPath;
		// Ids other than these three map through webViewURL, prefixed with UserConfig.htmlPath; an
		// empty entry gives an empty URL.
		switch (id){
		case URLID.MAINTENANCE:
			htmlUrl = UserConfig.maintenanceUrl;
			break;
		case URLID.BLANK:
			htmlUrl = "about:blank";
			break;
		case URLID.DIRECT_URL:
			htmlUrl = pageUrlDirect;
			break;
		default :
			htmlUrl = !string.IsNullOrEmpty(webViewURL[id]) ? basedir + webViewURL[id] : string.Empty;
			break;
		}
		currentUrlID = id;

		UserConfig.Log("isInit()");
        // Native init and the JS command pipe are set up only on the first Open; page messages are
        // queued by jsCommandPush and delivered to jsCommandCallback.
        if (!webViewObject.isInit())
        {
            UserConfig.Log("jsCommandStart");
            jsCommandStart(jsCommandCallback);
            UserConfig.Log("webViewObject.Init()");
            webViewObject.Init(true, msg =>
            {
                UserConfig.Log(string.Format("Push JS {0}", msg));
                jsCommandPush(msg);
            });
        }
		webViewObject.AddPermitUrl(UserConfig.htmlPath);

		// The user agent is read from the web view once and cached for the platform.
		if (string.IsNullOrEmpty(Platform.userAgent)) {
			Platform.userAgent = webViewObject.GetUserAgent();
			UserConfig.Log("User-Agent: " + Platform.userAgent);
		}

		switch(id) {
		// MAX returns early, so nothing loads and the view is neither shown nor marked active.
		case URLID.MAX:
			return;
		default:
			if (webViewCallback != null) {
				// BUILD_URL is sent before loading; its return value is ignored.
				webViewCallback(this, WEBVIEW_CB.BUILD_URL, callbackObj);
			}
			SetProgress(true);
			UserConfig.Log("open url: " + htmlUrl);

			// Cookies are set before LoadURL so the first request carries them.
			SetCookie();

			LoadURL(htmlUrl, id, LoadUrlCallback);
			break;
		}

		//	Close時に背景0、Visibleにするのを忘れないようにしている。
		webViewObject.SetBackground(0,0,0,0);
		webViewObject.SetVisibility(true);
		
		IsActiveWebView = true;
	}

	/// <summary>
	/// Completions are ignored once the view is inactive. When the caller's LOAD_FINISHED returns
	/// CONTINUE, margins are applied from the view size for the current id; CONTINUE is returned in
	/// every case.
	/// </summary>
	WEBVIEW_CB_RESULT LoadUrlCallback(BaseWebView webview, WEBVIEW_CB stat, object obj) {
		WEBVIEW_CB_RESULT result = WEBVIEW_CB_RESULT.CONTINUE;
		if (IsActiveWebView == false) {
			return WEBVIEW_CB_RESULT.CONTINUE;
		}
		if (webViewCallback != null) {
			result = webViewCallback(this, WEBVIEW_CB.LOAD_FINISHED, callbackObj);
			if(result == WEBVIEW_CB_RESULT.CONTINUE) {
				WEBVIEW_SIZE vs = GetViewSize(currentUrlID);
				URLID id = currentUrlID;
				SetWebViewMargins(vs, true);
			} else {
			}
		}
		return WEBVIEW_CB_RESULT.CONTINUE;
	}

	public void ReloadPage(){
		webViewObject.ReloadPage();
	}
}
