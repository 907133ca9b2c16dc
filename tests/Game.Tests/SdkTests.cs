using System;
using System.Linq;
using System.Threading;
using UnityEngine;
using Weldaren;
using Xunit;

// The platform SDK against the stand-in platform server, driven by the player's frames.
public class SdkTests
{
	readonly Player p = Run.New();

	public SdkTests()
	{
		p.Start("Title");
		p.Frames(1);
	}

	// The Singleton's SDK, or with a name a second one on its own object: another user in the same process.
	static WeldarenSdk Sdk(string name = null)
	{
		if (name == null)
		{
			return GameObject.Find("Singleton").GetComponentInChildren<WeldarenControl>().sdk;
		}
		return new GameObject(name).AddComponent<WeldarenControl>().sdk;
	}

	// Runs frames until done; the SDK's HTTP runs in real time, so frames are paced.
	bool Settle(Func<bool> done)
	{
		for (int i = 0; i < 3000 && !done(); i++)
		{
			p.Frames(1);
			Thread.Sleep(2);
		}
		return done();
	}

	WeldarenSyncStatusResult Poll(WeldarenSyncStatus s)
	{
		Settle(() => s.getStatus() != WeldarenSyncStatusResult.kWait);
		return s.getStatus();
	}

	void Ok(CCState s)
	{
		Assert.True(Settle(() => s.isStatusOk() || s.isStatusError()));
		Assert.True(s.isStatusOk(), "code " + s.result.code);
	}

	WeldarenSdk Login(string id, string name = null)
	{
		WeldarenSdk sdk = Sdk(name);
		Assert.Equal(WeldarenSyncStatusResult.kOk, Poll(sdk.request(WeldarenRequestCommand.kLogin, new[] { id, id + "-pass" })));
		return sdk;
	}

	[Fact]
	public void LoginLoadsProfileFriendsAndStampsAndAWrongPasswordIsRefused()
	{
		WeldarenSdk sdk = Sdk();
		WeldarenSyncStatus s = sdk.request(WeldarenRequestCommand.kLogin, new[] { "aoi", "wrong" });
		Assert.Equal(WeldarenSyncStatusResult.kError, Poll(s));
		Assert.Equal(NetworkCode.FailureAuth, s._ccs.result.code);

		Login("aoi");
		Assert.Equal("aoi0001", sdk._auth_info.unique_id);
		Assert.Equal("aoi0001", sdk.getLoginInfo().unique_id);
		Assert.Equal("あおい", sdk._profile_data.nickname);
		Assert.Contains("ren0002", sdk._friend_info.friends.Keys);
		Assert.Contains("sora0003", sdk._friend_info.friends.Keys);
		Assert.Equal(4, sdk._weldarenManager.GetStampInfo().stamps.Count);
	}

	// The server has disabled the game's content: the login ends with its refusal of the common key.
	[Fact]
	public void ALoginToADisabledContentEndsWithTheRefusal()
	{
		PlatformServer.Content content = Player.PlatformServer.state.contents.Single(c => c.content_id == UserConfig.weldarenContentId);
		content.alive = 0;
		try
		{
			WeldarenSyncStatus s = Sdk().request(WeldarenRequestCommand.kLogin, new[] { "aoi", "aoi-pass" });
			Assert.Equal(WeldarenSyncStatusResult.kError, Poll(s));
			Assert.Equal(NetworkCode.DisabledContent, s._ccs.result.code);
		}
		finally
		{
			content.alive = 1;
		}
	}

	[Fact]
	public void AChatReachesTheOtherMemberThroughThePush()
	{
		WeldarenSdk aoi = Login("aoi");
		WeldarenSdk ren = Login("ren", "ren");
		// The login reports done before its last step opens the socket and registers it.
		Assert.True(Settle(() => Player.PlatformServer.Listening("ren0002")));
		Ok(aoi._weldarenManager.ChatSend(WeldarenDefine.CHAT_ID_TYPE_P, "ren0002", "push test & more=1", 0, string.Empty, string.Empty));
		Assert.True(Settle(() =>
		{
			ren._weldarenManager.UpdateChatInfo();
			var chats = ren._chat_info.chats;
			return chats.ContainsKey(1) && chats[1].ContainsKey("aoi0001") && chats[1]["aoi0001"].Values.Any(c => c.message == "push test & more=1");
		}));
	}

