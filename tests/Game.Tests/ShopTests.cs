/*
 * Drives a logged-in player through the shop page and the Connect API and checks the results
 * through the player's log lines and the game server's data. Both tests start from
 * TitleTests.InGame. The shop test forces a sale before buying through a page command. The Connect
 * test posts heartbeats first with a replaced access hash and then with the server in maintenance.
 */
using UnityEngine;
using Xunit;

// The shop page and the server API (Connect).
public class ShopTests
{
	[Fact]
	public void ABuyOnTheShopPagePostsTheRatingAndASaleReloadsThePage()
	{
		Player p = TitleTests.InGame();
		Assert.True(p.Line("js {\"cmd\":\"NOW_URL\",\"url\":\"" + Player.GameServer.Url + "Shops/index\"}"));
		Assert.True(p.Until("store items 2", 300));
		Assert.True(p.Until("store login aoi"));
		p.Frames(30);
		// Sell is called before the buy command so that the store reports the item as sold. The
		// later waits then expect the payment, the page reload and the end of the Connect call.
		ShopObject.Sell();
		Assert.True(p.Line("js {\"cmd\":\"BUY_ITEM\",\"itemid\":\"2\",\"itemcode\":\"item.potion1\",\"rating\":\"4\"}"));
		Assert.True(p.Until("store buy item.potion1 sold"));
		Assert.True(p.Until("partytrack payment item.potion1 x1 100 JPY", 60));
		Assert.True(p.Until("webview reload"));
		Assert.True(p.Until("Connect End"));
		// Ratings is read under the lock on the server data, the same object the maintenance test
		// locks when changing it.
		lock (Player.GameServer.Data)
		{
			Assert.Contains(Player.GameServer.Data.Ratings, r => r.Value == "4" && r.Osid == "aoi0001");
		}
	}

	static ConnectContainer Post(Player p)
	{
		ConnectContainer con = GameObject.Find("Singleton").GetComponentInChildren<Connect>().Post(Connect.ApiType.Heartbeat, Connect.ResultType.JSON, false, false);
		// Frames run until the request stops being active or the maintenance scene loads, for at
		// most 300 frames. The container is returned either way, so callers check its state
		// themselves.
		for (int i = 0; i < 300 && con.isActive && !p.Has("scene Maintenance loaded"); i++)
		{
			p.Frames(1);
		}
		return con;
	}

	[Fact]
	public void AnHtmlReplyIsASessionTimeOutAndMainteLoadsTheMaintenanceScene()
	{
		Player p = TitleTests.InGame();
		string hash = UserConfig.AccessHash;
		UserConfig.SetAccessHash("hash:0000");
		ConnectContainer con = Post(p);
		Assert.Equal(Connect.ErrorTypeID.SessionTimeOut, con.errorType);

		// The real hash is restored so that the maintenance post goes out with it.
		UserConfig.SetAccessHash(hash);
		lock (Player.GameServer.Data)
		{
			Player.GameServer.Data.Maintenance = true;
		}
		try
		{
			Post(p);
			Assert.True(p.Until("scene Maintenance loaded", 120));
			Assert.Equal(Player.GameServer.Url + "Maintes/index", UserConfig.maintenanceUrl);
		}
		finally
		{
			lock (Player.GameServer.Data)
			{
				Player.GameServer.Data.Maintenance = false;
			}
			// The client flag is cleared together with the server flag, so a set value does not
			// carry over to other tests.
			UserConfig.maintenanceMode = false;
		}
	}
}
