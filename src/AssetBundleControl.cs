using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Downloads queued bundles one at a time, retrying each up to its container's count, and calls back DONE or ERROR.
/// </summary>
public class AssetBundleControl : MonoBehaviour
{
	readonly Queue<AssetBundleContainer> queue = new Queue<AssetBundleContainer>();
	bool downloading;

	// True while nothing is queued or loading.
	public bool textureDownloadAllDone
	{
		get { return queue.Count == 0 && !downloading; }
	}

	public void RegisterDownloadQueue(string url, int version, ref object obj, AssetBundleCallback callback)
	{
		queue.Enqueue(new AssetBundleContainer(url, version, obj, callback));
		if (!downloading)
		{
			downloading = true;
			StartCoroutine(Download());
		}
	}

	IEnumerator Download()
	{
		while (queue.Count > 0)
		{
			AssetBundleContainer container = queue.Peek();
			WWW www = new WWW(container.url);
			yield return www;
			if (www.error == null)
			{
				queue.Dequeue();
				container.callback(AssetBundleCallbackStatus.DONE, ref container.obj, www.assetBundle);
			}
			else if (--container.retry <= 0)
			{
				queue.Dequeue();
				container.errorMessage = www.error;
				UserConfig.LogError("AssetBundle: " + container.url + " " + www.error);
				container.callback(AssetBundleCallbackStatus.ERROR, ref container.obj, null);
			}
			www.Dispose();
		}
		downloading = false;
	}
}
