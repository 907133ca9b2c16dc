using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using WebSocket4Net;


namespace Weldaren {
	/// <summary>
	/// Facade that the game calls once per frame. Each public request method returns a CCState
	/// right away in SEND state and starts a coroutine on _frameCoroutine that advances one step
	/// per frame. Callers poll that CCState until isStatusOk() or isStatusError() turns true.
	/// Cached results are read back through the Get* accessors, which return the objects held by
	/// WeldarenFunc.
	/// </summary>
	public class WeldarenManager {

		WeldarenFunc _weldarenFunc;
		FrameCoroutine _frameCoroutine;
		/// <summary>
		/// Set while a socket connect coroutine is running. ConnectWebSocket returns early while it
		/// is true, so a second connect cannot start. Every exit path of ConnectWebSocketWait must
		/// clear it, or no reconnect will ever start again.
		/// </summary>
		bool _connecting = false;
		public WeldarenWebSocket _webSocket;

		/* For CCLoginManager */
		DateTime _nextConnectTime = DateTime.Now;
		/// <summary>
		/// True while a NotifyWait coroutine is running, so Notify never starts a second poll.
		/// NotifyWait clears it only when it finishes.
		/// </summary>
		bool _notifyFlag = false;
		string _cogId = string.Empty;			// for Login ID
		/// <summary>
		/// Controls whether Logout keeps the stored login id. It is loaded from the data file in
		/// InitLoginManager and written back by SaveCogId.
		/// </summary>
		bool _saveCogId = true;

		/* For CCNotifyManager */
		public bool noAppNotifyRead = false;	// AppNotifyManager flag (not read : true) 
		DateTime refreshTime = DateTime.Now;	// Notify interval time

		/* For CCImageManager */
		public Dictionary<string, CCResource> _resourceDic = new Dictionary<string, CCResource>();	// for resource texture data
		public Dictionary<long, CCResource> _stampDic = new Dictionary<long, CCResource>();			// for stamp texture data
		/// <summary>
		/// Upper bound for cached image textures. Eviction starts only after a download finishes
		/// with more textures held than this value. A smaller value frees memory sooner but causes
		/// more reloads from the file cache.
		/// </summary>
		public int MAX_RESOURCE_CACHE_SIZE = 10;	// max had resource texture size.(OnMemory) 
		public int MAX_STAMP_CACHE_SIZE = 10;		// max had stamp texture size.(OnMemory) 
		/// <summary>
		/// Size of the window fetched by the New* timeline loaders. The window starts this far
		/// below the last id.
		/// </summary>
		private const long TIMELINE_LOAD_COUNT = 50;		// max load count timelinelist

		/// <summary>
		/// Images waiting for download, keyed by url. Only one image download runs at a time,
		/// guarded by _resourceLoadFlag, and the oldest regTime is served first.
		/// </summary>
		private Dictionary <string, CCResource> _resourceDownload = new Dictionary<string, CCResource>();	// resource download queue.
		private Dictionary <long, CCResource> _stampDownload = new Dictionary<long, CCResource>();			// stamp download queue.
		bool _resourceLoadFlag = false;			// resource texture loading.
		bool _stampLoadFlag = false;			// stamp texture loading.

		/// <summary>
		/// The login manager loads the saved id and the saved session here, so IsLogin can already
		/// be true before Login is called.
		/// </summary>
		public WeldarenManager() {
			_frameCoroutine = new FrameCoroutine();
            _weldarenFunc = new WeldarenFunc ();
            InitLoginManager();
		}

		// root
		public CCAuthInfo GetAuthInfo() { return _weldarenFunc.authorization; }
		public CCContentInfo GetContentInfo() { return _weldarenFunc.contentInfo; }
		/// <summary>
		/// An empty id or the signed-in user's own id returns myProfile. Any other id returns only
		/// what an earlier load put into userProfileDict, and returns null when nothing was loaded.
		/// </summary>
		public CCProfileData GetProfileData( string unique_id = "" ) {
			if( unique_id == string.Empty || unique_id == _weldarenFunc.authorization.unique_id ) { return _weldarenFunc.myProfile; }
			else{
				if( _weldarenFunc.userProfileDict.ContainsKey( unique_id ) ) {
					return _weldarenFunc.userProfileDict[unique_id];
				}
			}
			return null;
		}
		/// <summary>
		/// Same lookup rule as GetProfileData: the own or empty id gives myContents, an unknown id
		/// gives null.
		/// </summary>
		public CCUserContents GetUserContents( string unique_id = "" ) {
			if( unique_id == string.Empty || unique_id == _weldarenFunc.authorization.unique_id ) { return _weldarenFunc.myContents; }
			else {
				if( _weldarenFunc.userContentsDict.ContainsKey( unique_id ) ) {
					return _weldarenFunc.userContentsDict[unique_id];
				}
			}
			return null;
		}

		// Tag
		public CCTagInfo GetTagInfo() { return _weldarenFunc.tagInfo; }
		public CCVisibleTagInfo GetVisibleTagInfo() { return _weldarenFunc.visibleTagInfo; }

		// Friend
		public CCFriendInfo GetFriendInfo() { return _weldarenFunc.friendInfo; }
		public CCFriendTagContent GetFriendTagContent() { return _weldarenFunc.friendTagContent; }
		public CCFriendTagFree GetFriendTagFree() { return _weldarenFunc.friendTagFree; }
		public CCFriendRequestReceive GetFriendRequestReceive() { return _weldarenFunc.friendRequestRecieve; }
		public CCFriendRequestSend GetFriendRequestSend() { return _weldarenFunc.friendRequestSend; }

		// user
		public CCUserSearch GetUserSearch() { return _weldarenFunc.userSearch; }
		public CCUserIgnore GetUserIgnore() { return _weldarenFunc.userIgnore; }

		// Chat
		public CCChatInfo GetChatInfo() { return _weldarenFunc.chatInfo; }
		public CCChatGroup GetChatGroup() { return  _weldarenFunc.chatGroup; }
		public CCWsserverInfo GetWsserverInfo() { return _weldarenFunc.wsserverInfo; }
		
		// Content
		public CCContentInviteInfo GetContentInviteInfo() { return _weldarenFunc.contentInviteInfo; }
		public CCContentInviteAvailableInfo GetContentInviteAvailableInfo() { return _weldarenFunc.contentInviteAvailableInfo; }

		// Group
		public CCGroupMemberInfo GetGroupMemberInfo() { return  _weldarenFunc.groupMember; }

		// Timeline
		public CCPostInfo GetPostInfo() { return _weldarenFunc.postInfo; }	
		public CCPostLikeInfo GetPostLikeInfo() { return _weldarenFunc.postLikeInfo; }
		public CCPostCommentInfo GetPostCommentInfo() { return _weldarenFunc.postCommentInfo; }
		
		// resource
		public CCResourceInfo GetResourceInfo() { return _weldarenFunc.resourceInfo; }
		// stamp
        public CCStampInfo GetStampInfo() { return _weldarenFunc.stampInfo; }

		// notify
		public CCAppNotifyInfo GetAppNotifyInfo() { return  _weldarenFunc.appNotify; }
	
		public string GetLogString() { return _weldarenFunc._logString; }


		// SetContentId が引数付のIDを保持するようにします。
		public void SetContentId(string content_id) {
			WeldarenCommon.SetContentId (content_id);
		}
		public void setConnectionHost(string host_name,string http_port,string https_port,bool crypt_commonkey_is_https) {
			WeldarenCommon.setConnectionHostName (host_name,http_port,https_port,crypt_commonkey_is_https);
		}
		public void setContentUserId(string content_user_id){
			WeldarenCommon.CONTENT_USER_ID = content_user_id;
		}
		public void SetCryptHttp(bool flag) {
			WeldarenCommon.SetCryptHttp(flag);
		}
		public void SetLogErrorLevel(WeldarenLog.ErrorLevel level) {
			WeldarenLog.SetErrorLevel (level);
		}
		public void SetResourceCacheSize(int size) {
			MAX_RESOURCE_CACHE_SIZE = size;
		}
		public void SetStampCacheSize(int size) {
			MAX_STAMP_CACHE_SIZE = size;
		}
		/// <summary>
		/// Call once per frame. Polling, socket reconnects and image downloads run only while both
		/// keys are present and no relogin is pending, so they never send requests without
		/// credentials.
		/// </summary>
		public void Update() {

			if(IsLogin() && !IsRelogin()) {
				Notify();
				CheckConnectSocket();
				DownloadResourceFromQueue ();
			}

		}

		// For Chat room
		public void OnDisable() {
			CloseChatRoom();
		}

		// Chat
		public CCState ChatGroupList() {
			
			CCState sync = new CCState();
			sync.state = CCState.STATE.SEND;
			
			_frameCoroutine.Start(ChatGroupListWait(sync));
			
			return sync;
		}
		/// <summary>
		/// Two-step load: ask for the total first, then request exactly that many groups starting
		/// at offset 0. The 1970 date asks for everything rather than only changes since some time.
		/// When the total is 0 or less, the list request is skipped and the total response becomes
		/// the result.
		/// </summary>
		private IEnumerator ChatGroupListWait(CCState sync) {

			// Total
			CCState state = _weldarenFunc.ChatGroupTotal(WeldarenTime.ChangeToDateTime("1970-01-01 00:00:00"));
			while(true) {
				if(state.isStatusError()) {
					sync.copy(state);
					yield break;
				}
				else if(state.isStatusOk()) {
					// Nothing to list, so the list call with a count of 0 is skipped.
					if(_weldarenFunc.chatGroup.total <= 0) {
						sync.copy(state);
						yield break;
					}
					break;
				}
				yield return 0;
			}

			// List
			CCState state2 = _weldarenFunc.ChatGroupList(WeldarenTime.ChangeToDateTime("1970-01-01 00:00:00"), 0, _weldarenFunc.chatGroup.total);
			while(true) {
				if(state2.isStatusError()) {
					sync.copy(state2);
					break;
				}
				else if(state2.isStatusOk()) {
					sync.copy(state2);
					break;
				}
				yield return 0;
			}
			
		}

		public CCState ChatGroupMemberList( string group_id ) {

			CCState sync = new CCState();
			sync.state = CCState.STATE.SEND;

			_frameCoroutine.Start(ChatGroupMemberListWait(sync, group_id));

			return sync;
		}

		/// <summary>
		/// Loads the member total for group_id and then the full member list. The total dictionary
		/// must contain group_id once the total call succeeds, otherwise the indexer throws inside
		/// the coroutine.
		/// </summary>
		private IEnumerator ChatGroupMemberListWait(CCState sync, string group_id) {

			// Total
			CCState state = _weldarenFunc.ChatGroupMemberTotal( group_id );
			while(true) {
				if(state.isStatusError()) {
					sync.copy(state);
					yield break;
				}
				else if(state.isStatusOk()) {
					// list
					if(_weldarenFunc.groupMember.total[group_id] > 0) {
						CCState state2 = _weldarenFunc.ChatGroupMemberList(group_id, 0, _weldarenFunc.groupMember.total[group_id]);
						while(true) {
							if(state2.isStatusError()) {
								sync.copy(state2);
								yield break;
							}
							else if(state2.isStatusOk()) {
								sync.copy(state2);
								yield break;
							}
							yield return 0;
						}
					}
					break;
				}
				
				yield return 0;
			}
			// Reached only when the group has no members. The total response then becomes the
			// result.
			sync.copy(state);
		}


		// Chat New
		public CCState ChatGroupNew(string group_name, long group_skin_id, string message, List<string> member_ids) {

			CCState sync = new CCState();
			sync.state = CCState.STATE.SEND;

			_frameCoroutine.Start(ChatGroupNewWait(sync, group_name, group_skin_id, message, member_ids));

			return sync;
		}

		/// <summary>
		/// Creates the group, then reloads the whole group list so the cache holds the new group.
		/// The new group's name and id are written into responsData before the later copy calls.
		/// </summary>
		private IEnumerator ChatGroupNewWait(CCState sync, string group_name, long group_skin_id, string message, List<string> member_ids) {

			CCState state = _weldarenFunc.ChatGroupNew(group_name, group_skin_id, message, member_ids);
			while(true) {
				if(state.isStatusError()) {
					sync.copy(state);
					yield break;
				}
				else if(state.isStatusOk()) {
					// These keys are set before sync.copy runs in the later steps. Whether they
					// survive those copies depends on CCState.copy.
					sync.responsData["group_name"] = group_name;
					sync.responsData["group_id"] = state.result["group_id"];
					break;
				}
				yield return 0;
			}

			// Total
			CCState state2 = _weldarenFunc.ChatGroupTotal(WeldarenTime.ChangeToDateTime("1970-01-01 00:00:00"));
			while(true) {
				if(state2.isStatusError()) {
					sync.copy(state2);
					yield break;
				}
				else if(state2.isStatusOk()) {
					if(_weldarenFunc.chatGroup.total <= 0) {
						sync.copy(state2);
						yield break;
					}
					break;
				}
				yield return 0;
			}

			// List
			CCState state3 = _weldarenFunc.ChatGroupList(WeldarenTime.ChangeToDateTime("1970-01-01 00:00:00"), 0, _weldarenFunc.chatGroup.total);
			while(true) {
				if(state3.isStatusError()) {
					sync.copy(state3);
					break;
				}
				else if(state3.isStatusOk()) {
					sync.copy(state3);
					break;
				}
				yield return 0;
			}
			
		}

		// Chat Modify
		public CCState ChatGroupModify( string group_id, string group_name, long group_skin_id ) {

			CCState sync = new CCState();
			sync.state = CCState.STATE.SEND;
			
			_frameCoroutine.Start(ChatGroupModifyWait(sync, group_id, group_name, group_skin_id));
			
			return sync;
		}
		
