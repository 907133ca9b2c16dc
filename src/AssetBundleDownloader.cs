/*
 * Callback shape for asset bundle results: DONE or ERROR, ref user object and the bundle.
 */
using UnityEngine;

public delegate void AssetBundleCallback(AssetBundleCallbackStatus stat, ref object obj, AssetBundle asset);

public enum AssetBundleCallbackStatus
{
	DONE,
	ERROR,
}
