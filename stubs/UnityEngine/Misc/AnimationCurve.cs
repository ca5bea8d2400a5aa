// Stand-in for the Unity engine: animation curves with Unity's Hermite evaluation.
using System;

namespace UnityEngine;

public struct Keyframe {
	public float time, value, inTangent, outTangent;

	public Keyframe(float time, float value, float inTangent = 0, float outTangent = 0) {
		this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent;
	}
}

[Serializable]
public class AnimationCurve {
	[SerializeField]
	Keyframe[] m_Keys = new Keyframe[0];

	public AnimationCurve() { }

	public AnimationCurve(params Keyframe[] keys) {
		this.keys = keys;
	}

	// A copy, as Unity's; set keys to change them. Kept in time order.
	public Keyframe[] keys {
		get => (Keyframe[])m_Keys.Clone();
		set {
			m_Keys = (Keyframe[])value.Clone();
			Array.Sort(m_Keys, (k1, k2) => k1.time.CompareTo(k2.time));
		}
	}

	public int length => m_Keys.Length;

	public Keyframe this[int index] => m_Keys[index];

	// -1 when a key already sits at that time.
	public int AddKey(Keyframe key) {
		int i = 0;
		while (i < m_Keys.Length && m_Keys[i].time < key.time) i++;
		if (i < m_Keys.Length && m_Keys[i].time == key.time) return -1;
		Keyframe[] k = new Keyframe[m_Keys.Length + 1];
		Array.Copy(m_Keys, k, i);
		Array.Copy(m_Keys, i, k, i + 1, m_Keys.Length - i);
		k[i] = key;
		m_Keys = k;
		return i;
	}

	// Only the new key gets smooth tangents: the slope between its neighbours (or toward its one
	// neighbour at an end).
	public int AddKey(float time, float value) {
		int i = AddKey(new Keyframe(time, value));
		if (i < 0 || m_Keys.Length < 2) return i;
		Keyframe prev = m_Keys[Math.Max(i - 1, 0)], next = m_Keys[Math.Min(i + 1, m_Keys.Length - 1)];
		float m;
		if (i == 0 || i == m_Keys.Length - 1) {
			m = (next.value - prev.value) / (next.time - prev.time);
		} else {
			m = 0.5f * (Slope(prev, m_Keys[i]) + Slope(m_Keys[i], next));
		}
		m_Keys[i].inTangent = m_Keys[i].outTangent = m;
		return i;
	}

	static float Slope(Keyframe a, Keyframe b) => b.time != a.time ? (b.value - a.value) / (b.time - a.time) : 0;

	// Clamped outside the keys. An infinite tangent holds the left key's value (a stepped key).
	public float Evaluate(float time) {
		if (m_Keys.Length == 0) return 0;
		if (time <= m_Keys[0].time) return m_Keys[0].value;
		int last = m_Keys.Length - 1;
		if (time >= m_Keys[last].time) return m_Keys[last].value;
		int i = 0;
		while (m_Keys[i + 1].time < time) i++;
		Keyframe l = m_Keys[i], r = m_Keys[i + 1];
		float dx = r.time - l.time;
		float m1 = l.outTangent * dx, m2 = r.inTangent * dx;
		if (float.IsInfinity(m1) || float.IsInfinity(m2)) return l.value;
		float t = (time - l.time) / dx, t2 = t * t, t3 = t2 * t;
		return (2 * t3 - 3 * t2 + 1) * l.value + (t3 - 2 * t2 + t) * m1 + (t3 - t2) * m2 + (-2 * t3 + 3 * t2) * r.value;
	}

	public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd) =>
		new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
}