		private IEnumerator ChatGroupModifyWait(CCState sync, string group_id, string group_name, long group_skin_id) {

			CCState state = _weldarenFunc.ChatGroupModify( group_id, group_name, group_skin_id );
			while(true) {
				
				if(state.isStatusError()) {
					sync.copy(state);
					break;
				}
				else if(state.isStatusOk()) {
					sync.copy(state);
					break;
				}
				
				yield return 0;
			}

		}
		
		// Chat MemberAdd
		public CCState ChatGroupMemberAdd( string group_id, string unique_id ) {

			CCState sync = new CCState();
			sync.state = CCState.STATE.SEND;
			
			_frameCoroutine.Start(ChatGroupMemberAddWait(sync, group_id, unique_id));
			
			return sync;
		}
		
		/// <summary>
		/// After the add succeeds, the member total and list are reloaded so groupMember reflects
		/// the new member. The add result itself is not copied into sync; the reload decides the
		/// outcome.
		/// </summary>
		private IEnumerator ChatGroupMemberAddWait(CCState sync, string group_id, string unique_id) {

			CCState state = _weldarenFunc.ChatGroupMemberAdd( group_id, unique_id );
			while(true) {
				
				if(state.isStatusError()) {
					sync.copy(state);
					yield break;
				}
				else if(state.isStatusOk()) {
					break;
				}
				
				yield return 0;
			}

			// Total
			CCState stateTotal = _weldarenFunc.ChatGroupMemberTotal( group_id );
			while(true) {
				if(stateTotal.isStatusError()) {
					sync.copy(stateTotal);
					yield break;
				}
				else if(stateTotal.isStatusOk()) {
					// list
					if(_weldarenFunc.groupMember.total[group_id] > 0) {
						CCState stateList = _weldarenFunc.ChatGroupMemberList(group_id, 0, _weldarenFunc.groupMember.total[group_id]);
						while(true) {
							if(stateList.isStatusError()) {
								sync.copy(stateList);
								yield break;
							}
							else if(stateList.isStatusOk()) {
								sync.copy(stateList);
								yield break;
							}
							yield return 0;
						}
					}
					break;
				}
				
				yield return 0;
			}
			// Only reached when the reloaded member total is 0.
			sync.copy(stateTotal);

		}
		
		// Chat addMemberReject
		public CCState ChatGroupMemberReject( string group_id, string unique_id ) {
			
			CCState sync = new CCState();
			sync.state = CCState.STATE.SEND;
			
			_frameCoroutine.Start(ChatGroupMemberRejectWait(sync, group_id, unique_id));
			
			return sync;
		}
		
		private IEnumerator ChatGroupMemberRejectWait(CCState sync, string group_id, string unique_id) {

			CCState state = _weldarenFunc.ChatGroupMemberReject( group_id, unique_id );
			while(true) {
				if(state.isStatusError()) {
					sync.copy(state);
					break;
				}
				else if(state.isStatusOk()) {
					sync.copy(state);
					break;
				}
				yield return 0;
			}
			
		}

		// Chat leave
		public CCState ChatGroupMemberLeave( string group_id ) {
			
			CCState sync = new CCState();
			sync.state = CCState.STATE.SEND;
			
			_frameCoroutine.Start(ChatGroupMemberLeaveWait(sync, group_id));
			
			return sync;
		}
		
		private IEnumerator ChatGroupMemberLeaveWait(CCState sync, string group_id) {

			CCState state = _weldarenFunc.ChatGroupMemberLeave( group_id );
			while(true) {
				if(state.isStatusError()) {
					sync.copy(state);
					break;
				}
				else if(state.isStatusOk()) {
					sync.copy(state);
					break;
				}
				yield return 0;
			}
		}
		
		// Chat Resign
		public CCState ChatGroupResign( string group_id ) {
			
			CCState sync = new CCState();
			sync.state = CCState.STATE.SEND;
			
			_frameCoroutine.Start(ChatGroupResignWait(sync, group_id));
			
			return sync;
		}
		
		private IEnumerator ChatGroupResignWait(CCState sync, string group_id) {

			CCState state = _weldarenFunc.ChatGroupResign( group_id );
			while(true) {
				if(state.isStatusError()) {
					sync.copy(state);
					break;
				}
				else if(state.isStatusOk()) {
					sync.copy(state);
					break;
				}
				yield return 0;
			}
		}
		
		// Chat Remove
		public CCState ChatGroupRemove(long id_type, string id) {
			
			CCState sync = new CCState();
			sync.state = CCState.STATE.SEND;
			
			_frameCoroutine.Start(ChatGroupResignRemoveWait(sync, id_type, id));
			
			return sync;
		}
		
		private IEnumerator ChatGroupResignRemoveWait(CCState sync, long id_type, string id) {

			CCState state = _weldarenFunc.ChatGroupRemove( id_type, id );
			while(true) {
				if(state.isStatusError()) {
					sync.copy(state);
					break;
				}
				else if(state.isStatusOk()) {
					sync.copy(state);
					break;
				}
				yield return 0;
			}
		}
		
		// Chat Send
		public CCState ChatSend(long id_type, string id, string message, long stamp_id, string image, string position) {
			
			CCState sync = new CCState();
			sync.state = CCState.STATE.SEND;
			
			_frameCoroutine.Start(ChatSendWait(sync, id_type, id, message, stamp_id, image, position));
			
			return sync;
		}
		
		private IEnumerator ChatSendWait(CCState sync, long id_type, string id, string message, long stamp_id, string image, string position) {

			CCState state = _weldarenFunc.ChatSend(id_type, id, message, stamp_id, image, position);
			while(true) {
				if(state.isStatusError()) {
					sync.copy(state);
					break;
				}
				else if(state.isStatusOk()) {
					sync.copy(state);
					break;
				}
				yield return 0;
			}
		}
		
		public CCState ChatLastId(long id_type, string id) {
			
			CCState sync = new CCState();
			sync.state = CCState.STATE.SEND;
			
			_frameCoroutine.Start(ChatLastIdWait(sync, id_type, id));
			
			return sync;
		}
		
		/// <summary>
		/// Single request with a single wait loop. Ok and error are treated the same, and the
		/// caller tells them apart from the copied state.
		/// </summary>
		private IEnumerator ChatLastIdWait(CCState sync, long id_type, string id) {
			
			CCState state = _weldarenFunc.ChatLastId(id_type, id);
			while(true) {
				if(state.isStatusOk() || state.isStatusError()) {
					sync.copy(state);
					break;
				}
				yield return 0;
			}

		}
		
		public CCState ChatList(long id_type, string id, long chat_id, long count) {
			
			CCState sync = new CCState();
			sync.state = CCState.STATE.SEND;
			
			_frameCoroutine.Start(ChatListWait(sync, id_type, id, chat_id, count));
			
			return sync;
		}
		
		private IEnumerator ChatListWait(CCState sync, long id_type, string id, long chat_id, long count) {
			
			CCState state = _weldarenFunc.ChatList(id_type, id, chat_id, count);
			while(true) {
				if(state.isStatusOk() || state.isStatusError()) {
					sync.copy(state);
					break;
				}
				yield return 0;
			}
		}
		
		// Chat Read
		public CCState ChatRead(long id_type, string id, long chat_id) {
			
			CCState sync = new CCState();
			sync.state = CCState.STATE.SEND;
			
			_frameCoroutine.Start(ChatReadWait(sync, id_type, id, chat_id));
			
			return sync;
		}
		
		private IEnumerator ChatReadWait(CCState sync, long id_type, string id, long chat_id) {

			CCState state = _weldarenFunc.ChatRead(id_type, id, chat_id);
			while(true) {
				if(state.isStatusOk() || state.isStatusError()) {
					sync.copy(state);
					break;
				}
				yield return 0;
			}
		}
		
		// Chat Room connect
		public CCState ConnectChatRoom(long id_type, string id) {
			
			CCState sync = new CCState();
			sync.state = CCState.STATE.SEND;
			
			_frameCoroutine.Start(ConnectChatRoomWait(sync, id_type, id));
			
			return sync;
		}
		
		/// <summary>
		/// Room entry sequence: fetch the last chat id, mark it read, then fetch up to the 10
		/// newest messages ending at that id. When the last id is 0 or less the room is empty and
		/// only the first step is made.
		/// </summary>
		private IEnumerator ConnectChatRoomWait(CCState sync, long id_type, string id) {

			// lastId
			CCState state = _weldarenFunc.ChatLastId(id_type, id);
			while(true) {
				if(state.isStatusError()) {
					sync.copy(state);
					yield break;
				}
				else if(state.isStatusOk()) {
					break;
				}
				yield return 0;
			}
			
			// ChatInfo.LastChatId
			if(_weldarenFunc.chatInfo.last_chat_id > 0) {
				
				WeldarenLog.Debug("_cogcaFunc.chatInfo.last_chat_id:" + _weldarenFunc.chatInfo.last_chat_id);
				
				// chatInfo read
				CCState state2 = _weldarenFunc.ChatRead(id_type, id, _weldarenFunc.chatInfo.last_chat_id);
				while(true) {
					if(state2.isStatusError()) {
						sync.copy(state2);
						yield break;
					}
					else if(state2.isStatusOk()) {
						break;
					}
					yield return 0;
				}
				
				// Never ask for more messages than exist. For example, last_chat_id 7 gives count
				// 7, and last_chat_id 25 gives count 10.
				long count = 0;
				if(_weldarenFunc.chatInfo.last_chat_id < 11) {
					count = _weldarenFunc.chatInfo.last_chat_id;
				}
				else {
					count = 10;
				}
				// chatList
				CCState state3 = _weldarenFunc.ChatList(id_type, id, _weldarenFunc.chatInfo.last_chat_id, count);
				while(true) {
					if(state3.isStatusError()) {
						sync.copy(state3);
						yield break;
					}
					else if(state3.isStatusOk()) {
						break;
					}
					yield return 0;
				}

			}
			sync.copy(state);
		}

		// WebSocket start
		public CCState ConnectWebSocket() {

			// This returns a fresh COMPLETE/20000 state instead of starting a second connection.
			// Callers waiting on it succeed at once.
			if(_connecting || IsConnetWebSocket()) {
				WeldarenLog.Info("Now conneting or conneted.");
				return new CCState() { state = CCState.STATE.COMPLETE, result = { code = NetworkCode.SUCCESS } };
			}
			_connecting = true;
			// 1分後に再接続時間をセット
			_nextConnectTime = System.DateTime.Now.AddMinutes(1);
			WeldarenLog.Info("_nextConnectTime:" + _nextConnectTime);

			CCState sync = new CCState();
			sync.state = CCState.STATE.SEND;

			_frameCoroutine.Start(ConnetWebSocketWait(sync));
			
			return sync;
		}

		/// <summary>
		/// The socket object is reused across reconnects and re-initialised with the current keys
		/// each time, so a relogin picks up new credentials.
		/// </summary>
		private IEnumerator ConnetWebSocketWait(CCState sync) {

			if(_webSocket == null)
				_webSocket = new WeldarenWebSocket();

			_webSocket.Init(_weldarenFunc.authorization, _weldarenFunc.cryptCommonKey.common_key);

			// The server list is fetched on every connect, so each attempt uses the current
			// addresses.
			CCState state = _weldarenFunc.ResourceWsserverList();
			while(true) {
				if(state.isStatusError()) {
					sync.copy(state);
					_connecting = false;
					yield break;
				}
				else if(state.isStatusOk()) {
					break;
				}
				yield return 0;
			}

			// With no servers there is nothing to open. The list state, which is already ok, is
			// copied as the result.
			if(_weldarenFunc.wsserverInfo.total <= 0) {
				sync.copy(state);
				_connecting = false;
				yield break;
			}

			List<CCWsserverData> wsInfo = _weldarenFunc.wsserverInfo.wsservers;

			// Tries the servers in list order and stops at the first one that reaches Open. A
			// server left in Closed moves the loop on to the next entry.
			foreach(CCWsserverData data in wsInfo) {
				// server check & resolve host-name
				System.Net.IPHostEntry iphe = null;
				try {
					iphe = System.Net.Dns.GetHostEntry(data.host);
				}
				catch(Exception e) {
					WeldarenLog.Info("Resolve host failed:" + e.Message);
				}
				if(iphe != null && iphe.AddressList.Length > 0) {
					System.Net.IPAddress hostadd = iphe.AddressList[0];
					data.host = hostadd.ToString();
				}
				string url = String.Format("ws://{0}:{1}/{2}", data.host, data.port, data.path);
				
				_webSocket.Open(url);
				
				// Yields one frame at a time until the handshake leaves the Connecting state.
				while(_webSocket.GetState() == WebSocketState.Connecting) {
					yield return 0;
				}
				
				if(_webSocket.GetState() == WebSocketState.Open) {
					break;
				}
				
			}
			
			// The final state reflects only the last server tried.
			if(_webSocket.GetState() != WebSocketState.Open) {
				sync.state = CCState.STATE.ERROR;		// connection is filed 
				sync.result.code = NetworkCode.ERROR;
				WeldarenLog.Info("Connet WebSocket is ERROR");
			}
			else {
				sync.state = CCState.STATE.COMPLETE;	// connection is success 
				sync.result.code = NetworkCode.SUCCESS;
				// The device is registered on the socket only after it is Open.
				_webSocket.DeviceRegister();
				WeldarenLog.Info("Connet WebSocket is SUCCESS");
			}

			_connecting = false;
		}

		// close websocket
		public void CloseChatRoom() {
			
			if(_webSocket != null) {
				_webSocket.Close();
			}
		}

