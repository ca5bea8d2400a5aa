// Stand-in for the Unity engine: keys, touches and the accelerometer, set by the host.
using System.Collections.Generic;

namespace UnityEngine;

public enum KeyCode {
	Escape = 27
}

public enum TouchPhase {
	Began,
	Moved,
	Ended = 3
}

public struct Touch {
	public Vector2 position { get; set; }
	public TouchPhase phase { get; set; }
}

public static class Input {
	static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
	static Touch[] current = new Touch[0];

	// Host's to set: the phone's tilt; at rest until then.
	public static Vector3 acceleration { get; set; }
	public static bool multiTouchEnabled { get; set; }
	public static Touch[] touches => (Touch[])current.Clone();

	public static bool GetKeyDown(KeyCode key) => down.Contains(key);

	// Host's: the key is down during the next frame.
	public static void PressKey(KeyCode key) => pressed.Add(key);

	// Host's: the touches every frame reads from now on.
	public static void SetTouches(params Touch[] touches) => current = (Touch[])touches.Clone();

	internal static void NextFrame() {
		down.Clear();
		down.UnionWith(pressed);
		pressed.Clear();
	}

	internal static void Reset() {
		pressed.Clear();
		down.Clear();
		current = new Touch[0];
		acceleration = Vector3.zero;
	}
}
