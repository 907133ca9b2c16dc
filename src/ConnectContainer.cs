using UnityEngine;

/// <summary>
/// container is passed by ref, so the callback can replace the caller's instance.
/// </summary>
public delegate void ConnctCallback(ConnectStatus stat,ref ConnectContainer container);

public enum ConnectStatus
{
	INIT = 0,
	VALIDATE = 1,
	FINISH = 2,
	ERROR = 3,
}
