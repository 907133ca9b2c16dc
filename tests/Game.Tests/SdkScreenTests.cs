using System.Linq;
using PlatformServer;
using UnityEngine;
using Weldaren;
using Xunit;

// The platform SDK's screens, opened from the game over its page and driven through the player as a user would;
// results are checked on the next screen or in the stand-in platform server's state (shared by all tests of a run).
public class SdkScreenTests
{
	// Logged in through the title (after what others do meanwhile), the SDK opened at its home.
	static Player Open(string id, System.Action<Player> meanwhile = null)
	{
		Player p = Run.New();
		p.Start("Title");
		p.Frames(1);
		meanwhile?.Invoke(p);
		TitleTests.Login(p, id, id + "-pass");
		Assert.True(p.Until("scene Game loaded", 3000));
		Assert.True(p.Until("Start - finished", 300));
		Assert.True(p.Line("js {\"cmd\":\"OPEN_WELDAREN\"}"));
		Assert.True(p.Until("Weldaren MENU Open"));
		p.Frames(20);
		return p;
	}

	static void Tap(Player p, string text, int frames = 20)
	{
		// a screen still loading or sliding in is let settle first
		for (int i = 0; i < 600; i++)
		{
			GuiControl c = GUI.LastFrameControls.Find(k => k.text == text && k.interactive);
			p.Frames(1);
			GuiControl d = GUI.LastFrameControls.Find(k => k.text == text && k.interactive);
			if (c != null && d != null && c.rect == d.rect)
			{
				break;
			}
		}
		Assert.True(p.Tap(text), "no control " + text + " on " + Screen());
		p.Frames(frames);
	}

	static void TapAt(Player p, float x, float y, int frames = 20)
	{
		p.Tap(x, y);
		p.Frames(frames);
	}

	// The button of the row that shows text: the one nearest to it.
	static void TapInRow(Player p, string row, string button, int frames = 30)
	{
		GuiControl r = GUI.LastFrameControls.Find(c => c.text == row);
		Assert.True(r != null, "no row " + row + " on " + Screen());
		GuiControl b = GUI.LastFrameControls.Where(c => c.text == button && c.interactive).OrderBy(c => Mathf.Abs(c.rect.center.y - r.rect.center.y)).FirstOrDefault();
		Assert.True(b != null, "no " + button + " in row " + row);
		TapAt(p, b.rect.center.x, b.rect.center.y, frames);
	}

	// Text typed into the field at a point.
	static void Field(Player p, float x, float y, string text)
	{
		p.Tap(x, y);
		p.Type(text);
	}

	static void Menu(Player p, string row, int frames = 30)
	{
		TapAt(p, 40, 40, 15);
		Tap(p, row, frames);
	}

	// A row of the right menu (friends, or the chat's menu).
	static void Right(Player p, string row, int frames = 30)
	{
		TapAt(p, 600, 40, 15);
		Tap(p, row, frames);
	}

	static void Back(Player p)
	{
		TapAt(p, 40, 40, 20);
	}

	// Drags the view up by dy pixels, as a finger would, and lets it settle.
	static void Scroll(Player p, float dy)
	{
		Input.Drag(320, 850, 320, 850 - dy);
		p.Frames(40);
	}

	static bool Shows(string text)
	{
		return GUI.LastFrameControls.Exists(c => c.text == text);
	}

	// Runs frames until the user's socket is registered, so pushes reach it.
	static bool Listening(Player p, string id)
	{
		for (int i = 0; i < 3000 && !Player.PlatformServer.Listening(id); i++)
		{
			p.Frames(1);
		}
		return Player.PlatformServer.Listening(id);
	}

	// Runs frames until the server's state shows what the screen sent.
	static bool Eventually(Player p, System.Func<bool> done)
	{
		for (int i = 0; i < 600 && !Now(done); i++)
		{
			p.Frames(1);
		}
		return Now(done);
	}

	// The server changes its state on its own threads.
	static bool Now(System.Func<bool> done)
	{
		lock (Player.PlatformServer)
		{
			return done();
		}
	}

