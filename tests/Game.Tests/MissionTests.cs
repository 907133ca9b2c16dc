/*
 * Drives the Mission scene through the player. Each test logs in, sends the page's MISSION_START
 * message built from defaults plus overrides, and waits for the scene and its start sound. One
 * theory taps through the exploration loop, then checks the enemy's animation and texture at each
 * step, the counters with their digits and gauges, and the event its EVT pair names. The other
 * opens the find screen with FLG 1 and checks the confirm window's text for each choice. Both end
 * with BackTo, which waits for the Game scene and for the page URL loading with status 200.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;
using Xunit;

// The Mission scene, entered from the page after login.
public class MissionTests
{
	static string Top
	{
		get { return Player.GameServer.Url + "Tops/index"; }
	}

	// The page's MISSION_START, every value a JSON string; kv pairs replace the defaults.
	static string Start(params string[] kv)
	{
		Dictionary<string, string> d = new Dictionary<string, string>
		{
			{ "cmd", "MISSION_START" }, { "APPLI_VER", "1.0.0" }, { "URI", Top }, { "SHP", Player.GameServer.Url + "Shops/index" },
			{ "BGM", "1" }, { "FLG", "0" }, { "CT1", "1" }, { "MIT", "Forest path" }, { "PRG", "0" }, { "OWN", "30" }, { "MAX", "30" },
			{ "NXP", "50" }, { "MXP", "100" }, { "LVL", "3" }, { "KEY", "2" }, { "PRGCSV", "10,20,30" }, { "MSPCSV", "5,5,5" },
			{ "EXPCSV", "10,10,10" }, { "EVT", "3,5" }, { "ZAKCSV", "1,2,1" }, { "EFFCSV", "1,2,3" }, { "MNYCSV", "10,20,30" },
			{ "KEYMS1", "You found a key." }, { "KEYMS2", "How many?" }, { "KEYMS3", "Choose." }, { "SELMS1", "Free" }, { "SELMS2", "Shop" },
			{ "IT1", "Hammer" }, { "IT2", "Bomb" }, { "ITN2", "2" }, { "KSL", "1" },
		};
		// The two arrays are parallel: each bundle name becomes the value of the "mc_" key at the
		// same index, so "mc_enemy1" gets "enemy01.png".
		string[] bundles = { "back01", "chara01", "chara02", "enemy01", "enemy02", "crush01", "crush02", "key01", "item01" };
		string[] keys = { "back1", "chara1", "chara2", "enemy1", "enemy2", "crush1", "crush2", "key", "item" };
		for (int i = 0; i < keys.Length; i++)
		{
			d["mc_" + keys[i]] = bundles[i] + ".png";
		}
		// kv is read in pairs, a key at an even index and its value after it, so it needs an even
		// count. A later pair overwrites a default or an earlier pair.
		for (int i = 0; i < kv.Length; i += 2)
		{
			d[kv[i]] = kv[i + 1];
		}
		// The result is a flat JSON object of strings, sent by Enter after "js ".
		return JsonSerializer.Serialize(d);
	}

	// Logs in; the page sends MISSION_START; the scene loads its textures and shows the start prompt.
	static Player Enter(params string[] kv)
	{
		Player p = Run.New();
		p.Start("Title");
		TitleTests.Login(p, "aoi", "aoi-pass");
		Assert.True(p.Until("scene Game loaded", 3000));
		p.Frames(30);
		Assert.True(p.Line("js " + Start(kv)));
		Assert.True(p.Until("scene MISSION loaded", 120));
		// Waiting for se_0016 stands for the start prompt being up, and the absent LOADING_OBJ for
		// the textures being loaded.
		Assert.True(p.Until("sound play se_0016", 60));
		Assert.Null(GameObject.Find("LOADING_OBJ"));
		return p;
	}

	/// <summary>
	/// "1,2,1" gives [1, 2, 1]. Any part that is not an integer makes int.Parse throw.
	/// </summary>
	static int[] Csv(string s)
	{
		return s.Split(',').Select(int.Parse).ToArray();
	}

	static SsPart Part(string obj, string part)
	{
		return GameObject.Find(obj).GetComponent<SsSprite>().GetPart(part);
	}

	static void BackTo(Player p, string url)
	{
		Assert.True(p.Until("scene Game loaded", 120));
		Assert.True(p.Until("webview load " + url + " 200", 120));
	}

	[Theory]
	[InlineData("3,5")]	// key found: the find screen
	[InlineData("2,1")]	// speech bubble, then a tap goes back
	[InlineData("1,6")]	// item get, then a tap goes back
	public void TheLoopRunsItsStepsToTheEvent(string evt)
	{
		Player p = Enter("EVT", evt);
		MISSION_gameMain g = (MISSION_gameMain)CBaseScene.gameMain;
		Assert.True(p.Has("anim play MIS_UI_BTN_ssa on MIS_UI_BTN_ssa"));
		p.Frames(30);
		Assert.False(p.Has("MIS_BG_move_ssa"));
		// The first EVT number is the step count: "3,5" gives 3 steps, then event 5.
		int steps = Csv(evt)[0];
		int[] zak = Csv("1,2,1");

		// Each step: the attack, the enemy's damage and re-entry with the texture of its ZAKCSV id.
		List<string> seen = new List<string>();
		p.Tap(320, 480);
		string last = null;
		// The loop is bounded at 40 frames per step and stops once the last step's damage
		// animation has played on Enemy.
		for (int i = 0; i < 40 * steps && !p.Has("MIS_ENE_DAMAGE" + steps + "_ssa on Enemy"); i++)
		{
			p.Frames(1);
			MISSION_EnemyObject e = MISSION_gameMain.sceneMain.Enemy;
			Texture t = e.ssSprite.GetPart("CHR1").GetMaterial().GetTexture("_MainTex");
			// A label is the animation name plus 1 or 2 for the enemy texture on CHR1, or 0 for
			// neither. Repeats are skipped, so seen records each change once.
			string now = e.ssSprite.Animation.name + " " + (t == g.getChengeTex("mc_enemy1") ? 1 : t == g.getChengeTex("mc_enemy2") ? 2 : 0);
			if (now != last)
			{
				seen.Add(now);
			}
			last = now;
		}
		// With 3 steps and ZAKCSV 1,2,1 this gives DAMAGE1 1, IN 2, DAMAGE2 2, IN 1, DAMAGE3 1.
		// The last step has no re-entry.
		List<string> want = new List<string>();
		for (int s = 0; s < steps; s++)
		{
			want.Add("MIS_ENE_DAMAGE" + (s + 1) + "_ssa " + zak[s]);
			if (s + 1 < steps)
			{
				want.Add("MIS_ENE_IN_ssa " + zak[s + 1]);
			}
		}
		Assert.Equal(want, seen);
		// The sound follows the step count: 1 gives se_0027, 2 gives se_0032, 3 gives se_0031.
		Assert.True(p.Until("sound play se_00" + (new[] { 27, 32, 31 })[steps - 1], 10));

		// Counters: progress, action and experience move by the steps' values; digits and gauges follow.
		p.Frames(20);
		int sum(string csv) => Csv(csv).Take(steps).Sum();
		MISSION_ui sinkou = GameObject.Find("sinkou").GetComponent<MISSION_ui>();
		MISSION_ui koudou = GameObject.Find("koudou").GetComponent<MISSION_ui>();
		MISSION_ui keiken = GameObject.Find("keiken").GetComponent<MISSION_ui>();
		// With 2 steps, progress is 10+20=30, action is 30-10=20, and experience left is 50-20=30.
		Assert.Equal(sum("10,20,30"), sinkou.num);
		Assert.Equal(30 - 5 * steps, koudou.num);
		Assert.Equal(50 - 10 * steps, keiken.num);
		// Each digit shifts its image 27 per value, so progress 30 puts the tens digit at 81 and
		// the ones at 0.
		Assert.Equal(27 * (sinkou.num / 10 % 10), Part("MIS_sinkou_ssa", "7SEG_01")._imgOfsX);
		Assert.Equal(27 * (sinkou.num % 10), Part("MIS_sinkou_ssa", "7SEG_02")._imgOfsX);
		Assert.Equal(27 * 3, Part("MIS_koudou_ssa", "7SEG_07")._imgOfsX);
		Assert.Equal(27 * 3, Part("MIS_level_ssa", "7SEG_09")._imgOfsX);
		Assert.Equal(sinkou.num / 100f, sinkou.g.transform.localScale.x, 3);
		Assert.Equal((100 - keiken.num) / 100f, keiken.g.transform.localScale.x, 3);
		int money = Csv("10,20,30")[steps - 1];
		// Money is the MNYCSV value of the last step, at 23 per digit plus 24. With 3 steps, 30
		// gives NUM01 93 and NUM02 24.
		Assert.Equal(23 * (money / 10 % 10) + 24, Part("MIS_STAmoney_ssa", "NUM01")._imgOfsX);
		Assert.Equal(23 * (money % 10) + 24, Part("MIS_STAmoney_ssa", "NUM02")._imgOfsX);

		// The second EVT number picks the event that follows the loop.
		switch (Csv(evt)[1])
		{
		case 5:
			Assert.True(p.Until("anim play MIS_Chr_P1_keyget2_ssa on Player", 30));
			Assert.True(p.Until("sound play se_0019", 10));
			Assert.True(p.Until("anim play MIS_KeyEV_Item2_ssa on KeyEV_Item", 60));
			Assert.Null(GameObject.Find("Player"));
			// The free item and the window's yes.
			p.Frames(20);
			p.Tap(323, 638);
			p.Frames(20);
			p.Tap(441, 744);
			BackTo(p, Top + "/1/0");
			break;
		case 1:
			Assert.True(p.Until("anim play MIS_TALK_huki1_ssa on TALK", 30));
			Assert.True(p.Until("sound play se_0063", 1));
			p.Frames(10);
			p.Tap(320, 480);
			BackTo(p, Top);
			break;
		case 6:
			Assert.True(p.Until("anim play MIS_Chr_P1_itemget_ssa on Player", 30));
			Assert.True(p.Until("anim play MIS_ItemGET_ssa on Enemy", 40));
			Assert.True(p.Until("sound play se_0051", 10));
			p.Tap(320, 480);
			BackTo(p, Top);
			break;
		}
	}

	// FLG 1 opens the find screen at once; each choice leaves through the URL the screen builds.
	[Theory]
	[InlineData("free", "/1/0")]
	[InlineData("paid", "/2/2")]
	[InlineData("shop", null)]
	public void TheFindScreenLeavesWithTheChosenItem(string choice, string suffix)
	{
		// With FLG 1 the find screen must open without the player's walk-in and without the start
		// button. KEY 3 shows the three-key item animation.
		Player p = Enter("FLG", "1", "KEY", "3");
		Assert.True(p.Until("anim play MIS_KeyEV_Item3_ssa on KeyEV_Item", 10));
		Assert.False(p.Has("MIS_Chr_P1_IN_ssa"));
		Assert.Null(GameObject.Find("MIS_UI_BTN_ssa"));
		p.Frames(20);
		string Window() => GameObject.Find("WndText_Main").GetComponent<CTextObject>().txt.GetComponent<TextMesh>().text;
		if (choice == "free")
		{
			// The confirm window's "no" goes back to the two items.
			p.Tap(323, 638);
			p.Frames(20);
			Assert.Equal("Hammerでタルを破壊します。\nよろしいですか？", Window());
			p.Tap(219, 744);
			Assert.True(p.Until("sound play se_0003", 2));
			p.Frames(5);
			// After "no", the only controls left are the two item buttons, at y 578 and 740.
			Assert.Equal(new[] { 578f, 740f }, GUI.LastFrameControls.Select(c => c.rect.y));
			p.Tap(323, 638);
		}
		else
		{
			// The paid item: counts up to the items held (ITN2 2) and the keys (3) can be chosen.
			p.Tap(323, 800);
			p.Frames(5);
			Assert.True(p.Has("anim play MIS_KeyEV_NumBTN3_dark_ssa"));
			Assert.False(p.Has("MIS_KeyEV_NumBTN2_dark_ssa"));
			Assert.Equal(4, GUI.LastFrameControls.Count);
			// The paid case taps (325, 740); the shop case taps (540, 810).
			p.Tap(choice == "paid" ? 325 : 540, choice == "paid" ? 740 : 810);
		}
		p.Frames(20);
		Assert.Equal(choice == "free" ? "Hammerでタルを破壊します。\nよろしいですか？" : choice == "paid" ? "Bomb2個を使用して\nタルを破壊します。よろしいですか？" : "ショップに移動します。よろしいですか？", Window());
		p.Tap(441, 744);
		// The shop choice leaves for the SHP URL, and each item choice leaves for Top plus its
		// suffix.
		BackTo(p, suffix == null ? Player.GameServer.Url + "Shops/index" : Top + suffix);
	}
}
