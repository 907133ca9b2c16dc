using System.IO;
using System.Linq;
using PlatformServer;
using UnityEngine;
using Xunit;

// The platform SDK's screens, opened from the game over its page and driven through the player as a user would.
public class SdkScreenTests
{
	// Logged in through the title, the SDK opened at its home.
	static Player Open(string id)
	{
		Player p = TitleTests.InGame(id, id + "-pass");
		Assert.True(p.Line("js {\"cmd\":\"OPEN_WELDAREN\"}"));
		Assert.True(p.Until("Weldaren MENU Open"));
		p.Frames(20);
		return p;
	}

	static void Tap(Player p, string text, int frames = 20)
	{
		Assert.True(p.Tap(text), "no control " + text);
		p.Frames(frames);
	}

	// A row of the left menu.
	static void Menu(Player p, string row)
	{
		p.Tap(40, 40);
		p.Frames(15);
		Tap(p, row);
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

	static State Server
	{
		get { return Player.PlatformServer.state; }
	}

	static void Dump(string name)
	{
		File.AppendAllText("/tmp/h8/dump-" + name + ".txt", "----\n" + string.Join("\n", GUI.LastFrameControls.Where(c => c.kind != "Texture")) + "\n");
	}

	[Fact]
	public void Explore()
	{
		Player p = Open("aoi");
		Menu(p, "カプトモ");
		Dump("x");
		p.Tap(300, 130); p.Frames(2); p.Type("そ"); p.Frames(5);
		Dump("x");
		Tap(p, "そら", 40);
		Tap(p, "編集", 5);
		Dump("x");
		p.Tap(300, 300); p.Type("ソラちゃん");
		p.Tap(300, 500); p.Type("同じクラス");
		Tap(p, "完了", 30);
		Dump("x");
		p.Tap(40, 40); p.Frames(20);
		Scroll(p, 500);
		Tap(p, "プレイ中ゲーム", 40);
		Dump("x");
		p.Tap(40, 40); p.Frames(20);
		Tap(p, "自由タグ関連付け", 30);
		Dump("x");
		p.Tap(60, 300); p.Frames(30);
		Dump("x");
		p.Tap(40, 40); p.Frames(20);
		Tap(p, "カプトモ属性設定", 30);
		Dump("x");
		Tap(p, "非表示", 40);
		Dump("x");
	}
}
