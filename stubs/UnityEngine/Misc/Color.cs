// Stand-in for the Unity engine: colours.
using System;

namespace UnityEngine;

public struct Color {
	public float r, g, b, a;

	public Color(float r, float g, float b, float a = 1f) {
		this.r = r; this.g = g; this.b = b; this.a = a;
	}

	public static Color white => new Color(1, 1, 1);
	public static Color red => new Color(1, 0, 0);
	public static Color green => new Color(0, 1, 0);
	public static Color blue => new Color(0, 0, 1);
	public static Color yellow => new Color(1, 0.92156863f, 0.015686275f);
	public static Color magenta => new Color(1, 0, 1);
	public static Color cyan => new Color(0, 1, 1);
	public static Color gray => new Color(0.5f, 0.5f, 0.5f);

	public override bool Equals(object other) => other is Color c && r == c.r && g == c.g && b == c.b && a == c.a;
	public override int GetHashCode() => HashCode.Combine(r, g, b, a);

	public static implicit operator Color(Vector4 v) => new Color(v.x, v.y, v.z, v.w);

	public override string ToString() => FormattableString.Invariant($"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})");
}
