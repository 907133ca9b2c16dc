/*
 * Defines the request callback, its status values and a container that carries a request's inputs,
 * retry budget, user state and response fields. The API constructor derives isText and a retry
 * count. The path constructor only stores a filename.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The container is passed by ref, so a callback can replace the caller's reference.
/// </summary>
public delegate void ConnctCallback(ConnectStatus stat,ref ConnectContainer container);

public enum ConnectStatus
{
	INIT = 0,
	VALIDATE = 1,
	FINISH = 2,
	ERROR = 3,
}

/// <summary>
/// One API post or file load: what Connect sends, and what it got back. isActive stays true until it ends.
/// </summary>
public class ConnectContainer
{
	public const int RETRY_COUNT = 3;

	public Connect.ApiType apiType;
	public Connect.ResultType resultType;
	public int retryCount;
	public bool isDispErrorDialog;
	public ConnctCallback connectCallback;
	public object userObject;
	public bool isActive = true;
	public bool isText = true;

	public string url = string.Empty;
	public string filename;
	public Dictionary<string, string> param = new Dictionary<string, string>();
	public Dictionary<string, string> post = new Dictionary<string, string>();
	public byte[] data;
	public Hashtable headers = new Hashtable();

	public WWW www;
	public bool isError;
	public Connect.ErrorTypeID errorType;
	public string errorMessage = string.Empty;
	public string responseString;
	public byte[] responseBytes;
	public Texture2D responseTexture;

	public ConnectContainer(Connect.ApiType at, Connect.ResultType rt, bool retry, bool dialog, ConnctCallback callback, ref object obj)
	{
		apiType = at;
		resultType = rt;
		// isText is true only for JSON, HTML or TEXT; any other ResultType gives false.
		isText = rt == Connect.ResultType.JSON || rt == Connect.ResultType.HTML || rt == Connect.ResultType.TEXT;
		// A true retry flag stores RETRY_COUNT, so 3; false stores 0.
		retryCount = retry ? RETRY_COUNT : 0;
		isDispErrorDialog = dialog;
		connectCallback = callback;
		userObject = obj;
	}

	/// <summary>
	/// Field initializers still run here, so isActive and isText stay true while retryCount stays 0
	/// and connectCallback null.
	/// </summary>
	public ConnectContainer(string path)
	{
		filename = path;
	}
}