		// websocket update chatInfo
		public void UpdateChatInfo() {
			if(_webSocket != null) {
				_webSocket.SetChatInfo(_weldarenFunc.chatInfo);
			}
		}
		// connecting status is true
		public bool IsConnetWebSocket() {

			// Connecting, Open and Closing all count as connected here, so a socket that is still
			// connecting is never reopened.
			if(_webSocket == null || _webSocket.GetState() == WebSocketState.Closed || _webSocket.GetState() == WebSocketState.None) {
				return false;
			}
			else {
				return true;
			}
		}
		
		/// <summary>
		/// Reconnects only after _nextConnectTime, which ConnectWebSocket sets one minute ahead on
		/// each attempt. A dropped socket is therefore retried at most once a minute.
		/// </summary>
		public  void CheckConnectSocket() {
			if(!IsConnetWebSocket()) {
				// 接続されていない状態が１分継続したら再接続
				if(System.DateTime.Now >= _nextConnectTime) {
					WeldarenLog.Info("Now ConnectWebSocket()");
					ConnectWebSocket();
				}
			}
		}

		// ----------------------------------
		// Content
		// ----------------------------------
		// Content　invite available user list
		public CCState LoadContentInviteAvailableList() {
			
			CCState sync = new CCState();
			sync.state = CCState.STATE.SEND;
			
			_frameCoroutine.Start(LoadContentInviteAvailableListWait(sync));
			
			return sync;
		}

		/// <summary>
		/// Loads at most 100 available users, starting at offset 0.
		/// </summary>
		private IEnumerator LoadContentInviteAvailableListWait(CCState sync) {

			CCState state = _weldarenFunc.ContentInviteAvailableList( 0, 100 );
			while(true) {
				
				if(state.isStatusError()) {
					sync.copy(state);
					break;
				}
				else if(state.isStatusOk()) {
					sync.copy(state);
					break;
				}
				
				yield return 0;
			}
			
		}

		// Refresh content invite
		public CCState RefreshContentInvite() {
			
			CCState sync = new CCState();
			sync.state = CCState.STATE.SEND;
			
			_frameCoroutine.Start(RefreshContentWait(sync));
			
			return sync;
		}
		
		/// <summary>
		/// Reloads all invites using the total-then-list pattern. If the server reports 0 invites,
		/// the local list is emptied so invites removed on the server stop showing.
		/// </summary>
		private IEnumerator RefreshContentWait(CCState sync) {

			// Total
			CCState state = _weldarenFunc.ContentInviteTotal(WeldarenTime.ChangeToDateTime("1970-01-01 00:00:00"));
			while(true) {
				if(state.isStatusError()) {
					// On error this breaks out rather than returning. The total stays 0 or stale,
					// so the else branch below runs and copies the failed state again.
					sync.copy(state);
					break;
				}
				else if(state.isStatusOk()) {
					break;
				}
				yield return 0;
			}
			
			// List
			if(_weldarenFunc.contentInviteInfo.total > 0) {
				CCState state2 = _weldarenFunc.ContentInviteList(WeldarenTime.ChangeToDateTime("1970-01-01 00:00:00"), 0, _weldarenFunc.contentInviteInfo.total);
				while(true) {
					if(state2.isStatusError() || state2.isStatusOk()) {
						sync.copy(state2);
						break;
					}
					yield return 0;
				}
			}
			else {
				WeldarenLog.Debug("_weldarenFunc.contentInviteInfo.content_invites.Count:" + _weldarenFunc.contentInviteInfo.content_invites.Count);
				if(_weldarenFunc.contentInviteInfo.content_invites.Count > 0) {
					_weldarenFunc.contentInviteInfo.total = 0;
					_weldarenFunc.contentInviteInfo.count = 0;
					_weldarenFunc.contentInviteInfo.content_invites.Clear();
				}
				sync.copy(state);
			}
		}

		// Content invite create
		public CCState ContentInvite( string unique_id, string content_id, string message ) {

			CCState sync = new CCState();
			sync.state = CCState.STATE.SEND;
			
			_frameCoroutine.Start(ContentInviteWait(sync, unique_id, content_id, message));
			
			return sync;
		}
		
		private IEnumerator ContentInviteWait(CCState sync, string unique_id, string content_id, string message) {

			CCState state = _weldarenFunc.ContentInvite(unique_id, content_id, message);
			while(true) {
				
				if(state.isStatusError()) {
					sync.copy(state);
					break;
				}
				else if(state.isStatusOk()) {
					sync.copy(state);
					break;
				}
				
				yield return 0;
			}

		}

		// Content invite remove
		public CCState ContentInviteRemove(string unique_id, string content_id) {

			CCState sync = new CCState();
			sync.state = CCState.STATE.SEND;
			
			_frameCoroutine.Start(ContentInviteRemoveWait(sync, unique_id, content_id));
			
			return sync;
		}

		/// <summary>
		/// The remove result is not copied on success. The refreshed invite list becomes the
		/// result, so the caller sees an up-to-date list.
		/// </summary>
		private IEnumerator ContentInviteRemoveWait(CCState sync, string unique_id, string content_id) {
			
			CCState state = _weldarenFunc.ContentInviteRemove(unique_id, content_id);
			while(true) {
				
				if(state.isStatusError()) {
					sync.copy(state);
					break;
				}
				else if(state.isStatusOk()) {
					break;
				}
				
				yield return 0;
			}

			// RefreshContentInvite starts its own coroutine. This loop waits on the CCState it
			// returns.
			CCState state2 = RefreshContentInvite();
			while(true) {
				
				if(state2.isStatusError()) {
					sync.copy(state2);
					break;
				}
				else if(state2.isStatusOk()) {
					sync.copy(state2);
					break;
				}
				
				yield return 0;
			}
		}
		
		// Content invite accept
		public CCState ContentInviteUser(string unique_id, string content_id) {

			CCState sync = new CCState();
			sync.state = CCState.STATE.SEND;
			
			_frameCoroutine.Start(ContentInviteUserWait(sync, unique_id, content_id));
			
			return sync;
		}
		
		/// <summary>
		/// Accepting an invite works like removal: the accept result is replaced by the outcome of
		/// the invite refresh.
		/// </summary>
		private IEnumerator ContentInviteUserWait(CCState sync, string unique_id, string content_id) {
			
			CCState state = _weldarenFunc.ContentInviteUser(unique_id, content_id);
			while(true) {
				
				if(state.isStatusError()) {
					sync.copy(state);
					break;
				}
				else if(state.isStatusOk()) {
					break;
				}
				
				yield return 0;
			}
			
			CCState state2 = RefreshContentInvite();
			while(true) {
				
				if(state2.isStatusError()) {
					sync.copy(state2);
					break;
				}
				else if(state2.isStatusOk()) {
					sync.copy(state2);
					break;
				}
				
				yield return 0;
			}
		}

		// Content Achievement
		public CCState ContentAchievement( string content_id ) {

			CCState sync = new CCState();
			sync.state = CCState.STATE.SEND;
			
			_frameCoroutine.Start(ContentAchievementWait(sync, content_id));
			
			return sync;
		}
		
		private IEnumerator ContentAchievementWait(CCState sync, string content_id) {

			CCState state = _weldarenFunc.ContentAchievement(content_id);
			while(true) {
				if (state.isStatusError ()) {
					sync.copy (state);
					break;
				} else if (state.isStatusOk ()) {
					sync.copy (state);
					break;
				}

				yield return 0;
			}
		}



		// ----------------------------------
		// Friend
		// ----------------------------------

        public CCState LoadFriendInfoAll()
        {
            CCState sync = new CCState();
            sync.state = CCState.STATE.SEND;
            
            _frameCoroutine.Start(LoadFriendInfoAllWait(sync));
            
            return sync;
        }

        /// <summary>
        /// RefreshFriendAllProc is advanced once per frame until Run returns false. It fills sync
        /// itself.
        /// </summary>
        private IEnumerator LoadFriendInfoAllWait(CCState sync)
        {
            RefreshFriendAllProc proc = new RefreshFriendAllProc();
            proc.InitProc(_weldarenFunc, sync);
            proc.SetParam();
            while (true)
            {
                if (!proc.Run())
                {
                    break;
                }
                yield return 0;
            }
        }



		// Friend modify
		public CCState FriendModify(string unique_id, string labelname, string memo) {

			CCState sync = new CCState();
			sync.state = CCState.STATE.SEND;
			
			_frameCoroutine.Start(FriendModifyWait(sync, unique_id, labelname, memo));
			
			return sync;
		}
		
		/// <summary>
		/// On success the cached friend entry is patched locally instead of reloaded. A unique_id
		/// missing from friends throws, the exception is logged, and the call still reports the
		/// server's success.
		/// </summary>
		private IEnumerator FriendModifyWait(CCState sync, string unique_id, string labelname, string memo) {
			
			CCState state = _weldarenFunc.FriendModify(unique_id, labelname, memo);
			while(true) {

				if(state.isStatusError()) {
					sync.copy(state);
					break;
				}
				else if(state.isStatusOk()) {

					// update data
					try {
						CCFriendData data = _weldarenFunc.friendInfo.friends[unique_id];
						if(data.labelname != labelname) {
							data.labelname = labelname;
						}
						if(data.memo != memo) {
							data.memo = memo;
						}

					}
					catch(Exception e) {
						WeldarenLog.Error(e.Message);
					}

					// callback
					sync.copy(state);
					break;
				}

				yield return 0;
			}
		}

		// Friend request
		public CCState FriendRequest( string unique_id, string message, long cause ) {

			CCState sync = new CCState();
			sync.state = CCState.STATE.SEND;
			
			_frameCoroutine.Start(FriendRequestWait(sync, unique_id, message, cause));
			
			return sync;
		}
		
		/// <summary>
		/// After a successful request, the sent-request total and list are reloaded so
		/// friendRequestSend includes the new entry.
		/// </summary>
		private IEnumerator FriendRequestWait(CCState sync, string unique_id, string message,long cause) {

			WeldarenLog.Debug("FriendRequestWait");
			// Friend Request
			CCState state = _weldarenFunc.FriendRequest( unique_id, message, cause );
			while(true) {
				if(state.isStatusError()) {
					sync.copy(state);
					yield break;
				}
				else if(state.isStatusOk()){
					break;
				}
				yield return 0;
			}

			// Request Send List
			CCState requestSendState = _weldarenFunc.FriendRequestSendTotal();
			while(true) {
				
				WeldarenLog.Debug("FriendRequestSendTotal:" + requestSendState.state);
				if(requestSendState.isStatusError()) {
					sync.copy(requestSendState);
					yield break;
					
				}
				else if(requestSendState.isStatusOk()) {
					break;
				}
				
				yield return 0;
			}
			WeldarenLog.Debug("_cogcaFunc.friendRequestSend.total:" + _weldarenFunc.friendRequestSend.total);

			if(_weldarenFunc.friendRequestSend.total > 0) {
				CCState state2 = _weldarenFunc.FriendRequestSendList(0, _weldarenFunc.friendRequestSend.total);
				while(true) {
					
					if(state2.isStatusError()) {
						sync.copy(state2);
						break;
					}
					else if(state2.isStatusOk()) {
						sync.copy(state2);
						break;
					}
					
					yield return 0;
				}
			}
			else {
				_weldarenFunc.friendRequestSend.total = 0;
				_weldarenFunc.friendRequestSend.count= 0;
				_weldarenFunc.friendRequestSend.friend_request_sends.Clear();
				sync.copy(requestSendState);
			}
		}

		// Friend request cancel
		public CCState FriendRequestCancel( string unique_id ) {
			
			CCState sync = new CCState();
			sync.state = CCState.STATE.SEND;
			
			_frameCoroutine.Start(FriendRequestCancelWait(sync, unique_id));
			
			return sync;
		}
		
		private IEnumerator FriendRequestCancelWait(CCState sync, string unique_id) {
			
			CCState state = _weldarenFunc.FriendRequestCancel( unique_id );
			while(true) {
				
				if(state.isStatusError()) {
					sync.copy(state);
					break;
					
				}
				else if(state.isStatusOk()) {
					sync.copy(state);
					break;
				}
				
				yield return 0;
			}
		}

		// Friend request reply
		public CCState FriendRequestReply( string unique_id, long reply ) {
			
			CCState sync = new CCState();
			sync.state = CCState.STATE.SEND;
			
			_frameCoroutine.Start(FriendRequestReplyWait(sync, unique_id, reply));
			
			return sync;
		}
		
		/// <summary>
		/// The reply is handled by FriendRequestReplyProc. Only when it succeeds is the full friend
		/// data reloaded, because accepting a request changes the friend list. That reload's state
		/// replaces the reply result.
		/// </summary>
		private IEnumerator FriendRequestReplyWait(CCState sync, string unique_id, long reply) {

            FriendRequestReplyProc proc = new FriendRequestReplyProc();
            proc.InitProc(_weldarenFunc, sync);
            proc.SetParam(unique_id, reply);
            while (true)
            {
                if (!proc.Run())
                {
                    break;
                }
                yield return 0;
            }
            if (sync.isStatusOk())
            {
                CCState state = LoadFriendInfoAll();
                while (true)
                {
                    if (state.isStatusError())
                    {
                        sync.copy(state);
                        break;
                    }
                    else if (state.isStatusOk())
                    {
                        sync.copy(state);
                        break;
                    }
                    yield return 0;
                }
            }
		}

		// Friend tag update
		public CCState FriendTag(string unique_id, List<CCTagAliveData> tag_alives) {

			CCState sync = new CCState();
			sync.state = CCState.STATE.SEND;
			
			_frameCoroutine.Start(FriendTagWait(sync, unique_id, tag_alives));
			
			return sync;
		}
		
