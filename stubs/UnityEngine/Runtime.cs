// Stand-in for Unity's runtime services: Application, Time, Screen, Debug, Resources, PlayerPrefs, SystemInfo, Input, Caching.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public static int targetFrameRate = 30;

		// The engine's check that the build was not altered: the stand-in can't vouch for a build.
		public static bool genuine
		{
			get { return false; }
		}

		public static bool isPlaying
		{
			get { return true; }
		}

		public static string persistentDataPath
		{
			get { return Engine.DataFolder; }
		}

		public static string streamingAssetsPath
		{
			get { return Path.Combine(Engine.AssetsRoot, "StreamingAssets"); }
		}

		public static string dataPath
		{
			get { return Engine.AssetsRoot; }
		}

		public static string loadedLevelName
		{
			get { return Engine.loadedLevelName; }
		}

		public static int loadedLevel
		{
			get { return Engine.loadedLevel; }
		}

		public static void Quit()
		{
			Engine.Trace("quit");
			Engine.QuitRequested = true;
		}

		/// <summary>
		/// Only writes a trace line; Unity opens the address in the system browser.
		/// </summary>
		public static void OpenURL(string url)
		{
			Engine.Trace("open url " + url);
		}

		public static void LoadLevel(string name)
		{
			Engine.LoadScene(name, false, false);
		}

		public static void LoadLevel(int index)
		{
			LoadLevel(Engine.SceneName(index));
		}

		public static AsyncOperation LoadLevelAsync(string name)
		{
			return Engine.LoadScene(name, false, true);
		}

		public static AsyncOperation LoadLevelAsync(int index)
		{
			return LoadLevelAsync(Engine.SceneName(index));
		}

		public static AsyncOperation LoadLevelAdditiveAsync(string name)
		{
			return Engine.LoadScene(name, true, true);
		}

		public static AsyncOperation LoadLevelAdditiveAsync(int index)
		{
			return LoadLevelAdditiveAsync(Engine.SceneName(index));
		}
	}

	public static class Time
	{
		internal static float realtime;
		public static float timeScale = 1f;

		public static float deltaTime
		{
			get { return Engine.FrameTime * timeScale; }
		}

		public static float time
		{
			get { return Engine.time; }
		}

		public static float realtimeSinceStartup
		{
			get { return realtime; }
		}

		public static int frameCount
		{
			get { return Engine.frameCount; }
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed, writable fields here; in Unity, Screen.width and Screen.height are read-only
		/// properties that give the real screen size.
		/// </summary>
		public static int width = 640;
		public static int height = 960;
	}

	public static class Debug
	{
		public static bool isDebugBuild
		{
			// Always false here; Unity gives true in the editor and in development builds.
			get { return false; }
		}

		public static void Log(object message)
		{
			Engine.Trace("log: " + message);
		}

		public static void LogWarning(object message)
		{
			Engine.Trace("warning: " + message);
		}

		public static void LogError(object message)
		{
			Engine.Trace("error: " + message);
		}

		public static void LogException(Exception e)
		{
			string where = e.StackTrace == null ? string.Empty : e.StackTrace.Split('\n')[0].Trim();
			Engine.Trace("exception: " + e.GetType().Name + ": " + e.Message + " " + where);
		}
	}

	public static class Resources
	{
		static readonly string[] textExt = { ".txt", ".bytes", ".json", ".csv", ".xml" };
		static readonly string[] imageExt = { ".png", ".jpg" };
		static readonly string[] soundExt = { ".wav" };

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		// A registered prefab or asset, else the file under Assets/Resources; null when absent, as Unity.
		public static Object Load(string path, Type type)
		{
			Object asset;
			// The first file found is cached under the path whatever type was asked for, so a
			// later call for another type at the same path gets null; Unity picks the asset of the
			// asked type.
			if (!Engine.assets.TryGetValue(path, out asset))
			{
				asset = LoadFile(path);
				if ((object)asset != null)
				{
					Engine.assets[path] = asset;
				}
			}
			return (object)asset != null && type.IsInstanceOfType(asset) ? asset : null;
		}

		static Object LoadFile(string path)
		{
			string basePath = Path.Combine(Engine.AssetsRoot, "Resources", path);
			string name = Path.GetFileName(path);
			foreach (string ext in textExt)
			{
				if (File.Exists(basePath + ext))
				{
					return new TextAsset(File.ReadAllBytes(basePath + ext)) { name = name };
				}
			}
			foreach (string ext in imageExt)
			{
				if (File.Exists(basePath + ext))
				{
					Texture2D tex = new Texture2D(2, 2);
					tex.LoadImage(File.ReadAllBytes(basePath + ext));
					tex.name = name;
					return tex;
				}
			}
			foreach (string ext in soundExt)
			{
				if (File.Exists(basePath + ext))
				{
					return AudioClip.FromWav(name, File.ReadAllBytes(basePath + ext));
				}
			}
			return null;
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			// Done at once and frees nothing; Unity unloads the assets no longer referenced.
			return new AsyncOperation { isDone = true };
		}
	}

	public class TextAsset : Object
	{
		readonly byte[] data;

		public TextAsset(byte[] data)
		{
			this.data = data;
		}

		public string text
		{
			get { return System.Text.Encoding.UTF8.GetString(data).TrimStart('\uFEFF'); }
		}

		public byte[] bytes
		{
			get { return data; }
		}
	}

	// Kept in a file of the player's data folder.
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;

		static string FilePath
		{
			get { return Path.Combine(Engine.DataFolder, "PlayerPrefs.txt"); }
		}

		internal static void Reload()
		{
			values = null;
		}

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, string>();
					if (File.Exists(FilePath))
					{
						foreach (string line in File.ReadAllLines(FilePath))
						{
							int tab = line.IndexOf('\t');
							if (tab > 0)
							{
								values[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
							}
						}
					}
				}
				return values;
			}
		}

		/// <summary>
		/// Writes the whole file on every set and delete; Unity holds changes in memory until Save
		/// or quit.
		/// </summary>
		static void Set(string key, string value)
		{
			Values[key] = value;
			Save();
		}

		public static void Save()
		{
			Directory.CreateDirectory(Engine.DataFolder);
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> kv in Values)
			{
				lines.Add(Uri.EscapeDataString(kv.Key) + "\t" + Uri.EscapeDataString(kv.Value));
			}
			File.WriteAllLines(FilePath, lines);
		}

		public static string GetString(string key, string defaultValue = "")
		{
			string v;
			return Values.TryGetValue(key, out v) ? v : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			Set(key, value ?? string.Empty);
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			int v;
			return int.TryParse(GetString(key, null), out v) ? v : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Set(key, value.ToString());
		}

		public static void DeleteKey(string key)
		{
			Values.Remove(key);
			Save();
		}
	}

	public enum DeviceType
	{
		Unknown,
		Handheld,
		Console,
		Desktop
	}

	public static class SystemInfo
	{
		/// <summary>
		/// Fixed values here; Unity reads these from the device.
		/// </summary>
		public static string deviceName = "headless";
		public static string deviceModel = "Headless Player";
		public static string operatingSystem = "Android OS 4.4.2 / API-19";
		public static DeviceType deviceType = DeviceType.Handheld;
		public static string deviceUniqueIdentifier = "0123456789abcdef0123456789abcdef";
		public static int systemMemorySize = 2048;
	}

	public static class Profiler
	{
		// The managed heap in use, in bytes.
		public static uint usedHeapSize
		{
			get { return (uint)Math.Min(GC.GetTotalMemory(false), uint.MaxValue); }
		}
	}

	// Fed by the player: a tap is pressed for one frame and released the next.
	public static class Input
	{
		static Vector2 point;
		static int phase;
		static Vector2? pendingTap;
		static Vector2 press;
		static readonly Queue<Vector2> path = new Queue<Vector2>();

		internal static void Reset()
		{
			phase = 0;
			pendingTap = null;
			path.Clear();
		}

		// A drag: pressed at the first point, held (phase 3) while it moves over the frames, released at the last.
		public static void Drag(float x0, float y0, float x1, float y1, int frames = 10)
		{
			for (int i = 0; i <= frames; i++)
			{
				path.Enqueue(new Vector2(Mathf.Lerp(x0, x1, (float)i / frames), Mathf.Lerp(y0, y1, (float)i / frames)));
			}
		}

		public static void Tap(float x, float y)
		{
			pendingTap = new Vector2(x, y);
		}

		internal static void BeginFrame()
		{
			if (path.Count > 0)
			{
				bool first = phase != 1 && phase != 3;
				point = path.Dequeue();
				press = first ? point : press;
				phase = first ? 1 : path.Count == 0 ? 2 : 3;
			}
			else if (phase == 1)
			{
				phase = 2;
			}
			else if (pendingTap.HasValue)
			{
				point = press = pendingTap.Value;
				pendingTap = null;
				phase = 1;
			}
			else
			{
				phase = 0;
			}
		}

		// The tap point with a top-left origin, as IMGUI sees it; phase 1 pressed, 2 released.
		internal static Vector2 GuiPoint
		{
			get { return point; }
		}

		internal static int Phase
		{
			get { return phase; }
		}

		// Where the touch went down: a release clicks only a control that holds this point too.
		internal static Vector2 PressPoint
		{
			get { return press; }
		}

		public static bool Busy
		{
			get { return pendingTap.HasValue || phase == 1 || phase == 3 || path.Count > 0; }
		}

		public static Vector3 mousePosition
		{
			get { return new Vector3(point.x, Screen.height - point.y, 0f); }
		}

		public static bool GetMouseButton(int button)
		{
			return button == 0 && (phase == 1 || phase == 3);
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && phase == 1;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && phase == 2;
		}

		public static bool GetButton(string name)
		{
			return name == "Fire1" && (phase == 1 || phase == 3);
		}

		public static bool GetButtonDown(string name)
		{
			return name == "Fire1" && phase == 1;
		}

		public static bool GetButtonUp(string name)
		{
			return name == "Fire1" && phase == 2;
		}
	}

	public static class Caching
	{
		public static long spaceOccupied
		{
			// Always 0 here, and CleanCache below deletes nothing and returns true; Unity reports
			// and clears the real cache.
			get { return 0; }
		}

		public static bool CleanCache()
		{
			Engine.Trace("cache cleaned");
			return true;
		}
	}
}