	// Runs frames until the screen shows the text (what arrives from the server in the background).
	static bool Shows(Player p, string text)
	{
		for (int i = 0; i < 600 && !Shows(text); i++)
		{
			p.Frames(1);
		}
		return Shows(text);
	}

	static string Screen()
	{
		return string.Join("\n", GUI.LastFrameControls.Where(c => c.kind != "Texture"));
	}

	// The navigation bar's title.
	static string Title()
	{
		return GUI.LastFrameControls.FindLast(c => c.kind == "Label" && c.inWindow && c.rect.y == 0f)?.text;
	}

	// Runs frames until the screen with this title is in place.
	static void Shown(Player p, string title)
	{
		for (int i = 0; i < 600 && !(Title() == title && GUI.LastFrameControls.Exists(c => c.text == "navigation_window" && c.rect.x == 0f)); i++)
		{
			p.Frames(1);
		}
		Assert.Equal(title, Title());
		p.Frames(2);
	}

	static User U(string id)
	{
		return Player.PlatformServer.state.users[id];
	}

	// Another device or user: a platform client of its own, signed in (a second WeldarenSdk would take over the screens,
	// which register in a static table).
	static WeldarenManager Other(Player p, string id)
	{
		WeldarenManager m = new WeldarenManager();
		m.setConnectionHost(UserConfig.weldarenHostName, UserConfig.weldarenHttpPort, UserConfig.weldarenHttpsPort, false);
		m.SetCryptHttp(UserConfig.weldarenCrypt);
		m.SetContentId(UserConfig.weldarenContentId);
		Done(p, m.Login(id, id + "-pass"));
		return m;
	}

	static void Done(Player p, CCState s)
	{
		for (int i = 0; i < 3000 && !s.isStatusOk() && !s.isStatusError(); i++)
		{
			p.Frames(1);
		}
		Assert.True(s.isStatusOk(), "code " + s.result?.code);
	}

	[Fact]
	public void ASecondSignInShowsTheLoginScreenAndExitAndLogoutLeaveTheSdk()
	{
		Player p = Open("aoi");
		Other(p, "aoi");
		// this device's next request is refused as a duplicate login: the login screen, the saved id filled in
		Menu(p, "カプトモ");
		Shown(p, "ログイン");
		Assert.True(Shows(p, "aoi"));
		Field(p, 426, 300, "wrong");
		Tap(p, "ログイン", 60);
		Assert.Contains(GUI.LastFrameControls, c => c.text != null && c.text.StartsWith("エラー (41001)"));
		Back(p);
		Field(p, 426, 300, "aoi-pass");
		Tap(p, "ログイン", 0);
		Shown(p, "ホーム");
		Assert.False(Player.PlatformServer.sessions[GameObject.Find("Singleton").GetComponentInChildren<WeldarenControl>().sdk._auth_info.ca_key].expired);

		Menu(p, "ゲームに戻る");
		Tap(p, "はい", 0);
		Assert.True(p.Until("Weldaren MENU Close", 60));
		Assert.True(p.Until("webview visible True"));

		Assert.True(p.Line("js {\"cmd\":\"OPEN_WELDAREN\"}"));
		p.Frames(20);
		Menu(p, "設定");
		Tap(p, "ログアウト");
		Shown(p, "ログアウト");
		Tap(p, "はい", 0);
		Assert.True(p.Until("Weldaren MENU Close", 60));
		Assert.True(p.Until("dialog \"", 30));
		Assert.True(p.Line("dialog ok"));
		Assert.True(p.Until("scene Title loaded", 300));
	}

	[Fact]
	public void HomeListsTheNotificationsAndATapOpensTheScreenItNames()
	{
		Player p = Open("aoi");
		Assert.True(Shows(p, "メンテナンスは終了しました"));
		Assert.True(Shows(p, "カプトモ申請が届きました"));
		// the sender's icon came from the server's image URL
		Assert.True(Shows(p, "[icon4]"));
		Assert.True(p.Has("http GET " + Player.PlatformServer.base_url + "img/icon4.png 200"));
		Tap(p, "カプトモ申請が届きました", 40);
		Shown(p, "保留中のカプトモ候補");
		Assert.True(Shows(p, "カプトモになってください"));
	}