		/// <summary>
		/// Updating a friend's tags also reloads the free-tag list from the start. If the free-tag
		/// total is 0 or less, the list call is skipped.
		/// </summary>
		private IEnumerator FriendTagWait(CCState sync, string unique_id, List<CCTagAliveData> tag_alives ) {
			
			CCState state = _weldarenFunc.FriendTag(unique_id, tag_alives);
			while(true) {
			
				if(state.isStatusError()) {
					sync.copy(state);
					yield break;
				}
				else if(state.isStatusOk()) {
					break;
				}
				
				yield return 0;
			}
			
			// friendTag Free
			// Total
			CCState state2 = _weldarenFunc.FriendTagFreeTotal(WeldarenTime.ChangeToDateTime("1970-01-01 00:00:00"));
			while(true) {
				if(state2.isStatusError()) {
					sync.copy(state2);
					yield break;
				}
				else if(state2.isStatusOk()) {
					if(_weldarenFunc.friendTagFree.total <= 0) {
						sync.copy(state2);
						yield break;
					}
					break;
				}
				yield return 0;
			}
			
			// List
			CCState state3 = _weldarenFunc.FriendTagFreeList(WeldarenTime.ChangeToDateTime("1970-01-01 00:00:00"), 0, _weldarenFunc.friendTagFree.total);
			while(true) {
				if(state3.isStatusError()) {
					sync.copy(state3);
					break;
				}
				else if(state3.isStatusOk()) {
					sync.copy(state3);
					break;
				}
				yield return 0;
			}
			
		}

		// Friend attribute
		public CCState FriendAtrribute( string unique_id, long attribute ) {
			
			CCState sync = new CCState();
			sync.state = CCState.STATE.SEND;
			
			_frameCoroutine.Start(FriendAtrributeWait(sync, unique_id, attribute));
			
			return sync;
		}
		
		/// <summary>
		/// On success the attribute is written straight into the cached friend. A unique_id that is
		/// not in friends throws inside the coroutine, and sync then stays in SEND.
		/// </summary>
		private IEnumerator FriendAtrributeWait(CCState sync, string unique_id, long attribute) {
			
			CCState state = _weldarenFunc.FriendAttribute( unique_id, attribute );
			while(true) {
				
				if(state.isStatusError()) {
					sync.copy(state);
					break;
				}
				else if(state.isStatusOk()) {
					// update data
					_weldarenFunc.friendInfo.friends[unique_id].attribute = attribute;
					
					sync.copy(state);
					break;
				}
				
				yield return 0;
			}
		}

		// Friend requestSend total & List
		public CCState LoadFriendRequestSend() {
			
			CCState sync = new CCState();
			sync.state = CCState.STATE.SEND;
			
			_frameCoroutine.Start(LoadFriendRequestSendWait(sync));
			
			return sync;
		}
		
		/// <summary>
		/// Total-then-list load of sent requests. A zero total clears the cached list so it matches
		/// the server.
		/// </summary>
		private IEnumerator LoadFriendRequestSendWait(CCState sync) {
			
			// List
			CCState requestSendState = _weldarenFunc.FriendRequestSendTotal();
			while(true) {
				
				if(requestSendState.isStatusError()) {
					sync.copy(requestSendState);
					yield break;
				}
				else if(requestSendState.isStatusOk()) {
					break;
				}
				
				yield return 0;
			}
			
			if(_weldarenFunc.friendRequestSend.total > 0) {
				CCState state = _weldarenFunc.FriendRequestSendList(0, _weldarenFunc.friendRequestSend.total);
				while(true) {
					
					if(state.isStatusError()) {
						sync.copy(state);
						break;
					}
					else if(state.isStatusOk()) {
						sync.copy(state);
						break;
					}
					
					yield return 0;
				}
			}
			else {
				_weldarenFunc.friendRequestSend.total = 0;
				_weldarenFunc.friendRequestSend.count= 0;
				_weldarenFunc.friendRequestSend.friend_request_sends.Clear();
				sync.copy(requestSendState);
			}
		}
		// Friend requestRecieve total & List
		public CCState LoadFriendRequestRecieve() {
			
			CCState sync = new CCState();
			sync.state = CCState.STATE.SEND;
			
			_frameCoroutine.Start(LoadFriendRequestRecieveWait(sync));
			
			return sync;
		}
		
		/// <summary>
		/// Same pattern for received requests, loaded from the 1970 date so the full list comes
		/// back.
		/// </summary>
		private IEnumerator LoadFriendRequestRecieveWait(CCState sync) {
			
			// Total
			CCState requestRecieveState = _weldarenFunc.FriendRequestRecieveTotal(WeldarenTime.ChangeToDateTime("1970-01-01 00:00:00"));
			while(true) {
				
				if(requestRecieveState.isStatusError()) {
					sync.copy(requestRecieveState);
					yield break;
				}
				else if(requestRecieveState.isStatusOk()) {
					break;
				}
				
				yield return 0;
			}
			
			if(_weldarenFunc.friendRequestRecieve.total > 0) {
				CCState state = _weldarenFunc.FriendRequestRecieveList(WeldarenTime.ChangeToDateTime("1970-01-01 00:00:00"), 0, _weldarenFunc.friendRequestRecieve.total);
				while(true) {
					
					if(state.isStatusError()) {
						sync.copy(state);
						break;
					}
					else if(state.isStatusOk()) {
						sync.copy(state);
						break;
					}
					
					yield return 0;
				}
			}
			else {
				_weldarenFunc.friendRequestRecieve.total = 0;
				_weldarenFunc.friendRequestRecieve.count= 0;
				_weldarenFunc.friendRequestRecieve.friend_request_receives.Clear();
				sync.copy(requestRecieveState);
			}
		}
		// Friend tagContent total & List
		public CCState LoadFriendTagContent() {
			
			CCState sync = new CCState();
			sync.state = CCState.STATE.SEND;
			
			_frameCoroutine.Start(LoadFriendTagContentWait(sync));
			
			return sync;
		}
		
		/// <summary>
		/// Same pattern for friend tag contents. A zero total clears the cache.
		/// </summary>
		private IEnumerator LoadFriendTagContentWait(CCState sync) {

			CCState friendTagContentState = _weldarenFunc.FriendTagContentTotal(WeldarenTime.ChangeToDateTime("1970-01-01 00:00:00"));
			while(true) {
				
				if(friendTagContentState.isStatusError()) {
					sync.copy(friendTagContentState);
					yield break;
				}
				else if(friendTagContentState.isStatusOk()) {
					break;
				}
				
				yield return 0;
			}
			
			if(_weldarenFunc.friendTagContent.total > 0) {
				CCState state = _weldarenFunc.FriendTagContentList(WeldarenTime.ChangeToDateTime("1970-01-01 00:00:00"), 0, _weldarenFunc.friendTagContent.total);
				while(true) {
					
					if(state.isStatusError()) {
						sync.copy(state);
						break;
					}
					else if(state.isStatusOk()) {
						sync.copy(state);
						break;
					}
					
					yield return 0;
				}
			}
			else {
				_weldarenFunc.friendTagContent.total = 0;
				_weldarenFunc.friendTagContent.count= 0;
				_weldarenFunc.friendTagContent.friend_tag_contents.Clear();
				sync.copy(friendTagContentState);
			}
		}



		// ----------------------------------
		// LoginManager
		// ----------------------------------
		// init
		private void InitLoginManager() {
		    WeldarenDataFile.LoadCogId(ref _saveCogId, ref _cogId);
            WeldarenDataFile.LoadLoginSession(_weldarenFunc);
		}

		// Login

		public CCState Login( string login_id, string password ) {
			WeldarenLog.Debug("*****Login");

			CCState sync = new CCState();
			sync.state = CCState.STATE.SEND;
			
			_frameCoroutine.Start(LoginWait(sync, login_id, password));
			
			return sync;
		}
		
		/// <summary>
		/// Login sequence, in order: reset state left from an earlier login, authenticate, save the
		/// login id and session, refresh all friend data, restart the chat socket, and load the app
		/// notifications. Any failure stops the chain with that step's state in sync.
		/// </summary>
		private IEnumerator LoginWait(CCState sync, string login_id, string password) {
			WeldarenLog.Debug("***LoginWait");
			
			// for relogin value reset.
			_weldarenFunc.ReinitWeldarenFunc();

			// Authorize
			CCState loginState = new CCState();
			loginState.state = CCState.STATE.SEND;
			LoginProc proc = new LoginProc();
			proc.InitProc (_weldarenFunc,loginState);
			proc.SetParam( login_id ,password);
			while (true) {
				if(!proc.Run()) break;
				yield return 0;
			}

			WeldarenLog.Debug ("" + loginState.state );
			WeldarenLog.Debug ("" + loginState.result.code );
			// Only code 20000 with COMPLETE counts as success. Other COMPLETE codes are passed
			// back as the result.
			if(loginState.state == CCState.STATE.COMPLETE && loginState.result.code == NetworkCode.SUCCESS) {
				// A login done without an id, such as one resumed from a session, keeps the
				// previously stored id.
				if(!string.IsNullOrEmpty(login_id)) {
			        _cogId = login_id;
			        // COGID Save
					SaveCogId ();
				}
				WeldarenLog.Debug("_cogId:"+_cogId);

                // Login Session Save
                WeldarenDataFile.SaveLoginSession(_weldarenFunc);

				// Friend
			    CCState friendState = new CCState();
			    friendState.state = CCState.STATE.SEND;
				// Friend RefreshAll
				RefreshFriendAllProc procFriend = new RefreshFriendAllProc();
				procFriend.InitProc(_weldarenFunc,friendState);
				procFriend.SetParam ();
				while (true) {
					if(!procFriend.Run()) break;
					yield return 0;
				}
				// The friend result is copied but does not stop the login. The socket step below
				// runs whether or not the friend load succeeded.
				sync.copy(friendState);
			}
			else {
				sync.copy(loginState);
				yield break;
			}


			// Websocket start check
			if(IsConnetWebSocket()) {
				CloseChatRoom();
			}

			// ConnectSocket
			CCState webSocketState = ConnectWebSocket();
			while(true) {
				if(webSocketState.isStatusError()) {
					sync.copy (webSocketState);
					yield break;
				}
				else if(webSocketState.isStatusOk()) {
					sync.copy (webSocketState);
					break;
				}
				yield return 0;
			}

			// Started without waiting, so sync may already report completion before the
			// notifications arrive.
			NewNotifyApp ();
		}

	    // Logout
        public void Logout()
        {
            // The login id survives logout only when the user chose to save it.
            if (!_saveCogId)
            {
                _cogId = string.Empty;
            }
            if( WeldarenDataFile.IsLoginSession() ) {
                WeldarenDataFile.LogoutSession();
            }

            CloseChatRoom();

            _weldarenFunc.Logout();
        }

		// IsLogin
        public bool IsLogin()
        {
			// Both keys must be present. After Logout clears them, this is false, and Update stops
			// polling.
			if(_weldarenFunc.authorization.ca_key == null || _weldarenFunc.authorization.cog_key == null) return false;
            return true;
        }

		// IsRelogin
		public bool IsRelogin() {
			return _weldarenFunc._reloginFlag;
		}

        public bool IsLoginSession()
        {
            return WeldarenDataFile.IsLoginSession();
        }

        // cogId
        public string GetCogId()
        {
            return _cogId;
        }
        // Save setting
        public bool IsSaveCogId()
        {
            return _saveCogId;
        }
        /// <summary>
        /// Persists right away, so the choice holds even if no login follows.
        /// </summary>
        public void SetSaveCogId(bool flag)
        {
            _saveCogId = flag;
            SaveCogId(); //setting
        }
        private void SaveCogId()
        {
            WeldarenDataFile.SaveCogId(_saveCogId, _cogId);
        }

        // ----------------------------------
        // Notify
        // ----------------------------------
        // Notify
        public CCState Notify()
        {
            CCState sync = null;
            try {
	            if( _weldarenFunc.authorization.ca_key != null && DateTime.Now >= _weldarenFunc.notify.next_datetime && !_notifyFlag ) {
	                WeldarenLog.Debug("------ Notify start."+DateTime.Now );
	                sync = new CCState() ;
	                sync.state = CCState.STATE.SEND;
	                _frameCoroutine.Start(NotifyWait(sync));
	    
	                _notifyFlag = true;
	                // refreshTime is advanced here but not read anywhere in this class. The
	                // polling interval comes from notify.next_datetime.
	                refreshTime = refreshTime.AddMinutes(1);
	            }
	        }
	        catch(Exception e ) {
	        	WeldarenLog.Debug("e.Message:"+e.Message);
	        }
            return sync;
        }

