namespace Weldaren
{
	/// <summary>
	/// The platform SDK as the game sees it: the manager, set up from UserConfig, that talks to the
	/// platform; the textures and the views (Navigation) of its screens; and, for the screens, the
	/// manager's current data, taken again each frame. Requests from the game return a
	/// WeldarenSyncStatus to poll.
	/// </summary>
	public class WeldarenSdk
	{
		public WeldarenManager _weldarenManager;
		public WeldarenResource _resource;
		public Navigation _navigation;

		/// <summary>
		/// Set by a login that succeeded through request(kLogin); cleared by the logout view.
		/// </summary>
		public bool _login;
		/// <summary>
		/// Set when app notifications newer than those the home view has shown arrive.
		/// </summary>
		public bool _new_app_notification;
		public string _content_id;

		public CCAuthInfo _auth_info;
		public CCProfileData _profile_data;
		public CCFriendInfo _friend_info;
		public CCTagInfo _tag_info;
		public System.Collections.Generic.Dictionary<string, CCUserContentsData> _user_contents;
		public CCContentInfo _content_info;
		public CCContentInviteInfo _content_invite_info;
		public CCChatInfo _chat_info;
		public CCChatGroup _chat_group;
		public CCFriendTagFree _friend_tag_free;
		public CCFriendTagContent _friend_tag_content;
		public CCUserSearch _user_search;
		public CCUserIgnore _user_ignore;
		public CCFriendRequestSend _friend_request_send;
		public CCFriendRequestReceive _friend_request_recieve;

		private WeldarenViewType _start_view = WeldarenViewType.kHome;
		private CCState _login_state;
		private long _last_notify_id;

		public WeldarenSdk()
		{
			_content_id = UserConfig.weldarenContentId;
			_weldarenManager = new WeldarenManager();
			// A host with no https port is asked for the common key over http.
			_weldarenManager.setConnectionHost(UserConfig.weldarenHostName, UserConfig.weldarenHttpPort, UserConfig.weldarenHttpsPort, !string.IsNullOrEmpty(UserConfig.weldarenHttpsPort));
			_weldarenManager.SetCryptHttp(UserConfig.weldarenCrypt);
			_weldarenManager.SetContentId(_content_id);
			_resource = new WeldarenResource();
			_resource.init();
			_navigation = new Navigation();
			_navigation._weldaren = this;
			_navigation._enable_timeline = true;
			takeData();
		}

		/// <summary>
		/// kLogin takes the id and password; kGetProfileInfo an optional user id (none: the user's
		/// own); kSearchFriend the keyword type (WeldarenFriendSearchType) and the keyword.
		/// </summary>
		public WeldarenSyncStatus request(WeldarenRequestCommand command, string[] args)
		{
			CCState state = null;
			switch (command)
			{
			case WeldarenRequestCommand.kLogin:
				state = _login_state = _weldarenManager.Login(args[0], args[1]);
				break;
			case WeldarenRequestCommand.kGetProfileInfo:
				state = _weldarenManager.RefreshProfile(args != null && args.Length > 0 ? args[0] : string.Empty);
				break;
			case WeldarenRequestCommand.kGetFriendInfo:
				state = _weldarenManager.LoadFriendInfoAll();
				break;
			case WeldarenRequestCommand.kSearchFriend:
				state = _weldarenManager.UserSearch(long.Parse(args[0]), args[1], 0, WeldarenCommon.MAX_COUNT);
				break;
			}
			WeldarenSyncStatus status = new WeldarenSyncStatus();
			status._weldaren_sdk = this;
			status._command = command;
			status._ccs = state;
			return status;
		}

		public WeldarenSyncStatusResult getStatus(WeldarenRequestCommand command, CCState state)
		{
			if (state.isStatusError())
			{
				return WeldarenSyncStatusResult.kError;
			}
			if (!state.isStatusOk())
			{
				return WeldarenSyncStatusResult.kWait;
			}
			if (command == WeldarenRequestCommand.kLogin)
			{
				_login = true;
			}
			takeData();
			return WeldarenSyncStatusResult.kOk;
		}

		public WeldarenLoginInfo getLoginInfo()
		{
			return new WeldarenLoginInfo(_weldarenManager.GetAuthInfo());
		}

		public void setStartView(WeldarenViewType view_type)
		{
			_start_view = view_type;
		}

		/// <summary>
		/// Opens the screens at the start view, behind the login view when not logged in.
		/// </summary>
		public void start()
		{
			_navigation._view_list.Clear();
			_navigation._login = _login;
			if (_login)
			{
				_navigation.addView(_navigation.getView(_start_view));
			}
			else
			{
				_navigation.setLoginNextView(_start_view);
				_navigation.addView(_navigation.getView(WeldarenViewType.kLogin));
			}
		}

		/// <summary>
		/// True from start() until the last view is closed.
		/// </summary>
		public bool isWeldarenMode()
		{
			return _navigation._view_list.Count > 0;
		}

		/// <summary>
		/// The manager's polling and socket upkeep wait while a login runs: the login opens the
		/// socket itself, after closing any that is open.
		/// </summary>
		public void update()
		{
			_navigation.update();
			if (_login_state == null || _login_state.isStatusOk() || _login_state.isStatusError())
			{
				_weldarenManager.Update();
			}
			takeData();
		}

		public void onGui()
		{
			_navigation.onGui();
		}

		/// <summary>
		/// Takes the manager's current data, which a reload may have replaced.
		/// </summary>
		private void takeData()
		{
			_auth_info = _weldarenManager.GetAuthInfo();
			_profile_data = _weldarenManager.GetProfileData();
			_friend_info = _weldarenManager.GetFriendInfo();
			_tag_info = _weldarenManager.GetTagInfo();
			_user_contents = _weldarenManager.GetUserContents().user_contents;
			_content_info = _weldarenManager.GetContentInfo();
			_content_invite_info = _weldarenManager.GetContentInviteInfo();
			_chat_info = _weldarenManager.GetChatInfo();
			_chat_group = _weldarenManager.GetChatGroup();
			_friend_tag_free = _weldarenManager.GetFriendTagFree();
			_friend_tag_content = _weldarenManager.GetFriendTagContent();
			_user_search = _weldarenManager.GetUserSearch();
			_user_ignore = _weldarenManager.GetUserIgnore();
			_friend_request_send = _weldarenManager.GetFriendRequestSend();
			_friend_request_recieve = _weldarenManager.GetFriendRequestReceive();
			foreach (long notify_id in _weldarenManager.GetAppNotifyInfo().notifications.Keys)
			{
				if (notify_id > _last_notify_id)
				{
					_last_notify_id = notify_id;
					_new_app_notification = true;
				}
			}
		}
	}
}
