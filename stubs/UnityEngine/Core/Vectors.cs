// Stand-in for the Unity engine: Vector2, Vector3 and Vector4 as Unity's.
using System;

namespace UnityEngine;

[Serializable]
public struct Vector2 {
	public float x, y;

	public Vector2(float x, float y) {
		this.x = x; this.y = y;
	}

	public static Vector2 Lerp(Vector2 a, Vector2 b, float t) => LerpUnclamped(a, b, Mathf.Clamp01(t));
	public static Vector2 LerpUnclamped(Vector2 a, Vector2 b, float t) => new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t);

	public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
	public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
	public static Vector2 operator -(Vector2 a) => new Vector2(-a.x, -a.y);
	public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
	public static Vector2 operator *(float d, Vector2 a) => new Vector2(a.x * d, a.y * d);
	public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
	public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
}

[Serializable]
public struct Vector3 {
	public float x, y, z;

	public Vector3(float x, float y, float z) {
		this.x = x; this.y = y; this.z = z;
	}
	public Vector3(float x, float y) : this(x, y, 0) { }

	public static Vector3 zero => new Vector3(0, 0, 0);
	public static Vector3 one => new Vector3(1, 1, 1);
	public static Vector3 up => new Vector3(0, 1, 0);
	public static Vector3 down => new Vector3(0, -1, 0);
	public static Vector3 right => new Vector3(1, 0, 0);
	public static Vector3 forward => new Vector3(0, 0, 1);
	public static Vector3 back => new Vector3(0, 0, -1);

	public float sqrMagnitude => x * x + y * y + z * z;
	public float magnitude => Mathf.Sqrt(sqrMagnitude);
	public Vector3 normalized {
		get { float m = magnitude; return m > 1e-5f ? this / m : zero; }
	}

	public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
	public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
	public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
	public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => LerpUnclamped(a, b, Mathf.Clamp01(t));
	public static Vector3 LerpUnclamped(Vector3 a, Vector3 b, float t) => new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
	public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
	public static Vector3 Min(Vector3 a, Vector3 b) => new Vector3(Mathf.Min(a.x, b.x), Mathf.Min(a.y, b.y), Mathf.Min(a.z, b.z));
	public static Vector3 Max(Vector3 a, Vector3 b) => new Vector3(Mathf.Max(a.x, b.x), Mathf.Max(a.y, b.y), Mathf.Max(a.z, b.z));

	public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
	public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
	public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
	public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
	public static Vector3 operator *(float d, Vector3 a) => new Vector3(a.x * d, a.y * d, a.z * d);
	public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
	public static bool operator ==(Vector3 a, Vector3 b) => (a - b).sqrMagnitude < 9.99999944e-11f;
	public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);

	public override bool Equals(object other) => other is Vector3 v && x == v.x && y == v.y && z == v.z;
	public override int GetHashCode() => HashCode.Combine(x, y, z);
	public override string ToString() => FormattableString.Invariant($"({x:F1}, {y:F1}, {z:F1})");
}

[Serializable]
public struct Vector4 {
	public float x, y, z, w;

	public Vector4(float x, float y, float z, float w) {
		this.x = x; this.y = y; this.z = z; this.w = w;
	}
}