        // Notify wait
        private IEnumerator NotifyWait(CCState sync)
        {
            // The times are captured before the request, so the follow-up fetches use the same
            // bounds the server counted against, even if Notify updates notifyTime.
            DateTime friend_from_datetime = _weldarenFunc.notifyTime.friend_from_datetime;
            DateTime friend_tag_content_from_datetime = _weldarenFunc.notifyTime.friend_tag_content_from_datetime;
            DateTime friend_tag_free_from_datetime = _weldarenFunc.notifyTime.friend_tag_free_from_datetime;
            DateTime friend_request_receive_from_datetime = _weldarenFunc.notifyTime.friend_request_receive_from_datetime;
            DateTime tag_from_datetime = _weldarenFunc.notifyTime.tag_from_datetime;
            DateTime content_invite_from_datetime = _weldarenFunc.notifyTime.content_invite_from_datetime;
            DateTime stamp_from_datetime = _weldarenFunc.notifyTime.stamp_from_datetime;
            DateTime content_from_datetime = _weldarenFunc.notifyTime.content_from_datetime;
            DateTime resource_preset_from_datetime = _weldarenFunc.notifyTime.resource_preset_from_datetime;
            DateTime profile_from_datetime = _weldarenFunc.notifyTime.profile_from_datetime;
            WeldarenLog.Info("profile_from_datetime:" + profile_from_datetime);
            
            CCState state = _weldarenFunc.Notify(
                friend_from_datetime,
                friend_tag_content_from_datetime,
                friend_tag_free_from_datetime,
                friend_request_receive_from_datetime,
                tag_from_datetime,
                content_invite_from_datetime,
                stamp_from_datetime,
                profile_from_datetime
                );
            while (true)
            {
				if (state.isStatusError () || state.isStatusOk ()) {
						sync.copy (state);
						break;
				}
				yield return 0;
			}
			if(sync.isStatusOk()) {

                // ResultNotify
                WeldarenLog.Info("---------------------- ResultNotify ----------------------");
                // Logs every public field of the notify result through reflection. A null field
                // would throw on ToString here.
                FieldInfo[] fields1 = _weldarenFunc.notify.GetType().GetFields();
                foreach (var f in fields1)
                {
                    WeldarenLog.Info(f.Name + ":" + f.GetValue(_weldarenFunc.notify).ToString());
                }
                WeldarenLog.Info("--------------------------------------------");


                // friend update
                if (_weldarenFunc.notify.friend_total > 0)
                {
                    _weldarenFunc.FriendList(friend_from_datetime, 0, _weldarenFunc.notify.friend_total);

                } // friend update
                
                // tagContent update
                if (_weldarenFunc.notify.friend_tag_content_total > 0)
                {
                    _weldarenFunc.FriendTagContentList(friend_tag_content_from_datetime, 0, _weldarenFunc.notify.friend_tag_content_total);

                }
                
                // tagFree update
                if (_weldarenFunc.notify.friend_tag_free_total > 0)
                {
                    _weldarenFunc.FriendTagFreeList(friend_tag_free_from_datetime, 0, _weldarenFunc.notify.friend_tag_free_total);

                }
                
                // request_receive update
                if (_weldarenFunc.notify.friend_request_receive_total > 0)
                {
                    _weldarenFunc.FriendRequestRecieveList(friend_request_receive_from_datetime, 0, _weldarenFunc.notify.friend_request_receive_total);

                }
                
                // tag update
                if (_weldarenFunc.notify.tag_total > 0)
                {
                    _weldarenFunc.TagList(tag_from_datetime, 0, _weldarenFunc.notify.tag_total);

                }
                
                // content_invite update
                if (_weldarenFunc.notify.content_invite_total > 0)
                {
                    _weldarenFunc.ContentInviteList(content_invite_from_datetime, 0, _weldarenFunc.notify.content_invite_total);

                }

                // app_noticeinfo update
                if (_weldarenFunc.notify.app_notify_total > 0)
                {
                	    NewNotifyApp();
                }



                // stamp update
                if (_weldarenFunc.notify.stamp_total != _weldarenFunc.stampInfo.stamps.Count
                    || _weldarenFunc.notify.stamp_update == 1)
                {
                    _weldarenFunc.StampList(0, _weldarenFunc.notify.stamp_total);
                }
                
                // content update
                if (_weldarenFunc.notify.content_total > 0 && _weldarenFunc.contentInfo.contents.Count != _weldarenFunc.notify.content_total)
                {
                    _weldarenFunc.ContentList(_weldarenFunc.notify.content_total);
                }


                // resourcePreset update
                if (_weldarenFunc.notify.resource_preset_total != _weldarenFunc.resourceInfo.resources.Count)
                {
                    ResourcePresetList(0);
                }


                // profile update
                if (_weldarenFunc.notify.profile_update> 0)
                {
                    RefreshProfile();
                }


            }
            // Cleared on both success and error, so the next poll can start once next_datetime
            // passes.
            _notifyFlag = false;
        }



        // NotifyDeviceRegister
        public CCState NotifyDeviceRegister(string device_key)
        {
            CCState sync = new CCState();
            sync.state = CCState.STATE.SEND;
            
            _frameCoroutine.Start(NotifyDeviceRegisterWait(sync, device_key));
            
            return sync;
        }
        
        private IEnumerator NotifyDeviceRegisterWait(CCState sync, string device_key)
        {
        	
        	CCState state = _weldarenFunc.NotifyDeviceRegister(device_key);
            while (true)
            {
                if (state.isStatusError() || state.isStatusOk())
                {
                    sync.copy(state);
                    break;
                }
                
                yield return 0;
            }

        }

        // NotifyDeviceRemove
        public CCState NotifyDeviceRemove()
        {

            CCState sync = new CCState();
            sync.state = CCState.STATE.SEND;
            
            _frameCoroutine.Start(NotifyDeviceRemoveWait(sync));
            
            return sync;
        }
        
        private IEnumerator NotifyDeviceRemoveWait(CCState sync)
        {
        	
			CCState state = _weldarenFunc.NotifyDeviceRemove();
            while (true)
            {
                if (state.isStatusError() || state.isStatusOk())
                {
                    sync.copy(state);
                    break;
                }
                
                yield return 0;
            }
        	
        }


        // NotifyDeviceSettingModify
        public CCState NotifyDeviceSettingModify(long all, long profile, long friend, long timeline, long chat, long game)
        {

            CCState sync = new CCState();
            sync.state = CCState.STATE.SEND;
            
            _frameCoroutine.Start(NotifyDeviceSettingModifyWait(sync, all, profile, friend, timeline, chat, game));
            
            return sync;
        }
        
        private IEnumerator NotifyDeviceSettingModifyWait(CCState sync, long all, long profile, long friend, long timeline, long chat, long game)
        {
        	
			CCState state = _weldarenFunc.NotifyDeviceSettingModify(all, profile, friend, timeline, chat, game);
            while (true)
            {
                if (state.isStatusError() || state.isStatusOk())
                {
                    sync.copy(state);
                    break;
                }
                
                yield return 0;
            }
        }

        // NotifyDeviceSetting
        public CCState NotifyDeviceSetting()
        {
            CCState sync = new CCState();
            sync.state = CCState.STATE.SEND;
            
            _frameCoroutine.Start(NotifyDeviceSettingWait(sync));
            
            return sync;
        }
        
        private IEnumerator NotifyDeviceSettingWait(CCState sync)
        {
        	
        	CCState state = _weldarenFunc.NotifyDeviceSetting();
            while (true) {
                if (state.isStatusError() || state.isStatusOk())
                {
                    sync.copy(state);
                    break;
                }
                yield return 0;
            }
        }

		// NewNotifyApp
		public CCState NewNotifyApp() {
			
			CCState sync = new CCState();
			sync.state = CCState.STATE.SEND;

			_frameCoroutine.Start(NewNotifyAppWait(sync));
			
			return sync;
		}
		
		/// <summary>
		/// Loads the app notifications and then marks them read. Only the newest 100 are fetched.
		/// For example, a total of 250 gives offset 150 and a count of 100, while a total of 80
		/// gives offset 0. The read mark is skipped when noAppNotifyRead is set.
		/// </summary>
		private IEnumerator NewNotifyAppWait(CCState sync) {
			
			// Total
			CCState state = _weldarenFunc.NotifyAppTotal();
			while(true) {
				if(state.isStatusError()) {
					sync.copy(state);
					yield break;
				}
				else if(state.isStatusOk()) {
					// An exact zero ends here. A negative total would go on to the list request.
					if(_weldarenFunc.appNotify.total == 0) {
						sync.copy(state);
						yield break;
					}
					break;
				}
				yield return 0;
			}

			long total = _weldarenFunc.appNotify.total;
			long count = 0;
			if(total >= 101) {
				count = total - 100;
			}

			// List
			CCState state2 = _weldarenFunc.NotifyAppList(count, 100);
			while(true) {
				if(state2.isStatusError()) {
					sync.copy(state2);
					yield break;
				}
				else if(state2.isStatusOk()) {
					break;
				}
				yield return 0;
			}

			// Read
			if(noAppNotifyRead) {
				sync.copy(state2);
				yield break;
			}

			// Reading up to the largest id seen marks every loaded notification read in one call.
			// An empty dictionary leaves this at 0.
			long max_notify_id = 0;
			foreach(KeyValuePair<long,CCAppNotifyData> data in _weldarenFunc.appNotify.notifications) {
				max_notify_id = Math.Max(max_notify_id, data.Value.notify_id);
			}

			CCState state3 = _weldarenFunc.NotifyAppRead(max_notify_id);
			while(true) {
				if(state3.isStatusError()) {
					sync.copy(state3);
					break;
				}
				else if(state3.isStatusOk()) {
					sync.copy(state3);
					break;
				}
				yield return 0;
			}
		}
    
		// RefreshProfile
		public CCState RefreshProfile( string unique_id = "" ) {
			
			CCState sync = new CCState();
			sync.state = CCState.STATE.SEND;
			
			// An empty id means the signed-in user. The id is resolved here, so the coroutine
			// always gets a concrete id.
			if( unique_id == string.Empty ) {
				unique_id = _weldarenFunc.authorization.unique_id;
			}
			
			_frameCoroutine.Start(RefreshProfileWait(sync, unique_id));
			
			return sync;
        }
        
        private IEnumerator RefreshProfileWait(CCState sync, string unique_id) {

            RefreshProfileProc proc = new RefreshProfileProc();
            proc.InitProc(_weldarenFunc, sync);
            proc.SetParam(unique_id);
            while (true)
            {
                if (!proc.Run())
                {
                    break;
                }
                yield return 0;
            }
        }

		// UpdateProfileData
		public CCState UpdateProfileData(CCProfileData pData) {

			CCState sync = new CCState();
			sync.state = CCState.STATE.SEND;

			_frameCoroutine.Start(UpdateProfileDataWait(sync, _weldarenFunc.authorization.unique_id, pData));

			return sync;
		}
		
		/// <summary>
		/// Only changed fields are sent. When nothing changed, no request is made and the call
		/// completes at once with code -1, which callers should treat as "no change" rather than as
		/// failure. The cache is updated only after the server accepts the change.
		/// </summary>
		private IEnumerator UpdateProfileDataWait(CCState sync, string unique_id, CCProfileData pData) {

			Hashtable change_profile = checkProfileData(pData);
			if( change_profile.Count == 0 ) {
				sync.state = CCState.STATE.COMPLETE;
				sync.result = new CCResult();
				sync.result.code = NetworkCode.NOT_CHANGE;
				sync.result.detail = string.Empty;

				yield break;
			}
			
			CCState state = _weldarenFunc.ProfileModify( change_profile );
			while(true) {
				if(state.isStatusError()) {
					sync.copy(state);
					break;
				}
				else if(state.isStatusOk()) {
					SetProfileData(pData);
					sync.copy(state);
					break;
				}
				yield return 0;
			}
		}

		public CCState UpdateUserContents(CCUserContents contents) {
			
			CCState sync = new CCState();
			sync.state = CCState.STATE.SEND;
			
			_frameCoroutine.Start(UpdateUserContentsWait(sync, _weldarenFunc.authorization.unique_id, contents));
			
			return sync;
		}
		
		/// <summary>
		/// Changed content entries are sent one request at a time, in dictionary order. The first
		/// error stops the chain, leaving the earlier entries saved on the server while the local
		/// cache stays unchanged. The cache is updated only after the last entry succeeds.
		/// </summary>
		private IEnumerator UpdateUserContentsWait(CCState sync, string unique_id, CCUserContents contents) {
			
			List<CCUserContentsData> list_user_contents = checkUserContents(contents);
			if(list_user_contents.Count == 0 ) {
				sync.state = CCState.STATE.COMPLETE;
				sync.result = new CCResult();
				sync.result.code = NetworkCode.NOT_CHANGE;
				sync.result.detail = string.Empty;
				
				yield break;
			}
			
			int now_list_count =0;
			
			while(true) {
				CCUserContentsData data = list_user_contents[now_list_count];
				CCState nowState = _weldarenFunc.ProfileContentModify(data.content_id, data.character_name, data.comment, data.online_privacy, data.visible);
				while(true) {
					if(nowState.isStatusError()) {
						sync.copy(nowState);
						yield break;
					}
					else if(nowState.isStatusOk()) {
						if(++now_list_count >= list_user_contents.Count) {
							WeldarenLog.Debug("UpdateUserContents is finished.");
							SetUserContents(contents);
							sync.copy(nowState);
							yield break;
						}
						break;
					}
					yield return 0;
				}
				yield return 0;
			}
		}

		// プロフィール情報変更チェック
		private Hashtable checkProfileData(CCProfileData pData) {
			
			Hashtable change_profile = new Hashtable();
			FieldInfo[] fields = pData.GetType().GetFields();
			CCProfileData cProfile = _weldarenFunc.myProfile;
			foreach(var f in fields)
			{
				if(f.Name == "icon_l" || 
				   f.Name == "icon" || 
				   f.Name == "icon_s" ||
				   f.Name == "timeline_skin_url" ||
				   f.Name == "profile_skin_url"
				   ) { continue; }
				if((f.Name == "icon_l_id" || f.Name == "icon_id") && Convert.ToInt64(f.GetValue(pData).ToString()) == 0) continue;
				if((f.Name == "timeline_skin_id" || f.Name == "profile_skin_id") && Convert.ToInt64(f.GetValue(pData).ToString()) == 0) continue;

				if(Convert.ToString(f.GetValue(pData)) != Convert.ToString(f.GetValue(cProfile))) {
					change_profile[f.Name] = f.GetValue(pData);
				}
			}
			return change_profile;
		}

