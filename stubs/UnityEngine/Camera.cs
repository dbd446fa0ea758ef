// Stand-in for the Unity engine: Camera, Time, Application and Resources.

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5;
		public bool isOrthoGraphic { get { return orthographic; } }
		public float aspect { get { return (float)Screen.width / Screen.height; } }

		public static Camera[] allCameras { get { return Host.cameras.FindAll(c => !c.dead && c._enabled && c.gameObject.activeInHierarchy).ToArray(); } }

		// orthographic only: screen (0,0) is the bottom left; the ray starts on the camera's plane and goes along its forward
		public Ray ScreenPointToRay(Vector3 p)
		{
			Quaternion q = transform.rotation;
			Vector3 o = new Vector3((p.x / Screen.width * 2 - 1) * orthographicSize * aspect, (p.y / Screen.height * 2 - 1) * orthographicSize, 0);
			return new Ray(transform.position + q * o, q * Vector3.forward);
		}

		/// <summary>
		/// Like ScreenPointToRay, this assumes an orthographic camera, unlike Unity, which also
		/// projects perspective cameras.
		/// </summary>
		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (w - transform.position);
			return new Vector3((l.x / (orthographicSize * aspect) + 1) * Screen.width / 2, (l.y / orthographicSize + 1) * Screen.height / 2, l.z);
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float unscaledTime { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float timeScale { get; set; } = 1;
		public static float fixedDeltaTime { get; set; } = 0.02f;
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";
		public static void LoadLevel(string name) { Host.pendingLevel = name; }
		public static void Quit() { Host.Print("quit"); Host.QuitRequested = true; }
		public static void OpenURL(string url) { Host.Print("open " + url); }
	}

	public static class Resources
	{
		public static Object Load(string path) { return Host.resources.TryGetValue(path, out Object o) ? o : null; }
	}
}
