/*
 * Holds the process-wide settings for talking to the server: API path constants grouped by
 * feature, and static values for host, ports, endpoint version, content and user ids, version
 * strings and encryption flags. Setters assign those statics, and two properties build the base
 * http or https address from whatever values are current. Nothing synchronizes the statics, so
 * every reader sees the last assignment. HOST and both ports start empty, so setConnectionHostName
 * has to run before either URL property gives a usable address.
 */
using System;

using System.Security.Cryptography;

using Weldaren;
using Weldaren.PfLib.Utility;

namespace Weldaren
{
	/// <summary>
	/// 共有クラスライブラリ
	/// </summary>
	public static class WeldarenCommon
	{
		//パス定義
		//暗号化
		public const string PATH_CRYPT_COMMONKEY_RSA = "/crypt/commonkey/rsa";
		public const string PATH_CRYPT_COMMONKEY_HTTPS = "/crypt/commonkey/https";

		//アカウント
		public const string PATH_ACCOUNT_AUTH = "/account/auth";
		/// <summary>
		/// Account paths are relative like the rest, and nothing in this class joins them to a
		/// host.
		/// </summary>
		public const string PATH_ACCOUNT_REAUTH = "/account/reauth";
		public const string PATH_ACCOUNT_OAUTH = "/account/oauth";

		//プロフィール
		public const string PATH_PROFILE = "/profile";
		/// <summary>
		/// Profile paths pair a total path with a list path, as most groups below do.
		/// </summary>
		public const string PATH_PROFILE_MODIFY = "/profile/modify";
		public const string PATH_PROFILE_CONTENT_TOTAL = "/profile/content/total";
		public const string PATH_PROFILE_CONTENT_LIST = "/profile/content/list";
		public const string PATH_PROFILE_CONTENT_MODIFY = "/profile/content/modify";
		public const string PATH_PROFILE_UNIQUE_ID = "/profile/unique_id";

		//コンテンツ
		public const string PATH_CONTENT_TOTAL = "/content/total";
		public const string PATH_CONTENT_LIST = "/content/list";

		//コンテンツ友だち申請
		public const string PATH_CONTENT_INVITE_AVAILABLE_LIST = "/content/invite/available/list";
		public const string PATH_CONTENT_INVITE = "/content/invite";
		public const string PATH_CONTENT_INVITE_TOTAL = "/content/invite/total";
		public const string PATH_CONTENT_INVITE_LIST = "/content/invite/list";
		public const string PATH_CONTENT_INVITE_REMOVE = "/content/invite/remove";
		public const string PATH_CONTENT_INVITE_USER = "/content/invite/user";
		/// <summary>
		/// The value is /content/achievement, without the invite segment that the neighbouring
		/// constants carry.
		/// </summary>
		public const string PATH_CONTENT_INVITE_ACHIEVEMENT = "/content/achievement";


		//プッシュ通知/App内通知
		public const string PATH_NOTIFY = "/notify";
		/// <summary>
		/// Device registration, device settings and in-app notice paths all share the /notify
		/// prefix.
		/// </summary>
		public const string PATH_NOTIFY_DEVICE_REGISTER = "/notify/device/register";
		public const string PATH_NOTIFY_DEVICE_REMOVE = "/notify/device/remove";
		public const string PATH_NOTIFY_DEVICE_SETTING_MODIFY = "/notify/device/setting/modify";
		public const string PATH_NOTIFY_DEVICE_SETTING = "/notify/device/setting";
		public const string PATH_NOTIFY_APP_TOTAL = "/notify/app/total";
		public const string PATH_NOTIFY_APP_LIST = "/notify/app/list";
		public const string PATH_NOTIFY_APP_READ = "/notify/app/read";

		//友だち
		public const string PATH_FRIEND_TOTAL = "/friend/total";
		public const string PATH_FRIEND_LIST = "/friend/list";
		/// <summary>
		/// The tag paths are split into content-tag and free-tag forms, each with a total and a
		/// list path.
		/// </summary>
		public const string PATH_FRIEND_TAG_CONTENT_TOTAL="/friend/tag/content/total";
		public const string PATH_FRIEND_TAG_CONTENT_LIST="/friend/tag/content/list";
		public const string PATH_FRIEND_TAG_FREE_TOTAL="/friend/tag/free/total";
		public const string PATH_FRIEND_TAG_FREE_LIST="/friend/tag/free/list";
		public const string PATH_FRIEND_REQUEST_RECEIVE_TOTAL = "/friend/request/receive/total";
		public const string PATH_FRIEND_REQUEST_RECEIVE_LIST = "/friend/request/receive/list";
		public const string PATH_FRIEND_REQUEST_SEND_TOTAL = "/friend/request/send/total";
		public const string PATH_FRIEND_REQUEST_SEND_LIST = "/friend/request/send/list";
		public const string PATH_FRIEND_MODIFY = "/friend/modify";
		public const string PATH_FRIEND_REQUEST = "/friend/request";
		public const string PATH_FRIEND_REQUEST_CANCEL = "/friend/request/cancel";
		public const string PATH_FRIEND_REQUEST_REPLY = "/friend/request/reply";
		public const string PATH_FRIEND_TAG = "/friend/tag";
		public const string PATH_FRIEND_ATTRIBUTE = "/friend/attribute";