		//CCUserContents　変更チェック
		private List<CCUserContentsData> checkUserContents(CCUserContents contents ) {
			List<CCUserContentsData> list_user_contents = new List<CCUserContentsData>();
			if(contents.user_contents != null && contents.user_contents.Count > 0) {
				
				Dictionary<string,CCUserContentsData> cUserContents = _weldarenFunc.myContents.user_contents;
				foreach( KeyValuePair<string, CCUserContentsData> dataData in contents.user_contents ) {
					string content_id = dataData.Key;
					CCUserContentsData data = dataData.Value;
					if(cUserContents.ContainsKey(content_id) && cUserContents[content_id] != null) {
						CCUserContentsData cData = cUserContents[content_id];
						bool changeFlag = false;
						FieldInfo[] fields = data.GetType().GetFields();
						foreach(var f in fields)
						{
							if(Convert.ToString(f.GetValue(data)) != Convert.ToString(f.GetValue(cData))) {
								changeFlag = true;
								break;
							}
						}
						if(changeFlag) {
							list_user_contents.Add(data);
						}
					}
					
				}
			}
			return list_user_contents;
		}
		
		
		// set Profile data
		private void SetProfileData(CCProfileData pData) {
			// Set CacheProfile
			_weldarenFunc.myProfile.unique_id = pData.unique_id;
			_weldarenFunc.myProfile.nickname = pData.nickname;
			
			if(pData.icon_l_id > 0 && _weldarenFunc.resourceInfo.resources.ContainsKey(pData.icon_l_id)) {
				_weldarenFunc.myProfile.icon_l = _weldarenFunc.resourceInfo.resources[pData.icon_l_id].resource_url;
			}
			if(pData.icon_id > 0 && _weldarenFunc.resourceInfo.resources.ContainsKey(pData.icon_id)) {
				_weldarenFunc.myProfile.icon = _weldarenFunc.resourceInfo.resources[pData.icon_id].resource_url;
			}
			if(pData.timeline_skin_id > 0 && _weldarenFunc.resourceInfo.resources.ContainsKey(pData.timeline_skin_id)) {
				_weldarenFunc.myProfile.timeline_skin_url = _weldarenFunc.resourceInfo.resources[pData.timeline_skin_id].resource_url;
			}
			if(pData.profile_skin_id > 0 && _weldarenFunc.resourceInfo.resources.ContainsKey(pData.profile_skin_id)) {
				_weldarenFunc.myProfile.profile_skin_url = _weldarenFunc.resourceInfo.resources[pData.profile_skin_id].resource_url;
			}
			
			// id
			_weldarenFunc.myProfile.icon_l_id = pData.icon_l_id;
			_weldarenFunc.myProfile.icon_id = pData.icon_id;
			_weldarenFunc.myProfile.comment = pData.comment;
			_weldarenFunc.myProfile.timeline_skin_id = pData.timeline_skin_id;
			_weldarenFunc.myProfile.profile_skin_id = pData.profile_skin_id;
			
			_weldarenFunc.myProfile.content_total = pData.content_total;
			_weldarenFunc.myProfile.timeline_privacy = pData.timeline_privacy;
			_weldarenFunc.myProfile.profile_privacy = pData.profile_privacy;
			_weldarenFunc.myProfile.find_search = pData.find_search;
			_weldarenFunc.myProfile.friends_total = pData.friends_total;
			_weldarenFunc.myProfile.tags_total = pData.tags_total;
			_weldarenFunc.myProfile.friend_tags_total = pData.friend_tags_total;
			_weldarenFunc.myProfile.ignores_total = pData.ignores_total;
		}
		
		// set user_contents
		private void SetUserContents(CCUserContents contents) {
			
			// Each entry is stored as a clone, so later edits to the caller's object do not reach
			// the cache. If either side is empty, nothing is copied.
			if(_weldarenFunc.myContents.user_contents != null && _weldarenFunc.myContents.user_contents.Count > 0 && contents.user_contents != null && contents.user_contents.Count > 0) {
				foreach(KeyValuePair<string, CCUserContentsData> dataData in contents.user_contents)
				{
					string content_id = dataData.Key;
					CCUserContentsData data = dataData.Value;
					_weldarenFunc.myContents.user_contents[content_id] = (CCUserContentsData)data.Clone();
				}
			}
		}

        // ----------------------------------
        // ImageManager
        // ----------------------------------
        // ダウンロード
        public CCResource DownloadImage(string url, bool viewFlag = true) {

			CCResource resource = null;

			if(_resourceDic.ContainsKey( url ) ) {
				resource = _resourceDic [url];
			}else {
				resource = new CCResource ();
				_resourceDic[url] = resource;
				resource.url = url;
			}
			
			if(resource.texture == null) {
				if(!_resourceDownload.ContainsKey( url )) {
					_resourceDownload.Add( url, resource );
					resource.count = 2;
					resource.regTime = DateTime.Now;
					resource.state = CCResource.STATE.WAIT;
				}
			}else {
				resource.count = 2;
			}
			return resource;
		}
		public void DownloadResourceFromQueue() {

			// Starts at most one image and one stamp download per call. The load flags keep each
			// queue to one active download.
			if( _resourceDownload.Count > 0 && !_resourceLoadFlag ) {
				string downloadurl = string.Empty;
				CCResource downloadResource = null;
				
				// 登録最古のデータをセット
				DateTime regTime = WeldarenTime.ChangeToDateTime("1970-01-01 00:00:00");
				foreach(KeyValuePair<string, CCResource> dataData in _resourceDownload ) {
					if(regTime == WeldarenTime.ChangeToDateTime("1970-01-01 00:00:00") || regTime > dataData.Value.regTime) {
						regTime = dataData.Value.regTime;
						downloadurl = dataData.Key;
					}
				}
				
				if(_resourceDownload.ContainsKey(downloadurl)) {
					downloadResource = _resourceDownload[downloadurl];
					// ダウンロード処理開始
					_frameCoroutine.Start(DownloadResourceWait(downloadResource, downloadurl));     //ダウンロードを開始
				}
			}
			// Stamp
			if( _stampDownload.Count > 0 && !_stampLoadFlag ) {
				long downloadId = 0;
				CCResource downloadResource = null;
				
				// 登録最古のデータをセット
				DateTime regTime = WeldarenTime.ChangeToDateTime("1970-01-01 00:00:00");
				foreach(KeyValuePair<long, CCResource> dataData in _stampDownload ) {
					if(regTime == WeldarenTime.ChangeToDateTime("1970-01-01 00:00:00") || regTime > dataData.Value.regTime) {
						regTime = dataData.Value.regTime;
						downloadId = dataData.Key;
					}
				}
				
				if(_stampDownload.ContainsKey(downloadId)) {
					downloadResource = _stampDownload[downloadId];
					// ダウンロード処理開始
					_frameCoroutine.Start(DownloadStampWait(downloadResource, downloadId, downloadResource.url));     //ダウンロードを開始
				}
			}
		}

		/// <summary>
		/// Loads from the file cache when present, otherwise downloads and writes the file cache.
		/// Every path must clear _resourceLoadFlag and remove the url from the queue, or the queue
		/// stops.
		/// </summary>
		private IEnumerator DownloadResourceWait( CCResource resource, string url ) {
			
			//リソース読み込みチェック
			_resourceLoadFlag = true;
			
			// ファイルがない場合はダウンロード開始
			if(WeldarenDataFile.IsExistResource(url, WeldarenDataFile.RES_TYPE.IMAGE)) {

				string path = WeldarenDataFile.GetResourcePath(url, WeldarenDataFile.RES_TYPE.IMAGE);
				
				byte[] imageBytes = File.ReadAllBytes(path);
				// LoadImage resizes the 1x1 placeholder to the real image size.
				Texture2D tex2D = new Texture2D(1,1);
				bool isloadbmpSuccess = tex2D.LoadImage(imageBytes);
				// An unreadable cached file ends as ERROR. The file stays on disk, so later
				// requests hit the same file again.
				if(!isloadbmpSuccess) {
					_resourceDownload.Remove ( url );
					_resourceLoadFlag = false;	// DLの終了
					resource.state = CCResource.STATE.ERROR;
					yield break;
				}
				resource.texture = tex2D;	// テクスチャ割り当て
				
			}
			else {
				
				// File cache DL
				WWW www;
				using (www = new WWW(url)) {
					//ダウンロード中
					resource.state = CCResource.STATE.LOADING;   //ダウンロード中
					while(!www.isDone) {
						yield return 0;
					}
					if( www.error != null ) {
						_resourceDownload.Remove( url );
						_resourceLoadFlag = false;	// DLの終了
						resource.state = CCResource.STATE.ERROR;
						// dispose
						www.Dispose();
						yield break;
					}
					
					//ダウンロード成功
					//WWWからTextureを取得
					resource.texture = www.texture;	// テクスチャ割り当て
					
					//写真をキャッシュに保存
					WeldarenDataFile.SaveResource( url, www.bytes, WeldarenDataFile.RES_TYPE.IMAGE);
					
					// dispose
					www.Dispose();
				}
			}
			
			// Count == 0を削除
			int texture_count = 0;
			int del_count = 0;
			List<string> del_res_list = new List<string>();
			foreach(KeyValuePair<string, CCResource> kvp in _resourceDic) {
				if(kvp.Value.texture != null) {
					
					texture_count ++;
					
					if(_resourceDic[kvp.Key].count > 0) {
						// 更新タイミングでマイナスポイント
						_resourceDic[kvp.Key].count --;
					}
					else {
						//削除リストに追加
						del_res_list.Add(kvp.Key);
					}
				}
			}
			del_count = del_res_list.Count;
			
			WeldarenLog.Debug("texture_count:" + texture_count);
			//削除
			if(texture_count > MAX_RESOURCE_CACHE_SIZE && del_count > 0) {
				foreach(string del_key in del_res_list) {
					if(_resourceDic.ContainsKey(del_key)) {
						_resourceDic[del_key].state = CCResource.STATE.WAIT;
						_resourceDic[del_key].count = 0;
						_resourceDic[del_key].texture = null;
						
						WeldarenLog.Debug("DELETE texture:" + _resourceDic[del_key].texture);
						
						//Memory解放
						Resources.UnloadUnusedAssets();
						if(--del_count == 0) break;		//削除終わったら終了
					}
				}
			}
			
			_resourceDownload.Remove ( url );
			// ロードフラグを落とす
			_resourceLoadFlag = false;	// DLの終了

			// Sets the final state after the ageing pass. If the ageing pass dropped this
			// resource's own texture, it ends as ERROR.
			if(resource.texture == null ) {
				resource.state = CCResource.STATE.ERROR;	// 失敗状態
			}
			else {
				resource.state = CCResource.STATE.COMPLETE;	// DL完了状態
			}
		}
		
		/// <summary>
		/// The stamp_id must exist in stampInfo.stamps, or the lookup throws. The url is taken
		/// once, when the entry is created, and the queue and ageing rules match DownloadImage.
		/// </summary>
		public CCResource DownloadStamp( long stamp_id ) {
			
			CCResource resource = null;
			
			if(_stampDic.ContainsKey( stamp_id ) ) {
				resource = _stampDic [stamp_id];
			}
			else {
				resource = new CCResource ();
				_stampDic[stamp_id] = resource;
				resource.url = _weldarenFunc.stampInfo.stamps[stamp_id].stamp;
			}
			
			if(resource.texture == null) {
				if(!_stampDownload.ContainsKey( stamp_id )) {
					_stampDownload.Add( stamp_id, resource );
					resource.count = 2;
					resource.regTime = DateTime.Now;
					resource.state = CCResource.STATE.WAIT;
				}
			}
			else {
				resource.count = 2;
			}
			return resource;
		}
		
		/// <summary>
		/// Same flow as DownloadResourceWait, using the stamp queue, the stamp cache limit and the
		/// stamp file-cache type.
		/// </summary>
		private IEnumerator DownloadStampWait( CCResource resource, long stamp_id, string url ) {
			
			//リソース読み込みチェック
			_stampLoadFlag = true;
			
			// ファイルがない場合はダウンロード開始
			if(WeldarenDataFile.IsExistResource(url, WeldarenDataFile.RES_TYPE.STAMP)) {
				
				string path = WeldarenDataFile.GetResourcePath(url, WeldarenDataFile.RES_TYPE.STAMP);
				
				WeldarenLog.Debug("Load stamp From File Cache." + path );
				byte[] imageBytes = File.ReadAllBytes(path);
				Texture2D tex2D = new Texture2D(1,1);
				bool isloadbmpSuccess = tex2D.LoadImage(imageBytes);
				if(!isloadbmpSuccess) {
					WeldarenLog.Debug("Error Load stamp From File Cache." + path );
					_stampDownload.Remove( stamp_id );
					_stampLoadFlag = false;	// DLの終了
					resource.state = CCResource.STATE.ERROR;
					yield break;
				}
				resource.texture = tex2D;	// テクスチャ割り当て
				resource.state = CCResource.STATE.COMPLETE;	// DL完了状態
				
			}
			else {
				
				// File cache DL
				WWW www;
				using (www = new WWW(url )) {
					//ダウンロード中
					resource.state = CCResource.STATE.LOADING;   //ダウンロード中
					while(!www.isDone) {
						yield return 0;
					}
					if( www.error != null ) {
						_stampDownload.Remove( stamp_id );
						_stampLoadFlag = false;	// DLの終了
						resource.state = CCResource.STATE.ERROR;
						// dispose
						www.Dispose();
						yield break;
					}
					
					//ダウンロード成功
					//WWWからTextureを取得
					resource.texture = www.texture;	// テクスチャ割り当て
					
					//写真をキャッシュに保存
					WeldarenDataFile.SaveResource( url, www.bytes, WeldarenDataFile.RES_TYPE.STAMP);
					
					// dispose
					www.Dispose();
				}
			}
			
			// Count == 0を削除
			int texture_count = 0;
			int del_count = 0;
			List<long> del_res_list = new List<long>();
			foreach(KeyValuePair<long, CCResource> kvp in _stampDic) {
				if(kvp.Value.texture != null) {
					
					texture_count ++;
					
					if(_stampDic[kvp.Key].count > 0) {
						// 更新タイミングでマイナスポイント
						_stampDic[kvp.Key].count --;
					}
					else {
						//削除リストに追加
						del_res_list.Add(kvp.Key);
					}
				}
			}
			del_count = del_res_list.Count;
			
			WeldarenLog.Debug("texture_count:" + texture_count);
			//削除
			if(texture_count > MAX_STAMP_CACHE_SIZE && del_count > 0) {
				foreach(long del_key in del_res_list) {
					if(_stampDic.ContainsKey(del_key)) {
						_stampDic[del_key].state = CCResource.STATE.WAIT;
						_stampDic[del_key].count = 0;
						_stampDic[del_key].texture = null;
						
						WeldarenLog.Debug("DELETE texture:" + _stampDic[del_key].texture);
						
						//Memory解放
						Resources.UnloadUnusedAssets();
						if(--del_count == 0) break;		//削除終わったら終了
					}
				}
			}
			
			_stampDownload.Remove ( stamp_id );
			// ロードフラグを落とす
			_stampLoadFlag = false;	// DLの終了
			
			if(resource.texture == null ) {
				resource.state = CCResource.STATE.ERROR;	// 失敗状態
			}
			else {
				resource.state = CCResource.STATE.COMPLETE;	// DL完了状態
			}
		}
        
