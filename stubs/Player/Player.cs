// The player: loads the start scene, runs frames at 30 a second of game time, feeds the touch screen from a script, prints the trace.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;

public class Player
{
	public readonly List<string> Trace = new List<string>();
	public bool Echo = true;
	int mark;

	public Player(string dataDir)
	{
		Engine.Reset();
		Engine.AssetsRoot = Path.Combine(AppContext.BaseDirectory, "Assets");
		Engine.DataFolder = Path.GetFullPath(dataDir);
		Directory.CreateDirectory(Engine.DataFolder);
		Engine.TraceSink = Write;
		Scenes.Install();
		StartServers();
	}

	// The stand-in servers, started once a process on fixed loopback ports (a free one where taken), so that a later
	// start meets the same addresses in its saved session and image cache; the game's settings point at them.
	public static GameServer.Server GameServer;

	static void StartServers()
	{
		if (GameServer == null)
		{
			GameServer = global::GameServer.Server.Start("http://127.0.0.1:" + FreePort(8090) + "/");
		}
		UserConfig.htmlPath = UserConfig.loginPath = UserConfig.dataPath = GameServer.Url;
		StartPlatformServer();
	}

	public static PlatformServer.Server PlatformServer;

	// The platform SDK's server: one plain-HTTP listener, so no https port (the common key comes over http);
	// queries and replies are encrypted.
	static void StartPlatformServer()
	{
		if (PlatformServer == null)
		{
			PlatformServer = global::PlatformServer.Server.Start("http://127.0.0.1:" + FreePort(8091) + "/");
		}
		Uri url = new Uri(PlatformServer.base_url);
		UserConfig.weldarenHostName = url.Host;
		UserConfig.weldarenHttpPort = url.Port.ToString();
		UserConfig.weldarenHttpsPort = string.Empty;
		UserConfig.weldarenCrypt = true;
	}

	// The port asked for when it is free, else a free one.
	public static int FreePort(int port = 0)
	{
		System.Net.Sockets.TcpListener l = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, port);
		try
		{
			l.Start();
		}
		catch (System.Net.Sockets.SocketException)
		{
			return FreePort();
		}
		port = ((System.Net.IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return port;
	}

	void Write(string line)
	{
		lock (Trace)
		{
			Trace.Add(line);
		}
		if (Echo)
		{
			Console.WriteLine(line);
		}
	}

	public void Start(string scene)
	{
		Engine.DoLoad(scene, false);
	}

	public bool Ended
	{
		get { return Engine.QuitRequested; }
	}

	public void Frames(int n)
	{
		for (int i = 0; i < n && !Ended; i++)
		{
			Engine.Frame();
		}
	}

	// Runs frames until a trace line since the last mark holds text; false after max frames.
	public bool Until(string text, int max = 300)
	{
		for (int i = 0; i <= max; i++)
		{
			lock (Trace)
			{
				for (; mark < Trace.Count; mark++)
				{
					if (Trace[mark].Contains(text))
					{
						mark++;
						return true;
					}
				}
			}
			if (i == max || Ended)
			{
				return false;
			}
			Engine.Frame();
		}
		return false;
	}

	public bool Has(string text)
	{
		lock (Trace)
		{
			return Trace.Exists(l => l.Contains(text));
		}
	}

	public void Tap(float x, float y)
	{
		Input.Tap(x, y);
		Frames(2);
	}

	// The centre of the control that the last frame drew with this text.
	public bool Tap(string text)
	{
		GuiControl c = GUI.LastFrameControls.Find(k => k.text == text && k.interactive) ?? GUI.LastFrameControls.Find(k => k.text == text);
		if (c == null)
		{
			Write("tap: no control \"" + text + "\"");
			return false;
		}
		Tap(c.rect.center.x, c.rect.center.y);
		return true;
	}

	public void Type(string text)
	{
		if (TouchScreenKeyboard.Type(text))
		{
			Frames(1);
			TouchScreenKeyboard.Done();
		}
		else
		{
			GUI.TypeIntoFocused(text);
		}
		Frames(1);
	}

	public void Screen()
	{
		Write("screen:\n" + GUI.Dump().TrimEnd('\n'));
	}

	// One script line; false when it failed.
	public bool Line(string line)
	{
		line = line.Trim();
		if (line.Length == 0 || line.StartsWith("#"))
		{
			return true;
		}
		Match m = Regex.Match(line, "^(\\w+)\\s*(.*)$");
		string cmd = m.Groups[1].Value;
		string arg = m.Groups[2].Value.Trim();
		string quoted = arg.Length >= 2 && arg[0] == '"' && arg[arg.Length - 1] == '"' ? arg.Substring(1, arg.Length - 2) : null;
		switch (cmd)
		{
		case "wait":
			Frames(int.Parse(arg));
			return true;
		case "tap":
			if (quoted != null)
			{
				return Tap(quoted);
			}
			string[] xy = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			Tap(float.Parse(xy[0]), float.Parse(xy[1]));
			return true;
		case "type":
			Type(quoted ?? arg);
			return true;
		case "drag":
			string[] d = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			Input.Drag(float.Parse(d[0]), float.Parse(d[1]), float.Parse(d[2]), float.Parse(d[3]));
			Frames(12);
			return true;
		case "dialog":
			if (!PlatformUtilObject.Answer(arg == "ok"))
			{
				Write("dialog: none open");
				return false;
			}
			Frames(1);
			return true;
		case "js":
			if (!WebViewObject.Send(arg))
			{
				Write("js: no web view");
				return false;
			}
			Frames(1);
			return true;
		case "screen":
			Screen();
			return true;
		case "until":
			Match u = Regex.Match(arg, "^(.*?)(\\s+(\\d+))?$");
			string text = u.Groups[1].Value.Trim('"');
			if (!Until(text, u.Groups[3].Success ? int.Parse(u.Groups[3].Value) : 300))
			{
				Write("until: \"" + text + "\" not seen");
				return false;
			}
			return true;
		}
		Write("script: unknown line " + line);
		return false;
	}

	public bool Script(IEnumerable<string> lines)
	{
		foreach (string line in lines)
		{
			if (Ended)
			{
				break;
			}
			if (!Line(line))
			{
				return false;
			}
		}
		return true;
	}

	public static int Main(string[] args)
	{
		string scene = "Title";
		string script = null;
		string data = "data";
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			switch (args[i])
			{
			case "--scene":
				scene = args[i + 1];
				break;
			case "--script":
				script = args[i + 1];
				break;
			case "--data":
				data = args[i + 1];
				break;
			}
		}
		Player player = new Player(data);
		player.Start(scene);
		foreach (string missing in Scenes.Missing(scene))
		{
			Console.WriteLine(missing + " is not in the build yet: scene " + scene + " can't run");
		}
		bool ok = script != null ? player.Script(File.ReadAllLines(script)) : true;
		if (script == null)
		{
			player.Frames(300);
		}
		Console.WriteLine(player.Ended ? "run ended: quit" : "run ended");
		return ok ? 0 : 1;
	}
}
