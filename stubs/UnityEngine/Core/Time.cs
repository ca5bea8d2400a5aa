// Stand-in for the Unity engine: frame time, advanced by the host's Engine.Frame.
namespace UnityEngine;

public static class Time {
	internal const float fixedDelta = 0.02f;
	internal static double now, unscaledNow;
	internal static float delta, unscaledDelta;
	internal static int frames;
	internal static bool inFixedStep;

	// Inside FixedUpdate deltaTime is the fixed step, as in Unity.
	public static float deltaTime => inFixedStep ? fixedDelta : delta;
	public static float fixedDeltaTime => fixedDelta;
	public static float unscaledDeltaTime => unscaledDelta;
	public static float timeScale { get; set; }
	public static float unscaledTime => (float)unscaledNow;

	static Time() {
		Reset();
	}

	internal static void Reset() {
		now = unscaledNow = 0;
		delta = unscaledDelta = 0;
		timeScale = 1f;
		frames = 0;
		inFixedStep = false;
	}

	internal static void Advance(float dt) {
		frames++;
		unscaledDelta = dt;
		delta = dt * timeScale;
		unscaledNow += dt;
		now += delta;
	}
}
