// Stand-in for the Unity engine: colours.
using System;

namespace UnityEngine;

public struct Color {
	public float r, g, b, a;

	public Color(float r, float g, float b, float a = 1f) {
		this.r = r; this.g = g; this.b = b; this.a = a;
	}

	public static Color white => new Color(1, 1, 1);
	public static Color black => new Color(0, 0, 0);
	public static Color red => new Color(1, 0, 0);
	public static Color green => new Color(0, 1, 0);
	public static Color blue => new Color(0, 0, 1);
	public static Color yellow => new Color(1, 0.92156863f, 0.015686275f);
	public static Color magenta => new Color(1, 0, 1);
	public static Color cyan => new Color(0, 1, 1);
	public static Color gray => new Color(0.5f, 0.5f, 0.5f);
	public static Color grey => gray;
	public static Color clear => new Color(0, 0, 0, 0);

	public static Color Lerp(Color a, Color b, float t) {
		t = Math.Clamp(t, 0f, 1f);
		return a + (b - a) * t;
	}

	public static Color operator +(Color a, Color b) => new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a);
	public static Color operator -(Color a, Color b) => new Color(a.r - b.r, a.g - b.g, a.b - b.b, a.a - b.a);
	public static Color operator *(Color a, Color b) => new Color(a.r * b.r, a.g * b.g, a.b * b.b, a.a * b.a);
	public static Color operator *(Color a, float f) => new Color(a.r * f, a.g * f, a.b * f, a.a * f);
	public static Color operator *(float f, Color a) => a * f;
	public static Color operator /(Color a, float f) => new Color(a.r / f, a.g / f, a.b / f, a.a / f);

	// Equal within Unity's vector epsilon.
	public static bool operator ==(Color a, Color b) {
		Color d = a - b;
		return d.r * d.r + d.g * d.g + d.b * d.b + d.a * d.a < 1e-10f;
	}
	public static bool operator !=(Color a, Color b) => !(a == b);
	public override bool Equals(object other) => other is Color c && r == c.r && g == c.g && b == c.b && a == c.a;
	public override int GetHashCode() => HashCode.Combine(r, g, b, a);

	public static implicit operator Vector4(Color c) => new Vector4(c.r, c.g, c.b, c.a);
	public static implicit operator Color(Vector4 v) => new Color(v.x, v.y, v.z, v.w);

	public override string ToString() => FormattableString.Invariant($"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})");
}
