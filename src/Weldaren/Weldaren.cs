/*
 * Provides the HTTP layer and result types for the SDK. ASyncRequest starts a request without
 * blocking and fills a caller-owned CCState. Thread-pool callbacks then move its state through
 * REQUEST, SEND, RECIVE and READ as they write the body, fetch the response and read it in
 * 1024-byte chunks, or set ERROR or TIMEOUT on failure. The caller polls CCState.Wait until the
 * state reaches READ or its call budget runs out. One static CookieContainer and the static Status
 * are shared by every request, the blocking PostData included. NetworkCode turns result codes into
 * display text, and the Weldaren* classes copy CC* results into SDK-facing shapes.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace Weldaren {

#region NetworkManager
/// <summary>
/// Per-request record shared by the caller's thread and the network callbacks. The internal fields
/// hold the live request, the body and the read buffers, and state is what the caller polls.
/// </summary>
public class CCState
{
	/// <summary>
	/// Values are ordered: everything from TIMEOUT up is a failure. Wait and isStatusError rely on
	/// this by comparing with &lt; and &gt;= rather than testing single values.
	/// </summary>
	public enum STATE
	{
		REQUEST = 1,	//!< リクエスト送信指示
		SEND,			//!< リクエスト送信完了待ち
		RECIVE,			//!< レスポンスを受信
		READ,			//!< レスポンスを読み取った
		COMPLETE,		//!< 完了

		TIMEOUT = 6,	//!< タイムアウトした
		ERROR,			//!< 何らかのエラーが発生した
		ABORT,			//!< 何らかの理由で中断した
	}

	internal System.Threading.RegisteredWaitHandle waitHandle;
	internal HttpWebRequest webreq;
	internal byte[] sendData;

	internal MemoryStream requestData;
	internal byte[] bufferData;
	internal Stream st;

	public STATE state;
	public string reciveData;
	public int count;

	public CCResult result = new CCResult();
	public Hashtable responsData = new Hashtable();

	/// <summary>
	/// This is a limit on Wait calls, not milliseconds. With 1200, the 1201st and every later call
	/// invokes Abort.
	/// </summary>
	public int timeout = 1200;

	/// <summary>
	/// True for TIMEOUT, ERROR and ABORT, or for COMPLETE with a code other than SUCCESS. States
	/// before COMPLETE count as neither an error nor OK.
	/// </summary>
	public bool isStatusError()
	{
		if(state >= STATE.TIMEOUT)
		{
			return true;
		}
		else if(state == STATE.COMPLETE && result.code != NetworkCode.SUCCESS)
		{
			return true;
		}
		return false;
	}
	public bool isStatusOk()
	{
		if(state == STATE.COMPLETE && result.code == NetworkCode.SUCCESS)
		{
			return true;
		}
		return false;
	}
	/// <summary>
	/// Copies the state, the received text and the result reference, so both objects end up sharing
	/// srcState's CCResult. The request, buffer and counter fields are not copied.
	/// </summary>
	public void copy(CCState srcState)
	{
		this.state = srcState.state;
		this.reciveData = srcState.reciveData;
		if (this.result == null)
		{
			this.result = new CCResult();
		}
		this.result = srcState.result;
	}
	public void Abort()
	{
		if (webreq != null)
		{
			Debug.Log("webreq.Abort()");
			webreq.Abort();
		}
	}
	/// <summary>
	/// Called once per poll and returns true while the caller should keep waiting. It returns false
	/// once state is READ or later, which includes the failure states since they sort after READ.
	/// It also returns false when count passes timeout, and then aborts the request. Example: with
	/// timeout 1200 and the response read by the 10th call, that call returns false with no abort.
	/// </summary>
	public bool Wait()
	{
		count ++;
		if (count <= timeout && state < STATE.READ)
		{
			return true;
		}
		else
		{
			if (count > timeout)
			{
				Debug.Log("count > timeout");
				Abort();
			}
			return false;
		}
	}

}
public static class NetworkCode
{
	public const long ERROR = -2;	// ネットワークエラーなど

	public const long NOT_CHANGE = -1;

	public const long SUCCESS = 20000;

	public const long BadRequest = 40001;					//!< 入力エラー
	public const long NgName = 40901;						//!< 名前付けの拒絶（使用禁止名称）
	public const long NgWord = 40902;						//!< 名前付けの拒絶（禁止単語）

	public const long FailureAuth = 41001;					//!< Auth認証に失敗した
	public const long FailureCogAuth = 53001;				//!< COG認証に失敗した
	public const long ExpiredKey = 41003;					//!< 有効期限切れのキー

	public const long UnknownCogParam = 53002;				//!< V3認証情報の取得に失敗した

	public const long WebSocketDuplicateKey = 55002;		//!< WebSocket二重接続に謝罪処理のため切断
	public const long UnknownWebSocket = 55003;				//!< WebSocket非認証状態で認証が必要なAPIを呼出したため切断
	public const long WebSocketTimeout = 55001;				//!< WebSocketの24時間無通信の為切断

	public const long UnknownPlatform = 41002;				//!< 存在しないプラットフォームID

	public const long InvalidServerVersion = 41004;			//!< サポート外のサーババージョン
	public const long InvalidClientVersion = 41005;			//!< サポート外のクライアントバージョン
	public const long DisabledContent = 41006;				//!< 有効でないコンテンツ

	public const long DisallowPrivacy = 42001;				//!< プライバシー設定により処理が拒絶された

	private static Dictionary<long, string> msg;

	/// <summary>
	/// For BadRequest, the per-field texts in result.error are joined. Every other code goes
	/// through the fixed table, and a null result yields an empty string.
	/// </summary>
	public static string ConvertStateToMessage(CCState state)
	{
		string error_message = string.Empty;
		if(state.result != null)
		{
			if (state.result.code == NetworkCode.BadRequest) 
			{
				error_message = ConvertBadRequestToMessage(state.result.error);
			} 
			else 
			{
				error_message = ConvertCodeToMessage(state.result.code);
			}
		}
		return error_message;
	}

	public static string ConvertCodeToMessage(long code)
	{
		// The table is built once, on first use. Codes with no entry, such as DisallowPrivacy,
		// ERROR or NOT_CHANGE, fall through to an empty string.
		if (msg == null) 
		{
			msg = new Dictionary<long, string>();
			msg[SUCCESS] = 				"成功しました";

			msg[BadRequest] = 			"引数の書式や範囲に誤りがあります";
			msg[NgName] = 				"対象の名前は利用できません";
			msg[NgWord] = 				"対象の文字列は利用できません";

			msg[FailureAuth] = 			"認証に失敗しました";
			msg[FailureCogAuth] = 		"COG認証に失敗しました";
			msg[ExpiredKey] = 			"キーの有効期限切れです";

			msg[UnknownCogParam] = 		"COGからの値の取得に失敗しました";

			msg[WebSocketDuplicateKey] = "セッションキーが重複した為切断します";
			msg[UnknownWebSocket] = 	"未認証のソケットが認証が必要なAPIをリクエストしました";
			msg[WebSocketTimeout] = 	"一定時間応答が無かった為切断します";

			msg[UnknownPlatform] = 		"対象プラットフォームは存在しません";

			msg[InvalidServerVersion] = "サポート外のサーババージョンです";
			msg[InvalidClientVersion] = "サポート外のプラットフォーム、または、クライアントバージョンです";
			msg[DisabledContent] = 		"無効なコンテンツです";

		}

		if (msg.ContainsKey(code)) 
		{
			return msg[code];
		}
		return string.Empty;
	}

	/// <summary>
	/// Joins the non-empty values with newlines, skipping null or empty ones so no blank lines
	/// appear. Example: {a:"x", b:"", c:"y"} gives "x\ny", in the dictionary's enumeration order.
	/// </summary>
	public static string ConvertBadRequestToMessage(Dictionary<string, string> error)
	{
		string errorMessage = string.Empty;
		
		int i = 0;
		foreach(KeyValuePair<string, string> row in error)
		{
			if (string.IsNullOrEmpty(row.Value))
			{
				continue;
			}
			// i counts only appended values, so a separator goes before every kept value except
			// the first.
			if (i ++ > 0) 
			{
				errorMessage +=  "\n";
			}
			errorMessage +=  row.Value;
		}
		return errorMessage;
	}
}
public class NetworkManager
{
	private const string METHOD_TYPE_GET = "GET";
	private const string METHOD_TYPE_POST = "POST";
	private const string CONTENT_TYPE_FORM = "application/x-www-form-urlencoded";
	private const string CONTENT_TYPE_JSON = "application/json";

	/// <summary>
	/// 30 seconds, used as the thread-pool wait limit for each async stage of ASyncRequest.
	/// </summary>
	private const int DefaultTimeout = 30 * 1000;

	/// <summary>
	/// Shared by all requests rather than kept per CCState. Only PostData sets it to Success; the
	/// async paths write it only when a WebException is caught.
	/// </summary>
	public  static WebExceptionStatus Status;

	// WebExceptionに存在しない
	// 例：ホスト名が正しくないとき…⇒ NameResolutionFailure
	// 接続先サーバは正しく起動しているが、ポートが閉じられているときなど…⇒ ConnectFailure

	private static CookieContainer _cookie = null;

	/// <summary>
	/// Replaces the shared container, dropping every stored cookie. Other methods call it lazily
	/// when no container exists yet.
	/// </summary>
	public static void InitCookie()
	{
		_cookie = new CookieContainer();
	}
	
	/// <summary>
	/// Formats each cookie for url as "name=value,Domain: d,Path: p", with no separator between
	/// cookies. Returns an empty string when none match.
	/// </summary>
	public static string GetCookie(string url)
	{
		if (_cookie == null) 
		{
			InitCookie();
		}

		CookieCollection col = _cookie.GetCookies(new Uri(url));
		Cookie[] cook = new Cookie[col.Count];

		col.CopyTo(cook, 0);

		string cookie = string.Empty;
		foreach (Cookie c in cook) {
			
			cookie += string.Format("{0}={1},", c.Name, c.Value);
			cookie += string.Format("Domain: {0},", c.Domain);
			cookie += string.Format("Path: {0}", c.Path);
		}
		return cookie;
	}

	public static void RemoveCookie(string url, string name)
	{
		CookieCollection col = _cookie.GetCookies(new Uri(url));
		col[name].Expired = true;
	}

	/// <summary>
	/// Returns the Cookie header value the shared container would send to url.
	/// </summary>
	public static string GetCookieHeader(string url)
	{
		if (_cookie == null) 
		{
			InitCookie();
		}
		return _cookie.GetCookieHeader(new Uri(url));
	}

	/// <summary>
	/// Blocking POST: the body is ASCII-encoded and the reply decoded as UTF-8. Any exception is
	/// logged and an empty string returned, so an empty reply and a failure look alike. Status
	/// tells them apart only after a WebException.
	/// </summary>
	public static string PostData(string url, string param, int timeout = 0)
	{
		Encoding encode = Encoding.UTF8;

		// Encoding.ASCII turns each non-ASCII character of param into '?'.
		byte[] sendData = Encoding.ASCII.GetBytes(param);
		
		if (_cookie == null) 
		{
			InitCookie();
		}

		string response = string.Empty;
		try
		{
			HttpWebRequest webreq = (HttpWebRequest)WebRequest.Create(url);
			webreq.Method = METHOD_TYPE_POST;
			webreq.ContentType = CONTENT_TYPE_JSON;
			webreq.ContentLength = sendData.Length;	
			// Uses the static container, so cookies set by one response are sent with later
			// requests from either the blocking or the async path.
			webreq.CookieContainer = _cookie;
			
			if (timeout > 0) 
			{
				webreq.Timeout = DefaultTimeout;
			}

			Stream reqStream = webreq.GetRequestStream();
			reqStream.Write(sendData, 0, sendData.Length);
			reqStream.Close();

			WebResponse webres = webreq.GetResponse();
			Stream st = webres.GetResponseStream();
			StreamReader sr = new StreamReader(st, encode);

			response = sr.ReadToEnd();

			sr.Close();
			st.Close();
			Status = WebExceptionStatus.Success;
		}
		catch (WebException wse)
		{
			WeldarenLog.Error("PostData Error :" + wse.Message);
            // Only a protocol error carries an HttpWebResponse, so the casts below are limited to
            // that case.
            if (wse.Status == WebExceptionStatus.ProtocolError)
            {
                WeldarenLog.Error(string.Format("Status Code : {0}", ((HttpWebResponse)wse.Response).StatusCode));
                WeldarenLog.Error(string.Format("Status Description : {0}", ((HttpWebResponse)wse.Response).StatusDescription));
			}
			Status = wse.Status;
			if (wse.Response != null)
			{
				// Closes the error response so its connection is released.
				wse.Response.Close();
			}
		}
		catch (Exception ex)
		{
			WeldarenLog.Error(ex.Message);
		}
		return response;
	}

	public static string Post(string url, string param, int timeout = 0)
	{
		return PostData(url, param, timeout);
	}

	/// <summary>
	/// Builds "k1=v1&amp;k2=v2&amp;" from the table, trailing '&amp;' included. Keys follow
	/// Hashtable enumeration order, and values are inserted with their ToString text, unescaped.
	/// </summary>
	public static string Post(string url, Hashtable table, int timeout = 0)
	{
		string param = string.Empty;

		foreach(string key in table.Keys)
		{
			param += string.Format("{0}={1}&", key, table[key]);
		}
		return PostData(url, param, timeout);
	}

	//!< タイムアウト発生時の処理メソッド
	private static void TimeoutCallback(object state, bool timedOut)
	{
		CCState sync = (CCState)state;
		// timedOut means the 30-second wait on the current stage ran out. The request is aborted
		// and marked TIMEOUT, which Wait and isStatusError both treat as finished and failed.
		if (timedOut)
		{
            HttpWebRequest webreq = sync.webreq;
			if (webreq != null) {
				webreq.Abort();
            }
			sync.state = CCState.STATE.TIMEOUT;
		}
		else
		{
			// デリゲートを登録解除します (a reply fast enough can signal before waitHandle is set)
			sync.waitHandle?.Unregister(null);
		}
	}

	/// <summary>
	/// Returns sync at once; progress is reported only through sync.state, so the caller must keep
	/// polling it, for example with Wait. GET sends param as the query string with no body; any
	/// other method sends it as the body through RequestCallback. Exceptions other than
	/// WebException are only logged and leave state as set so far.
	/// </summary>
	public static CCState ASyncRequest(string url, string param, CCState sync, string method_type = METHOD_TYPE_GET)
	{
		try
		{
			if (method_type == METHOD_TYPE_GET)
			{
				// param is appended after '?' as given, so it must already be in query form such
				// as "a=1&b=2".
				url = url + "?" + param;
				WeldarenLog.Debug("GET:" + url);
			}


			HttpWebRequest webreq = (HttpWebRequest)WebRequest.Create(url);
			byte[] sendData = Encoding.ASCII.GetBytes(param);
			
			if (_cookie == null) 
			{
				InitCookie();
			}

			webreq.Method = method_type;	//!< GET or POST
			webreq.ContentType = CONTENT_TYPE_JSON;

			if (method_type == METHOD_TYPE_GET)
			{
				webreq.ContentLength = 0;
			}
			else
			{
				webreq.ContentLength = sendData.Length;
			}

			webreq.CookieContainer = _cookie;
			webreq.Proxy = null;		//!< プロクシを有効にすると、Fiddlerが失敗する

			// REQUEST marks a started request. GET moves straight to SEND below because it has no
			// body stage.
			sync.state = CCState.STATE.REQUEST;
			sync.webreq = webreq;
			if (method_type == METHOD_TYPE_GET)
			{
				sync.sendData = null;
			}
			else
			{
				sync.sendData = sendData;
			}
			sync.count = 0;

			webreq.Headers.Add("Accept-Language", "ja");

			// This is a process-wide setting: each call replaces the certificate check for all
			// HTTPS connections, not only this request.
			System.Net.ServicePointManager.ServerCertificateValidationCallback 
                = new System.Net.Security.RemoteCertificateValidationCallback(RemoteCertificateValidationCallback);


            IAsyncResult ar = null;
            if (method_type == METHOD_TYPE_GET)
            {
                sync.state = CCState.STATE.SEND;
                ar = webreq.BeginGetResponse(new AsyncCallback(ResponseCallback), sync);
            }
            else
            {
                ar = webreq.BeginGetRequestStream(new AsyncCallback(RequestCallback), sync);
            }

			// Watches the first async stage: if it does not signal within 30 seconds,
			// TimeoutCallback aborts the request. Each later stage registers its own wait the same
			// way.
			sync.waitHandle
				= System.Threading.ThreadPool.RegisterWaitForSingleObject(
						ar.AsyncWaitHandle, TimeoutCallback, sync, DefaultTimeout, true);

		}
		catch (WebException wse)
		{
			WeldarenLog.Error("PostData Error :" + wse.Message);
			if (wse.Status == WebExceptionStatus.ProtocolError)
			{
				WeldarenLog.Error(string.Format("Status Code : {0}", ((HttpWebResponse)wse.Response).StatusCode));
				WeldarenLog.Error(string.Format("Status Description : {0}", ((HttpWebResponse)wse.Response).StatusDescription));
			}
			Status = wse.Status;
			if(sync != null)
			{
				sync.state = CCState.STATE.ERROR;
			}
		}
		catch (Exception ex)
		{
			WeldarenLog.Error(ex.Message);
		}
		return sync;
	}
	
	private static void PrintCertificate(System.Security.Cryptography.X509Certificates.X509Certificate certificate)
	{
		string str = "==========================================\n";
		str += string.Format("Subject={0}\n",certificate.Subject);
		str += string.Format("Issuer={0}\n",certificate.Issuer);
		str += string.Format("Format={0}\n",certificate.GetFormat());
		str += string.Format("ExpirationDate={0}\n",certificate.GetExpirationDateString());
		str += string.Format("EffectiveDate={0}\n",certificate.GetEffectiveDateString());
		str += string.Format("KeyAlgorithm={0}\n",certificate.GetKeyAlgorithm());
		str += string.Format("PublicKey={0}\n",certificate.GetPublicKeyString());
		str += string.Format("SerialNumber={0}\n",certificate.GetSerialNumberString());
		str += string.Format("===========================================");
		WeldarenLog.Debug(str);
	}
	
	/// <summary>
	/// Accepts the certificate only when the platform reports no SSL policy errors.
	/// </summary>
	private static bool RemoteCertificateValidationCallback(
		object sender,
		System.Security.Cryptography.X509Certificates.X509Certificate certificate,
		System.Security.Cryptography.X509Certificates.X509Chain chain,
		System.Net.Security.SslPolicyErrors sslPolicyErrors)
	{
		return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
	}

	/// <summary>
	/// Second stage, POST only. Writes sync.sendData into the request stream, moves to SEND and
	/// starts the response fetch, which continues in ResponseCallback.
	/// </summary>
	private static void RequestCallback(System.IAsyncResult ar)
	{
		CCState sync = (CCState)ar.AsyncState;
		try
		{
            HttpWebRequest webreq = sync.webreq;
			Stream reqStream = webreq.EndGetRequestStream(ar);
			reqStream.Write(sync.sendData, 0, sync.sendData.Length);
			reqStream.Close();

			sync.state = CCState.STATE.SEND;

			IAsyncResult asyncRes = webreq.BeginGetResponse(new AsyncCallback(ResponseCallback), sync);
			sync.waitHandle
				= System.Threading.ThreadPool.RegisterWaitForSingleObject(
					asyncRes.AsyncWaitHandle, TimeoutCallback, sync, DefaultTimeout, true);
		}
		catch (WebException wse)
		{
			WeldarenLog.Error("PostData Error :" + wse.Message);
			if (wse.Status == WebExceptionStatus.ProtocolError)
			{
				WeldarenLog.Error(string.Format("Status Code : {0}", ((HttpWebResponse)wse.Response).StatusCode));
				WeldarenLog.Error(string.Format("Status Description : {0}", ((HttpWebResponse)wse.Response).StatusDescription));
			}
			Status = wse.Status;
			if(sync != null)
			{
				sync.state = CCState.STATE.ERROR;
			}
		}
		catch (Exception ex)
		{
			WeldarenLog.Error(ex.Message);
			if(sync != null)
			{
				sync.state = CCState.STATE.ERROR;
			}
		}
	}

	/// <summary>
	/// Third stage. Takes the response, puts a fresh MemoryStream and a 1024-byte buffer on sync,
	/// and starts the first chunked read, which ReadCallback handles.
	/// </summary>
	private static void ResponseCallback(System.IAsyncResult ar)
	{
		CCState sync = null;
		try
		{
			sync = (CCState)ar.AsyncState;
            HttpWebRequest webreq = sync.webreq;

			HttpWebResponse webres = null;

			webres = (HttpWebResponse)webreq.EndGetResponse(ar);
			Stream st = webres.GetResponseStream();

			sync.requestData = new MemoryStream();
			sync.bufferData = new byte[1024];

			sync.state = CCState.STATE.RECIVE;
			sync.st = st;

			IAsyncResult asyncRes = st.BeginRead(sync.bufferData, 0, sync.bufferData.Length, new AsyncCallback(ReadCallback), sync);

			sync.waitHandle
				= System.Threading.ThreadPool.RegisterWaitForSingleObject(
					asyncRes.AsyncWaitHandle, TimeoutCallback, sync, DefaultTimeout, true);
		}
		catch (WebException wse)
		{
			if(sync != null)
			{
				sync.state = CCState.STATE.ERROR;
			}
			WeldarenLog.Error("Status:" + wse.Status);
			WeldarenLog.Error("Message:" + wse.Message);
			if (wse.Response != null)
			{
				wse.Response.Close();
			}
		}
	}

	/// <summary>
	/// Repeats until the stream reports its end: each non-zero read is appended and another read
	/// starts with a new timeout wait. A zero-byte read ends the loop and sets READ. Example: a
	/// 2500-byte body arrives as reads of 1024, 1024 and 452 bytes, then 0.
	/// </summary>
	private static void ReadCallback(System.IAsyncResult ar)
	{
		CCState sync = (CCState)ar.AsyncState;
		Stream st = sync.st;
		try
		{

		int recvSize = st.EndRead(ar);
		if (recvSize > 0)
		{
			sync.requestData.Write(sync.bufferData, 0, recvSize);
			IAsyncResult asyncRes = st.BeginRead(sync.bufferData, 0, sync.bufferData.Length, new AsyncCallback(ReadCallback), sync);

			sync.waitHandle
				= System.Threading.ThreadPool.RegisterWaitForSingleObject(
					asyncRes.AsyncWaitHandle, TimeoutCallback, sync, DefaultTimeout, true);
		}
		else
		{
			Encoding encode = Encoding.UTF8;
			// The whole buffer is decoded once, so UTF-8 characters split across two chunks come
			// out intact.
			sync.reciveData = encode.GetString (sync.requestData.ToArray ());
			st.Close ();
			sync.requestData.Close();
			sync.state = CCState.STATE.READ;
		}
		}
		catch (Exception ex)
		{
			WeldarenLog.Error(ex.Message);
			st.Close();
			sync.state = CCState.STATE.ERROR;
		}
	}
}
#endregion

#region WeldarenSdk
/// <summary>
/// Pairs a command and its CCState with the SDK, so callers poll one object for the outcome.
/// </summary>
public class WeldarenSyncStatus
{
    #region Fields
    public  WeldarenSdk 			    _weldaren_sdk;
    public  WeldarenRequestCommand	_command;
    public  CCState 				_ccs;
    #endregion
    #region Functions

    /// <summary>
    /// ステータス取得
    /// </summary>
    /// <returns></returns>
    public WeldarenSyncStatusResult getStatus()
    {
        // Without an SDK reference, the status stays kWait.
        if (_weldaren_sdk == null)
        {
            return WeldarenSyncStatusResult.kWait;
        }
        return _weldaren_sdk.getStatus(_command, _ccs);
    }
    #endregion
}

/// <summary>
/// SDK-facing copy of CCAuthInfo; the second constructor fills its fields through
/// Generator.replicate.
/// </summary>
public class WeldarenLoginInfo
{
    public  string  unique_id;
    public  string  nickname;
    public  string  ca_key;
    public  string  cog_key;
    public  string  message;

    public WeldarenLoginInfo()
    {

    }

    public WeldarenLoginInfo(CCAuthInfo src)
    {
        Weldaren.PfLib.Utility.Generator.replicate(this, src);
    }
}

public class WeldarenProfileInfo
{
    public  string  unique_id;
    public  string  nickname;
    public  string  icon_l;
    public  string  icon;
    public  string  comment;

    public  long    timeline_skin_id;
    public  long    profile_skin_id;

    public  long    content_total;
    public  long    timeline_privacy;
    public  long    profile_privacy;
    public  long    find_search;

    public  long    friends_total;
    public  long    tags_total;
    public  long    friend_tags_total;
    public  long    ignores_total;

    public WeldarenProfileInfo()
    {

    }

    public WeldarenProfileInfo(CCProfileInfo src)
    {
        Weldaren.PfLib.Utility.Generator.replicate(this, src);
    }

}

public class WeldarenContentData
{
    public  string  content_id;
    public  long    svid;
    public  string  content_name;
    public  long    tag_id;
    public  string  tag_name;
    public  string  comment;
    public  string  appdata;
    public  long    alive;

    public WeldarenContentData()
    {

    }

    public WeldarenContentData(CCContentData src)
    {
        Weldaren.PfLib.Utility.Generator.replicate(this, src);
    }

};

public class WeldarenContentInfo
{
    public  long                            total;
    public  long                            count;
    public  Dictionary<string, WeldarenContentData>    contents;

    public WeldarenContentInfo()
    {

    }

    /// <summary>
    /// Copies the counters and wraps each CCContentData under its same key, so contents has one
    /// entry per entry of src.contents.
    /// </summary>
    public WeldarenContentInfo(CCContentInfo src)
    {
        this.total = src.total;
        this.count = src.count;
        contents = new Dictionary<string, WeldarenContentData>();

        foreach(var kv in src.contents)
        {
            contents[kv.Key] = new WeldarenContentData(kv.Value);
        }
    }
};

public class WeldarenFriendData
{
    public  string  unique_id;
    public  string  nickname;
    public  string  labelname;
    public  string  memo;
    public  string  icon;
    public  string  comment;
    public  long    attribute;
    public  long    alive;
    public  string  accord_at;
    public  string  updated_at;

    public WeldarenFriendData()
    {
    }

    public WeldarenFriendData(CCFriendData src)
    {
        Weldaren.PfLib.Utility.Generator.replicate(this, src);
    }
}

public class WeldarenFriendInfo
{
    public  long                        total;
    public  long                        limit;
    public  long                        count;
    public  List<WeldarenFriendData>     friends;

    public WeldarenFriendInfo()
    {
    }

    /// <summary>
    /// Keeps only the values of src.friends, in its enumeration order; the source keys are dropped.
    /// </summary>
    public WeldarenFriendInfo(CCFriendInfo src)
    {
        this.total = src.total;
        this.limit = src.limit;
        this.count = src.count;
        friends = new List<WeldarenFriendData>();

        foreach (var kv in src.friends)
        {
            friends.Add(new WeldarenFriendData(kv.Value));
        }
    }
};

#endregion
}
