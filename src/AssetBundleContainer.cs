/*
 * Pairs one asset-bundle request (url, version, caller object, callback) with a retry budget that
 * starts at RETRY_COUNT and a slot for an error message.
 */
using System.Security.Cryptography;

public class AssetBundleContainer
{
	public const int RETRY_COUNT = 3;
	
	public string url;
	public int version;
	public object obj;
	public AssetBundleCallback callback;
	public int retry;
	public string errorMessage;
	
	public AssetBundleContainer (string url, int version, object obj, AssetBundleCallback callback)
	{
		this.url = url;
		this.version = version;
		this.obj = obj;
		this.callback = callback;
		this.retry = RETRY_COUNT;
	}
}