	// Two notices and two posts of the same second are each listed (the posts are taken away after).
	[Fact]
	public void NoticesAndPostsOfTheSameSecondAreEachListed()
	{
		System.DateTime now = System.DateTime.Now, at = new System.DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second).AddMinutes(1);
		Post[] posts = { new Post { owner = U("aoi0001"), post = "同時刻のあおい", created_at = at, updated_at = at },
			new Post { owner = U("sora0003"), post = "同時刻のそら", created_at = at, updated_at = at } };
		State st = Player.PlatformServer.state;
		try
		{
			Player p = Open("ren", _ => Now(() =>
			{
				foreach (Post x in posts)
				{
					x.post_id = st.posts.Count + 1;
					st.posts.Add(x);
					st.AddNotice(U("ren0002"), 501, x.owner, x.post, at);
				}
				return true;
			}));
			Assert.True(Shows(p, "同時刻のあおい") && Shows("同時刻のそら"));
			Menu(p, "タイムライン", 80);
			Shown(p, "タイムライン一覧");
			Assert.True(Shows(p, "同時刻のあおい") && Shows("同時刻のそら"));
		}
		finally
		{
			Now(() => st.posts.RemoveAll(posts.Contains) > 0);
		}
	}

	[Fact]
	public void EachMenuRowOpensItsScreen()
	{
		Player p = Open("aoi");
		foreach (string[] row in new[] { new[] { "カプトモ", "カプトモ" }, new[] { "カプトーク", "カプトーク" }, new[] { "タイムライン", "タイムライン一覧" },
			new[] { "設定", "設定" }, new[] { "ゲームに戻る", "ゲームに戻る" }, new[] { "[weldaren_left_menu_profile_bg]", "プロフィール" }, new[] { "ホーム", "ホーム" } })
		{
			Menu(p, row[0]);
			Shown(p, row[1]);
		}
		Menu(p, "ヘルプ", 5);
		Tap(p, "WELDARENについて", 5);
		Assert.True(p.Has("open url http://www.portal.example/pc/r/?id=354"));
		Assert.True(p.Has("open url http://www.portal.example/pc/r/?id=353"));

		Menu(p, "カプトモ");
		foreach (string row in new[] { "カプトモ検索", "カプトモ招待", "表示タグの設定", "非表示中のカプトモ", "ブロック中のカプトモ", "申請中のカプトモ候補",
			"保留中のカプトモ候補", "あとでユーザーリスト", "招待受け取り情報" })
		{
			Right(p, row);
			Shown(p, row);
			if (row == "表示タグの設定")
			{
				Back(p);
			}
		}

		// the chat's menu: the owner of a group sees kick and dissolve too
		Menu(p, "カプトーク");
		Tap(p, "週末ギルド", 40);
		foreach (string[] row in new[] { new[] { "メンバー一覧表示", "メンバー一覧" }, new[] { "カプトークに招待", "カプトークに招待" },
			new[] { "ブロックする", "ブロックリストに入れるメンバーの指定" }, new[] { "履歴保存", "チャット履歴の保存" }, new[] { "退室", "グループから退室" },
			new[] { "カプトークから強制退出", "強制退出させるメンバーの指定" }, new[] { "解散", "グループの解散" }, new[] { "削除", "チャットの削除" },
			new[] { "問題のあるユーザーを報告", "問題のあるユーザーを報告" } })
		{
			Right(p, row[0]);
			Shown(p, row[1]);
			Back(p);
			Shown(p, "週末ギルド");
		}
	}

	[Fact]
	public void TheProfileIsEditedAndItsSettingsReachTheServer()
	{
		Player p = Open("kai");
		Menu(p, "[weldaren_left_menu_profile_bg]");
		Tap(p, "編集", 5);
		Field(p, 444, 240, "");
		Tap(p, "完了");
		Assert.True(Shows(p, "エラー (40901)\nカプネームを空欄にすることはできません。"));
		Back(p);
		Field(p, 444, 240, "かい改");
		Field(p, 320, 530, "よろしく");
		Tap(p, "完了", 30);
		Assert.True(Shows(p, "プロフィールを更新しました。"));
		Assert.True(Eventually(p, () => U("kai0005").nickname == "かい改"), "U('kai0005').nickname");
		Assert.True(Eventually(p, () => U("kai0005").comment == "よろしく"), "U('kai0005').comment");
		Tap(p, "OK");

		// the icon: the second preset
		for (int i = 0; i < 3 && Title() != "アイコンの選択"; i++)
		{
			TapAt(p, 130, 316, 40);
		}
		Shown(p, "アイコンの選択");
		TapAt(p, 472, 254, 30);
		Assert.True(Eventually(p, () => U("kai0005").icon_id == 2), "U('kai0005').icon_id");
		Tap(p, "プロフィール公開");
		Tap(p, "全公開", 30);
		Assert.True(Eventually(p, () => U("kai0005").profile_privacy == 3), "U('kai0005').profile_privacy");
		Assert.True(Shows(p, "全公開"));

		Menu(p, "設定");
		Tap(p, "カプトモ検索を許可");
		Tap(p, "検索で表示しない", 30);
		Assert.True(Eventually(p, () => U("kai0005").find_search == 0), "U('kai0005').find_search");
		Tap(p, "ログイン時のCOG ID記憶");
		Tap(p, "記憶しない", 30);
		Assert.True(Shows(p, "検索で表示しない") && Shows("記憶しない"));
	}

	[Fact]
	public void AFriendsProfileLabelAttributeAndTagsChange()
	{
		Player p = Open("aoi");
		User aoi = U("aoi0001"), sora = U("sora0003");
		Menu(p, "カプトモ");
		Assert.True(Shows(p, "仲良しカプトモ") && Shows("れんくん"));
		// the search box keeps the friends whose name starts with the text
		Field(p, 320, 130, "そ");
		p.Frames(5);
		Assert.False(Shows("れんくん"));
		Tap(p, "そら", 40);
		Tap(p, "編集", 5);
		Field(p, 320, 300, "そらちゃん");
		Field(p, 320, 496, "同じクラス");
		Tap(p, "完了", 30);
		Assert.True(Shows(p, "更新しました。"));
		Assert.True(Eventually(p, () => aoi.friends[sora].labelname == "そらちゃん"));
		Assert.True(Eventually(p, () => aoi.friends[sora].memo == "同じクラス"));
		Back(p);
		Shown(p, "そらちゃん");

		Scroll(p, 500);
		Tap(p, "プレイ中ゲーム", 30);
		Assert.True(Shows(p, "パズルルーム"));
		Back(p);
		Tap(p, "自由タグ関連付け", 30);
		TapInRow(p, "ギルド", "[weldaren_checkbox_off]");
		Assert.True(Eventually(p, () => aoi.friends[sora].tags.ContainsKey(2) && aoi.friends[sora].tags[2].alive == 1));
		Back(p);

		// hidden, then shown again from the hidden list; blocked, then released from the blocked list
		foreach (string[] step in new[] { new[] { "非表示", "非表示中のカプトモ", "再表示" }, new[] { "ブロック", "ブロック中のカプトモ", "解除" } })
		{
			Tap(p, "カプトモ属性設定");
			Tap(p, step[0], 30);
			Assert.True(Eventually(p, () => aoi.friends[sora].attribute == (step[0] == "非表示" ? 0 : 3)));
			Back(p);
			Right(p, step[1]);
			TapInRow(p, "そらちゃん", step[2], 70);
			Assert.True(Eventually(p, () => aoi.friends[sora].attribute == 1));
			Shown(p, "カプトモ");
			Tap(p, "そらちゃん", 40);
			Scroll(p, 500);
		}
	}

	[Fact]
	public void FriendRequestsAreAnsweredSentAndCancelled()
	{
		Player p = Open("ren");
		User ren = U("ren0002"), kai = U("kai0005"), hina = U("hina0004");
		Done(p, Other(p, "kai").FriendRequest("ren0002", "よろしく", 0));
		WeldarenManager hinas = Other(p, "hina");
		Done(p, hinas.FriendRequest("ren0002", "はじめまして", 0));

		Menu(p, "カプトモ");
		Right(p, "保留中のカプトモ候補");
		TapInRow(p, "よろしく", "承認", 40);
		Assert.True(Eventually(p, () => ren.friends.Keys.Contains(kai)));
		Assert.True(Eventually(p, () => kai.friends.Keys.Contains(ren)));
		Right(p, "保留中のカプトモ候補");
		TapInRow(p, "はじめまして", "拒否", 40);
		Assert.True(Eventually(p, () => !Player.PlatformServer.state.requests.Any(r => r.from == hina && r.to == ren)));
		Assert.True(Eventually(p, () => !ren.ignores.Keys.Contains(hina)));
		// asked again: "later" puts her on the later list, from where she is taken off
		Done(p, hinas.FriendRequest("ren0002", "もう一度", 0));
		Right(p, "保留中のカプトモ候補");
		TapInRow(p, "もう一度", "あとで", 40);
		Assert.True(Eventually(p, () => ren.ignores.Keys.Contains(hina)));
		Right(p, "あとでユーザーリスト");
		TapInRow(p, "ひな", "あとでを解除する", 40);
		Assert.True(Eventually(p, () => !ren.ignores.Keys.Contains(hina)));

		Right(p, "カプトモ検索");
		Field(p, 266, 434, "ひな");
		TapInRow(p, "カプネームで検索", "検索");
		Shown(p, "カプトモ追加");
		TapInRow(p, "ひな", "申請");
		Tap(p, "申請", 30);
		Assert.True(Shows(p, "カプトモ申請しました。"));
		Assert.True(Eventually(p, () => Player.PlatformServer.state.requests.Any(r => r.from == ren && r.to == hina && r.message == "よろしくお願いします。")));
		Menu(p, "カプトモ");
		Right(p, "申請中のカプトモ候補");
		TapInRow(p, "ひな", "取消", 40);
		Assert.True(Eventually(p, () => !Player.PlatformServer.state.requests.Any(r => r.from == ren && r.to == hina)));
	}

	[Fact]
	public void TagNamesAndVisibilityAreSet()
	{
		Player p = Open("aoi");
		Menu(p, "カプトモ");
		Right(p, "表示タグの設定");
		Tap(p, "編集", 5);
		Field(p, 380, 790, "親戚");
		Tap(p, "完了", 30);
		Assert.True(Eventually(p, () => U("aoi0001").tags[3] == "親戚"));
		Assert.True(Shows(p, "親戚"));
		TapInRow(p, "パズルルーム", "[weldaren_checkbox_on]");
		Assert.True(Eventually(p, () => U("aoi0001").visible[102] == 0));
		Assert.True(Shows(p, "[weldaren_checkbox_off]"));
	}

	[Fact]
	public void AGameInviteIsSentAndAReceivedOneDeclined()
	{
		Player p = Open("aoi");
		User aoi = U("aoi0001");
		Menu(p, "カプトモ");
		Right(p, "カプトモ招待");
		TapInRow(p, "そら", "招待");
		Shown(p, "招待メッセージ送信");
		Tap(p, "送信", 30);
		Assert.True(Shows(p, "カプトモ招待しました。"));
		Assert.True(Eventually(p, () => Player.PlatformServer.state.invites.Any(i => i.from == aoi && i.to == U("sora0003") && i.content_id == UserConfig.weldarenContentId)));
		Tap(p, "OK");
		Right(p, "カプトモ招待");
		Tap(p, "E-mailで招待", 5);
		Assert.True(p.Has("open url mailto:"));

		Right(p, "招待受け取り情報");
		Assert.True(Shows(p, "牧場やろうよ"));
		TapInRow(p, "れん", "削除", 40);
		Assert.True(Eventually(p, () => !Player.PlatformServer.state.invites.Any(i => i.to == aoi && i.from == U("ren0002"))));
	}

	[Fact]
	public void ChatsAreSentPushedAndGroupsManaged()
	{
		WeldarenManager other = null;
		// ren writes more than a room's first page before aoi signs in
		Player p = Open("aoi", q =>
		{
			other = Other(q, "ren");
			for (int i = 1; i <= 10; i++)
			{
				Done(q, other.ChatSend(WeldarenDefine.CHAT_ID_TYPE_P, "aoi0001", "連絡" + i, 0, string.Empty, string.Empty));
			}
		});
		User aoi = U("aoi0001"), ren = U("ren0002");
		Menu(p, "カプトーク");
		Tap(p, "週末ギルド", 90);
		Assert.True(Shows(p, "週末のイベント一緒にやろう"));
		Field(p, 266, 910, "集合");
		Tap(p, "送信", 30);
		Room g1 = Player.PlatformServer.state.rooms.Single(r => r.group_name == "週末ギルド");
		Assert.True(Eventually(p, () => g1.chats.Any(c => c.from == aoi && c.message == "集合")));
		// the other member's message comes through the push
		Assert.True(Listening(p, "aoi0001"));
		Done(p, other.ChatSend(WeldarenDefine.CHAT_ID_TYPE_GROUP, g1.id, "了解", 0, string.Empty, string.Empty));
		Assert.True(Shows(p, "了解"));
		Right(p, "退室");
		Tap(p, "はい", 40);
		Assert.True(Eventually(p, () => g1.members[aoi].status == 2));
		Shown(p, "カプトーク");

		// a new group with both friends: members, kick, invite, save, report, dissolve
		TapAt(p, 600, 40, 30);
		Field(p, 320, 300, "放課後");
		TapAt(p, 55, 506, 5);
		TapAt(p, 55, 634, 5);
		Tap(p, "開始", 60);
		Shown(p, "放課後");
		Room room = Player.PlatformServer.state.rooms.Single(r => r.group_name == "放課後");
		Assert.True(Eventually(p, () => room.members.Count == 3));
		Right(p, "メンバー一覧表示", 40);
		Assert.True(Shows(p, "れん") && Shows("そら"));
		Back(p);
		Right(p, "カプトークから強制退出", 40);
		TapInRow(p, "ren0002", "退出", 40);
		Assert.True(Eventually(p, () => room.members[ren].status == 3));
		Right(p, "カプトークに招待", 40);
		Tap(p, "招待", 40);
		Assert.InRange(room.members[ren].status, 0, 1);
		Right(p, "履歴保存");
		Tap(p, "履歴をメールで送信", 5);
		Assert.True(p.Has("open url mailto:?subject="));
		Back(p);
		Right(p, "問題のあるユーザーを報告", 40);
		TapInRow(p, "sora0003", "通報");
		Assert.True(p.Has("open url https://support.example/mail/inquiry/?title=CAP&id=sora0003"));
		Right(p, "解散");
		Tap(p, "はい", 40);
		Assert.All(room.members.Values, m => Assert.Equal(4, m.status));

		// the one-to-one chat opens at its newest page; pulling past the top loads the older messages
		Tap(p, "れん", 90);
		Assert.True(Shows(p, "連絡10"));
		Assert.False(Shows("昨日はありがとう"));
		for (int i = 0; i < 6 && !Shows("昨日はありがとう"); i++)
		{
			Input.Drag(320, 300, 320, 700);
			p.Frames(80);
		}
		Assert.True(Shows(p, "昨日はありがとう"), Screen());
		// and is deleted from the list
		Right(p, "削除");
		Tap(p, "はい", 40);
		Room one = Player.PlatformServer.state.rooms.Single(r => r.id_type == 1 && r.members.ContainsKey(aoi) && r.members.ContainsKey(ren));
		Assert.True(Eventually(p, () => one.members[aoi].status == -1));
	}

	[Fact]
	public void APostWithAStampIsLikedCommentedAndItsPrivacySet()
	{
		Player p = Open("aoi");
		User aoi = U("aoi0001");
		Menu(p, "タイムライン", 80);
		Shown(p, "タイムライン一覧");
		TapAt(p, 600, 40);
		Field(p, 320, 256, "新しいデッキ");
		Tap(p, "[weldaren_button_stamp]");
		Tap(p, "[stamp2]");
		Tap(p, "タイムライン公開");
		Tap(p, "カプトモのみ");
		Tap(p, "投稿", 30);
		Assert.True(Shows(p, "タイムラインに投稿しました。"));
		Post mine = Player.PlatformServer.state.posts.Last(x => x.owner == aoi);
		Assert.True(Eventually(p, () => mine.post == "新しいデッキ"));
		Assert.True(Eventually(p, () => mine.stamp_id == 2));
		Assert.True(Eventually(p, () => mine.privacy == 1));
		Tap(p, "OK", 80);

		// like a friend's post, then see who liked it
		Assert.True(Shows(p, "パズル100連鎖"));
		Post sora = Player.PlatformServer.state.posts.Single(x => x.post == "パズル100連鎖");
		GuiControl box = GUI.LastFrameControls.Find(c => c.text == "パズル100連鎖");
		GuiControl like = GUI.LastFrameControls.Find(c => c.kind == "Button" && c.text == "" && c.rect.width < 40 && c.rect.y > box.rect.y);
		TapAt(p, like.rect.center.x, like.rect.center.y, 30);
		Assert.True(Shows(p, "いいね！しました。"));
		Assert.True(Eventually(p, () => sora.likes.Any(l => l.user == aoi)));
		Tap(p, "OK", 80);
		TapInRow(p, "パズル100連鎖", "いいね！ 2件", 40);
		Shown(p, "いいねした人のリスト");
		Assert.True(Shows(p, "あおい") && Shows("れん"));
		Back(p);

		// comment on it, then delete the comment
		TapInRow(p, "パズル100連鎖", "", 40);
		Shown(p, "そら詳細");
		Field(p, 266, 910, "すごい");
		Tap(p, "送信", 60);
		Assert.True(Eventually(p, () => sora.comments.Any(c => c.user == aoi && c.comment == "すごい" && c.alive == 1)));
		Tap(p, "[weldaren_navigation_button_cancel]", 30);
		Assert.True(Shows(p, "コメントを削除しました。"));
		Assert.True(Eventually(p, () => sora.comments.Single(c => c.comment == "すごい").alive == 0));
		Tap(p, "OK", 30);
		Back(p);

		// the own post's privacy
		TapInRow(p, "新しいデッキ", "", 40);
		Tap(p, "タイムライン公開");
		Tap(p, "全公開", 30);
		Assert.True(Eventually(p, () => mine.privacy == 3));
	}

	[Fact]
	public void AGamesCommentPublicityAndTagAreSet()
	{
		Player p = Open("ren");
		UserContent farm = U("ren0002").contents["FARM_DAYS"];
		Menu(p, "[weldaren_left_menu_profile_bg]");
		Tap(p, "プレイ中ゲーム");
		Assert.True(Shows(p, "カードバトル"));
		Tap(p, "ファームデイズ");
		Tap(p, "編集", 5);
		Field(p, 320, 230, "毎朝収穫");
		Tap(p, "完了", 30);
		Assert.True(Shows(p, "ゲームコメントを更新しました。"));
		Assert.Equal("毎朝収穫", farm.comment);
		Tap(p, "OK");
		Tap(p, "オンライン状態公開");
		Tap(p, "全公開", 30);
		Assert.Equal(3, farm.online_privacy);
		Tap(p, "タグ表示");
		Tap(p, "非表示", 30);
		Assert.Equal(0, farm.visible);
		Assert.True(Shows(p, "全公開") && Shows("非表示") && Shows("毎朝収穫"));
	}
}
