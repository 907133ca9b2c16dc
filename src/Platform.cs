/*
 * A static facade over two platform objects that Init stores once: a PlatformUtilObject for app
 * version, device id, browser, indicators, fades, dialogs and badges, and a NetworkStatusObject
 * for reachability. Most wrappers do nothing, or return a default, while their object is unset.
 * GetAppVersion, GetUniqID, OpenBrowser and GetDeviceDocumentsPath call it without a check, so
 * Init must run first. App version, user agent and device id are cached in static fields, and an
 * RFC 3986 style URL escaper is provided.
 */
using UnityEngine;
using System.Text;
using System;
using System.IO;

public static class Platform {
	public const string PrefsUDID = "UDID";
	#region member

	static PlatformUtilObject platformUtilObj;
	static NetworkStatusObject networkStatusObj;
#endregion

	static Platform() {
		
	}

	/// <summary>
	/// Each object is stored and initialised only while its field is still null; later calls keep
	/// the existing objects. The root check runs only in non-debug builds.
	/// </summary>
	public static void Init(PlatformUtilObject util, NetworkStatusObject netstat) {
		if (platformUtilObj == null) {
			platformUtilObj = util;
			platformUtilObj.Init();
			if (Debug.isDebugBuild == false) {
				platformUtilObj.IsRooted();
			}
		}
		if (networkStatusObj == null) {
			networkStatusObj = netstat;
			networkStatusObj.Init();
		}
	}

	#region PlatformSpecific
	
	public static PlatformUtilObject PlatformUtil {
		get { return platformUtilObj; }
		private set { platformUtilObj = value; }
	}

	// 0: Android, the platform of this build's store
	public static int PlatformType {
		get { return 0; }
	}

	public static NetworkStatusObject NetworkStatus {
		get { return networkStatusObj; }
		private set { networkStatusObj = value; }
	}
	#endregion

	public static string EscapeURL_RFC3986(string src) {
		if (string.IsNullOrEmpty(src)) {
			return src;
		}
		StringReader sr = new System.IO.StringReader(WWW.EscapeURL(src));
		StringBuilder builder = new System.Text.StringBuilder();
		int c;
		while((c = sr.Read()) != -1) {
			if (c == '%') {
				builder.Append(System.Convert.ToChar(c));
				StringBuilder sb = new StringBuilder();
				// Exactly two characters after each '%' are taken as the hex pair.
				sb.Append(System.Convert.ToChar(sr.Read()));
				sb.Append(System.Convert.ToChar(sr.Read()));
				builder.Append(sb.ToString().ToUpper());
			} else if (c == '+') {
				builder.Append("%20");
			} else {
				builder.Append(System.Convert.ToChar(c));
			}
		}
		return builder.ToString();
	}

	#region CommonMethod
	public static string appVersion = null;
	public static string userAgent = null;
	public static string udid = null;

	/***********************************
	 * 端末毎のバージョンを取得
	 **********************************/
	public static string GetAppVersion() {
		// The platform is asked only while no version is cached; later calls return the stored
		// value.
		if (string.IsNullOrEmpty(appVersion)) {
			appVersion = platformUtilObj.GetAppVersion();
		}
		return appVersion;
	}

	/***********************************
	 * UUIDの取得
	 **********************************/
	public static void ResetUniqID() {
		// Clears the stored id, so the next GetUniqID asks the platform again.
		PlayerPrefs.SetString(PrefsUDID, string.Empty);
	}

	public static string GetUniqID() {
		// The PlayerPrefs value wins; only when it is empty is a new id fetched from the platform
		// and saved.
		udid = PlayerPrefs.GetString(PrefsUDID);
		if (string.IsNullOrEmpty(udid)) {
			udid = platformUtilObj.GetUniqID();
			PlayerPrefs.SetString(PrefsUDID, udid);
		}
		return udid;
	}



	/***********************************
	 * 外部ブラウザを開く処理
	 * url		：開くURL
	 **********************************/
	public static void OpenBrowser(string url) {
		platformUtilObj.OpenBrowser(url);
	}

	/***********************************
	 * ドキュメントフォルダのパスを取得する(プラットフォーム共通で使ってはダメだロード不可能なディレクトリだったりするので[iOSの脱獄端末とか]呼ばれる予定のない場所に作ってるだけ)
	 * return	：ドキュメントフォルダのディレクトリパス
	 **********************************/
	public static string GetDeviceDocumentsPath() {
		return platformUtilObj.GetLocalStragePath();
	}

