using UnityEngine;


	public delegate void JsCommandCallback(string message);
	/// <summary>
	/// Values count up from CLOSE = 0, so inserting a command shifts all later values.
	/// </summary>
	public enum JS_CMD {
		CLOSE = 0,
		WEBVIEW,
		ERROR_TO_TITLE,
		MISSION_START,
		BATTLE_START,
		TEAMOUT,	// 編成
		TEAMIN,
		OPENING_START,
		SE_ON,
		SE_OFF,
		BGM_ON,
		BGM_OFF,
		OPEN_URL,		// 外部リンク
		CACHE_CLEAR,	// 内部キャッシュクリア
		OPEN_WELDAREN,	// キャプリンク起動
		BUY_ITEM,		// 回復アイテム購入
		NOW_URL,		// 現在のURLを示す
		OPEN_BROWSER,	// 標準ブラウザを起動
	};
	
	public enum URLID {
		NONE,
		SESSION_TIMEOUT,		// セッションタイムアウト
		MAINTENANCE,			// メンテナンス
		BLANK,					// ブランクページ
		DIRECT_URL,				// 任意のURL表示
		ERROR_TO_TITLE,			// エラー返し
		MISSION_START,			// ミッションスタート
		MAIN,					// 通常
		/// <summary>
		/// Kept last; equals 8, the number of IDs before it.
		/// </summary>
		MAX,
	};