		//ユーザー
		public const string PATH_USER_SEARCH_TOTAL = "/user/search/total";
		public const string PATH_USER_SEARCH_LIST = "/user/search/list";
		public const string PATH_USER_OFFICIAL_TOTAL = "/user/official/total";
		public const string PATH_USER_OFFICIAL_LIST = "/user/official/list";
		public const string PATH_USER_IGNORE_TOTAL = "/user/ignore/total";
		public const string PATH_USER_IGNORE_LIST = "/user/ignore/list";
		public const string PATH_USER_IGNORE_REMOVE = "/user/ignore/remove";

		//タグ
		public const string PATH_TAG_TOTAL = "/tag/total";
		public const string PATH_TAG_LIST = "/tag/list";
		public const string PATH_TAG_MODIFY = "/tag/modify";
		public const string PATH_TAG_VISIBLE_MODIFY = "/tag/visible/modify";
		public const string PATH_TAG_VISIBLE_LIST = "/tag/visible/list";

		//スタンプ
		public const string PATH_STAMP_TOTAL = "/stamp/total";
		public const string PATH_STAMP_LIST = "/stamp/list";

		//タイムライン
		public const string PATH_TIMELINE_POST = "/timeline/post";
		public const string PATH_TIMELINE_POST_COMMENT = "/timeline/post/comment";
		public const string PATH_TIMELINE_POST_LIKE = "/timeline/post/like";
		public const string PATH_TIMELINE_POST_PRIVACY_MODIFY = "/timeline/post/privacy/modify";
		public const string PATH_TIMELINE_POST_DELETE = "/timeline/post/delete";
		public const string PATH_TIMELINE_POST_COMMENT_DELETE = "/timeline/post/comment/delete";
		/// <summary>
		/// These last_id paths sit beside list paths for posts, likes and comments.
		/// </summary>
		public const string PATH_TIMELINE_LASTID = "/timeline/last_id";
		public const string PATH_TIMELINE_POST_LIST = "/timeline/post/list";
		public const string PATH_TIMELINE_POST_LIKE_LASTID = "/timeline/post/like/last_id";
		public const string PATH_TIMELINE_POST_LIKE_LIST = "/timeline/post/like/list";
		public const string PATH_TIMELINE_POST_COMMENT_LASTID = "/timeline/post/comment/last_id";
		public const string PATH_TIMELINE_POST_COMMENT_LIST = "/timeline/post/comment/list";

		//チャット
		public const string PATH_CHAT_SEND = "/chat/send";
		/// <summary>
		/// The chat paths use the same last_id and list pairing as the timeline paths.
		/// </summary>
		public const string PATH_CHAT_LASTID = "/chat/last_id";
		public const string PATH_CHAT_LIST = "/chat/list";
		public const string PATH_CHAT_READ = "/chat/read";
		public const string PATH_CHAT_GROUP_NEW = "/chat/group/new";
		public const string PATH_CHAT_GROUP_MODIFY = "/chat/group/modify";
		public const string PATH_CHAT_GROUP_MEMBER_ADD = "/chat/group/member/add";
		public const string PATH_CHAT_GROUP_MEMBER_TOTAL = "/chat/group/member/total";
		public const string PATH_CHAT_GROUP_MEMBER_LIST = "/chat/group/member/list";
		public const string PATH_CHAT_GROUP_MEMBER_REJECT = "/chat/group/member/reject";
		public const string PATH_CHAT_GROUP_MEMBER_LEAVE = "/chat/group/member/leave";
		public const string PATH_CHAT_GROUP_RESIGN = "/chat/group/resign";
		public const string PATH_CHAT_GROUP_REMOVE = "/chat/group/remove";
		public const string PATH_CHAT_GROUP_TOTAL = "/chat/group/total";
		public const string PATH_CHAT_GROUP_LIST = "/chat/group/list";

		//リソース
		public const string PATH_RESOURCE_PRESET_TOTAL = "/resource/preset/total";
		public const string PATH_RESOURCE_PRESET_LIST = "/resource/preset/list";
		public const string PATH_RESOURCE_USER_UPLOAD = "/resource/user/upload";
		public const string PATH_RESOURCE_USER_UPLOAD_ICON = "/resource/user/upload/icon";
		/// <summary>
		/// The constant name is kept as written, but its value ends in /total.
		/// </summary>
		public const string PATH_RESOURCE_PLATFORM_TOAL = "/resource/platform/total";
		public const string PATH_RESOURCE_WSSERVER_TOTAL = "/resource/wsserver/total";
		public const string PATH_RESOURCE_WSSERVER_LIST = "/resource/wsserver/list";

