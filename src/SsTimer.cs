/*
 * Static stopwatch: StartTimer stores realtimeSinceStartup in one shared field; EndTimer logs and
 * ElapsedTime returns milliseconds since then, so 0.25 s gives 250.
 */
using UnityEngine;

public class SsTimer
{
	private static float _startTime = 0.0f;
	
	public SsTimer() {
		
	}

	public static void StartTimer() {
		_startTime = Time.realtimeSinceStartup;
	}

	public static void EndTimer(string label) {
		float time = (Time.realtimeSinceStartup - _startTime) * 1000.0f;
		Debug.Log(label + ": " + time.ToString("F4") + "msec");
	}

	public static float ElapsedTime()
	{
		float time = (Time.realtimeSinceStartup - _startTime) * 1000.0f;
		return time;
	}
}
