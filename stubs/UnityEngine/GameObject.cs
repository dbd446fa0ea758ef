// Stand-in for the Unity engine: GameObject, Component and Behaviour (components, activation, tags, messages, Unity 4 shortcuts).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> comps = new List<Component>();
		internal bool active = true, prefab, keep;
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			prefab = Host.prefabDepth > 0;
			if (!prefab)
				Host.objects.Add(this);
			transform = (Transform)Add(new Transform());
		}

		internal Component Add(Component c)
		{
			c.gameObject = this;
			comps.Add(c);
			if (!prefab)
				Host.Register(c);
			return c;
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (active == value)
				return;
			active = value;
			Host.Refresh(this);
		}

		public bool CompareTag(string t) { return tag == t; }

		public T GetComponent<T>()
		{
			// Unity throws MissingReferenceException for a destroyed GameObject; this stub throws
			// InvalidOperationException with a similar message.
			if (dead)
				throw new InvalidOperationException("The object of type GameObject has been destroyed but you are still trying to access it.");
			foreach (Component c in comps)
				if (c is T t)
					return t;
			return default(T);
		}

		public Component GetComponent(string type) { return comps.Find(c => c.GetType().Name == type); }

		public T GetComponentInChildren<T>()
		{
			T[] a = GetComponentsInChildren<T>();
			return a.Length > 0 ? a[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> l = new List<T>();
			if (includeInactive || activeInHierarchy)
				Collect(l, includeInactive);
			return l.ToArray();
		}

		void Collect<T>(List<T> l, bool inactive)
		{
			foreach (Component c in comps)
				if (c is T t)
					l.Add(t);
			foreach (Transform k in transform.kids)
				if (inactive || k.gameObject.active)
					k.gameObject.Collect(l, inactive);
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent) {
				T c = t.gameObject.GetComponent<T>();
				if (c != null)
					return c;
			}
			return default(T);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			Component c = Add((Component)Activator.CreateInstance(type, true));
			if (c is MonoBehaviour m)
				Host.Refresh(m);
			return c;
		}

		public void SendMessage(string methodName) { Host.Send(this, methodName, null, false); }
		public void SendMessage(string methodName, object value) { Host.Send(this, methodName, value, true); }

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		static IEnumerable<GameObject> Live()
		{
			foreach (GameObject g in Host.objects)
				if (!g.dead && g.activeInHierarchy)
					yield return g;
		}

		/// <summary>
		/// Unity's GameObject.Find treats a name containing '/' as a path through the hierarchy;
		/// this stub only compares whole object names.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject g in Live())
				if (g.name == name)
					return g;
			return null;
		}

		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws an
		/// exception.
		/// </summary>
		public static GameObject FindWithTag(string tag)
		{
			foreach (GameObject g in Live())
				if (g.tag == tag)
					return g;
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> l = new List<GameObject>();
			foreach (GameObject g in Live())
				if (g.tag == tag)
					l.Add(g);
			return l.ToArray();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public bool CompareTag(string t) { return gameObject.tag == t; }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public Component GetComponent(string type) { return gameObject.GetComponent(type); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }
		public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Collider collider { get { return gameObject.collider; } }
		public Camera camera { get { return gameObject.camera; } }
	}

	public class Behaviour : Component
	{
		internal bool _enabled = true;
		public virtual bool enabled
		{
			get { return _enabled; }
			set {
				if (_enabled == value)
					return;
				_enabled = value;
				if (this is MonoBehaviour m)
					Host.Refresh(m);
			}
		}
	}
}
