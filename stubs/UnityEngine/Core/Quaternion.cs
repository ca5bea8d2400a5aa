// Stand-in for the Unity engine: rotations as Unity's quaternions (Euler order Z, then X, then Y).
using System;

namespace UnityEngine;

[Serializable]
public struct Quaternion {
	public float x, y, z, w;

	public Quaternion(float x, float y, float z, float w) {
		this.x = x; this.y = y; this.z = z; this.w = w;
	}

	public static Quaternion identity => new Quaternion(0, 0, 0, 1);

	public static Quaternion Euler(float x, float y, float z) =>
		AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
	public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);

	// Degrees in 0..360, read back from the rotation matrix of qY * qX * qZ.
	public Vector3 eulerAngles {
		get {
			float m12 = 2 * (y * z - w * x);
			float ex, ey, ez;
			if (Math.Abs(m12) < 0.99999f) {
				ex = (float)Math.Asin(-m12);
				ey = (float)Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
				ez = (float)Math.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
			} else {
				ex = (float)Math.Asin(Math.Clamp(-m12, -1f, 1f));
				ey = (float)Math.Atan2(-2 * (x * z - w * y), 1 - 2 * (y * y + z * z));
				ez = 0;
			}
			return new Vector3(Degrees(ex), Degrees(ey), Degrees(ez));
		}
	}

	static float Degrees(float rad) {
		float d = rad * Mathf.Rad2Deg;
		if (d < 0) d += 360f;
		return d >= 360f ? d - 360f : d;
	}

	public static Quaternion AngleAxis(float angle, Vector3 axis) {
		axis = axis.normalized;
		float h = angle * Mathf.Deg2Rad * 0.5f, s = (float)Math.Sin(h);
		return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(h));
	}

	public static Quaternion LookRotation(Vector3 forward, Vector3 upwards) {
		Vector3 f = forward.normalized;
		// A zero direction gives the identity here with no message; Unity also logs that the look
		// rotation viewing vector is zero.
		if (f == Vector3.zero) return identity;
		Vector3 r = Vector3.Cross(upwards, f);
		if (r.sqrMagnitude < 1e-12f) r = Vector3.Cross(Math.Abs(f.z) < 0.9f ? Vector3.forward : Vector3.right, f);
		r = r.normalized;
		Vector3 u = Vector3.Cross(f, r);
		// Columns r, u, f of the rotation matrix.
		float trace = r.x + u.y + f.z, s;
		if (trace > 0) {
			s = (float)Math.Sqrt(trace + 1) * 2;
			return new Quaternion((u.z - f.y) / s, (f.x - r.z) / s, (r.y - u.x) / s, 0.25f * s);
		}
		if (r.x > u.y && r.x > f.z) {
			s = (float)Math.Sqrt(1 + r.x - u.y - f.z) * 2;
			return new Quaternion(0.25f * s, (u.x + r.y) / s, (f.x + r.z) / s, (u.z - f.y) / s);
		}
		if (u.y > f.z) {
			s = (float)Math.Sqrt(1 + u.y - r.x - f.z) * 2;
			return new Quaternion((u.x + r.y) / s, 0.25f * s, (f.y + u.z) / s, (f.x - r.z) / s);
		}
		s = (float)Math.Sqrt(1 + f.z - r.x - u.y) * 2;
		return new Quaternion((f.x + r.z) / s, (f.y + u.z) / s, 0.25f * s, (r.y - u.x) / s);
	}

	public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

	public static float Dot(Quaternion a, Quaternion b) => a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;

	// Normalised linear interpolation along the shorter way.
	public static Quaternion Lerp(Quaternion a, Quaternion b, float t) {
		t = Mathf.Clamp01(t);
		float sign = Dot(a, b) < 0 ? -1f : 1f, u = 1 - t;
		return Normalize(new Quaternion(a.x * u + b.x * t * sign, a.y * u + b.y * t * sign, a.z * u + b.z * t * sign, a.w * u + b.w * t * sign));
	}

	static Quaternion Normalize(Quaternion q) {
		float m = (float)Math.Sqrt(Dot(q, q));
		return m < 1e-6f ? identity : new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
	}

	public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
		a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
		a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
		a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
		a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

	public static Vector3 operator *(Quaternion q, Vector3 v) {
		Vector3 u = new Vector3(q.x, q.y, q.z);
		Vector3 t = 2f * Vector3.Cross(u, v);
		return v + q.w * t + Vector3.Cross(u, t);
	}
}
