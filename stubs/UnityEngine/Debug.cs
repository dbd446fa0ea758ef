// Stand-in for the Unity engine: UnityEngine.Debug, printing through Host.Print.
namespace UnityEngine
{
	public static class Debug
	{
		static string S(object m) { return m == null ? "Null" : m.ToString(); }
		public static void Log(object message) { Host.Print(S(message)); }
		public static void LogWarning(object message) { Host.Print(S(message)); }
		public static void LogError(object message) { Host.Print("log error: " + S(message)); }
		/// <summary>
		/// Draws nothing here; Unity draws the line in the Scene view.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}
}
