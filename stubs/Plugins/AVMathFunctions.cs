// Stand-in for the maker's plug-in layer: its math helper.
using UnityEngine;

public static class AVMathFunctions {
	/// <summary>
	/// The point on the quadratic Bezier from a to b bent toward control; percent runs from 0 to 100.
	/// </summary>
	public static Vector2 bezierCurvePoint(Vector2 a, Vector2 control, Vector2 b, float percent) {
		float t = percent / 100f;
		return (1 - t) * (1 - t) * a + 2 * (1 - t) * t * control + t * t * b;
	}
}
