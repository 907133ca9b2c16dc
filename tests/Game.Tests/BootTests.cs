using UnityEngine;
using Xunit;

public class BootTests
{
	[Fact]
	public void InitPlatformStopsAtTheGenuineCheckAndTitleMakesOneSingleton()
	{
		Player p = Run.New();
		p.Start("InitPlatform");
		p.Frames(5);
		Assert.True(p.Ended);
		Assert.True(p.Has("partytrack start"));
		Assert.True(p.Has("no genuine"));
		Assert.False(p.Has("scene Title loaded"));

		// Runs start behind the check, at Title: LoadObject makes the Singleton, which survives a load.
		p = Run.New();
		p.Start("Title");
		p.Frames(1);
		Engine.DoLoad("Title", false);
		p.Frames(1);
		Assert.Single(Engine.SceneObjects().FindAll(go => go.name == "Singleton"));
		Assert.Equal("終了確認", Platform.PlatformUtil.quitDlgTitle);
		Assert.Equal("いいえ", Platform.PlatformUtil.quitDlgNo);
	}
}
