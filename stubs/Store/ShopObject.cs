// Stand-in for the phone's store billing plug-in (not rebuilt): it knows the items it was given and answers unpaid:
// a purchase ends cancelled (active -1) unless a test's own call to Sell makes the next one sell.
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class ShopObject : MonoBehaviour
{
	public class ShopItem
	{
		public string product_id;
		public string name;
		public int price;
		public string localized_price;
		public int product_num;
		public int num;
	}

	public static string jsonShopList = "[]";
	public static int selectShopListNo;
	static bool sellNext;
	readonly List<ShopItem> items = new List<ShopItem>();
	int active;

	// Only a test's own call: the next purchase sells.
	public static void Sell()
	{
		sellNext = true;
	}

	// The item's index, -1 when the store doesn't know it.
	public T GetShopItem<T>(string productId)
	{
		return (T)Convert.ChangeType(items.FindIndex(i => i.product_id == productId), typeof(T));
	}

	public bool SetItemInfo(List<ShopItem> list)
	{
		items.AddRange(list);
		jsonShopList = JsonMapper.ToJson(items);
		Engine.Trace("store items " + items.Count);
		return list.Count > 0;
	}

	public void Subscribe(string callbackUrl, string session)
	{
		Engine.Trace("store subscribe " + callbackUrl);
	}

	public void Login(string userName)
	{
		Engine.Trace("store login " + userName);
	}

	public void Buy(string itemCode, string session)
	{
		selectShopListNo = items.FindIndex(i => i.product_id == itemCode);
		if (sellNext && selectShopListNo >= 0)
		{
			ShopItem item = items[selectShopListNo];
			item.name = item.product_id;
			item.num = 1;
			jsonShopList = JsonMapper.ToJson(items);
		}
		active = sellNext && selectShopListNo >= 0 ? 2 : -1;
		sellNext = false;
		Engine.Trace("store buy " + itemCode + (active == 2 ? " sold" : " cancelled"));
	}

	public int GetActive()
	{
		return active;
	}

	public void SetActive(int value)
	{
		active = value;
	}
}
