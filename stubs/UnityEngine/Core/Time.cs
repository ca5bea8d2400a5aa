// Stand-in for the Unity engine: frame time, advanced by the host's Engine.Frame.
namespace UnityEngine;

public static class Time {
	internal static double now, unscaledNow;
	internal static float delta, unscaledDelta, scale, fixedDelta;
	internal static int frames;
	internal static bool inFixedStep;

	// Inside FixedUpdate deltaTime is the fixed step, as in Unity.
	public static float deltaTime => inFixedStep ? fixedDelta : delta;
	public static float fixedDeltaTime { get => fixedDelta; set => fixedDelta = value; }
	public static float unscaledDeltaTime => unscaledDelta;
	public static float timeScale { get => scale; set => scale = value; }
	public static float time => (float)now;
	public static float unscaledTime => (float)unscaledNow;
	public static int frameCount => frames;

	static Time() {
		Reset();
	}

	internal static void Reset() {
		now = unscaledNow = 0;
		delta = unscaledDelta = 0;
		scale = 1f;
		fixedDelta = 0.02f;
		frames = 0;
		inFixedStep = false;
	}

	internal static void Advance(float dt) {
		frames++;
		unscaledDelta = dt;
		delta = dt * scale;
		unscaledNow += dt;
		now += delta;
	}
}
