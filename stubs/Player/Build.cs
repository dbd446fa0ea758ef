// Stand-in for the Unity player and the scene files: the editor's object building and field setting.
using System;
using System.Reflection;
using UnityEngine;

namespace Player
{
	public static class Build
	{
		public const int GuiLayer = 8;
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
		{
			GameObject go = new GameObject(name);
			if (parent != null) {
				go.transform.parent = parent;
				go.layer = parent.gameObject.layer;
			}
			go.transform.localPosition = new Vector3(x, y, z);
			return go;
		}

		public static T Add<T>(GameObject go, params object[] fieldsAndValues) where T : Component
		{
			T c = go.AddComponent<T>();
			for (int i = 0; i < fieldsAndValues.Length; i += 2)
				Set(c, (string)fieldsAndValues[i], fieldsAndValues[i + 1]);
			return c;
		}

		public static void Set(object target, string field, object value)
		{
			for (Type t = target.GetType(); t != null; t = t.BaseType) {
				FieldInfo f = t.GetField(field, Flags);
				if (f != null) {
					f.SetValue(target, Convert(value, f.FieldType));
					return;
				}
				PropertyInfo p = t.GetProperty(field, Flags);
				if (p != null && p.CanWrite) {
					p.SetValue(target, Convert(value, p.PropertyType));
					return;
				}
			}
			throw new MissingFieldException(target.GetType().Name, field);
		}

		// what the editor does when an object is dropped on a field: a GameObject gives its component,
		// a number gives a layer mask, a list gives an array of the field's element type
		static object Convert(object value, Type type)
		{
			if (value == null || type.IsInstanceOfType(value))
				return value;
			if (type == typeof(LayerMask))
				return (LayerMask)(int)value;
			if (type.IsEnum)
				return Enum.ToObject(type, value);
			if (value is GameObject && typeof(Component).IsAssignableFrom(type))
				return typeof(GameObject).GetMethod("GetComponent", Type.EmptyTypes).MakeGenericMethod(type).Invoke(value, null);
			if (value is Component && type == typeof(GameObject))
				return ((Component)value).gameObject;
			if (type.IsArray && value is Array) {
				Array from = (Array)value, to = Array.CreateInstance(type.GetElementType(), from.Length);
				for (int i = 0; i < from.Length; i++)
					to.SetValue(Convert(from.GetValue(i), type.GetElementType()), i);
				return to;
			}
			return System.Convert.ChangeType(value, type);
		}

		// a button: a 1x1 collider on the GUI layer, with a blank sprite child tagged "ButtonEffect" named "sprite"
		public static GameObject Button(string name, Transform parent, float x, float y)
		{
			GameObject go = Obj(name, parent, x, y);
			go.layer = GuiLayer;
			go.AddComponent<BoxCollider>().size = Vector3.one;
			GameObject sprite = Obj("sprite", go.transform);
			sprite.tag = "ButtonEffect";
			sprite.AddComponent<SpriteRenderer>().sprite = Blank();
			return go;
		}

		// a button with a BtnController whose _btnOn is a child label NAME_on reading "on"
		public static GameObject Toggle(string name, Transform parent, float x, float y)
		{
			GameObject go = Button(name, parent, x, y);
			Add<BtnController>(go, "_btnOn", Label(name + "_on", go.transform, 0, -0.6f, "on").gameObject);
			return go;
		}

		public static TextMesh Label(string name, Transform parent, float x, float y, string text = "")
		{
			TextMesh t = Obj(name, parent, x, y).AddComponent<TextMesh>();
			t.text = text;
			return t;
		}

		public static Sprite Blank()
		{
			return new Sprite();
		}

		public static Sprite[] Blanks(int n)
		{
			Sprite[] s = new Sprite[n];
			for (int i = 0; i < n; i++)
				s[i] = Blank();
			return s;
		}

		// the GUI camera every screen has: orthographic, size 5, at (0, 1000, -10) looking +z
		public static Camera GuiCamera(string name = "GUI Camera", Transform parent = null, float y = 1000, float z = -10)
		{
			Camera c = Obj(name, parent, 0, y, z).AddComponent<Camera>();
			c.orthographic = true;
			c.orthographicSize = 5;
			return c;
		}

		// the world camera the cars look for: "Main Camera" tagged MainCamera, with a CameraController
		public static GameObject MainCamera(float x, float y, float z)
		{
			GameObject cam = Obj("Main Camera", null, x, y, z);
			cam.tag = "MainCamera";
			cam.AddComponent<Camera>();
			cam.AddComponent<CameraController>();
			return cam;
		}

		// a screen's root, in front of the GUI camera, on the GUI layer
		public static Transform GuiRoot(string name)
		{
			GameObject go = Obj(name, null, 0, 1000, 0);
			go.layer = GuiLayer;
			return go.transform;
		}
	}
}
