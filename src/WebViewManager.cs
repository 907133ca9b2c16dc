/*
 * A web view callback gets the view, an event kind and an object, and returns CONTINUE or FINISH.
 */
using UnityEngine;

public delegate WEBVIEW_CB_RESULT WebViewCallback(BaseWebView webview, WEBVIEW_CB status, System.Object obj);

public enum WEBVIEW_CB {
	BUILD_URL,		// URLを組み立てる処理が必要です
	JS_CMD,			// JavaScriptからの命令受信
	CLOSED,			// WebViewを閉じた
	LOAD_FINISHED,	// WebViewの読込が終了した
}

public enum WEBVIEW_CB_RESULT {
	CONTINUE,
	FINISH,
}
