// Stand-in for Unity's object model (Object, GameObject, Component, Behaviour, MonoBehaviour, Transform).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute
	{
	}

	public class Object
	{
		internal bool destroyed;
		string objName;

		public virtual string name
		{
			get { return objName; }
			set { objName = value; }
		}

		internal Object ShallowCopy()
		{
			Object o = (Object)MemberwiseClone();
			o.destroyed = false;
			return o;
		}

		public int GetInstanceID()
		{
			// Comes from the runtime hash of the reference in this stub, which two live objects
			// can share, whereas Unity gives each live object a distinct instance ID.
			return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		}

		public static bool operator ==(Object a, Object b)
		{
			bool an = (object)a == null || a.destroyed;
			bool bn = (object)b == null || b.destroyed;
			if (an || bn)
			{
				return an && bn;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return o != null;
		}

		public override bool Equals(object o)
		{
			return o is Object ? this == (Object)o : (o == null && destroyed);
		}

		public override int GetHashCode()
		{
			return GetInstanceID();
		}

		public override string ToString()
		{
			return name + " (" + GetType().Name + ")";
		}

		public static void Destroy(Object obj, float t = 0f)
		{
			if (obj != null)
			{
				Engine.QueueDestroy(obj, t);
			}
		}

		public static void DestroyImmediate(Object obj)
		{
			if (obj != null)
			{
				Engine.DestroyNow(obj);
			}
		}

		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj is Component ? ((Component)obj).gameObject : obj as GameObject;
			if (go != null)
			{
				// Marks the root of the object's hierarchy in this stub, whereas Unity applies
				// DontDestroyOnLoad only to root objects and logs a warning when it is given a
				// child.
				go.transform.root.gameObject.keep = true;
			}
		}

		public static Object Instantiate(Object original)
		{
			return Engine.Clone(original, null, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Engine.Clone(original, position, rotation);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Engine.Clone(original, null, null);
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> list = new List<Object>();
			foreach (GameObject go in Engine.SceneObjects())
			{
				if (!go.activeInHierarchy)
				{
					continue;
				}
				if (type.IsInstanceOfType(go))
				{
					list.Add(go);
				}
				foreach (Component c in go.components)
				{
					if (type.IsInstanceOfType(c) && !c.destroyed)
					{
						list.Add(c);
					}
				}
			}
			// As Unity, the array's element type is the type asked for, so "as Camera[]" works.
			Object[] found = (Object[])Array.CreateInstance(type, list.Count);
			list.CopyTo(found);
			return found;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o);
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfFlag = true;
		internal bool keep;
		internal bool isAsset;
		/// <summary>
		/// Is a plain field in this stub, so it accepts any string, whereas Unity's tag setter
		/// throws for a tag that is not defined.
		/// </summary>
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			isAsset = Engine.buildingAsset;
			Transform t = new Transform();
			t.go = this;
			components.Add(t);
			if (!isAsset)
			{
				Engine.Register(this);
			}
		}

		public GameObject(string name, params Type[] types) : this(name)
		{
			foreach (Type type in types)
			{
				AddComponent(type);
			}
		}

		public override string name
		{
			get { return base.name; }
			set { base.name = value; }
		}

		public Transform transform
		{
			get { return (Transform)components[0]; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public Renderer renderer
		{
			get { return GetComponent<Renderer>(); }
		}

		public Camera camera
		{
			get { return GetComponent<Camera>(); }
		}

		public GUIText guiText
		{
			get { return GetComponent<GUIText>(); }
		}

		public bool activeSelf
		{
			get { return activeSelfFlag; }
		}

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					if (!t.go.activeSelfFlag)
					{
						return false;
					}
				}
				return !isAsset;
			}
		}

		public bool active
		{
			get { return activeInHierarchy; }
			set { SetActive(value); }
		}

		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			activeSelfFlag = value;
			if (!was && activeInHierarchy)
			{
				Engine.AwakeTree(this);
			}
			else if (was && !activeInHierarchy)
			{
				Engine.DisableTree(this);
			}
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			if (activeInHierarchy && !Engine.buildingScene)
			{
				Engine.AwakeComponent(c);
			}
			return c;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
			{
				if (type.IsInstanceOfType(c) && !c.destroyed)
				{
					return c;
				}
			}
			return null;
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in components)
			{
				if (c.GetType().Name == type && !c.destroyed)
				{
					return c;
				}
			}
			return null;
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public Component[] GetComponents(Type type)
		{
			return components.FindAll(c => type.IsInstanceOfType(c) && !c.destroyed).ToArray();
		}

		public T[] GetComponents<T>()
		{
			return Array.ConvertAll(GetComponents(typeof(T)), c => (T)(object)c);
		}

		public Component GetComponentInChildren(Type type)
		{
			Component[] all = GetComponentsInChildren(type, false);
			return all.Length > 0 ? all[0] : null;
		}

		public T GetComponentInChildren<T>()
		{
			return (T)(object)GetComponentInChildren(typeof(T));
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			List<Component> list = new List<Component>();
			Collect(transform, type, includeInactive, list);
			return list.ToArray();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			return Array.ConvertAll(GetComponentsInChildren(typeof(T), includeInactive), c => (T)(object)c);
		}

		static void Collect(Transform t, Type type, bool includeInactive, List<Component> list)
		{
			if (!includeInactive && !t.go.activeSelfFlag)
			{
				return;
			}
			foreach (Component c in t.go.components)
			{
				if (type.IsInstanceOfType(c) && !c.destroyed)
				{
					list.Add(c);
				}
			}
			foreach (Transform child in t.children)
			{
				Collect(child, type, includeInactive, list);
			}
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool found = false;
			foreach (Component c in components.ToArray())
			{
				if (c is MonoBehaviour && !c.destroyed)
				{
					found |= Engine.Invoke(c, methodName, value);
				}
			}
			if (!found && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string[] path = name.TrimStart('/').Split(new char[] { '/' }, 2);
				GameObject root = Find(path[0]);
				Transform t = root != null ? root.transform.Find(path[1]) : null;
				return t != null && t.gameObject.activeInHierarchy ? t.gameObject : null;
			}
			foreach (GameObject go in Engine.SceneObjects())
			{
				if (go.name == name && go.activeInHierarchy)
				{
					return go;
				}
			}
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.SceneObjects().FindAll(go => go.tag == tag && go.activeInHierarchy).ToArray();
		}
	}

	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}

	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject
		{
			get { return go; }
		}

		public Transform transform
		{
			get { return go.transform; }
		}

		public override string name
		{
			get { return go.name; }
			set { go.name = value; }
		}

		public string tag
		{
			get { return go.tag; }
			set { go.tag = value; }
		}

		public Renderer renderer
		{
			get { return go.renderer; }
		}

		public Camera camera
		{
			get { return go.camera; }
		}

		public GUIText guiText
		{
			get { return go.guiText; }
		}

		public Component GetComponent(Type type)
		{
			return go.GetComponent(type);
		}

		public Component GetComponent(string type)
		{
			return go.GetComponent(type);
		}

		public T GetComponent<T>()
		{
			return go.GetComponent<T>();
		}

		public T[] GetComponents<T>()
		{
			return go.GetComponents<T>();
		}

		public Component GetComponentInChildren(Type type)
		{
			return go.GetComponentInChildren(type);
		}

		public T GetComponentInChildren<T>()
		{
			return go.GetComponentInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			return go.GetComponentsInChildren<T>(includeInactive);
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			return go.GetComponentsInChildren(type, includeInactive);
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			go.SendMessage(methodName, value, options);
		}
	}

	public class Behaviour : Component
	{
		bool enabledFlag = true;

		public bool enabled
		{
			get { return enabledFlag; }
			// Only stores the flag in this stub, whereas in Unity, changing enabled on a
			// MonoBehaviour also calls its OnEnable or OnDisable.
			set { enabledFlag = value; }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Engine.StartCoroutine(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			MethodInfo m = Engine.FindMethod(GetType(), methodName);
			object[] args = m.GetParameters().Length == 1 ? new object[] { value } : null;
			return Engine.StartCoroutine(this, (IEnumerator)m.Invoke(this, args), methodName);
		}

		public void StopCoroutine(string methodName)
		{
			Engine.StopCoroutines(this, methodName);
		}

		public void StopAllCoroutines()
		{
			Engine.StopCoroutines(this, null);
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return parentT; }
			set { SetParent(value); }
		}

		public void SetParent(Transform p)
		{
			// Keeps only the world position in this stub, whereas Unity's SetParent, by default,
			// also keeps world rotation and scale by adjusting the local values.
			Vector3 pos = position;
			SetParentLocal(p);
			position = pos;
		}

		internal void SetParentLocal(Transform p)
		{
			if (parentT != null)
			{
				parentT.children.Remove(this);
			}
			parentT = p;
			if (p != null)
			{
				p.children.Add(this);
			}
			Engine.Reroot(go);
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while (t.parentT != null)
				{
					t = t.parentT;
				}
				return t;
			}
		}

		public Vector3 lossyScale
		{
			get { return parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale); }
		}

		public Quaternion rotation
		{
			get { return parentT == null ? localRotation : parentT.rotation * localRotation; }
			set { localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}

		public Vector3 position
		{
			get { return parentT == null ? localPosition : parentT.TransformPoint(localPosition); }
			set { localPosition = parentT == null ? value : parentT.InverseTransformPoint(value); }
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			return position + rotation * Vector3.Scale(lossyScale, p);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale;
			Vector3 v = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(s.x != 0f ? v.x / s.x : 0f, s.y != 0f ? v.y / s.y : 0f, s.z != 0f ? v.z / s.z : 0f);
		}

		public int childCount
		{
			get { return children.Count; }
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public Transform Find(string name)
		{
			string[] path = name.Split(new char[] { '/' }, 2);
			foreach (Transform child in children)
			{
				if (child.name == path[0])
				{
					return path.Length == 1 ? child : child.Find(path[1]);
				}
			}
			return null;
		}

		public void Translate(Vector3 v)
		{
			// Adds the offset to localPosition without change in this stub, whereas Unity's
			// Translate defaults to Space.Self and moves along the object's own rotated axes.
			localPosition += v;
		}

		public void Translate(float x, float y, float z)
		{
			Translate(new Vector3(x, y, z));
		}

		public IEnumerator GetEnumerator()
		{
			return children.ToArray().GetEnumerator();
		}
	}
}