		//通報
		public const string PATH_REPORT = "/report";

		/// <summary>
		/// Because this is a const, the value 100 is compiled into every place that uses it,
		/// including CCBasicType.MAX_COUNT.
		/// </summary>
		public const long MAX_COUNT = 100;
		/// <summary>
		/// Stays empty until SetContentId assigns it. SetContentId stores null too if null is
		/// passed.
		/// </summary>
		public static string CONTENT_ID = String.Empty;
		/// <summary>
		/// Stays empty until SetContentUserId assigns it.
		/// </summary>
		public static string CONTENT_USER_ID = String.Empty;
		/// <summary>
		/// Both version strings read "0.0.0" until their setters run.
		/// </summary>
		public static string SERVER_VERSION = "0.0.0";
		public static string CLIENT_VERSION = "0.0.0";
		/// <summary>
		/// Starts true, and only SetCryptHttp changes it in this class.
		/// </summary>
		public static bool CRYPT = true;
		/// <summary>
		/// Starts true and is overwritten by the is_https argument of setConnectionHostName.
		/// </summary>
		public static bool crypt_commonkey_is_https = true;

		public static string HOST = String.Empty;
		public static string HTTPS_PORT = String.Empty;
		public static string PORT = String.Empty;
		/// <summary>
		/// No setter here changes it. It is the last segment of both URL properties.
		/// </summary>
		public static string EP_VERSION = "v1";

		/// <summary>
		/// HttpsのURLを所得する
		/// </summary>
		/// <value>URL文字列</value>
		public static string WELDAREN_HTTPS_URL
		{
			get {
				// The string is rebuilt on every read, so a later setConnectionHostName call shows
				// up immediately. It uses HTTPS_PORT, not PORT.
				return String.Format("https://{0}:{1}/{2}", HOST, HTTPS_PORT, EP_VERSION);
			}
		}

		/// <summary>
		/// HttpのURLを所得する
		/// </summary>
		/// <value>URL文字列</value>
		public static string WELDAREN_URL
		{
			get {
				// It uses PORT, not HTTPS_PORT. With PORT still empty the output has a bare colon
				// before the slash.
				return String.Format("http://{0}:{1}/{2}", HOST, PORT, EP_VERSION);
			}
		}

		/// <summary>
		/// ContentIdを設定する
		/// </summary>
		/// <param name="content_id">ContentId</param>
		public static void SetContentId(string content_id)
		{
			CONTENT_ID = content_id;
		}


		public static void SetContentUserId(string content_user_id)
		{
			CONTENT_USER_ID = content_user_id;
		}


		/// <summary>
		/// サーバーのバージョンを設定する
		/// </summary>
		/// <param name="version">バージョン情報</param>
		public static void SetServerVerion(string version)
		{
			SERVER_VERSION = version;
		}


		/// <summary>
		/// クライアントのバージョンを設定する
		/// </summary>
		/// <param name="version">バージョン情報</param>
		public static void SetClientVersion(string version)
		{
			CLIENT_VERSION = version;
		}

		/// <summary>
		/// Httpの接続先ホストを変更する
		/// </summary>
		/// <param name="host_name">ホスト名</param>
		/// <param name="http_port">ポート番号(http)</param>
		/// <param name="https_port">ポート番号(https)</param>
		/// <param name="is_https">Httpsで接続するかどうか</param>
		public static void setConnectionHostName(string host_name, string http_port, string https_port, bool is_https)
		{
			// The ports are kept as strings and are not checked, so any text passed in is put into
			// the URLs unchanged.
			HOST = host_name;
			PORT = http_port;
			HTTPS_PORT = https_port;
			// is_https is stored only in this flag. Both URL properties stay readable whatever its
			// value.
			crypt_commonkey_is_https = is_https;
		}


		/// <summary>
		/// Http通信を暗号化するかどうかの指定を行う
		/// </summary>
		/// <param name="flag">暗号化する場合は<value>true</value>を指定</param>
		public static void SetCryptHttp(bool flag)
		{
			// Only stores the flag. Nothing shown in this class reads CRYPT.
			CRYPT = flag;
		}


		/// <summary>
		/// 確保しているメモリサイズを所得する
		/// </summary>
		/// <returns>メモリサイズ情報を返す（u/tot MB)</returns>
		public static string GetUusedHeapInfo()
		{
			// Profiler.usedHeapSize is in bytes, and the integer division by 1048576 (1024 * 1024)
			// truncates it to whole megabytes, so 1,572,864 bytes shows as 1.
			// SystemInfo.systemMemorySize is already in megabytes.
			return (UnityEngine.Profiler.usedHeapSize/1048576u) + " / " + UnityEngine.SystemInfo.systemMemorySize + " MB";
		}
	}
}