	/***********************************
	 * ネイティブインジケータの表示[Native]
	 * index	: Indexごとにステイタスを管理、同時に表示可能な数は定数参照
	 ***********************************/
	public static void ShowProgress(PLATFORM_PROGRESS_INDEX index) {
		if (platformUtilObj != null) {
			platformUtilObj.ShowProgress(index);
		}
	}

	/***********************************
	 * ネイティブインジケータを閉じる[Native]
	 * index	: Indexごとにステイタスを管理、同時に表示可能な数は定数参照
	 ***********************************/
	public static void HideProgress(PLATFORM_PROGRESS_INDEX index) {
		if (platformUtilObj != null) {
			platformUtilObj.HideProgress(index);
		}
	}

	/***********************************
	 * フェードON
	 ***********************************/
	public static void FadeOn(Color col, float fromAlpha, float toAlpha, float d, FadeCallback callback) {
		if (platformUtilObj != null) {
			platformUtilObj.FadeOn(col, fromAlpha, toAlpha, d, callback);
		}
	}

	/***********************************
	 * フェードOFF
	 ***********************************/
	public static void FadeOff() {
		if (platformUtilObj != null) {
			platformUtilObj.FadeOff();
		}
	}

	/***********************************
	 * ネイティブダイアログの状態確認
	 ***********************************/
	public static PLATFORM_DIALOG_STATUS GetDialogStatus() {
		if (platformUtilObj != null) {
			// The platform's raw dialog status is cast to PLATFORM_DIALOG_STATUS; NONE is returned
			// when no platform object is set.
			return (PLATFORM_DIALOG_STATUS)platformUtilObj.GetDialogStatus();
		}
		return PLATFORM_DIALOG_STATUS.NONE;
	}

	/***********************************
	 * ネイティブダイアログの表示[Native]
	 ***********************************/
	public static void OpenDialog(DialogCallback callback, string title, string msg, string button1, string button2 = null) {
		// Only one dialog at a time: the call is ignored while any status other than NONE is
		// reported.
		if (GetDialogStatus() != PLATFORM_DIALOG_STATUS.NONE) {
			return;
		}

		// notifiy変換処理
		string[] textKeys = new string[]{
			title, msg, button1, button2
		};
		// Each non-empty argument is tried as a TextManager key. Found text replaces it, otherwise
		// the string is shown as given, and a null button2 stays null.
		for(int i = 0;i < textKeys.Length;i++){
			if(!string.IsNullOrEmpty(textKeys[i])){
				string text = TextManager.GetText(textKeys[i]);
				if(!string.IsNullOrEmpty(text)){
					textKeys[i] = text;
				}
			}
		}

		if (platformUtilObj != null) {
			platformUtilObj.OpenDialog(callback, textKeys[0],textKeys[1],textKeys[2],textKeys[3]);
		}
	}

	/***********************************
	 * ネイティブのダイアログを強制的に閉じる[Native]
	 ***********************************/
	public static void CloseDialog() {
		if (platformUtilObj != null) {
			platformUtilObj.CloseDialog();
		}
	}

	/***********************************
	 * バッジナンバーを設定[Native]
	 ***********************************/
	public static void SetBadge(int num) {
		if (platformUtilObj != null) {
			platformUtilObj.SetBadge(num);
		}
	}
	#endregion

	// iPhone用ネットワーク状態取得開始
	public static void GetReachabilityStatusStart(ReachabilityErrorCallback callback = null) {
		if (networkStatusObj != null) {
			networkStatusObj.GetReachabilityStatusStart(callback);
		}
	}
	
	// 以降再取得しない
	public static void GetReachabilityStatusStop() {
		if (networkStatusObj != null) {
			networkStatusObj.GetReachabilityStatusStop();
		}
	}
	
	// 通信状態の判定
	public static ReachabilityStatus GetCurrentReachabilityStatus() {
		// NotReachable is the result when no network object has been set.
		ReachabilityStatus result = ReachabilityStatus.NotReachable;
		if (networkStatusObj != null) {
			result = networkStatusObj.currentReachabilityStatus;
		}
		return result;
	}

	// デバッグ用通信状態操作
	public static void SetDebugReachability(ReachabilityStatus stat) {
		if (networkStatusObj != null) {
			networkStatusObj.SetDebugReachability(stat);
		}
	}
}