		// ResourcePresetList
		public CCState ResourcePresetList(long resource_type) {
            CCState sync = new CCState();
            sync.state = CCState.STATE.SEND;
            
            _frameCoroutine.Start(ResourcePresetTotalWait(sync, resource_type));
            
            return sync;
        }
        
        // AppliSettingManagerList用トータル
        private IEnumerator ResourcePresetTotalWait(CCState sync, long resource_type)
        {
            CCState state = _weldarenFunc.ResourcePresetTotal(resource_type);
            while (true)
            {
                if (state.isStatusError())
                {
                    sync.copy(state);
                    break;
                }
                else if( state.isStatusOk()) {
                    if(_weldarenFunc.resourceInfo.total <= 0) {
                        sync.copy(state);
                        break;
                    }
           		 	CCState operationState = _weldarenFunc.ResourcePresetList(resource_type, 0, _weldarenFunc.resourceInfo.total);
		            while (true)
		            {
		                if (operationState.isStatusError())
		                {
		                    sync.copy(operationState);
		                    break;
		                }
		                else if (operationState.isStatusOk())
		                {
		                    sync.copy(operationState);
		                    break;
		                }
		                
		                yield return 0;
		            }
		            break;
                }
                
                yield return 0;
            }
        }

		// ResourceUserUpload
		public CCState ResourceUserUpload(long resource_type, string path) {

			CCState sync = new CCState();
			sync.state = CCState.STATE.SEND;

			_frameCoroutine.Start(ResourceUserUploadWait(sync, resource_type, path));

			return sync;
		}
		
		private IEnumerator ResourceUserUploadWait(CCState sync, long resource_type, string path) {

			CCState state = _weldarenFunc.ResourceUserUpload(resource_type, path);
			while(true) {
				if(state.isStatusError() || state.isStatusOk()) {
					sync.copy(state);
					break;
				}
				yield return 0;
			}
		}

		// ResourceUserUploadIcon
		public CCState ResourceUserUploadIcon(long resource_type, string path) {
			
			CCState sync = new CCState();
			sync.state = CCState.STATE.SEND;

			_frameCoroutine.Start(ResourceUserUploadIconWait(sync, resource_type, path));

			return sync;
		}
		
		private IEnumerator ResourceUserUploadIconWait(CCState sync, long resource_type, string path) {
			
			CCState state = _weldarenFunc.ResourceUserUploadIcon(resource_type, path);
			while(true) {
				if(state.isStatusError() || state.isStatusOk()) {
					sync.copy(state);
					break;
				}
				yield return 0;
			}
		}

        // ----------------------------------
        // Tag
        // ----------------------------------
        // TagInfoのリフレッシュ（Tag / TagVisible）
        public CCState RefreshTag()
        {
            CCState sync = new CCState();
            sync.state = CCState.STATE.SEND;
            
            _frameCoroutine.Start(RefreshTagWait(sync));
            
            return sync;
        }
        
        /// <summary>
        /// Reloads the tag list with a count of 10 from offset 0, then the visible-tag list. A
        /// tag-list error stops before the visible list is requested.
        /// </summary>
        private IEnumerator RefreshTagWait( CCState sync )
        {
        	CCState state = _weldarenFunc.TagList(WeldarenTime.ChangeToDateTime("1970-01-01 00:00:00"), 0, 10);
            while (true)
            {
                if (state.isStatusError())
                {
                    sync.copy(state);
                    yield break;
                }
                else if ( state.isStatusOk())
                {
                    break;
                }
                yield return 0;
            }

			CCState visibleState = _weldarenFunc.TagVisibleList();
            while (true)
            {
                if (visibleState.isStatusError())
                {
                    sync.copy(visibleState);
                    break;
                }
                else if ( visibleState.isStatusOk())
                {
                    sync.copy(visibleState);
                    break;
                }
                yield return 0;
            }

        }
        
        // タグのリストを再取得する.
        public CCState TagModify(List<CCTagData> tags)
        {
            CCState sync = new CCState();
            sync.state = CCState.STATE.SEND;
            
            _frameCoroutine.Start(TagModifyWait(sync, tags));
            
            return sync;
        }
        
        /// <summary>
        /// After a successful modify, the tag list is reloaded with a count of 10, and that reload
        /// becomes the result.
        /// </summary>
        private IEnumerator TagModifyWait(CCState sync, List<CCTagData> tags )
        {
		    CCState state = _weldarenFunc.TagModify(tags);
            while (true)
            {
                if (state.isStatusError())
                {
                    sync.copy(state);
                    break;
                }
                if ( state.isStatusOk()) {
                	break;
                }
                
                yield return 0;
            }

            if (state.isStatusOk())
            {
                CCState state2 = _weldarenFunc.TagList(WeldarenTime.ChangeToDateTime("1970-01-01 00:00:00"), 0, 10);
                while (true)
                {
                    if (state2.isStatusError() || state2.isStatusOk())
                    {
                        sync.copy(state2);
                        break;
                    }
                    yield return 0;
                }
            }
        }
        
        // Tag VisibleModify
        public CCState TagVisibleModify(long tag_id, long visible)
        {
            CCState sync = new CCState();
            sync.state = CCState.STATE.SEND;
            
            _frameCoroutine.Start(TagVisibleModifyWait(sync, tag_id, visible));
            
            return sync;
        }
        
        private IEnumerator TagVisibleModifyWait(CCState sync, long tag_id, long visible)
        {
            CCState state = _weldarenFunc.TagVisibleModify(tag_id, visible);
            while (true)
            {
                if (state.isStatusError())
                {
                    sync.copy(state);
                    break;
                }
                else if (state.isStatusOk())
                {
                    sync.copy(state);
                    break;
                }
                
                yield return 0;
            }
        }

        // ----------------------------------
        // Timeline
        // ----------------------------------
        public CCState TimelinePost( string post, long stamp_id, string image, string position, long privacy ) {

			CCState sync = new CCState();
			sync.state = CCState.STATE.SEND;

			_frameCoroutine.Start(TimelinePostWait(sync, post, stamp_id, image, position, privacy));

			return sync;
		}

		private IEnumerator TimelinePostWait(CCState sync, string post, long stamp_id, string image, string position, long privacy) {

			CCState state = _weldarenFunc.TimelinePost(post, stamp_id, image, position, privacy);
			while(true) {
				
				if(state.isStatusError()) {
					sync.copy(state);
					break;
				}
				else if(state.isStatusOk()) {
					sync.copy(state);
					break;
				}
				
				yield return 0;
			}
		}
		
		// TimelinePostComment
		public CCState TimelinePostComment( string unique_id, long post_id, string comment) {
			
			CCState sync = new CCState();
			sync.state = CCState.STATE.SEND;
			
			_frameCoroutine.Start(TimelinePostCommentWait(sync, unique_id, post_id, comment));
			
			return sync;
		}
		
		/// <summary>
		/// After the comment is posted, the post is reloaded so its comment data updates. On
		/// success the comment response is reported, and the reload's result is dropped.
		/// </summary>
		private IEnumerator TimelinePostCommentWait(CCState sync, string unique_id, long post_id, string comment) {
			
			CCState state = _weldarenFunc.TimelinePostComment(unique_id, post_id, comment);
			while(true) {
				
				if(state.isStatusError()) {
					sync.copy(state);
					yield break;
				}
				else if(state.isStatusOk()) {
					break;
				}
				
				yield return 0;
			}
			
			CCState statePostList = _weldarenFunc.TimelinePostList(unique_id, post_id, 1);
			while(true) {
				
				if(statePostList.isStatusError()) {
					sync.copy(statePostList);
					break;
				}
				else if(statePostList.isStatusOk()) {
					sync.copy(state);
					break;
				}
				
				yield return 0;
			}
		}
		// TimelinePostLike
		public CCState TimelinePostLike( string unique_id, long post_id, long like ) {
			
			CCState sync = new CCState();
			sync.state = CCState.STATE.SEND;
			
			_frameCoroutine.Start(TimelinePostLikeWait(sync, unique_id, post_id, like));
			
			return sync;
		}
		
		/// <summary>
		/// After a like, the like last-id is refreshed first and then the post itself, so both
		/// counters in the cache agree.
		/// </summary>
		private IEnumerator TimelinePostLikeWait(CCState sync, string unique_id, long post_id, long like) {
			
			CCState state = _weldarenFunc.TimelinePostLike(unique_id, post_id, like);
			while(true) {
				
				if(state.isStatusError()) {
					sync.copy(state);
					yield break;
				}
				else if(state.isStatusOk()) {
					break;
				}
				
				yield return 0;
			}
			
			CCState state2 = _weldarenFunc.TimelinePostLikeLastId(unique_id, post_id);
			while(true) {
				
				if(state2.isStatusError()) {
					sync.copy(state2);
					yield break;
				}
				else if(state2.isStatusOk()) {
					break;
				}
				
				yield return 0;
			}
			
			CCState state3 = _weldarenFunc.TimelinePostList(unique_id, post_id, 1);
			while(true) {
				
				if(state3.isStatusError()) {
					sync.copy(state3);
					break;
				}
				else if(state3.isStatusOk()) {
					sync.copy(state3);
					break;
				}
				
				yield return 0;
			}
		}

		// TimelinePostPrivacyModify
		public CCState TimelinePostPrivacyModify( long post_id, long privacy ) {
			
			CCState sync = new CCState();
			sync.state = CCState.STATE.SEND;
			
			_frameCoroutine.Start(TimelinePostPrivacyModifyWait(sync, post_id, privacy));
			
			return sync;
		}
		
		private IEnumerator TimelinePostPrivacyModifyWait(CCState sync, long post_id, long privacy ) {
			
			CCState state = _weldarenFunc.TimelinePostPrivacyModify( post_id, privacy );
			while(true) {
				if(state.isStatusError()) {
					sync.copy(state);
					break;
				}
				else if(state.isStatusOk()) {
					sync.copy(state);
					break;
				}
				
				yield return 0;
			}
		}

		// TimelinePostDelete
		public CCState TimelinePostDelete( string unique_id, long post_id) {
			
			CCState sync = new CCState();
			sync.state = CCState.STATE.SEND;
			
			_frameCoroutine.Start(TimelinePostDeleteWait(sync, unique_id, post_id));
			
			return sync;
		}
		
		/// <summary>
		/// Deletes the post, then reloads the same post id with count 1 so the cache drops or
		/// updates it.
		/// </summary>
		private IEnumerator TimelinePostDeleteWait(CCState sync, string unique_id, long post_id) {
			
			CCState state = _weldarenFunc.TimelinePostDelete( post_id );
			while(true) {
				if(state.isStatusError()) {
					sync.copy(state);
					yield break;
				}
				else if(state.isStatusOk()) {
					break;
				}
				
				yield return 0;
			}

			CCState state2 = _weldarenFunc.TimelinePostList(unique_id, post_id, 1);
			while(true) {
				
				if(state2.isStatusError()) {
					sync.copy(state2);
					break;
				}
				else if(state2.isStatusOk()) {
					sync.copy(state2);
					break;
				}
				
				yield return 0;
			}
		}
		
		// TimelinePostCommentDelete
		public CCState TimelinePostCommentDelete( string unique_id, long post_id, long comment_id) {
			
			CCState sync = new CCState();
			sync.state = CCState.STATE.SEND;
			
			_frameCoroutine.Start(TimelinePostCommentDeleteWait(sync, unique_id, post_id, comment_id));
			
			return sync;
		}
		
		private IEnumerator TimelinePostCommentDeleteWait(CCState sync, string unique_id, long post_id, long comment_id) {
			
			CCState state = _weldarenFunc.TimelinePostCommentDelete( unique_id, post_id, comment_id );
			while(true) {
				if(state.isStatusError()) {
					sync.copy(state);
					yield break;
				}
				else if(state.isStatusOk()) {
					break;
				}
				
				yield return 0;
			}
			
			CCState state2 = _weldarenFunc.TimelinePostCommentList(unique_id, post_id, comment_id, 1);
			while(true) {
				
				if(state2.isStatusError()) {
					sync.copy(state2);
					break;
				}
				else if(state2.isStatusOk()) {
					sync.copy(state2);
					break;
				}
				
				yield return 0;
			}
		}
		
