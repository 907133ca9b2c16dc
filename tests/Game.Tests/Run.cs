using System;
using System.IO;
using Xunit;

// The engine stand-in is one per process: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Run
{
	// A player on a new, empty data folder.
	public static Player New()
	{
		string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		return new Player(dir) { Echo = false };
	}
}
