// Stand-in for the Unity engine: Object (the Unity null rule), Instantiate (deep copy of a hierarchy), Destroy, DontDestroyOnLoad.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int next;
		internal readonly int id = ++next;
		internal bool dead;
		string _name;
		public virtual string name { get { return _name; } set { _name = value; } }

		static bool Alive(Object o) { return (object)o != null && !o.dead; }
		public static bool operator ==(Object a, Object b) { return Alive(a) ? (object)a == b : !Alive(b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return Alive(o); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static void Destroy(Object obj) { if (obj) Host.doomed.Add(obj); }

		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject g = obj as GameObject ?? (obj as Component)?.gameObject;
			// Marks the hierarchy's root here, so a child object works too; Unity applies this
			// only to root objects and warns otherwise.
			g.transform.root.gameObject.keep = true;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> l = new List<T>();
			foreach (GameObject g in Host.objects)
				if (!g.dead && g.activeInHierarchy) {
					if (g is T t) l.Add(t);
					foreach (Component c in g.comps)
						if (c is T u) l.Add(u);
				}
			return l.ToArray();
		}

		public static Object Instantiate(Object original) { return Clone(original, null, Quaternion.identity); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, position, rotation); }

		static Object Clone(Object original, Vector3? pos, Quaternion rot)
		{
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null) {
				// Assets such as a Material are copied shallowly here, so reference fields, like a
				// Material's stored properties, stay shared with the original; Unity makes an
				// independent copy.
				Object o = (Object)original.MemberwiseClone();
				o.name = original.name + "(Clone)";
				return o;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root;
			Host.defer++;
			try {
				root = CopyTree(src, null, map);
				foreach (KeyValuePair<object, object> p in map)
					if (p.Key is Component c && !(c is Transform))
						CopyComponent(c, (Component)p.Value, map);
			} finally {
				Host.defer--;
			}
			root.name = src.name + "(Clone)";
			root.transform.position = pos ?? src.transform.position;
			root.transform.rotation = pos.HasValue ? rot : src.transform.rotation;
			Host.Refresh(root);
			return (Object)map[original];
		}

		static GameObject CopyTree(GameObject s, Transform parent, Dictionary<object, object> map)
		{
			GameObject g = new GameObject(s.name) { tag = s.tag, layer = s.layer, active = s.active };
			map[s] = g;
			map[s.transform] = g.transform;
			g.transform.CopyLocal(s.transform, parent);
			foreach (Component c in s.comps)
				if (!(c is Transform))
					map[c] = g.Add((Component)Activator.CreateInstance(c.GetType(), true));
			foreach (Transform k in s.transform.kids)
				CopyTree(k.gameObject, g.transform, map);
			return g;
		}

		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		// Game scripts: what Unity serializes, deep; engine components: every field, shallow (collections copied).
		static void CopyComponent(Component s, Component d, Dictionary<object, object> map)
		{
			bool engine = s.GetType().Assembly == typeof(Object).Assembly;
			for (Type t = s.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Fields))
					if (engine || Serialized(f))
						f.SetValue(d, Copy(f.GetValue(s), map, !engine));
			if (s is Behaviour b)
				((Behaviour)d)._enabled = b._enabled;
		}

		static bool Serialized(FieldInfo f)
		{
			return !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Serializable(f.FieldType);
		}

		static bool Serializable(Type t)
		{
			if (t.IsArray)
				return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return Serializable(t.GetGenericArguments()[0]);
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
				|| t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t)
				|| t.IsValueType && t.Assembly == typeof(Object).Assembly;
		}

		static object Copy(object v, Dictionary<object, object> map, bool deep)
		{
			if (v is Object o)
				return map.TryGetValue(o, out object n) ? n : o;
			if (v == null || v is string || v.GetType().IsValueType)
				return v;
			if (v is Array a) {
				a = (Array)a.Clone();
				for (int i = 0; i < a.Length; i++)
					a.SetValue(Copy(a.GetValue(i), map, deep), i);
				return a;
			}
			if (v is IList l && v.GetType().IsGenericType) {
				IList c = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in l)
					c.Add(Copy(e, map, deep));
				return c;
			}
			if (!deep)
				return v is ICollection ? Activator.CreateInstance(v.GetType(), v) : v;
			object r = Activator.CreateInstance(v.GetType(), true);
			for (Type t = v.GetType(); t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Fields))
					if (Serialized(f))
						f.SetValue(r, Copy(f.GetValue(v), map, true));
			return r;
		}
	}
}
