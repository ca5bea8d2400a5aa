// Stand-in for the Unity engine: keys, touches and the accelerometer, all set by the host.
using System.Collections.Generic;

namespace UnityEngine;

public enum KeyCode {
	None = 0,
	Escape = 27
}

public enum TouchPhase {
	Began,
	Moved,
	Stationary,
	Ended,
	Canceled
}

public struct Touch {
	public int fingerId { get; set; }
	public Vector2 position { get; set; }
	public Vector2 deltaPosition { get; set; }
	public TouchPhase phase { get; set; }
}

public static class Input {
	static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
	static Touch[] current = new Touch[0];

	public static Vector3 acceleration { get; set; }
	public static bool multiTouchEnabled { get; set; }
	public static Touch[] touches => (Touch[])current.Clone();
	public static int touchCount => current.Length;
	public static Touch GetTouch(int index) => current[index];

	public static bool GetKeyDown(KeyCode key) => down.Contains(key);
	public static bool GetKey(KeyCode key) => down.Contains(key);
	public static bool GetKeyUp(KeyCode key) => up.Contains(key);

	// Host's: the key is down during the next frame and up the frame after.
	public static void PressKey(KeyCode key) => pressed.Add(key);

	// Host's: the touches every frame reads from now on.
	public static void SetTouches(params Touch[] touches) => current = (Touch[])touches.Clone();

	internal static void NextFrame() {
		up.Clear();
		up.UnionWith(down);
		down.Clear();
		down.UnionWith(pressed);
		pressed.Clear();
	}

	internal static void Reset() {
		pressed.Clear();
		down.Clear();
		up.Clear();
		current = new Touch[0];
		acceleration = Vector3.zero;
		multiTouchEnabled = true;
	}
}