		// LastPostId Total
		public CCState TimelineLastId(string unique_id) {
			
			CCState sync = new CCState();
			sync.state = CCState.STATE.SEND;
			
			_frameCoroutine.Start(TimelineLastIdWait(sync, unique_id));
			
			return sync;
		}
		
		private IEnumerator TimelineLastIdWait(CCState sync, string unique_id) {
			
			CCState state = _weldarenFunc.TimelineLastId(unique_id);
			while(true) {
				
				if(state.isStatusError()) {
					sync.copy(state);
					break;
				}
				else if(state.isStatusOk()) {
					sync.copy(state);
					break;
				}
				
				yield return 0;
			}
		}
		
		// TimelinePostLikeLastId Total
		public CCState TimelinePostLikeLastId(string unique_id, long post_id) {
			
			CCState sync = new CCState();
			sync.state = CCState.STATE.SEND;
			
			_frameCoroutine.Start(TimelinePostLikeLastIdWait(sync, unique_id, post_id));
			
			return sync;
		}
		
		private IEnumerator TimelinePostLikeLastIdWait(CCState sync, string unique_id, long post_id) {
			
			CCState state = _weldarenFunc.TimelinePostLikeLastId(unique_id, post_id);
			while(true) {
				
				if(state.isStatusError()) {
					sync.copy(state);
					break;
				}
				else if(state.isStatusOk()) {
					sync.copy(state);
					break;
				}
				
				yield return 0;
			}
		}
		
		// TimelinePostCommentLastId Total
		public CCState TimelinePostCommentLastId(string unique_id, long post_id) {
			
			CCState sync = new CCState();
			sync.state = CCState.STATE.SEND;
			
			_frameCoroutine.Start(TimelinePostCommentLastIdWait(sync, unique_id, post_id));
			
			return sync;
		}
		
		private IEnumerator TimelinePostCommentLastIdWait(CCState sync, string unique_id, long post_id) {
			
			CCState state = _weldarenFunc.TimelinePostCommentLastId(unique_id, post_id);
			while(true) {
				
				if(state.isStatusError()) {
					sync.copy(state);
					break;
				}
				else if(state.isStatusOk()) {
					sync.copy(state);
					break;
				}
				
				yield return 0;
			}
		}

        // 新規投稿のLIST取得
        public CCState NewTimelinePostList(string unique_id)
        {
			
			CCState sync = new CCState();
			sync.state = CCState.STATE.SEND;
			
			_frameCoroutine.Start(NewTimelinePostListWait(sync, unique_id));
			
			return sync;
		}
		
		/// <summary>
		/// Loads the newest TIMELINE_LOAD_COUNT posts for the user. For example, last_post_id 120
		/// gives offset 70 with count 50, and last_post_id 30 gives offset 1. The offset never goes
		/// below 1. A last id of 0 or less means no posts, and the list request is skipped.
		/// </summary>
		private IEnumerator NewTimelinePostListWait(CCState sync,string unique_id) {
			
			CCState state = _weldarenFunc.TimelineLastId(unique_id);
			while(true) {
				
				if(state.isStatusError()) {
					sync.copy(state);
					yield break;
				}
				else if(state.isStatusOk()) {
					// unique_id must be present in last_post_id after the call succeeds, or the
					// indexer throws.
					if(_weldarenFunc.postInfo.last_post_id[unique_id] <= 0) {
						sync.copy(state);
						yield break;
					}
					break;
				}
				
				yield return 0;
			}

			long offset = _weldarenFunc.postInfo.last_post_id[unique_id] - TIMELINE_LOAD_COUNT;
			if(offset < 1) {
				offset = 1;
			}
			
			CCState state2 = _weldarenFunc.TimelinePostList(unique_id, offset, TIMELINE_LOAD_COUNT);
			while(true) {
				
				if(state2.isStatusError()) {
					sync.copy(state2);
					break;
				}
				else if(state2.isStatusOk()) {
					sync.copy(state2);
					break;
				}
				
				yield return 0;
			}
			
		}
		
		// Timeline PostList
		public CCState TimelinePostList(string unique_id, long offset, long count) {
			
			CCState sync = new CCState();
			sync.state = CCState.STATE.SEND;
			
			_frameCoroutine.Start(TimelinePostListWait(sync, unique_id, offset, count));
			
			return sync;
		}
		
		private IEnumerator TimelinePostListWait(CCState sync, string unique_id, long offset, long count) {
			
			CCState state = _weldarenFunc.TimelinePostList(unique_id,  offset, count);
			while(true) {
				
				if(state.isStatusError()) {
					sync.copy(state);
					break;
				}
				else if(state.isStatusOk()) {
					sync.copy(state);
					break;
				}
				
				yield return 0;
			}
		}

		// 新規投稿のLIKE LIST取得
		public CCState NewTimelinePostLikeList(string unique_id, long post_id)
		{
			
			CCState sync = new CCState();
			sync.state = CCState.STATE.SEND;
			
			_frameCoroutine.Start(NewTimelinePostLikeListWait(sync, unique_id, post_id));
			
			return sync;
		}
		
		/// <summary>
		/// Same windowing for likes. For example, last_like_id 75 gives offset 25 with count 50.
		/// Both dictionary levels must contain the user and the post.
		/// </summary>
		private IEnumerator NewTimelinePostLikeListWait(CCState sync,string unique_id, long post_id) {
			
			CCState state = _weldarenFunc.TimelinePostLikeLastId(unique_id, post_id);
			while(true) {
				
				if(state.isStatusError()) {
					sync.copy(state);
					yield break;
				}
				else if(state.isStatusOk()) {
					if(_weldarenFunc.postLikeInfo.last_like_id[unique_id][post_id] <= 0) {
						sync.copy(state);
						yield break;
					}
					break;
				}
				
				yield return 0;
			}
			
			long offset = _weldarenFunc.postLikeInfo.last_like_id[unique_id][post_id] - TIMELINE_LOAD_COUNT;
			if(offset < 1) {
				offset = 1;
			}
			
			CCState state2 = _weldarenFunc.TimelinePostLikeList(unique_id,  post_id, offset, TIMELINE_LOAD_COUNT);
			while(true) {
				
				if(state2.isStatusError()) {
					sync.copy(state2);
					break;
				}
				else if(state2.isStatusOk()) {
					sync.copy(state2);
					break;
				}
				
				yield return 0;
			}
			
		}
		
		// Timeline PostLikeList
		public CCState TimelinePostLikeList(string unique_id, long post_id, long offset, long count) {
			
			CCState sync = new CCState();
			sync.state = CCState.STATE.SEND;
			
			_frameCoroutine.Start(TimelinePostLikeListWait(sync, unique_id, post_id, offset, count));
			
			return sync;
		}
		
		private IEnumerator TimelinePostLikeListWait(CCState sync, string unique_id, long post_id, long offset, long count) {
			
			CCState state = _weldarenFunc.TimelinePostLikeList(unique_id, post_id, offset, count);
			while(true) {
				
				if(state.isStatusError()) {
					sync.copy(state);
					break;
				}
				else if(state.isStatusOk()) {
					sync.copy(state);
					break;
				}
				
				yield return 0;
			}
		}

		// 新規投稿のCOMMENT　LIST取得
		public CCState NewTimelineCommentLikeList(string unique_id, long post_id)
		{
			
			CCState sync = new CCState();
			sync.state = CCState.STATE.SEND;
			
			_frameCoroutine.Start(NewTimelinePostCommentListWait(sync, unique_id, post_id));
			
			return sync;
		}
		
		/// <summary>
		/// The post is loaded first, so comments have a cached parent. The newest 50 comments then
		/// follow the same offset rule: last_comment_id 40 gives offset 1.
		/// </summary>
		private IEnumerator NewTimelinePostCommentListWait(CCState sync,string unique_id, long post_id) {


		
			CCState statePostList = _weldarenFunc.TimelinePostList(unique_id, post_id, 1);
			while(true) {
				
				if(statePostList.isStatusError()) {
					sync.copy(statePostList);
					yield break;
				}
				else if(statePostList.isStatusOk()) {
					break;
				}
				
				yield return 0;
			}			
			
			CCState state = _weldarenFunc.TimelinePostCommentLastId(unique_id, post_id);
			while(true) {
				
				if(state.isStatusError()) {
					sync.copy(state);
					yield break;
				}
				else if(state.isStatusOk()) {
					if(_weldarenFunc.postCommentInfo.last_comment_id[unique_id][post_id] <= 0) {
						sync.copy(state);
						yield break;
					}
					break;
				}
				
				yield return 0;
			}
			long offset = _weldarenFunc.postCommentInfo.last_comment_id[unique_id][post_id] - TIMELINE_LOAD_COUNT;
			if(offset < 1) {
				offset = 1;
			}
			
			CCState state2 = _weldarenFunc.TimelinePostCommentList(unique_id,  post_id, offset, TIMELINE_LOAD_COUNT);
			while(true) {
				
				if(state2.isStatusError()) {
					sync.copy(state2);
					break;
				}
				else if(state2.isStatusOk()) {
					sync.copy(state2);
					break;
				}
				
				yield return 0;
			}
		}
		
		// Timeline PostCommentList
		public CCState TimelinePostCommentList(string unique_id, long post_id, long offset, long count) {
			
			CCState sync = new CCState();
			sync.state = CCState.STATE.SEND;
			
			_frameCoroutine.Start(TimelinePostCommentListWait(sync, unique_id, post_id, offset, count));
			
			return sync;
		}
		
		/// <summary>
		/// Reloads the parent post before the comment page. A failure there returns without
		/// fetching comments.
		/// </summary>
		private IEnumerator TimelinePostCommentListWait(CCState sync, string unique_id, long post_id, long offset, long count) {

			CCState statePostList = _weldarenFunc.TimelinePostList(unique_id, post_id, 1);
			while(true) {
				
				if(statePostList.isStatusError()) {
					sync.copy(statePostList);
					yield break;
				}
				else if(statePostList.isStatusOk()) {
					break;
				}
				
				yield return 0;
			}						
			
			CCState state = _weldarenFunc.TimelinePostCommentList(unique_id, post_id, offset, count);
			while(true) {
				
				if(state.isStatusError()) {
					sync.copy(state);
					break;
				}
				else if(state.isStatusOk()) {
					sync.copy(state);
					break;
				}
				
				yield return 0;
			}
		}

        // ----------------------------------
        // user_ignore
        // ----------------------------------
        // ignoreListのリフレッシュ
        public CCState RefreshUserIgnore()
        {
            CCState sync = new CCState();
            sync.state = CCState.STATE.SEND;
            
            _frameCoroutine.Start(RefreshUserIgnoreWait(sync));
            
            return sync;
        }
        
        /// <summary>
        /// Total-then-list load of ignored users. When the total is 0, the local list is cleared so
        /// it matches the server.
        /// </summary>
        private IEnumerator RefreshUserIgnoreWait(CCState sync)
        {
            CCState state = _weldarenFunc.UserIgnoreTotal();
            while (true)
            {
                if (state.isStatusError())
                {
                    sync.copy(state);
                    break;
                }
                else if ( state.isStatusOk())
                {
    				WeldarenLog.Debug("RefreshUserIgnoreWait is SUCCESS");
                    break;
                }
                yield return 0;
            }

            if (_weldarenFunc.userIgnore.total > 0)
            {
                CCState state2 = _weldarenFunc.UserIgnoreList(0, _weldarenFunc.userIgnore.total);
                while (true)
                {
                    // On a list error this just leaves the loop, and the error state is copied
                    // after it.
                    if (state2.isStatusError())
                    {
                        break;
                    }
                    else if ( state2.isStatusOk() ) {
                    	WeldarenLog.Debug("UserIgnoreList is SUCCESS");
                    	break;
                    }
                    yield return 0;
                }
                sync.copy(state2);
			}
			else
			{
				_weldarenFunc.userIgnore.count = 0;
				_weldarenFunc.userIgnore.total = 0;
				_weldarenFunc.userIgnore.ignores.Clear();
				sync.copy(state);
			}
        }
        
        // IgnoreListのRemove
        public CCState UserIgnoreRemove(string unique_id)
        {
            CCState sync = new CCState();
            sync.state = CCState.STATE.SEND;
            
            _frameCoroutine.Start(UserIgnoreRemoveWait(sync, unique_id));
            
            return sync;
        }
        
        /// <summary>
        /// After an ignore entry is removed, the received friend requests are reloaded, and that
        /// reload is reported as the result.
        /// </summary>
        private IEnumerator UserIgnoreRemoveWait(CCState sync, string unique_id)
        {
            CCState state = _weldarenFunc.UserIgnoreRemove(unique_id);
            while (true)
            {
                if (state.isStatusError())
                {
                    sync.copy(state);
                    yield break;
                }
                if (state.isStatusOk())
                {
                    break;
                }

				yield return 0;
			}


			CCState state2 = LoadFriendRequestRecieve();
			while (true)
			{
				if (state2.isStatusError())
				{
					sync.copy(state2);
					break;
				}
				else if(state2.isStatusOk()) {
					sync.copy(state2);
					break;
				}
				yield return 0;
			}

        }
        
        // ----------------------------------
    	// user
        // ----------------------------------
        // 対象のユーザーを検索する
        public CCState UserSearch(long keyword_type, string keyword, long offset, long count) {

			CCState sync = new CCState();
			sync.state = CCState.STATE.SEND;

			_frameCoroutine.Start(UserSearchWait(sync ,keyword_type, keyword, offset, count));
         return sync;
		}

		private IEnumerator UserSearchWait(CCState sync, long keyword_type, string keyword, long offset, long count) {

			CCState state = _weldarenFunc.UserSearchList(keyword_type, keyword, offset, count);
			while(true) {
				
				if(state.isStatusError() || state.isStatusOk()) {
					sync.copy(state);
					break;
				}
				yield return 0;
			}
		}

    }

}
