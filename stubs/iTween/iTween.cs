// Stand-in for iTween (the Unity tweening plug-in): ValueTo, MoveTo and Stop as the game calls them.
// A tween is a component on its object: it runs over "time" seconds of game time and calls back by SendMessage.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		easeInQuad,
		easeOutQuad,
		easeOutCubic,
		easeOutExpo,
		linear
	}

	Hashtable args;
	bool move;
	bool local;
	bool begun;
	bool stopped;
	float time;
	float elapsed;
	EaseType ease;
	float from;
	float to;
	Vector3 start;
	Vector3 end;

	public static void ValueTo(GameObject target, Hashtable args)
	{
		Launch(target, args, false);
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, args, true);
	}

	// Stops every tween in the scene.
	public static void Stop()
	{
		foreach (iTween t in FindObjectsOfType<iTween>())
		{
			t.Dispose();
		}
	}

	public static void Stop(GameObject target)
	{
		foreach (iTween t in target.GetComponents<iTween>())
		{
			t.Dispose();
		}
	}

	static void Launch(GameObject target, Hashtable a, bool move)
	{
		// As iTween: keys in lower case, numbers as floats.
		Hashtable h = new Hashtable();
		foreach (DictionaryEntry e in a)
		{
			h[((string)e.Key).ToLower()] = e.Value is int || e.Value is double ? Convert.ToSingle(e.Value) : e.Value;
		}
		// A new tween replaces a running one of the same kind on the object.
		foreach (iTween old in target.GetComponents<iTween>())
		{
			if (old.move == move)
			{
				old.Dispose();
			}
		}
		iTween t = target.AddComponent<iTween>();
		t.args = h;
		t.move = move;
		t.time = h.Contains("time") ? (float)h["time"] : 1f;
		t.ease = h.Contains("easetype") ? (EaseType)h["easetype"] : move ? EaseType.easeOutExpo : EaseType.linear;
		t.local = h.Contains("islocal") && (bool)h["islocal"];
	}

	void Dispose()
	{
		stopped = true;
		Destroy(this);
	}

	void Update()
	{
		if (stopped)
		{
			return;
		}
		if (!begun)
		{
			begun = true;
			start = end = local ? transform.localPosition : transform.position;
			if (move)
			{
				end.x = args.Contains("x") ? (float)args["x"] : end.x;
				end.y = args.Contains("y") ? (float)args["y"] : end.y;
				end.z = args.Contains("z") ? (float)args["z"] : end.z;
			}
			else
			{
				from = (float)args["from"];
				to = (float)args["to"];
			}
		}
		elapsed += Time.deltaTime;
		float p = time > 0f ? elapsed / time : 1f;
		p = p > 0.9999f ? 1f : p;
		float e = Ease(p);
		if (move)
		{
			Vector3 v = start + (end - start) * e;
			if (local)
			{
				transform.localPosition = v;
			}
			else
			{
				transform.position = v;
			}
			Send("onupdate", args["onupdateparams"]);
		}
		else
		{
			Send("onupdate", from + (to - from) * e);
		}
		if (p >= 1f)
		{
			Dispose();
			Send("oncomplete", args["oncompleteparams"]);
		}
	}

	float Ease(float p)
	{
		if (p >= 1f)
		{
			return 1f;
		}
		switch (ease)
		{
			case EaseType.easeInQuad:
				return p * p;
			case EaseType.easeOutQuad:
				return -p * (p - 2f);
			case EaseType.easeOutCubic:
				p -= 1f;
				return p * p * p + 1f;
			case EaseType.easeOutExpo:
				return 1f - Mathf.Pow(2f, -10f * p);
		}
		return p;
	}

	void Send(string key, object value)
	{
		if (!args.Contains(key))
		{
			return;
		}
		GameObject target = args[key + "target"] as GameObject;
		(target != null ? target : gameObject).SendMessage((string)args[key], value, SendMessageOptions.DontRequireReceiver);
	}
}
