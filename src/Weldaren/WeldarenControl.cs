using UnityEngine;
using Weldaren;

/// <summary>
/// The Singleton's holder of the platform SDK: made with it, run each frame. The screens are drawn
/// by the scene that opened them (sdk.onGui()).
/// </summary>
public class WeldarenControl : MonoBehaviour
{
	public WeldarenSdk sdk;

	void Awake()
	{
		sdk = new WeldarenSdk();
	}

	void Update()
	{
		sdk.update();
	}
}
