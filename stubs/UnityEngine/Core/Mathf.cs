// Stand-in for the Unity engine: Mathf, float maths as Unity's.
using System;

namespace UnityEngine;

public static class Mathf {
	public const float PI = (float)Math.PI;
	public const float Deg2Rad = PI / 180f;
	public const float Rad2Deg = 180f / PI;

	public static float Abs(float f) => Math.Abs(f);
	public static float Min(float a, float b) => a < b ? a : b;
	public static float Max(float a, float b) => a > b ? a : b;
	public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
	public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;
	public static float Clamp01(float value) => Clamp(value, 0f, 1f);
	public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
	public static float InverseLerp(float a, float b, float value) => a != b ? Clamp01((value - a) / (b - a)) : 0f;
	public static float Sqrt(float f) => (float)Math.Sqrt(f);
	public static float Tan(float f) => (float)Math.Tan(f);
	public static float Pow(float f, float p) => (float)Math.Pow(f, p);
	public static float Log10(float f) => (float)Math.Log10(f);
}
