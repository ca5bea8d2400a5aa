// Stand-in for the Unity engine: the console, written to standard output; debug lines draw nothing.
using System;

namespace UnityEngine;

public static class Debug {
	public static void Log(object message) => Console.WriteLine(Text(message));
	/// <summary>
	/// Ignores context, which Unity uses to highlight that object in the editor.
	/// </summary>
	public static void Log(object message, Object context) => Log(message);
	public static void LogWarning(object message) => Console.WriteLine("Warning: " + Text(message));
	public static void LogError(object message) => Console.WriteLine("Error: " + Text(message));
	public static void LogException(Exception exception) => Console.WriteLine(exception.GetType().Name + ": " + exception.Message + "\n" + exception.StackTrace);

	public static void DrawRay(Vector3 start, Vector3 dir, Color color = default, float duration = 0f) { }

	static string Text(object message) => message == null ? "Null" : message.ToString();
}
