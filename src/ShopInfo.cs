/*
 * Loads the shop's item list from the server, registers any new items with the in-app store, and
 * sends a rating request. InitInApp and BuyCoroutine are coroutines: each starts a Connect post,
 * waits while the shared connectContainer is active, and stops on any error. The callbacks passed
 * to Post either capture the response or extend the URL. Because both coroutines share
 * connectContainer, overlapping runs replace each other's container. Buy and active use the
 * ShopObject found by InitInApp.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using UnityEngine;

public static class ShopInfo
{
	/// <summary>
	/// Shape of the shop JSON; item_code and price are parallel lists matched by index.
	/// </summary>
	private class ShopCode
	{
		public List<string> item_code;

		public List<string> price;

		public string status;

		public string callback_url;
	}

	private static ShopObject shopObject = null;

	private static Connect connectControl;

	private static string shopCodeJson;

	public static string shopRating;

	public static ConnectContainer connectContainer;

	public static IEnumerator InitInApp(string session)
	{
		ShopCode sc = null;
		List <ShopObject.ShopItem> list;
		ShopObject.ShopItem shopItem;
		string userName;
		int newItemCount = 0;
		// The shop's item codes come from the server first; the store and Connect sit on the Singleton.
		GameObject singleton = GameObject.Find("Singleton");
		connectControl = singleton.GetComponentInChildren<Connect>();
		shopObject = singleton.GetComponentInChildren<ShopObject>();
		connectContainer = connectControl.Post(Connect.ApiType.ShopItem, Connect.ResultType.JSON, true, false, GetShopCode, null);
		while (connectContainer.isActive)
		{
			yield return null;
		}
		if (connectContainer.errorType != Connect.ErrorTypeID.None)
		{
			yield break;
		}
		sc = JsonMapper.ToObject<ShopCode>(shopCodeJson);
		// Counts item codes that the ShopObject does not yet know, meaning GetShopItem returns
		// below 0. Nothing is registered unless the platform type is 0 and at least one code is
		// new.
		foreach (var item in from v in sc.item_code.Select((string v, int i) => new { v, i })
			where shopObject.GetShopItem<int>(v.v) < 0
			select v)
		{
			newItemCount++;
		}
		if (Platform.PlatformType != 0 || newItemCount == 0)
		{
			yield break;
		}
		list = new List<ShopObject.ShopItem>();
		foreach (var newItem in from v in sc.item_code.Select((string v, int i) => new { v, i })
			where shopObject.GetShopItem<int>(v.v) < 0
			select v)
		{
			shopItem = new ShopObject.ShopItem();
			shopItem.product_id = newItem.v;
			// The price at the same index is parsed with int.Parse, so the price list must be at
			// least as long as the code list and hold integers. For example, with codes a and b,
			// prices 100 and 200, and a already known, only b is added, at 200.
			shopItem.price = int.Parse(sc.price[newItem.i]);
			shopItem.localized_price = shopItem.price.ToString();
			shopItem.product_num = 0;
			list.Add(shopItem);
		}
		if (shopObject.SetItemInfo(list))
		{
			Platform.PlatformUtil.StoreRequest(sc.item_code);
			// The subscription session is the nickname, a colon, then the given session.
			string subscribeSession = UserConfig.Nickname + ":" + session;
			shopObject.Subscribe(sc.callback_url, subscribeSession);
			userName = UserConfig.Nickname;
			shopObject.Login(userName);
		}
	}

	private static void GetShopCode(ConnectStatus stat, ref ConnectContainer container)
	{
		switch (stat)
		{
		case ConnectStatus.INIT:
			break;
		case ConnectStatus.VALIDATE:
			break;
		case ConnectStatus.FINISH:
			// Only FINISH stores the response; InitInApp parses it once the wait ends.
			shopCodeJson = container.responseString;
			break;
		case ConnectStatus.ERROR:
			break;
		}
	}

	/// <summary>
	/// shopRating must be set before this starts, because SetShopRating appends it to the URL at
	/// INIT.
	/// </summary>
	public static IEnumerator BuyCoroutine()
	{
		UserConfig.Log("rating:" + shopRating);
		connectControl = GameObject.Find("Singleton").GetComponentInChildren<Connect>();
		connectContainer = connectControl.Post(Connect.ApiType.ShopRating, Connect.ResultType.JSON, true, false, SetShopRating, null);
		while (connectContainer.isActive)
		{
			yield return null;
		}
		UserConfig.Log("Connect End");
		if (connectContainer.errorType != Connect.ErrorTypeID.None)
		{
			yield break;
		}
		yield return 0;
	}

	/// <summary>
	/// Requires InitInApp to have found shopObject first.
	/// </summary>
	public static void Buy(string item_code, string session)
	{
		UserConfig.Log("Shop start");
		shopObject.Buy(item_code, session);
		UserConfig.Log("Shop end");
	}

	private static void SetShopRating(ConnectStatus stat, ref ConnectContainer container)
	{
		switch (stat)
		{
		case ConnectStatus.INIT:
			container.url += "rating:" + shopRating + "/";
			break;
		case ConnectStatus.VALIDATE:
			break;
		case ConnectStatus.FINISH:
			break;
		case ConnectStatus.ERROR:
			break;
		}
	}

	public static int active
	{
		get
		{
			if (shopObject == null)
			{
				return 0;
			}
			return shopObject.GetActive();
		}
		set
		{
			if (!(shopObject == null))
			{
				shopObject.SetActive(value);
			}
		}
	}
}