	[Fact]
	public void EnteringAnEmptyChatRoomCompletes()
	{
		WeldarenSdk aoi = Login("aoi");
		Ok(aoi._weldarenManager.ConnectChatRoom(WeldarenDefine.CHAT_ID_TYPE_P, "sora0003"));
	}

	[Fact]
	public void APostShowsInTheNewPostList()
	{
		WeldarenSdk kai = Login("kai");
		Ok(kai._weldarenManager.TimelinePost("timeline test", 2, string.Empty, string.Empty, 3));
		Ok(kai._weldarenManager.NewTimelinePostList("kai0005"));
		Assert.Contains(kai._weldarenManager.GetPostInfo().posts["kai0005"].Values, post => post.post == "timeline test" && post.stamp_id == 2);
	}

	[Fact]
	public void AnAcceptedFriendRequestChangesBothFriendLists()
	{
		WeldarenSdk kai = Login("kai");
		WeldarenSdk hina = Login("hina", "hina");
		Ok(kai._weldarenManager.FriendRequest("hina0004", "hello", 0));
		Assert.Contains("hina0004", kai._friend_request_send.friend_request_sends.Keys);
		Ok(hina._weldarenManager.LoadFriendRequestRecieve());
		Assert.Contains("kai0005", hina._friend_request_recieve.friend_request_receives.Keys);
		Ok(hina._weldarenManager.FriendRequestReply("kai0005", (long)WeldarenFriendRequestReplyType.KAccept));
		Assert.Contains("kai0005", hina._friend_info.friends.Keys);
		Ok(kai._weldarenManager.LoadFriendInfoAll());
		Assert.Contains("hina0004", kai._friend_info.friends.Keys);
	}

	// A notice for aoi from ren, added on the server as another user's action would.
	static void Notice(string message)
	{
		var server = Player.PlatformServer;
		lock (server)
		{
			server.state.AddNotice(server.state.users["aoi0001"], 301, server.state.users["ren0002"], message, DateTime.Now);
		}
	}

	static CCAppNotifyData Received(WeldarenSdk sdk, string message)
	{
		return sdk._weldarenManager.GetAppNotifyInfo().notifications.Values.FirstOrDefault(n => n.message == message);
	}

	// Polling brings a new notice and its icon is cached on disk; a later start on the same data folder polls
	// with the saved session before any login and reads the icon from the cache.
	[Fact]
	public void PollingBringsNoticesAndALaterStartUsesTheSavedSessionAndTheImageCache()
	{
		PlatformServer.Settings settings = Player.PlatformServer.state.settings;
		long interval = settings.notify_interval;
		settings.notify_interval = 100;
		try
		{
			WeldarenSdk sdk = Login("aoi");
			Notice("poll test");
			Assert.True(Settle(() => Received(sdk, "poll test") != null));
			CCResource icon = sdk._weldarenManager.DownloadImage(Received(sdk, "poll test").icon);
			Assert.True(Settle(() => icon.state == CCResource.STATE.COMPLETE));

			Player again = new Player(Engine.DataFolder) { Echo = p.Echo };
			again.Start("Title");
			again.Frames(1);
			sdk = Sdk();
			Notice("poll test again");
			Assert.True(Settle(() => Received(sdk, "poll test again") != null));
			icon = sdk._weldarenManager.DownloadImage(Received(sdk, "poll test again").icon);
			Assert.True(Settle(() => icon.state == CCResource.STATE.COMPLETE));
			Assert.False(again.Has("/img/"));
			Assert.False(again.Has("exception"));
		}
		finally
		{
			settings.notify_interval = interval;
		}
	}
}
