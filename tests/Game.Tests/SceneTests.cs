using System.Collections.Generic;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The Team and Opening scenes and asset-bundle textures, entered from the page after login.
public class SceneTests
{
	static string Back
	{
		get { return Player.GameServer.Url + "Tops/index"; }
	}

	// Logs in, then the page sends the scene command with the app version and the URL to go back to.
	static Player Enter(string cmd, string scene)
	{
		Player p = TitleTests.InGame();
		Assert.True(p.Line("js {\"cmd\":\"" + cmd + "\",\"APPLI_VER\":\"1.0.0\",\"URI\":\"" + Back + "\"}"));
		Assert.True(p.Until("scene " + scene + " loaded", 120));
		Settle(p);
		return p;
	}

	// The scene change ends (its lock is one for the whole process).
	static void Settle(Player p)
	{
		for (int i = 0; i < 60 && GameObject.Find("loadTransition") != null; i++)
		{
			p.Frames(1);
		}
		Assert.Null(GameObject.Find("loadTransition"));
	}

	// The frame of the first trace line with the text.
	static int FrameOf(Player p, string text)
	{
		string line = p.Trace.Find(l => l.Contains(text));
		Assert.NotNull(line);
		return int.Parse(Regex.Match(line, "^\\[(\\d+)\\]").Groups[1].Value);
	}

	static void TapGoesBack(Player p)
	{
		p.Tap(320, 480);
		Assert.True(p.Until("scene Game loaded", 120));
		Assert.True(p.Until("webview load " + Back + " 200", 120));
		Settle(p);
	}

	[Fact]
	public void TeamInPlaysWithItsSeATapSkipsToTheLoopAndAnotherGoesBack()
	{
		Player p = Enter("TEAMIN", "TEAMIN");
		// The scene comes over the Game scene, whose camera is turned off.
		Assert.True(p.Has("scene TEAMIN loaded additive"));
		Assert.False(GameObject.Find("Main Camera").GetComponent<Camera>().enabled);
		Assert.True(p.Until("anim play TEAM_kessei_ssa on teamSprite", 30));
		Assert.True(p.Has("sound play se_0022"));
		p.Frames(10);
		p.Tap(320, 480);
		Assert.True(p.Until("anim play TEAM_kessei_loop_ssa on teamSprite", 3));
		Assert.InRange(FrameOf(p, "TEAM_kessei_loop_ssa") - FrameOf(p, "TEAM_kessei_ssa"), 1, 89);
		Assert.True(p.Has("sound stop se_0022"));
		TapGoesBack(p);
	}

	[Fact]
	public void TeamOutPlaysTheDisbandAnimationThenItsLoop()
	{
		Player p = Enter("TEAMOUT", "TEAMOUT");
		Assert.True(p.Until("anim play TEAM_kaisan_ssa on teamSprite", 30));
		Assert.True(p.Has("sound play se_0060"));
		Assert.True(p.Until("anim play TEAM_kaisan_loop_ssa on teamSprite", 100));
		Assert.Equal(90, FrameOf(p, "TEAM_kaisan_loop_ssa") - FrameOf(p, "TEAM_kaisan_ssa") - 1);
		TapGoesBack(p);
	}

	[Fact]
	public void OpeningPlaysItsChainWithBgmAndATapInTheLoopGoesBack()
	{
		Player p = Enter("OPENING_START", "OPENING");
		Assert.True(p.Until("anim play OP_04_loop_ssa on opBase", 1000));
		string[] chain = { "OP_06_ssa on opPanel", "OP_01_ssa on opBase", "OP_01_BG_ssa on opBg", "OP_02_ssa on opBase", "OP_03_ssa on opBase",
			"OP_03_BG_ssa on sprite_opBgEff", "OP_03_BG2_ssa on sprite_opBgSky", "OP_05_ssa on opBaseOver", "OP_04_ssa on opBase", "OP_04_loop_ssa on opBase" };
		for (int i = 1; i < chain.Length; i++)
		{
			Assert.True(FrameOf(p, "anim play " + chain[i - 1]) <= FrameOf(p, "anim play " + chain[i]), chain[i]);
		}
		Assert.Equal(FrameOf(p, "anim play OP_01_ssa"), FrameOf(p, "sound play mm_0001"));
		// OP_05 starts 11.33 s into OP_03 (the timer), OP_04 when OP_05 ends.
		Assert.InRange(FrameOf(p, "OP_05_ssa") - FrameOf(p, "OP_03_ssa"), 340, 342);
		Assert.Equal(91, FrameOf(p, "OP_04_ssa") - FrameOf(p, "OP_05_ssa"));
		int before = p.Trace.Count;
		TapGoesBack(p);
		Assert.Contains(p.Trace.GetRange(before, p.Trace.Count - before), l => l.Contains("sound play se_0002"));
	}

	// A tap during OP_03 skips to the loop, and the timed OP_05 does not play over it.
	[Fact]
	public void ATapBeforeTheTimedPartOfTheOpeningSkipsToTheLoopForGood()
	{
		Player p = Enter("OPENING_START", "OPENING");
		Assert.True(p.Until("anim play OP_03_ssa on opBase", 1000));
		p.Frames(30);
		p.Tap(320, 480);
		Assert.True(p.Until("anim play OP_04_loop_ssa on opBase", 30));
		p.Frames(400);
		Assert.False(p.Has("OP_05_ssa"));
	}

	[Fact]
	public void AQueuedBundleTextureReachesTheSceneAndAMissingOneComesBackAsErrorAfterTheRetries()
	{
		Player p = Enter("TEAMIN", "TEAMIN");
		p.Frames(5);
		TEAM_gameMain team = Object.FindObjectOfType<TEAM_gameMain>();
		// The texture slots and the page's names for them, as a scene that swaps textures sets them.
		typeof(CGameMain).GetField("texKeyName", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new[] { "BG", "CHARA" });
		CJsonParam.json = new Dictionary<string, object> { { "BG", "back01.png" }, { "CHARA", "nobody01.png" } };
		MethodInfo regist = typeof(CGameMain).GetMethod("RegistPicture", BindingFlags.NonPublic | BindingFlags.Instance);
		regist.Invoke(team, new object[] { 0, "back01.png" });
		regist.Invoke(team, new object[] { 1, "nobody01.png" });
		AssetBundleControl bundles = GameObject.Find("Singleton").GetComponentInChildren<AssetBundleControl>();
		for (int i = 0; i < 60 && !bundles.textureDownloadAllDone; i++)
		{
			p.Frames(1);
		}
		Assert.True(bundles.textureDownloadAllDone);
		Assert.Equal(32, team.getChengeTex("BG").width);
		Assert.Null(team.getChengeTex("CHARA"));
		Assert.Single(p.Trace.FindAll(l => l.Contains("res/assetbundle/a/back01.unity3d") && l.EndsWith(" 200")));
		Assert.Equal(AssetBundleContainer.RETRY_COUNT, p.Trace.FindAll(l => l.Contains("res/assetbundle/a/nobody01.unity3d") && l.EndsWith(" 404")).Count);
		Assert.True(p.Has("error: texture assetbundle"));
	}
}
