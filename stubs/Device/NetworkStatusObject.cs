// Stand-in for the phone's native network status bridge: the network is reachable.
using UnityEngine;

public enum ReachabilityStatus
{
	NotReachable,
	ReachableViaWiFi,
	ReachableViaWWAN
}

public delegate void ReachabilityErrorCallback();

public class NetworkStatusObject : MonoBehaviour
{
	public ReachabilityStatus currentReachabilityStatus = ReachabilityStatus.ReachableViaWiFi;

	public void Init()
	{
	}

	public void GetReachabilityStatusStart(ReachabilityErrorCallback callback)
	{
	}

	public void GetReachabilityStatusStop()
	{
	}

	public void SetDebugReachability(ReachabilityStatus stat)
	{
		currentReachabilityStatus = stat;
	}
}
