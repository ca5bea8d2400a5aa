// Stand-in for the Unity engine: random numbers.
namespace UnityEngine;

public static class Random {
	static readonly System.Random rng = new System.Random();

	// 0 to 1, both included.
	public static float value => rng.Next(16777217) / 16777216f;

	public static float Range(float min, float max) => min + (max - min) * value;

	// max is excluded; an empty range gives min.
	public static int Range(int min, int max) => max > min ? min + rng.Next(max - min) : min;
}
