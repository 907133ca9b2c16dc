/*
 * Drives the game from the title through terms, login and the Game scene the way a user would,
 * with screen taps, typed text and page commands. It waits on the player's log lines and checks
 * the controls drawn in the last GUI frame. Login and InGame are shared with other test classes,
 * and each test starts its own player.
 */
using UnityEngine;
using Xunit;

// Title, terms, login and the Game scene's web view, driven through the player as a user would.
public class TitleTests
{
	// From the title to the login form: the terms are shown only until agreed.
	static void ToLoginForm(Player p, bool expectTerms)
	{
		// Waits up to 900 frames for the title's main music, which is taken as the point where the
		// title accepts the login tap.
		Assert.True(p.Line("until \"BGM:MAIN\" 900"));
		Assert.True(p.Line("tap \"[login_button2x]\""));
		// Three frames let the GUI draw the next screen before its controls are inspected.
		p.Frames(3);
		Assert.Equal(expectTerms, GUI.LastFrameControls.Exists(c => c.text == "[agree_button]"));
		if (expectTerms)
		{
			Assert.True(p.Line("tap \"[agree_button]\""));
			p.Frames(3);
		}
		Assert.Contains(GUI.LastFrameControls, c => c.text == "[login_button2]");
	}

	public static void Login(Player p, string id, string pw, bool expectTerms = true)
	{
		ToLoginForm(p, expectTerms);
		// The taps at fixed points focus the id field and then the password field before each is
		// typed, so they depend on the form's layout.
		Assert.True(p.Script(new[] { "tap 360 180", "type \"" + id + "\"", "tap 360 260", "type \"" + pw + "\"", "tap \"[login_button2]\"" }));
	}

	[Fact]
	public void TermsAreShownUntilAgreed()
	{
		Player p = Run.New();
		p.Start("Title");
		ToLoginForm(p, true);
		// A second player on the same data folder starts the game again, and the agreement kept
		// from the first run is expected to hide the terms.
		Player again = new Player(Engine.DataFolder) { Echo = false };
		again.Start("Title");
		ToLoginForm(again, false);
	}

	[Fact]
	public void LoginOpensTheGamePageAndAWrongPasswordStaysOnTheForm()
	{
		Player p = Run.New();
		p.Start("Title");
		Login(p, "aoi", "wrong");
		Assert.True(p.Until("WELDAREN login"));
		// After the refused login, the progress overlay must close and no game-server login may be
		// logged. The form's button must still be shown.
		Assert.True(p.Until("progress hide WAIT_NOW", 600));
		p.Frames(2);
		Assert.False(p.Has("server login"));
		Assert.Contains(GUI.LastFrameControls, c => c.text == "[login_button2]");

		// Only the password is typed again; the id from the first attempt is expected to still be
		// in its field.
		Assert.True(p.Script(new[] { "tap 360 260", "type \"aoi-pass\"", "tap \"[login_button2]\"" }));
		Assert.True(p.Until("/api/login/osid:aoi0001/key:", 3000));
		Assert.True(p.Until("scene Game loaded", 3000));
		Assert.True(p.Until("webview load " + Player.GameServer.Url + "Tops/index/hash:", 300));
	}

	[Fact]
	public void AnUnreachableGameServerOpensTheDialogAndOkStartsTheTitleOver()
	{
		Player p = Run.New();
		p.Start("Title");
		// The login path points at a free local port, so the game-server login cannot connect and
		// the dialog is expected instead of the Game scene.
		UserConfig.loginPath = "http://127.0.0.1:" + Player.FreePort() + "/";
		Login(p, "aoi", "aoi-pass");
		Assert.True(p.Until("dialog \"メンテナンス\"", 3000));
		Assert.True(p.Line("dialog ok"));
		Assert.True(p.Until("BGM:MAIN", 900));
	}

	// Logged in, on the Game scene with its page shown.
	public static Player InGame(string id = "aoi", string pw = "aoi-pass")
	{
		Player p = Run.New();
		p.Start("Title");
		Login(p, id, pw);
		Assert.True(p.Until("scene Game loaded", 3000));
		Assert.True(p.Until("Start - finished", 300));
		return p;
	}

	[Fact]
	public void PageCommandsReachSoundBrowserAndScenes()
	{
		Player p = InGame();
		Assert.True(p.Script(new[] {
			"js {\"cmd\":\"BGM_ON\",\"bgm\":\"MAIN\"}",
			"js {\"cmd\":\"SE_ON\",\"se\":\"CANCEL\"}",
			"js {\"cmd\":\"OPEN_BROWSER\",\"url\":\"http://127.0.0.1/help?x=1&id=xxxx\"}",
			"js {\"cmd\":\"NOW_URL\",\"url\":\"http://127.0.0.1/Tops/other\"}",
		}));
		Assert.True(p.Has("sound play mm_0002 loop"));
		Assert.True(p.Has("sound play se_0003"));
		// The id value sent in the URL comes back replaced by the user's unique id, aoi0001, while
		// the other query parts stay as sent.
		Assert.True(p.Has("browser http://127.0.0.1/help?x=1&id=aoi0001"));
		Assert.Equal("http://127.0.0.1/Tops/other", GameObject.Find("Singleton").GetComponentInChildren<MainWebView>().PageUrl);


		Assert.True(p.Line("js {\"cmd\":\"ERROR_TO_TITLE\"}"));
		Assert.True(p.Until("scene Title loaded", 300));
	}

	[Fact]
	public void TheSdkOpensOverThePageAndClosingBringsThePageBack()
	{
		Player p = InGame();
		Assert.True(p.Line("js {\"cmd\":\"OPEN_WELDAREN\"}"));
		Assert.True(p.Until("Weldaren MENU Open"));
		p.Frames(10);
		Assert.Contains(GUI.LastFrameControls, c => c.text == "ホーム");
		// The corner tap, the ゲームに戻る item and the はい confirmation close the SDK menu, after which
		// the page view must be visible again.
		Assert.True(p.Line("tap 40 40"));
		p.Frames(30);
		Assert.True(p.Line("tap \"ゲームに戻る\""));
		p.Frames(30);
		Assert.True(p.Line("tap \"はい\""));
		Assert.True(p.Until("Weldaren MENU Close", 120));
		Assert.True(p.Until("webview visible True"));
	}
}
