/*
 * A Debug class in the global namespace, so Debug.Log calls in code using UnityEngine reach it. It
 * forwards to Unity's console and, after ActivateLog, also appends each message to a buffer that
 * getLog returns.
 */
using UnityEngine;

public static class Debug
{
	static bool _active;
	static string _log = "";

	public static void ActivateLog()
	{
		_active = true;
	}

	public static void Log(object message)
	{
		UnityEngine.Debug.Log(message);
		if (_active)
			_log += message + "\n";
	}

	public static string getLog()
	{
		return _log;
	}

	public static void Clear()
	{
		_log = "";
	}

	public static void DrawRay(Vector3 start, Vector3 dir, Color color)
	{
		UnityEngine.Debug.DrawRay(start, dir, color);
	}
}
