// Stand-in for the SpriteStudio animation assets a Unity scene holds: read from Assets/Resources/ssanimations.txt.
// A line: NAME FRAMES [PART ...] [@FRAME:USERDATA ...]; part 0 is "root", which carries the user-data keys.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class SsAnimationTable
{
	// Adds to db every animation of the table whose name starts with one of the prefixes (all when none); returns how many.
	public static int Fill(SsAssetDatabase db, params string[] prefixes)
	{
		TextAsset table = Resources.Load("ssanimations") as TextAsset;
		int n = 0;
		foreach (string raw in table.text.Split('\n'))
		{
			string line = raw.Trim();
			if (line.Length == 0 || line[0] == '#')
			{
				continue;
			}
			if (prefixes.Length > 0 && !Array.Exists(prefixes, p => line.StartsWith(p)))
			{
				continue;
			}
			db.AddAnime(Parse(line));
			n++;
		}
		return n;
	}

	public static SsAnimation Parse(string line)
	{
		string[] f = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		List<SsPartRes> parts = new List<SsPartRes>();
		List<SsUserDataKeyFrame> keys = new List<SsUserDataKeyFrame>();
		parts.Add(new SsPartRes("root", null));
		for (int i = 2; i < f.Length; i++)
		{
			if (f[i][0] == '@')
			{
				int colon = f[i].IndexOf(':');
				SsUserDataKeyFrame key = new SsUserDataKeyFrame();
				key.Time = int.Parse(f[i].Substring(1, colon - 1));
				key.Value = new SsUserDataKeyValue { String = f[i].Substring(colon + 1) };
				keys.Add(key);
			}
			else
			{
				parts.Add(new SsPartRes(f[i], new SsUserDataKeyFrame[0]));
			}
		}
		parts[0].UserValues = keys.ToArray();
		return new SsAnimation(f[0], int.Parse(f[1]), parts.ToArray());
	}
}
