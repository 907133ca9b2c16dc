using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one per process: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Run
{
	static Player last;

	// A player on a new, empty data folder. The game keeps some state in statics, as one process is one run on a
	// phone: the last test's scene change and post are let finish first.
	public static Player New()
	{
		for (int i = 0; last != null && i < 200 && (LoadTransition.IsLoadTransition || GameObject.Find("loadTransition") != null || new WWWmutex().IsUse()); i++)
		{
			last.Frames(1);
		}
		string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		last = new Player(dir) { Echo = Environment.GetEnvironmentVariable("TRACE") == "1" };
		return last;
	}
}
