/*
 * Sends requests to the server's API routes and loads files from the app package or a URL through
 * Unity's WWW, running each request as a coroutine that waits on a WWWmutex first. Post builds a
 * ConnectContainer and starts ExecPost. ExecPost builds the URL, lets the container's callback add
 * query and body data at INIT, then runs ExecPostCore in a retry loop. ExecPostCore waits up to 10
 * seconds for the response and sorts failures into kinds. It detects the server's maintenance flag
 * and takes the callback through VALIDATE, ERROR or FINISH. The container is returned at once and
 * filled in as the coroutine runs; its isActive is cleared when the request ends.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

public class Connect : MonoBehaviour {
	
	/// <summary>
	/// ExecPost treats None as success and SessionTimeOut as a final stop, while Other makes it try
	/// again.
	/// </summary>
	public enum ErrorTypeID {
		None,
		SessionTimeOut,
		Movie,
		Other,
	};
	
	/// <summary>
	/// JSON makes ExecPostCore reject a text body that starts with '&lt;'.
	/// </summary>
	public enum ResultType {
		JSON,
		HTML,
		TEXT,
		PNG,
		JPEG,
		BIN,
	};
	
	public enum ApiType {
		ShopItem,
		ShopRating,
		Heartbeat,
		Max,
	};
	
	//mutex
	WWWmutex mutex;
	
	//接続中
	bool isActive;
	
	//APIのURL
	static readonly Dictionary<ApiType, string> apiUrl = new Dictionary<ApiType, string>() {
		{ ApiType.ShopItem, "JsonShops/getItems" },
		{ ApiType.ShopRating, "JsonShops/setRating" },
		{ ApiType.Heartbeat, "JsonMaintes/hartbeat" },
	};
	
	public int tutoPhase {
		get;
		set;
	}
	//ゲーム成績をAPIに送る前に接続したかどうか
	public bool beforeGameResult { get; set; }

	// Use this for initialization
	void Awake () {
		mutex = new WWWmutex();
		this.beforeGameResult = false;
	}
	
	/// <summary>
	/// Checks the mutex once per frame until it is free, then claims it under the name "Connect";
	/// every path that gets here must later reach Release.
	/// </summary>
	IEnumerator WaitOne() {
		while(mutex.IsUse()) {
			yield return null;
		}
		mutex.Use("Connect");
		yield return null;
	}
	
	void Release() {
		mutex.Release("Connect");
	}

	//Post
	public ConnectContainer Post(ApiType at, ResultType rt, bool retry=true, bool dialog=true, ConnctCallback callback=null, object obj=null) {
		UserConfig.Log("Post: " + rt);
		// The container takes obj by ref, so a fresh object stands in for null.
		if (obj == null)
			obj = new object();
		ConnectContainer con = new ConnectContainer(at, rt, retry, dialog, callback, ref obj);
		// Returns before any network work; the coroutine fills in the container on later frames.
		StartCoroutine(ExecPost(con));
		return con;
	}

	//アプリ内ファイル読み込み
	public ConnectContainer LoadFile(string fileName) {
		// Builds the URL form that WWW uses to read a file stored under assets inside an Android
		// package.
		string path = "jar:file://" + Application.dataPath + "!/assets/" + fileName;
		ConnectContainer con = new ConnectContainer(path);
		StartCoroutine(ExecLoadFile(con));
		return con;
	}

	//URL指定ファイル読み込み
	public ConnectContainer LoadUrlFile(string url) {
		ConnectContainer con = new ConnectContainer(url);
		StartCoroutine(ExecLoadFile(con));
		return con;
	}

	//ファイル書き込み
	public void WriteData(string filename, byte[] data) {
		string path = Platform.GetDeviceDocumentsPath();
		// The folder and filename are joined with no separator, so the documents path must end
		// with one; FileMode.Create overwrites any existing file.
		FileStream fs = new FileStream(path + filename, FileMode.Create);
		fs.Write(data, 0, data.Length);
		fs.Close();
	}

	//セッションID
	void SetSessionID(ConnectContainer con) {
		
		// Clearing runs before the INIT callback, so headers a callback adds, such as Content-Type
		// in UpLoadJson, survive; reversing that order would wipe them.
		con.headers.Clear();
		
		string sid = UserConfig.GetSID();
		UserConfig.Log("- WWW set cookie -\nCakeCookie[sid]");

		con.headers.Add("Cookie", string.Format("CakeCookie[sid]={0}",sid));

		if(!string.IsNullOrEmpty(Platform.userAgent)) {
			con.headers.Add("User-Agent", Platform.userAgent);
		}

		// App-Version
		string applicationName = UserConfig.applicationName;
		string ver = Platform.GetAppVersion();
		// For an applicationName of "App" the header name is "App-VERSION".
		con.headers.Add(applicationName + "-VERSION", ver);
	}

	IEnumerator ExecPost(ConnectContainer con) {
		
		isActive = true;
		//排他
		yield return StartCoroutine(WaitOne());
		
		//Form
		WWWForm form = new WWWForm();
		
		//セッションIDをhashに格納
		SetSessionID(con);
		
		string apiParam = apiUrl[con.apiType];
		
		// With apiParam "JsonShops/getItems", hash "h1" and con.url "x", the result is htmlPath +
		// "JsonShops/getItems/h1/x".
		con.url = UserConfig.htmlPath + apiParam + "/" + UserConfig.AccessHash + "/" + con.url;
		
		string debuglog = string.Empty;
	
		//callback処理
		if(con.connectCallback != null) {
			// The trailing slash lets the INIT callback add path segments; if it adds none, the
			// step below strips the slash again, so ".../x/" becomes ".../x".
			con.url += "/";
			
			//Json用 送信データ取得
			con.connectCallback(ConnectStatus.INIT, ref con);
			

			
			//url最終文字列が/だったら補正
			if(con.url.LastIndexOf("/") == con.url.Length-1) {
				con.url = con.url.Substring(0, con.url.Length-1);
			}
			
			// Query parameters are only built when a callback exists. They are appended as given,
			// without escaping: {a:1, b:2} gives "?a=1&b=2" once the last '&' is removed.
			if(con.param.Count > 0) {
				con.url += "?";
				foreach (KeyValuePair<string, string> p in con.param) {
					debuglog += "GET : " + p.Key + "=" + p.Value + "\n";
					con.url += p.Key + "=" + p.Value + "&";
				}

				//urlの最終文字「&」を削除
				con.url = con.url.Substring(0, con.url.Length - 1);
			}
		}
		
		//データ
		if(con.post.Count > 0) {
			foreach(KeyValuePair<string, string> p in con.post) {
				debuglog += "POST: " + p.Key + "=" + p.Value + "\n";
				form.AddField(p.Key, p.Value);
			}
		}

		if(!string.IsNullOrEmpty(debuglog)) {
			debuglog = "\n" + debuglog;
		}
		
		byte[] postData = null;
		// Raw bytes set by a callback win over the form, so form fields are not sent in that case.
		if(con.data != null) {
			postData = con.data;
		} else {
			postData = form.data;
		}

		//body(form)に情報がないとき,「dummy」を付加
		if(con.headers.Count != 0 && postData.Length==0) {
			form.AddField("dummy", "dummy");
			postData = form.data;
		}
		
		
		// Retries until success, a session timeout, or retryCount reaching zero; an exhausted retry
		// count is reported as SessionTimeOut so callers see one failure kind.
		while(true) {
			yield return StartCoroutine(ExecPostCore(con, postData));

			//成功時
			if(con.errorType == ErrorTypeID.None) {
				break;
			}

			if(con.errorType == ErrorTypeID.SessionTimeOut) {
				break;
			}

			//リトライ回数
			if(con.retryCount == 0) {
				UserConfig.Log("connect retry count over");
				con.errorType = ErrorTypeID.SessionTimeOut;
				break;
			}
			// With retryCount 2 and repeated Other errors, there are three attempts: 2→1, 1→0, and
			// the third failure finds 0 and reports SessionTimeOut.
			con.retryCount--;
		}
		
		isActive = false;
		con.isActive = false;
		
		//排他解除
		Release();
	}

	IEnumerator ExecPostCore(ConnectContainer con, byte[] data) {

		bool textCheck = true;
		float elapsedTime = 0f;
					
		string path = con.url;

		UserConfig.Log("url: " + path);
		// Each attempt starts from a clean error state, so a failure from the previous try does
		// not carry over.
		con.errorMessage = string.Empty;
		con.errorType = ErrorTypeID.None;
		con.isError = false;
		
		//WWW リソース確保
		WWW www;
		// Null data makes WWW send a GET.
		if(data.Length == 0) {
			www = new WWW(path, null, con.headers);
		} else {
			www = new WWW(path, data, con.headers);
		}

		// The wait counts scaled frame time (Time.deltaTime), so Time.timeScale affects it, and it
		// gives up after 10 seconds.
		while(!www.isDone && www.error==null) {
			elapsedTime += Time.deltaTime;
			if(elapsedTime >= 10f) {
				break;
			}
			yield return null;
		}
			
		// Checks run in order of priority: timeout first, then WWW's own error, then the body
		// checks for text or binary.
		if(elapsedTime >= 10f) {	//タイムアウト時
			con.isError = true;
			con.errorMessage = "error: connect time out";
		} else if(!string.IsNullOrEmpty(www.error)) {
			//www err
			con.isError = true;
			con.errorMessage = www.error;
		} else if(con.isText == textCheck) {	//文字列の場合
			if(string.IsNullOrEmpty(www.text)) {
				con.isError = true;
				con.errorMessage = "error: connect response string empty";
			} else if(con.resultType == ResultType.JSON && www.text.IndexOf("<")==0) {
				LongLog("NonJson data (" + www.text.Length.ToString() + "): ", www.text);
				con.isError = true;
				con.errorMessage = "error: result is not json";
				con.errorType = ErrorTypeID.SessionTimeOut;
			}
		} else {	//バイナリの場合
			if(www.bytes.Length == 0) {
				con.isError = true;
				con.errorMessage = "error: connect response byte empty";
			}
		}
		
		try {
			if(string.IsNullOrEmpty(www.error)) {
				if (con.isText) {
					LongLog("connect www.text (" + www.text.Length.ToString() + "): ", www.text);
				} else {
					UserConfig.Log ("connect www.bytes: " + www.bytes.Length + " bytes");
				}
			}
		} catch ( System.Exception e) {
			con.isError = true;
			con.errorMessage = "error: connect time out " + e.Message;
		}

		//メンテナンスチェック
		if(!UserConfig.maintenanceMode && !con.isError && !string.IsNullOrEmpty(www.text) && www.text.IndexOf("\"mainte\":1")>=0) {
			string location = "Maintes/index";
			try {
				IDictionary  maint = Json.Deserialize(WWW.UnEscapeURL(www.text)) as IDictionary ;
				location = (string)maint["url"];
			} catch (System.Exception) {
			}
			UserConfig.maintenanceMode = true;
			UserConfig.maintenanceUrl = location;
			LoadTransition.Load("Maintenance", 1f, new Texture2D(1,1), Color.black);
			//排他解除
			Release();
			while(UserConfig.maintenanceMode){yield return null;}
			yield break;
		}
		
		int resCode = 0;
		
		// リソース確保
		con.www = www;
		
		//エラー結果の格納
		con.isError |= con.errorMessage.Length > 0;
		
		if(con.isError) {
			// サーバエラー扱いにする処理
			// 1. CGI プログラム中で header("WELLANEX-ERROR: ただしい HTTP ステータス番号 $POST", array('HTTP/1.1'=>xx)); を返してからエラー終了する
			// 2. HTTP ステータスに合わせたエラー発生時の処理へ向かわす。
			
			string wellanex_error = string.Empty;
			try {
				// Indexing responseHeaders throws when the header is missing; the exception is
				// swallowed and leaves the prefix empty.
				wellanex_error = www.responseHeaders["WELLANEX-ERROR"] + "\n";
			} catch ( System.Exception) {
			}
			con.errorMessage = wellanex_error + con.errorMessage;
			
			if(con.connectCallback != null) {
				con.connectCallback(ConnectStatus.ERROR, ref con);
			}
		} else {
			if(con.connectCallback != null) {
				con.connectCallback(ConnectStatus.VALIDATE, ref con);
				
				if(con.isError) {	//con.isErrorはVALIDATEの結果次第で書き換わる
					
					//エラーコールバック
					con.connectCallback(ConnectStatus.ERROR, ref con);
				}
			}
		}
		
		//エラー処理の検査
		if(con.isError) {			
			UserConfig.LogWarning(string.Format("error {0}\n{1}\n{2}", path, resCode, con.errorMessage));

			if (elapsedTime>=10f) {	//タイムアウト時
				con.errorType = ErrorTypeID.Other;
				if(con.isDispErrorDialog) {
					OpenErrorDialog();
				}
			} else if(!string.IsNullOrEmpty(con.errorMessage)) {
				
				bool sessionTimeOut = false;
				// A failure counts as a session timeout if it is already marked so, or its message
				// contains "401" or the Java authentication-challenge text.
				sessionTimeOut = (con.errorType==ErrorTypeID.SessionTimeOut || con.errorMessage.IndexOf("401")>=0 || con.errorMessage.IndexOf("java.io.IOException: Received authentication challenge is null")>=0);
				
				if(sessionTimeOut) {// セッション無効時
					con.errorType = ErrorTypeID.SessionTimeOut;
					yield break;
				} else {
					con.errorType = ErrorTypeID.Other;
					if(con.isDispErrorDialog) {
						OpenErrorDialog();
					} else {
						// Without a dialog, an ordinary error is reported as SessionTimeOut so
						// that ExecPost does not retry; "404 Not Found" would end here.
						con.errorType = ErrorTypeID.SessionTimeOut;
						yield break;
					}
				}
			} else {
				// Reached when a VALIDATE callback set isError without a message.
				if(con.errorType == ErrorTypeID.None) {
					con.errorMessage = "connect other error";
					con.errorType = ErrorTypeID.Other;
				}
				
				switch(con.errorType) {
				case ErrorTypeID.Other:
					if(con.isDispErrorDialog) {
						OpenErrorDialog();
					}
					break;
				case ErrorTypeID.SessionTimeOut:
					yield break;
				}
			}
			//ダイアログが閉じられるまで待つ
			if(con.isDispErrorDialog) {
				// Holds until the platform dialog closes, so any retry in ExecPost starts only
				// after the user answers.
				while(Platform.GetDialogStatus()!=PLATFORM_DIALOG_STATUS.NONE) { yield return null; }
			}
			yield break;
		} else {
			con.errorType = ErrorTypeID.None;
			if(con.isText) {
				con.responseString = www.text;
			} else {
				con.responseBytes = www.bytes;
			}
			
			//接続完了通知
			if(con.connectCallback != null) {
				con.connectCallback(ConnectStatus.FINISH, ref con);
			}
		}
	}

	IEnumerator ExecLoadFile(ConnectContainer con) {
		isActive = true;
		float elapsedTime = 0f;
		//排他
		yield return StartCoroutine(WaitOne());

		string filePath = con.filename;
		WWW www = new WWW(filePath);

		while(!www.isDone) {
			elapsedTime += Time.deltaTime;
			if(elapsedTime >= 10f) {
				break;
			}
			yield return null;
		}

		if(!www.isDone || !string.IsNullOrEmpty(www.error)) {
			UserConfig.LogWarning(string.Format("Fail Whale!\n{0}", www.error));
			con.errorType = ErrorTypeID.Other;
			//排他解除
			Release();
			isActive = false;
			con.isActive = false;
			www.Dispose();
			yield break;
		}

		con.errorType = ErrorTypeID.None;
		con.responseBytes = www.bytes;
		con.responseString = www.text;
		con.responseTexture = www.texture;

		//排他解除
		Release();
		isActive = false;
		con.isActive = false;
		www.Dispose();
	}

	//Json送信用コールバック
	public void UpLoadJson(ConnectStatus stat, ref ConnectContainer container) {
		// Only INIT does work here. userObject must be a string, whose UTF-8 bytes become
		// con.data; that takes priority over form fields in ExecPost.
		switch(stat) {
		case ConnectStatus.INIT:
			string json = (string)container.userObject;
			UTF8Encoding encoding = new UTF8Encoding();
			byte[] bytes = encoding.GetBytes(json);
			container.headers.Add("Content-Type", "text/json");
			container.headers.Add("Content-Length", bytes.Length);
			container.data = bytes;
			break;
		case ConnectStatus.VALIDATE:
			break;
		case ConnectStatus.FINISH:
			break;
		case ConnectStatus.ERROR:
			break;
		}
	}

	//PNG送信用コールバック
	public void UpLoadPng(ConnectStatus stat, ref ConnectContainer container) {
		switch(stat) {
		case ConnectStatus.INIT:
			// userObject must be a byte array holding the PNG.
			byte[] png = (byte[])container.userObject;
			container.headers.Add("Content-Type", "image/png");
			container.headers.Add("Content-Length", png.Length);
			container.data = png;
			break;
		case ConnectStatus.VALIDATE:
			break;
		case ConnectStatus.FINISH:
			break;
		case ConnectStatus.ERROR:
			break;
		}
	}

	//長いログを分割して出力
	static void LongLog(string title, string log) {
		// Logs at most 10000 characters in pieces of 1000: 2500 characters give 1000, 1000 and
		// 500, while 12000 give ten pieces and leave out the last 2000.
		int chunk = 1000;
		int length = log.Length;
		UserConfig.Log(title);
		if(length > 10000) {
			length = 10000;
		}
		for(int pos = 0; pos < length; pos += chunk) {
			int size = chunk;
			if(length < pos + chunk) {
				size = length - pos;
			}
			UserConfig.Log(log.Substring(pos, size));
		}
	}

	//接続エラーダイアログ
	public void OpenErrorDialog() {
		UserConfig.Log("Dialog - Connect");
		// The title, message and button are passed as resource keys; ErrorDialog handles the
		// answer.
		Platform.OpenDialog(new DialogCallback(this.ErrorDialog), "Dialog.ConnectErrorTitle", "Dialog.ConnectErrorMess", "Dialog.ConnectErrorRetry", null);
	}

	void ErrorDialog(PLATFORM_DIALOG_STATUS stat) {
		switch(stat) {
		case PLATFORM_DIALOG_STATUS.OK:
			//現在のシーンを読み直す
			LoadTransition.Load(Application.loadedLevel, 0.5f, new Texture2D(1,1), Color.black);
			Platform.CloseDialog();
			break;
		case PLATFORM_DIALOG_STATUS.CANCEL:
			Platform.CloseDialog();
			break;
		}
	}
}
