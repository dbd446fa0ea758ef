// Stand-in for the Unity engine: touch, key and tilt input set by the host, and the screen size.
// E1: Host.Frame calls Input.EndFrame() after each frame (clears touches and key downs); Host.Reset calls Input.Reset().
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode { None = 0, Escape = 27 }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position, deltaPosition;
		public TouchPhase phase;
	}

	public static class Input
	{
		static Touch[] _touches = new Touch[0];
		static readonly HashSet<KeyCode> _down = new HashSet<KeyCode>();
		public static Touch[] touches { get { return (Touch[])_touches.Clone(); } }
		public static int touchCount { get { return _touches.Length; } }
		public static bool GetKeyDown(KeyCode k) { return _down.Contains(k); }
		public static Vector3 acceleration { get; private set; }
		public static Vector3 mousePosition { get { return Vector3.zero; } }
		public static bool GetMouseButton(int button) { return false; }

		public static void SetTouches(params Touch[] t) { _touches = t; }
		public static void SetKeyDown(KeyCode k) { _down.Add(k); }
		public static void SetAcceleration(Vector3 a) { acceleration = a; }
		public static void EndFrame() { _touches = new Touch[0]; _down.Clear(); }
		public static void Reset() { EndFrame(); acceleration = Vector3.zero; }
	}

	public static class Screen
	{
		public static int width = 1280, height = 720;
	}
}
