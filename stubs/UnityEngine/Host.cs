// Stand-in for the Unity engine: Host, the player loop that the Player and the tests drive (frames, messages, scenes, prefabs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		public static Action<string> Output = Console.WriteLine;
		public static int ErrorCount;
		public static Exception LastError;
		public static bool QuitRequested;
		public static float FrameTime = 1f / 30f;

		internal static int defer, prefabDepth;
		internal static string pendingLevel;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Collider> colliders = new List<Collider>();
		internal static readonly List<Rigidbody> bodies = new List<Rigidbody>();
		internal static readonly List<Camera> cameras = new List<Camera>();
		internal static readonly List<Object> doomed = new List<Object>();
		internal static readonly List<Inv> invokes = new List<Inv>();
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string, bool), (MethodInfo, int)> methods = new Dictionary<(Type, string, bool), (MethodInfo, int)>();
		static float fixedTime;

		internal class Inv { public MonoBehaviour mb; public string name; public float due; public bool done; }

		public static void Print(string line) { Output(line); }
		public static void RegisterScene(string name, Action build) { scenes[name] = build; }
		public static void RegisterResource(string name, Object asset) { resources[name] = asset; }

		public static GameObject BuildPrefab(Func<GameObject> build)
		{
			prefabDepth++;
			try {
				return build();
			} finally {
				prefabDepth--;
			}
		}

		public static void LoadLevel(string name)
		{
			pendingLevel = null;
			Flush();
			foreach (GameObject g in objects.ToArray())
				if (!g.dead && g.transform.parent == null && !g.keep)
					Kill(g);
			Flush();
			Print("scene " + name);
			Application.loadedLevelName = name;
			if (!scenes.TryGetValue(name, out Action build)) {
				Error("Application.LoadLevel", new Exception("no scene " + name));
				return;
			}
			defer++;
			try {
				build();
			} finally {
				defer--;
			}
			foreach (GameObject g in objects.ToArray())
				if (g.transform.parent == null)
					Refresh(g);
		}

		public static void Frame()
		{
			Time.frameCount++;
			Time.unscaledDeltaTime = FrameTime;
			Time.unscaledTime += FrameTime;
			float dt = FrameTime * Time.timeScale;
			Time.time += dt;
			fixedTime += dt;
			Starts();
			while (fixedTime >= Time.fixedDeltaTime) {
				fixedTime -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				Each("FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
			}
			Time.deltaTime = dt;
			Starts();
			Each("Update");
			Routines(false);
			Each("LateUpdate");
			foreach (Inv i in invokes.ToArray())
				if (!i.done && (i.mb.dead || i.due <= Time.time && i.mb.gameObject.activeInHierarchy)) {
					i.done = true;
					if (!i.mb.dead)
						Call(i.mb, i.name);
				}
			invokes.RemoveAll(i => i.done);
			Routines(true);
			Starts();
			Flush();
			if (pendingLevel != null)
				LoadLevel(pendingLevel);
			Input.EndFrame();
		}

		public static void ApplicationPause(bool paused)
		{
			foreach (MonoBehaviour m in behaviours.ToArray())
				if (m.onEnabled && !m.dead)
					Call(m, "OnApplicationPause", paused, true);
		}

		public static void Reset()
		{
			doomed.Clear();
			foreach (GameObject g in objects.ToArray())
				if (!g.dead && g.transform.parent == null)
					Kill(g);
			objects.Clear(); behaviours.Clear(); colliders.Clear(); bodies.Clear(); cameras.Clear();
			doomed.Clear(); invokes.Clear(); routines.Clear(); resources.Clear(); scenes.Clear();
			Physics.Reset();
			Random.Reset();
			pendingLevel = null;
			defer = prefabDepth = 0;
			fixedTime = 0;
			Time.deltaTime = Time.unscaledDeltaTime = Time.time = Time.unscaledTime = 0;
			Time.frameCount = 0;
			Time.timeScale = 1;
			Time.fixedDeltaTime = 0.02f;
			Application.loadedLevelName = "";
			Input.Reset();
			ErrorCount = 0;
			LastError = null;
			QuitRequested = false;
			PlayerPrefs.Load();
		}

		internal static void Register(Component c)
		{
			if (c is MonoBehaviour m)
				behaviours.Add(m);
			else if (c is Collider k)
				colliders.Add(k);
			else if (c is Rigidbody r)
				bodies.Add(r);
			else if (c is Camera a)
				cameras.Add(a);
		}

		// Awake, OnEnable and OnDisable as the object's activity and the behaviour's enabled flag require
		internal static void Refresh(GameObject g)
		{
			if (defer > 0 || g.prefab || g.dead)
				return;
			foreach (Component c in g.comps.ToArray())
				if (c is MonoBehaviour m)
					Refresh(m);
			foreach (Transform k in g.transform.kids.ToArray())
				Refresh(k.gameObject);
		}

		internal static void Refresh(MonoBehaviour m)
		{
			if (defer > 0 || m.dead || m.gameObject.prefab)
				return;
			if (!m.awoken && m.gameObject.activeInHierarchy) {
				m.awoken = true;
				Call(m, "Awake");
			}
			bool on = m.awoken && !m.dead && m._enabled && m.gameObject.activeInHierarchy;
			if (on != m.onEnabled) {
				m.onEnabled = on;
				Call(m, on ? "OnEnable" : "OnDisable");
			}
			if (!m.gameObject.activeInHierarchy)
				m.StopAllCoroutines();
		}

		static void Starts()
		{
			foreach (MonoBehaviour m in behaviours.ToArray())
				if (!m.started && m.onEnabled && !m.dead) {
					m.started = true;
					Call(m, "Start");
				}
		}

		static void Each(string name)
		{
			foreach (MonoBehaviour m in behaviours.ToArray())
				if (m.started && m.onEnabled && !m.dead)
					Call(m, name);
		}

		// SendMessage: every behaviour of the object
		internal static void Send(GameObject g, string name, object arg, bool hasArg)
		{
			// Unity does not send messages to inactive objects; this stub calls every live
			// behaviour, whatever the object's activity.
			foreach (Component c in g.comps.ToArray())
				if (c is MonoBehaviour m && !m.dead)
					Call(m, name, arg, hasArg);
		}

		// physics messages: the enabled behaviours of the collider's object
		internal static void Send(Collider c, string name, object arg)
		{
			// Unity also sends collision and trigger messages to disabled behaviours; this stub
			// skips any behaviour that is not enabled.
			foreach (Component k in c.gameObject.comps.ToArray())
				if (k is MonoBehaviour m && m.onEnabled && !m.dead)
					Call(m, name, arg, true);
		}

		// a message with an argument also reaches a method without parameters
		internal static void Call(MonoBehaviour mb, string name, object arg = null, bool hasArg = false)
		{
			Type t = mb.GetType();
			if (!methods.TryGetValue((t, name, hasArg), out (MethodInfo m, int n) f)) {
				for (int n = hasArg ? 1 : 0; f.m == null && n >= 0; n--)
					for (Type b = t; f.m == null && b != typeof(MonoBehaviour); b = b.BaseType)
						foreach (MethodInfo x in b.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
							if (x.Name == name && x.GetParameters().Length == n) {
								f = (x, n);
								break;
							}
				methods[(t, name, hasArg)] = f;
			}
			// Unity's SendMessage by default logs an error when no component has the method; here
			// a missing method is skipped silently.
			if (f.m == null)
				return;
			try {
				if (f.m.Invoke(mb, f.n == 1 ? new[] { arg } : null) is IEnumerator e)
					mb.StartCoroutine(e);
			} catch (Exception e) {
				Error(t.Name + "." + name, e is TargetInvocationException i ? i.InnerException : e);
			}
		}

		internal static void Error(string where, Exception e)
		{
			ErrorCount++;
			LastError = e;
			Print("error: " + where + ": " + e.Message);
		}

		// runs a coroutine until it waits: null (next frame), WaitForEndOfFrame, WWW, Coroutine; a nested IEnumerator runs first
		internal static void Step(Coroutine c)
		{
			while (!c.done) {
				IEnumerator e = c.stack.Peek();
				try {
					if (!e.MoveNext()) {
						c.stack.Pop();
						c.done = c.stack.Count == 0;
						continue;
					}
				} catch (Exception x) {
					c.done = true;
					string n = e.GetType().Name;
					Error(c.owner.GetType().Name + "." + (n.StartsWith("<") ? n.Substring(1, n.IndexOf('>') - 1) : n), x);
					return;
				}
				if (e.Current is IEnumerator inner)
					c.stack.Push(inner);
				else {
					c.wait = e.Current;
					c.frame = Time.frameCount;
					return;
				}
			}
		}

		static void Routines(bool endOfFrame)
		{
			foreach (Coroutine c in routines.ToArray()) {
				if (c.done)
					continue;
				if (c.owner.dead || !c.owner.gameObject.activeInHierarchy) {
					c.done = true;
					continue;
				}
				object w = c.wait;
				if (w is WaitForEndOfFrame ? endOfFrame : !endOfFrame && (w is WWW www ? www.Finish() : w is Coroutine o ? o.done : c.frame < Time.frameCount))
					Step(c);
			}
			routines.RemoveAll(c => c.done);
		}

		// Destroy takes effect here, at the end of the frame
		static void Flush()
		{
			while (doomed.Count > 0) {
				Object[] a = doomed.ToArray();
				doomed.Clear();
				foreach (Object o in a)
					if (o is GameObject g)
						Kill(g);
					else if (o is Component c && !(c is Transform))
						KillComp(c);
			}
			objects.RemoveAll(g => g.dead);
			behaviours.RemoveAll(c => c.dead);
			colliders.RemoveAll(c => c.dead);
			bodies.RemoveAll(c => c.dead);
			cameras.RemoveAll(c => c.dead);
		}

		static void Kill(GameObject g)
		{
			if (g.dead)
				return;
			Transform t = g.transform;
			foreach (Transform k in t.kids.ToArray())
				Kill(k.gameObject);
			foreach (Component c in g.comps.ToArray())
				KillComp(c);
			g.dead = true;
			if ((object)t.parent != null)
				t.parent.kids.Remove(t);
		}

		static void KillComp(Component c)
		{
			if (c.dead)
				return;
			if (c is MonoBehaviour m) {
				if (m.onEnabled) {
					m.onEnabled = false;
					Call(m, "OnDisable");
				}
				if (m.awoken)
					Call(m, "OnDestroy");
			}
			c.dead = true;
			if (!(c is Transform))
				c.gameObject.comps.Remove(c);
		}
	}
}
