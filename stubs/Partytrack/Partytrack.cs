// Stand-in for the ad tracker's plug-in: it only traces its calls.
using UnityEngine;

public static class Partytrack
{
	public static void start(int appId, string appKey)
	{
		Engine.Trace("partytrack start " + appId);
	}

	public static void sendPayment(string itemName, int itemNum, string currency, double price)
	{
		Engine.Trace("partytrack payment " + itemName + " x" + itemNum + " " + price + " " + currency);
	}
}
