// Stand-in for the Unity player loop: objects of the scene, messages, coroutines, destroy queue, scene loads, trace.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>
		/// Each frame adds exactly this much game time (times Time.timeScale), however much real
		/// time passed, where in Unity the step follows the real clock.
		/// </summary>
		public const float FrameTime = 1f / 30f;
		// Builds the named scene's objects; false when the scene is unknown.
		public static Func<string, bool> SceneBuilder;
		public static string[] SceneNames = new string[0];
		public static Action<string> TraceSink = Console.WriteLine;
		public static string AssetsRoot = "Assets";
		public static string DataFolder = "data";
		public static bool QuitRequested;
		public static int frameCount;
		public static float time;

		internal static bool buildingAsset;
		internal static bool buildingScene;
		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
		internal static string loadedLevelName = string.Empty;
		internal static int loadedLevel = -1;

		public static void Trace(string text)
		{
			TraceSink?.Invoke("[" + frameCount + "] " + text);
		}

		// Clears all state, for a new run in the same process.
		public static void Reset()
		{
			// What a game's statics still hold of the last run reads as destroyed.
			foreach (GameObject go in objects)
			{
				go.destroyed = true;
				go.components.ForEach(c => c.destroyed = true);
			}
			objects.Clear();
			coroutines.Clear();
			destroyQueue.Clear();
			loads.Clear();
			assets.Clear();
			frameCount = 0;
			time = 0f;
			QuitRequested = false;
			loadedLevelName = string.Empty;
			loadedLevel = -1;
			Input.Reset();
			GUI.Reset();
			PlayerPrefs.Reload();
		}

		// Builds a prefab: objects made in build are assets, out of the scene, until instantiated.
		public static GameObject RegisterPrefab(string path, Func<GameObject> build)
		{
			buildingAsset = true;
			try
			{
				GameObject go = build();
				assets[path] = go;
				return go;
			}
			finally
			{
				buildingAsset = false;
			}
		}

		// Builds scene objects: Awake runs once all of them and their inspector values are set.
		public static void BuildScene(Action build)
		{
			int first = objects.Count;
			buildingScene = true;
			try
			{
				build();
			}
			finally
			{
				buildingScene = false;
			}
			foreach (GameObject go in objects.GetRange(first, objects.Count - first))
			{
				if (go.transform.parentT == null)
				{
					AwakeTree(go);
				}
			}
		}

		public static void RegisterAsset(string path, Object asset)
		{
			assets[path] = asset;
		}

		internal static void Register(GameObject go)
		{
			objects.Add(go);
		}

		internal static void Reroot(GameObject go)
		{
		}

		public static List<GameObject> SceneObjects()
		{
			return objects.FindAll(go => !go.destroyed);
		}

		internal static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo m;
			if (!methods.TryGetValue(key, out m))
			{
				for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (mi.Name == name && mi.GetParameters().Length <= 1)
						{
							m = mi;
							break;
						}
					}
				}
				methods[key] = m;
			}
			return m;
		}

		static object Call(Component c, MethodInfo m, object value)
		{
			try
			{
				return m.Invoke(c, m.GetParameters().Length == 1 ? new object[] { value } : null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return null;
			}
		}

		internal static bool Invoke(Component c, string name, object value = null)
		{
			MethodInfo m = FindMethod(c.GetType(), name);
			if (m == null)
			{
				return false;
			}
			object r = Call(c, m, value);
			// Any message that returns an IEnumerator starts a coroutine here, Awake and Update
			// included, where Unity lets only some messages, such as Start, be coroutines.
			if (r is IEnumerator)
			{
				StartCoroutine((MonoBehaviour)c, (IEnumerator)r, name);
			}
			return true;
		}

		internal static void AwakeComponent(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && !mb.awoken && !mb.destroyed)
			{
				mb.awoken = true;
				Invoke(mb, "Awake");
			}
		}

		internal static void AwakeTree(GameObject go)
		{
			if (!go.activeInHierarchy)
			{
				return;
			}
			foreach (Component c in go.components.ToArray())
			{
				AwakeComponent(c);
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				AwakeTree(child.go);
			}
		}

		internal static void DisableTree(GameObject go)
		{
			foreach (MonoBehaviour mb in go.GetComponentsInChildren<MonoBehaviour>(true))
			{
				if (mb.awoken)
				{
					Invoke(mb, "OnDisable");
				}
			}
		}

		public static MonoBehaviour[] Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy)
				{
					continue;
				}
				foreach (Component c in go.components)
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && mb.enabled && !mb.destroyed && mb.awoken)
					{
						list.Add(mb);
					}
				}
			}
			return list.ToArray();
		}

		static bool Live(MonoBehaviour mb)
		{
			return !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy;
		}

		// Runs one frame: Start, Update, coroutines, OnGUI, the destroy queue and scene loads.
		public static void Frame()
		{
			frameCount++;
			time += FrameTime * Time.timeScale;
			Time.realtime += FrameTime;
			Input.BeginFrame();
			WWW.Settle();
			HttpWatch.Settle();
			foreach (MonoBehaviour mb in Behaviours())
			{
				if (!mb.started && Live(mb))
				{
					mb.started = true;
					Invoke(mb, "Start");
				}
			}
			foreach (MonoBehaviour mb in Behaviours())
			{
				if (mb.started && Live(mb))
				{
					Invoke(mb, "Update");
				}
			}
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (!co.done && Ready(co))
				{
					Step(co);
				}
			}
			coroutines.RemoveAll(co => co.done);
			GUI.BeginFrame();
			foreach (MonoBehaviour mb in Behaviours())
			{
				MethodInfo m = FindMethod(mb.GetType(), "OnGUI");
				if (m != null && Live(mb))
				{
					GUI.BeginBehaviour();
					Call(mb, m, null);
					GUI.EndBehaviour();
				}
			}
			GUI.EndFrame();
			EndOfFrame();
			// A frame takes at least a millisecond of real time, so background work (the chat socket) keeps up with game time.
			System.Threading.Thread.Sleep(1);
		}

		static void EndOfFrame()
		{
			foreach (KeyValuePair<Object, float> d in destroyQueue.ToArray())
			{
				if (d.Value <= time)
				{
					destroyQueue.Remove(d);
					DestroyNow(d.Key);
				}
			}
			foreach (AsyncOperation op in loads.ToArray())
			{
				// An async load activates at its third end-of-frame pass whatever the scene, and a
				// plain one, whose count starts at three, at its first.
				if (++op.frames >= 3 && op.allowSceneActivation)
				{
					loads.Remove(op);
					DoLoad(op.sceneName, op.additive);
					op.isDone = true;
				}
			}
		}

		internal static void QueueDestroy(Object obj, float t)
		{
			destroyQueue.Add(new KeyValuePair<Object, float>(obj, time + t));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed)
			{
				return;
			}
			GameObject go = obj as GameObject;
			if (go != null)
			{
				foreach (Transform child in go.transform.children.ToArray())
				{
					DestroyNow(child.go);
				}
				foreach (Component c in go.components.ToArray())
				{
					DestroyComponent(c);
				}
				go.destroyed = true;
				if (go.transform.parentT != null)
				{
					go.transform.parentT.children.Remove(go.transform);
				}
				objects.Remove(go);
				return;
			}
			Component comp = obj as Component;
			if (comp != null)
			{
				DestroyComponent(comp);
				comp.go.components.Remove(comp);
				return;
			}
			obj.destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && mb.awoken)
			{
				// Only OnDestroy is sent here, where Unity first sends OnDisable to a behaviour
				// that is enabled and active.
				Invoke(mb, "OnDestroy");
			}
			c.destroyed = true;
		}

		internal static AsyncOperation LoadScene(string name, bool additive, bool async)
		{
			AsyncOperation op = new AsyncOperation();
			op.sceneName = name;
			op.additive = additive;
			op.frames = async ? 0 : 3;
			loads.Add(op);
			return op;
		}

		internal static string SceneName(int index)
		{
			return index >= 0 && index < SceneNames.Length ? SceneNames[index] : index.ToString();
		}

		// Loads a scene at once: a non-additive load destroys what DontDestroyOnLoad did not keep.
		public static void DoLoad(string name, bool additive)
		{
			if (!additive)
			{
				foreach (GameObject go in objects.ToArray())
				{
					if (!go.destroyed && go.transform.parentT == null && !go.keep)
					{
						DestroyNow(go);
					}
				}
				foreach (Coroutine co in coroutines)
				{
					co.done |= co.owner.destroyed;
				}
				loadedLevelName = name;
				loadedLevel = Array.IndexOf(SceneNames, name);
			}
			Trace("scene " + name + (additive ? " loaded additive" : " loaded"));
			if (SceneBuilder == null || !SceneBuilder(name))
			{
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			Coroutine co = new Coroutine();
			co.owner = owner;
			co.name = name;
			co.stack.Push(routine);
			Step(co);
			if (!co.done)
			{
				coroutines.Add(co);
			}
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, string name)
		{
			foreach (Coroutine co in coroutines)
			{
				if (co.owner == owner && (name == null || co.name == name))
				{
					co.done = true;
				}
			}
		}

		static bool Ready(Coroutine co)
		{
			if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
			{
				co.done = true;
				return false;
			}
			object w = co.wait;
			if (w is WaitForSeconds)
			{
				return time >= co.waitStart + ((WaitForSeconds)w).seconds - 0.0001f;
			}
			if (w is Coroutine)
			{
				return ((Coroutine)w).done;
			}
			if (w is IAsyncWait)
			{
				return ((IAsyncWait)w).IsDone;
			}
			// WaitForEndOfFrame and WaitForFixedUpdate fall through to this frame test, so they
			// resume in the next frame's coroutine pass after its Update, where Unity resumes
			// WaitForEndOfFrame at the end of the same frame.
			return co.waitFrame < frameCount;
		}

		static void Step(Coroutine co)
		{
			while (!co.done)
			{
				IEnumerator top = co.stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					co.done = true;
					return;
				}
				if (!more)
				{
					co.stack.Pop();
					co.done = co.stack.Count == 0;
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator)
				{
					co.stack.Push((IEnumerator)y);
					continue;
				}
				co.wait = y;
				co.waitFrame = frameCount;
				co.waitStart = time;
				return;
			}
		}

		// Instantiate: copies a GameObject tree with its components' fields; references into the tree point into the copy.
		internal static Object Clone(Object original, Vector3? pos, Quaternion? rot)
		{
			Component comp = original as Component;
			GameObject srcGo = comp != null ? comp.gameObject : original as GameObject;
			if (srcGo == null)
			{
				Object copy = original.ShallowCopy();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			bool asset = buildingAsset;
			buildingAsset = false;
			GameObject root = CopyTree(srcGo, null, map);
			buildingAsset = asset;
			foreach (KeyValuePair<Object, Object> kv in map)
			{
				if (kv.Key is Component)
				{
					CopyFields((Component)kv.Key, (Component)kv.Value, map);
				}
			}
			root.name = srcGo.name + "(Clone)";
			if (pos.HasValue)
			{
				root.transform.position = pos.Value;
				root.transform.rotation = rot.Value;
			}
			AwakeTree(root);
			return comp != null ? map[comp] : root;
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name);
			go.tag = src.tag;
			go.layer = src.layer;
			go.activeSelfFlag = src.activeSelfFlag;
			map[src] = go;
			map[src.transform] = go.transform;
			if (parent != null)
			{
				go.transform.SetParentLocal(parent);
			}
			foreach (Component c in src.components)
			{
				if (c is Transform)
				{
					continue;
				}
				Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
				nc.go = go;
				go.components.Add(nc);
				map[c] = nc;
			}
			foreach (Transform child in src.transform.children)
			{
				CopyTree(child.go, go.transform, map);
			}
			return go;
		}

		static readonly HashSet<string> engineFields = new HashSet<string> { "go", "destroyed", "awoken", "started", "parentT", "children" };

		/// <summary>
		/// Every instance field is copied, private and unserialized ones too, except readonly
		/// generic collections and the engine's own bookkeeping fields, where Unity's Instantiate
		/// copies serialized fields only.
		/// </summary>
		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			for (Type t = src.GetType(); t != null && t != typeof(Object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly && f.FieldType.IsGenericType || engineFields.Contains(f.Name) && f.DeclaringType.Assembly == typeof(Object).Assembly)
					{
						continue;
					}
					f.SetValue(dst, CopyValue(f.GetValue(src), map));
				}
			}
		}

		static object CopyValue(object v, Dictionary<Object, Object> map)
		{
			Object o = v as Object;
			if ((object)o != null)
			{
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			Array arr = v as Array;
			if (arr != null && !arr.GetType().GetElementType().IsValueType)
			{
				Array na = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
				for (int i = 0; i < arr.Length; i++)
				{
					na.SetValue(CopyValue(arr.GetValue(i), map), i);
				}
				return na;
			}
			IList list = v as IList;
			if (list != null && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				IList nl = (IList)Activator.CreateInstance(v.GetType());
				foreach (object item in list)
				{
					nl.Add(CopyValue(item, map));
				}
				return nl;
			}
			// Any other reference, a plain serializable class or a dictionary among them, is
			// shared with the original here instead of being copied as Unity would.
			return v;
		}
	}

	// Game time runs faster than real time: before each frame the engine lets the HTTP requests in flight
	// (the game's own .NET requests, not only WWW) finish, so a reply on loopback comes within a frame.
	internal sealed class HttpWatch : IObserver<System.Diagnostics.DiagnosticListener>, IObserver<KeyValuePair<string, object>>
	{
		static int inflight;
		static int finished;
		static int seen;
		static IDisposable subscription;

		internal static void Settle()
		{
			if (subscription == null)
			{
				subscription = System.Diagnostics.DiagnosticListener.AllListeners.Subscribe(new HttpWatch());
			}
			System.Threading.SpinWait.SpinUntil(() => System.Threading.Volatile.Read(ref inflight) <= 0, WWW.SettleMilliseconds);
			if (seen != finished)
			{
				seen = finished;
				// Time for the reply's callbacks to read its body: until the thread pool is quiet, at most 200 ms.
				System.Diagnostics.Stopwatch watch = System.Diagnostics.Stopwatch.StartNew();
				long done;
				do
				{
					done = System.Threading.ThreadPool.CompletedWorkItemCount;
					System.Threading.Thread.Sleep(2);
				}
				while ((System.Threading.ThreadPool.PendingWorkItemCount > 0 || System.Threading.ThreadPool.CompletedWorkItemCount != done) && watch.ElapsedMilliseconds < 200);
			}
		}

		public void OnNext(System.Diagnostics.DiagnosticListener listener)
		{
			if (listener.Name == "HttpHandlerDiagnosticListener")
			{
				listener.Subscribe(this);
			}
		}

		public void OnNext(KeyValuePair<string, object> e)
		{
			if (e.Key == "System.Net.Http.HttpRequestOut.Start")
			{
				System.Threading.Interlocked.Increment(ref inflight);
			}
			else if (e.Key == "System.Net.Http.HttpRequestOut.Stop")
			{
				System.Threading.Interlocked.Decrement(ref inflight);
				System.Threading.Interlocked.Increment(ref finished);
			}
		}

		public void OnCompleted()
		{
		}

		public void OnError(Exception error)
		{
		}
	}

	internal interface IAsyncWait
	{
		bool IsDone { get; }
	}

	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string name;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal int waitFrame;
		internal float waitStart;
		internal bool done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	public class AsyncOperation : YieldInstruction, IAsyncWait
	{
		internal string sceneName;
		internal bool additive;
		internal int frames;
		public bool isDone;
		public bool allowSceneActivation = true;
		/// <summary>
		/// Stored only: nothing here orders loads by priority.
		/// </summary>
		public int priority;

		public float progress
		{
			get { return isDone ? 1f : Mathf.Min(0.9f, frames / 3f); }
		}

		bool IAsyncWait.IsDone
		{
			get { return isDone; }
		}
	}
}
